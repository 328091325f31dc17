/*
 * Runs one obstacle in a level: it moves it, plays its animation and audio, reacts when a
 * character touches it, and draws editor gizmos. Awake caches the transform and finds or creates
 * the Animation and AudioSource, and Start initialises the movement attribute chosen by type. Init
 * is called each time the obstacle is reused: it resets pose, trigger flags, animation, audio and
 * target-effect visibility, and cascades to nested ObstacleComponents. Each frame, Update either
 * runs the knock-away flight or waits for the player to come close, and LateUpdate drives
 * movement, audio and the animation state machine chosen by animType. Characters call GetObstacle
 * and ExitObstacle, which act on triggerResult, and Serialized and Deserialize convert to and from
 * ObstacleComponentFieldInfo.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 障碍物移动类型
/// 1.左右移动
/// 2.直线往返
/// 3.漂浮
/// 4.曲线
/// 5.静态
/// 6.路线跟随
/// </summary>
public enum ObstacleType
{
    /// <summary>
    /// NULL gets no movement: Start, UpdateMove and OnDrawGizmos only act on 两点移动, 原地漂浮 and 曲线移动.
    /// </summary>
    NULL = 0,
    两点移动 = 1,
    原地漂浮 = 2,
    曲线移动 = 3,
    静态障碍 = 4,
    路线跟随 = 5,
    /// <summary>
    /// For 积木动画, EnableAnim forces animType to 播放一次加距离触发, and the totem show and hide helpers only
    /// run for this type.
    /// </summary>
    积木动画 = 9
}


/// <summary>
/// 触发后的结果
/// </summary>
public enum TriggerResult
{
    /// <summary>
    /// 角色受伤
    /// </summary>
    角色受伤 = 1,
    /// <summary>
    /// 生成物体
    /// </summary>
    生成物体 = 2,
    /// <summary>
    /// 物体飞行
    /// </summary>
    碰撞击飞 = 3,
    /// <summary>
    /// 角色加速
    /// </summary>
    加速 = 4,
    /// <summary>
    /// 弹跳
    /// </summary>
    弹跳 = 5,
    /// <summary>
    /// 点击击飞
    /// </summary>
    点击击飞 = 7,
    /// <summary>
    /// GetObstacle has branches for 角色受伤, 生成物体, 碰撞击飞, 加速 and 弹跳; Update runs per-frame flight only
    /// for 碰撞击飞 and 点击击飞.
    /// </summary>
    子地图生成 = 8,

}

/// <summary>
/// 无限循环 starts in EnableAudio, 动画触发 is timed in UpdateAudio from audioAnimClip, and 碰撞触发 plays in
/// GetObstacle.
/// </summary>
public enum ObstacleAudioType
{
    无,
    动画触发,
    碰撞触发,
    无限循环
}

/// <summary>
/// EnableAnim prepares clips per value and UpdateAnimation switches on it every LateUpdate while
/// Enabled; values take implicit ordinals starting at 无 = 0.
/// </summary>
public enum ObstacleAnimType
{
    无,
    /// <summary>
    /// 待机循环
    /// </summary>
    待机循环,
    /// <summary>
    /// 距离触发
    /// </summary>
    距离触发,
    /// <summary>
    /// 待机循环+距离触发
    /// </summary>
    待机循环加距离触发,
    /// <summary>
    /// 播放一次+距离触发
    /// </summary>
    播放一次加距离触发,
    /// <summary>
    /// 待机循环 距离接近后，激活动画
    /// </summary>
    距离触发加待机循环,

    /// <summary>
    /// 待机循环加碰撞触发
    /// </summary>
    待机循环加碰撞触发,
    /// <summary>
    /// 随机动画
    /// </summary>
    随机动画,
    /// <summary>
    /// 循环抵达目标点触发
    /// </summary>
    循环抵达目标点触发,
    /// <summary>
    /// 距离触发＋循环抵达目标点静止
    /// </summary>
    距离触发加循环抵达目标点静止,
    /// <summary>
    /// 距离触发+随机动画
    /// </summary>
    距离触发加随机动画
}

/// <summary>
/// State set in Init and EnableObstacleTrans is read by Update and LateUpdate, so Init must run
/// before the obstacle is used in play.
/// </summary>
public class ObstacleComponent : MonoBehaviour
{
    /// <summary>
    /// Compared with the level target in checkTargetEffectShow; ID 4 lets a bounce set isCanShift,
    /// and ID 81 grants 50 gold in GetObstacle.
    /// </summary>
    public int obstacleID;
    /// <summary>
    /// 主角的位置
    /// </summary>
    public static Transform playerTrans;

    //自己的位置
    public Transform Self;

    /// <summary>
    /// 如果障碍物本身是一个临时的变化的Trans
    /// 把它赋值给obstacleTrans来进行移动。
    /// </summary>
    public Transform obstacleTrans;

    /// <summary>
    /// 障碍物类型
    /// </summary>
    public ObstacleType type;
    /// <summary>
    /// 触发后的动作
    /// </summary>
    public TriggerType triggerType;
    /// <summary>
    /// Chooses the GetObstacle branch, and for 碰撞击飞 and 点击击飞 also the flight code in Update.
    /// </summary>
    public TriggerResult triggerResult;

    public ObstacleAudioType audioType;

    /// <summary>
    /// Ignored when type is 积木动画, because EnableAnim overwrites it.
    /// </summary>
    public ObstacleAnimType animType;


    /// <summary>
    /// 该障碍物是否会有概率消失
    /// </summary>
    public bool random;
    public float randomRate;


    /// <summary>
    /// 有无此方向的通路
    /// </summary>
    public bool up;
    /// <summary>
    /// GetMoveDir picks at random among the directions whose flag is true.
    /// </summary>
    public bool down;
    public bool left;
    public bool right;


    /// <summary>
    /// Only the attribute that matches type is initialised, updated, reset or deserialised.
    /// </summary>
    [HideInInspector]
    public MoveObstacleAttribute moveObstacleAttribute;
    [HideInInspector]
    public WaveObstacleAttribute waveObstacleAttribute;
    [HideInInspector]
    public SplineObstacleAttribute splineObstacleAttribute;

    /// <summary>
    /// 被触发的参数
    /// </summary>
    public TriggerResultData triggerData;

    /// <summary>
    /// AI类型
    /// </summary>
    public AIType aiType;

    /// <summary>
    /// Bounds, in seconds, for Random.Range between random idle clips in the 距离触发加随机动画 mode.
    /// </summary>
    public float minRandomTime;
    public float maxRandomTime;

    /// <summary>
    /// Countdown set in UpdateAnimation and refreshed in LateUpdate; a new random idle clip is
    /// tried when it reaches zero.
    /// </summary>
    private float curRandomTime;

    public bool hasAnim;
    public Animation anim;
    /// <summary>
    /// At runtime only name and speed are used, and the clip is looked up on anim by name; an empty
    /// name skips most uses.
    /// </summary>
    public ObstacleAnimClip animClip;
    public ObstacleAnimClip activeAnimClip;

    /// <summary>
    /// ChangeAnimClip copies these clips' names into idleAnimNames and clears the clips; at runtime
    /// only the names are read.
    /// </summary>
    public AnimationClip[] idleAnimClips;
    public string[] idleAnimNames;
    /// <summary>
    /// Distance in world units; it is compared squared with the player's squared distance, and
    /// Deserialize turns a value of 1 into 35.
    /// </summary>
    public float activeAnimDis;

    public bool hasAudio;
    /// <summary>
    /// Init walks every MeshRenderer and SkinnedMeshRenderer under this object only when this
    /// differs from the last applied value.
    /// </summary>
    public bool isRender = true;
    public AudioSource audioSource;

    public float colliderRadius = 1f;
    public Vector3 colliderCenter = Vector3.zero;
    public Vector3 colliderSize = new Vector3(3, 3, 1);

    public AudioClip audioClip;
    /// <summary>
    /// The normalizedTime of this clip's state times the 动画触发 sound.
    /// </summary>
    public AnimationClip audioAnimClip;

    /// <summary>
    /// Decides whether the Effect child is shown when the level target matches this obstacle.
    /// </summary>
    public bool isActiveTargetEffect = true;

    public bool isDisableOnLow = false;

    /// <summary>
    /// One-based: it selects a child in activeTotemsAniModels, names the Collider_ child, and
    /// indexes totemsAniNames as totemsAniID - 1, so valid values are 1 to 7.
    /// </summary>
    public int totemsAniID = 1;
	public bool isFowardPlay = true; //积木动画是否正向播放
    /// <summary>
    /// Seven state names indexed by totemsAniID - 1.
    /// </summary>
    private string[] totemsAniNames = new string[] { "积木动画一", "积木动画二", "积木动画三", "积木动画四", "积木动画五", "积木动画六","积木动画三" };
    /// <summary>
    /// Moves clip references into name fields and nulls the clips; a slot whose clip is already
    /// null keeps its stored name. Serialized calls this first, so it changes this component.
    /// </summary>
    [ContextMenu("ChangeAnimClip")]
    public void ChangeAnimClip()
    {
        if (animClip.clip != null)
        {
            animClip.name = animClip.clip.name;
            animClip.clip = null;
        }
        if (activeAnimClip.clip != null)
        {
            activeAnimClip.name = activeAnimClip.clip.name;
            activeAnimClip.clip = null;
        }
        // This is rebuilt at the same length as idleAnimClips. Null clip slots keep any name already stored.
        string[] oldIdleAnimNames = idleAnimNames;
        idleAnimNames = new string[idleAnimClips.Length];
        for (int i = 0; i < idleAnimClips.Length; i++)
		{
            if(idleAnimClips[i]!=null)
            {
                idleAnimNames[i] = idleAnimClips[i].name;
                idleAnimClips[i] = null;
            }
            else if (oldIdleAnimNames != null && i < oldIdleAnimNames.Length)
            {
                idleAnimNames[i] = oldIdleAnimNames[i];
            }
		}
        
    }


    /// <summary>
    /// 编辑器里绘制运动路线
    /// </summary>
    private void OnDrawGizmos()
    {
        // Only the 两点移动 branch checks its attribute for null.
        if (type == ObstacleType.两点移动 && moveObstacleAttribute!=null)
        {
            moveObstacleAttribute.DrawGizmos();
        }
        else if (type == ObstacleType.曲线移动)
        {
            splineObstacleAttribute.DrawGizmos(transform);
        }
        
        if (triggerResult == TriggerResult.弹跳)
        {
            DrawBounceLine();
        }
    }

    /// <summary>
    /// 弹跳的曲线绘制
    /// </summary>
    private void DrawBounceLine()
    {
        // Both endpoints are needed to trace the arc, so nothing is drawn without them.
        if (triggerData.bounceTarget == null || triggerData.bounceStart == null) return;

        float t = 0;

        float speed = triggerData.flySpeed;
        float gravity = triggerData.gravity;
        // Zero gravity means no arc, so a straight line from start to target is drawn.
        if (gravity == 0)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(triggerData.bounceStart.position, triggerData.bounceTarget.position);
            return;
        }

        // Speed and gravity are raised to at least 5. With speed exactly 5, GetBounceSpeedY's
        // speed > 5 test fails and the arc starts with zero vertical speed.
        if (speed < 5) speed = 5;
        if (gravity < 5) gravity = 5;

        // Keeps only the horizontal direction, so the horizontal part of the path runs at a
        // constant speed.
        Vector3 diff = triggerData.bounceTarget.position - triggerData.bounceStart.position;
        diff.y = 0;
        diff.Normalize();

        Vector3 lastV = triggerData.bounceStart.position;
        Vector3 curV = Vector3.zero;
        float speedY = GetBounceSpeedY(triggerData.bounceTarget.position, speed, gravity);

        int count = 0;
        // Stops once within 1 unit of the target or after 1000 steps of 0.01, which is 10 seconds
        // of simulated time. curV starts at the origin, so the first test measures the target's
        // distance from the world origin.
        while (Vector3.Distance(curV, triggerData.bounceTarget.position) > 1f && count < 1000)
        {
            t += 0.01f;

            // Ballistic position at time t: horizontal travel of speed × t, plus vertical speedY ×
            // t − ½ × gravity × t².
            curV = triggerData.bounceStart.position
            + diff * t * speed
            + (speedY * t - 0.5f * gravity * t * t) * Vector3.up;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(lastV, curV);

            lastV = curV;

            count++;
        }
    }

    /// <summary>
    /// 确定弹性跳跃时使用的y轴参数，该参数根据x轴计算。
    /// 当x轴旋转角度有变化时，需要重新计算。
    /// </summary>
    /// <param name="target"></param>
    /// <param name="speed"></param>
    /// <param name="gravity"></param>
    /// <returns></returns>
    private float GetBounceSpeedY(Vector3 target, float speed, float gravity)
    {
        // Returns the launch vertical speed that lands the arc on the target. sx is the horizontal
        // distance divided by speed, which is the flight time t. For example, distance 20 and
        // speed 10 give t = 2; with a height change of 0 and gravity 10, speedY = 10 × 2 × 0.5 + 0
        // = 10, and 10 × 2 − ½ × 10 × 4 = 0.
        if (speed > 5f)
        {
            Vector3 start = triggerData.bounceStart.position;
            float sx = Vector3.Dot(target - start, (new Vector3(target.x, 0, target.z) - new Vector3(start.x, 0, start.z)).normalized) / speed;

            // Flight times of 0.3 or less fall through and return 0, so py is never divided by a
            // tiny t.
            if (sx > 0.3f)
            {
                float px = sx;
                float t = px;

                float py = target.y - start.y;
                float speedY = gravity * t * 0.5f + py / t;
                return speedY;
            }
        }
        return 0;
    }

    private float dis2Player;
    void Awake()
    {
        // Self backs the ObstacleTrans property. localPos is captured once here so that
        // EnableObstacleTrans can restore 静态障碍 obstacles on every Init.
        Self = transform;
        if (obstacleTrans != null)
            localPos = obstacleTrans.localPosition;
        InitAnim();
        InitAudio();
    }

    void InitAnim()
    {
        // The child Animation is only searched for when an animation mode is set and none was
        // assigned.
        if (animType != ObstacleAnimType.无)
        {
            if (anim == null)
            {
                anim = GetComponentInChildren<Animation>();
            }

        }
    }

    void InitAudio()
    {
        // The AudioSource is placed on obstacleTrans and is added if missing; without
        // obstacleTrans no source exists and every audio path is skipped.
        if (audioType != ObstacleAudioType.无 && obstacleTrans != null)
        {
            audioSource = obstacleTrans.gameObject.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = obstacleTrans.gameObject.AddComponent<AudioSource>();
            }
            audioSource.playOnAwake = false;
            audioSource.clip = audioClip;
            // enableAudio follows the music setting only as it stands at Awake; it keeps its
            // default of true when there is no MusicManager.
            if(MusicManager.instance!=null)
                enableAudio = MusicManager.instance.IsMusicOn;
        }
    }

    void Start()
    {
        // 原地漂浮 and 曲线移动 initialise against this transform, while 两点移动 receives this component and
        // obstacleTrans.
        switch (type)
        {
            case ObstacleType.两点移动:
                moveObstacleAttribute.Init(this, obstacleTrans);
                break;
            case ObstacleType.原地漂浮:
                waveObstacleAttribute.Init(transform);
                break;
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Init(transform, obstacleTrans);
                break;
        }
    }

    private void hideTotemsAniModel()
    {
        if (type != ObstacleType.积木动画) { return; }
        activeTotemsAniModels(false);
    }

    private void showTotemsAniModel()
    {
        if (type != ObstacleType.积木动画) { return; }
        activeTotemsAniModels(true);
    }

    /// <summary>
    /// 激活积木模型
    /// </summary>
    /// <param name="isActive"></param>
    private void activeTotemsAniModels(bool isActive)
    {
        // Showing activates the child named for totemsAniID, and hiding deactivates every child of
        // the Animation's object. In both cases the Collider_ child for the ID is then activated,
        // so the collider stays on while the models are hidden.
        if (type != ObstacleType.积木动画) { return; }
        if (isActive)
        {
            switch (totemsAniID)
            {
                case 1:
                    activeTotemsChildByName("jimu1");
                    break;
                case 2:
                    activeTotemsChildByName("jimu2");
                    break;
                case 3:
                    activeTotemsChildByName("jimu3-01");
                    break;
                case 4:
                    activeTotemsChildByName("jimu4-02");
                    break;
                case 5:
                    activeTotemsChildByName("jimu4-01");
                    break;
                case 6:
                    activeTotemsChildByName("jimu4-01");
                    break;
                case 7:
                    activeTotemsChildByName("jimu3-02");
                    break;
            }
        }
        else
        {
            for (int i = 0; i < anim.transform.childCount; i++)
                anim.transform.GetChild(i).active = false;
        }
        anim.transform.FindChild("Collider_" + totemsAniID).gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Sets every direct child with that exact name, not just the first match.
    /// </summary>
    private void activeTotemsChildByName(string cName,bool isActive = true)
    {
        for(int i=0;i < anim.transform.childCount;i++)
        {
            if (anim.transform.GetChild(i).name == cName) anim.transform.GetChild(i).active = isActive;
        }
    }

    /// <summary>
    /// Recursive, so renderers at any depth below tr are switched on or off.
    /// </summary>
    private void activeChildRender(Transform tr, bool isShow)
    {
        if (tr.GetComponent<MeshRenderer>() != null)
            tr.GetComponent<MeshRenderer>().enabled = isShow;
        if (tr.GetComponent<SkinnedMeshRenderer>() != null)
            tr.GetComponent<SkinnedMeshRenderer>().enabled = isShow;
        for (int i = 0; i < tr.childCount; i++)
        {
            activeChildRender(tr.GetChild(i), isShow);
        }
    } 

    /// <summary>
    /// Falls back to Self when no separate moving transform was assigned; Self is only set after
    /// Awake.
    /// </summary>
    public Transform ObstacleTrans
    {
        get
        {
            if (obstacleTrans == null)
                return Self;
            else
                return obstacleTrans;
        }
    }



    /// <summary>
    /// Order matters: the pose and flags are reset before EnableAnim samples clips, and the totem
    /// models are hidden last so the distance trigger shows them again.
    /// </summary>
    public void Init()
    {
        if (PlayerControl.Instance != null)
            playerTrans = PlayerControl.Instance.trans;
        // lastIsRender starts true, so an obstacle that keeps isRender true never walks its
        // renderers.
        if (lastIsRender != isRender)
        {
            activeChildRender(transform, isRender);
        }
        lastIsRender = isRender;
        checkTargetEffectShow();
        EnableChilds();
        EnableObstacleTrans();
        EnableAnim();
        EnableAudio();

        hideTotemsAniModel();
    }

    void EnableChilds()
    {
        // Passing true includes inactive children. The result also contains this component, which
        // is skipped so Init does not recurse into itself.
        ObstacleComponent[] components = transform.GetComponentsInChildren<ObstacleComponent>(true);

        for (int i = 0; i < components.Length; i++)
        {
            if (components[i] == this)
            {
                continue;
            }
            if(components[i]!=null)
                components[i].Init();
        }
    }

    /// <summary>
    /// The Effect child is shown, according to isActiveTargetEffect, only in a CatchNPC level for a
    /// 加速 obstacle or when obstacleID is the level's GetObstacle target; in every other case,
    /// including no LevelModelManager, it is hidden.
    /// </summary>
    void checkTargetEffectShow()
    {
        if (LevelModelManager.Instance != null)
        {
            if (LevelModelManager.Instance.type == LevelType.CatchNPC && triggerResult == TriggerResult.加速)
            {
                if (transform.FindChild("Effect")) transform .FindChild("Effect").gameObject.SetActive(isActiveTargetEffect);
            }
            else if (LevelModelManager.Instance.CompareTarget(LevelType.GetObstacle, obstacleID))
            {
                if (transform.FindChild("Effect")) transform .FindChild("Effect").gameObject.SetActive(isActiveTargetEffect);
            }
            else
            {
                if (transform.FindChild("Effect")) transform.FindChild("Effect").gameObject.SetActive(false);
            }
        }
        else
        {
            if (transform.FindChild("Effect")) transform.FindChild("Effect").gameObject.SetActive(false);
        }
    }

    void EnableObstacleTrans()
    {
        if (obstacleTrans != null)
        {
            obstacleTrans.gameObject.SetActive(true);
            // Moving types are reset to the parent's origin with no rotation, while 静态障碍 is put
            // back to the local position captured in Awake.
            if (type != ObstacleType.静态障碍)
            {
                obstacleTrans.localPosition = Vector3.zero;
                obstacleTrans.localRotation = Quaternion.identity;
            }
            else
            {
                obstacleTrans.localPosition = localPos;
            }
        }
        // Clears the trigger, tap and active-animation latches and the flight timer, so a reused
        // obstacle starts fresh.
        isTriggered = false;
        isCanbeTap = false;
        isPlayActiveAnim = false;

        triggerEndTime = 0;
        if (type == ObstacleType.曲线移动)
            splineObstacleAttribute.Reset();
        else if (type == ObstacleType.两点移动)
            moveObstacleAttribute.Reset();

        // A positive ActiveDistance keeps the obstacle dormant until Update sees the player closer
        // than that distance. For example, 20 enables it when the squared distance falls below
        // 400.
        if ((type == ObstacleType.两点移动 && moveObstacleAttribute.ActiveDistance > 0) ||
             (type == ObstacleType.曲线移动 && splineObstacleAttribute.ActiveDistance > 0))
        {
            Enabled = false;
        }
        else
        {
            Enabled = true;
        }
    }


    void EnableAnim()
    {
        // A totem obstacle always uses play-once-on-approach, whatever was configured.
        if (type == ObstacleType.积木动画) { animType = ObstacleAnimType.播放一次加距离触发; }
        if (anim != null)
        {
            switch (animType)
            {
                case ObstacleAnimType.无:
                    break;
                case ObstacleAnimType.待机循环:
                    if (!animClip.name.Equals(""))
                    {
                        anim[animClip.name].speed = animClip.speed;
                        //随机化第一次播放时的开始时间
                        anim[animClip.name].time = Random.Range(0f, 1f) * anim[animClip.name].length;
                        anim[animClip.name].wrapMode = WrapMode.Loop;
                        // Tapping is allowed only after this, or after PlayActive2Idle finishes.
                        isCanbeTap = true;
                    }
                    break;
                case ObstacleAnimType.待机循环加距离触发:
                case ObstacleAnimType.待机循环加碰撞触发:
                    if (!animClip.name.Equals(""))
                    {
                        anim[animClip.name].speed = animClip.speed;
                        anim[animClip.name].wrapMode = WrapMode.Loop;
                    }

                    // Play, Sample, then Stop poses the model on the first frame of the active
                    // clip without leaving it running.
                    if (!activeAnimClip.name.Equals(""))
                    {
                        anim[activeAnimClip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.name].time = 0;
                        anim.Play(activeAnimClip.name);
                        anim.Sample();
                        anim.Stop();
                    }
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.播放一次加距离触发:
                    if (!activeAnimClip.name.Equals(""))
                    {
                        anim[activeAnimClip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.name].time = 0;
                        anim.Play(activeAnimClip.name);
                        anim.Sample();
                        anim.Stop();
                    }
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.距离触发加待机循环:
                    if (!activeAnimClip.name.Equals(""))
                    {
                        anim[activeAnimClip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.name].time = 0;
                        anim.Play(activeAnimClip.name);
                    }
                    else
                    {
                        anim[animClip.name].speed = activeAnimClip.speed;
                        anim[animClip.name].time = 0;
                        anim.Play(animClip.name);
                    }

                    anim.Sample();
                    anim.Stop();
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.随机动画:
                    // A new idle clip is picked on every Init; animClip.name is overwritten with
                    // it.
                    if (idleAnimNames.Length > 0)
                    {
                        animClip.name = idleAnimNames[Random.Range(0, idleAnimNames.Length)];
                        if (!animClip.name.Equals(""))
                        {
                            anim[animClip.name].time = 0;
                            anim[animClip.name].wrapMode = WrapMode.Loop;
                           
                        }
                    }
                    break;
                case ObstacleAnimType.距离触发加循环抵达目标点静止:
                    if (!animClip.name.Equals(""))
                    {
                        // Stops any playing clip so the loop begins only when the player comes
                        // close.
                        anim.Stop();
                        anim[animClip.name].speed = animClip.speed;
                        anim[animClip.name].wrapMode = WrapMode.Loop;
                        
                    }
                    isPlayActiveAnim = false;
                    break;
                case ObstacleAnimType.距离触发加随机动画:
                    // The active clip is set to loop here; LateUpdate later breaks it up with
                    // queued random idle clips.
                    if (!activeAnimClip.name.Equals(""))
                    {
                        anim[activeAnimClip.name].speed = activeAnimClip.speed;
                        anim[activeAnimClip.name].time = 0;
                        anim[activeAnimClip.name].wrapMode = WrapMode.Loop;
                        anim.Play(activeAnimClip.name);
                    }

                    anim.Sample();
                    anim.Stop();
                    isPlayActiveAnim = false;

                    break;
            }
            isOnTargetPos = false;
        }
    }

    void EnableAudio()
    {

        // Without obstacleTrans, InitAudio made no AudioSource, so there is nothing to play.
        if (enableAudio && audioSource != null)
        {
            if (audioType != ObstacleAudioType.无)
            {
                // Only the endless-loop mode starts at Init; the other modes play from UpdateAudio
                // or GetObstacle.
                if (audioType == ObstacleAudioType.无限循环)
                {
                    audioSource.loop = true;
                    audioSource.Play();
                }
            }
        }
    }

    public Vector3 bounceStartOff = Vector3.zero;

    /// <summary>
    /// Local position of obstacleTrans captured in Awake.
    /// </summary>
    private Vector3 localPos = Vector3.zero;

    private bool lastIsRender = true;

    /// <summary>
    /// Latch so the 动画触发 sound plays once per animation cycle.
    /// </summary>
    private bool isPlayAudio = false;

    private bool enableAudio = true;

    /// <summary>
    /// Latch that keeps an approach or arrival trigger from restarting its clip every frame;
    /// EnableObstacleTrans and EnableAnim clear it.
    /// </summary>
    private bool isPlayActiveAnim = false;

    /// <summary>
    /// Gate for OnTapAttack; the obstacle only reacts to taps once its idle animation is running.
    /// </summary>
    bool isCanbeTap = false;

    /// <summary>
    /// Gates all per-frame work. It is cleared when the renderer leaves view and set again by Init,
    /// or, for 两点移动 and 曲线移动, by the proximity test in Update.
    /// </summary>
    bool Enabled = true;

    /// <summary>
    /// Set by a tap or a collision; blocks further GetObstacle handling and drives the flight.
    /// </summary>
    bool isTriggered = false;

    /// <summary>
    /// Set through onGetTargetPos by the movement code and read by the two arrival-based animation
    /// modes.
    /// </summary>
    bool isOnTargetPos = false;

    /// <summary>
    /// normalizedTime threshold for the animation-triggered sound; 0.1 plays it one tenth of the
    /// way into the clip.
    /// </summary>
    public float playAudioTime = 0.1f;

    public float playAudioDis = 30f;


    void Update()
    {
        // Nothing runs while the game is not running, including proximity activation.
        if (!Master.IsGameRun()) return;
        if (Enabled)
        {
            switch (triggerResult)
            {
                case TriggerResult.点击击飞:
                    OnTapAttack();
                    break;
                case TriggerResult.碰撞击飞:
                    OnTriggerAttack();
                    break;
            }
        }
        else
        {
            // Both tests compare squared distances with the squared ActiveDistance, avoiding a
            // square root. playerTrans is static and is set in Init.
            switch (type)
            {
                case ObstacleType.两点移动:
                    if (Vector3.SqrMagnitude(obstacleTrans.position - playerTrans.position) < moveObstacleAttribute.ActiveDistance * moveObstacleAttribute.ActiveDistance)
                    {
                        Enabled = true;
                    }
                    break;
                case ObstacleType.曲线移动:
                    if (Vector3.SqrMagnitude(obstacleTrans.position - playerTrans.position) < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
                    {
                        Enabled = true;
                    }
                    break;
            }
        }
    }

    void LateUpdate()
    {
        if (Enabled && Master.IsGameRun())
        {
            // In this mode movement and random idle clips are tied to the active clip playing.
            if (animType == ObstacleAnimType.距离触发加随机动画)
            {
                if (curRandomTime > 0)
                {
                    curRandomTime -= Time.deltaTime;
                }
                else
                {

                    // An idle clip is only inserted while the active clip is running. It plays
                    // once and the active clip is queued after it, so the obstacle returns to its
                    // loop.
                    if (anim.IsPlaying(activeAnimClip.name))
                    {
                        animClip.name = idleAnimNames[Random.Range(0, idleAnimNames.Length)];
                       
                        if (!animClip.name.Equals(""))
                        {
                            anim[animClip.name].time = 0;
                            anim[animClip.name].wrapMode = WrapMode.Once;
                            anim.Play(animClip.name);
                            anim.PlayQueued(activeAnimClip.name);
                        }
                    }
                    // The timer restarts even if no idle clip was played.
                    curRandomTime = Random.Range(minRandomTime, maxRandomTime);
                }
                // Movement pauses while a random idle clip plays, because the active clip is not
                // playing then.
                if (anim.IsPlaying(activeAnimClip.name))
                {
                    UpdateMove();
                }
            }
            else if (!isTriggered || (triggerResult != TriggerResult.碰撞击飞 && triggerResult != TriggerResult.点击击飞))
            {
                UpdateMove();
            }
            UpdateAudio();
            UpdateAnimation();
        }
    }

    /// <summary>
    /// 当两点运动障碍物到达目标点
    /// </summary>
    public void onGetTargetPos()
    {
        isOnTargetPos = true;
    }

    void UpdateMove()
    {
        switch (type)
        {
            case ObstacleType.两点移动:
                moveObstacleAttribute.Update();
                break;
            case ObstacleType.原地漂浮:
                waveObstacleAttribute.Update();
                break;
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Update();
                break;
        }
    }

    void UpdateAudio()
    {

        if (enableAudio && audioSource != null)
        {
            switch (audioType)
            {
                case ObstacleAudioType.无:
                    break;
                case ObstacleAudioType.动画触发:
                    // Plays once when the clip passes playAudioTime within its cycle.
                    if (!isPlayAudio && anim[audioAnimClip.name].normalizedTime > playAudioTime)
                    {
                        isPlayAudio = true;
                        audioSource.Play();
                    }

                    if (isPlayAudio)
                    {
                        // When the clip wraps past 1, normalizedTime is folded back with modulo
                        // and the latch re-arms. For example, 1.05 becomes 0.05, and the sound
                        // fires again after 0.1.
                        if (anim[audioAnimClip.name].normalizedTime > 1f)
                        {
                            anim[audioAnimClip.name].normalizedTime %= 1f;
                            isPlayAudio = false;
                        }
                    }
                    break;
            }
        }
    }

    void UpdateAnimation()
    {
        if (anim != null && animClip != null)
        {
            // playerTrans is fetched lazily in case Init ran before the player existed.
            if (playerTrans == null) playerTrans = PlayerControl.Instance.trans;
            switch (animType)
            {
                case ObstacleAnimType.无:
                    break;
                case ObstacleAnimType.待机循环:
                    if (!isTriggered)
                    {
                        anim.Play(animClip.name);
                    }
                    break;
                case ObstacleAnimType.待机循环加距离触发:
                    // Squared distances again, so an activeAnimDis of 10 triggers within a squared
                    // distance of 100.
                    dis2Player = ((playerTrans).position - transform.position).sqrMagnitude;
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim)
                    {
                        anim[activeAnimClip.name].time = 0;
                        isPlayActiveAnim = true;
                        anim.Play(activeAnimClip.name);
                    }
                    else if (!isPlayActiveAnim && !animClip.name.Equals(""))
                    {
                        anim.Play(animClip.name);
                    }
                    break;
                case ObstacleAnimType.播放一次加距离触发:
                    dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim)
                    {
                        if (type == ObstacleType.积木动画)
                        {
                            showTotemsAniModel();
                            // Backward play uses a negative speed and starts at the clip's end;
                            // forward play starts at time 0.
                            anim[totemsAniNames[totemsAniID-1]].speed = isFowardPlay ? activeAnimClip.speed : activeAnimClip.speed * -1;
                            anim[totemsAniNames[totemsAniID-1]].time = isFowardPlay?0: anim[totemsAniNames[totemsAniID - 1]].length;
                            // Makes the selected totem clip the Animation's default clip before
                            // playing it.
                            anim.clip = anim.GetClip(totemsAniNames[totemsAniID-1]);
                            anim.Play(totemsAniNames[totemsAniID - 1]);
                        }
                        else
                        {
                            anim.Play(activeAnimClip.name);
                        }
                        isPlayActiveAnim = true;
                    }
                    break;
                case ObstacleAnimType.距离触发加待机循环:
                    dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                    // Also requires the obstacle not to be triggered, so a tapped obstacle never
                    // starts its approach animation.
                    if (dis2Player < activeAnimDis * activeAnimDis && !isPlayActiveAnim && !isTriggered)
                    {
                        isPlayActiveAnim = true;
                        if (activeAnimClip != null)
                        {
                            // The coroutine is started by its method name, so renaming
                            // PlayActive2Idle requires changing this string.
                            StartCoroutine("PlayActive2Idle");
                        }
                        else
                        {
                            if (!animClip.name.Equals(""))
                            {
                                anim[animClip.name].wrapMode = WrapMode.Loop;
                                anim.Play(animClip.name);
                            }
                        }
                    }
                    break;

                case ObstacleAnimType.待机循环加碰撞触发:
                    // Switches to the active clip once a collision has set isTriggered, and keeps
                    // the idle loop until then.
                    if (isTriggered)
                    {
                        isPlayActiveAnim = true;
                        if(!activeAnimClip.name.Equals("")) anim.Play(activeAnimClip.name);
                    }
                    else if (!isPlayActiveAnim && !animClip.name.Equals(""))
                    {
                        anim.Play(animClip.name);
                    }
                    break;
                case ObstacleAnimType.随机动画:
                    if (!isTriggered && !animClip.name.Equals(""))
                    {
                        anim.Play(animClip.name);
                    }
                    break;
                case ObstacleAnimType.循环抵达目标点触发:
                    if (isOnTargetPos && !isPlayActiveAnim)
                    {
                        anim[activeAnimClip.name].time = 0;
                        isPlayActiveAnim = true;
                        anim.Play(activeAnimClip.name);
                    }
                    else if (!isPlayActiveAnim && !animClip.name.Equals(""))
                    {

                        anim.Play(animClip.name);
                    }
                    break;
                case ObstacleAnimType.距离触发加循环抵达目标点静止:
                    // Starts looping the idle clip when the player comes close, then stops all
                    // animation once the mover reports arrival.
                    if (!isPlayActiveAnim)
                    {
                        dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                        if (dis2Player < activeAnimDis * activeAnimDis)
                        {
                            isPlayActiveAnim = true;
                            anim.Play(animClip.name);
                        }
                    }
                    else if (isOnTargetPos)
                    {
                        if (anim.isPlaying)
                        {
                            anim.Stop();
                        }
                    }
                    break;
                case ObstacleAnimType.距离触发加随机动画:
                    // Starts the active clip and seeds the random-idle countdown that LateUpdate
                    // consumes.
                    if (!isPlayActiveAnim)
                    {
                        dis2Player = (playerTrans.position - transform.position).sqrMagnitude;
                        if (dis2Player < activeAnimDis * activeAnimDis)
                        {
                            isPlayActiveAnim = true;
                            if (!activeAnimClip.name.Equals(""))
                            {
                                anim.Play(activeAnimClip.name);
                                curRandomTime = Random.Range(minRandomTime, maxRandomTime);
                            }
                        }
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Plays the active clip, waits its length in seconds, then loops the idle clip and allows
    /// tapping.
    /// </summary>
    IEnumerator PlayActive2Idle()
    {
        anim.Play(activeAnimClip.name);
        yield return new WaitForSeconds(anim[activeAnimClip.name].length);
        anim[animClip.name].wrapMode = WrapMode.Loop;
        anim.Play(animClip.name);
        isCanbeTap = true;
    }


    void OnDisable()
    {
        // Stops a pending PlayActive2Idle so it cannot resume when a pooled obstacle is reused.
        StopAllCoroutines();
    }

    void OnBecameVisible()
    {
        if (type == ObstacleType.两点移动)
        {
            moveObstacleAttribute.OnBecameVisible();
        }
    }

    void OnBecameInvisible()
    {
        // Dormant while off screen; Init or the proximity check in Update turns it back on.
        Enabled = false;
    }

    CharacterControl characterCtrl;
    //获得障碍物
    public void GetObstacle(CharacterControl playerControl)
    {
        // The character is kept so OnTriggerAttack can later check whether the player caused the
        // hit.
        this.characterCtrl = playerControl;
        if (!isTriggered)
        {
            if (triggerResult == TriggerResult.角色受伤)
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this, playerControl));
            }
            else if (triggerResult == TriggerResult.生成物体 && triggerData.newPrefab != null)
            {
                // Spawns the prefab where the moving part is and then deactivates this obstacle.
                Instantiate(triggerData.newPrefab, obstacleTrans.position, Quaternion.identity);

                gameObject.SetActive(false);
            }
            else if (triggerResult == TriggerResult.碰撞击飞 && !isTriggered && triggerData.triggerAnimClip.clip != null)
            {
                isTriggered = true;
                if (characterCtrl.IsPlayer()) characterCtrl.characterData.onGotComboObj(ComboType.CarCrash);
            }
            else if (triggerResult == TriggerResult.加速)
            {
                // No speed-up event is sent while the character is riding, driving the tiger or
                // already sped up.
                if (playerControl.character.isRide || playerControl.character.isDriverTiger || playerControl.character.isSpeedUp) return;
                GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, playerControl, triggerData.accTime));
            }
            else if (triggerResult == TriggerResult.弹跳)
            {
                // isCanShift is set true only for obstacle ID 4 and false for every other bounce
                // obstacle.
                playerControl.character.isCanShift = obstacleID == 4;
                if (characterCtrl.IsPlayer()) characterCtrl.characterData.onGotComboObj(ComboType.Pengbao);
                // The bounce event carries the current world positions of both endpoints, which
                // DrawBounceLine also uses in the editor.
                GameEventDispatcher.dispatcherEvent(this, new CharacterBounceEvent(triggerData.bounceTarget.position, triggerData.bounceStart.position, triggerData.flySpeed, triggerData.gravity, playerControl));
            }

            //播放音效
            if (audioType == ObstacleAudioType.碰撞触发)
            {
                if (enableAudio && audioSource!=null) audioSource.Play();
            }

            //装备五分宝石
            if(obstacleID==81)
            {
                // Adds 50 gold and notifies the run panel if it exists; DontRequireReceiver
                // ignores a panel without ShowGold50.
                GameDataManager.addVal( G_DataType.GOLD , 50 );
                if (UIManager.instance != null && UIManager.instance.GetPanel("BearGameRunPanel"))
                    UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// 离开障碍物
    /// </summary>
    public void ExitObstacle(CharacterControl playerControl)
    {
        // Only acceleration pads send an exit event, a CharacterAccEvent with false and zero time.
        if (triggerResult == TriggerResult.加速)
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(false, playerControl, 0));
        }
    }


    /// <summary>
    /// 用于杀虫剂直接攻击障碍物时调用
    /// </summary>
    void OnTapAttack()
    {
        // Reacts to a mouse press or to more than one touch; the ray always uses
        // Input.mousePosition.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 1)
        {
            if (!isTriggered)
            {
                if (isCanbeTap)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                    RaycastHit hit;

                    // The ray reaches 100 units and must hit this object's own transform, so a
                    // collider on a child does not count.
                    if (Physics.Raycast(ray, out hit, 100))
                    {
                        if (hit.transform == transform)
                        {
                            isTriggered = true;
                            if (triggerData.triggerAnimClip.clip != null)
                            {
                                // Stops PlayActive2Idle so it cannot switch the struck obstacle
                                // back to its idle loop.
                                StopAllCoroutines();//停止上一次的待机动作
                                anim.Play(triggerData.triggerAnimClip.clip.name);
                            }
                        }
                    }
                }
            }
        }

        if (isTriggered)
        {
            triggerEndTime += Time.deltaTime;
            // Velocity is made of flySpeed away from this object's forward axis, converted into
            // obstacleTrans local space for Translate, plus upSpeed up, minus gravity × elapsed
            // time. With upSpeed 8 and gravity 8 it stops rising after 1 second.
            obstacleTrans.Translate(((obstacleTrans.InverseTransformDirection(-transform.forward)).normalized * triggerData.flySpeed + Vector3.up * triggerData.upSpeed + Vector3.down * triggerEndTime * triggerData.gravity) * Time.deltaTime);
            obstacleTrans.RotateAroundLocal(Vector3.zero, 20f * Time.deltaTime);
            // After 2 seconds of flight the obstacle is deactivated.
            if (triggerEndTime > 2f)
            {
                isTriggered = false;
                gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Elapsed flight time shared by both attack paths; EnableObstacleTrans resets it.
    /// </summary>
    float triggerEndTime;
    /// <summary>
    /// 用于碰撞物体后的反应
    /// </summary>
    void OnTriggerAttack()
    {
        if (isTriggered)
        {
            triggerEndTime += Time.deltaTime;
            // Same flight as the tap path, but directed along the player's forward axis.
            obstacleTrans.Translate(((obstacleTrans.InverseTransformDirection(playerTrans.forward).normalized) * triggerData.flySpeed + Vector3.up * triggerData.upSpeed + Vector3.down * triggerEndTime * triggerData.gravity) * Time.deltaTime);
            obstacleTrans.RotateAroundLocal(Vector3.zero, 20f * Time.deltaTime);
            if (triggerEndTime > 2f)
            {
                isTriggered = false;
                // The local pose is reset before deactivation so the obstacle is ready for reuse.
                obstacleTrans.localPosition = Vector3.zero;
                obstacleTrans.localRotation = Quaternion.identity;
                gameObject.SetActive(false);
                // Counts toward the task only when the player, not another character, caused the
                // collision.
                if (characterCtrl.IsPlayer())
                {
                    GameControl.instance.onTaskProgress(TaskType.eliminate_certain_obstacle);
                }
            }
        }
    }

    [ContextMenu("GetMoveDir")]
    public void GetMoveDirTest()
    {
        string str = "";
        for (int i = 0; i < 10; i++)
        {
            str = str + GetMoveDir() + "_";
        }
    }

    // up down left right
    public int GetMoveDir()
    {
        // Returns 0 for up, 1 for down, 2 for left and 3 for right, picked evenly among the true
        // flags, or 4 if none is true. For example, with down and right set, rand 1 skips down and
        // returns 3.
        bool[] dirAry = {up, down, left, right};
        int dirCount = 0;
        for (var i=0; i < dirAry.Length; i ++)
        {
            dirCount += (dirAry[i] ? 1 : 0);
        }
        if (dirCount > 0)
        {
            int rand = Random.Range(0, dirCount);
            for (var i = 0; i < dirAry.Length; i++)
            {
                if (dirAry[i])
                {
                    if (rand == 0)
                        return i;
                    rand--;
                }
            }
        }
        return 4;
    }

    public AIType GetAIType()
    {
        return aiType;
    }

    public void OnDestroy()
    {
        gameObject.SetActive(false);
    }

    public ObstacleComponentFieldInfo Serialized()
    {
        // Clip references are cleared before the snapshot is taken.
        ChangeAnimClip();
        return ObstacleComponentFieldInfo.CreateObstacleComponentInfo(this);
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
    {
        transform.localPosition = obsInfo.localPosition;
        transform.localRotation = obsInfo.localRotation;
        transform.localScale = obsInfo.localScale;

        // Switches on the component's current type, not on a value from obsInfo, so type must
        // already match the data.
        switch( type )
        {
            case ObstacleType.曲线移动:
                splineObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleType.两点移动:
                moveObstacleAttribute.Deserialize(obsInfo);
                break;
        }

        // Uses the current triggerResult the same way; the bounce endpoints must already exist as
        // transforms.
        switch (triggerResult)
        {
            case TriggerResult.弹跳:
                triggerData.bounceTarget.localPosition = obsInfo.bounceTarget;
                triggerData.bounceStart.localPosition = obsInfo.bounceStart;
                triggerData.flySpeed = obsInfo.flySpeed;
                triggerData.gravity = obsInfo.gravity;
                break;
            case TriggerResult.碰撞击飞:
                break;
            case TriggerResult.加速:
                triggerData.accTime = obsInfo.accTime;
                break;
        }


         up = obsInfo.up;
         down = obsInfo.down;
         left = obsInfo.left;
         right = obsInfo.right;
        aiType = obsInfo.aiType;
         random = obsInfo.random;
         randomRate = obsInfo.randomRate;
         isRender = obsInfo.isRender;

            totemsAniID = obsInfo.totemsAniID;
 
        activeAnimDis = obsInfo.activeAnimDis;

        isFowardPlay = obsInfo.isFowardPlay;

        animType = obsInfo.animType;
        animClip = obsInfo.animClip;
        activeAnimClip = obsInfo.activeAnimClip;

        idleAnimClips = obsInfo.idleAnimClips;
        idleAnimNames = obsInfo.idleAnimNames;


        isActiveTargetEffect = obsInfo.isActiveTargetEffect;

        minRandomTime = obsInfo.minRandomTime;
        maxRandomTime = obsInfo.maxRandomTime;

        isDisableOnLow = obsInfo.isDisableOnLow;

        // A stored value of 1 is replaced with 35 units.
        if (activeAnimDis == 1)
            activeAnimDis = 35;
    }
}
