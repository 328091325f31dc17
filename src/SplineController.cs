using UnityEngine;

/// <summary>
/// A spline road or cut-scene path: its nodes are the children of SplineRoot (or mTransforms as set),
/// passed in Duration seconds. Setup builds the curve on this object's SplineObstacleInterpolator.
/// </summary>
public class SplineController : MonoBehaviour
{
    public Transform SplineRoot;
    public float Duration = 10f;
    public bool AutoClose = false;
    public Transform[] mTransforms;

    private SplineObstacleInterpolator interp;

    /// <summary>useRotations: node rotations are interpolated (false when only points are sampled).</summary>
    public void Setup(bool useRotations)
    {
        if (SplineRoot != null)
        {
            mTransforms = new Transform[SplineRoot.childCount];
            for (int k = 0; k < mTransforms.Length; k++)
                mTransforms[k] = SplineRoot.GetChild(k);
        }
        interp = GetComponent<SplineObstacleInterpolator>();
        if (interp == null)
            interp = gameObject.AddComponent<SplineObstacleInterpolator>();
        interp.Reset();
        int n = mTransforms.Length;
        float step = AutoClose ? Duration / n : Duration / Mathf.Max(1, n - 1);
        int i;
        for (i = 0; i < n; i++)
            interp.AddPoint(mTransforms[i].position, mTransforms[i].rotation, step * i, new Vector2(0f, 1f));
        if (AutoClose)
            interp.SetAutoCloseMode(step * i);
        interp.StartInterpolation(useRotations, ObstacleWrapMode.ONCE);
    }

    public Vector3 getPointAtTime(float time)
    {
        return interp.GetHermiteAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        return interp.GetQuaternionAtTime(time);
    }
}
