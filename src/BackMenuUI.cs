/*
 * Confirms leaving a run and returning to the menu. Show opens the panel and stores a callback.
 * OnClose calls it with false. OnConfirm grants the run's coins, closes the run UI, calls the
 * callback with true, changes scene and reports task progress for the current game mode.
 */
using UnityEngine;
using System.Collections;

public class BackMenuUI : MonoBehaviour {

	const string Name = "BackMainPanel";
	private static BackMenuUI instance;
    private CallBack_Void_B onCloseCallback;

	public static void Show(CallBack_Void_B callback) {
		UIManager.instance.ShowPanel (Name);
        // instance is set only in Awake. Show therefore needs ShowPanel to have brought the panel
        // object to life before ShowPage runs.
        instance.ShowPage(callback);
	}
	void ShowPage(CallBack_Void_B callback)
	{
		onCloseCallback = callback;
		
	}


	void Awake () {
		instance = this;
	}


	public void OnClose()
	{
		UIManager.instance.HidePanel(Name);
		// The callback is optional, and a null callback is skipped.
		if(onCloseCallback != null)
		{
			onCloseCallback(false);
		}
	}

	public void OnConfirm()
	{
		// The coins are added before the panels close and the scene changes. Task progress is
		// reported last, after the scene switch has been requested.
		AddReward ();
		UIManager.instance.HidePanel("BearGameRunPanel");
		UIManager.instance.HidePanel(Name);
        if(onCloseCallback != null)
        {
            onCloseCallback(true);
        }
		if (LTUIInterface.instance.mInf.isTutorial()) 
		{
			UIManager.instance.HidePanel("TutorialPanel");
		}
		LTUIInterface.instance.GotoMenuScene (false);
		CheckTaskProgress ();
	}


    void AddReward()
    {
        ItemManager.instance.AddItem((int)ItemID.Coin, LTUIInterface.instance.GetPlayerSingleRoundCurrency(ItemID.Coin));
    }
	private IEnumerator UpdateRole()
	{
		yield return new WaitForSeconds (1f);
		GameObject.Find ("Start").SendMessage ("UpdateBoatAndRoles", LTUIInterface.instance.GetSelectedRoleId(), SendMessageOptions.DontRequireReceiver);
	}

	void CheckTaskProgress()
	{
        // Each game mode reports distance and score with its own third argument. Modes not listed
        // here report no progress.
        GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.GAME_TYPE, false);
        if (gameModel == GameModel.ROWINGLOVE_TYPE)
        {
            TaskManager.instance.onTaskProgress(TaskType.RUN_DISANCE, (int)DynamicData.RunDistance, 4);
            TaskManager.instance.onTaskProgress(TaskType.MAKE_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 4);
        }
        else if (gameModel == GameModel.ROWING_TYPE)
        {
            TaskManager.instance.onTaskProgress(TaskType.RUN_DISANCE, (int)DynamicData.RunDistance, 2);
            TaskManager.instance.onTaskProgress(TaskType.MAKE_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 2);
        }
        else if (gameModel == GameModel.UNDER_TYPE)
        {
            TaskManager.instance.onTaskProgress(TaskType.RUN_DISANCE, (int)DynamicData.RunDistance, 1);
            TaskManager.instance.onTaskProgress(TaskType.MAKE_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 1);
        }
        else if (gameModel == GameModel.FISH_TYPE)
        {
            TaskManager.instance.onTaskProgress(TaskType.RUN_DISANCE, (int)DynamicData.RunDistance, 5);
            TaskManager.instance.onTaskProgress(TaskType.MAKE_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 5);
        }
        else if (gameModel == GameModel.LIFE_TYPE)
        {
            TaskManager.instance.onTaskProgress(TaskType.RUN_DISANCE, (int)DynamicData.RunDistance, 6);
            TaskManager.instance.onTaskProgress(TaskType.MAKE_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 6);
        }
	}
}
