using UnityEngine;

/// <summary>Per-obstacle data for its TriggerResult: speed-up time (加速), bounce arc (弹跳),
/// knock-away flight (碰撞击飞) and the object spawned in its place (生成物体).</summary>
[System.Serializable]
public class TriggerResultData
{
    public float accTime = 0.7f;
    public Transform bounceStart;
    public Transform bounceTarget;
    public float flySpeed = 15f;
    public float upSpeed = 15f;
    public float gravity = 15f;
    public GameObject newPrefab;
    public ObstacleAnimClip triggerAnimClip = new ObstacleAnimClip();
}

/// <summary>An obstacle animation: the clip (cleared after its name is kept) and its play speed.</summary>
[System.Serializable]
public class ObstacleAnimClip
{
    public AnimationClip clip;
    public string name = "";
    public float speed = 1f;
}
