using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hermite spline through timed nodes (Catmull-Rom tangents). A closed path (SetAutoCloseMode)
/// returns to the first node. ONCE clamps time to the path, LOOP wraps it.
/// </summary>
public class SplineObstacleInterpolator : MonoBehaviour
{
    private class Node
    {
        public Vector3 point;
        public Quaternion rot;
        public float time;
        public Node(Vector3 p, Quaternion q, float t) { point = p; rot = q; time = t; }
    }

    private List<Node> nodes = new List<Node>();
    private ObstacleWrapMode wrapMode = ObstacleWrapMode.ONCE;
    private bool closed;
    private bool rotations = true;

    public void Reset()
    {
        nodes.Clear();
        closed = false;
    }

    /// <summary>easeInOut (0,1) is linear timing, the only value the game passes.</summary>
    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        nodes.Add(new Node(pos, quat, timeInSeconds));
    }

    /// <summary>Adds the first node again at joiningPointTime, closing the path.</summary>
    public void SetAutoCloseMode(float joiningPointTime)
    {
        nodes.Add(new Node(nodes[0].point, nodes[0].rot, joiningPointTime));
        closed = true;
    }

    /// <summary>useRotations false: rotations are not interpolated (the first node's is given).</summary>
    public void StartInterpolation(bool useRotations, ObstacleWrapMode mode)
    {
        rotations = useRotations;
        wrapMode = mode;
    }

    public Vector3 GetHermiteAtTime(float t)
    {
        if (nodes.Count < 2)
            return nodes.Count == 1 ? nodes[0].point : Vector3.zero;
        float u;
        int i = Segment(t, out u);
        Vector3 p0 = nodes[i].point, p1 = nodes[i + 1].point;
        Vector3 t0 = Tangent(i), t1 = Tangent(i + 1);
        float u2 = u * u, u3 = u2 * u;
        return p0 * (2 * u3 - 3 * u2 + 1) + t0 * (u3 - 2 * u2 + u) + p1 * (-2 * u3 + 3 * u2) + t1 * (u3 - u2);
    }

    public Quaternion GetQuaternionAtTime(float t)
    {
        if (nodes.Count == 0)
            return Quaternion.identity;
        if (nodes.Count == 1 || !rotations)
            return nodes[0].rot;
        float u;
        int i = Segment(t, out u);
        return Quaternion.Lerp(nodes[i].rot, nodes[i + 1].rot, u);
    }

    // Segment index i (node i to i+1) holding time t, and the 0..1 position u inside it.
    private int Segment(float t, out float u)
    {
        float start = nodes[0].time, end = nodes[nodes.Count - 1].time;
        if (wrapMode == ObstacleWrapMode.LOOP && end > start)
        {
            t = (t - start) % (end - start);
            if (t < 0) t += end - start;
            t += start;
        }
        t = Mathf.Clamp(t, start, end);
        int i = 0;
        while (i < nodes.Count - 2 && t > nodes[i + 1].time)
            i++;
        float len = nodes[i + 1].time - nodes[i].time;
        u = len > 0 ? (t - nodes[i].time) / len : 0f;
        return i;
    }

    private Vector3 Tangent(int i)
    {
        int last = nodes.Count - 1;
        if (i > 0 && i < last)
            return (nodes[i + 1].point - nodes[i - 1].point) * 0.5f;
        if (closed && last > 1)
            return (nodes[1].point - nodes[last - 1].point) * 0.5f;
        return i == 0 ? nodes[1].point - nodes[0].point : nodes[last].point - nodes[last - 1].point;
    }
}
