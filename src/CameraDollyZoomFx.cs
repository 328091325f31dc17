using UnityEngine;

/// <summary>
/// Dolly zoom: while the follow distance (DzDistance) moves from the start to the target distance,
/// the field of view changes so that the player keeps its size on screen. StopFx eases back to the
/// start distance (FxStopping), then the original field of view returns.
/// </summary>
public class CameraDollyZoomFx : MonoBehaviour
{
    public bool FxActive;
    public bool FxStopping;
    public float DzDistance;

    private float startDistance;
    private float targetDistance;
    private float smoothTime;
    private float velocity;
    private float baseFov;
    private float frustumWidth;
    private Camera cam;

    public void StartFx(float startDistance, float targetDistance, float smoothTime)
    {
        cam = GetComponent<Camera>();
        if (!FxStopping && cam != null)
            baseFov = cam.fieldOfView;
        this.startDistance = startDistance;
        this.targetDistance = targetDistance;
        this.smoothTime = smoothTime;
        if (!FxStopping)
            DzDistance = startDistance;
        // Width of the view at the start distance, kept constant while the distance changes.
        frustumWidth = 2f * Mathf.Abs(startDistance) * (float)System.Math.Tan(baseFov * 0.5f * System.Math.PI / 180.0);
        FxActive = true;
        FxStopping = false;
    }

    public void StopFx()
    {
        if (FxActive)
        {
            FxActive = false;
            FxStopping = true;
        }
    }

    public void ResetFx()
    {
        if ((FxActive || FxStopping) && cam != null)
            cam.fieldOfView = baseFov;
        FxActive = FxStopping = false;
        velocity = 0f;
        DzDistance = startDistance;
    }

    void Update()
    {
        if (!FxActive && !FxStopping)
            return;
        float target = FxActive ? targetDistance : startDistance;
        DzDistance = MathUtils.SmoothDamp(DzDistance, target, ref velocity, smoothTime);
        if (cam != null && DzDistance != 0f)
            cam.fieldOfView = (float)(2.0 * System.Math.Atan(frustumWidth * 0.5f / Mathf.Abs(DzDistance)) * 180.0 / System.Math.PI);
        if (FxStopping && Mathf.Abs(DzDistance - startDistance) < 0.01f)
            ResetFx();
    }
}
