/*
 * Controls one runner. It turns touch swipes and editor keys into calls on the current
 * CharacterState, and handles triggers with obstacles, props, bombs and death colliders. Item hits
 * from other runners go through onHited, which saves the speed, starts a hit timer, disables the
 * collider and moves red paper to the caster. LateUpdate counts that timer down and recovers in
 * hitedOver. Non-player runners use a picked-up item after a random 2 to 5 second delay. Whether a
 * runner is the player is decided only by its GameObject name.
 */
using UnityEngine;
using System;
/// <summary>
///角色控制类
/// 处理角色上一切输入控制和状态变换
/// </summary>
public class CharacterControl : MonoBehaviour
{
    public bool active { get { return gameObject.activeSelf; } }
    #region Attributes

    private static CharacterControl instance;

    public Transform trans;//角色变换组件

    public ShipsControl shipsContrl;//角色的shipControl

    [Serializable]
    public class SwipeInfo
    {
        /// <summary>
        /// Minimum swipe length in world units, measured 2 units in front of the main camera by
        /// AnalyzeSwipe.
        /// </summary>
        public float distanceMin = 0.1f;
        public float doubleTapDuration = 0.3f;
    }

    public int id = 0;

    /// <summary>
    /// Lateral distance of one lane; Character.MoveToPoint multiplies it by trackId.
    /// </summary>
    public float roadWidth = 3f;

    public Swipe currentSwipe;//滑动状态

    public CharacterState characterState;//人物状态

    public Character character;

    public Running running;

    public SplineRun splineRun;

    public float currentSpeed;//当前速度，在子类的变量缓存之前和变换角色状态的时候使用

    public float verticalSpeed;//垂直速度

    public float gravity;//重力

    public SwipeInfo swipe;//滑动距离定义

    public PlayerFlags flags;

    public CameraFollowPlayer cameraFollow;

    public PlayerDate characterData;                //角色的数据类

    [HideInInspector]
    public bool changeCharacterState;//换状态

    private Vector3 characterStateMoveDirect;//上个角色状态的运动方向

    private TutorialManager tutorialManager;

    public bool changeCurGround = false;

    public int curRank = 0;

    public DeathType deathType;

    public bool isBalanceShift = false;

    public bool isRowing = false;
    [HideInInspector]
    public TextMesh rankLabel = null;

    private bool isEditorDebug = false;

    public PlayerModelController characterModelCtrl;

    public int petId = -1;
    public int driverId = -1;

    public bool isHavePet = false;

    public bool isDrivering = false;

    public SkillControl skillControl;

    #endregion

    #region Method

    public void Awake()
    {
        // True only in the Windows or macOS editor; HandleDebugControls does nothing otherwise.
        isEditorDebug = (Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor);
        trans = transform;

        // Character data is initialized in Awake so it is ready before Init runs from Start.
        characterData.init(this);
    }

    public void Start()
    {
        Init();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        // Both movement states are initialized and running becomes the starting state.
        // GameControl.instance must already exist here to supply the tutorial manager.
        trans = transform;
        flags = PlayerFlags.instance;
        running.Init();
        splineRun.Init();
        SetCharacterState(running);

        tutorialManager = GameControl.instance.tutorialManager;
        if (skillControl == null) skillControl = this.gameObject.GetComponent<SkillControl>();
    }
	
	#region 动作接口实现者
	/// <summary>
    /// 触发大泡泡
    /// </summary>
    /// <param name="info"></param>
    public void onTriggeredByBigPop(BuffPropInfo info)
    {
        // The victim's data decides whether hits from other runners apply; if it refuses, the
        // bubble has no effect.
        if (!characterData.canHitBuyOtherCharacter())
            return;
        onHited(info);
    }

    public void onTriggeredByBanana(BuffPropInfo info)
    {
        if (!characterData.canHitBuyOtherCharacter())
            return;
        onHited(info);
    }

    public void onHitedByUFO(BuffPropInfo info)
    {
        if (!characterData.canHitBuyOtherCharacter())
            return;

        // The UFO halves speed without starting the hit timer, so 40 becomes 20 until
        // onUFOBuffOver puts the saved value back.
        tempCurSpeed = currentSpeed;
        currentSpeed = tempCurSpeed * 0.5f;
    }

    /// <summary>
    /// Speed saved before a hit or UFO slowdown and restored when it ends; both paths write this
    /// same field.
    /// </summary>
    float tempCurSpeed = 0f;

    public void onUFOBuffOver()
    {
        // Any exception while restoring is caught and ignored.
        try
        {
            currentSpeed = tempCurSpeed;
            // For the player, a restored speed below 10 is raised to 30, so restoring a saved 0
            // gives 30.
            if (IsPlayer() && currentSpeed < 10f) currentSpeed = 30f;
        }
        catch { }
        
    }

    public void onHitedBySeekerBomb(BuffPropInfo info)
    {
        // Any pending target mark is removed first, even when the hit itself is then refused.
        if (hitMarkObj) UnityEngine.Object.Destroy(hitMarkObj);
        if (!characterData.canHitBuyOtherCharacter())
            return;
        onHited(info);
    }

    GameObject hitMarkObj = null;

    float hitedDuration = 0f;
    float curHitedDuration = 0f;

    private void onHited(BuffPropInfo info)
    {
        // onHited saves the pre-hit speed for hitedOver to restore and does not change
        // currentSpeed itself.
        tempCurSpeed = currentSpeed;
        // LateUpdate ends the hit once this many seconds have passed. A value of zero or less
        // never starts the timer, leaving only errorFix's 5 second check to re-enable the
        // controller.
        hitedDuration = info.buffKeepDuration;
        curHitedDuration = 0f;
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Prop_Hited, (int)info.type));


        // charCtrl is only looked up inside errorFix, so the collider is disabled here only after
        // errorFix has run at least once.
        if (charCtrl != null) charCtrl.enabled = false;

        int count = characterData.getRedPaperCount();
        if (count > 0)
        {
            // telChargeCount is parsed as the number of red papers to take. The transfer is capped
            // by what the victim holds, so a victim holding 2 against a count of 5 loses 2 and the
            // caster gains 2.
            int hitCount = (int)Int32.Parse(info.telChargeCount??"");
            int actualHit = Math.Min(count, hitCount);
            characterData.onGotRedPaper(-actualHit);
            info.buffCatser.characterData.onGotRedPaper(actualHit);
        }
    }

    private void hitedOver()
    {
        // Zeroing the timer stops LateUpdate from counting; speed is restored and animators are
        // told the buff is over.
        hitedDuration = 0f;
        curHitedDuration = 0f;
        currentSpeed = tempCurSpeed;
        if (IsPlayer() && currentSpeed < 10f) currentSpeed = 30f;
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Prop_Buff_Over,0));

        if (charCtrl != null) charCtrl.enabled = true;
    }

    public void onMarkedBySeekerBomb()
    {
        if (hitMarkObj) UnityEngine.Object.Destroy(hitMarkObj);
        // Only one mark exists at a time: any old one is destroyed before a new one is parented to
        // this runner, and the new one destroys itself after 1.5 seconds.
        hitMarkObj = UnityEngine.Object.Instantiate(CharacterManager.Instance.buffPropHitMarkPrefab) as GameObject;
        hitMarkObj.transform.parent = trans;
        hitMarkObj.transform.localPosition = new Vector3(0f, 1.361167f, -1.232178f);
        UnityEngine.Object.Destroy(hitMarkObj, 1.5f);
    }

    public void useRedPaperSkill(int count)
    {
        BuffPropInfo hit = new BuffPropInfo();
        hit.type = BuffPropType.跟踪导弹;
        hit.buffCatser = this;
        hit.buffKeepDuration = 2f;
        // The count travels as a string and is parsed back in onHited on whoever is hit. This
        // runner is the caster, so it receives the papers.
        hit.telChargeCount = ""+count;
        CharacterManager.Instance.shotSeekerBomb(hit);
    }

    /// <summary>
    /// Seconds during which the same obstacle object cannot trigger again. Each obstacle hit sets
    /// it to 2, and LateUpdate counts it down to 0.
    /// </summary>
    private float sameColliderCD = 0f;

    public void useBuffProp()
    {
        if (characterData.canUseBufferItem())
        {
            // The held item is dispatched by its type and then cleared. A type not listed here is
            // cleared without any effect.
            switch (characterData.buffInfo.type)
            {
                case BuffPropType.跟踪导弹:
                    CharacterManager.Instance.shotSeekerBomb(characterData.buffInfo);
                    break;

                case BuffPropType.护盾:
                    CharacterManager.Instance.useBuffShild(characterData.buffInfo);
                    break;
                case BuffPropType.加速器:
                    CharacterManager.Instance.useAccBuff(characterData.buffInfo);
                    break;
                case BuffPropType.香蕉皮:
                    GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Throw_Obj, 0));
                    CharacterManager.Instance.throwBananaBuff(characterData.buffInfo);
                    break;
                case BuffPropType.大水泡:
                    GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Throw_Obj, 0));
                    CharacterManager.Instance.throwBigPopBuff(characterData.buffInfo);
                    break;
                case BuffPropType.飞碟:
                    GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Throw_Obj, 0));
                    CharacterManager.Instance.throwUFO(characterData.buffInfo);
                    break;
            }
            characterData.buffInfo = null;
        }
    }

    /// <summary>
    /// 获取到物品道具
    /// </summary>
    /// <param name="prop"></param>
    public virtual void onGotBuffProp(BuffPropInfo prop)
    {
        // Every runner stores the item. Only a non-player holding a type other than 未知 schedules
        // automatic use. Every other case, including a non-player with 未知, shows the item button
        // if the run UI exists.
        characterData.onGotBuffProp(prop);
        if (!IsPlayer() && prop.type!=BuffPropType.未知)
        {

            //如果是第二关 并且接近终点了就不用道具了
            if (LevelModelManager.Instance != null)
            {
                // In the level with levelID 3, a non-player close to the end line keeps its item
                // unused.
                if (LevelModelManager.Instance.levelID == 3)
                {
                    if (LevelModelManager.Instance.isNearEndLine())
                    {
                        return;
                    }
                }
            }

            
            // The coroutine is started by its name string, so renaming doOnGotBuffProp requires
            // changing this string too.
            StartCoroutine("doOnGotBuffProp");
        }
            
        else
        {
			if (GameRunUI.instance != null) GameRunUI.instance.SetBufferBtnVisiable (true);
        }
    }

    System.Collections.IEnumerator doOnGotBuffProp()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 5f));
        // After the random 2 to 5 second wait, useBuffProp checks again whether an item can be
        // used, since the held item may have changed meanwhile.
        useBuffProp();
    }

    public void LateUpdate()
    {
        // Timers advance only while running or at level complete, so other game states freeze hit
        // recovery and the obstacle cooldown.
        if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
        {
            sameColliderCD -= Time.deltaTime;
            if (sameColliderCD <= 0f) sameColliderCD = 0f;

            if (hitedDuration > 0f)
            {
                curHitedDuration += Time.deltaTime;
                // With a 2 second hit, hitedOver runs on the first late update where the
                // accumulated delta reaches 2.
                if (curHitedDuration >= hitedDuration)
                {
                    hitedOver();
                }
            }

            // Subclass hook, called after the timers have advanced for the frame.
            UpdateLate();

            if (Master.GameState == GameState.Running)
            {
                errorFix();
            }
            
        }
    }

    CharacterController charCtrl = null;
    float fixErrorStep = 0f;
    /// <summary>
    /// 在一段时间内脱离了碰撞的话重置碰撞体
    /// </summary>
    private void errorFix()
    {
        // The CharacterController is found lazily on first use and cached; onHited and hitedOver
        // can toggle it only after this.
        if (charCtrl == null) charCtrl = this.gameObject.GetComponent<CharacterController>();
        if (charCtrl != null)
        {
            if (!charCtrl.enabled)
            {
                fixErrorStep += Time.deltaTime;
                // If the controller stays disabled for 5 accumulated seconds, the hit is ended and
                // the controller is re-enabled. Any frame with it enabled resets the count.
                if (fixErrorStep >= 5f)
                {
                    fixErrorStep = 0f;
                    hitedOver();
                    charCtrl.enabled = true;
                }
            }
            else fixErrorStep = 0f;

            // While running, the player's speed is raised to 30 whenever it is below 10.
            if (IsPlayer() && currentSpeed < 10f)
            {
                currentSpeed = 30f;
            }
        }
        
    }

    /// <summary>
    /// 每帧在Update刷新后刷新
    /// </summary>
    public virtual void UpdateLate() { }

    public void FixedUpdate()
    {
    }

    /// <summary>
    /// The obstacle object that last triggered, compared with sameColliderCD to drop repeat
    /// triggers; OnResurrect clears it.
    /// </summary>
    GameObject lastObstacle = null;

    /// <summary>
    /// 与障碍碰撞
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter(Collider col)
    {
        // Both obstacle tags are handled the same way. The ObstacleComponent may sit on the
        // collider or on up to three ancestors, searched nearest first.
        if (col.CompareTag("Obstacle") || col.CompareTag("Obstacle_Interective"))
        {
            // 与障碍碰撞
            ObstacleComponent obstacle = col.GetComponent<ObstacleComponent>();

            if (obstacle == null && col.transform.parent!=null)
            {
                obstacle = col.transform.parent.GetComponent<ObstacleComponent>();
            }

            if (obstacle == null && col.transform.parent != null && col.transform.parent.parent!=null)
                obstacle = col.transform.parent.parent.GetComponent<ObstacleComponent>();

            if (obstacle == null && col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.parent != null)
                        obstacle = col.transform.parent.parent.parent.GetComponent<ObstacleComponent>();

            if (obstacle != null)
            {
                // Re-entering the same collider within 2 seconds is ignored. A different obstacle
                // passes and restarts the cooldown.
                if (lastObstacle != null && lastObstacle == col.gameObject && sameColliderCD > 0f) return;
                sameColliderCD = 2f;
                lastObstacle = col.gameObject;
            
                // A 下滑 obstacle counts only when the runner is not rolling, a 上跳 one only when not
                // jumping, and a 普通 one always. Other trigger types do nothing here but have still
                // started the cooldown.
                if ((obstacle.triggerType == TriggerType.下滑 && !character.isRoll) || (obstacle.triggerType == TriggerType.上跳 && !character.isJump) || obstacle.triggerType == TriggerType.普通)
                {
                    obstacle.GetObstacle(this);
                    // In level mode, collecting an obstacle whose ID matches the level's
                    // GetObstacle target adds one unit of progress; LevelModelManager.Instance
                    // must exist then.
                    if (GameControl.instance.isLevelMode && LevelModelManager.Instance.CompareTarget(LevelType.GetObstacle, obstacle.obstacleID))
                    {
                        LevelModelManager.Instance.AddLevelTargetProgress(1.0f);
                    }

                    if (obstacle.triggerResult == TriggerResult.生成物体 && obstacle.triggerResult!=TriggerResult.子地图生成)
                    {
                        // Only obstacles whose result is 生成物体 are destroyed after being collected.
                        obstacle.OnDestroy();
                    }
                   
                }
            }
            
        }
        else if (col.CompareTag("Prop"))
        {
            // 与道具碰撞
            PropSpawn prop = col.GetComponent<PropSpawn>();
            if (prop != null)
            {
                prop.GetProp(this);


                // Props follow the same level-progress rule against a GetProp target.
                if (GameControl.instance.isLevelMode && LevelModelManager.Instance.CompareTarget(LevelType.GetProp, prop.spawnID))
                {
                    LevelModelManager.Instance.AddLevelTargetProgress(1.0f);
                }
            }

        }
        else if (col.CompareTag("Bomb"))
        {
            // 与炸弹碰撞 受到伤害
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1));
        }
        else if (col.CompareTag("DeathCollider"))
        {
            // 与地面死亡碰撞体碰撞 死亡
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetDeathEvent(DeathType.掉落死亡));
			// A fall death is both broadcast and, if a PlayerControl exists, passed to it
			// directly.
			if(PlayerControl.Instance!=null)PlayerControl.Instance.OnDead(DeathType.掉落死亡);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Obstacle"))
        {
            ObstacleComponent obstacle = col.GetComponent<ObstacleComponent>();
            // The exit search checks only the collider and its direct parent, and only for the
            // Obstacle tag.
            if (obstacle == null)
            {
                obstacle = col.transform.parent.GetComponent<ObstacleComponent>();
            }
            
            if (obstacle != null)
                obstacle.ExitObstacle(this);
        }
    }

    public void SetCharacterState(CharacterState characterState)
    {
        this.characterState = characterState;
    }

    public void SetCharacterState( CharacterStateChangeEvent gameEvent)
    {
        // Other state types leave the current state unchanged.
        switch(gameEvent.characterStateType)
        {
            case CharacterStateType.Running:
                characterState = running;
                break;
            case CharacterStateType.SplineRun:
                characterState = splineRun;
                break;
        }
    }

    public Vector3 GetMoveDirect()
    {
        // Normally the current state is asked and its answer cached. For the one call after
        // changeCharacterState is set, the cached direction from the previous state is returned
        // and the flag is cleared.
        if (!changeCharacterState)
        {
            return characterStateMoveDirect = characterState.GetMoveDirect();
        }
        else
        {
            changeCharacterState = false;
            return characterStateMoveDirect;
        }
    }
#endregion  //动作方法

#region 控制方法
    /// <summary>
    /// 处理手机端输入
    /// </summary>
    public void HandleControls()
    {
        // Only the first touch is read. A touch start opens a new Swipe, and moving, ending or
        // cancelling re-measures it. Once AnalyzeSwipe gives a direction, the swipe is handled and
        // discarded, so one gesture fires at most once.
        if (Input.touchCount > 0)
        {
            // 针对单主角
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                currentSwipe = new Swipe();//添加具体滑动信息
                currentSwipe.start = touch.position;//起点坐标
                currentSwipe.startTime = Time.time;//起始时间
            }

            if ((touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && (currentSwipe != null))
            {
                currentSwipe.endTime = Time.time;//结束时间
                currentSwipe.end = touch.position; //结束坐标
                SwipeDir dir = AnalyzeSwipe(currentSwipe);//分析滑动手势方向
                if (dir != SwipeDir.None)
                {
                    HandleSwipe(dir);//不同平台根据不同滑动方向对角色做出处理
                    currentSwipe = null;//清空滑动此状态
                }
            }
            // If the touch ends while the swipe is still open, it was too short for a direction
            // and is treated as a tap.
            if (touch.phase == TouchPhase.Ended && (currentSwipe != null))
            {
                currentSwipe.endTime = Time.time;
                currentSwipe.end = touch.position;
                if (AnalyzeSwipe(currentSwipe) == SwipeDir.None && characterState != null)
                {
                    HandleTap();//没有滑动模拟点击操作(没用!!)
                }
            }
            
        }
        
    }

    /// <summary>
    /// 处理滑动方向
    /// </summary>
    /// <param name="dir">滑动方向</param>
    public void HandleSwipe(SwipeDir dir)
    {
        // In a tutorial with input enabled, a swipe matching the expected gesture is recorded as
        // inputGesture. The swipe is still passed on to the state afterwards, whether or not it
        // matched.
        if(tutorialManager.isTutorial) //教程入门开启
        {
            //禁止输入开启
            if(tutorialManager.isEnableInput)
            {
                //左滑已处理 && 滑动方向--向左 --------检测预设手势是否相同-----------完成大家可以一起往下（教程）走
                if(tutorialManager.curGesture == Gesture.SwipeLeft && dir == SwipeDir.Left)
                {
                    //完成当前手势
                   tutorialManager.inputGesture = Gesture.SwipeLeft;
                }
                //右滑已处理  && 滑动方向--向右  --------检测预设手势是否相同-----------完成大家可以一起往下（教程）走 
                else if(tutorialManager.curGesture == Gesture.SwipeRight && dir == SwipeDir.Right)
                {
                    tutorialManager.inputGesture = Gesture.SwipeRight;
                }
                //上滑已处理  && 滑动方向--向上  --------检测预设手势是否相同-----------完成大家可以一起往下（教程）走 
                else if(tutorialManager.curGesture == Gesture.SwipeUp && dir == SwipeDir.Up)
                {
                    tutorialManager.inputGesture = Gesture.SwipeUp;
                }
                //下滑已处理   && 滑动方向--向下    --------检测预设手势是否相同-----------完成大家可以一起往下（教程）走 
                else if(tutorialManager.curGesture == Gesture.SwipeDown && dir == SwipeDir.Down)
                {
                    tutorialManager.inputGesture = Gesture.SwipeDown;
                }
                else
                {
                }
            }
            else
            {
            }
        }



        if (characterState != null)
        {
            characterState.HandleSwipe(dir);//改变角色当前的状态
        }
    }

    public void HandleDebugControls()
    {
        if (!isEditorDebug) return;
        if (characterState != null)
        {

            if (Input.GetKeyDown(KeyCode.W))
            {
                // W and S are ignored while rowing. Because the check returns from the whole
                // method, any other key pressed in the same frame is skipped too.
                if (isRowing) return;
                HandleSwipe(SwipeDir.Up);
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                if (isRowing) return;
                HandleSwipe(SwipeDir.Down);
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                HandleSwipe(SwipeDir.Left);
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                HandleSwipe(SwipeDir.Right);
            }
            if(Input.GetKeyDown(KeyCode.Space))
            {
                // Space casts petId + 1 to SkillType, so petId 0 selects the SkillType with value
                // 1.
                GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent((SkillType)(PlayerControl.Instance.shipsContrl.petId+1),10f));
            }
            if(Input.GetKeyDown(KeyCode.R))
            {
            }
            if(Input.GetKeyDown(KeyCode.I))
            {
                GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0));
            }
        }
    }
#endregion  //控制方法

    //切换轨道
    public virtual void changeTargetTrackId(int trackId) { 

    }

    //切换轨道
    public virtual void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15.0f) { }
    

    //获取当前速度
    public float GetCurrentSpeed()
    {
        // This is the state's speed times the shared static multiplier, e.g. 20 × 1.5 = 30, and it
        // is separate from currentSpeed.
        return characterState.speed * CharacterState.speedMultiplier;
    }

#region 动画转换接口

    public virtual void OnFlyOver()
    {
    }

    public virtual void OnJump()
    {
    }

    public virtual void OnRoll()
    { 
    }


    
    //left
    public virtual void OnTurnLeft(bool isTurnBack)
    { 
    }

    //right
    public virtual void OnTurnRight(bool isTurnBack)
    { 
    }

    public virtual void OnStartAcc()
    { 
    }

    public virtual void OnBounceJump()
    { 
    }

    public virtual void OnGround()
    {
    }

    public virtual void OnHurt()
    {
    }

    public virtual void OnDead(DeathType deathType=DeathType.普通陆地死亡)
    { 
    }

    public virtual void OnResurrect()
    {
        // Clearing lastObstacle lets the obstacle hit just before death trigger again right after
        // revival, without waiting out the cooldown.
        lastObstacle = null;
    }

    public virtual void OnDestroyObstacle(bool isHurt)
    { 
    }
#endregion //动画转换接口

    /// <summary>
    /// 滑动手势
    /// </summary>
    /// <param name="swipe"></param>
    /// <returns></returns>
    private SwipeDir AnalyzeSwipe(Swipe swipe)
    {
        // Is swipe not null?
        if (swipe == null)	return SwipeDir.None;

        
        // Is swipe far enough?
        Vector3 start = Camera.main.ScreenToWorldPoint(new Vector3(swipe.start.x,swipe.start.y, 2));
        // Both ends are projected 2 units in front of the main camera, so distanceMin is compared
        // in world units, not pixels.
        if (Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(swipe.end.x, swipe.end.y, 2)),start) < 
            this.swipe.distanceMin)
        {
            // swipe too short = no swipe = no action
            return SwipeDir.None;
        }


        // The direction uses raw screen coordinates, and the largest positive projection wins: a
        // drag of (30, -50) gives Down. On a tie the earlier axis is kept, so (40, 40) gives Up; a
        // zero drag gives None.
        Vector3 dir = swipe.end - swipe.start;

        SwipeDir sDir = SwipeDir.None;
        float d = 0f;//水平或垂直的滑动距离
        // Up or down?
        float dot = Vector3.Dot(dir, Vector3.up);
        if(dot > d)
        {
            d = dot;
            sDir = SwipeDir.Up;
        }
        dot = Vector3.Dot(dir, Vector3.down);
        if(dot > d)
        {
            d = dot;
            sDir = SwipeDir.Down;
        }
        // Left or right?
        dot = Vector3.Dot(dir, Vector3.left);
        if(dot > d)
        {
            d = dot;
            sDir = SwipeDir.Left;
        }
        dot = Vector3.Dot(dir, Vector3.right);
        if(dot > d)
        {
            d = dot;
            sDir = SwipeDir.Right;
        }

        return sDir;
    }

    /// <summary>
    /// 处理点击
    /// </summary>
    private void HandleTap()
    {
    }

    public bool IsPlayer()
    {
        // Identity is the exact GameObject name, so renaming the player object changes hit
        // recovery, item handling and the speed floor.
        return this.gameObject.name == "Player";
    }
#endregion  //方法
}
