using UnityEngine;

/// <summary>Moves the visible part (child) of an obstacle between its start and PointB (local offset) and back.</summary>
public class MoveObstaclesCtrl : MonoBehaviour
{
    public Transform child;
    public Vector3 PointB = new Vector3(0, 0, -2);
    public float Speed = 3f;

    private bool toB = true;

    void Update()
    {
        if (child == null)
            return;
        Vector3 target = toB ? transform.position + transform.rotation * PointB : transform.position;
        child.position = Vector3.MoveTowards(child.position, target, Speed * Time.deltaTime);
        if (Vector3.Distance(child.position, target) < 0.01f)
            toB = !toB;
    }
}
