/*
 * Drives scene startup as a singleton: Start reads the stored game model and current level to
 * choose level or normal mode, then chains callbacks from asset loading to spawning to player
 * creation to the intro cutscene. StartGame, reached after the cutscene or directly, sets the game
 * running, initialises flags, missions, boss and skills, reports task progress and shows the
 * in-game UI. ShowGameUI then checks for a pending dialog before showing the level UI.
 */
using UnityEngine;

public class GameControl : MonoBehaviour
{
	
    public static GameControl instance;
	/// <summary>
	/// Re-reads and casts the stored int on every access.
	/// </summary>
	public GameModel curGameModel { get { return (GameModel)GameDataManager.getVali(G_DataType.GAME_MODEL_TYPE); } }
	public RowingBoatControl rowingBoatControl;
	public GroundManager groundManger;
	public PlayerFlags playerFlags;
	public BossManager bossManager;
	public AssetManager assetManager;
	public PowerupManager powerUpManager;
	public TutorialManager tutorialManager;
	public SpawnManager spawnManager;
	public SkillManager skillManager;
	public StartCGCtrl startCGCtrl;
	public PlayerControl playerControl;
    public ShipsControl shipsControl;
	public CGAnimation cgAnimation;
	/// <summary>
	/// Stays false unless the stored model is MODEL_LEVEL with a current level other than -1.
	/// </summary>
	public bool isLevelMode;
    public ActivityType curActType;
	public bool isAllowLastTel=false;

	void Awake()
	{
		instance = this;
	}

    void Start()
    {
		GameDataManager.Initialize();
		GameDataManager.ResetInGame();

		tutorialManager = TutorialManager.instance;
		tutorialManager.Init();


		groundManger = GroundManager.instance;
		bossManager = BossManager.instance;
		powerUpManager = PowerupManager.instance;
		spawnManager = SpawnManager.Instance;
		assetManager = AssetManager.instance;
		skillManager = SkillManager.Instance;

		if (GameDataManager.getVali(G_DataType.GAME_MODEL_TYPE) == (int)GameModel.MODEL_LEVEL)
		{
			Debug.Log(GameDataManager.getVali(G_DataType.GAME_MODEL_TYPE) + ",  " + GameDataManager.getVali(G_DataType.CURLEVEL));
			// A current level of -1 selects normal shooter mode, and any other value selects level
			// mode.
			if (GameDataManager.getVali(G_DataType.CURLEVEL) == -1)				
			{
                isLevelMode = false;
				ShooterGameManager.instance.gameModel = ShooterGameModel.ModeNormal;
			}
			else
			{
                isLevelMode = true;
				ShooterGameManager.instance.gameModel = ShooterGameModel.ModeLevel;
			}
		}

		if (isLevelMode) 
		{
			LevelModelManager.Instance.Initialize ();
			// With a ModelLevelManager the ground takes the LevelModelManager's level ID;
			// otherwise it keeps its own levelID.
			if (ModelLevelManager.instance != null)
			{
				if (groundManger != null) 
				{
					groundManger.InitLevelModel (LevelModelManager.Instance.levelID);
				}
			}
			else
			{
				if (groundManger != null) 
				{
					groundManger.InitLevelModel (groundManger.levelID);
				}
			}
		}
		else if (curGameModel == GameModel.Bear && LevelModelManager.Instance != null && !ActivityManager.Instance.IsBossActivity)
		{
			// The red-packet race runs on its level's goal and racers (the boss challenge runs on until a death).
			LevelModelManager.Instance.Initialize ();
		}

		getGameModel();
        // Without an AssetManager, road and spawn loading are skipped and the shooter interface
        // creates the player directly.
        if (assetManager != null)
            assetManager.LoadAsset(OnRoadLoaded);
        else
        {
            BearShooterInterface.instance.Init(OnPlayerCreated);
        }

        GameEventDispatcher.addListener(GameEvents.MODEL_LEVEL_COMPLETE_EVT,OnModelLevelComplete);
		
		Master.GameState = GameState.Start;
    }

	void getGameModel()
	{ 
		if (curGameModel == GameModel.MODEL_ACTIVITY )
		{
			curActType= (ActivityType)GameDataManager.getVali (G_DataType.ACT_TYPE);		
		}
		isAllowLastTel = ActivityManager.Instance.IsAllowLastTel;
	}

    void OnRoadLoaded()
    {
        spawnManager.Init(OnSpawnLoaded);
    }


    void OnSpawnLoaded()
    {
		if (groundManger != null)
			groundManger.Initialize(tutorialManager.IsTutorial);

        // Player creation goes through the PlayerControl ships controller when it exists, else
        // through the shooter interface; both paths end in OnPlayerCreated.
        if(PlayerControl.Instance != null)
            PlayerControl.Instance.shipsContrl.Init(OnPlayerCreated);
        else if (BearShooterInterface.instance != null)
        {
            BearShooterInterface.instance.Init(OnPlayerCreated);
        }
			
    }

    void OnPlayerCreated()
    {   
    
		StartCG();
    }

    // The skip button sends "OverCG" to this object; the intro controller ends its cutscene.
    void OverCG()
    {
        if (startCGCtrl != null)
            startCGCtrl.OverCG();
    }

    void onShipInit()
    {
        
    }

    void StartCG()
    {
        
        // Without a cutscene controller the game starts at once.
        if (startCGCtrl != null)
            startCGCtrl.StartCG();
        else
            StartGame();

		if (MusicManager.instance != null)
			MusicManager.instance.StopBGM();
		// BGM is stopped in every case, but BGM1 plays only when no shooter interface exists.
		if (MusicManager.instance != null && BearShooterInterface.instance == null)
		{
			MusicManager.instance.PlayBGM1();
		}
		
		if (UIManager.instance != null && BossWarTest.instance == null)
		{
            UIManager.instance.HidePanel("LoadGameScenePanel");
		}
        DevieceLogManager.instance.SendStartGameStep();
    }

    public void StartGame()
    {
		Master.GameState = GameState.Running;
		if (playerFlags != null)
			playerFlags.Init();
		// Tutorial runs neither count toward PlayGameNum nor set up random missions.
		if (tutorialManager != null && !tutorialManager.isTutorial)
		{
			if (playerFlags != null)
				playerFlags.PlayGameNum += 1;
			if (RandomMissionManager.instance != null)
				RandomMissionManager.instance.Initialize();
		}

		if (bossManager != null)
			bossManager.Init();
		if (skillManager != null)
			skillManager.Initialize();

        ItemDropMgr.LevelInit();

        // The UI shows immediately for BossWarTest and after 0.2 seconds via Invoke with a shooter
        // interface; otherwise StartGame shows none.
        if (BossWarTest.instance != null)
        {
            ShowGameUI();
        }
        else if (BearShooterInterface.instance != null)
        {
            Invoke("ShowGameUI", 0.2f);
        }
			


		TaskManager.instance.onGameStart();
		// Start progress carries the level ID in level mode, else 0.
		onTaskProgress(TaskType.开始游戏, isLevelMode ? LevelModelManager.Instance.levelID : 0);
		if(GameDataManager.getVali(G_DataType.GAME_MODEL_TYPE) == (int)GameModel.MODEL_SHOOTER)
		{
			onTaskProgress(TaskType.shootingLevel,LevelModelManager.Instance.levelID);
		}
    }

	public void onTaskProgress(TaskType type,int param=0)
	{
		// The third argument is 2 in level mode and 1 otherwise.
		TaskManager.instance.onTaskProgress(type,param,isLevelMode?2:1);
	}

	public void OnModelLevelComplete(object obj,GameEvent evt)
	{ 
	
	}

	public void ShowGameUI()
	{
		if (UIManager.instance != null)
		{
            UIManager.instance.HidePanel("SkipCGPanel");
			if (tutorialManager.isTutorial)
			{
				UIManager.instance.ShowPanel("TutorialPanel", 0);
			}

            UIManager.instance.ShowPanel("BearGameRunPanel");
			CheckTalk();

            // In-game props are hidden for BossWarTest and for BuffPropMatch levels.
            if (LTUIInterface.instance != null &&
                (BossWarTest.instance != null ||
                (LevelModelManager.Instance && LevelModelManager.Instance.type == LevelType.BuffPropMatch)))
            {
                LTUIInterface.instance.HidePropInGameRun();
            }
		}
	}

    
	


	void CheckTalk()
	{
		int modeType = GameDataManager.getVali(G_DataType.GAME_MODEL_TYPE);
		// && binds tighter than ||: shooter mode always qualifies, level mode only when the
		// current level is not -1.
		if (modeType == (int)GameModel.MODEL_SHOOTER || modeType == (int)GameModel.MODEL_LEVEL && GameDataManager.getVali(G_DataType.CURLEVEL) != -1)
		{
			if (TalkSystemManager.instance.CheckCurTalkShow((int)TalkSystemManager.TalkType.LevelType, GameDataManager.getVali(G_DataType.CURLEVEL)))
			{
                // Time is frozen while the dialog shows; Invoke uses scaled time, so
                // ShowLevelModelUI fires only 0.2 seconds after time resumes.
                Time.timeScale = 0;
				UITalkPanel.Show(TalkSystemManager.instance.cur_TalkProgress + 1);
                Invoke("ShowLevelModelUI", 0.2f);
			}
			else
				ShowLevelModelUI();
		}
	}

	void ShowLevelModelUI()
	{
		// The level UI needs level mode plus either no tutorial or a shooter interface; activity
		// mode skips only the panel.
		if (isLevelMode && (!tutorialManager.isTutorial || BearShooterInterface.instance != null))
		{
			if (LevelModelManager.Instance != null)
			{
				LevelModelManager.Instance.InitLevelModelUI();
			}

			if(GameControl.instance.curGameModel!=GameModel.MODEL_ACTIVITY)				
				UI_ModelLevelGamePanel.Show(true);
			
		}
		

	}

}
