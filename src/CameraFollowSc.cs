using System.Collections;
using UnityEngine;

/// <summary>
/// Camera effects of the run camera: speed lines (speedEffect shown for a time) and a short
/// side-to-side shake (EnabledPingPong, turned off by itself after shakeTime). Sits on the
/// CameraFollow camera; self adds it there on first use.
/// </summary>
public class CameraFollowSc : MonoBehaviour
{
    private static CameraFollowSc _self;

    public static CameraFollowSc self
    {
        get
        {
            if (_self == null && CameraFollow.self != null)
            {
                _self = CameraFollow.self.GetComponent<CameraFollowSc>();
                if (_self == null)
                    _self = CameraFollow.self.gameObject.AddComponent<CameraFollowSc>();
            }
            return _self;
        }
    }

    public GameObject speedEffect;
    public bool EnabledPingPong;
    public float shakeTime = 0.5f;
    public float shakeWidth = 0.3f;

    private float speedEffectTime;
    private float shakeElapsed;

    void Awake()
    {
        _self = this;
    }

    public void StartSpeedEffect(float duration)
    {
        speedEffectTime = Mathf.Max(speedEffectTime, duration);
        if (speedEffect != null)
            speedEffect.SetActive(true);
    }

    /// <summary>An enemy closing in: the camera shakes twice.</summary>
    IEnumerator EnemyClose()
    {
        EnabledPingPong = true;
        yield return new WaitForSeconds(shakeTime);
        EnabledPingPong = true;
    }

    void LateUpdate()
    {
        if (speedEffectTime > 0f)
        {
            speedEffectTime -= Time.deltaTime;
            if (speedEffectTime <= 0f && speedEffect != null)
                speedEffect.SetActive(false);
        }
        if (EnabledPingPong)
        {
            shakeElapsed += Time.deltaTime;
            transform.position += transform.right * (Mathf.PingPong(shakeElapsed * 8f, 2f * shakeWidth) - shakeWidth);
            if (shakeElapsed >= shakeTime)
            {
                EnabledPingPong = false;
                shakeElapsed = 0f;
            }
        }
    }
}
