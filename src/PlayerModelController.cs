/*
 * Drives one character model's animations and attachments from game events. init or Init resolves
 * an AnimatorControl on the model child, adding one on first use, then AutoFit gathers the skin
 * objects and initialises it. Start registers eight GameEventDispatcher handlers and OnDestroy
 * removes them; each handler drops events aimed at another CharacterControl and forwards the rest
 * to AnimatorControl. Update passes the current speed on and, on a timer, may switch the run
 * animation; the swim and rowing handlers temporarily replace that timer's period and chance.
 * startDriver and endDriver swap the animator controller, hide or show the skateboard, and while
 * riding most character animator events are ignored.
 */
using UnityEngine;

public class PlayerModelController : MonoBehaviour {

    [HideInInspector]
    public AnimatorControl aniControl = null;
    [HideInInspector]
    public CharacterControl charactorCtrl;

    public Transform modelTrans;
    public Transform skateBoardTrans;
    public Transform flyerBoneTrans;
    public Transform swimBoneTrans;
    private GameObject skateBoard;
    public GameObject[] bossWeapons;

    /// <summary>
    /// Seconds between random run-animation rolls in Update.
    /// </summary>
    public float changeRunAniTime = 5;
    /// <summary>
    /// A roll from 0 to 99 at or below this value switches the run variant, so 60 gives 61 chances
    /// in 100 and 100 always switches.
    /// </summary>
    public int changeRunAniProb = 60;
    /// <summary>
    /// Set only by playFlyAniAlways; setRideAniControl reads it to reapply flight when a new ride
    /// controller arrives.
    /// </summary>
    private bool isFly = false;
    /// <summary>
    /// True between startDriver and endDriver; it blocks character animator events and narrows the
    /// run variants to 2 or 3.
    /// </summary>
    private bool isDriver = false;


    /// <summary>
    /// startDriver and playFlyAniAlways apply rideControl; endDriver restores normalControl.
    /// </summary>
    public RuntimeAnimatorController normalControl, rideControl;

    [HideInInspector]
    public int skinId = 0;
    /// <summary>
    /// AutoFit uses this count to look up children named level1 to levelN when skins is empty.
    /// </summary>
    [HideInInspector]
    public int skinCount = 5;
    public GameObject[] skins;

    public void setNormalAniControl(RuntimeAnimatorController _normalCtrol)
    {
        normalControl = _normalCtrol;
    }

    public void setRideAniControl(RuntimeAnimatorController _rideControl)
    {
        rideControl = _rideControl;
        if (isFly) playFlyAniAlways();
    }

    /// <summary>
    /// With no controller given, falls back to PlayerControl.Instance, so events for the player
    /// reach this model.
    /// </summary>
    public void init(CharacterControl _charactorCtrl = null, bool isNpc = false)
    {
        charactorCtrl = _charactorCtrl;
        if (charactorCtrl == null)  charactorCtrl = PlayerControl.Instance;

        getAnimatorCtrl();
        flyerBoneTrans = FindChildByName(transform, "FlyBone");
        // flyerBoneTrans is never null after this: the whole hierarchy is searched for FlyBone,
        // then this transform is used.
        if (flyerBoneTrans == null) flyerBoneTrans = transform;
    }

    /// <summary>
    /// Resolves the animator and skins without touching the controller or the fly bone.
    /// </summary>
    public void Init(int _roleId)
    {
        getAnimatorCtrl();
    }

    
    private void getAnimatorCtrl()
    {
        // The AnimatorControl is added only once; later calls just run AutoFit again.
        if (aniControl == null)
        {
            if (modelTrans == null)
            {
                if (transform.childCount > 0)
                {
                    // When the Inspector left modelTrans empty, the first child is taken as the
                    // model.
                    if (modelTrans == null) modelTrans = transform.GetChild(0);
                    if (modelTrans == null) modelTrans = transform.FindChild("PlayerModel");
                }
            }
            // The component goes on the model object, not on this object.
            aniControl = modelTrans.gameObject.AddComponent<AnimatorControl>();
        }
        AutoFit();
    }

    public void AutoFit()
    {
        Transform rootTrans = transform.GetChild(0);
        // A local that shadows the modelTrans field; assigning it leaves the field unchanged.
        Transform modelTrans = null;

        // Rebuilds skins only when it is missing, empty or its first slot is null. With skinCount
        // 5, children level1 to level5 under the first child fill slots 0 to 4, and a missing name
        // leaves its slot null.
        if (skins == null || skins.Length == 0 || skins[0] == null)
        {
            skins = new GameObject[skinCount];
            for (int i = 0; i < skinCount; i++)
            {
                modelTrans = rootTrans.FindChild("level" + (i + 1));
                if (modelTrans != null) skins[i] = modelTrans.gameObject;
            }
        }

        // aniControl.Init runs after the skins are known.
        if (aniControl != null) aniControl.Init();
    }

    /// <summary>
    /// Depth-first search that checks the node itself before its children and returns the first
    /// match, or null.
    /// </summary>
    Transform FindChildByName(Transform tr, string childName)
    {
        if (tr.name == childName) return tr;
        Transform result;
        for (int i = 0; i < tr.childCount; i++)
        {
            result = FindChildByName(tr.GetChild(i), childName);
            if (result != null) return result;
        }
        return null;
    }

    public void startDriverTiger()
    {
        aniControl.playDriverTiger(true);
    }

    public void stopDriverTiger()
    {
        aniControl.playDriverTiger(false);
    }

    public void playSlingShot(bool isShow)
    {
        aniControl.playSlingShot(isShow);
    }

    #region 模型从滑板上下来动画相关
    public void PlaySelectAnima()
    {
        Debug.Log("PlaySelectAnima__Role:");
    }

    public void PlayUpgradeAnima()
    {
        Debug.Log("PlayUpgradeAnima__Role:");
    }
    #endregion

    public void activeBossWeaponsModel(bool active)
    {
        for (int i = 0; i < bossWeapons.Length; i++)
        {
            bossWeapons[i].SetActive(active);
        }
    }

 
    /// <summary>
    /// Deactivates each named prop wherever it sits under this object; names that are absent are
    /// skipped.
    /// </summary>
    public void hidePhoneAndGun()
    {
        Transform phoneTrans = FindChildByName(transform, "shouji");
        if (phoneTrans != null) phoneTrans.gameObject.SetActive(false);
        Transform gunTrans = FindChildByName(transform, "qiang");
        if (gunTrans != null) gunTrans.gameObject.SetActive(false);
        Transform lTrans = FindChildByName(transform, "niumowang_pifeng");
        if (lTrans != null) lTrans.gameObject.SetActive(false);
        Transform hTrans = FindChildByName(transform, "xiongda L Hand");
        if (hTrans != null) hTrans.gameObject.SetActive(false);
        Transform ksTrans = FindChildByName(transform, "xiongda R Hand");
        if (ksTrans != null) ksTrans.gameObject.SetActive(false);
    }


    /// <summary>
    /// -1 keeps the current skinId. Exactly the skin whose index equals skinId is activated, so a
    /// skinId past the end leaves every skin inactive.
    /// </summary>
    public void UpdateSkin(int _skinId = -1)
    {
        if (_skinId != -1) skinId = _skinId;
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].SetActive(i == skinId);
        }
        if (charactorCtrl != null)
        {
            // Props are hidden again only when a controller is set, since they come with the newly
            // shown skin.
            hidePhoneAndGun();
        }

        // The fly bone is found again because the active skin, and with it the FlyBone, may have
        // changed.
        flyerBoneTrans = FindChildByName(transform, "FlyBone");
        if (flyerBoneTrans == null) flyerBoneTrans = transform;
    }

    public void playFlyAniAlways()
    {
        isFly = true;
        // With a ride controller, the animator switches to it and plays ride 0; otherwise the
        // first child receives an Init message with true.
        if (rideControl != null)
        {
            if (aniControl != null) aniControl.animator.runtimeAnimatorController = rideControl;
            aniControl.playRide(0);
        }
        else
        {
            transform.GetChild(0).SendMessage("Init", true);
        }
    }

    public void playIdleAni(int aniId){
        aniControl.playIdle(aniId);
    }

    public void PlayRoleFailAnim()
    {
        // The integer Random.Range excludes its upper bound, so the animation id is 1 or 2.
        aniControl.playMissionFailed(UnityEngine.Random.Range(1, 3));
    }
    #region 选择人物后，上滑板动画相关

    public void playSelectRoleAni(int roleId)
    {
        aniControl.playSelectRoleAni(roleId);
    }
    #endregion

    public void startFlyByPet()
    {
        aniControl.playSkillAni(4);
    }


    /// <summary>
    /// The riding flag is set before anything else, so animator events arriving during the switch
    /// are already ignored.
    /// </summary>
    public void startDriver(int riderId)
    {
        isDriver = true;
        hideSkateBoard();

        if (rideControl != null)
        {
            if (aniControl != null) aniControl.animator.runtimeAnimatorController = rideControl;
        }
        if (aniControl != null) aniControl.playRide(riderId);
    }

    /// <summary>
    /// Restores the normal controller but starts no animation.
    /// </summary>
    public void endDriver()
    {
        isDriver = false;
        showSkateBoard();

        if (normalControl != null)
        {
            if (aniControl != null) aniControl.animator.runtimeAnimatorController = normalControl;
        }
    }

   
    public void hideSkateBoard()
    {
        if (skateBoardTrans != null) skateBoardTrans.gameObject.SetActive(false);
    }

    public void showSkateBoard()
    {
        if(skateBoardTrans != null) skateBoardTrans.gameObject.SetActive(true);
    }

    void Awake()
    {
    }

    /// <summary>
    /// Removes the same eight listeners that Start adds, so the dispatcher keeps no handlers of a
    /// destroyed model.
    /// </summary>
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", onAccEvent);
        GameEventDispatcher.removeListener("BALANCE_CHANGE_EVT", OnBalanceChangeHandle);
        GameEventDispatcher.removeListener("CLIMB_CHANGE_EVT", OnClimpChangeHandle);
        GameEventDispatcher.removeListener("ROWING_CHANGE_EVT", OnRowingChangeHandle);
        GameEventDispatcher.removeListener("CHARACTER_SCOFF_EVT", OnCharacterScoffEventHandle);
        GameEventDispatcher.removeListener("SNOW_CHANGE_EVT", OnSnowBallChangeHandle);
        GameEventDispatcher.removeListener("SWIM_CHANGE_EVT", OnSwimingChangeHandle);
    }

    // Use this for initialization
    void Start()
    {
        // Every model shares this dispatcher; each handler compares the event's controller with
        // charactorCtrl and returns on a mismatch.
        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
        GameEventDispatcher.addListener("BALANCE_CHANGE_EVT", OnBalanceChangeHandle);
        GameEventDispatcher.addListener("CLIMB_CHANGE_EVT", OnClimpChangeHandle);
        GameEventDispatcher.addListener("ROWING_CHANGE_EVT", OnRowingChangeHandle);
        GameEventDispatcher.addListener("CHARACTER_SCOFF_EVT", OnCharacterScoffEventHandle);
        GameEventDispatcher.addListener("SNOW_CHANGE_EVT", OnSnowBallChangeHandle);
        GameEventDispatcher.addListener("SWIM_CHANGE_EVT", OnSwimingChangeHandle);
    }

    private GameObject swimRing = null;
    private GameObject snowModel = null;
    public void OnSwimingChangeHandle(object obj, GameEvent evt)
    {
        if (((SwimingChangeEvent)evt).characterCtrl != charactorCtrl) return;
        if (((SwimingChangeEvent)evt).isSwiming)
        {
            // A ring left from an earlier swim start is replaced, not duplicated.
            if (swimRing != null) Destroy(swimRing);
            swimRing = AssetManager.instance.GetSwimRing();
            swimBoneTrans = FindChildByName(transform, "SwimBone");
            // With a SwimBone the ring sits at a fixed local offset and rotation on it; without
            // one it is placed at the origin of this object's parent.
            if (swimBoneTrans != null)
            {
                swimRing.transform.parent = swimBoneTrans;
                swimRing.transform.localPosition = new Vector3(-0.5064265f, 0.5931274f, -0.06045f);
                swimRing.transform.localEulerAngles = new Vector3(0, -9.8776f, 355.418f);
                swimRing.transform.localScale = Vector3.one;
            }
            else
            {
                swimRing.transform.parent = transform.parent;
                swimRing.transform.localPosition = Vector3.zero;
            }

            // Saves the run-roll timing and sets a roll every 2 seconds at 60; the saved pair is
            // shared with the rowing handler, so a restore yields whichever values were saved
            // last.
            tempChangeRunTime = changeRunAniTime;
            tempChangeRunProp = changeRunAniProb;
            changeRunAniTime = 2;
            changeRunAniProb = 60;
        }
        else
        {
            Destroy(swimRing);
            changeRunAniTime = tempChangeRunTime;
            changeRunAniProb = tempChangeRunProp;
        }
        aniControl.playSwiming(((SwimingChangeEvent)evt).isSwiming);
    }

    public void OnSnowBallChangeHandle(object obj, GameEvent gameEvent)
    {
        if (((SnowBallChangeEvent)gameEvent).characterCtrl != charactorCtrl) return;
        // The character's isSnowing flag follows the event before any model change.
        charactorCtrl.character.isSnowing = ((SnowBallChangeEvent)gameEvent).isSnowBall;
        if (((SnowBallChangeEvent)gameEvent).isSnowBall)
        {
            if (snowModel != null) Destroy(snowModel);
            snowModel = AssetManager.instance.GetSnowBall();
            // The ball is placed at the parent's origin, and its SnowRoll clip speed, when it has
            // an Animation, is set to the event's rollSpeed.
            snowModel.transform.parent = transform.parent;
            snowModel.transform.localPosition = Vector3.zero;

            if (snowModel.GetComponentInChildren<Animation>() != null)
                snowModel.GetComponentInChildren<Animation>()["SnowRoll"].speed = ((SnowBallChangeEvent)gameEvent).rollSpeed;
            // The character's renderers are hidden while inside the ball.
            if (modelTrans != null) activeChildRender(modelTrans,false);
            SkillManager.Instance.player.skillControl.GrowUp(100);

            // The target scale is the parent's current scale times scaleSize, so (1,1,1) with
            // scaleSize 2 grows towards (2,2,2).
            ModelScaler.instance.ScaleMode(transform.parent.gameObject, transform.parent.localScale * ((SnowBallChangeEvent)gameEvent).scaleSize, SkillManager.Instance.player.skillControl.growAnim);
        }
        else
        {
            Destroy(snowModel);
            if (modelTrans != null)
            {
                activeChildRender(modelTrans, true);
                // Turning renderers back on covers the whole model, including inactive skins and
                // props, so UpdateSkin reapplies the skin choice and the hiding.
                UpdateSkin();
            }
            SkillManager.Instance.player.skillControl.EndGrowUp();
        }
    }

    /// <summary>
    /// Recursively sets MeshRenderer and SkinnedMeshRenderer state on the node and its whole
    /// subtree.
    /// </summary>
    void activeChildRender(Transform tr, bool isShow)
    {
        if (tr.GetComponent<MeshRenderer>() != null){
            tr.GetComponent<MeshRenderer>().enabled = isShow;
            tr.GetComponent<MeshRenderer>().active = isShow;
        }

        if (tr.GetComponent<SkinnedMeshRenderer>() != null){
            tr.GetComponent<SkinnedMeshRenderer>().enabled = isShow;
            tr.GetComponent<SkinnedMeshRenderer>().active = isShow;
        }
        for (int i = 0; i < tr.childCount; i++)
        {
            activeChildRender(tr.GetChild(i),isShow);
        }
    }

    public void hideWaterParticle()
    {
    }


    public void OnCharacterScoffEventHandle(object obj, GameEvent gameEvent)
    {
        CharacterControl characScoffEventHandle = ((CharacterScoffEvent)gameEvent).characterCtrl;
        if (characScoffEventHandle != charactorCtrl) return;

        aniControl.playScoff();

        // The scoff sound plays only when a MusicManager exists; the animation plays either way.
        if (MusicManager.instance != null)
        {
            MusicManager.instance.Play(MusicManager.instance.GTQ_ScroffSound);
        }
    }


    public void OnRowingChangeHandle(object obj, GameEvent evt)
    {
        if (((RowingChangeEvent)evt).characterCtrl != charactorCtrl) return;

        if (((RowingChangeEvent)evt).isRowing)
        {
            tempChangeRunTime = changeRunAniTime;
            tempChangeRunProp = changeRunAniProb;
            // Rowing rolls every second with chance 100, and a roll of 0 to 99 never exceeds 100,
            // so the run variant switches every second.
            changeRunAniTime = 1;
            changeRunAniProb = 100;
        }
        else
        {
            changeRunAniTime = tempChangeRunTime;
            changeRunAniProb = tempChangeRunProp;
        }

        aniControl.playRowing(((RowingChangeEvent)evt).isRowing);
    }

    public void OnBalanceChangeHandle(object obj, GameEvent evt)
    {
        if (((BalanceChangeEvent)evt).characterCtrl != charactorCtrl) return;
        aniControl.playBalance(((BalanceChangeEvent)evt).isBalance);
    }


    public void OnClimpChangeHandle(object obj, GameEvent evt)
    {
        if (((ClimbChangeEvent)evt).characterCtrl != charactorCtrl) return;
        aniControl.playClimp(((ClimbChangeEvent)evt).isClimb);
    }

    public void onAccEvent(object obj, GameEvent evt)
    {
        if (((CharacterAccEvent)evt).characterCtrl != charactorCtrl) return;
        // Only the start of acceleration plays an animation; an isAcc false event is ignored.
        if (((CharacterAccEvent)evt).isAcc)
        {
            aniControl.playAcc();
        }
    }

    public void onAnimatorEvent(object obj, GameEvent evt)
    {
        // Events without a sender are broadcasts: Role_Idle and Need_Pet play for every model.
        // Other types fall through to the sender check, which passes only when charactorCtrl is
        // null as well.
        if(obj == null)
        {
            if (((AnimatorEvent)evt).eventType == AnimatorEventType.Role_Idle)
            {
                aniControl.playIdle(((AnimatorEvent)evt).param);
                return;
            }else if(((AnimatorEvent)evt).eventType == AnimatorEventType.Need_Pet){
                aniControl.playNeedPet();
                return;
            }
        }
        if (obj != charactorCtrl) return;
        // While riding, character animator events are ignored.
        if (isDriver) return;

        AnimatorEvent _evt = evt as AnimatorEvent;
        if (_evt == null) return;
        if (aniControl == null) return;
        switch (_evt.eventType)
        {

            case AnimatorEventType.HighJump:
                aniControl.playHighJump();
                break;

            case AnimatorEventType.Fall_To_Ground:
                aniControl.playFallToGround();
                break;

            case AnimatorEventType.Rise_To_Air:
                aniControl.playRiseToAir();
                break;

            case AnimatorEventType.Jump:
                aniControl.playJump();
                break;

            case AnimatorEventType.Roll:
                aniControl.playRoll();
                break;

            case AnimatorEventType.Turn_Left:
                // A turn with param 1 is skipped while the character flies; other params always
                // play.
                if (_evt.param == 1)
                {
                    if (charactorCtrl.character.isFly) return;
                }
                aniControl.playTurnLeft(_evt.param);
                break;

            case AnimatorEventType.Turn_Right:
                if (_evt.param == 1)
                {
                    if (charactorCtrl.character.isFly) return;
                }
                aniControl.playTurnRight(_evt.param);
                break;

            case AnimatorEventType.Hurt:
                aniControl.playHurt();
                break;

            case AnimatorEventType.Dead:
                aniControl.playDead(_evt.param);
                break;

            case AnimatorEventType.Resurrection:
                aniControl.playResurrection(_evt.param);
                break;

            case AnimatorEventType.Use_Skill:
                // Skills 9 and 4 get no animation here; startFlyByPet plays skill 4 directly.
                if (_evt.param != 9 && _evt.param != 4)
                {
                    aniControl.playSkillAni(_evt.param);
                }
                break;

            case AnimatorEventType.Mission_Success:
                aniControl.playMissionSuccess(_evt.param);
                break;

            case AnimatorEventType.Mission_Failed:
                aniControl.playMissionFailed(_evt.param);
                break;

            case AnimatorEventType.Throw_Obj:
                aniControl.playThrowObj();
                break;

            case AnimatorEventType.Prop_Hited:
                aniControl.playHitedByProp(_evt.param);
                break;

            case AnimatorEventType.Prop_Buff_Over:
                aniControl.playBuffOver();
                break;

            case AnimatorEventType.OpenTresure:
                aniControl.playOpenTresure();
                break;
        }
    }

    /// <summary>
    /// Saved run-roll timing that the swim and rowing handlers restore; the initial values match
    /// the defaults.
    /// </summary>
    float tempChangeRunTime = 5;
    int tempChangeRunProp = 60;

    /// <summary>
    /// Seconds gathered since the last run-animation roll.
    /// </summary>
    private float tempT = 0;
    // Update is called once per frame
    void Update()
    {
        // The speed is floored to an integer, so 7.9 becomes 7; this is skipped when there is no
        // controller.
        if(charactorCtrl != null) aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
        tempT += Time.deltaTime;

        // With the defaults, a roll happens every 5 seconds and switches the variant 61 times in
        // 100.
        if (tempT >= changeRunAniTime)
        {
            tempT = 0;
            int ran = Random.Range(0, 100);
            if (ran > changeRunAniProb) return;
            else
            {
                int _param = 0;
                // The integer Random.Range excludes its upper bound: while riding the variant is 2
                // or 3, otherwise 1, 2 or 3.
                _param = isDriver ? Random.Range(2,4) : Random.Range(1,4);

                aniControl.changeRunAni(_param);
            }
        }
    }

    /// <summary>
    /// These play sounds only when a MusicManager exists.
    /// </summary>
    public void OnCGJump()
    {
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayJump();
        }
    }

    public void OnCGEnd()
    {
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayCGSound();
        }
    }

}
