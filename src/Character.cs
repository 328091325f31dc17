/*
 * Holds a runner's state flags and timers and handles lane changes and boat-guided movement.
 * ChangeTrack shifts trackId within -1..1 and records the swipe direction that CheckTrack later
 * turns into a left, middle or right stand position. MoveToPoint steers the CharacterController
 * each frame toward the rowing boat control's target, offset sideways by trackId lanes. Speed,
 * gravity and road width all come from the linked CharacterControl in playerCtrl, which must be
 * assigned before these methods run.
 */
using UnityEngine;

public class Character : MonoBehaviour {

    #region Attributes
    public CharacterControl playerCtrl;
    #endregion

    [HideInInspector]
    public CharacterController characterController;

    public SkillControl skillCtrl;

    Position positionStand;

    SwipeDir directInput;

	public bool isCanShift=true;
    [HideInInspector]
	public float y = 0;

    public Healthy healthy;

    public bool isCanControl = true;

    #region State
    public int trackId = 0;


    public bool isInvicinble;

    public bool isGrowUp;

    public bool isRideShark;

    public bool isShield=false;
    public bool isMagnet = false;

    public bool isRide;

	public bool isClimp;

	public bool isSpeedUp;

    public bool isJump;

	public bool isRoll;

    public bool isFly;

	public bool isBounce;

    public bool isShot;
    public bool isSnowing = false;

    public bool isDriverTiger = false;

    //状态值
    public float rollTime=0;
    public float MaxRollTime = 1f;
    public float MaxAccTime = 0.6f;

    public float acceleratorTime=0;

    public float warpTime=0;

    [HideInInspector]
    public float flyHeight;
    [HideInInspector]
    public float flySpeedMultiplier;
    [HideInInspector]
    public float flySpeed;
    public float changeTrackTime = 0.5f;


    #endregion


    #region Functions

    public void Start()
    {
        characterController = GetComponent<CharacterController>();
        skillCtrl = GetComponent<SkillControl>();
        
    }
    private Vector3 shiftDistance = new Vector3();

    private Vector3 targetPosition = new Vector3();
    Vector3 moveDir = new Vector3();

    private void JumpSeccond()
    {
        // Adds 1.15 times the controller's vertical speed to the pending move direction.
        moveDir.y += playerCtrl.verticalSpeed * 1.15f;
    }

    public void ChangeTrack(int track)
    {

        // track is a relative step and the sum is clamped, so trackId 1 plus 1 stays 1. Only steps
        // of exactly -1 or 1 set directInput.
        trackId += track;
        if (trackId < -1)
            trackId = -1;
        else if (trackId > 1)
            trackId = 1;
        if (track == -1)
        {
            directInput = SwipeDir.Left;
        }
        else if (track == 1)
        {
            directInput = SwipeDir.Right;
        }
    }

    public void MoveToPoint()
    {
        Vector3 lastPoint = GameControl.instance.rowingBoatControl.getTargetPosition();
        // Returning when already at the target also avoids normalizing a zero-length direction
        // below.
        if (lastPoint == transform.position) return;
        
        Vector3 dir = lastPoint - transform.position;

        // A look-ahead point is placed changeTrackTime seconds of travel along the direction to
        // the target; at speed 20 and 0.5 seconds that is 10 units ahead.
        Vector3 shiftDir = dir.normalized * playerCtrl.currentSpeed * changeTrackTime;
        Vector3 linePos = transform.position + dir.normalized * playerCtrl.currentSpeed * changeTrackTime;
        // Rotating the heading 90 degrees about up gives its right-hand side, so the look-ahead
        // point moves trackId times roadWidth to the right. With trackId -1 and width 3 it moves 3
        // units to the left.
        Vector3 point = linePos + (Quaternion.AngleAxis(90, Vector3.up) * shiftDir).normalized * (float)trackId * playerCtrl.roadWidth;
        // The step actually applied is one frame's travel toward that shifted point, so the runner
        // drifts into its lane while advancing.
        Vector3 next = (point - transform.position).normalized * playerCtrl.currentSpeed * Time.deltaTime;
        moveDir = dir.normalized * playerCtrl.currentSpeed * Time.deltaTime;

        if (characterController.isGrounded)
        {
            // y builds up downward speed while airborne and is reset to 0 on landing only after it
            // has fallen below -5.
            if (y < -5)
            {
                y = 0;
            }
        }
        else
        {
            y -= playerCtrl.gravity * Time.deltaTime;
        }
        characterController.Move(next);
    }

    /// <summary>
    /// 根据传入的位置获取移动的方向
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public TrackInfo GetMoveDirection(Vector3 position)
    {
        // Delegates to GroundManager, passing this runner's controller and its changeCurGround
        // flag.
        return GroundManager.instance.GetMoveDirection(position, playerCtrl.changeCurGround, playerCtrl);
    }

    /// <summary>
    /// 根据当前坐标获取当前所在的轨道
    /// </summary>
    /// <returns></returns>
    public int GetCurrrentTrackIdByPos()
    {
        return 0;
    }

    void CheckTrack()
    {
        // positionStand moves one lane toward directInput and never goes past Left or Right.
        // directInput is cleared at the end so each recorded swipe is applied once.
        if (positionStand == Position.Middle)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Right;
            }
            else if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                   
                }
                positionStand = Position.Left;
            }
        }
        else if (positionStand == Position.Left)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Middle;
            }
        }
        else if (positionStand == Position.Right)
        {
            if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Middle;
            }
        }

        if (directInput == SwipeDir.Down)
        {
        }

        directInput = SwipeDir.None;
    }
#endregion  //动作方法
	
	

}
