using UnityEngine;

/// <summary>Camera smoothing helpers over the frame time.</summary>
public class MathUtils
{
    /// <summary>Critically damped move of current toward target, reaching it in about smoothTime.</summary>
    public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
    {
        return Mathf.SmoothDamp(current, target, ref velocity, smoothTime);
    }

    /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        return Quaternion.RotateTowards(from, to, maxDegreesDelta);
    }
}
