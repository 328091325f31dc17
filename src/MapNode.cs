using UnityEngine;
/// <summary>
/// 地图节点
/// </summary>
public class MapNode : MonoBehaviour
{

    /// <summary>
    /// 地图碰撞器组件开始点坐标
    /// </summary>
    public Transform StartPoint;

    /// <summary>
    /// 地图碰撞器组件结束点坐标
    /// </summary>
    public Transform EndPoint;
    /// <summary>
    /// 如果trans是曲地面此为第2个结束点
    /// </summary>
    public Transform EndPoint2;
    public int ThemeID;
    public bool isCurve = false;
    /// <summary>
    /// 地图结点的编号
    /// </summary>
    public int ID;

    /// <summary>
    /// 转换类型，0.直地面触发 1.弯道中1 2.弯道中2 | EndPoint2存在的话为弯道节点
    /// </summary>
    public int transitionType = 0;
    void Awake()
    {
        // Awake overwrites any Inspector-assigned points with the children named "Start", "End"
        // and "End2"; a missing child leaves the field null.
        StartPoint = transform.FindChild("Start");
        EndPoint = transform.FindChild("End");
        // EndPoint2 is only looked up when transitionType is above zero, so it stays as assigned
        // for straight nodes.
        if (transitionType > 0)
            EndPoint2 = transform.FindChild("End2");
    }

    /// <summary>
    /// 启用开始点的碰撞盒
    /// </summary>
    void EnableStartPoint()
    {
        // Throws if no "Start" child was found, since StartPoint is dereferenced before the
        // collider check.
        if (StartPoint.collider != null)
            StartPoint.collider.enabled = true;
    }
}
