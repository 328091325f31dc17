/*
 * Holds one map segment's path as an ordered array of track node transforms, chosen among several
 * routes by a 1-based road id, with sharp level corners flagged as break points. MoveDirection
 * finds the segment a position lies on, scanning forward from the last one found, and fills a
 * TrackInfo with that segment's start, end and direction. Leaving a break-point corner also
 * recomputes the character's lane. Once marked old, the ground polls until the player is far from
 * its end, then unlinks and is hidden or destroyed.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

    public float moveSpeed;
    [HideInInspector]
    public bool isSpline = false;
    public bool isOld = false;             //上片地图 还在玩 则保留地图
    public bool isInScene = false;          //地图场景静态物体是否显示
    /// <summary>
    /// Width used for the first and last segment tests in MoveDirection; middle segments use a
    /// literal 5.
    /// </summary>
    public static float RoadWidth = 5f;
    /// <summary>
    /// Index of the segment MoveDirection starts scanning from; SetTrackInfo advances it and Reset
    /// puts it back to 0.
    /// </summary>
    private int startNodeId = 0;
    public Transform[] trackNode;
    public GroundTrackNode[] trackNodes;
    public Ground preGround;
    public Ground nextGround;
    public int roadID = 1;                      //默认路线
    /// <summary>
    /// Captured in Awake from the inspector roadID and restored by Reset.
    /// </summary>
    private int defaultRoadID = 1;          //默认路线
    /// <summary>
    /// One flag per node of the active route: entry i is true when nodes i, i+1 and i+2 form a
    /// break point. The last two entries stay false.
    /// </summary>
    private bool[] roadBreakPoint;
    /// <summary>
    /// Route whose nodes are loaded, or -1 until SetTrackNode loads one, so the first valid call
    /// always builds.
    /// </summary>
    private int curRoadID = -1;

    [HideInInspector]
    public Collider boxCollider;            //地图中用于检测障碍物碰撞的 boxCollider

    Mesh mesh;                                      //检查地图中静态物体的mesh
    Vector3[] vertices;
    public static int serchNum;

    void Awake()
    {
        curRoadID = -1;
        defaultRoadID = roadID;
    }

        /// <summary>
        /// track节点数组第一节点
        /// </summary>
    public Transform StartPoint
    {
        get
        {
            return trackNode[0];
        }
        set
        {
            trackNode[0] = value;
        }
    }

    /// <summary>
        /// track节点数组最后节点
        /// </summary>
    public Transform EndPoint
    {
        get
        {
            return trackNode[trackNode.Length - 1];
        }
        set
        {
            trackNode[trackNode.Length - 1] = value;
        }
    }

    /// <summary>
    /// 重置地图
    /// </summary>
    public void Reset()
    {
        startNodeId = 0;
        isInScene = true;
        roadID = defaultRoadID;
        // If curRoadID already matches, SetTrackNode keeps the existing nodes, but startNodeId is
        // still reset.
        SetTrackNode(defaultRoadID);
    }

    /// <summary>
    /// roadID is 1-based: route 1 is trackNodes[0].
    /// </summary>
    public void SetTrackNode(int roadID)
    {
        // A valid id loads that route's nodes and rebuilds roadBreakPoint. An id out of range, or
        // a missing trackNodes array, falls back to a two-node path.
        if (trackNodes != null && trackNodes.Length >= roadID&&roadID>0)
        {
            // Calling again with the loaded route keeps the node array and break flags as they
            // are.
            if (curRoadID == roadID)
                return;
            else
            {
                curRoadID = roadID;
                trackNode = trackNodes[roadID - 1].nodes;
                roadBreakPoint = new bool[trackNode.Length];
                // The loop stops two short of the end because each test needs three nodes; for
                // example, 5 nodes test i = 0, 1 and 2.
                for (int i = 0; i < roadBreakPoint.Length - 2; i++)
                {
                    roadBreakPoint[i] = IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position);
                }
            }
        }
        else
        {
            // The new array holds nulls, so both checks below succeed and the ends come from the
            // children Point_A and Point_B.
            trackNode = new Transform[2];
            if (StartPoint == null)
                StartPoint = transform.FindChild("Point_A");
            if (EndPoint == null)
                EndPoint = transform.FindChild("Point_B");
        }
    }

    /// <summary>
    /// 是否是样条路径
    /// </summary>
    /// <returns></returns>
    public bool IsSpline()
    {
        return isSpline;
    }

    /// <summary>
    /// 从SplineController生成trackNode节点
    /// </summary>
    [ContextMenu("CreateSplineNode")]
    public void CreateSplineNode()
    {
        // Editor tool that replaces the children of SplinePoints with evenly spaced samples of the
        // SplineController path and makes them the trackNode array.
        SplineController spline = GetComponent<SplineController>();
        spline.Setup(false);
        Transform points = transform.FindChild("SplinePoints");
        if (points == null)
        {
            GameObject sp = new GameObject();
            sp.transform.parent = transform;
            sp.transform.localPosition = Vector3.zero;
            sp.transform.localRotation = Quaternion.identity;
            sp.name = "SplinePoints";
            points = sp.transform;
        }
        // DestroyImmediate removes each child at once, so childCount drops and the loop ends.
        while (points.childCount > 0)
        {
            DestroyImmediate(points.GetChild(0).gameObject);
        }

        // Makes one node per whole unit of Duration, truncated. For example, Duration 5.7 gives 5
        // nodes at times 0, 1.425, 2.85, 4.275 and 5.7, with both ends included.
        int count = (int)spline.Duration;
        trackNode = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            float lerp = 1.0f * i / (count - 1);
            Vector3 position = spline.getPointAtTime(lerp * spline.Duration);
            Quaternion quaternion = spline.GetQuaternionAtTime(lerp * spline.Duration);
            GameObject go = new GameObject();
            go.transform.position = position;
            go.transform.rotation = quaternion;
            go.transform.parent = points;
            go.name = "point" + (i + 1);
            trackNode[i] = go.transform;
        }
    }

    void OnDrawGizmos()
    {
        //trackNodes属性不空，路线存在
        if(trackNodes!=null){
            for(int i = 0;i<trackNodes.Length;i++){
                // Each route is tinted by its index: with 4 routes the red channel is 0, 0.25, 0.5
                // and 0.75.
                DrawTrackNode(trackNodes[i].nodes, (float)i / (float)trackNodes.Length);
            }
        }
    }

    private void DrawTrackNode(Transform[] trackNode, float c)
    {
        // An empty array draws a magenta line and quad between StartPoint and EndPoint, which read
        // the active trackNode field, not the array passed in.
        if (trackNode.Length == 0)
        {
            if (StartPoint && EndPoint)
            {
                Debug.DrawLine(StartPoint.position, EndPoint.position, Color.magenta);
                GroundUtil.DrawQuad(StartPoint, EndPoint, 5f);
            }
        }
        else
        {
            Color color = new Color(c, 0.5f, 0.5f, 1);
            for (int i = 0; i < trackNode.Length - 1; i++)
            {
                if (trackNode[i] != null && trackNode[i + 1] != null)
                {
                    Debug.DrawLine(trackNode[i].position, trackNode[i + 1].position, color);
                    // The yellow tick follows the cross product of the segment and the node's
                    // right axis, marking the road's up side.
                    Vector3 up = Vector3.Cross((trackNode[i + 1].position - trackNode[i].position), trackNode[i].right).normalized;
                    Debug.DrawLine(trackNode[i].position, trackNode[i].position + up * 4f, Color.yellow);
                    if (i == 0)
                    {
                        Gizmos.DrawIcon(trackNode[i].position, "TargetPosition_A.png");
                    }
                    // The last segment gets a straight quad and the end icon; earlier segments get
                    // a curved quad over three nodes unless they start a break point.
                    if (i == trackNode.Length - 2)
                    {
                        GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1], 5f);
                        Gizmos.DrawIcon(trackNode[i + 1].position, "TargetPosition_B.png");
                    }
                    else
                    {
                        if (trackNode[i + 2] != null)
                        {
                            if (!IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position))
                            {
                                GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, 5f);
                            }
                            else
                            {
                                GroundUtil.DrawQuad(trackNode[i].position, trackNode[i + 1], 5f);
                                // A break point is drawn as one straight quad, and the following
                                // segment is skipped.
                                i++;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断是否是点与点的连线
    /// </summary>
    /// <param name="A"></param>
    /// <param name="B"></param>
    /// <param name="C"></param>
    /// <returns></returns>
    bool IsBreakPoint(Vector3 A, Vector3 B, Vector3 C)
    {
        // Treats a point as a break point when the turn exceeds 85 degrees and each rise is under
        // 1 unit; drops always pass the rise test. For example, (0,0,0), (0,0,10), (10,0,10) turns
        // 90 degrees on flat ground and counts.
        if (B.y - A.y < 1 && C.y - B.y < 1 && Vector3.Angle((B - A), (C - B)) > 85)
            return true;
        else
            return false;
    }

    public void SetOldFlag(bool isOld, bool removeNow = false)
    {
        // Only a ground not yet old takes the given flag and starts checking; further calls do
        // nothing until HideGround clears isOld.
        if (!this.isOld)
        {
            this.isOld = isOld;
            // removeNow runs the check once, immediately. Otherwise InvokeRepeating checks after 1
            // second and every second after that, until CheckOutScene cancels it.
            if (removeNow)
                CheckOutScene();
            else
                InvokeRepeating("CheckOutScene", 1, 1);
        }
    }

    /// <summary>
    /// 一段时间间隔检测 自己是否在玩家的视野内
    /// </summary>
    void CheckOutScene()
    {
        // Unity's overloaded bool test stops the call on a destroyed ground.
        if (!this)
            return;

        // 100 is a squared distance, so the player must be more than 10 units from EndPoint. The
        // repeating invoke checks each second until then.
        if (Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - EndPoint.position) > 100f)
        {
            CancelInvoke("CheckOutScene");
            HideGround();
        }
    }

    /// <summary>
    /// 隐藏地图, 但主地图除外
    /// </summary>
    private void HideGround()
    {
        // Unlinks in both directions, so the next ground no longer points back here.
        if (nextGround != null)
        {
            nextGround.preGround = null;
            nextGround = null;
        }

        //主地图不隐藏
        if (gameObject == GroundManager.instance.FirstPlace)
        {
            // The object GroundManager holds as FirstPlace is destroyed; any other ground stays
            // alive, marked out of scene with its obstacles disabled.
            Destroy(gameObject);
        }
        else
        {
            isInScene = false;
            if (GetComponent<Obstacles>() != null)
                GetComponent<Obstacles>().OnDisableObstacle();
        }
        // Clearing isOld lets SetOldFlag arm the check again later.
        isOld = false;
    }

    /// <summary>
    /// 确定玩家所在第几段路径, 准备移动方向
    /// </summary>
    public bool MoveDirection(Vector3 pos,ref TrackInfo trackInfo,bool changeStartNode)
    {
        // Scanning starts at startNodeId, so segments behind it are never tested; the first
        // matching segment wins.
        for (int i = startNodeId; i < trackNode.Length - 1; i++)
        {
            // The first and last segments are tested as straight quads of RoadWidth.
            if ((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], RoadWidth))
                || ( i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos,trackNode[i].position, trackNode[i + 1], RoadWidth)))
            {
                SetTrackInfo(i,pos,ref trackInfo, changeStartNode);
                return true;
            }
            else
            {
                if (i < trackNode.Length - 2)
                {
                    // A segment between two break points is tested as a straight quad 5 wide;
                    // otherwise it is tested as a curved quad through three nodes.
                    if (roadBreakPoint[i] && roadBreakPoint[i + 1])
                    {
                        if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], 5f))
                        {
                            SetTrackInfo(i, pos, ref trackInfo, changeStartNode);
                            return true;
                        }
                    }
                    else
                    {
                        if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, 5f))
                        {
                            SetTrackInfo(i, pos, ref trackInfo, changeStartNode);
                            return true;
                        }
                    }
                }
            }
        }

        // Returns false when pos lies on no segment from startNodeId onward; trackInfo is then
        // left unchanged.
        return false;
    }

    void SetTrackInfo(int id, Vector3 pos, ref TrackInfo trackInfo, bool changeStartNode)
    {
        // direct is not normalized, so its length equals the segment's length.
        trackInfo.direct = trackNode[id + 1].position - trackNode[id].position;
        trackInfo.start = trackNode[id].position;
        trackInfo.end = trackNode[id + 1].position;
        if (changeStartNode)
        {
            if (startNodeId != id)
            {
                // The lane is recomputed only when leaving a segment whose start node is a break
                // point, using the new segment's trackInfo.
                if (roadBreakPoint[startNodeId])
                {
                    ResetTrackID(pos, trackInfo);
                }
                startNodeId = id;
            }
        }
    }

    /// <summary>
    /// 判断入口
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="trackInfo"></param>
    void ResetTrackID(Vector3 pos, TrackInfo trackInfo)
    {
        // Finds the lane from the sideways offset to the new segment: the flattened offset's
        // length times the sine of its angle to the flat direction gives the perpendicular
        // distance, signed by the cross product's y.
        Vector3 sub = pos - trackInfo.start;
        Vector3 forward = new Vector3(trackInfo.direct.x, 0, trackInfo.direct.z);
        sub.y = 0;
        float x = Vector3.Cross(sub, trackInfo.direct).y > 0 ? -1 : 1;
        float dis = sub.magnitude * Mathf.Sin(Vector3.Angle(sub, forward) * Mathf.PI / 180) * x;
        // Example: with roadWidth 6 the half width is 3. An offset of 4 gives 1.33, truncated to
        // lane 1; an offset of -2 gives -0.67, truncated to 0. The clamp keeps lanes within -1..1.
        int newTrackID = (int)(dis / (PlayerControl.Instance.roadWidth * 0.5f));
        PlayerControl.Instance.character.trackId = Mathf.Clamp(newTrackID, -1, 1);
    }
}
