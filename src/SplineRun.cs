/*
 * Moves a character along a spline as a character state. Reset ties it to a SplineController. Each
 * Move advances a spline time, samples a point, offsets it sideways by the current track and
 * upward by a jump, fly or landing height, and moves the CharacterController there. Rotation
 * follows the spline's own orientation. Once the time passes the spline's duration, it keeps
 * dispatching a switch to the Running state.
 */
using UnityEngine;

public class SplineRun : CharacterState
{

    private CharacterControl playerCtrl;
    private Quaternion targetRot;
    private float y;
    private Vector3 moveDir;
    public SplineController splineCtrl;
    public float updateTime;
    public float rotSpeed = 10f;
    public Transform playerTransform;
    private Vector3 camMoveDirect;
    public Transform CUBE;
    private Vector3 splinePosition, preSplinePosition, moveDirect;
    /// <summary>
    /// Lateral position in tracks, eased toward character.trackId.
    /// </summary>
    private float shift = 0;
    public float height;
    private Vector3 shiftPoint;
    private float jumpTime = 0;
    private bool isInAir = false;
    private float curBalanceX = 0f;


    public override void Init()
    {
        base.Init();

        playerCtrl = GetComponent<CharacterControl>();
        character = playerCtrl.character;
        playerTransform = playerCtrl.transform;
    }

    public  void Reset(SplineController  splineCtrl)
    {
        Debug.Log("Reset SplineRun:" + splineCtrl);
        //20150710 检测是否在空中进入的滚动状态
        updateTime = 0.05f;
        isInAir = false;
        jumpTime = 0;
        shift = character.trackId;
        this.splineCtrl = splineCtrl;
        splineCtrl.Setup(true);
        character.isJump = false;
        // Height above the spline's first point; above 0.2 counts as entering the spline in the
        // air, and landing is reported once the eased height drops below 1.
        height = playerTransform.position.y - splineCtrl.getPointAtTime(0f).y;
        float moveSpeed = playerCtrl.currentSpeed;
        if (height > 0.2f)
        {
            isInAir = true;
        }
        Debug.Log("height:" + height + " jumpTime:" + jumpTime);

    }

    public override void Move()
    {

		UpdateSpeedMultiper(1f);
        MoveForward();
    }

	public override void StartAcc (float accTime = 0)
	{
	}

    public override void UpdateSpeedMultiper(float target = 1)//判断是否在飘
    {
        if (character.isFly)
        {
            // While flying, the multiplier makes spline time advance at flySpeed; for flySpeed 30
            // and speed 20 it is 1.5.
            CharacterState.speedMultiplier = character.flySpeed/base.GetComponent<CharacterControl>().currentSpeed;
        }
        else
        {
            CharacterState.speedMultiplier = target;
        }
    }

	
	
	public override void UpdateLate ()
	{

		base.UpdateLate ();
	}

    public override void HandleSwipe(SwipeDir swipeDir)
    {
        // Track changes are ignored while tilt steering is on. The turn callbacks get true when
        // already on an outer track, floor(trackId) -1 or 1.
        if (playerCtrl.isBalanceShift) return;
        switch (swipeDir)
        {
            case SwipeDir.Up:
                break;
            case SwipeDir.Down:
               break;
            case SwipeDir.Left:
                playerCtrl.OnTurnLeft(Mathf.FloorToInt(character.trackId) == -1);
                character.ChangeTrack(-1);
                break;
            case SwipeDir.Right:
                playerCtrl.OnTurnRight(Mathf.FloorToInt(character.trackId) == 1);
                character.ChangeTrack(1);
                break;
        }
    }



    public override Vector3 GetMoveDirect()
    {

        //移动方向修正
        if (updateTime > splineCtrl.Duration - 0.1f)
        {
            camMoveDirect = splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].forward;
        }
        else
        {
            camMoveDirect = splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].position - splinePosition;
        }
        return camMoveDirect;
    }

    private void MoveForward()
    {
        //执行Move
        updateTime += Time.deltaTime * CharacterState.speedMultiplier;
        if (character.isJump)
        {
            jumpTime += Time.deltaTime;
            // Ballistic height h = v·t − g·t²/2; with v 10 and g 20 it returns to 0 at t 1, which
            // reports landing.
            height = playerCtrl.verticalSpeed * jumpTime - 0.5f * playerCtrl.gravity * jumpTime * jumpTime;

            if (height <= 0f)
            {
                if (character.isJump) playerCtrl.OnGround();
            }
        }
        else if (character.isFly)
        {
            height = character.flyHeight;
        }
        else
        {
            //考虑到从低于路面的上坡处冲出来，所以这里需要用lerp
            height = Mathf.Lerp(height, 0, Time.deltaTime * 3);
            // Landing after an in-air entry is reported once, when the eased height drops below 1.
            if (isInAir && height < 1f)
            {
                isInAir = false;
                playerCtrl.OnGround();
            }
        }

        if (updateTime > splineCtrl.Duration)
        {
            // Past the end, the sample is pushed one unit along the last transform's forward.
            splinePosition = splineCtrl.getPointAtTime(updateTime) + splineCtrl.mTransforms[splineCtrl.mTransforms.Length - 1].forward;
        }
        else
        {
            splinePosition = splineCtrl.getPointAtTime(updateTime);
        }
        moveDirect = splinePosition - preSplinePosition;
        targetRot = Quaternion.LookRotation(moveDirect);

        moveDir = targetRot * Vector3.forward;
        shift = Mathf.Lerp(shift, character.trackId, Time.deltaTime * 6);

        if (playerCtrl.isBalanceShift)
        {
            // Tilt steering: when accelerometer x is exactly 0, the Horizontal axis is used; the
            // offset reaches 1.5 road widths per unit of eased input.
            float balanceX = Input.acceleration.x*2;
            if (balanceX == 0) balanceX = Input.GetAxis("Horizontal");
            curBalanceX = Mathf.Lerp(curBalanceX, balanceX,
                     Time.deltaTime * 10f);
            shiftPoint = splinePosition + playerTransform.right * playerCtrl.roadWidth * 1.5f * curBalanceX;
        }
        else
        {

            // With trackId 1 and roadWidth 2, the settled offset is 2 units to the right.
            shiftPoint = splinePosition + playerTransform.right * shift * playerCtrl.roadWidth;
        }
        // Moves by the gap between target and current position, plus the height.
        characterController.Move(shiftPoint - playerTransform.position + new Vector3(0, height, 0));

        //如果在地上
        if (characterController.isGrounded)
        {
            moveDir = Vector3.zero;
            //player是否是站立状态
            character.isJump = false;
            character.isBounce = false;
            character.isFly = false;
        }
        else if (!character.isFly)
        {
            y -= playerCtrl.gravity * Time.deltaTime;
        }

        // Facing comes from the spline's orientation, eased at rotSpeed.
        targetRot = splineCtrl.GetQuaternionAtTime(updateTime);
        Self.rotation = Quaternion.Lerp(Self.rotation, targetRot, rotSpeed * Time.deltaTime);

        if (updateTime > splineCtrl.Duration)
        {
            Debug.Log("dispatcherEvent Running");
            // Sent every frame past the end until the state changes.
            GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(
                CharacterStateType.Running,
                character.playerCtrl));
        }
        // Kept so the next frame can derive its direction.
        preSplinePosition = splinePosition;
    }

    private void CheckTrack()
    {
    }

    private void Jump()
    {
        // Resetting jumpTime restarts the height curve in MoveForward.
        if (!character.isJump)
        {
            Debug.Log("Jump start:" + y);
            y = playerCtrl.verticalSpeed;
            character.isJump = true;
            jumpTime = 0;
            playerCtrl.OnJump();
        }
    }

    private void Roll()
    {
        // Pushes y down by three times the jump speed, only when not rolling, flying or bouncing.
        if (!character.isRoll && !character.isFly && !character.isBounce)
        {
            Debug.Log("Character Roll");
            y -= playerCtrl.verticalSpeed * 3;
            playerCtrl.OnRoll();
        }
    }


    public override void HandleCriticalHit()
    {
    }

    public override void HandleDoubleTap()
    {
    }

}
