using UnityEngine;

/// <summary>Speed and wrap mode set in the Inspector for one animation clip.</summary>
[System.Serializable]
public class animValue
{
    public float speed = 1;
    public WrapMode wrapMode;
}
