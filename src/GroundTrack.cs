using UnityEngine;

/// <summary>
/// Data holders for a track segment and a serializable array of node Transforms.
/// </summary>
public class TrackInfo
{
    public Vector3 start;
    public Vector3 end;
    public Vector3 direct;
}
[System.Serializable]
public class GroundTrackNode 
{
    public Transform [] nodes;
}
