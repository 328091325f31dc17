/*
 * Places the camera behind the player each time UpdateCameraPosition is called, but only while the
 * game is Running and Enable is set. Each call sets the speed multiplier (4 while flying), moves
 * FollowDelta toward targetFollowDelta or the dolly zoom distance, and starts or stops the zoom.
 * It then rebuilds the pose only if the player moved since the last call. That rebuild turns the
 * flattened move direction by an eased shift angle, rate-limits it against the previous heading,
 * and places the camera at FollowDelta in that frame. UpdateCameraSmooth then caps the movement,
 * damps Y, rotates the camera, and writes device tilt, pitch and lane offset to this object's
 * local transform. Initialize must run first, and Reset then seats the camera at the start.
 */
using UnityEngine;
using System;


[RequireComponent(typeof(CameraDollyZoomFx))]
public class CameraFollowPlayer : MonoBehaviour
{
    #region Defined Constants
    private const float CLIPPING_FAR_DISTANCE = 140.0f;
    private const float MIN_WALL_DISTANCE = 2.0f;
    private const float DEATHCAM_MIN_VERTICAL_DISTANCE = 3.0f;
    private const float DEATHCAM_MAX_VERTICAL_DISTANCE = 15.0f;
    private const float MIN_WALL_SMOOTHING_END_DISTANCE = 4.3f;
    private const float MIN_WALL_SMOOTHING_START_DISTANCE = 9.3f;
    private const float MIN_CEILING_SMOOTHING_END_DISTANCE = 4.3f;
    private const float MIN_CEILING_SMOOTHING_START_DISTANCE = 9.3f;
    private const float MAX_CAMERA_FLOOR_ROTATION_ANGLE = 30.0f;
    private const float VERSUS_START_CAMERA_PANNING_HORIZONTAL_OFFSET = 1.0f;
    #endregion

    #region Public Members
    /// <summary>
    /// Camera Y is damped with this time and then held within newY-2 to newY+1 of its goal.
    /// </summary>
    public float CAMERA_SMOOTH_VELOCITY_Y_TIME = 0.3f;
    public float CAMERA_SMOOTH_MIN_DELTA_Y = -2.0f;
    public float CAMERA_SMOOTH_MAX_DELTA_Y = 1.0f;
    /// <summary>
    /// The live offset in the camera heading frame: x is right, y is up and z is forward, so
    /// negative z means behind the player.
    /// </summary>
    public Vector3 FollowDelta = new Vector3(0, 3.0f, -8.4f);
    public Vector3 FollowDeltaSprinting = new Vector3(1.5f, 2.5f, -5.0f);
    public float FollowDeltaChangeSpeed = 3.0f;
    /// <summary>
    /// Set from the attribute event. An event whose delta is zero falls back to defaultFollowDelta.
    /// </summary>
    public Vector3 targetFollowDelta;
    public Vector3 defaultFollowDelta;

    public float StompCameraRotation = MAX_CAMERA_FLOOR_ROTATION_ANGLE;

    public float WarpAcceleratorDollyZoomDistanceMultiplier = 0.35f;
    public float WarpAcceleratorDollyZoomSmoothTime = .5f;
    public float SprintDollyZoomDistanceMultiplier = .9f;
    public float SprintDollyZoomSmoothTime = 0.2f;

    public AnimationCurve parabolicRespawnCurve;
    public float MaxCameraRotationSpeed = 90.0f;
    public float MaxCameraMovementSpeed = 200.0f;
    public float StrafeFloorCameraSmoothingDistance = 50.0f;

    public float speedMultiplier = 1.0f;
    Vector3 deathCamVerticalMovement = Vector3.zero;

    [HideInInspector]
    public Vector3 shakeOffset;

    public bool Enable = true;
    public Material skyboxHighQuality;
    public Material skyboxLowQuality;
    /// <summary>
    /// OnHitGround sets targetLocalRotX to this value, giving a brief pitch dip of -1 degree by
    /// default that eases back to 0.
    /// </summary>
    public float MaxLocalRotX = -1;
    #endregion

    #region Private Members
    private CharacterControl player;
    private Camera cam;
    public Transform camTransform;
    private CameraDollyZoomFx dollyZoomFx;
    private Quaternion lastChunkBelowRotation;
    private float tilting = 0.0f;
    private float tiltVel = 0.0f;
    private Vector3 playerPosition;
    private Vector3 lastPlayerPosition;
    private Vector3 smoothTargetPosition;
    private Vector3 smoothPositionVelocity;
    private Quaternion previousRotationNoTilting;
    private static CameraFollowPlayer instance;
    #endregion
    #region Privates
    float cameraSmoothVelocityY;
    float newX, newZ;
    public float shiftSpeed;
    float localPosX;
    float localRotX;
    public float targetLocalRotX;
    float cameraTangentDistance;
    bool lastInterpolatedRotationFromForwardValid;
    Quaternion lastInterpolatedRotationFromForward;
    Vector3 moveFward;
    Vector3 moveDirect;
    Vector3 moveDirectRight;
    public float lookHeight = 0;
    public float curShiftAngle;
    public float shiftAngle = 0;
    bool followingFallingFred;
    Quaternion lastFollowingFallingFredRotation;
    #endregion
    #region Initialization, Reset
    /// <summary>
    /// Perform once when starting a new scene. Should occur before any "Reconfigure()" type method.
    /// </summary>
    public void Initialize()
    {
        cam = camera;
        // player must be set before Reset or UpdateCameraPosition; both dereference it.
        player = PlayerControl.Instance;
        lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
        dollyZoomFx = GetComponent<CameraDollyZoomFx>();
        previousRotationNoTilting = camTransform.rotation;
        instance = this;
        GameEventDispatcher.addListener("CHANGE_CAMERA_ATTRI_EVT", OnCameraAttriChange);
    }
    public void OnCameraAttriChange(object obj, GameEvent evt)
    {
        shiftAngle = (evt as ChangeCameraAttriEvent).shiftAngle;
        if ((evt as ChangeCameraAttriEvent).delta == Vector3.zero)
            targetFollowDelta = defaultFollowDelta;
        else
            targetFollowDelta = (evt as ChangeCameraAttriEvent).delta;
    }
    public static CameraFollowPlayer Instance { get { return instance; } }
    #endregion

    // Update camera position and facing
    public void UpdateCameraPosition()
    {
            // While skipped, lastPlayerPosition is not refreshed either, so the first call after
            // resuming counts any move made during the pause.
            if (Master.GameState != GameState.Running || !Enable)
                return;
        playerPosition = player.trans.position;
        UpdateSpeedMultiplier();
        UpdateFollowDelta();
        UpdateDollyZoom();

        // A player standing still leaves the pose untouched, but FollowDelta and the dolly zoom
        // still advance.
        if (lastPlayerPosition != playerPosition)
            UpdateFollowPlayer();

        lastPlayerPosition = playerPosition;
    }

    private void UpdateCameraSmooth(Vector3 newPosition, Quaternion newRotation, float extraRotationMultiplier = 1.0f)
    {
        Vector3 currentPos = camTransform.position;
        float oldY = currentPos.y;
        Quaternion currentRot = camTransform.rotation;

        // The step is capped at 200 × speedMultiplier × deltaTime. At 0.02 s that is 4 units per
        // frame, or 16 when flying.
        newPosition = Vector3.MoveTowards(currentPos, newPosition, MaxCameraMovementSpeed * speedMultiplier * Time.deltaTime);

        Vector2 newXZ = new Vector2(newPosition.x, newPosition.z);
        float newY = newPosition.y;
        // For example, a goal Y of 10 keeps the damped result within 8 to 11.
        newY = Mathf.Clamp(MathUtils.SmoothDamp(oldY, newY, ref cameraSmoothVelocityY, CAMERA_SMOOTH_VELOCITY_Y_TIME), 
                            newY + CAMERA_SMOOTH_MIN_DELTA_Y, 
                            newY + CAMERA_SMOOTH_MAX_DELTA_Y);

        camTransform.position = new Vector3(newXZ.x, newY, newXZ.y);
        camTransform.rotation = MathUtils.RotateTowards(currentRot, newRotation, MaxCameraRotationSpeed * speedMultiplier * Time.deltaTime * extraRotationMultiplier);
        previousRotationNoTilting = camTransform.rotation;

        // Device acceleration on x, smoothed over 0.2 s, becomes a roll of -tilting × 15 degrees.
        // A steady 0.5 settles at -7.5 degrees.
        float pitch = Input.acceleration.x;
        tilting = MathUtils.SmoothDamp(tilting, pitch, ref tiltVel, 0.2f);
        // Once a nonzero target is within 0.1, the target resets to 0. The camera dips toward the
        // target at rate 10 and returns at rate 5.
        if (targetLocalRotX != 0 && Mathf.Abs(targetLocalRotX - localRotX) < 0.1f)
        {
            targetLocalRotX = 0;
        }
        if(targetLocalRotX==0)
        localRotX = Mathf.Lerp(localRotX, targetLocalRotX, Time.deltaTime * 5);
        else
        localRotX = Mathf.Lerp(localRotX, targetLocalRotX, Time.deltaTime * 10);
        transform.localRotation = Quaternion.Euler(lookHeight + localRotX, 0, -tilting * DEATHCAM_MAX_VERTICAL_DISTANCE);
    }

    private void UpdateFollowDelta()
    {
        Vector3 delta;
        delta.x = targetFollowDelta.x;
        delta.y = targetFollowDelta.y;
        // While the zoom runs or winds down, its DzDistance replaces the z goal. FollowDelta still
        // moves toward it at only 3 units per second.
        if (dollyZoomFx.FxActive || dollyZoomFx.FxStopping)
            delta.z = dollyZoomFx.DzDistance;
        else
            delta.z = targetFollowDelta.z;
        FollowDelta = Vector3.MoveTowards(FollowDelta, delta, Time.deltaTime * FollowDeltaChangeSpeed);
    }

    private void UpdateSpeedMultiplier()
    {
        if (player.character.isFly)
            speedMultiplier = 4;
        else
            speedMultiplier = 1;
    }

    private void UpdatePlayerDying()
    {

    }

    // Moves the camera smoothly based on player movement and lane shifting
    private void UpdateFollowPlayer()
    {
        Vector3 newPos = playerPosition;
        Quaternion newRot = camTransform.rotation;

        Vector3 fwd = GetInterpolatedForwardFromPath(ref newRot);
        CheckCameraCollisionAgainstTrack(ref newPos, ref newRot, fwd);

        newPos += shakeOffset;

        lastChunkBelowRotation = newRot;

        smoothTargetPosition = player.trans.position;
        UpdateCameraSmooth(newPos, newRot);
        // Shifts sideways against the lane. trackId 1 with roadWidth 3 gives a goal of -1.2, eased
        // at shiftSpeed.
        localPosX = Mathf.Lerp(localPosX, player.character.trackId * player.roadWidth * -0.4f, Time.deltaTime * shiftSpeed);
        transform.localPosition = new Vector3(localPosX, 0, 0);
    }
    public void OnHitGround()
    {
        targetLocalRotX = MaxLocalRotX;
    }
    /// <summary>
    /// Determines the camera rotation from the player's movement direction, the shift angle
    /// and the previous rotation.
    /// </summary>
    private Vector3 GetInterpolatedForwardFromPath(ref Quaternion newRot)
    {
        moveDirect = player.GetMoveDirect();
        moveDirect.Normalize();
        // Flattening drops any vertical part, so the heading stays level on slopes.
        moveFward = Vector3.Lerp(moveFward, moveDirect, Time.deltaTime * 5);
        Vector3 dirc = moveDirect;
        dirc.y = 0;
        dirc.Normalize();
        newRot = Quaternion.LookRotation(dirc, Vector3.up);
        // The shift angle eases at rate 5 and is applied as extra yaw on top of the move heading.
        curShiftAngle = Mathf.Lerp(curShiftAngle, shiftAngle, Time.deltaTime * 5);
        newRot = newRot * Quaternion.Euler(0, curShiftAngle, 0);
        // After Reset the flag is false, so the first heading is taken as is rather than
        // rate-limited.
        if (lastInterpolatedRotationFromForwardValid)
        {
            if (!float.IsNaN(lastInterpolatedRotationFromForward.x))
            {
                newRot = MathUtils.RotateTowards(lastInterpolatedRotationFromForward, newRot,
                                                         Time.deltaTime * MaxCameraRotationSpeed * speedMultiplier);
                dirc = newRot * Vector3.forward;
            }
            else
            {
                // A NaN previous value is skipped, and the raw heading is used and stored in its
                // place.
                Debug.LogWarning("CameraFollowPlayer.GetInterpolatedForwardFromPath(): The value of 'lastInterpolatedRotationFromForward' is NaN, resetting");
            }
        }
        lastInterpolatedRotationFromForward = newRot;
        lastInterpolatedRotationFromForwardValid = true;
        return dirc;
    }


    private void CheckCameraCollisionAgainstTrack(ref Vector3 newPos, ref Quaternion newRot, Vector3 fwd)
    {
        // The offset turns with the heading. Facing world +Z with FollowDelta (0,3,-8.4), the
        // camera sits 3 above and 8.4 behind.
        newPos = newPos + (newRot) * FollowDelta;
    }

    private void UpdateDollyZoom()
    {
        if (!dollyZoomFx.FxActive)
        {
            if (player.character.acceleratorTime > 0 || player.character.warpTime > WarpAcceleratorDollyZoomSmoothTime)
            {
                // With a targetFollowDelta.z of -8.4, the zoom goes from -8.4 to -2.94 over 0.5
                // seconds.
                dollyZoomFx.StartFx(targetFollowDelta.z, targetFollowDelta.z * WarpAcceleratorDollyZoomDistanceMultiplier, WarpAcceleratorDollyZoomSmoothTime);
            }
        }

        if (dollyZoomFx.FxActive)
        {
            if (player.character.acceleratorTime == 0)
            {
                dollyZoomFx.StopFx();
            }
        }
    }

    // Position camera on the player's starting position on level initialization
    public void Reset()
    {
        lastChunkBelowRotation = Quaternion.LookRotation(Vector3.forward, Vector3.up);
        // FollowDelta is added in world axes here, not rotated, and the camera faces the player's
        // forward.
        camTransform.position = player.trans.position + FollowDelta;
        camTransform.rotation = Quaternion.LookRotation(player.transform.forward);
        previousRotationNoTilting = camTransform.rotation;
        // Clearing this and the dolly zoom keeps the next call from easing out of stale state.
        lastInterpolatedRotationFromForwardValid = false;
        lastPlayerPosition = player.trans.position;
        deathCamVerticalMovement = Vector3.zero;
        dollyZoomFx.ResetFx();
    }

    private void OnDrawGizmos()
    {
    }
}
