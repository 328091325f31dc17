using UnityEngine;

/// <summary>原地漂浮: the obstacle bobs up and down around the place it started.</summary>
[System.Serializable]
public class WaveObstacleAttribute
{
    public float height = 0.5f;
    public float speed = 2f;

    private Transform self;
    private Vector3 startPos;
    private float time;

    public void Init(Transform tr)
    {
        self = tr;
        startPos = tr.localPosition;
        time = 0f;
    }

    public void Update()
    {
        time += Time.deltaTime * speed;
        self.localPosition = startPos + Vector3.up * (Mathf.Sin(time) * height);
    }
}
