/*
 * Tracks main-line, daily and achievement tasks loaded from three configs. Each task's progress,
 * completion and claim flags are kept in PlayerPrefs under keys built from group (1 main, 2 daily,
 * 3 achievement) and task id. Game events and item or level changes arrive through onTaskProgress,
 * which filters tasks by type and game mode and passes each to checkTaskProgress to count or test
 * its target. On completion the flag is stored and m_TaskTips adjusted; non-daily tasks are also
 * queued, announced by OnTaskCompleteEvent and, outside a game, shown through a one-per-second tip
 * chain. Awake sets the singleton and listeners, Start loads all lists, and onGameStart and
 * onGameOver bracket each play session.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 任务管理器
/// 1.负责各种类型任务的记录保存，读取和更新
/// 2.每日任务从总表中，随机抽取若干任务，每天更换
/// 3.任务类型写在配置表中，代号对应具体tasktype事件
/// </summary>
public class TaskManager : MonoBehaviour {
	
	/// <summary>
	/// 主线任务配置文件名.
	/// </summary>
	private const string MAIN_TASK_CFG_NAME = "MainTaskConfig";
	/// <summary>
	/// 日常任务配置文件名
	/// </summary>
	private const string DAILY_TASK_CFG_NAME = "DailyTaskConfig";		
	/// <summary>
	/// 成就任务配置文件名
	/// </summary>
	private const string ACHIVIE_TASK_CFG_NAME = "AchivieTaskConfig";		
	/// <summary>
	/// 无尽任务配置文件名
	/// </summary>
	private const string ENDLESS_TASK_CFG_NAME = "EndlessTaskConfig";
	/// <summary>
	/// The instance.
	/// </summary>
	public static TaskManager instance;
	
	/// <summary>
	/// 任务界面接口
	/// </summary>
	public TaskUIInterface mInf;
	
	

	/// <summary>
	/// 主线任务列表
	/// </summary>
	public List<MainTaskModel> mainTaskList = null;
	/// <summary>
	/// 日常任务列表
	/// </summary>
	public List<MainTaskModel> dailyTaskList = null;
	/// <summary>
	/// 成就列表
	/// </summary>
	public List<MainTaskModel> achivieTaskList = null;
	/// <summary>
	/// 当前主线任务序号
	/// </summary>
	public int curMainTaskIndex = 0;
	/// <summary>
	/// 日常任务数量
	/// </summary>
	public int dailyTaskCount = 5;							
	/// <summary>
	/// 当前选中的日常任务列表
	/// </summary>
	public MainTaskModel[] curDailyTaskList = null;
	/// <summary>
	/// 当前显示的 任务列表（主线任务）
	/// </summary>
	public List<MainTaskModel> curMainTaskList = null;		

	/// <summary>
	/// True between onGameStart and onGameOver; while set, completed tasks stay queued instead of
	/// starting the tip chain.
	/// </summary>
	private bool isGaming = false;

	/// <summary>
	/// One event instance per kind is reused for every dispatch, with its task field overwritten
	/// first, so a listener that keeps the object sees whichever task was dispatched last.
	/// </summary>
	private OnTaskCompleteEvent mOnCompleteEvt = new OnTaskCompleteEvent(null );
	private OnTaskGetRewardEvent mOnGetReward = new OnTaskGetRewardEvent(null );
	/// <summary>
	/// The completed task list.
	/// </summary>
	public List<MainTaskModel>	completedTaskList = null;

	/// <summary>
	/// Count of completed tasks whose reward is not yet claimed: raised while loading and in
	/// onTaskComplete, lowered by one in getTaskAward.
	/// </summary>
	public int m_TaskTips = 0;
	/// <summary>
	/// 任务进度监听
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="param">Parameter.</param>
	public void onTaskProgress(TaskType type, int param = 0, int gameModel = 1)
	{
		// Scans the main list, today's daily picks and the achievements. A task qualifies when its
		// taskType matches, it is not yet complete, and its taskGameModel is 0 (any mode) or
		// equals gameModel. Example: a task with taskGameModel 2 is skipped for the default
		// gameModel 1.
		int i = 0;
		int maxcount = 0;
		//主线任务	
		maxcount = mainTaskList.Count;
		for (i = 0; i < maxcount; i++) {
			if (mainTaskList [i] != null)
			if (mainTaskList [i].taskType == (int)type)
			if (mainTaskList[i].isComplete == false) 
			if (mainTaskList[i].taskGameModel == 0 || mainTaskList[i].taskGameModel == gameModel){
				checkTaskProgress(mainTaskList[i], param);
			}
		}
		
		//日常任务	
		maxcount = curDailyTaskList.Length;
		for (i = 0; i < maxcount; i++) {
			if (curDailyTaskList[i] != null && curDailyTaskList[i].taskType == (int)type)
			if (curDailyTaskList[i].isComplete == false) 
			if (curDailyTaskList[i].taskGameModel == 0 || curDailyTaskList[i].taskGameModel == gameModel)
				checkTaskProgress(curDailyTaskList[i], param);
		}

		//成就任务
		maxcount = achivieTaskList.Count;
		for (i = 0; i < maxcount; i++) {
			if (achivieTaskList [i] != null && achivieTaskList [i].taskType == (int)type)
			if (achivieTaskList[i].isComplete == false) 
			if (achivieTaskList[i].taskGameModel == 0 || achivieTaskList[i].taskGameModel == gameModel) {
				checkTaskProgress(achivieTaskList[i], param);
			}
		}

	}
	
	
	/// <summary>
	/// 检测任务触发进度，用来更新任务进度.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="param">Parameter.</param>
	private void checkTaskProgress(MainTaskModel curTask, int param = 0)
	{
		//是否等于表示为比较判断。不需要增加进度
		bool isPlusTime = false;
		//完成任务需要的次数
		int taskTotalCount = 0;
		string[] splitCount;
		// Each case reads taskTargetValue in its own format with int.Parse, so a malformed value
		// throws FormatException. Cases that set isPlusTime count one occurrence in the block
		// after the switch; the others complete the task directly or add param as an amount.
		switch ((TaskType)curTask.taskType) {

			case TaskType.使用道具:
				
			case TaskType.游戏操作:
			case TaskType.游戏获得道具:
			// Target is "id_count": param must equal the id, and each matching call counts once.
			// Example: "12_3" completes on the third call with param 12.
			splitCount = curTask.taskTargetValue.Split('_');
			if(param == (int.Parse(splitCount[0])))
			{
				isPlusTime = true;
				taskTotalCount = int.Parse(splitCount[1]);
			}
			break;
			case TaskType.开始游戏:
			// In game mode 2 the target has two forms: "1_N" counts N starts, while "2_X"
			// completes at once when param equals X and stores one unit of progress. In other
			// modes the target is a plain start count.
			if(curTask.taskGameModel == 2)
			{
				splitCount = curTask.taskTargetValue.Split('_');
				if(int.Parse(splitCount[0])==1)
				{
					isPlusTime = true;
					taskTotalCount = int.Parse(splitCount[1]);
				}
				else if(int.Parse(splitCount[0])==2)
				{
					if(int.Parse(splitCount[1])==param)
					{
						setTaskProgress(curTask.taskGroup, curTask.taskId, 1);
						curTask.isComplete = true;
						onTaskComplete(curTask);
					}
				}
			}else
			{
				isPlusTime = true;
				taskTotalCount = int.Parse(curTask.taskTargetValue);
			}
			break;
			case TaskType.获得指定宠物:
			case TaskType.拥有指定角色:
			case TaskType.获得指定坐骑:
			case TaskType.获得指定武器:
			// Target is the id of the wanted item; OnItemCountChanged passes the item id as param,
			// so completion needs an exact match.
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(taskTotalCount == param)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.拥有角色数量:
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			// Here param is ignored and the owned count comes from mInf. Example: target "3"
			// completes once GetUnLockRoleNum returns 3 or more; the pet, rider and weapon cases
			// below work the same way.
			if(mInf.GetUnLockRoleNum() >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.获得宠物数量:
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(mInf.GetUnLockPetNum() >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.获得坐骑数量:
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(mInf.GetUnLockRiderNum() >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.获得武器数量:
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(mInf.GetUnLockWeaponNum() >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.角色升级:
			case TaskType.宠物升级:
			case TaskType.坐骑升级:
			case TaskType.武器升级:
			case TaskType.关卡星星累计:
			case TaskType.账号等级:
			// For these types param is a current level or total, such as item.Level or FightLevel,
			// so the task completes once it reaches the target rather than by counting calls.
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(param >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.成功通关:
			case TaskType.满星通关:
			// param must equal the target exactly; any other value leaves the task untouched.
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			if(taskTotalCount == param)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			case TaskType.收集金币:
			case TaskType.游戏得分:
			case TaskType.游戏米数:
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			// Amounts accumulate: param is added both in memory and to the stored value. Example:
			// target "500" with two games of 300 reaches 600 and completes, unless
			// clearCantTotalTaskValue reset progress between games.
			curTask.taskProgressValue += param;
			setTaskProgress(curTask.taskGroup, curTask.taskId, param);
			if(curTask.taskProgressValue >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			}
			break;
			default:
			// Types not listed count one per call against a plain numeric target.
			isPlusTime = true;
			taskTotalCount = int.Parse(curTask.taskTargetValue);
			break;
		}
		if(isPlusTime)
		{
			//（1.3.1修改 任务完成条件修改为大于等于，满足任务 被忽视的情况）
			curTask.taskProgressValue++;
			// Stored as +1 rather than overwritten, so the stored value and taskProgressValue move
			// together.
			setTaskProgress(curTask.taskGroup, curTask.taskId, 1);
			if(curTask.taskProgressValue >= taskTotalCount)
			{
				curTask.isComplete = true;
				onTaskComplete(curTask);
			} 
		}
	}
	
	/// <summary>
	/// Highest taskType seen in the main config; CheckCurMainTaskList walks types 1 through this
	/// value, so type 0 is never listed.
	/// </summary>
	private int TaskTypeCount = 0;
	/// <summary>
	/// Highest taskOrder per main task type, built while loading; lets the last task of a chain
	/// stay shown once it is complete.
	/// </summary>
	private Dictionary<int,int> TaskOrderMax = new Dictionary<int, int>();

	/// <summary>
	/// 检测当前应该显示的主线任务列表
	/// </summary>
	public List<MainTaskModel> CheckCurMainTaskList()
	{
		// For each type, picks the first task in list order whose taskOrder is one past the last
		// claimed order, or the chain's final task once complete. Example: a stored order of 2
		// selects taskOrder 3; with nothing stored, -1 + 1 selects order 0.
		int MaxCount = mainTaskList.Count;
		int taskProgress = -1;
		// The same list is cleared and refilled, so a reference returned by an earlier call
		// changes as well.
		curMainTaskList.Clear ();

//		保存各类型的，开始检查。
		for(int i = 1; i <= this.TaskTypeCount; i++){
			if(this.TaskOrderMax.ContainsKey(i)){//当前的记录表中包含该类型的记录
				for(int j = 0; j < MaxCount; j++){
					if (mainTaskList [j].taskType == i) {//记录中 对应表的任务类型，将任务类型再分类
						taskProgress = getMainTaskProgress (i);
						if(mainTaskList[j].taskOrder == taskProgress + 1 
						   || (mainTaskList[j].taskOrder == this.TaskOrderMax[i] && mainTaskList[j].isComplete)
							){
							curMainTaskList.Add(mainTaskList[j]);
							break;
						}
					}
				}
			}
		}
		return curMainTaskList;
	}

	/// <summary>
	/// 任务进度完成时调用
	/// </summary>
	/// <param name="task">Task.</param>
	private void onTaskComplete(MainTaskModel task)
	{

		// A type 29 task adds to m_TaskTips only when it is the next unclaimed one in its chain,
		// and then by CheckTreeStarsTask() - target + 1. Example: three leading completed type-29
		// tasks and target "2" add 2.
		if  (task.taskType == 29) {
				int progress = getMainTaskProgress(task.taskType);
				if(progress+1 == task.taskOrder){
					this.m_TaskTips += CheckTreeStarsTask() - (int.Parse(task.taskTargetValue)) + 1;
				}
		}else{
			this.m_TaskTips ++;
		}
		// The completion flag is stored for every group, but daily tasks return here, so they are
		// neither queued for tips nor announced by event.
		taskComplete (task.taskGroup, task.taskId);
		if (task.taskGroup == 2)
			return;
		
		completedTaskList.Add (task);
		
		mOnCompleteEvt.task = task;
		GameEventDispatcher.dispatcherEvent(OnTaskCompleteEvent.EVT_TAG, mOnCompleteEvt );
		// During a game the task stays queued until onGameOver starts the tip chain.
		if(!isGaming)
		{
			showTaskCompleteTips();
		}
		
	}
	/// <summary>
	/// 在游戏中的时候回调
	/// </summary>
	public void onGameStart()
	{
		isGaming = true;
		// Resets non-cumulative progress before play, so those tasks must be met within a single
		// game.
		clearCantTotalTaskValue ();
	}
	
	/// <summary>
	/// 退出游戏回调.
	/// </summary>
	public void onGameOver()
	{
		isGaming = false;
		if(completedTaskList.Count > 0)
		{
			showTaskCompleteTips();
		}
	}

	/// <summary>
	/// 游戏开始前,清除不管总计的任务进度
	/// </summary>
	private void clearCantTotalTaskValue(){
		int i = 0;
		int maxcount = 0;
		//主线任务	
		maxcount = mainTaskList.Count;
		for (i = 0; i < maxcount; i++) {
			// taskCanTotal 1 marks progress that carries across games; any other value is zeroed
			// in memory and overwritten in storage.
			if(mainTaskList[i].isComplete == false && mainTaskList[i].taskCanTotal != 1){
				mainTaskList[i].taskProgressValue = 0;
				setTaskProgress(mainTaskList [i].taskGroup, mainTaskList [i].taskId, 0, true);
			}
		}
		
		//日常任务	
		maxcount = curDailyTaskList.Length;
		for (i = 0; i < maxcount; i++) {
			if(curDailyTaskList[i].isComplete == false && curDailyTaskList[i].taskCanTotal != 1){
				curDailyTaskList[i].taskProgressValue = 0;
				setTaskProgress(curDailyTaskList [i].taskGroup, curDailyTaskList [i].taskId, 0, true);
			}
		}
		
		//成就任务
		maxcount = achivieTaskList.Count;
		for (i = 0; i < maxcount; i++) {
			if(achivieTaskList[i].isComplete == false && achivieTaskList[i].taskCanTotal != 1){
				achivieTaskList[i].taskProgressValue = 0;
				setTaskProgress(achivieTaskList [i].taskGroup, achivieTaskList [i].taskId, 0, true);
			}
		}
	}
	
	
	
	/// <summary>
	/// 清楚已完成的一个任务
	/// 每结算一个任务，弹出一个完成提示
	/// </summary>
	public void deleteOneCompleteTask()
	{
		// Drops the head of the queue, then starts the delayed tip for the next entry, forming a
		// chain that empties the queue one task per second.
		if(completedTaskList.Count > 0)
			completedTaskList.RemoveAt (0);
		if(completedTaskList.Count > 0)
			showTaskCompleteTips ();
	}
	
	/// <summary>
	/// 显示任务完成提示
	/// </summary>
	private void showTaskCompleteTips()
	{

		// Reads completedTaskList[0], so the queue must be non-empty; every caller adds or checks
		// Count first.
		StartCoroutine ("doTestShowTaskCompleteTips", completedTaskList [0]);
	}
	
	/// <summary>
	/// 延迟后启动完成更提示框.
	/// </summary>
	/// <returns>The show task complete tips.</returns>
	/// <param name="task">Task.</param>
	private IEnumerator doTestShowTaskCompleteTips(MainTaskModel task)
	{
		// After one second the head task is removed through the singleton, which starts the next
		// tip if any remain.
		yield return new WaitForSeconds(1f);
		TaskManager.instance.deleteOneCompleteTask ();
	}
	
	
	/// <summary>
	/// 领取一个任务的奖励
	/// </summary>
	/// <param name="task">Task.</param>
	public void getTaskAward(MainTaskModel task)
	{
		//刷新ui
		m_TaskTips --;
		// The claim is stored in memory and PlayerPrefs; for main tasks, taskOrder then becomes
		// the stored chain progress that CheckCurMainTaskList and onTaskComplete read.
		task.isGotAward = true;
		gotTaskAward (task.taskGroup, task.taskId);

		if (task.taskGroup == 1) {		//只有主线任务保存奖励领取进度
			saveMainTaskProgress (task.taskType, task.taskOrder);
		}

		mOnGetReward.task = task;
		//下面这个事件，仅在基地ui中监听，监听过后会自动更新任务领取状态
		GameEventDispatcher.dispatcherEvent(OnTaskGetRewardEvent.EVT_TAG_GRD, mOnGetReward );

	}

	/// <summary>
	/// 初始化任务数据
	/// </summary>
	private void initTaskData ()
	{
	}

	/// <summary>
	/// 清楚每日任务、下次刷新时也更新一下整个表
	/// </summary>
	private void clearLocalDailyInfo()
	{
		// Reads yesterday's picks before they are overwritten and resets their progress, completion
		// and claim flags.
		if (isTodayFirstDailyTask) {
			// Each of the first dailyTaskCount stored indices is looked up in dailyTaskList, so
			// the stored picks must fit the freshly loaded list.
			int[] tempList = getLocalDailyTask ();
			for(int i=0;i<dailyTaskCount;i++)
			{
				setTaskProgress (2, dailyTaskList [tempList [i]].taskId, 0,true);
				gotTaskAward(2, dailyTaskList [tempList [i]].taskId,true);
				// The completion flag is written directly because taskComplete can only store 1.
				PlayerPrefs.SetString("task_isComplete_2_" + dailyTaskList [tempList [i]].taskId, MD5Code.Encode("0"));
			}
		}
	}
	/// <summary>
	/// 初始化任务
	/// </summary>
	public void init()
	{
		//0 加载主线任务配置
		loadMainTaskData ();
		//1 根据当日日期，判断是否已经更新日常任务
		loadDailyTaskData ();
		//2 加载并更新成就
		loadAchivieTaskData ();
		// The tip queue starts empty on every init.
		this.completedTaskList = new List<MainTaskModel> ();
	}

	/// <summary>
	/// 加载主线任务.(配置表，领到进度表)
	/// </summary>
	private void loadMainTaskData ()
	{
		List<MainTaskModel> taskListTemp = new List<MainTaskModel> ();
		// OnCfgUpdateResult is passed so that a later config update reloads this list through the
		// matching load method.
		FileUtil.loadConfig<List<MainTaskModel>>(TaskManager.MAIN_TASK_CFG_NAME, ref taskListTemp, OnCfgUpdateResult,false);
		
		// Holds the id of the first incomplete type-29 task met so far in the loop, or -1 before
		// one is met.
		int taskTreeStartMaxID = -1;
		
		if (taskListTemp != null && taskListTemp.Count > 0) {
			if(mainTaskList == null)
				mainTaskList = new List<MainTaskModel> ();
			mainTaskList.Clear ();
			mainTaskList.AddRange (taskListTemp);
			
			int taskGroupId = 1;

			for (int i = 0; i < mainTaskList.Count; i ++) {
				
				MainTaskModel taskTemp = mainTaskList [i];
				// Init parses taskRewardStr into the reward item before the stored flags are
				// restored.
				taskTemp.Init ();
				
				// Completion, claim and progress are restored from PlayerPrefs for group 1,
				// replacing whatever the config held.
				mainTaskList [i].isComplete = isTaskComplete (taskGroupId, taskTemp.taskId);
				mainTaskList [i].isGotAward = isGotTaskAward (taskGroupId, taskTemp.taskId);
				mainTaskList [i].taskProgressValue = getTaskProgress (taskGroupId, taskTemp.taskId);
				
				mainTaskList [i].taskGroup = taskGroupId;
				if(TaskTypeCount < mainTaskList[i].taskType)
					TaskTypeCount = mainTaskList[i].taskType;
				if(!TaskOrderMax.ContainsKey(mainTaskList[i].taskType))//若不包含该任务类型
						TaskOrderMax.Add(mainTaskList[i].taskType, mainTaskList[i].taskOrder);
					else
					{
						if(TaskOrderMax[mainTaskList[i].taskType] < mainTaskList[i].taskOrder)
							TaskOrderMax[mainTaskList[i].taskType] = mainTaskList[i].taskOrder;
					}
				

				//计算主线任务进度，取得关卡中拿出3星任务是那个。
				if(mainTaskList[i].taskType == 29 && taskTreeStartMaxID == -1)
				{
					if(mainTaskList[i].isComplete == false)
					{
						taskTreeStartMaxID = mainTaskList[i].taskId;
					}
				}

				// A completed but unclaimed task adds to m_TaskTips, except a type-29 task whose
				// id is above taskTreeStartMaxID as it stands at that point in the loop.
				if(mainTaskList[i].isComplete && !mainTaskList[i].isGotAward){
					if(mainTaskList[i].taskType == 29 && mainTaskList[i].taskId > taskTreeStartMaxID){

					}else{
						m_TaskTips ++;
					}
				}

			}
		}
	}

	private void loadDailyTaskData ()
	{
		List<MainTaskModel> taskListTemp = new List<MainTaskModel> ();
		// The literal equals DAILY_TASK_CFG_NAME, so update callbacks for this config still match.
		FileUtil.loadConfig<List<MainTaskModel>>("DailyTaskConfig", ref taskListTemp, OnCfgUpdateResult, false);
		
		
		if (taskListTemp != null && taskListTemp.Count > 0) {
			if(dailyTaskList == null)
				dailyTaskList = new List<MainTaskModel> ();
			dailyTaskList.Clear ();
			dailyTaskList.AddRange (taskListTemp);
			
			
			int daliTaskTotalNum = dailyTaskList.Count;
			
			for (int i = 0; i < daliTaskTotalNum; i ++) {
				MainTaskModel taskTemp = dailyTaskList [i];
				taskTemp.Init ();
			}
			
			int taskGroupId = 2;
			
			// Only dailyTaskCount entries are picked; getDailyTaskRandom needs dailyTaskList.Count
			// of at least dailyTaskCount for its start range.
			this.curDailyTaskList = new MainTaskModel[dailyTaskCount];
			int[] tempRandomList = new int[dailyTaskCount];
			// Only the first load on a new date draws fresh picks; otherwise the saved indices are
			// reused, so a reload on the same day keeps today's set.
			if (isTodayFirstDailyTask) {
				clearLocalDailyInfo();
				tempRandomList = getDailyTaskRandom (dailyTaskCount, 0, dailyTaskList.Count);
				saveDailyTaskRandom (tempRandomList);
			} else {
				tempRandomList = getLocalDailyTask ();
			}
			for (int i = 0; i < dailyTaskCount; i ++) {
				curDailyTaskList[i] = dailyTaskList[tempRandomList[i]];
				curDailyTaskList[i].isComplete = isTaskComplete(taskGroupId, curDailyTaskList[i].taskId);
				curDailyTaskList[i].isGotAward = isGotTaskAward(taskGroupId, curDailyTaskList[i].taskId);
				curDailyTaskList[i].taskProgressValue = getTaskProgress(taskGroupId, curDailyTaskList[i].taskId);
				curDailyTaskList[i].taskGroup = taskGroupId;
				if(curDailyTaskList[i].isComplete && !curDailyTaskList[i].isGotAward){
					m_TaskTips ++;
				}
			}
			
			// The setter ignores the value and stores today's date, so this marks the day as
			// handled.
			isTodayFirstDailyTask = false;
		}
	}
	
	
	private void loadAchivieTaskData()
	{
		List<MainTaskModel> taskListTemp = new List<MainTaskModel> ();
		FileUtil.loadConfig<List<MainTaskModel>>(TaskManager.ACHIVIE_TASK_CFG_NAME, ref taskListTemp, OnCfgUpdateResult, false);
		
		
		if (taskListTemp != null && taskListTemp.Count > 0) {
			
			if(achivieTaskList == null)
				achivieTaskList = new List<MainTaskModel> ();
			
			achivieTaskList.Clear ();
			
			achivieTaskList.AddRange (taskListTemp);
			
			
			int taskGroupId = 3;
			
			for (int i = 0; i < achivieTaskList.Count; i ++) {
				
				MainTaskModel taskTemp = achivieTaskList [i];
				taskTemp.Init ();
				
				achivieTaskList [i].isComplete = isTaskComplete (taskGroupId, taskTemp.taskId);
				achivieTaskList [i].isGotAward = isGotTaskAward (taskGroupId, taskTemp.taskId);
				achivieTaskList [i].taskProgressValue = getTaskProgress (taskGroupId, taskTemp.taskId);
				achivieTaskList [i].taskGroup = taskGroupId;
				
				if(achivieTaskList[i].isComplete && !achivieTaskList[i].isGotAward){
					m_TaskTips ++;
				}
			}
		}
	}
	
	
	/// <summary>
	/// 当配置文件被用户更新时，回调
	/// </summary>
	/// <param name="cfgName">Cfg name.</param>
	public void OnCfgUpdateResult (string cfgName)
	{
		// Any other name, ENDLESS_TASK_CFG_NAME included, is ignored.
		if (cfgName == MAIN_TASK_CFG_NAME) {
			loadMainTaskData ();	
		} else if (cfgName == DAILY_TASK_CFG_NAME) {
			loadDailyTaskData ();
		} else if (cfgName == ACHIVIE_TASK_CFG_NAME) {
			loadAchivieTaskData();
		}
	}
	
	void Awake ()
	{
	
		// The cast makes the comparison use UnityEngine.Object equality; a second TaskManager
		// destroys its whole GameObject and registers no listeners.
		if (TaskManager.instance != null && (UnityEngine.Object)TaskManager.instance != this) {
			Destroy (this.gameObject);
			return;
		}
		
		TaskManager.instance = this;

		// The surviving instance persists across scene loads, so its listeners and queued tips
		// last for the whole session.
		DontDestroyOnLoad (this.gameObject);

		GameEventDispatcher.addListener("ItemCountChangeEvent",  OnItemCountChanged);
		GameEventDispatcher.addListener("ItemUpgradeEvent",  OnItemUpgradeChanged);
		GameEventDispatcher.addListener("FightExpUpgradeEvent",  OnRoleFightUpgraded);

	}
	
	public void SetInterface(TaskUIInterface _inter)
	{
		// Assigns to the singleton rather than to this component; the item and level handlers do
		// nothing until mInf is set.
		TaskManager.instance.mInf = _inter;
	}
	
	// Use this for initialization
	void Start ()
	{
		// Loading in Start lets other objects finish their Awake first.
		init ();
	}
	
	
	/// <summary>
	/// 保存任务数据
	/// 
	/// </summary>
	private void saveTaskData()
	{
		int taskTotal = 0;
		int i = 0;
		
		taskTotal = mainTaskList.Count;
		for (i = 0; i < taskTotal; i ++) {
			// Each entry overwrites its stored progress; PlayerPrefs.Save below then flushes all
			// pending writes.
			setTaskProgress(1, i, mainTaskList[i].taskProgressValue, true);
		}
		
		taskTotal = dailyTaskCount;
		for (i = 0; i < taskTotal; i ++) {
			setTaskProgress(2, i, curDailyTaskList[i].taskProgressValue, true);
		}
		
		taskTotal = achivieTaskList.Count;
		for (i = 0; i < taskTotal; i ++) {
			setTaskProgress(3, i, achivieTaskList[i].taskProgressValue, true);
		}

		PlayerPrefs.Save ();
	}
	/// <summary>
	/// 获取每日任务列表
	/// </summary>
	/// <returns>The local daily task.</returns>
	private int[] getLocalDailyTask()
	{
		// The default "0,1,2,3,4,5" serves before any pick is saved; callers read only the first
		// dailyTaskCount entries.
		string indexStr = MD5Code.Decode(PlayerPrefs.GetString ("dailyTaskRandom", MD5Code.Encode("0,1,2,3,4,5")));
		return TaskSystemUtils.stringToIntList (indexStr);
	}
	
	/// <summary>
	/// 保存每日任务随机列表
	/// </summary>
	/// <param name="lsit">Lsit.</param>
	private void saveDailyTaskRandom(int[] lsit)
	{
		PlayerPrefs.SetString ("dailyTaskRandom", MD5Code.Encode(TaskSystemUtils.intListToString(lsit)));
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// 获得指定数量的每日任务
	/// </summary>
	/// <param name="num">Number.</param>
	private int[] getDailyTaskRandom(int num, int min, int max)
	{
		int[] tempSwap = new int[num];
		// Picks a contiguous block: integer Range excludes max, so the start lies in min..max-num.
		// Example: num 5 and max 10 give a start of 0 to 5, and a start of 3 yields 3,4,5,6,7.
		int tempStart = UnityEngine.Random.Range (min, max - num + 1);
		
		for (int i = 0; i < num; i ++) {
			tempSwap [i] = tempStart + i;
		}
		return tempSwap;
	}
	
	/// <summary>
	/// 获取当前主线任务序号
	/// </summary>
	/// <returns>The main task index.</returns>
	private int getMainTaskIndex()
	{
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString ("mainTask_curIndex", MD5Code.Encode("0"))));
	}
	
	/// <summary>
	/// 存储主线任务
	/// </summary>
	private void saveMianTaskIndex()
	{
		PlayerPrefs.SetString ("mainTask_curIndex", MD5Code.Encode(curMainTaskIndex + ""));
	}
	/// <summary>
	/// 存储已经领取，此类型下的最大个数
	/// </summary>
	/// <param name="tasktype">Tasktype.</param>
	/// <param name="progress">Progress.</param>
	private void saveMainTaskProgress(int tasktype, int progress)
	{
		// Stores the taskOrder of the last claimed task of this type; getMainTaskProgress returns
		// -1 until one is claimed.
		PlayerUtils.Save ("mainTask_taskType_" + tasktype, progress);
	}
	
	private int getMainTaskProgress(int tasktype)
	{
		return PlayerUtils.GetInt ("mainTask_taskType_" + tasktype, -1);
	}
	
	/// <summary>
	/// 设置任务进度
	/// </summary>
	/// <param name="taskGroup">Task group.</param>
	/// <param name="taskId">Task identifier.</param>
	/// <param name="addVal">Add value.</param>
	private void setTaskProgress(int taskGroup, int taskId, int addVal, bool isOverride = false)
	{
		// Override writes addVal as is; otherwise the stored value is read and added. Example:
		// stored 4 and addVal 3 give 7.
		if (isOverride) {
			PlayerPrefs.SetString("task_progress_" + taskGroup + "_" + taskId, MD5Code.Encode(addVal + ""));
		} else {
			PlayerPrefs.SetString("task_progress_" + taskGroup + "_" + taskId, MD5Code.Encode(addVal + getTaskProgress(taskGroup, taskId) + ""));
		}
	}
	
	/// <summary>
	/// 获取任务进度
	/// </summary>
	/// <returns>The task progress.</returns>
	/// <param name="taskGroup">Task group.</param>
	/// <param name="taskId">Task identifier.</param>
	private int getTaskProgress(int taskGroup, int taskId)
	{
		// A missing key reads as 0 through the encoded default.
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString("task_progress_" + taskGroup + "_" + taskId, MD5Code.Encode("0"))));
	}
	
	private bool isGotTaskAward(int taskGroup, int taskId)
	{
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString("task_gotAward_" + taskGroup + "_" + taskId, MD5Code.Encode("0")))) == 1;
	}
	
	/// <summary>
	/// 设置任务的领取奖励
	/// </summary>
	/// <param name="taskGroup">Task group.</param>
	/// <param name="taskId">Task identifier.</param>
	private void gotTaskAward(int taskGroup, int taskId, bool isReset = false)
	{
		// isReset writes 0, which clearLocalDailyInfo uses to reopen claims on a new day.
		PlayerPrefs.SetString("task_gotAward_" + taskGroup + "_" + taskId, MD5Code.Encode(isReset?"0":"1"));
	}
	
	
	/// <summary>
	/// 任务完成
	/// </summary>
	/// <param name="taskGroup">Task group.</param>
	/// <param name="taskId">Task identifier.</param>
	private void taskComplete(int taskGroup, int taskId)
	{
		PlayerPrefs.SetString("task_isComplete_" + taskGroup + "_" + taskId, MD5Code.Encode("1"));	
	}
	 /// <summary>
	 /// Determines whether this task is complete
	 /// </summary>
	 /// <returns><c>true</c> if this instance is task complete the specified taskGroup taskId; otherwise, <c>false</c>.</returns>
	 /// <param name="taskGroup">Task group.</param>
	 /// <param name="taskId">Task identifier.</param>
	 private bool isTaskComplete(int taskGroup, int taskId)
	{
		return int.Parse(MD5Code.Decode(PlayerPrefs.GetString("task_isComplete_" + taskGroup + "_" + taskId, MD5Code.Encode("0")))) == 1;
	}
	
	/// <summary>
	/// 是否玩家今天第一次进入游戏，用来判断任务刷新
	/// </summary>
	/// <value><c>true</c> if is today first daily task; otherwise, <c>false</c>.</value>
	public bool isTodayFirstDailyTask{
		get{
			//判断是否已经到了第二天
			if (MD5Code.Decode(PlayerPrefs.GetString ("lastLoginData", MD5Code.Encode("0-0-0"))) != DateTime.Now.ToShortDateString() + "") {
				return true;
			}
			return false;
		}
		
		set{
			// Whatever value is assigned, today's date is written and saved.
			PlayerPrefs.SetString("lastLoginData",MD5Code.Encode(DateTime.Now.ToShortDateString() + ""));
			PlayerPrefs.Save();
		}
	}
	
	public void OnItemCountChanged(object sender, GameEvent evt)
	{
		if (mInf != null)
		{
			ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
			
			Item item = ItemManager.instance.GetItem(itemEvt.itemId);
			
			// Count-based tasks are checked on every change with param 0, since their cases read
			// counts from mInf; the item-specific task runs only while Count is above 0, with the
			// item id as param.
			if (item.tag == "role")
			{
				this.onTaskProgress(TaskType.拥有角色数量);
				if (item.Count > 0)
				{
					this.onTaskProgress(TaskType.拥有指定角色, (int)itemEvt.itemId);
				}
			}
			else if (item.tag == "pet")
			{
				this.onTaskProgress(TaskType.获得宠物数量);
				if (item.Count > 0)
				{
					this.onTaskProgress(TaskType.获得指定宠物, (int)itemEvt.itemId);
				}
			}
			else if (item.tag == "rider")
			{
				this.onTaskProgress(TaskType.获得坐骑数量);
				
				if (item.Count > 0)
				{
					this.onTaskProgress(TaskType.获得指定坐骑, (int)itemEvt.itemId);
				}
			}else if (item.tag == "weapon")
			{
				this.onTaskProgress(TaskType.获得武器数量);
				
				if (item.Count > 0)
				{
					this.onTaskProgress(TaskType.获得指定武器, (int)itemEvt.itemId);
				}
				
			}
		}
	}
	
	public void OnItemUpgradeChanged(object sender, GameEvent evt)
	{
		if (mInf != null)
		{
			ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
			
			Item item = ItemManager.instance.GetItem(itemEvt.itemId);
			
			if (item.tag == "role")
			{
				// Passes the item's current Level, which the upgrade cases compare with >= against
				// the target.
				this.onTaskProgress(TaskType.角色升级, item.Level);
			}
			else if (item.tag == "pet")
			{
				this.onTaskProgress(TaskType.宠物升级, item.Level);
			}
			else if (item.tag == "rider")
			{
				this.onTaskProgress(TaskType.坐骑升级, item.Level);
			}else if (item.tag == "weapon")
			{
				this.onTaskProgress(TaskType.武器升级, item.Level);
			}
		}
	}

	/// <summary>
	/// 监听账号升级，检查账号等级的升级任务
	/// </summary>
	/// <param name="sender">Sender.</param>
	/// <param name="evt">Evt.</param>
	private void OnRoleFightUpgraded(object sender, GameEvent evt)
	{
		if (mInf != null)
		{
			FightExpUpgradeEvent fightExpEvt = (FightExpUpgradeEvent)evt;

			// Only an actual level-up triggers the check, with FightLevel as the level.
			if (fightExpEvt.isLevelUp)
			{
				this.onTaskProgress(TaskType.账号等级, RolePropertyManager.instance.FightLevel);
			}
		}
	}

	/// <summary>
	/// 计算主线任务中3星任务数量。
	/// </summary>
	/// <returns>数量</returns>
	private int CheckTreeStarsTask(){
				int MaxCount = mainTaskList.Count;
				int currentcount = 0;

				// Counts completed type-29 tasks in list order and stops at the first incomplete
				// one. Example: complete, complete, incomplete, complete gives 2.
				for(int j = 0; j < MaxCount; j++){
						if (mainTaskList [j].taskType == 29) {
							if(!mainTaskList[j].isComplete){
								break;

							}
							currentcount ++;
						}
			}
		return currentcount;
	}
}
