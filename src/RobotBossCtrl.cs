/*
 * Runs a boss that keeps child robots at fixed poses, throws them into lanes, and reacts to taps
 * on the children or on itself. BossCtrl calls Init to copy phase settings and allocate the three
 * slot arrays. While the game is running, Update then advances updateTime, UpdateAnimation and
 * UpdateState. During the idle animation, UpdateAnimation refills children halfway through
 * attackCD and triggers a random attack when it runs out, shortening attackCD each time.
 * AttackLeft, AttackRight and AttackMissle are public entry points that throw children or spawn a
 * missile. UpdateState slows time for tapping, handles taps on the boss in Recover, and hands
 * death to BossCtrl.
 */
using UnityEngine;
using System;

public class RobotBossCtrl : MonoBehaviour {
    public BossCtrl bossCtrl;

    public Animator animator;

    public enum RobotBossState
    {
        Show,
        MoveToPlayer, 
        WaitTap,
        Attack,
        Recover,
        Die
    }
    public RobotBossState state;

    public int Health = 30;
    public float PlayerAttackTime = 3;
    private float attackTime;    // id动画播放时间
    public float attackCD = 2; //动画播放倒计时
    private int attackNum;   // 攻击次数
    public int idleID;
    public int attackID;
    public int hurtID;
    public bool isAttack = false;
    public bool isReady = false;
    public int phase2AttackNum = 10;
    public float MaxCD = 2;
    public float MinCD = 0.8f;
    public float RecoverSpeed = 0.05f;
    public float Phase2Duration = 20;
    public int Phase3Health = 6;
    /// <summary>
    /// Counts thrown children that have not been tapped; WaitTap ends early when it reaches 0.
    /// </summary>
    public float enemyNum;
    
    private ChildRobotCtrl leftChildThrow;
    private ChildRobotCtrl rightChildThrow;
    private ChildRobotCtrl[] childThrows;
    public Transform missleBornTr;

    public Transform[] childPoses;
    public GameObject[] ChildPrefabs;
    public GameObject[] ChildBombPrefabs;
    public GameObject MisslePrefab;

    void Start()
    {
        animator = GetComponent<Animator>();
        state = RobotBossState.Attack;
        // Both tap raycasts use only the Item layer, so the boss itself must be on that layer for
        // UpdateBeAttack to hit it.
        layerMask = 1 << LayerMask.NameToLayer("Item");
    }

    /// <summary>
    /// Must run before the first attack, because childRobots and childThrows are allocated here
    /// with three slots for left, middle and right.
    /// </summary>
    public void Init(BossCtrl bossCtrl)
    {
        state = RobotBossState.Attack;
        attackNum = 0;
        actionID = 0;
        this.bossCtrl = bossCtrl;

        MaxCD = bossCtrl.Phase2MaxCD;
        MinCD = bossCtrl.Phase2MinCD;
        Health = bossCtrl.Phase2health;
        Phase3Health = bossCtrl.Phase3Health;
        RecoverSpeed = bossCtrl.Phase2RecoverSpeed;
        Phase2Duration = bossCtrl.Phase2Duration;
        attackCD = MaxCD;
        updateTime = 0;
        childRobots = new GameObject[3];
        childThrows = new ChildRobotCtrl[3];
    }

    float upTime;

    BossAction[] bossActions;
    int actionID;
    BossAction curAction;

    public float updateTime;
    public GameObject throwChildParticle;
    public GameObject beHurtParticle;
    void Update()
    {
        if (Master.GameState == GameState.Running)
        {
            // Scaled by Time.timeScale, so slow motion also slows progress toward Phase2Duration.
            updateTime += Time.deltaTime;
            UpdateAnimation();
            UpdateState();
        }
    }


    void UpdateAction()
    {
        attackCD = curAction.attackCD;
    }

    void UpdateState()
    {
        switch (state)
        {
            case RobotBossState.Show:
                break;
            case RobotBossState.MoveToPlayer:
                // Each frame closes 5% of the gap to 0.1, for example 1 to 0.955. The 1.5 s wait
                // uses real time, so the slowdown does not stretch it.
                if (Time.timeScale > 0)
                    Time.timeScale = Mathf.Lerp(Time.timeScale, 0.1f, 0.05f);

                if (upTime + 1.5f < Time.realtimeSinceStartup)
                {
                    Time.timeScale = 0.01f;
                    EnterWaitTapState();
                }

                break;
            case RobotBossState.WaitTap:
                // Play resumes after PlayerAttackTime real seconds, or once every thrown child has
                // been tapped.
                if (upTime + PlayerAttackTime < Time.realtimeSinceStartup || enemyNum == 0)
                {
                    Time.timeScale = 1;
                    state = RobotBossState.Attack;
                }
                UpdateInput();
                break;
            case RobotBossState.Attack:

                break;
            case RobotBossState.Recover:
                if (upTime + curAction.recoverTime < Time.realtimeSinceStartup)
                {
                    state = RobotBossState.Attack;
                    actionID++;
                    // The modulo wraps the action index; with 3 actions, 2 goes back to 0.
                    actionID %= bossActions.Length;
                    curAction = bossActions[actionID];
                    attackNum = 0;
                    CreateChildRobots();
                }
                else
                {
                    UpdateBeAttack();
                }
                break;
            case RobotBossState.Die:
                if (upTime + 2.5f < Time.realtimeSinceStartup)
                {
                    bossCtrl.Die();
                    // Disabling the component stops Update, so BossCtrl.Die is called once.
                    enabled = false;
                }
                break;
        }
    }

    void UpdateAnimation()
    {
        // Only time spent in the idle animation advances the attack clock.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
        {
            attackTime += Time.deltaTime;
            // Children are placed at half the cooldown, so they are ready before the attack fires.
            if (!isReady && attackTime > attackCD * 0.5f)
            {
                CreateChildRobots();
                isReady = true;
            }

            if (isReady && attackTime > attackCD && state == RobotBossState.Attack)
            {
                attackNum++;
                attackTime = 0;
                // With MaxCD 2, MinCD 0.8 and RecoverSpeed 0.05, the cooldown goes 2, 1.95, 1.9
                // and so on, reaching 0.8 after 24 attacks and staying there.
                attackCD -= RecoverSpeed;
                attackCD = Mathf.Clamp(attackCD, MinCD, MaxCD);
                isReady = false;
                upTime = Time.realtimeSinceStartup;
                // Integer Range excludes its maximum: before Phase2Duration attackID is 1 to 4;
                // after it, 3 to 4, or 3 to 5 once Health is below Phase3Health.
                if(updateTime < Phase2Duration)
                {
                    attackID = UnityEngine.Random.Range(1, 5);
                }
                else
                {
                    if(Health < Phase3Health)
                    {
                        attackID = UnityEngine.Random.Range(3, 6);
                    }
                    else
                    {
                        attackID = UnityEngine.Random.Range(3, 5);
                    }
                }

                animator.SetInteger("attackID", attackID);
                animator.SetTrigger("attackTrigger");
            }
        }
    }

    public Vector3 getHurtPos;
    public GameObject leftChild;
    public GameObject rightChild;
    public GameObject[] childRobots;

    void EnterWaitTapState()
    {
        state = RobotBossState.WaitTap;
        upTime = Time.realtimeSinceStartup;

        if (rightChildThrow != null)
        {
            Debug.Log("EnterWaitTapState  rightChild:" + rightChildThrow.transform.position);
            // Click markers use 1 for right and 2 for left, the same ids later passed to
            // TapClickItem.
            LTUIInterface.instance.CreateClickItem(rightChildThrow.transform.position + rightChildThrow.transform.up, 1, PlayerAttackTime);
        }
        if (leftChildThrow != null)
        {
            Debug.Log("EnterWaitTapState leftChild:" + leftChildThrow.transform.position);
            LTUIInterface.instance.CreateClickItem(leftChildThrow.transform.position + leftChildThrow.transform.up, 2, PlayerAttackTime);
        }
    }

    void UpdateInput()
    {
        // Any touch in progress counts here, while UpdateBeAttack reacts only to a touch that has
        // just begun.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            tapPos = Input.mousePosition;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(tapPos);

            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                ChildRobotCtrl childRobotCtrl = hit.collider.GetComponent<ChildRobotCtrl>();
                if (childRobotCtrl != null)
                {
                    childRobotCtrl.Die();
                    // A tapped middle child also lowers enemyNum, though it has no click marker.
                    enemyNum--;
                    if (childRobotCtrl == rightChildThrow)
                    {
                        rightChildThrow = null;
                        LTUIInterface.instance.TapClickItem(1);

                    }
                    else if (childRobotCtrl == leftChildThrow)
                    {
                        leftChildThrow = null;
                        LTUIInterface.instance.TapClickItem(2);
                    }
                }
            }
            if (enemyNum == 0)
            {
                Time.timeScale = 1;
            }
        }
    }

    void UpdateBeAttack()
    {
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonDown(0))
        {
            tapPos = Input.mousePosition;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(tapPos);

            if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                if(hit.collider.gameObject == gameObject)
                {
                    GetHurt();
                }
            }
        }
    }

    public void GetHurt()
    {
        // At 0 or below the boss enters Die; otherwise it plays one of hurt animations 1 to 3 with
        // a particle at the getHurtPos offset.
        Health--;
        if (Health <= 0)
        {
            animator.SetInteger("health", Health);
            upTime = Time.realtimeSinceStartup;
            state = RobotBossState.Die;
            
        }
        else
        {
            Instantiate(beHurtParticle, transform.position + getHurtPos, transform.rotation);
            animator.SetInteger("hurtID", UnityEngine.Random.Range(1, 4));
            animator.SetTrigger("hurtTrigger");
        }
    }

    #region 创建子兵并扔出

    public void CreateChildRobots()
    {
        // Only empty slots are filled, so after a throw only that slot respawns. After
        // Phase2Duration each new child has a 1 in 3 chance of being a bomb.
        for (int i = 0; i < childPoses.Length; i++)
        {
            if (childRobots[i] == null)
            {
                Debug.LogWarning("CreateChildRobot : " + i);
                if (updateTime > Phase2Duration && UnityEngine.Random.Range(0, 3) == 1)
                {
                    childRobots[i] = Instantiate(ChildBombPrefabs[UnityEngine.Random.Range(0, ChildBombPrefabs.Length)]) as GameObject;
                }
                else
                {
                    childRobots[i] = Instantiate(ChildPrefabs[UnityEngine.Random.Range(0, ChildPrefabs.Length)]) as GameObject;
                }
                childRobots[i].transform.parent = transform.parent;
                childRobots[i].transform.position = childPoses[i].position;
                childRobots[i].transform.rotation = childPoses[i].rotation;

                childRobots[i].GetComponent<ChildRobotCtrl>().robotBossCtrl = this;
            }
        }
    }

    public void ThrowChildRobot(int dir) //0左 1中 2右
    {
        if (childRobots[dir] != null)
        {
            enemyNum++;
            Instantiate(throwChildParticle, childRobots[dir].transform.position + Vector3.up * 1.8f, childRobots[dir].transform.rotation);

            childRobots[dir].transform.parent = null;
            childThrows[dir] = childRobots[dir].GetComponent<ChildRobotCtrl>();
            // EnableMove receives dir - 1, so -1, 0 or 1, and true once attackNum exceeds
            // phase2AttackNum, for example from the 11th attack with the default of 10.
            childThrows[dir].EnableMove(dir - 1, attackNum > phase2AttackNum);
            if (dir == 0)
            {
                leftChildThrow = childThrows[dir];
            }
            else if (dir == 2)
            {
                rightChildThrow = childThrows[dir];
            }
            // Clearing the slot lets CreateChildRobots refill it.
            childRobots[dir] = null;
        }
    }

    public void AttackLeft()
    {
        // There is a 1 in 3 chance of throwing the middle child instead, but only when it exists
        // and no middle throw is recorded.
        if (UnityEngine.Random.Range(1, 4) == 1)
        {
            if (childThrows[1] == null && childRobots[1] != null)
            {
                ThrowChildRobot(1);
                return;
            }
        }
        ThrowChildRobot(0);
    }
    public void AttackRight()
    {
        if (UnityEngine.Random.Range(1, 4) == 1)
        {
            if (childThrows[1] == null && childRobots[1] != null)
            {
                ThrowChildRobot(1);
                return;
            }
        }
        ThrowChildRobot(2);
    }

    public void AttackMissle()
    {
        ChildRobotCtrl missle = (Instantiate(MisslePrefab, missleBornTr.position, missleBornTr.transform.rotation) as GameObject).GetComponent<ChildRobotCtrl>();
        missle.robotBossCtrl = this;
        // The missile is launched straight ahead with the same flag that late-phase children get.
        missle.EnableMove(0, true);
    }

    void CreateMissle()
    {

    }
    #endregion

    #region 碰撞

    Vector3 tapPos;
    int layerMask;

    #endregion

    AnimationState animState;
}
