using UnityEngine;
using System;

/// <summary>
/// One task row read from a config file; the NonSerialized fields are filled at load time from
/// saved PlayerPrefs state.
/// </summary>
[Serializable]
public class MainTaskModel{

	/// <summary>
	/// 任务id
	/// </summary>
	public int taskId = 0;
	/// <summary>
	/// 任务类型
	/// </summary>
	public int taskType = 0;
	/// <summary>
	/// 某种类型的任务的游戏模式
	/// </summary>
	public int taskGameModel = 0;
	/// <summary>
	///   任务目标值
	/// </summary>
	public string taskTargetValue = "0";
	/// <summary>
	/// 任务标题
	/// </summary>
	public string taskTitle = "-";
	/// <summary>
	/// 任务描述.
	/// </summary>
	public string taskDescript = "-";
	/// <summary>
	/// 任务图标名
	/// </summary>
	public string taskIconSpriteName = "-";
	/// <summary>
	/// sprite所在的组
	/// </summary>
	public string taskIconAtlasName = "";

	public string taskRewardStr = "-";
	private Item item;

	/// <summary>
	/// Compared against 1 in clearCantTotalTaskValue; any other value resets unfinished progress to
	/// zero at each game start.
	/// </summary>
	public int taskCanTotal = 0;
	public int isOrderShow = 0;

	/// <summary>
	/// Position within its taskType; CheckCurMainTaskList shows the task whose order is one past
	/// the claimed order for that type.
	/// </summary>
	public int taskOrder = 0;
	
	/// <summary>
	/// 任务进度
	/// </summary>
	public int taskProgressValue = 0;
	/// <summary>
	/// 任务分组
	/// </summary>
	[NonSerialized]
	public int taskGroup = 0;
	
	/// <summary>
	/// 是否完成
	/// </summary>
	[NonSerialized]
	public bool isComplete = false;
	/// <summary>
	/// 是否领取了
	/// </summary>
	[NonSerialized]
	public bool isGotAward = false;
	public Item getItem(){
		return item;
	}

	/// <summary>
	/// Needs ItemManager.instance to exist; taskRewardStr is read as "itemId_count", and a value
	/// without an underscore leaves item unset.
	/// </summary>
	public void Init()
	{
		if (!string.IsNullOrEmpty (taskRewardStr) && taskRewardStr.Contains ("_")) {
			string[] itemInfo = taskRewardStr.Split('_');
			int itemId = 0;
			int itemCount = 0;
			// TryParse leaves 0 on a bad number, so a malformed id or count clones item 0 or a
			// zero count instead of failing.
			int.TryParse (itemInfo [0], out itemId);
			int.TryParse (itemInfo [1], out itemCount);
			this.item = ItemManager.instance.CloneItem(itemId, itemCount);

		}
	}
}
