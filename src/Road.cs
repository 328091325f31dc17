/*
 * Describes one road segment by its Start and End child points, found on Awake, from which it
 * derives the straight-line roadLength and middlePos; init and clear set isUsed to mark the
 * segment as taken or free.
 */
using UnityEngine;

public class Road : MonoBehaviour {
    public UnityEngine.Transform startPoint;
    public UnityEngine.Transform endPoint;
    public Road nextRoad = null;
    public float roadLength = 0;//路的长度

    private UnityEngine.Transform mTrans = null;
    private Transform playerTrans;
    public bool isUsed = false;//是否被使用

    public void onPlayerPreEnter() {
        playerTrans = ShooterPlayerControl.instance.transform;

    }

    public void init() {
        isUsed = true;
    }

    public Vector3 middlePos {
        get {
            return (startPoint.position + endPoint.position) * 0.5f;
        }
    }

    public void clear() {
        isUsed = false;
    }

    void Awake() {
        mTrans = transform;
        startPoint = TransformUtil.FindChildByName(mTrans, "Start");
        endPoint = TransformUtil.FindChildByName(mTrans, "End");
        if (startPoint == null) {
            Debug.LogError(mTrans.name + " 未设置开始点(Start)");
        }
        if (endPoint == null) {
            Debug.LogError(mTrans.name + " 未设置开始点(End)");
        }

        if (startPoint != null && endPoint != null) {
            // Measured once in world space at Awake, and left at 0 if either point is missing.
            roadLength = Vector3.Distance(startPoint.position, endPoint.position);
        }
    }
}
