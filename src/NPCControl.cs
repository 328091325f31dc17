/*
 * NpcLevelInfo holds per-level tuning for a rival NPC: scoff distances, a speed multiplier and
 * display settings. NPCControl drives one rival. Init wires its state machine, model and
 * NPCRoadChecker, then starts it. After that, Update adjusts its speed once a second, moves it
 * while it stays within a random lead of the player, and lets the road checker dodge obstacles.
 * scoffPlayer switches it into a sequence where it overtakes the player, taunts, pulls further
 * ahead and then restores its speed. Other branches cover a catch-the-NPC level, where it summons
 * a helper, and a timed interactive NPC that is removed on contact or timeout.
 */
using UnityEngine;

#region NPC等级信息
/// <summary>
/// NPC等级信息
/// </summary>
[System.Serializable]
public class NpcLevelInfo:MonoBehaviour
{
	// NPC预设
	public GameObject prefab;
	// 嘲讽玩家开始操作时间
	public float npcScoffDistance = 50;
	// NPC追上释放技能距离
	public float npcEndScoffDistance = 100;
	// NPC收到操作变化倍数
	public float scoffAccMulti = 1.3f;
	// NPC显示距离
	public float npcShowDistance = 200;

    // 是否在游戏开始即显示
    public bool isCreateOnStart = false;

	// 已显示
	[HideInInspector]
	public bool isCreated = false;
}
#endregion

/// <summary>
/// NPC控制器
/// </summary>
[RequireComponent(typeof(NPCRoadChecker))]
public class NPCControl : CharacterControl
{
	// 路径检测组件
	NPCRoadChecker roadChecker = null;

	// npc等级信息（用于初始化速度与NPC自身设置）
	public NpcLevelInfo npcLevelInfo = null;

	// NPC模型Id
	[HideInInspector]
    public int npcModelId = 0;

	// 是否可以变速
	public bool canChangeSpeed = false;

	// NPC是否开始
	private bool isStart = false;

	// 初始速度
	public float tempSpeed = 30;
	
	// 是否交互类型
	private bool isActNPC = false;

	// 交互NPC显示时间
	private float showTime = 0;

	// 交互NPC当前显示时间
	private float curShowTime = 0;

	// 玩家控制类
	PlayerControl playerCtl;

	// 已经被玩家追上
	bool isCatch = false;

	// 改变速度计时
	private float changeSpeedTime = 0;

	// NPC状态
	int scoffState = 0;	// 0 开始嘲讽； 1 嘲讽-- 2离开 3结束	

	// NPC嘲讽动画时间
	float scoffAniTime = 1.5f;

	// 当前状态计时
	float curStateTime = 0;

	// NPC模型对象
	public GameObject npcModel;

	// NPC离玩家最远距离
	float maxDis = 0;

	/// <summary>
	/// Set once the helper summon in the CatchNPC level has fired, so the summon happens only once
	/// per NPC.
	/// </summary>
	private bool isUsedDriver = false;

	// 镜头目标点
	private Transform cameraTarget = null;

	// NPC缓存镜头点
	private Vector3 tepmCameraTargetPos = Vector3.zero;

	// NPC等级信息
	public NpcLevelInfo catachNPCLevelInfo = null;

	// 是否开始应嘲讽
	bool isScoffNpc = false;

	/// <summary>
	/// Calls CharacterControl's Awake so the base setup still runs.
	/// </summary>
	void Awake()
	{
		base.Awake();
	}

	/// <summary>
	/// 设置为充电吃气泡油瓶NPC
	/// </summary>
	public void setToTelChargeNPC()
	{
		// Marks this as an interactive NPC, which Update removes after 30 seconds or when the
		// player reaches it.
		isActNPC = true;
		showTime = 30;
		curShowTime = 0;

		// 充上电力
		characterData.onGotTelCharge(20);

        // The TelGroup child is optional and is shown only when present.
        if (trans.FindChild("TelGroup") != null) 
		{
            trans.FindChild("TelGroup").gameObject.SetActive(true);
		}
  	}
	
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{ 
		// The state machine, running data and character data are set up before the model
		// controller is initialised with this NPC.
		skillControl = gameObject.GetComponent<SkillControl>();

		if(shipsContrl != null)
         shipsContrl.setCharacterContrl(this);

		isCatch = false;

        // 状态机
        characterState.Init();

		running.Init();

		//关卡数据
		characterData.init(this);


		// 关卡模型初始化
		if(npcModel != null)
			characterModelCtrl = npcModel.GetComponent<PlayerModelController> ();
		
		// If npcModel is unset, characterModelCtrl keeps whatever value it already had.
		if (characterModelCtrl != null)
		{
            characterModelCtrl.init(this, true);
		}
    
		if(LevelModelManager.Instance != null)
		{
			// 买跨降技序列
			if(LevelModelManager.Instance.type == LevelType.BuffPropMatch)
			{
				// 添加船只
				shipsContrl.npcInitShips();

			}
		}
		
		playerCtl = PlayerControl.Instance;


		// npcCtrl is assigned before the checker runs, because checkRoadObstacle reads this NPC's
		// lane, road width and speed through it.
		roadChecker = GetComponent<NPCRoadChecker>();
		roadChecker.npcCtrl = this;
		roadChecker.Init();

		// Update does nothing until this flag is set.
		isStart = true;

		// This is the lead the NPC may hold over the player before it stops moving. updateSpeed
		// rerolls it every second.
		maxDis = Random.Range(90.0f, 110.0f);

	}

	/// <summary>
	/// 创建NPC模型
	/// </summary>
	private void createNpcModel()
	{

		// Loads the prefab numbered one above npcModelId (id 0 loads Npc_1) and parents it at this
		// object's origin.
		npcModel = Instantiate(Resources.Load("Npc/Npc_" + (npcModelId+1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		npcModel.transform.parent = transform;
		npcModel.transform.localPosition = Vector3.zero;
		npcModel.transform.localRotation = Quaternion.identity;

		// NPC模型控制器
		characterModelCtrl = npcModel.GetComponent<PlayerModelController>();
		
		if (characterModelCtrl != null)
		{
			characterModelCtrl.init(this, false);
		}
	}

	#region 遮罩调用
	public override void UpdateLate()
	{
		// Runs only in the Running state, whereas Update also runs during LevelComplete.
		if (Master.GameState == GameState.Running)
		{
			if(characterState!=null)
			{
				characterState.UpdateLate();
			}

			// 怪物逃跑关卡刷新玩家位置
			if(LevelModelManager.Instance!=null)
			{
				// 怪物逃跑
				if(LevelModelManager.Instance.type == LevelType.CatchNPC)	
				{
					if(LevelModelManager.Instance.isLevelStart)
					{
						// The first frame on which the player is ahead in z counts as a catch.
						// isCatch stops the scores from being added again.
						if(!isCatch && trans.position.z< playerCtl.trans.position.z)
						{
							isCatch = true;

							// 怪物追到记分
							GameDataManager.setVal(G_DataType.FishMonsterChaseScore,1);
							GameDataManager.addVal(G_DataType.UserKillBossNumber,1);
						}

						// The second argument is the z gap truncated to an int. For example, NPC
						// at 130 and player at 100 gives 30. It turns negative once the player is
						// ahead.
						LTUIInterface.instance.SetEnemyPosition(this.trans.position,(int)(this.trans.position.z - playerCtl.trans.position.z));
					}

				}
				else if(LevelModelManager.Instance.type == LevelType.BuffPropMatch)	
				{

				}

			}

		}
	}
	#endregion


	/// <summary>
	/// 速度变化
	/// </summary>
	private void updateSpeed()
	{
		// The body runs once per second of accumulated frame time. maxDis is rerolled even when
		// canChangeSpeed is off.
		changeSpeedTime += Time.deltaTime;

		if(changeSpeedTime >= 1)
		{
			changeSpeedTime = 0;
			maxDis = Random.Range(90.0f, 110.0f);

			// 开始才有效
			if(canChangeSpeed)
			{
				// Near the end line of the red-packet race, speed is set from the player's speed. Ahead: 50 to
				// 75% (player 40 gives 20 to 30). Behind: 70 to 90%.
				if(LevelModelManager.Instance!=null && LevelModelManager.Instance.levelID == DataController.instance.redPaperLevelId && LevelModelManager.Instance.isNearEndLine())
				{
					if(trans.position.z > playerCtl.trans.position.z)
					{
						currentSpeed = PlayerControl.Instance.currentSpeed * Random.Range(0.5f, 0.75f); 
					}else
					{
						currentSpeed = PlayerControl.Instance.currentSpeed * Random.Range(0.7f, 0.9f); 
					}
				} else
				{
					// With a higher rank number than the player, speed rises by up to 1 per second
					// and is capped at 35: 34.6 + 0.8 becomes 35.
					if(curRank > playerCtl.curRank)
					{
						currentSpeed += Random.Range(0f, 1f);
						if(currentSpeed >= 35)
							currentSpeed = 35;
					} else if(curRank < playerCtl.curRank+2)
					{
						// 相差两名内保持
						if(trans.position.z>playerCtl.trans.position.z && Vector3.Distance(trans.position, playerCtl.trans.position) > 30)
						{
						// Slows by up to 1 per second, with a floor of 25, only while ahead in z
						// and more than 30 units from the player.
						currentSpeed -= Random.Range(0f, 1f);
						if(currentSpeed <= 25)
							currentSpeed = 25;
						}
					}
				}

			
			}
		}

	}

	/// <summary>
	/// Returns at once before Init, and after isStart is cleared by destroyThis or by an
	/// interactive NPC's removal.
	/// </summary>
	public void Update()
	{
		if(!isStart)
			return;
		// 人物状态
		if(Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			updateSpeed();

			// 状态检测
			if(characterState!=null)
			{
				// The NPC moves only while within maxDis ahead of the player, unless it is
				// scoffing. With the player at z 100 and maxDis 95, an NPC past 195 waits. A
				// lagging NPC is snapped to 20 units behind the player: z 50 with the player at
				// 100 becomes 80.
				if(trans.position.z<playerCtl.trans.position.z+maxDis || isScoffNpc)
				{
					// NPC与玩家距离差距太大就把NPC拉到跟玩家相近的距离
					if(trans.position.z<playerCtl.trans.position.z - 20)
						trans.position = new Vector3(trans.position.x, trans.position.y, playerCtl.trans.position.z - 20);
					
					characterState.Move();	
				}
			}

			// 嘲讽NPC
			if(isScoffNpc)
			{
				// State 0 closes in, state 1 taunts for scoffAniTime, and state 2 pulls ahead.
				// State 3, set by scoffOver, has no case.
				switch(scoffState)
				{
				case 0:
					//NPC开始与角色比速 NPC减速追赶角色 角色加速到80KM/h 当NPC距离角色后面的某个距离时，NPC开始往上跳，伸出魔爪
					
					// 镜头（顶）
					if(trans.position.z>playerCtl.trans.position.z+5)
					{
						// Once the NPC is more than 5 units ahead, eases the camera target 10% per
						// frame toward a point 2 units above the NPC.
						Vector3 to =  trans.position + trans.up*2 -cameraTarget.parent.position;
						cameraTarget.localPosition += (to - cameraTarget.localPosition) *0.1f;
					}

					// The taunt starts once the NPC leads by npcScoffDistance, which defaults to
					// 50.
					if(trans.position.z > playerCtl.trans.position.z + catachNPCLevelInfo.npcScoffDistance)
					{
						startScoff();
					}
					break;
				case 1:
					// 播放动画（伸出魔爪）
					curStateTime += Time.deltaTime;

					// Leaves after 1.5 seconds of taunting.
					if(curStateTime >= scoffAniTime)
					{
						startLeave();
					}

					break;
				case 2:
					// 魔爪位置ok之后 NPC跟随角色继续移动 ；角色为很明显，初始速度为80KM/h
					// 当角色感知到后，速度会加速至95KM/h时,NPC速度增加为原来的1.2倍，以追上角色绿鸟。
					// 镜头（节点行（目标节点））
					cameraTarget.localPosition += (tepmCameraTargetPos - cameraTarget.localPosition) *0.03f;
					
					// Ends once the lead reaches npcEndScoffDistance, which defaults to 100.
					if(trans.position.z > playerCtl.trans.position.z + catachNPCLevelInfo.npcEndScoffDistance)
					{
						scoffOver();	
					} else
					{
		
					}
					

					break;
				}
			} else
			{
				// 怪物逃跑
				if(LevelModelManager.Instance!=null && LevelModelManager.Instance.type == LevelType.CatchNPC && LevelModelManager.Instance.levelID == 1)
				{
					//召唤援护NPC，所有NPC前进间距15米时，由里程碑0发射第一个援护NPC，会有个冲天而起，直接冲过去的感觉。（无论什么情况下 第一个召唤都执行即可）
					//所有NPC前进间距30米，由里程碑1发射第二个援护NPC。
					
					// 召唤援护NPC
					if(!isUsedDriver)
					{
						// Fires as soon as the NPC is less than 15 units ahead of the player, or
						// behind.
						if(trans.position.z<playerCtl.trans.position.z+15)
						{
              if(MusicManager.instance != null)
              {
                MusicManager.instance.Play(MusicManager.instance.GTQ_ScroffSound);
              }
							isUsedDriver = true;

							// Uses driver skill 2 with driverId 0 and is_Guid_GTQFly set on this
							// NPC's skill control.
							shipsContrl.driverId = 0;
							skillControl.is_Guid_GTQFly = true;
                            skillControl.UseDriverSkill(2);

							// 首先判断等级是否为1
							if (LevelModelManager.Instance.levelID == 1 && 
							    !PlayerControl.Instance.character.isRide && 
							    !PlayerControl.Instance.character.isBounce)
							{ 
								

								// The player is changed only when not riding or bouncing.
								// BigYellowBird is zeroed, the player's driver becomes 0 with
								// invincibility, and the panel opens if the UI exists.
								GameDataManager.setVal(G_DataType.BigYellowBird, 0); 
								// 高亮显示落扣 
								PlayerControl.Instance.shipsContrl.driverId = 0; 
								PlayerControl.Instance.character.healthy.SetInvincible(1, true); 

								if (LTUIInterface.instance != null) 
									LTUIInterface.instance.ShowTestPetPanl();	

							}															
						}		
					}
				} else if(isActNPC)
				{
					Vector3 relativeP = PlayerControl.Instance.trans.position;
					// The player's position in the NPC's local space. Its z is the distance along
					// the NPC's forward axis.
					relativeP = trans.InverseTransformPoint(PlayerControl.Instance.trans.position);

					// 升级距离判断
					if(Mathf.Abs(relativeP.z) <= 5)
					{

						// Within 5 units ahead or behind counts as reached. Clearing isStart and
						// returning skips the road check and all later Updates.
						isStart = false;

						CharacterManager.Instance.destroyActNPC(this, true);
						return;

					}

					curShowTime +=  Time.deltaTime;

					// After showTime (30 seconds for an interactive NPC), it is removed as not
					// reached.
					if(curShowTime >= showTime)
					{
						isStart = false;

						CharacterManager.Instance.destroyActNPC(this, false);
						return;
					}
				}
			}

			// 检测障碍物
			roadChecker.checkRoadObstacle();
		}
	}

	/// <summary>
	/// 嘲讽完毕
	/// </summary>
	private void scoffOver()
	{
		// State 3 is final. The speed saved in scoffPlayer comes back, and the camera target snaps
		// to its saved position.
		scoffState = 3;
		curStateTime = 0;
		currentSpeed = tempSpeed;
		isScoffNpc = false;

		cameraTarget.localPosition = tepmCameraTargetPos;
	}

	/// <summary>
	/// NPC开始离开
	/// </summary>
	private void startLeave()
	{
		// Tells the CharacterManager the scoff has ended, then speeds up to the player's speed
		// times scoffAccMulti, e.g. 40 × 1.3 = 52.
		scoffState = 2;
		
		// 攻击完毕，开始召唤生物登月（没摸到固定刷新，刷满一个重置）
		if(CharacterManager.Instance)
			CharacterManager.Instance.endNpcScoff(true);

		// NPC提速
		if(PlayerControl.Instance)
			currentSpeed = PlayerControl.Instance.currentSpeed * (catachNPCLevelInfo.scoffAccMulti);

		curStateTime = 0;
	}

	/// <summary>
	/// NPC开始嘲讽
	/// </summary>
	private void startScoff()
	{
		scoffState = 1;
		// Matching the player's speed keeps the gap steady during the taunt.
		currentSpeed = PlayerControl.Instance.currentSpeed;

		// 通限玩家追逐者的出现
		GameEventDispatcher.dispatcherEvent(this, new CharacterScoffEvent(this));
		curStateTime = 0;
	}

	/// <summary>
	/// Entry point of the scoff. It needs CameraFollow.Instance and its target. canChangeSpeed is
	/// cleared here and scoffOver does not set it back, so the once-a-second speed drift stays off
	/// afterwards.
	/// </summary>
	public void scoffPlayer(NpcLevelInfo _catachNPCLevelInfo)
	{
		catachNPCLevelInfo = _catachNPCLevelInfo;

		isScoffNpc = true;
		canChangeSpeed = false;

		// Saved so that scoffOver can restore it.
		tempSpeed = currentSpeed;

		// 镜头目标点
		cameraTarget = CameraFollow.Instance.target;
		tepmCameraTargetPos = cameraTarget.localPosition;

		if(PlayerControl.Instance)
			currentSpeed = PlayerControl.Instance.currentSpeed * (catachNPCLevelInfo.scoffAccMulti);

		scoffState = 0;
		curStateTime = 0;
	}

	public void destroyThis()
	{
		// isStart is cleared so that Update returns early until Destroy takes effect at the end of
		// the frame.
		roadChecker.destroyThis();
		roadChecker = null;
		playerCtl = null;
		characterModelCtrl = null;
		npcModel = null;
		isStart = false;
		GameObject.Destroy(gameObject);
	}
	
	#region 技能相关
	/// <summary>
	/// Swipes from the road checker go through the state machine, the same path as input.
	/// </summary>
	public void HandleControl(SwipeDir swipeDir)
	{
		if(characterState != null)
		{
			characterState.HandleSwipe(swipeDir);
		}
	}
	#endregion
	
	/// <summary>
	/// These overrides only raise animator events for this NPC. The turn events carry 1 when
	/// turning back.
	/// </summary>
	public override void OnJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump));
	}
	
	public override void OnRoll()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll));
	}
	
	public override void OnTurnLeft(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack ? 1 : 0));
	}
	
	public override void OnTurnRight(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack ? 1 : 0));
	}
	
	public override void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump));
	}
	
	public override void OnGround()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground));
	}
	
	public override void OnHurt()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt));
	}

	public override void OnDead(DeathType _deathType = DeathType.普通陆地死亡)
    {
		// The death type is stored before the Dead event is raised.
		deathType = _deathType;

		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead));
    }
}
