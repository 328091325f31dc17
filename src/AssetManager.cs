/*
 * Keeps a pool of inactive road segment GameObjects, one dictionary per theme keyed by segment
 * name, with the objects parked off-screen under child "Map<theme>" transforms. LoadAsset starts a
 * coroutine that instantiates the counts listed by GroundManager, plus the tutorial roads during
 * the tutorial, raising loadedAssetPercent as it goes and then invoking the callback. getObject
 * takes segments from the pool and falls back to the inspector lists and then Resources.
 * RemoveAndLoadSceneMap swaps themes over many frames: it destroys the old pooled roads, loads the
 * new theme's roads, and waits for SpawnManager before SceneId changes and isLoading clears.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;

public class AssetManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake; until then the instance getter looks the component up by the scene path
    /// "Managers/AssetManager" and returns null instead of throwing when that object is absent.
    /// </summary>
    private static AssetManager _instance;
    /// <summary>
    /// Size of dicArrys and SceneLoopTime; theme ids are 1-based, so theme t is stored at index
    /// t-1.
    /// </summary>
    private int countThemes = 4;
    /// <summary>
    /// 加载界面roads
    /// </summary>
    public GameObject[] LoadingRoadList;

    public GameObject[] BossRoadList;
    public GameObject[] TutorialRoads;//教学关路面
    public int tutorialRoadsNum = 3;
    public static AssetManager instance
    {
        get
        {
            if (_instance == null)
            {
                if (GameObject.Find("Managers/AssetManager") == null)
                    return null;
                _instance = GameObject.Find("Managers/AssetManager").GetComponent<AssetManager>() as AssetManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 0 森林, 1 冰原, 2 沙漠 3 火焰
    /// </summary>
    public Dictionary<string, List<GameObject>>[] dicArrys;
    /// <summary>
    /// Shared scratch field filled by TryGetValue in addObject and getObject; it then refers to the
    /// dictionary's own list, so Add and RemoveAt change the pool directly.
    /// </summary>
    List<GameObject> tmpList;

    //此图层的坐标
    public Vector3 initLocation = new Vector3(0, -10000, 0);
    /// <summary>
    /// Cached in Awake; addObject parents every pooled object under it, so Awake must have run
    /// first.
    /// </summary>
    private Transform trans;

    public GroundsConfig groundsConfig;
    public OnAssetLoaded assetLoadedCallBack;
    public OnAssetLoaded removeAndLoadCallback;
    private bool assetLoaded = false;
    public int[] SceneLoopTime;
    public static int createIndex = 0;
    public static int destroyIndex = 0;

    /// <summary>
    /// Builds one empty dictionary per theme before anything can be pooled, and frees unused assets
    /// with a forced generation-0 collection.
    /// </summary>
    void Awake()
    {
        _instance = this;
        dicArrys = new Dictionary<string, List<GameObject>>[countThemes];
        for (int i = 0; i < countThemes; i++)
        {
            dicArrys[i] = new Dictionary<string, List<GameObject>>();
        }
        Resources.UnloadUnusedAssets();
        GC.Collect(0, GCCollectionMode.Forced);
        trans = transform;
    }

    public int curMapId = 0;
    /// <summary>
    /// 加载资源开始地图
    /// </summary>
    public int startThemeId = 1;
    /// <summary>
    /// Resets per-theme loop times and progress, then starts the coroutine by its string name with
    /// startThemeId as the argument.
    /// </summary>
    public void LoadAsset(OnAssetLoaded callBack)
    {
        Debug.Log ("LoadAsset");
        SceneLoopTime = new int[countThemes];
        assetLoadedCallBack = callBack;
        loadedAssetPercent = 0;
        StartCoroutine("LoadSceneAsset", startThemeId);
    }

    /// <summary>
    /// Progress runs from 0 to 0.6 for roads and from 0.6 to 0.7 for tutorial roads; with 12 map
    /// entries each found prefab adds 0.05. Missing prefabs add nothing, which is why the value is
    /// set to 0.6 afterwards. When PlayerControl.Instance is null, all loading is skipped and
    /// progress jumps to 0.7.
    /// </summary>
    IEnumerator LoadSceneAsset(int sceneId)
    {
        GameObject obj;
        GC.Collect(0, GCCollectionMode.Optimized);
        if (PlayerControl.Instance != null)
        {
            Dictionary<int, Dictionary<int, LoadMapInfo>> roads = GroundManager.instance.mapRandom.GetAllMapID();
            int count = 0;
            foreach (int theme in roads.Keys)
            {
                // SceneId takes the argument only while it is still 0; it defaults to 1, so
                // normally the current value is kept.
                if (SceneId == 0)
                    SceneId = sceneId;
                // Total number of map entries over all themes, used as the divisor for progress.
                count += roads[theme].Keys.Count;
            }
            foreach (int theme in roads.Keys)
            {
                Dictionary<int, LoadMapInfo> keys = roads[theme];
                foreach (int id in keys.Keys)
                {
                    obj = Resources.Load("Scene" + theme + "/Road_" + theme + "_" + id, typeof(GameObject)) as GameObject;
                    if (obj != null)
                    {
                        // keys[id].num copies are made; addObject deactivates, parks and pools
                        // each one.
                        for (int i = 1; i <= keys[id].num; i++)
                            addObject(Instantiate(obj) as GameObject);
                        obj = null;
                        loadedAssetPercent += (0.6f / count);
                        // Yields one frame per map entry so the instantiation is spread across
                        // frames.
                        yield return 1;
                    }
                    else
                    {
                        Debug.LogError("Scene" + theme + "/Road_" + theme + "_" + id + " 不存在！");
                    }
                }

            }
            loadedAssetPercent = 0.6f;
            // Tutorial roads bypass the pool: addObject destroys anything named "Tutorial…", so
            // they are kept inactive in TutorialRoads, in the order Tutorial_1 to Tutorial_N.
            if (GameControl.instance.tutorialManager.IsTutorial)
            {
                TutorialRoads = new GameObject[tutorialRoadsNum];
                for (int i = 1; i <= tutorialRoadsNum; i++)
                {
                    obj = Resources.Load("Tutorial/Tutorial_" + i, typeof(GameObject)) as GameObject;
                    GameObject go = Instantiate(obj) as GameObject;
                    TutorialRoads[i - 1] = go;
                    go.SetActive(false);
                    obj = null;
                    loadedAssetPercent += (0.1f / tutorialRoadsNum);
                    yield return 1;
                }
            }
        }
        loadedAssetPercent = 0.7f;
        assetLoaded = true;
        Resources.UnloadUnusedAssets();
        GC.Collect(0, GCCollectionMode.Optimized);
        Debug.Log("LoadSceneAsset End!");
        // Called unconditionally, so LoadAsset needs a non-null callback.
        assetLoadedCallBack();
    }
    /// <summary>
    /// 加载新地点
    /// </summary>
    /// <param name="sceneId"></param>
    public void LoadNewGround(int sceneId)
    {
        // Ignored while a swap is running or when the requested theme is already current.
        Debug.Log("LoadNewGround:" + SceneId + "->" + sceneId);
        if (isLoading)
            return;
        if (SceneId != sceneId)
        {
            RemoveAndLoadSceneMap(SceneId, sceneId);
        }
    }

    /// <summary>
    /// Strips the clone suffix and keys the object by its name. For example, "Road_2_3(Clone)"
    /// becomes "Road_2_3", its second part gives theme 2, and it is parented under Map2 and stored
    /// in dicArrys[1]. A name with no underscore is deactivated and parked but never pooled.
    /// </summary>
    public void addObject(GameObject _obj, bool isActive = true)
    {
        _obj.SetActive(false);
        _obj.transform.position = initLocation;
        if (_obj.name.IndexOf("Tutorial") == 0)
        {
            Destroy(_obj);
            return;
        }
        if (_obj.name.IndexOf("(") > 0)
        {
            _obj.name = _obj.name.Substring(0, _obj.name.IndexOf("("));
        }
        string tag = _obj.name;
        string[] tmp = tag.Split('_');
        if (tmp.Length == 1)
            return;
        // int.Parse throws if the second part is not numeric, and a theme outside 1..countThemes
        // indexes past dicArrys.
        int theme = int.Parse(tmp[1]);
        Transform traMap = trans.FindChild("Map" + theme);
        if (traMap == null)
        {
            traMap = new GameObject("Map" + theme).transform;
            traMap.parent = trans;
        }
        _obj.transform.parent = traMap;
        if (dicArrys[theme - 1].TryGetValue(tag, out tmpList))
        {
            // On low-quality devices outside level mode, at most one instance per key is pooled;
            // further copies are destroyed.
            if (QualityManager.isLow && !GameControl.instance.isLevelMode && SDKManager.instance.lowDevice)
            {
                if (tmpList.Count > 0)
                {
                    Destroy(_obj);
                    _obj = null;
                }
                else
                {
                    tmpList.Add(_obj);
                }

            }
            else
            {
                // Prevents the same instance from being pooled twice when it is returned more than
                // once.
                if (tmpList.Contains(_obj))
                {
                    Debug.Log(_obj + "already exist");
                }
                else
                    tmpList.Add(_obj);
            }
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(_obj);
            dicArrys[theme - 1].Add(tag, tmpList);
        }
    }

    /// <summary>
    /// Lookup order is the pool first (the front entry is removed and detached but stays inactive),
    /// then a LoadingRoadList or BossRoadList prefab whose name matches exactly, then Resources
    /// "Scene&lt;theme&gt;/&lt;tag&gt;". Returns null when all three miss.
    /// </summary>
    public GameObject getObject(string _tag)
    {
        GameObject obj;
        int theme = int.Parse(_tag.Split('_')[1]);
        if (dicArrys[theme - 1].TryGetValue(_tag, out tmpList))
        {
            if (tmpList.Count > 0)
            {
                obj = tmpList[0];
                tmpList.RemoveAt(0);
                obj.transform.parent = null;
                return obj;
            }
        }
        int len = LoadingRoadList.Length;
        for (int i = 0; i < len; i++)
        {
            if (LoadingRoadList[i] != null && LoadingRoadList[i].name == _tag)
            {
                // Copies made from the inspector lists keep Unity's "(Clone)" suffix; addObject
                // strips it when they come back to the pool.
                obj = Instantiate(LoadingRoadList[i], initLocation, Quaternion.identity) as GameObject;
                return obj;
            }
        }
        len = BossRoadList.Length;
        for (int i = 0; i < len; i++)
        {
            if (BossRoadList[i] != null && BossRoadList[i].name == _tag)
            {
                obj = Instantiate(BossRoadList[i], initLocation, Quaternion.identity) as GameObject;
                return obj;
            }
        }
        GameObject go = Resources.Load("Scene" + theme + "/" + _tag, typeof(GameObject)) as GameObject;
        if (go != null)
        {
            obj = Instantiate(go) as GameObject;
            // The rename makes the object's name match the pool key when it is later passed to
            // addObject.
            obj.name = _tag;
            go = null;
            Resources.UnloadUnusedAssets();
            if (obj != null)
                return obj;
        }
        else
        {
            Debug.Log("Scene" + theme + "/" + _tag + " 不存在!");
        }
        return null;
    }
    public int GetNextMapId(int theme)
    {
        print("GetNextMapId:" + theme);
        int id = 0;
        // Random.Range with ints excludes the maximum, so with GetMaxSubID at 5 the result is 1 to
        // 5.
        id = UnityEngine.Random.Range(1, GetMaxSubID(theme) + 1);
        return id;
    }
    /// <summary>
    /// 获取子关卡数
    /// </summary>
    /// <param name="themeId">主关卡</param>
    /// <returns></returns>
    int GetMaxSubID(int themeId)
    {
        // Returns 5 whatever the theme.
        return 5;
    }

    public GameObject GetRoad(int themeId, int id = 1)
    {
        return getObject("Road_" + themeId + "_" + id);
    }
    public GameObject GetLoadingRoad()
    {
        Debug.Log("GetLoadingRoad:" + SceneId);
        // Indexed by SceneId-1, so LoadingRoadList (and BossRoadList below) must be ordered by
        // theme id.
        return getObject(LoadingRoadList[SceneId - 1].name);
    }

    public GameObject GetRainbowRoad(int sceneID=1)
    {
        int id = UnityEngine.Random.Range(0, 2);
        // Always asks for segment 1 of the given theme.
        return getObject("Road_" + sceneID + "_" + 1);
    }
    public GameObject GetBossRoad()
    {
        return getObject(BossRoadList[SceneId - 1].name);
    }
    /// <summary>
    /// Hands out tutorial roads in order and advances tutorialId; after the last one it reactivates
    /// and returns TutorialRoads[0]. TutorialRoads must already have been filled by LoadSceneAsset.
    /// </summary>
    public GameObject GetTutorialRoad()
    {
        GameObject go = TutorialRoads[0];
        if (tutorialId < TutorialRoads.Length)
            go = TutorialRoads[tutorialId++];
        go.SetActive(true);
        return go;
    }

    public bool IsTutorialEnd()
    {
        // Compared with tutorialRoadsNum rather than the array length, so both must agree.
        return tutorialId >= tutorialRoadsNum;
    }

    /// <summary>
    /// 替换地图，清除旧地图，加载新地图
    /// </summary>
    /// <param name="_pre">上一张地图</param>
    /// <param name="_next">下一张地图</param>
    public void RemoveAndLoadSceneMap(int _pre, int _next, OnAssetLoaded callBack = null)
    {
        // Parameters go into fields because a coroutine started by name receives no arguments
        // here.
        removeAndLoadCallback = callBack;
        preThemeId = _pre;
        nextThemeId = _next;
        StartCoroutine("RemoveAndLoadMapAsset");
    }
    public int tutorialId=0;

    public bool isLoading = false;
    private int preThemeId, nextThemeId;


    /// <summary>
    /// Destroys the old theme's pooled Road_pre_1..sceneMapNum segments, one every 0.1 s. It then
    /// destroys boss roads pooled in dicArrys[0] one per frame, and loading roads of the other
    /// themes, clearing their dictionaries. Finally it loads the new theme and hands off to
    /// SpawnManager.
    /// </summary>
    IEnumerator RemoveAndLoadMapAsset()
    {
        isLoading = true;
        List<GameObject> roadList;
        // SceneId still holds the old theme throughout this coroutine; only OnSceneMapLoaded
        // changes it.
        Dictionary<string, List<GameObject>> dic = dicArrys[preThemeId - 1];
        for (int j = 1; j <= sceneMapNum[preThemeId-1]; j++)
        {
            if (dic.TryGetValue("Road_" + preThemeId + "_" + j, out roadList))
            {
                while (roadList.Count > 0)
                {
                    GameObject obj = roadList[0];
                    roadList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return new WaitForSeconds(0.1f);
                }
                roadList = null;
            }
        }
        GC.Collect(0, GCCollectionMode.Optimized);
        dic = dicArrys[0];
        for (int i = 0; i < BossRoadList.Length; i++)
        {
            if (dic.TryGetValue(BossRoadList[i].name, out roadList))
            {
                while (roadList.Count > 0)
                {
                    GameObject obj = roadList[0];
                    roadList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return 1;
                }
                roadList = null;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            dic = dicArrys[i];
            // The current theme's dictionary, including its loading road, is kept; each other
            // dictionary is emptied entirely.
            if (i == SceneId - 1)
                continue;
            if (dic.TryGetValue(LoadingRoadList[i].name, out roadList))
            {
                while (roadList.Count > 0)
                {
                    GameObject obj = roadList[0];
                    roadList.RemoveAt(0);
                    Destroy(obj);
                    obj = null;
                    yield return 1;
                }
                roadList = null;
            }
            dic.Clear();
        }
        GC.Collect(0, GCCollectionMode.Optimized);
        GameObject go;


        for (int i = 1; i <= sceneMapNum[nextThemeId - 1]; i++)
        {
            // Loads exactly one instance per segment, unlike the initial load, which uses the num
            // counts; each Scene<next>/Road_<next>_<i> prefab must exist for Instantiate to
            // succeed.
            go = Resources.Load("Scene" + nextThemeId + "/Road_" + nextThemeId + "_" + i, typeof(GameObject)) as GameObject;
            addObject(Instantiate(go) as GameObject);
            go = null;
            Resources.UnloadUnusedAssets();
            yield return new WaitForSeconds(0.2f);
            // Adds to the existing value without resetting it; 0.9 is split evenly, so 3 segments
            // add 0.3 each.
            loadedAssetPercent += (0.9f / sceneMapNum[nextThemeId - 1]);
        }
        SpawnManager.Instance.LoadSceneObject(nextThemeId, OnSceneMapLoaded);
    }
    /// <summary>
    /// Invoked by SpawnManager once it has loaded the scene objects; only then does SceneId switch
    /// and does LoadNewGround accept a new request.
    /// </summary>
    void OnSceneMapLoaded()
    {
        Resources.UnloadUnusedAssets();
        SceneId = nextThemeId;
        Debug.Log("OnSceneMapLoaded SceneId:" + SceneId);
        isLoading = false;
        if (removeAndLoadCallback != null)
            removeAndLoadCallback();
    }


    /// <summary>
    /// sceneMapNum[t-1] is the segment count for theme t, used by the swap both when destroying and
    /// when loading.
    /// </summary>
    public int[] sceneMapNum;





    public GameObject TresureBoxPrefab;

    public GameObject BingGanHePrefab;

    public GameObject HanBaoPrefab;

    public GameObject XueGaoPrefab;

    public GameObject FlyerPrefab;

    public GameObject SnowBallPreafab;

    public GameObject SwimRingPrefab;

    public GameObject DriverTigerPrefab;

    /// <summary>
    /// Current theme, 1-based; it indexes LoadingRoadList and BossRoadList as SceneId-1.
    /// </summary>
    public int SceneId = 1;

    public GameObject pickUpParticle;

    public GameObject levelEndPoint;

    public GameObject rankLablePreafab;

    /// <summary>
    /// Each getter from here on instantiates a fresh, unpooled copy of its inspector prefab; the
    /// caller owns the result.
    /// </summary>
    public GameObject GetTresureBox()
    {
        return (GameObject)Instantiate(TresureBoxPrefab);
    }

    public GameObject GetBingGanHe()
    {
        return (GameObject)Instantiate(BingGanHePrefab);
    }

    public GameObject GetHanBao()
    {
        return (GameObject)Instantiate(HanBaoPrefab);
    }

    public GameObject GetXueGao()
    {
        return (GameObject)Instantiate(XueGaoPrefab);
    }

    public GameObject GetFlyer()
    {
        return (GameObject)Instantiate(FlyerPrefab);
    }

    public GameObject GetSnowBall()
    {
        return (GameObject)Instantiate(SnowBallPreafab);
    }

    public GameObject GetSwimRing()
    {
        return (GameObject)Instantiate(SwimRingPrefab);
    }

    public GameObject getDriverTiger()
    {
        return (GameObject)Instantiate(DriverTigerPrefab);
    }

    /// <summary>
    /// Progress fraction written by both loading coroutines.
    /// </summary>
    public float loadedAssetPercent = 0;

    public GameObject getPickupParticle()
    {
        return (GameObject)Instantiate(pickUpParticle);
    }

    public GameObject getLevelEndPoint()
    {
        return (GameObject)Instantiate(levelEndPoint);
    }

    public GameObject getRankLabel()
    {
        return (GameObject)Instantiate(rankLablePreafab);
    }

    private static int MaxCoinNum = 200;

    int id=-1;
}
