using UnityEngine;

/// <summary>Camera smoothing helpers over the frame time.</summary>
public class MathUtils
{
    /// <summary>Critically damped move of current toward target, reaching it in about smoothTime.</summary>
    public static float SmoothDamp(float current, float target, ref float velocity, float smoothTime)
    {
        smoothTime = Mathf.Max(0.0001f, smoothTime);
        float omega = 2f / smoothTime;
        float x = omega * Time.deltaTime;
        float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
        float change = current - target;
        float temp = (velocity + omega * change) * Time.deltaTime;
        velocity = (velocity - omega * temp) * exp;
        float result = target + (change + temp) * exp;
        // No overshoot past the target.
        if ((target - current > 0f) == (result > target))
        {
            result = target;
            velocity = 0f;
        }
        return result;
    }

    /// <summary>Turns from toward to by at most maxDegreesDelta degrees.</summary>
    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
    {
        return Quaternion.RotateTowards(from, to, maxDegreesDelta);
    }
}
