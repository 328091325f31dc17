using UnityEngine;

/// <summary>Settings of the melon-cutting mini-game: when the blade is thrown, its arc, the slow-motion
/// window, how many cuts it takes and the coins each cut drops.</summary>
[System.Serializable]
public class CuterProperty
{
    public float throwDistance = 30f;
    public float throwHeight = 17f;
    public float slowStartDistance = 10f;
    public float slowEndDistance = 2f;
    public int cutCount = 3;
    public int dropCoinPerCut = 5;
    public AudioClip cutSound;
}
