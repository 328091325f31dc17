/*
 * Wraps an Animator with named calls that set its parameters, so gameplay code can start
 * animations without knowing the parameter names. Most actions either fire a trigger, or set a
 * bool or integer and clear it again in a coroutine one frame later, which gives the state machine
 * a one-frame pulse. Awake takes the Animator from this object, and Init can replace it with the
 * first one found in the children.
 */
using System.Collections;
using UnityEngine;

public class AnimatorControl : MonoBehaviour
{
    public Animator animator;

    /// <summary>
    /// Set by playClimp, playBalance, playSwiming and playRowing to the looping flag they send.
    /// </summary>
    private bool isInLooping = false;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Call this when the Animator sits on a child, since Awake searches only this object;
    /// GetComponentInChildren checks this object first and then its children.
    /// </summary>
    public void Init()
    {
        animator = GetComponentInChildren<Animator>();
    }

    public void playOpenningShow()
    {
        // Coroutines are started by their method name string, so these names must match the method
        // declarations below.
        StartCoroutine("doOpennningShowAni");
    }

    IEnumerator doOpennningShowAni()
    {
        animator.SetBool("IsOpenningShow", true);
        // Yielding a plain value such as 1 waits one frame, so IsOpenningShow stays true for
        // exactly one frame before it is cleared.
        yield return 1;
        animator.SetBool("IsOpenningShow", false);
    }

    public void onSpeedChange(int speed)
    {
        animator.SetInteger("Player_Speed", speed);
    }

    public void stopSkill()
    {
        StartCoroutine("doStopSkill");
    }

    IEnumerator doStopSkill()
    {
        animator.SetBool("IsSkillOver", true);
        yield return 1;
        animator.SetBool("IsSkillOver", false);
    }

    public void playThrowObj()
    {
        animator.SetTrigger("isThrowObj");
    }

    public void playHitedByProp(int aniId)
    {
        animator.SetInteger("Skill_Ani_Id", aniId);
        animator.SetTrigger("isPropHited");
    }

    public void playBuffOver()
    {
        animator.SetTrigger("isPropBuffOver");
    }

    public void playRide(int riderId = -1)
    {
        // The default -1 leaves the previous RideId in place and only fires the trigger.
        if (riderId != -1) animator.SetInteger("RideId", riderId);
        animator.SetTrigger("IsRide");
    }

    public void stopPlayRide()
    {
        // Uses the same IsRide trigger as playRide without touching RideId.
        animator.SetTrigger("IsRide");
    }

    public void changeRunAni(int aniId)
    {
        StartCoroutine("doChangeRunAni", aniId);
    }

    IEnumerator doChangeRunAni(int aniId)
    {
        animator.SetInteger("Run_Ani_Id", aniId);
        yield return 1;
        // Run_Ani_Id returns to 0 after one frame; playMissionSuccess and playMissionFailed set
        // the same parameter without resetting it.
        animator.SetInteger("Run_Ani_Id", 0);
    }

    public void playMissionSuccess(int aniId)
    {
        animator.SetInteger("Run_Ani_Id", aniId);
        animator.SetTrigger("IsMissionSuccess");
    }

    public void playOpenTresure()
    {
        animator.SetTrigger("IsOpenTresure");
    }

    public void playMissionFailed(int aniId)
    {
        animator.SetInteger("Run_Ani_Id", aniId);
        animator.SetTrigger("IsMissionFailed");
    }

    public void playNeedPet()
    {
        animator.SetTrigger("IsNeedPetAni");
    }

    public void playSelectRoleAni(int roleId)
    {
        animator.SetInteger("Idle_Ani_Id", roleId);
        animator.SetTrigger("IsPlaySelectRole");
    }

    public void playUpgradeAni()
    {
        animator.SetTrigger("IsUpgrade");
    }

    public void playIdle(int idleId)
    {
        animator.SetInteger("Idle_Ani_Id", idleId);
        animator.SetTrigger("IsPlayIdle");
    }

    public void playSkillAni(int aniId)
    {
        StartCoroutine("doSkillAni", aniId);
    }

    IEnumerator doSkillAni(int aniId)
    {
        animator.SetBool("IsFallToGround", false);
        animator.SetBool("IsUseSkill", true);
        animator.SetInteger("Skill_Ani_Id", aniId);
        animator.SetTrigger("UsePetSkillTrigger");
        // Unlike the pulsed flags, IsUseSkill stays true after this coroutine ends; only the
        // trigger is consumed by the Animator.
        yield return new WaitForSeconds(0.1f);
    }

    public void playClimp(bool isClimp)
    {
        isInLooping = isClimp;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isClimp");
    }

    public void playBalance(bool isBalance)
    {
        isInLooping = isBalance;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isBalance");
    }

    /// <summary>
    /// Slingshot and tiger-driving send the looping flag without storing it in the isInLooping
    /// field.
    /// </summary>
    public void playSlingShot(bool isShow)
    {
        animator.SetBool("isInLooping", isShow);
        animator.SetTrigger("isSlingShot");
    }

    public void playScoff()
    {
        // Integer Random.Range excludes its upper bound, so this picks 0 or 1.
        animator.SetInteger("Run_Ani_Id", Random.Range(0, 2));
        animator.SetTrigger("isPlayScoff");
    }

    public void playDriverTiger(bool isDriver)
    {
        animator.SetBool("isInLooping", isDriver);
        animator.SetTrigger("isDriverTiger");
    }

    public void playSwiming(bool startSwiming)
    {
        isInLooping = startSwiming;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isSwiming");
    }

    public void playRowing(bool startRowing)
    {
        isInLooping = startRowing;
        animator.SetBool("isInLooping", isInLooping);
        animator.SetTrigger("isRowing");
    }

    public void playAcc()
    {
        StartCoroutine("doAccAni");
    }

    IEnumerator doAccAni()
    {
        animator.SetBool("IsAcc", true);
        yield return 1;
        animator.SetBool("IsAcc", false);
    }

    public void playHurt()
    {
        StartCoroutine("doHurtAni");
    }

    IEnumerator doHurtAni()
    {
        // Player_Life 1 marks a hurt that is survived; playDead sends 0 with the same IsHurt
        // pulse, so the two differ only by this value and Dead_Ani_Id.
        animator.SetInteger("Player_Life", 1);
        animator.SetBool("IsHurt", true);
        yield return 1;
        animator.SetBool("IsHurt", false);
    }

    public void playDead(int deadAniId)
    {
        StartCoroutine("doDeadAni", deadAniId);
    }

    IEnumerator doDeadAni(int deadAniId)
    {
        animator.SetInteger("Player_Life", 0);
        animator.SetInteger("Dead_Ani_Id", deadAniId);
        animator.SetBool("IsHurt", true);
        yield return 1;
        animator.SetBool("IsHurt", false);
    }

    public void playResurrection(int playerLife)
    {
        // The playerLife argument is not sent to the Animator; only the isReurrect trigger fires.
        animator.SetTrigger("isReurrect");
    }

    public void playTurnLeft(int isTurnBack = 0)
    {
        StartCoroutine("doTurnLeftAni", isTurnBack);
    }

    IEnumerator doTurnLeftAni(int isTurnBack = 0)
    {
        // Turn_Track_Id is -1 for left, 1 for right and 0 at rest; IsTurnBack is true only when 1
        // is passed, e.g. playTurnLeft(1).
        animator.SetInteger("Turn_Track_Id", -1);
        animator.SetBool("IsTurnBack", isTurnBack == 1);
        yield return 1;
        animator.SetInteger("Turn_Track_Id", 0);
        animator.SetBool("IsTurnBack", false);
    }

    public void playTurnRight(int isTurnBack = 0)
    {
        StartCoroutine("doTurnRightAni", isTurnBack);
    }

    IEnumerator doTurnRightAni(int isTurnBack = 0)
    {
        animator.SetInteger("Turn_Track_Id", 1);
        animator.SetBool("IsTurnBack", isTurnBack == 1);
        yield return 1;
        animator.SetInteger("Turn_Track_Id", 0);
        animator.SetBool("IsTurnBack", false);
    }

    public void playRiseToAir()
    {
        StartCoroutine("doRiseToAirAni");
    }

    IEnumerator doRiseToAirAni()
    {
        animator.SetBool("IsRiseToAir", true);
        animator.SetBool("IsFallToGround", false);
        yield return 1;
        animator.SetBool("IsRiseToAir", false);
    }

    public void playFallToGround()
    {
        StartCoroutine("doFallToGroundAni");
    }

    IEnumerator doFallToGroundAni()
    {
        animator.SetBool("IsRiseToAir", false);
        // IsFallToGround is not pulsed: it stays true until a rise, jump, high jump or skill call
        // clears it.
        animator.SetBool("IsFallToGround", true);
        yield return 10;
    }

    public void playHighJump()
    {
        StartCoroutine("doHighJumpAni");
    }

    IEnumerator doHighJumpAni()
    {
        // Picks jump variant 1 or 2, whereas playJump picks 0 or 1 for the same Jump_Ani_Id.
        animator.SetInteger("Jump_Ani_Id", Random.Range(1, 3));
        animator.SetBool("IsFallToGround", false);
        animator.SetBool("IsHighJump", true);
        yield return 1;
        animator.SetBool("IsHighJump", false);
    }

    public void playJump()
    {
        StartCoroutine("doJumpAni");
    }

    IEnumerator doJumpAni()
    {
        animator.SetInteger("Jump_Ani_Id", Random.Range(0, 2));
        animator.SetBool("IsJump", true);
        animator.SetBool("IsFallToGround", false);
        yield return 1;
        animator.SetBool("IsJump", false);
    }

    public void playRoll()
    {
        StartCoroutine("doRollAni");
    }

    IEnumerator doRollAni()
    {
        // The roll variant is 0 or 1, and IsRoll is pulsed for one frame like the jump flags.
        animator.SetInteger("Roll_Ani_Id", Random.Range(0, 2));
        animator.SetBool("IsRoll", true);
        yield return 1;
        animator.SetBool("IsRoll", false);
    }
}
