/*
 * Shakes the camera by writing a random, smoothed offset into the CameraFollow on the same object.
 * The shake methods only store intensity and length and restart the timer. Update then scales the
 * intensity by shakeAmplitudeCurve over the elapsed fraction, stops once the length is exceeded,
 * and from the next frame writes a zero offset. Starting a shake mid-shake replaces the old one.
 */
using UnityEngine;

public class CameraShakeEffects : MonoBehaviour {

    #region Attributes
    private CameraFollow cam;

    public AnimationCurve shakeAmplitudeCurve;

    public AnimationCurve distanceAmplitudeCurve;

    private float timeCounter = 0f;
    private float shakeLength = 0f;
    private float shakeIntensity = 0f;
    		 
    public int interpolationFrames = 1;
    private Vector3 target;
    private Vector3 tVel;
    const int HQ_MAX_SMOOTHNESS_FRAMES = 2;
    const int LQ_MAX_SMOOTHNESS_FRAMES = 1;
    private bool shaking = false;
    #endregion  //变量

    #region Functions
    void Start()
    {
        cam = gameObject.GetComponent<CameraFollow>();
    }

    public void HeavyCameraShake(float length)
    {
        // The source is the world origin with maxDistance 200, so strength depends on the camera's
        // distance from the origin through distanceAmplitudeCurve.
        ShakeCameraByDistance(Vector3.zero, 200f, 1f, length);
    }

    public void MediumCameraShake(float length)
    {
        ShakeCamera(0.75f, length, true);
    }

    public void LightCameraShake(float length)
    {
        ShakeCamera(0.2f, length, true);
    }

    public void ShakeCamera(float intensity, float length, bool vibrate = true)
    {
        shaking = true;
        shakeIntensity = intensity;
        shakeLength = length;
        timeCounter = 0.0f;
    }

    public void ShakeCameraByDistance(Vector3 source, float maxDistance, float intensity, float length)
    {
        // For example, 100 units from the source with maxDistance 200 evaluates the curve at 0.5;
        // anything beyond 200 evaluates it at 1.
        float normalizedDistance = Mathf.Clamp01((transform.position - source).magnitude / maxDistance);
        ShakeCamera(intensity * distanceAmplitudeCurve.Evaluate(normalizedDistance), length);
    }

    void Update()
    {
        if (shaking)
        {
            timeCounter += Time.deltaTime;
            // The curve is sampled at elapsed time over length, which runs from 0 to 1 across the
            // shake.
            float intensity = shakeIntensity * shakeAmplitudeCurve.Evaluate(timeCounter / shakeLength);
            
			float interpolationPeriod = Time.deltaTime *2;

            // Each frame a new random point on a sphere of radius intensity becomes the target,
            // and SmoothDamp eases toward it over about two frames' time to soften the jitter.
            target = Vector3.SmoothDamp(target, Random.onUnitSphere * intensity,ref tVel, interpolationPeriod);
			
            if (timeCounter > shakeLength) 
			{ 
				shaking = false;	
			}
            cam.shakeOffset = target;
        }
        else
            cam.shakeOffset = Vector3.zero;
    }
    #endregion  //函数
}
