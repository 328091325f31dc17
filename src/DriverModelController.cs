/*
 * Drives a model that follows a character: it finds dress levels, trail particles and a bone under
 * its first child, adds an AnimatorControl to the model, and turns global animator and
 * acceleration events into animation calls. Setup goes through init or Init, which record the
 * parent's scale and call getAnimatorCtrl, which runs AutoFit only when no AnimatorControl is set
 * yet. Skill callbacks scale the parent up by 1.5 and swap the trails, and isSkilling blocks
 * movement animations until onSkillEnd. Update feeds the character's speed to the animator and
 * every changeRunAniTime seconds may pick another run animation.
 */
using UnityEngine;
using System;
using System.Collections;

public class DriverModelController : MonoBehaviour
{
    /// <summary>
    /// Character whose events this model reacts to; events from other characters are ignored, and
    /// Update does nothing while it is null.
    /// </summary>
    public CharacterControl charactorCtrl;   
    public GameObject modelObject;
    public AnimatorControl aniControl = null;

    public Transform playerDriverBoneTrans;
    public GameObject normalParticle;
    public GameObject skillParticle;
    public GameObject[] driverDress;
    public AudioClip skillAudio;

    public float changeRunAniTime = 3f;//换跑步动作的时间
    public int changeRunAniProb = 60;//换跑步动作的概率，大于这个概率将不换跑步动作
    /// <summary>
    /// Local position captured in Awake and restored when a Fall_To_Ground event arrives.
    /// </summary>
    private Vector3 originalPos = Vector3.zero;
    private Vector3 flyOffsetPos = new Vector3(0, 0, 0);
    string driverBoneName = "driverBone";
    string normalParticleName = "lizi_pettrail";
    string skillParticleName = "trail_pet2";
    /// <summary>
    /// -1 means unset; updatePetDress then fills it from the current pet index.
    /// </summary>
    private int driverId = -1;
    /// <summary>
    /// Number of dress children, named level1 upward, that AutoFit looks up when driverDress is not
    /// assigned.
    /// </summary>
    private int maxLevel = 5;
    /// <summary>
    /// Parent scale before any skill enlargement; Vector3.zero means not yet captured, so only the
    /// first capture sticks and the 1.5 factor is never applied on top of an already enlarged
    /// scale.
    /// </summary>
    private Vector3 driverOriginalVec = Vector3.zero;
    private bool isSkilling = false;
    /// <summary>
    /// Seconds accumulated since the last run-animation roll in Update.
    /// </summary>
    private float tempT = 0f;

    public void AutoFit()
    {
        // Every lookup below starts from the first child, so this object must have at least one
        // child.
        Transform tp = transform.GetChild(0);
        // Dress objects are searched only when none are assigned; a null first slot counts as
        // unassigned. FindChild looks at direct children, so the level objects must sit directly
        // under the first child.
        if (driverDress == null || driverDress.Length == 0 || driverDress[0] == null)
        {
            driverDress = new GameObject[maxLevel];
            for (int i = 0; i < maxLevel; i++)
            {
                driverDress[i] = tp.FindChild("level" + (i + 1)).gameObject;
            }
        }

        // Particles and the bone are found at any depth; a missing particle keeps what was
        // assigned, while the bone field is overwritten with null if no match exists.
        Transform t = FindChildByName(tp, normalParticleName);
        if (t != null) normalParticle = t.gameObject;
        t = FindChildByName(tp, skillParticleName);
        if (t != null) skillParticle = t.gameObject;

        playerDriverBoneTrans = FindChildByName(tp, driverBoneName);

        if (aniControl != null)
            aniControl.Init();
    }

    public void onSkillStartAniStart()
    {
        // Captures the unscaled parent size once, so repeated skill starts scale from the
        // original: a parent at (1,1,1) becomes (1.5,1.5,1.5), never 2.25.
        if (driverOriginalVec == Vector3.zero && gameObject.transform.parent != null)
            driverOriginalVec = gameObject.transform.parent.localScale;
        if (gameObject.transform.parent != null)
            gameObject.transform.parent.localScale = driverOriginalVec * 1.5f;
        playSkillParticle();
        // Forwards to the character's skill controller, so charactorCtrl must have been set by
        // init before a skill animation fires.
        charactorCtrl.character.skillCtrl.onSkillStartAniStart();

        if (skillAudio != null && MusicManager.instance!=null)
        {
            MusicManager.instance.Play(skillAudio);
        }
    }

    public void onSkillStartAniOver()
    {
        playNormalParticle();
        charactorCtrl.character.skillCtrl.onSkillStartAniOver();
    }

    public void onSkillEnd()
    {
        // Clears the skill lock so movement animations resume, and puts the parent back to the
        // scale captured before enlargement.
        aniControl.stopSkill();
        isSkilling = false;
        if (gameObject.transform.parent != null)
            gameObject.transform.parent.localScale = driverOriginalVec;

    }

    public void onSkillEndAniStart()
    {
        Debug.Log("onDriverSkillEndAniStart");
    }

    public void onSkillEndAniOver()
    {
        Debug.Log("onDriverSkillEndAniOver");
    }

    public void startDriver()
    {
        // Needs aniControl, so Init or init must have run first.
        aniControl.playRide(-1);
    }

    public void stopAllParticle()
    {
        if (normalParticle != null) normalParticle.SetActive(false);
        if (skillParticle != null) skillParticle.SetActive(false);
    }

    public void playNormalParticle()
    {
        // Exactly one trail is shown at a time; playSkillParticle is the mirror of this.
        if (normalParticle) normalParticle.SetActive(true);
        if (skillParticle) skillParticle.SetActive(false);
    }

    public void playSkillParticle()
    {
        if (skillParticle) skillParticle.SetActive(true);
        if (normalParticle) normalParticle.SetActive(false);
    }

    public void setPetId(int _petId)
    {
        driverId = _petId;
    }

    /// <summary>
    /// Levels are 1-based: level 3 becomes index 2, so only driverDress[2] stays active; a level of
    /// 0 or above the array length hides every dress.
    /// </summary>
    public void UpdateSkin(int _level)
    { 
        _level--;
        for (int i = 0; i < driverDress.Length; i++)
        {
            driverDress[i].SetActive((i == _level));
        }
    }

    /// <summary>
    /// Same dress selection as UpdateSkin, but the level comes from the Driver_Sign item and
    /// nothing changes unless a PetManager exists.
    /// </summary>
    public void updatePetDress()
    {
        if (PetManager.SharedPetManager() != null)
        {
            if (driverId == -1) driverId = GameDataManager.getCurrentPetIndex();
            int _level = ItemManager.instance.GetItem(ItemID.Driver_Sign).Level;
            _level--;
            for (int i = 0; i < driverDress.Length; i++)
            {
                driverDress[i].SetActive((i == _level));
            }
        }
    }

    public void playIdleAni()
    {
    }

    public void PlaySelectAnima()
    {
        aniControl.playIdle(0);
    }

    public void PlayUpgradeAnima()
    {        
        aniControl.playUpgradeAni();
    }

    /// <summary>
    /// Listeners added here are removed in OnDestroy so a destroyed controller stops receiving
    /// events.
    /// </summary>
    void Awake()
    {
        originalPos = transform.localPosition;
        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", onAccEvent);
    }

    /// <summary>
    /// Unlike init, this sets no character and does not refresh the dress.
    /// </summary>
    public void Init(int _petId)
    {
        driverId = _petId;
        if (driverOriginalVec == Vector3.zero && gameObject.transform.parent != null)
            driverOriginalVec = gameObject.transform.parent.localScale;
        getAnimatorCtrl();
    }

    /// <summary>
    /// Acts only when no AnimatorControl is set: falls back to the first child when modelObject is
    /// unassigned, adds a new AnimatorControl to it, then runs AutoFit, which also calls
    /// aniControl.Init.
    /// </summary>
    private void getAnimatorCtrl()
    {
        if (aniControl == null)
        {
            if (modelObject == null)
            {
                if (this.transform.childCount > 0) {
                    if (modelObject == null) modelObject = this.transform.GetChild(0).gameObject;
                    if (modelObject == null) modelObject = this.transform.FindChild("Pet").gameObject;
                }
            }
            aniControl = modelObject.AddComponent<AnimatorControl>();
            AutoFit();            
        }
    }

    /// <summary>
    /// Defaults to PlayerControl.Instance when no character is given, then captures the scale,
    /// ensures the animator and applies the dress from the item level.
    /// </summary>
    public void init(CharacterControl _charactorCtrl = null)
    {
        charactorCtrl = _charactorCtrl;
        
        if (charactorCtrl == null)
            charactorCtrl = PlayerControl.Instance;
        
        if (driverOriginalVec == Vector3.zero && gameObject.transform.parent != null)
            driverOriginalVec = gameObject.transform.parent.localScale;

        getAnimatorCtrl();
        updatePetDress();
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", onAccEvent);
    }

    /// <summary>
    /// Plays the acceleration animation only for this controller's character, only when isAcc is
    /// true, and never during a skill.
    /// </summary>
    public void onAccEvent(object obj, GameEvent evt)
    {
        if (isSkilling)
            return;
        if (((CharacterAccEvent)evt).characterCtrl != charactorCtrl)
            return;
        if (((CharacterAccEvent)evt).isAcc)
        {
            if(aniControl)
                aniControl.playAcc();
        }
    }

    public void onAnimatorEvent(object obj, GameEvent evt)
    {
        if (aniControl == null)
            return;
        // A null sender marks a broadcast: a Pet_Idle one stops particles and plays idle on every
        // listening controller, while other null-sender events are dropped by the sender check
        // unless charactorCtrl is also null.
        if (obj == null)
        {
            if (((AnimatorEvent)evt).eventType == AnimatorEventType.Pet_Idle)
            {
                stopAllParticle();
                aniControl.playIdle(((AnimatorEvent)evt).param);
                return;
            }
        }
        if (obj != charactorCtrl)
            return;
        
        // Cast with as, so a non-animator event is ignored here rather than throwing.
        AnimatorEvent animatorEvent = evt as AnimatorEvent;

        if (animatorEvent == null)
        {
            return;
        }
        if (aniControl == null)
            return;
        // Movement cases return early while a skill plays, so a jump during a skill is dropped,
        // not queued; Resurrection and Pet_Idle play regardless.
        switch (animatorEvent.eventType)
        {
            case AnimatorEventType.HighJump:
                if (isSkilling)
                    return;
                aniControl.playHighJump();
                break;
            case AnimatorEventType.Fall_To_Ground:
                if (isSkilling)
                    return;
                aniControl.playFallToGround();
                // Landing also snaps the model back to its Awake position.
                transform.localPosition = originalPos;
                break;
            case AnimatorEventType.Rise_To_Air:
                if (isSkilling)
                    return;
                aniControl.playRiseToAir();
                break;
            case AnimatorEventType.Jump:
                if (isSkilling)
                    return;
                aniControl.playJump();
                break;
            case AnimatorEventType.Roll:
                if (isSkilling)
                    return;
                aniControl.playRoll();
                break;
            case AnimatorEventType.Turn_Left:
                if (isSkilling)
                    return;
                aniControl.playTurnLeft(0);
                break;
            case AnimatorEventType.Turn_Right:
                if (isSkilling)
                    return;
                aniControl.playTurnRight(0);
                break;
            case AnimatorEventType.Hurt:
                break;
            case AnimatorEventType.Resurrection:
                aniControl.playResurrection(animatorEvent.param);
                break;
            case AnimatorEventType.Use_Skill:
                // The skill animation and the isSkilling lock start only when the player's skill
                // launcher is not Driver.
                if (SkillManager.Instance != null && SkillManager.Instance.player.skillControl != null && SkillManager.Instance.player.skillControl.skillLauncher != SkillLauncher.Driver)
                {
                    isSkilling = true;
                    aniControl.playSkillAni(animatorEvent.param);
                }
                break;
            case AnimatorEventType.Pet_Idle:
                aniControl.playIdle(animatorEvent.param);
                break;
        }
    }

    public void playPetRollAroundPlayer()
    {
        StartCoroutine("doPlayPetAroundPlayerAni");
    }

    /// <summary>
    /// Switches to run animation 1 after 0.3 seconds; it is started by name, so StopCoroutine with
    /// the same name can cancel it.
    /// </summary>
    IEnumerator doPlayPetAroundPlayerAni()
    {
        yield return new WaitForSeconds(0.3f);
        if (aniControl != null)
            aniControl.changeRunAni(1);
    }

    void Update()
    {
        
        if (charactorCtrl == null)
            return;
        
        // Speed is floored, so 7.9 is passed as 7.
        if(aniControl != null) aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
        tempT += Time.deltaTime;
        // Each interval rolls 0 to 99; with the default 60, rolls 0 to 60 pass, 61 of 100 values,
        // and then run animation 1 or 2 is chosen because Range's int upper bound is exclusive.
        if (tempT >= changeRunAniTime)
        {
            tempT = 0f;
            int randNum = UnityEngine.Random.Range(0, 100);
            if (randNum <= changeRunAniProb)
            {
                int aMovementName = UnityEngine.Random.Range(1, 3);
                if(aniControl != null) aniControl.changeRunAni(aMovementName);
            }
        }
    }
    /// <summary>
    /// Depth-first search that checks the node itself first, then each child subtree in order,
    /// returning the first match or null.
    /// </summary>
    Transform FindChildByName(Transform tr, string childName)
    {
        if (tr.name == childName)
        {
            return tr;
        }
        else
        {
            Transform result;
            for (int i = 0; i < tr.childCount; i++)
            {
                result = FindChildByName(tr.GetChild(i), childName);
                if (result != null)
                    return result;
            }
            return null;
        }
    }
}
