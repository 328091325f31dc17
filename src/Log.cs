using UnityEngine;

/// <summary>Short logging helpers.</summary>
public class Log
{
    public static void e(string msg)
    {
        Debug.LogError(msg);
    }
}
