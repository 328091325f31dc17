/*
 * Drives a runner character through the running state, one frame at a time. Each Move call does
 * four things in order: it updates forward speed, refreshes the vertical fly correction, moves the
 * character controller along the current ground track, and then (if shifting is allowed)
 * recomputes the sideways lane-steering step. Because CheckTrack runs after MoveForward, each move
 * uses the shiftDir computed on the previous frame. UpdateLate pulls speedY down by gravity while
 * airborne, and on landing it clears the jump, bounce and shot flags. Swipes call jump, roll or
 * lane changes, and BounceToPosition starts a ballistic arc that Bounce then plays out each frame.
 */
using UnityEngine;
using System.Linq;

public class Running : CharacterState
{
    /// <summary>
    /// Target speed that UpdateSpeed eases toward while isAcc is set and no bounce is active.
    /// </summary>
    public float MaxSpeed = 40f;
    public bool isAcc = false;
    public float AccSpeedDamp = 5f;
    public float DecSpeedDamp = 5f;

    [HideInInspector]
    public CharacterControl playerCtrl;

    public TrackInfo groundTrackInfo;
    public Vector3 groundMoveDirection;

    private Vector3 moveDir;
    private Vector3 shiftDir;
    private Vector3 verticleDir;
    private Vector3 moveDiff;
    private Quaternion targetRot;
    private float speedY;
    private bool showSpeedEffect;

    private float shiftTime = 0f;
    /// <summary>
    /// Look-ahead factor for the lane-change raycasts: the ray starts at position + moveDir * 0.1,
    /// so it tests roughly where the character will be a tenth of a second ahead.
    /// </summary>
    private float changeTrackTime = 0.1f;

    private float bounceSpeed;
    private float bounceGravity;
    private int groundLayer;

    private Vector3 bounceTarget;
    /// <summary>
    /// Cached once in Init and used to normalise the squared distance to the lane centre before it
    /// is fed to shiftCurve, so a later roadWidth change is not picked up here.
    /// </summary>
    private float sqrRoadWidth;
    private float balanceX = 0f;

    private Vector3 shiftPoint;
    private Vector3 middlePoint;

    private bool isGrounded = true;
    private float leaveGroundT = 0f;

    public AnimationCurve shiftCurve;

    private float curBalanceX = 0f;
    private float lastBalanX = 0f;
    private float targetBalanceX = 0f;
    /// <summary>
    /// Clamp for the tilt input, so curBalanceX stays within ±0.8 road widths per second of
    /// sideways push.
    /// </summary>
    private float maxBalanceX = 0.8f;
    
    public Vector3 bounceStart;
    public float bounceTime;
    public Vector3 bounceDiretion;
    public float bounceSpeedY;
    private float limitBalanceX = 0f;
    /// <summary>
    /// Set to -1 when no jump is counting. Jump sets it to 0, and while it is non-negative
    /// UpdateLate stays in its airborne branch even if the controller reports grounded. With m_Gap
    /// 5 the value goes 0,1,2,3,4,5 and then back to -1, so that branch runs for six UpdateLate
    /// calls.
    /// </summary>
    public int m_NpcJumpStart = -1;
    public int m_Gap = 5;

    public override void Init()
    {
        base.Init();
        playerCtrl = GetComponent<CharacterControl>();
        Self = transform;
        groundLayer = LayerMask.NameToLayer("Ground");
        sqrRoadWidth = playerCtrl.roadWidth * playerCtrl.roadWidth;
    }

    public void Reset()
    {
        speedY = 0;
        // Clears vertical velocity and resamples the track under the current position, so the next
        // move does not follow a stale direction.
        groundTrackInfo = character.GetMoveDirection(Self.position);
    }

    public override void Move()
    {
        UpdateSpeed();
        UpdateSpeedMultiper(1f);
        UpdateFlyHeight();
        MoveForward();

        if(character.isCanShift)
            CheckTrack();
    }

    /// <summary>
    /// Branches in priority order: acceleration (unless bouncing), then bounce, then flying, then
    /// normal. Each lerp closes a share of the gap equal to deltaTime times the damp, so with damp
    /// 5 at 60 fps about 8% of the gap is closed per frame.
    /// </summary>
    private void UpdateSpeed()
    {
        if (isAcc && !character.isBounce)
        {
            character.acceleratorTime += Time.deltaTime;
            // When the boost runs out, the timer and flag reset, but this frame's lerp toward
            // MaxSpeed still runs.
            if (character.acceleratorTime > character.MaxAccTime)
            {
                character.acceleratorTime = 0;
                isAcc = false;
            }

            speed = Mathf.Lerp(speed, MaxSpeed, Time.deltaTime * AccSpeedDamp);
        }
        else if (character.isBounce)
        {
            speed = bounceSpeed;
        }
        else if (character.isFly)
        {
            speed = Mathf.Lerp(speed, character.flySpeed, Time.deltaTime * 5f);
        }
        else
        {
            // The speed effect flag is cleared once speed has settled to less than 1 above the
            // controller's current speed.
            if(showSpeedEffect && speed - playerCtrl.currentSpeed < 1f)
            {
                showSpeedEffect = false;
            }
            speed = Mathf.Lerp(speed, playerCtrl.currentSpeed, Time.deltaTime * DecSpeedDamp);
        }
    }
    
    public override void HandleSwipe(SwipeDir swipeDir)
    {
        if (playerCtrl.isBalanceShift)
            return;
    
        if (!canControl)
            return;

        if (!character.isCanControl)
            return;

        switch (swipeDir)
        {
            case SwipeDir.Up:
                Jump();
                break;
            case SwipeDir.Down:
                Roll();
                break;
            case SwipeDir.Left:
                TurnLeft();
                break;
            case SwipeDir.Right:
                TurnRight();
                break;
        }
    }

    public override Vector3 GetMoveDirect()
    {
        return groundTrackInfo.direct;
    }

    /// <summary>
    /// Has three movement modes. A bounce follows its ballistic arc. A shot flies straight at
    /// bounceTarget at bounceSpeed with no gravity. Otherwise the character follows the sampled
    /// ground track.
    /// </summary>
    public void MoveForward()
    {
        if (character.isBounce)
        {
            Bounce();
        }
        else
        {
            if (character.isShot)
            {
                moveDir = (bounceTarget - Self.position).normalized * bounceSpeed;
                characterController.Move(moveDir * Time.deltaTime);
            }
            else
            {
                groundTrackInfo = character.GetMoveDirection(Self.position);
                if(groundTrackInfo.direct != Vector3.zero)
                {
                    // groundMoveDirection keeps the last non-zero track direction, so a zero
                    // sample does not stop forward motion.
                    groundMoveDirection = groundTrackInfo.direct.normalized;
                }

                moveDir = groundMoveDirection * speed * speedMultiplier;
                Vector3 end = transform.TransformPoint(groundTrackInfo.end);
                Vector3 start = transform.TransformPoint(groundTrackInfo.start);

                // Vector3.Angle returns 0 to 180, so the empty branch is taken only when moveDir
                // lies within 40 degrees of straight up. Example: horizontal motion gives 90, and
                // 90-90 = 0 is outside the range, so speedY is added.
                float angle = Vector3.Angle(Vector3.up, moveDir);
                if (angle-90 < -50 && angle-90  >-170)
                {
                }
                else
                {
                    moveDir.y += speedY;
                }

                if(playerCtrl.isBalanceShift)
                {
                    // Recomputes middlePoint as the projection of the position onto the track line
                    // through start.
                    Vector3 dir = groundMoveDirection;
                    Vector3 p = Self.position;
                    Vector3 p1 = groundTrackInfo.start;
                    middlePoint = p1 + dir * Vector3.Dot(p - p1, dir);
                    // In balance mode shiftDir is a per-second vector (see CheckTrack), so it is
                    // scaled by deltaTime * 3 and applied only if the side ray finds no Ground
                    // wall. In the else branch shiftDir is already a per-frame step and is added
                    // unscaled.
                    characterController.Move(moveDir * Time.deltaTime + verticleDir);

                    if((curBalanceX < 0f && canBalanceLeft()) || (curBalanceX > 0f && canBalanceRight()))
                    {
                        characterController.Move(shiftDir * Time.deltaTime * 3);
                    }
                }
                else
                {
                    characterController.Move(moveDir * Time.deltaTime + shiftDir + verticleDir);
                }
            }
        }

        // Turns to face the horizontal bounce direction or the track direction. If neither
        // applies, targetRot keeps last frame's value and the character keeps turning toward it.
        if (character.isBounce)
        {
            targetRot = Quaternion.LookRotation(bounceDiretion);
        }
        else if (groundTrackInfo.direct != Vector3.zero)
        {
            targetRot = Quaternion.LookRotation(groundTrackInfo.direct);
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, Time.deltaTime * 3f);
    }

    private bool isForwardMove()
    {
        float yAngle = Vector3.Angle(transform.forward, Vector3.forward);

        if ((yAngle >= -45 && yAngle < 45) ||(yAngle >= 135 && yAngle < 225) || (yAngle >= -225 && yAngle < -135))
        {
            return true;
        }
        return false;
    }

    public override void UpdateLate()
    {
        // The airborne branch also runs during the jump window set by Jump.
        if ((!characterController.isGrounded && !character.isFly) || m_NpcJumpStart >=0)
        {
            leaveGroundT += Time.deltaTime;
            // The character only counts as airborne after one second off the ground, so OnGround
            // fires only after falls of at least that length. Each landing starts the count again.
            if (leaveGroundT >= 1)
            {
                isGrounded = false;
            }
            else
            {
                isGrounded = true;
            }

            if (!character.isBounce)
            {
                // Bounces integrate their own vertical speed in Bounce, so gravity is not applied
                // to speedY here while bouncing.
                speedY -= playerCtrl.gravity * Time.deltaTime;
            }
            if (m_NpcJumpStart >= 0 && m_NpcJumpStart < m_Gap)
            {
                m_NpcJumpStart++;
            }
            else
	            m_NpcJumpStart = -1;
        }
        else
        {
            // OnGround fires only if the fall had already been counted as airborne, and never
            // while flying.
            if (!isGrounded && !character.isFly)
            {
                isGrounded = true;
                playerCtrl.OnGround();
            }
            leaveGroundT = 0;

            if (character.isJump)
            {
                character.isJump = false;
            }

            if(character.isBounce)
            {
                EndBounce();
            }

            if (character.isShot)
            {
                character.isShot = false;
            }

            // Zeroing speedY on contact stops gravity from building up while running on the
            // ground.
            speedY = 0f;
        }

        base.UpdateLate();
    }

    /// <summary>
    /// Works out which lane the character landed in after a bounce. The horizontal offset from the
    /// track start is multiplied by sin of its angle to the track, giving the signed perpendicular
    /// distance. Dividing by half the road width and truncating gives the lane. Example: roadWidth
    /// 4, distance 2.5 gives 1.25, which truncates to lane 1. A distance of 1.5 gives 0.75, which
    /// truncates to 0. A distance of 5 gives 2, which is clamped to 1.
    /// </summary>
    private void EndBounce()
    {
        character.isBounce = false;
        character.isCanShift = true;
        groundTrackInfo = character.GetMoveDirection(Self.position);
        float z = Self.position.x - Self.InverseTransformPoint(groundTrackInfo.start).x;

        Vector3 direct = Self.position - groundTrackInfo.start;
        Vector3 groundDirection = new Vector3(groundTrackInfo.direct.x, 0f, groundTrackInfo.direct.z);

        direct.y = 0f;
        // The sign comes from the vertical component of the cross product, so it tells which side
        // of the track line the character is on.
        int sign = Vector3.Cross(direct, (groundTrackInfo.direct)).y > 0f ? -1 : 1;
        z = direct.magnitude * Mathf.Sin(Vector3.Angle(direct, groundDirection) * Mathf.PI / 180) * sign;
        int i = (int)(z / (PlayerControl.Instance.roadWidth * 0.5f));
        character.trackId = Mathf.Clamp(i,-1,1);
    }

    /// <summary>
    /// Editor context-menu action that logs a fixed world point in this transform's local space.
    /// </summary>
    [ContextMenu("Tset")]
    private void Test()
    {
        Debug.Log(transform.InverseTransformPoint(new Vector3(0f, 0f, 235f)));
    }

    /// <summary>
    /// Finds the lane target and computes this frame's sideways step toward it. The position is
    /// projected onto the track line to get middlePoint. That point is offset along Cross(up, dir)
    /// by trackId road widths to get shiftPoint. The horizontal gap to shiftPoint drives the step.
    /// Example: roadWidth 4 and a gap of 2 evaluate shiftCurve at 4/16 = 0.25.
    /// </summary>
    private void CheckTrack()
    {
        Vector3 groundDir = groundMoveDirection;
        Vector3 p = Self.position;
        Vector3 p1 = groundTrackInfo.start;

        middlePoint = p1 + groundDir * Vector3.Dot(p - p1, groundDir);
        shiftPoint = middlePoint + Vector3.Cross(Vector3.up,groundDir).normalized * character.trackId * playerCtrl.roadWidth;
        Vector3 deltaDir = new Vector3(shiftPoint.x - Self.position.x, 0, shiftPoint.z - Self.position.z);

        shiftDir = deltaDir.normalized * shiftSpeed * Time.deltaTime * shiftCurve.Evaluate(deltaDir.sqrMagnitude / sqrRoadWidth);
        // Clamping to the remaining gap stops the step from overshooting the lane centre.
        if(shiftDir.sqrMagnitude > deltaDir.sqrMagnitude)
        {
            shiftDir = deltaDir;
        }

        if(playerCtrl.isBalanceShift)
        {
            //得到倾斜角度
            targetBalanceX = Input.acceleration.x * 2;
            if(targetBalanceX == 0f)
                targetBalanceX = Input.GetAxis("Horizontal");
            targetBalanceX = Mathf.Min(targetBalanceX, maxBalanceX);
            targetBalanceX = Mathf.Max(targetBalanceX, -maxBalanceX);
            curBalanceX = Mathf.Lerp(curBalanceX, targetBalanceX, Time.deltaTime * 10f);
            //根据倾斜角度调整轨道位置

            shiftDir = transform.right * playerCtrl.roadWidth * curBalanceX;
        }
    }

    //return true 直接向左
    private bool canBalanceLeft()
    {
        RaycastHit hit;
        // Casts 1 unit to the left from 3 units up, against the Ground layer only. A hit means a
        // wall is beside the character, so balance movement to that side is blocked.
        if (Physics.Raycast(Self.position + transform.up * 3, -Self.right, out hit, 1.0f, 1 << groundLayer))
        {
            return false;
        }
        return true;
    }

    // return true 直接向右
    private bool canBalanceRight()
    {
        RaycastHit hit;
        if (Physics.Raycast(Self.position + transform.up * 3, Self.right, out hit, 1.0f, 1 << groundLayer))
        {
            return false;
        }
        return true;
    }

    private void UpdateFlyHeight()
    {
        if(character.isFly)
        {
            // Proportional pull toward the track start height plus flyHeight (scaled by up.y),
            // closing twice the gap per second. Example: 2 units low at 60 fps gives about 0.067
            // units this frame.
            verticleDir = transform.TransformDirection(new Vector3(0, (groundTrackInfo.start.y - transform.position.y + (transform.up * character.flyHeight).y) * Time.deltaTime * 2, 0));
        }
        else
        {
            verticleDir = Vector3.zero;
        }
    }

    public void Jump()
    {
        if (canJump())
        {
            moveDir.y += playerCtrl.verticalSpeed;
            // Upward velocity comes from speedY, which UpdateLate then reduces by gravity each
            // frame.
            speedY = playerCtrl.verticalSpeed;
            character.isJump = true;
            character.isRoll = false;

            playerCtrl.OnJump();
            m_NpcJumpStart = 0;
        }
    }

    private bool canJump()
    {
        // Rolling does not block a jump, and a jump cancels the roll.
        return !character.isJump && !character.isFly && !character.isBounce && !playerCtrl.isRowing
            && !character.isDriverTiger && !character.isRide && !character.isClimp;
    }

    private bool canRoll()
    {
        return !character.isRoll && !character.isFly && !character.isBounce && !playerCtrl.isRowing
            && !character.isDriverTiger && !character.isRide && !character.isClimp;
    }

    public void Roll()
    {
        if (canRoll())
        {
            moveDir.y -= playerCtrl.verticalSpeed * 2;  //要加到方向移动当中，否则角色会到地上，跑步的方位一直向下移动
            // Subtracting twice the jump speed pulls down even mid-jump. Example: with
            // verticalSpeed 10 and speedY 10, speedY becomes -10.
            speedY -= playerCtrl.verticalSpeed * 2;
            character.isRoll = true;
            character.rollTime = character.MaxRollTime;

            playerCtrl.OnRoll();
        }
    }

    public override void StartAcc(float accTime)
    {
        // The speed-up particle is shown only for the player, while the boost itself applies to
        // any character.
        if (playerCtrl.IsPlayer())
            PlayerControl.Instance.showSpeedupParticle(1);
        character.MaxAccTime = accTime;
        isAcc = true;
        showSpeedEffect = true;
    }

    public override void StopAcc()
    {
        isAcc = false;
        character.acceleratorTime = 0;
    }

    public void TurnLeft()
    {
        if (CanTurnLeft())
        {
            shiftTime = 0f;
            // instant is true when the character is already in the leftmost lane. In that case the
            // turn callback fires only outside special movement states, but ChangeTrack(-1) is
            // still called either way.
            bool instant = Mathf.FloorToInt(character.trackId) == -1;
            if (!instant)
            {
                playerCtrl.OnTurnLeft(instant);
            }
            else
            {
                if (!playerCtrl.isRowing && !character.isBounce && !character.isDriverTiger && !character.isRide
                    && !character.isClimp && !character.isFly)
                    playerCtrl.OnTurnLeft(instant);
            }
            character.ChangeTrack(-1);
        }
    }

    private bool CanTurnLeft()
    {
        RaycastHit hit;
        // Casts across one road width to the left from a point slightly ahead and 0.5 up. Any
        // Ground hit rejects the lane change.
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 0.5f, Self.TransformDirection(-Vector3.right), out hit, playerCtrl.roadWidth, 1 << groundLayer))
        {
            return false;
        }
        return true;
    }

    public void TurnRight()
    {
        if (CanTurnRight())
        {
            shiftTime = 0f;
            // Mirrors TurnLeft, with lane 1 as the rightmost lane.
            bool instant = Mathf.FloorToInt(character.trackId) == 1;
            if (!instant)
            {
                playerCtrl.OnTurnRight(instant);
            }
            else
            {
                if (!playerCtrl.isRowing && !character.isBounce && !character.isDriverTiger && !character.isRide
                    && !character.isClimp && !character.isFly)
                    playerCtrl.OnTurnRight(instant);
            }
            character.ChangeTrack(1);
        }
    }

    private bool CanTurnRight()
    {
        RaycastHit hit;
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 0.5f, Self.TransformDirection(Vector3.right), out hit,playerCtrl.roadWidth, 1 << groundLayer))
        {
            return false;
        }
        return true;
    }

    public override void BounceToPosition(Vector3 start, Vector3 target, float speed, float gravity)
    {
        // A call whose target is within 1 unit of the current bounceTarget is ignored, so repeated
        // triggers do not restart the arc.
        if ((target - bounceTarget).magnitude < 1f)
        {
            return;
        }

        // Teleports the character to the launch point and flattens the travel direction to the
        // horizontal plane. Bounce then plays out the arc every frame until UpdateLate sees ground
        // contact and calls EndBounce.
        playerCtrl.trans.position = start;
        bounceSpeedY = GetBounceSpeedY(start, target, speed, gravity);
        bounceSpeed = speed;
        bounceGravity = gravity;
        bounceTime = 0f;
        bounceStart = start;
        bounceTarget = target;
        bounceDiretion = target - start;
        bounceDiretion = new Vector3(bounceDiretion.x, 0f, bounceDiretion.z).normalized;
        character.isBounce = true;

        playerCtrl.OnBounceJump();
    }

    public void Bounce()
    {
        bounceSpeedY -= bounceGravity * Time.deltaTime;
        moveDir = bounceDiretion * bounceSpeed;
        moveDir.y += bounceSpeedY;
        // The lane-steering step is added to the arc only while shifting is allowed.
        characterController.Move(moveDir * Time.deltaTime + (character.isCanShift?shiftDir:Vector3.zero));
    }

    /// <summary>
    /// Solves S = Vy·t − g·t²/2 for Vy, where t is the horizontal distance divided by speed (the
    /// dot product with the flattened unit direction). Example: horizontal distance 20 at speed 10
    /// gives t = 2. With gravity 20 and no height change, Vy = 20, and at t = 2 the height is 40 −
    /// 40 = 0. A speed of 5 or less returns 0.
    /// </summary>
    private float GetBounceSpeedY(Vector3 start, Vector3 target, float speed, float gravity)
    {
        if (speed > 5)
        {
            Vector3 s = start;
            float t = Vector3.Dot(target - s, (new Vector3(target.x, 0, target.z) - new Vector3(s.x, 0, s.z)).normalized) / speed;

            float time = t;
            float t1 = time;
            float S = target.y - s.y;

            float Vy = gravity * t1 * 0.5f + S / t1;

            return Vy;
        }

        return 0;
    }

    /// <summary>
    /// The running state ignores critical-hit and double-tap input.
    /// </summary>
    public override void HandleCriticalHit()
    {
    }

    public override void HandleDoubleTap()
    {
    }
}
