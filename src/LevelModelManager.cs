/*
 * Runs the goal logic of one level: it reads the level's settings, tracks progress each frame, and
 * ends the level as a success or a failure. Initialize copies the level's type, target, time limit
 * and distance goal from ModelLevelManager, then seeds the progress counters with the previous
 * level's stored progress. While the game state is Running, Update calls checkLevelEnd. That
 * method turns the shared counters in DynamicData and GameDataManager into a progress value
 * through GetCurNum, fails the level on timeout, and completes it when the target or the distance
 * goal is reached. OnLevelComplete starts the ShowGameFinishDelay coroutine, which plays the
 * ending, stores the progress in ContinueNum and reports the result.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class LevelModelManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake so other code can reach the current level through this static; each later Awake
	/// overwrites it.
	/// </summary>
	public static LevelModelManager Instance;
	#region Params
	public LevelType type;
	public int		 levelID;
	/// <summary>
	/// CompareTarget checks this value together with the level type.
	/// </summary>
	private int       targetID;
	/// <summary>
	/// The value tested against targetNum. For the catch and boss types it holds the boss-kill
	/// count; for all other types it equals showNum.
	/// </summary>
	private float     curNum;
	/// <summary>
	/// Progress from GetCurNum, already doubled when DoubleCoinData is 1. It is sent to the UI and
	/// reported on finish or failure.
	/// </summary>
	private float	  showNum;
	private float	  targetNum;
	/// <summary>
	/// Compared with DynamicData.RunTime; 0 or less turns the timeout off.
	/// </summary>
	private float	  timeLimit;
	/// <summary>
	/// Set once by OnLevelComplete; Update stops calling checkLevelEnd after that, so the finish
	/// coroutine starts only once.
	/// </summary>
	public bool       isComplete;
	public GameObject treaturePrefab;
	private CharacterManager characterManager;
	NpcLevelInfo[] npcLevelInfos;
    public ModelLevelMessage levelData;
	#endregion
	
	#region API
	
	public void Awake(){
		
		Instance = this;

	}
	
	
	/// <summary>
	/// If ModelLevelManager.instance is null, the component disables itself so Update never runs,
	/// but initWithLastGameData still runs with the default type.
	/// </summary>
	public void Initialize(){

		Debug.Log("LeveModelManager is Init");
		if(ModelLevelManager.instance != null) {
            levelData = ModelLevelManager.instance.getModelLevelMessage();

			type = (LevelType)levelData.levelType;
			targetID = levelData.levelTargetID;
			targetNum = (float) levelData.getFinishGameNumber();
			timeLimit = (float) levelData.getLimitTime();
            if (GameControl.instance != null)
            {
                // In Bear mode during a boss activity, the limit becomes float.MaxValue. The
                // timeout then never fires, and the completeType 1 override below is skipped.
                if (GameControl.instance.curGameModel == GameModel.Bear&&ActivityManager.Instance.IsBossActivity)
                {
                    timeLimit = float.MaxValue;
                }
            }
			print("timeLimit:"+ timeLimit);
			// completeType decides what minNumber fills: 0 sets a distance goal, and 1 overrides
			// the time limit read above unless the run is untimed.
			if(levelData.completeType == 0){
				distanceLimit = levelData.minNumber;
			}
			else if(levelData.completeType == 1 && timeLimit != float.MaxValue){
				timeLimit = levelData.minNumber;
			}
			// For these types the goal is completeCircle, and checkLevelEnd measures it against
			// the boss-kill count, not against GetCurNum.
			if(type == LevelType.CatchNPC || type == LevelType.BossWar)
			{
				targetNum = (float) levelData.completeCircle;
			}
			isComplete = false;
			levelID=levelData.levelID;
			Debug.Log("LevelModelManager Initialize:"+type+"  num:"+targetNum+"  timeLimit:"+timeLimit+"   levelID:"+levelID);
			// Must come after type and levelID are set, because it looks up the child named
			// "Level" plus levelID.
			InitLevelType();

		}else{
			enabled = false;
		}
        initWithLastGameData();
	}

    /// <summary>
    /// With DoubleCoinData at 1 this only logs, since GetCurNum applies the doubling. With 2 it
    /// seeds the counter that GetCurNum reads for this type with ContinueNum, which is the progress
    /// stored at the end of the last run. The cases follow GetCurNum's switch, so the carried value
    /// shows up as progress at once. For the pickup types the value replaces the counter; for the
    /// others it is added.
    /// </summary>
    private void initWithLastGameData()
    {
        
		Debug.Log("LastGameData:"+GameDataManager.getVali(G_DataType.DoubleCoinData, false)+"__initWithLastGameData");
		if (GameDataManager.getVali(G_DataType.DoubleCoinData, false) == 1)
        {
            Debug.Log(GameDataManager.getVali(G_DataType.DoubleCoinData, false) + " 本关进度双倍增加");
        }
        else if (GameDataManager.getVali(G_DataType.DoubleCoinData, false) == 2)
        {
            Debug.Log(GameDataManager.getVali(G_DataType.DoubleCoinData, false) + " 上一关进度带入本关__" + GameDataManager.getVali(G_DataType.ContinueNum, false));

            switch (type)
            {
                case LevelType.GetPickup:
                case LevelType.GetObstacle:
                    GameDataManager.setVal(G_DataType.PickObstcleData, GameDataManager.getVali(G_DataType.ContinueNum, false));
                    break;
                case LevelType.GetProp:
                    DynamicData.UsePropTime += GameDataManager.getVali(G_DataType.ContinueNum, false);
                    break;
                case LevelType.RunDistance:
                case LevelType.BuffPropMatch:
                    DynamicData.RunDistance += GameDataManager.getVali(G_DataType.ContinueNum, false);
                    break;
                case LevelType.RunTime:
                case LevelType.KillBoss:
                case LevelType.CatchNPC:
                case LevelType.CatchRide:
                case LevelType.BossWar:
                    DynamicData.RunTime += GameDataManager.getVali(G_DataType.ContinueNum, false);
                    break;
            }
        }
    }
	
	/// <summary>
	/// Zeroes every counter GetCurNum reads; when called after initWithLastGameData it also drops
	/// any carried-over progress.
	/// </summary>
	public void StartLevelAfterTutorial(){
		GameDataManager.setVal(G_DataType.PickObstcleData,0);
		DynamicData.UsePropTime = 0;
		DynamicData.RunDistance = 0;
		DynamicData.RunTime = 0;
		
		Instance.InitLevelModelUI();

		// The level goal panel is shown only outside Bear mode.
		if(GameControl.instance.curGameModel != GameModel.Bear)
		UI_ModelLevelGamePanel.Show(true);

	}

	
	void Update () {
		
		if(Master.GameState == GameState.Running)
		{
			// Per-type logic keeps running after completion; only the end check stops.
			UpdateLevelTypeLogic();
			
			if(!isComplete){
				checkLevelEnd();
			}else{	
			}
		}
	}
	
	/// <summary>
	/// Setting the state to Pause stops Update, so the failure is reported once. Only the first
	/// non-null shooter interface is told to pause. ContinueNum keeps the current progress for the
	/// next level.
	/// </summary>
	public void OnLevelFail(){
		Master.GameState = GameState.Pause;
		
		if(BossWarTest.instance != null)
			BossWarTest.instance.onGamePause();
		else if(BearShooterInterface.instance != null)
			BearShooterInterface.instance.onGamePause();
		
		ModelLevelManager.instance.GameTimeOver(showNum);
        GameDataManager.setVal(G_DataType.ContinueNum, (int)GetCurNum());
    }
	/// <summary>
	/// Set only when completeType is 0; 0 means the level has no distance goal.
	/// </summary>
	private float distanceLimit = 0;
 	
	private void checkLevelEnd(){
		// In a Bear-mode shooting boss activity the whole check is skipped, including the UI
		// update.
		if(GameControl.instance.curGameModel == GameModel.Bear)
		{
			if(GameControl.instance.curActType == ActivityType.Shoot)
			{
				if(ActivityManager.Instance.IsBossActivity)
					return;
			}
		
		
				
		}
		showNum = GetCurNum();
		
		ModelLevelManager.instance.UpdateGameUI(showNum);
		
		if(type == LevelType.CatchNPC || type == LevelType.CatchRide || type == LevelType.KillBoss || type == LevelType.BossWar)
			curNum = GameDataManager.getVali(G_DataType.UserKillBossNumber, false);
		else
			curNum = showNum;
		
		// The timeout wins: once RunTime reaches the limit the level fails, even if the target was
		// reached in the same frame. RunDistance levels never complete here; they finish only
		// through the distance block below.
		if(timeLimit > 0 || targetNum > 0){
            if (timeLimit > 0 && DynamicData.RunTime >= timeLimit)
            {
                OnLevelFail();
            }
            else if (type != LevelType.RunDistance)
            {
                if (IsComplete(curNum))
                    OnLevelComplete();
            }
        }
		if(distanceLimit > 0){
			GameModel gm  =(GameModel) GameDataManager.getVali(G_DataType.CurGameModel, false);
			// The factor is 2 only when DoubleCoinData is 1 and the stored game model is ANIMAL.
			// Example: limit 1000 and RunDistance 500 with the factor 2 gives 1000 >= 1000, so the
			// level completes.
			int multple = GameDataManager.getVali(G_DataType.DoubleCoinData, false) == 1 ? 2 : 1;
			multple =  gm == GameModel.ANIMAL ? multple : 1;

			if(DynamicData.RunDistance * multple>= distanceLimit){				
				OnLevelComplete();
			}
			///150米创建终点
			if(DynamicData.RunDistance*multple >= distanceLimit - 150 * multple && levelEndPoint == null)
			{
				if(PlayerControl.Instance!=null)
				{
					Vector3 ddd = ((Running)(PlayerControl.Instance.characterState)).groundMoveDirection;
					Vector3 ccc = PlayerControl.Instance.trans.position;
					Vector3 aaa = ((Running)(PlayerControl.Instance.characterState)).groundTrackInfo.start;
					Vector3 ppp = aaa + ddd * Vector3.Dot(ccc - aaa, ddd);
					levelEndPoint = AssetManager.instance.getLevelEndPoint();
					
					RaycastHit hit;
					// Moves sideways by roadWidth times trackId along the player's right axis,
					// then 150 units forward. The ray starts 100 units above that point and looks
					// 1000 units down on the Ground layer. On a hit the marker sits 1.5 below the
					// hit point; on a miss it keeps the level point.
					Vector3 groundPos = PlayerControl.Instance.trans.position - PlayerControl.Instance.trans.right * PlayerControl.Instance.roadWidth * PlayerControl.Instance.character.trackId;
					Vector3 newP = groundPos + (PlayerControl.Instance.trans.forward * 150);
					if(Physics.Raycast(newP + Vector3.up * 100, -Vector3.up, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
					{
						newP  = hit.point - Vector3.up * 1.5f;
					}
					
					levelEndPoint.transform.position = newP;
					// Turned 180 degrees about the vertical axis so it faces back toward the
					// player.
					levelEndPoint.transform.eulerAngles = new Vector3(PlayerControl.Instance.trans.eulerAngles.x,PlayerControl.Instance.trans.eulerAngles.y - 180,PlayerControl.Instance.trans.eulerAngles.z);
					if(DynamicData.RunDistance >= distanceLimit - 50 )
					{
						if(!isClearObs)
						{
							if(SkillManager.Instance != null && SkillManager.Instance.player.skillControl!=null  )
								SkillManager.Instance.player.skillControl.ObstacleToGold(false);
							isClearObs = true;
						}
					}
				}
				else
				{
					BearShooterInterface.instance.showEndLine();

					//子弹头 没有角色 创建一个空对象 避免其他脚本调用报错
					levelEndPoint = new GameObject();
					levelEndPoint.SetActive(false);
				}
				
			}
		
		}

	}

	/// <summary>
	/// Reads the counter that matches the level type and doubles it when DoubleCoinData is 1.
	/// Example: RunTime 40 with the flag gives 80. Types not listed give 0.
	/// </summary>
	public float GetCurNum(){
	    int mul = GameDataManager.getVali(G_DataType.DoubleCoinData, false) == 1 ? 2 : 1;
		switch(type){
	    case LevelType.GetPickup:
		case LevelType.GetObstacle:
			return (GameDataManager.getVali(G_DataType.PickObstcleData, false) * mul);
		case LevelType.GetProp:
			return (DynamicData.UsePropTime * mul);
		case LevelType.RunDistance:
		case LevelType.BuffPropMatch:
			return (DynamicData.RunDistance * mul);
		case LevelType.RunTime:
		case LevelType.KillBoss:
		case LevelType.CatchNPC:
		case LevelType.CatchRide:
		case LevelType.BossWar:
			return (DynamicData.RunTime * mul);
		}
		return 0;
	}
	
	private bool IsComplete(float num)
	{
		// Inclusive, so reaching exactly targetNum counts as done.
		if(num >= targetNum)
		{
			return true;
		}
		return false;
	}

    private bool IsFailed()
    {
        if (timeLimit > 0 && timeLimit < DynamicData.RunTime || distanceLimit>0 && distanceLimit <= DynamicData.RunDistance )
        {
            return true;
        }
        return false;
    }
	
	/// <summary>
	/// CatchNPC sets up the NPC manager from one NpcLevelInfo on the level object; BuffPropMatch
	/// passes all of them.
	/// </summary>
	private void InitLevelType(){
		if(type == LevelType.CatchNPC)
		{
			GameObject obj = GroundManager.instance.transform.FindChild("Level" + levelID).gameObject;
			if(obj != null)
			{
				NpcLevelInfo levelInfo = obj.GetComponent<NpcLevelInfo>();
				characterManager = CharacterManager.Instance as CharacterManager;
				characterManager.Init(levelInfo);
			}
		}else if(type == LevelType.BuffPropMatch)
		{
			GameObject obj = GroundManager.instance.transform.FindChild("Level" + levelID).gameObject;
			if(obj != null)
			{
				npcLevelInfos = obj.GetComponents<NpcLevelInfo>();
				characterManager = CharacterManager.Instance as CharacterManager;
				characterManager.Init(npcLevelInfos);
			}
		}
	}
	
	public void InitLevelModelUI(){
		if(type == LevelType.CatchNPC)
		{
			LTUIInterface.instance.SetIsShowEnemy(true);
		}
	}

	/// <summary>
	/// Only CatchNPC ticks the NPC manager each frame.
	/// </summary>
	private void UpdateLevelTypeLogic(){
		if(type == LevelType.CatchNPC)
		{
			characterManager.Logic();
		}
	}

	
 	/// <summary>
 	/// For CatchNPC it first stores the gap to the NPC. Before an NPC exists, the gap is its show
 	/// distance plus 80 minus the run distance; once one exists, it is the z difference between the
 	/// two. The two catch and boss types store progress -1; the others store showNum. If the
 	/// resurrection prompt does not open, the game-over page is pushed.
 	/// </summary>
 	public void OnPlayerDie()
	{
		if(type == LevelType.CatchNPC)
		{
			if(characterManager.npcControl == null)
			{
                GameDataManager.setVal(G_DataType.DistanceBehind, (int)(characterManager.NPCshowDistance + 80f - DynamicData.RunDistance));
			}
			else
			{
                GameDataManager.setVal(G_DataType.DistanceBehind, (int)(characterManager.npcControl.trans.position.z - PlayerControl.Instance.trans.position.z));
			}
		}
		
		if(type==LevelType.CatchNPC||type ==LevelType.BossWar){
			GameDataManager.setVal(G_DataType.GameLevelProgress, -1);	
		}else	
        GameDataManager.setVal(G_DataType.GameLevelProgress, (int)showNum);
         GameDataManager.setVal(G_DataType.ContinueNum, (int)GetCurNum());

		if(New_ClickResurrectionUI.ShowPreDieUI())
		{
			
		}else
		PushUI.Show(PushPageType.Distance, PushType.GameOver, -1, false,-1);
		
	}
	
	
	
	public bool CompareTarget(LevelType levelType,int id)
	{
		return type == levelType && targetID == id;
	}
	
	/// <summary>
	/// Always adds 1 to PickObstcleData, the counter GetCurNum reads for GetPickup and GetObstacle.
	/// </summary>
	public void AddLevelTargetProgress(float num = 1)
	{
		GameDataManager.addVal(G_DataType.PickObstcleData, 1);
	}
	///关卡结束
	private void OnLevelComplete(){
		// Set before the coroutine starts so the next frame's Update does not call checkLevelEnd
		// again.
		isComplete = true;
		Debug.Log("LevelModel__OnLevelComplete.");
		
		StartCoroutine("ShowGameFinishDelay");

	}
public bool isLevelStart=false;
/// <summary>
/// Null until the end marker is spawned; being non-null blocks a second spawn.
/// </summary>
private GameObject levelEndPoint = null;
	public bool openTresure= false;

	bool isClearObs = false;
	/// <summary>
	/// Takes one of three paths: BossWar, a run with a player, or the bear shooter without a
	/// player. Each path then stores ContinueNum, pauses the game and reports the outcome.
	/// </summary>
	private IEnumerator ShowGameFinishDelay()
	{
		if(PlayerControl.Instance != null)
			PlayerControl.Instance.characterState.canControl =false;
		
		// WaitForSeconds runs on scaled time, so a timeScale left at 0 would stall every wait
		// below.
		Time.timeScale = 1;
		if(type == LevelType.BossWar)
		{
			Master.GameState = GameState.LevelComplete;
			UIManager.instance.HidePanel("BearGameRunPanel");
			yield return new WaitForSeconds(1);

			UI_ModelLevelGamePanel.Hide(true);
			
			
			
		}
		
		else if(PlayerControl.Instance != null)
		{
            Master.GameState = GameState.LevelComplete;
			if(PlayerControl.Instance != null)
				PlayerControl.Instance.character.isInvicinble = true;
            if (SkillManager.Instance != null && SkillManager.Instance.player.skillControl != null)
                SkillManager.Instance.player.skillControl.ObstacleToGold(false);
			UIManager.instance.HidePanel("BearGameRunPanel");
			CharacterManager.Instance.clearNpc();
			
			openTresure = true;
			if(!openTresure)
			{
				ModelLevelManager.instance.PlayGameEndAni();
				
				float cameraAni = CameraFollow.Instance.PlayMissionCompleteTemp();
				yield return new WaitForSeconds(3);
				if(PlayerControl.Instance != null)
					GameEventDispatcher.dispatcherEvent(PlayerControl.Instance,new AnimatorEvent(AnimatorEventType.Mission_Success, UnityEngine.Random.Range(1, 3)));
				yield return new WaitForSeconds(3.3f);

			}else{
				// Stops skills, waits 2.5 s, then zeroes the player's speed. After that it snaps
				// the camera to the player, sets the field of view to 85, and spawns the chest one
				// unit ahead of the player.
				ModelLevelManager.instance.PlayGameEndAni();
				if(PlayerControl.Instance != null)
					PlayerControl.Instance.skillControl.endAllSkill();
				yield return new WaitForSeconds(2.5f);
				Master.GameState = GameState.LevelComplete;	
				ModelLevelManager.instance.HideUIElements();
				#region 顺便清掉玩家速度和船从虚的变为实的
				Debug.Log("PlayerControl.Instance:"+PlayerControl.Instance);
				if(PlayerControl.Instance != null)
				PlayerControl.Instance.currentSpeed = 0;
				if(PlayerControl.Instance != null)
					PlayerControl.Instance.characterState.speed = 0;
				if(PlayerControl.Instance != null && PlayerControl.Instance.shipsContrl != null)
					PlayerControl.Instance.shipsContrl.hideShadow();
				#endregion
				// Yielding a plain value waits one frame.
				yield return 1;

				if(LTUIInterface.instance!=null)
				
				LTUIInterface.instance.ShowBlankView();
				
				CameraFollow.Instance.enabled = false;
				CameraFollow.Instance.tr.position = PlayerControl.Instance.trans.position;
				CameraFollow.Instance.tr.localEulerAngles = PlayerControl.Instance.trans.localEulerAngles;
				Camera.mainCamera.fieldOfView = 85;
				GameObject  t = UnityEngine.Object.Instantiate(treaturePrefab) as GameObject;
				t.transform.eulerAngles = PlayerControl.Instance.trans.eulerAngles;
				t.transform.position = PlayerControl.Instance.trans.position + PlayerControl.Instance.trans.forward ;
				if(CameraFollow.Instance != null)	CameraFollow.Instance.PlayOpenTreasure();	
				if(PlayerControl.Instance != null)	GameEventDispatcher.dispatcherEvent(PlayerControl.Instance,new AnimatorEvent(AnimatorEventType.OpenTresure, UnityEngine.Random.Range(1, 3)));
				t.GetComponentInChildren<Animation>().animation.Play("OpenTreasure");
				print ("UI弹出宝箱中的奖励")	;
				// Waits for the length of the OpenTreasure clip plus half a second.
				yield return new WaitForSeconds(t.GetComponentInChildren<Animation>().animation["OpenTreasure"].length + 0.5f);
				
			}
			
		}else{ 
			
			Master.GameState = GameState.LevelComplete;
			UIManager.instance.HidePanel("BearGameRunPanel");
			
			BearShooterInterface.instance.onLevelComplete();
			
			yield return new WaitForSeconds(2);
			UI_ModelLevelGamePanel.Hide(true);
		}
		GameDataManager.setVal(G_DataType.ContinueNum, (int)GetCurNum());
		Master.GameState = GameState.Pause;
		if(type == LevelType.BuffPropMatch)
		{		
			// The integer Random.Range excludes its upper bound, so 300 to 499 coins are added.
			GameDataManager.addVal(G_DataType.CoinCount, UnityEngine.Random.Range(300,500));		
			
			
			if(GameControl.instance.curGameModel == GameModel.Bear)
			{
				
				ActivityManager.Instance.ShowResult(characterManager.playerCtl.curRank);
			}else
			ModelLevelManager.instance.GameFinish((float)(characterManager.playerCtl.curRank));
		}
		else if (!IsComplete(curNum))
		{
			OnLevelFail();
			
		}else 
			ModelLevelManager.instance.GameFinish(showNum);
	}
	/// 是否到终点了
	public bool isNearEndLine()
	{
		// Uses the raw RunDistance with no multiplier. Example: limit 1000 with 750 run leaves
		// 250, which is under 300, so it returns true.
		return (distanceLimit - DynamicData.RunDistance < 300);
	}
	
	#endregion
}
