/*
 * Streams road segments ahead of the player and tracks which segment the player is on. Awake finds
 * the player, the default MapRandom and the first Ground under "Grounds". Initialize then picks
 * tutorial or normal mode and attaches the first follow-on segment. Update adds another segment
 * whenever the player nears the pending segment's end. Each new segment is chosen by groundType,
 * gets its speed and obstacle set, is placed so its StartPoint meets the current ground's
 * EndPoint, and is linked into a preGround/nextGround chain. GetMoveDirection asks the current
 * ground, then its neighbours, for track data and may promote a neighbour to current.
 */
using UnityEngine;

public class GroundManager : MonoBehaviour
{
    //------------------------------------------------------------
    #region field
    //------------------------------------------------------------

    /// <summary>地形管理器</summary>
    public static GroundManager instance;
    /// <summary>下一段地形</summary>
    [HideInInspector]
    public GameObject nextMap;
    /// <summary>
    /// Most recently attached segment; Update measures the player's distance to its EndPoint to
    /// decide when to attach more.
    /// </summary>
    public Ground nextMapGround;
    /// <summary>
    /// Segment the player is on; new segments are attached at its EndPoint and every track query
    /// starts from it.
    /// </summary>
    public Ground curGround;
    [HideInInspector]
    public int SceneID;
    /// <summary>初始地</summary>
    [HideInInspector]
    public GameObject FirstPlace;
    /// <summary>地图随机组合器</summary>
    [HideInInspector]
    public MapRandom mapRandom;


    /// <summary>是否是关卡模式</summary>
    public bool isLevelMode;
    /// <summary>关卡ID</summary>
    public int levelID;

    ///当前地图是否可以使用漂流。
    [HideInInspector]
    public bool groundCanUseDriver = false;

    /// <summary>地图类型</summary>
    [HideInInspector]
    public GroundType groundType;
    [HideInInspector]
    public Transform player;

    /// <summary>关卡模式中新地形配置器</summary>
    public MapRandom mapRandomLevelMode;

    /// <summary>地形数据信息</summary>
    private MapConfig mapConfig;


    #endregion

    CharacterControl characterCtrl;

    /// <summary>
    /// One shared instance filled by ref in Ground.MoveDirection and returned by GetMoveDirection
    /// and GetLastTrackInfo, so each new query overwrites what earlier callers received.
    /// </summary>
    TrackInfo trackInfo = new TrackInfo();
    [HideInInspector]
    public bool IsSpline;
    [HideInInspector]
    public SplineController splineCtrl;

    //------------------------------------------------------------
    #region Unity

    void Awake()
    {
        // Set on every Awake, so the last GroundManager to wake becomes the static instance.
        instance = this;

        //初始化地形
        if (GameObject.Find("Player") != null)
            player = GameObject.Find("Player").transform;
        // Default randomizer on this object; InitLevelModel may replace it for level mode.
        mapRandom = GetComponent<MapRandom>();
        if (GameObject.Find("Grounds") != null)
            FirstPlace = GameObject.Find("Grounds").GetComponentInChildren<Ground>().gameObject;
    }

    /// <summary>
    /// Looks for a child named "Level" plus the id, e.g. levelID 3 gives "Level3"; if present, its
    /// MapRandom is used for every later Normal segment, otherwise the default stays. Calling it
    /// after Initialize leaves the first segment drawn from the default randomizer.
    /// </summary>
    public void InitLevelModel(int levelID)
    {
        this.levelID = levelID;
        if (transform.FindChild("Level" + levelID) != null)
        {
            mapRandomLevelMode = transform.FindChild("Level" + levelID).GetComponent<MapRandom>();
            mapRandom = mapRandomLevelMode;
        }
    }

    /// <summary>初始化</summary>
    public void Initialize(bool isTutorial)
    {
        // Boss war levels skip road setup, so curGround stays null and GetMoveDirection returns
        // trackInfo unchanged.
        if (LevelModelManager.Instance != null)
            if (LevelModelManager.Instance.type == LevelType.BossWar)
                return;

        if (isTutorial)
        {
            groundType = GroundType.Tutorial;
        }
        else
        {
            groundType = GroundType.Normal;
        }
        // If Awake found no first ground, nothing is attached and Update never adds segments
        // because nextMapGround stays null.
        if (FirstPlace != null)
        {
            curGround = FirstPlace.GetComponent<Ground>();
            AddNextRoad();
        }
    }

    void Update()
    {
        if (player == null)
            return;

        // Squared distance avoids a square root; 12000 means roughly 109.5 units from the pending
        // segment's end point.
        if (nextMapGround != null && Vector3.SqrMagnitude(player.position - nextMapGround.EndPoint.position) < 12000)
        {
            AddNextRoad();
        }

        // Every 50th frame a generation 0 collection is requested in Optimized mode, which lets
        // the runtime skip it.
        if (Time.frameCount % 50 == 0)
        {
            System.GC.Collect(0, System.GCCollectionMode.Optimized);
        }
    }
    #endregion

    /// <summary>加载下一段路</summary>
    private void AddNextRoad()
    {
        //插入下一段路
        switch (groundType)
        {
            // Tutorial segments come from AssetManager in its own order; once it reports the end,
            // the next call switches to the randomizer. mapConfig is not touched here, so
            // CheckCameraState keeps the earlier scene.
            case GroundType.Tutorial:
                nextMap = AssetManager.instance.GetTutorialRoad();
                InitMapData(nextMap, 1, nextMap.GetComponent<Ground>().moveSpeed);
                //插入最后一段教学地图
                if (AssetManager.instance.IsTutorialEnd())
                {
                    groundType = GroundType.Normal;
                }
                break;
            case GroundType.Normal:
                mapConfig = mapRandom.GetNextMapContent();

                // Special entries are commands rather than roads; AddSpecialRoad changes state and
                // calls AddNextRoad again, which already places and links a segment, so this call
                // returns before doing it a second time.
                if (mapConfig.type == MapType.Specail)
                {
                    AddSpecialRoad();
                    return;
                }
                //插入下一段路
                nextMap = AssetManager.instance.GetRoad(mapConfig.sceneID, mapConfig.mapID);
                InitMapData(nextMap, mapConfig.obstacleID, mapConfig.speed);
                break;

            // The boss segment reuses the speed of the last config read in Normal mode.
            case GroundType.Boss:
                nextMap = AssetManager.instance.GetBossRoad();
                InitMapData(nextMap, 1, mapConfig.speed);
                break;

            case GroundType.Rainbow:
                // The rainbow layout is derived from the last normal config's scene; speed also
                // still comes from that config.
                MapConfig rainbowMapConfig = RainbowManger.instance.GetGoldLevelMapConfig(mapConfig.sceneID);
                nextMap = AssetManager.instance.GetRoad(rainbowMapConfig.sceneID, rainbowMapConfig.mapID);
                InitMapData(nextMap, rainbowMapConfig.obstacleID, mapConfig.speed);
                break;
        }

        CheckCameraState();

        nextMapGround = nextMap.GetComponent<Ground>();

        // Rotation R is chosen so R times StartPoint.localRotation equals EndPoint.rotation,
        // aligning the two. Position then subtracts the rotated local offset: with R identity,
        // StartPoint at local (0,0,5) and EndPoint at (10,0,0), the root goes to (10,0,-5).
        nextMap.transform.rotation = Quaternion.Inverse(nextMapGround.StartPoint.localRotation) * curGround.EndPoint.rotation;
        nextMap.transform.position = curGround.EndPoint.position - nextMap.transform.rotation * nextMapGround.StartPoint.localPosition;

        nextMapGround.Reset();
        // Links are set both ways so GetMoveDirection can search forward and back from curGround.
        nextMapGround.preGround = curGround;
        curGround.nextGround = nextMapGround;

    }

    /// <summary>加载特殊路</summary>
    private void AddSpecialRoad()
    {
        // mapID 1 switches to boss roads; 2 reads speed as a 1-based map index, e.g. speed 3 sets
        // SceneMapId 2; 3 reads speed as the new scene id and restarts at map 0. Each then
        // re-enters AddNextRoad to build the actual segment.
        if (mapConfig.mapID == 1)
        {
            groundType = GroundType.Boss;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 2)
        {
            mapRandom.SceneMapId = (int)mapConfig.speed - 1;
            AddNextRoad();
        }
        else if (mapConfig.mapID == 3)
        {
            mapRandom.SceneMapId = 0;
            mapRandom.SceneID = (int)mapConfig.speed;
            AddNextRoad();
        }
    }

    /// <summary>Check the camera state</summary>
    void CheckCameraState()
    {
        if (null != mapConfig)
        {
            // Camera state changes only when the scene id differs; it passes 5 while the game is
            // not Running and 0 while it is.
            if (SceneID != mapConfig.sceneID)
            {
                SceneID = mapConfig.sceneID;
                if (Master.GameState != GameState.Running)
                {
                    if (CameraFollow.Instance != null)
                        CameraFollow.Instance.SetCameraState(SceneID, 5);
                }
                else
                {
                    if (CameraFollow.Instance != null)
                        CameraFollow.Instance.SetCameraState(SceneID, 0);
                }
            }
        }
    }

    /// <summary>在无尽跑模式中高空轨道操作切换轨道的时候，重置下一段路坐标</summary>
    public void ResetNextMapByChangeTrack()
    {
        // Repeats AddNextRoad's placement math for the already linked next segment, re-aligning it
        // to the current ground's end point after a track change.
        if (curGround != null && curGround.nextGround != null)
        {
            GameObject nextMap_ = curGround.nextGround.gameObject;
            Ground nextMapGround_ = nextMap_.GetComponent<Ground>();

            nextMap_.transform.rotation = Quaternion.Inverse(nextMapGround_.StartPoint.localRotation) * curGround.EndPoint.rotation;
            nextMap_.transform.position = curGround.EndPoint.position - nextMap_.transform.rotation * nextMapGround_.StartPoint.localPosition;
        }
    }

    /// <summary>init the map data </summary>
    void InitMapData(GameObject map, int obstacleID, float speed)
    {
        if (map == null)
            return;
        if (!map.activeSelf)
            map.SetActive(true);
        // Speed is always written; an obstacle set is applied only when the map carries an
        // Obstacles component.
        Obstacles _obstacles = map.GetComponent<Obstacles>();
        map.GetComponent<Ground>().moveSpeed = speed;
        if (_obstacles != null)
        {
            _obstacles.SetObstacleID(obstacleID);
        }
    }

    /// <summary>进入或离开彩虹路</summary>
    public void EnterRainbowRoad(bool isEnter)
    {
        if (isEnter)
        {
            groundType = GroundType.Rainbow;
        }
        else
        {
            groundType = GroundType.Normal;
            // Leaving the rainbow road restores SceneID from AssetManager's current scene.
            SceneID = AssetManager.instance.SceneId;
        }
        // Order matters: the queued segment is discarded, a replacement is attached to curGround
        // in the new mode, then the player is moved onto its start.
        RemoveNextGround();
        AddNextRoad();
        MoveToRoadStart();
    }

    /// <summary>移除下一段路</summary>
    private void RemoveNextGround()
    {
        Ground oldNextGround = curGround.nextGround;
        if (oldNextGround != null)
        {
            // The old segment is flagged and moved to y = -1000 out of view instead of being
            // destroyed.
            oldNextGround.SetOldFlag(true, false);
            oldNextGround.transform.position = new Vector3(0, -1000, 0);
        }
    }

    /// <summary>将角色移到下一段路的起点</summary>
    private void MoveToRoadStart()
    {
        // Only x and z come from the new start point; the player's current height is kept.
        PlayerControl.Instance.ResetPosition(new Vector3(nextMapGround.StartPoint.position.x, PlayerControl.Instance.trans.position.y, nextMapGround.StartPoint.position.z));
    }

    /// <summary>根据重输出方向移动</summary>
    public TrackInfo GetMoveDirection(Vector3 position, bool changeCurGround = true, CharacterControl characterCtrl = null)
    {
        this.characterCtrl = characterCtrl;
        // The Ground search counter is reset at the start of every query.
        Ground.serchNum = 0;

        if (curGround == null)
            return trackInfo;

        // Search order is current ground, then next, then previous; the first success wins, and if
        // none succeeds trackInfo keeps the last values written.
        if (curGround.MoveDirection(position, ref trackInfo, changeCurGround))
            return trackInfo;

        if (GetMoveDirectionByGround(position, curGround.nextGround, changeCurGround)) return trackInfo;
        if (GetMoveDirectionByGround(position, curGround.preGround, changeCurGround)) return trackInfo;
        return trackInfo;

    }

    public TrackInfo GetLastTrackInfo()
    {
        return trackInfo;
    }

    public bool GetMoveDirectionByGround(Vector3 position, Ground ground, bool changeCurGround = true)
    {
        // A neighbour is tried only when the ground probe below the position succeeds.
        if (ground != null && InGround(ground, position))
        {
            if (ground.MoveDirection(position, ref trackInfo, changeCurGround))
            {
                ChangeCurGround(ground, changeCurGround);
                return true;
            }
        }
        return false;
    }

    /// <summary>change the character state</summary>
    void ChangeCurGround(Ground ground, bool changeCurGround)
    {
        // With changeCurGround false the lookup is a probe and no state, speed or event changes.
        if (changeCurGround)
        {
            if (curGround != null)
                curGround.SetOldFlag(true, false);
            curGround = ground;
            PlayerControl.Instance.currentSpeed = ground.moveSpeed;
            // Spline grounds set up their SplineController and announce SplineRun; other grounds
            // announce Running.
            if (ground.isSpline)
            {
                splineCtrl = ground.GetComponent<SplineController>();
                splineCtrl.Setup(true);
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.SplineRun, PlayerControl.Instance));
            }

            else
            {
                GameEventDispatcher.dispatcherEvent(this, new CharacterStateChangeEvent(CharacterStateType.Running, PlayerControl.Instance));
            }
            IsSpline = ground.isSpline;
        }
    }

    /// <summary>检查当前坐标是否在 脚底地形上</summary>
    bool InGround(Ground ground, Vector3 pos)
    {
        GameObject groundobj = ground.gameObject;

        RaycastHit hit;

        int layerMask = (1 << LayerMask.NameToLayer("Ground"));
        // The ray starts 10 units above the position and reaches 100 down, so it hits Ground layer
        // surfaces from 10 above to 90 below.
        if (Physics.Raycast(pos + Vector3.up * 10, -Vector3.up, 100, layerMask))
        {
            return true;
        }
        return false;
    }

}
