/*
 * Pools GameObjects by pool type and id. startLoadAsset creates the pool and starts a coroutine
 * that instantiates count copies of each InitLoadAsset entry, one entry per frame. The copies are
 * parked inactive under a child object named after their type while loadPercent rises. When
 * loading ends, the callback runs, and so does ShooterGameManager.onAssetLoadOver if a
 * Managers/GameManager object exists. getObject hands out the oldest pooled copy, or instantiates
 * one from the entries when the pool is empty. Coin drops are forwarded to the required
 * CoinDroper.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 资源管理器
/// </summary>
[RequireComponent(typeof(CoinDroper))]
public class ShooterAssetManager : MonoBehaviour
{
    [HideInInspector]
    public string proFolder = "BearShooter/";
    public InitLoadAsset[] initLoadAssets;
    public GameObject coinPrefab;
    private CoinDroper coinDroper;


    private Dictionary<string, List<GameObject>> objPool = null;
    private bool isLoaded = false;
    private float loadPercent = 0;
    private static ShooterAssetManager _instance;
    private OnLoadAssetOver loadAssetCallback;

	private void Start()
	{

		// When either scene object is missing, loading starts at once with no callback; otherwise
		// it waits for an outside call to startLoadAsset.
		if (GameObject.Find("Managers/GameManager") == null || GameObject.Find("DataController") == null)
		{
			startLoadAsset(null);
		}

	}

    /// <summary>
    /// 场景销毁
    /// </summary>
    private void OnDestroy()
    {
        // Clearing the static makes instance search the scene again once this object is gone.
        _instance = null;
    }

    public void startLoadAsset(OnLoadAssetOver _loadAssetCallback)
    {
        loadAssetCallback = _loadAssetCallback;
        // isLoaded is set as soon as loading starts, so any later call only invokes its callback
        // and does not load again.
        if (isLoaded)
        {
            if (loadAssetCallback != null) loadAssetCallback();
            return;
        }

        // With no entries assigned nothing is loaded and the callback is not invoked.
        if (initLoadAssets == null) return;
        isLoaded = true;

        objPool = new Dictionary<string, List<GameObject>>();

        loadPercent = 0;

        loadInitAssets();
    }

    public void sort()
    {
        // Orders entries through InitLoadAsset.CompareTo, by type and then by id.
        Array.Sort(initLoadAssets);
    }

    public delegate void OnLoadAssetOver();

    /// <summary>
    /// 掉金币
    /// </summary>
    public void dropCoin(Vector3 pos, int count)
    {
        coinDroper.dropCoin(pos, count);
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    private void loadInitAssets()
    {
        StartCoroutine("doLoadInitAssets");
    }

    public float getLoadPrecent()
    {
        return loadPercent;
    }

    /// <summary>
    /// 一帧加载一个资源
    /// </summary>
    /// <returns></returns>
    private IEnumerator doLoadInitAssets()
    {
        GameObject temp;

        for (int i = 0; i < initLoadAssets.Length; i++)
        {
            // On low-end devices 特效 entries are skipped, so those pools stay empty and getObject
            // returns null for them.
            if (ShooterGameManager.instance.isLow && initLoadAssets[i].type == GameObjectPoolType.特效)
                continue;

            for (int j = 0, jMax = initLoadAssets[i].count; j < jMax; j++)
            {
                checkChildFolder(initLoadAssets[i].type.ToString());

                if (initLoadAssets[i].prefab == null)
                {
                    Debug.LogError("预加载时:" + initLoadAssets[i].type + "_" + initLoadAssets[i].id + "预制体丢失！");
                }

                temp = Instantiate(initLoadAssets[i].prefab) as GameObject;
                addObject(temp, initLoadAssets[i].type, initLoadAssets[i].id);

            }

            // Each entry adds 1/Length, so 4 entries step by 0.25; skipped entries add nothing,
            // which is why the value is forced to 1 afterwards.
            loadPercent += 1 / (float)initLoadAssets.Length;
            // Yielding a plain value waits one frame, spreading the instantiation across frames.
            yield return 1;

        }

        loadPercent = 1;
        yield return 1;

        GC.Collect();

        if (loadAssetCallback != null) loadAssetCallback();

        if (GameObject.Find("Managers/GameManager") != null)
        {
            ShooterGameManager.instance.onAssetLoadOver();
        }

    }

    private void checkChildFolder(string folderName)
    {
        if (transform.FindChild(folderName) == null)
        {
            GameObject child = new GameObject();
            child.name = folderName;
            child.transform.parent = this.transform;
            // Type folders sit 1000 units up, and pooled objects are placed at their local origin.
            child.transform.position = Vector3.up * 1000;
        }
    }

    private string addType = "";
    /// <summary>
    /// 增加一个新的对象
    /// </summary>
    public void addObject(GameObject obj, GameObjectPoolType type, int id)
    {
        addType = type + "";

        obj.SetActive(false);
        // The object is named type_id, while the pool key is the type name and id joined with no
        // separator.
        obj.name = addType + "_" + id;

        // This expects the type's folder to exist already, which checkChildFolder creates during
        // loading.
        obj.transform.parent = this.transform.FindChild(addType);
        obj.transform.localPosition = Vector3.zero;

        // Created on demand so objects can be added before or without startLoadAsset.
        if (objPool == null)
        {
            objPool = new Dictionary<string, List<GameObject>>();
        }

        if (objPool.ContainsKey(addType + id))
            objPool[addType + id].Add(obj);
        else
            objPool.Add(addType + id, new List<GameObject>() { obj });
    }

    private GameObject getObj = null;
    private string getType = "";
    /// <summary>
    /// 获取对象
    /// </summary>
    public GameObject getObject(GameObjectPoolType type, int id)
    {
        getObj = null;
        getType = type + "";

        if (objPool == null)
        {
            Debug.LogError("对象池为空！" + GetInstanceID());
            return null;
        }

        if (objPool.ContainsKey(getType + id) && objPool[getType + id].Count > 0)
        {
            // Takes the oldest entry from the front of the list and activates it before returning
            // it.
            getObj = objPool[getType + id][0];
            objPool[getType + id].RemoveAt(0);
        }
        else
        {
            // 特效 and 收集物 are never created on demand; when their pool is empty the caller gets
            // null.
            if (type == GameObjectPoolType.特效 || type == GameObjectPoolType.收集物)
            {
                return null;
            }

            getObj = getPrefabByType(type, id);
        }


        if (getObj != null) getObj.SetActive(true);

        return getObj;
    }



    /// <summary>
    /// 根据类型，获取预加载的对象
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <returns></returns>
    private GameObject getPrefabByType(GameObjectPoolType type, int id)
    {
        GameObject prefab = null;
        int preLen = initLoadAssets.Length;

        // Every entry matching both type and id is instantiated; the new copy is returned to the
        // caller and is not added to the pool here.
        for (int i = 0, iMax = preLen; i < iMax; i++)
        {
            if (initLoadAssets[i].type == type)
            {
                if (initLoadAssets[i].id == id)
                {
                    prefab = Instantiate(initLoadAssets[i].prefab) as GameObject;
                    Debug.LogError("预加载的 " + initLoadAssets[i].type + ", " + initLoadAssets[i].id + "数量不够，需要动态生成，请注意！！！");
                }
            }
        }

        if (prefab == null)
        {
            Debug.LogError("初始化对象中没有类型为:" + type + " 编号为:" + id + " 的库！");
        }

        GC.Collect();
        return prefab;
    }

    /// <summary>
    /// 开始
    /// </summary>
    private void Awake()
    {
        coinDroper = GetComponent<CoinDroper>();
    }

    public static ShooterAssetManager instance
    {
        get
        {
            if (_instance == null)
            {
                ShooterAssetManager tempManager = GameObject.FindObjectOfType(typeof(ShooterAssetManager)) as ShooterAssetManager;

                if (tempManager != null)
                    _instance = tempManager;
                else
                {
                    Type compType = Type.GetType(typeof(ShooterAssetManager).FullName);

                    _instance = ManagerGeneral.addNewManager(compType) as ShooterAssetManager;
                }
            }

            return _instance;
        }
    }
}

/// <summary>
/// Inspector entry naming a prefab, its pool type and id, and how many copies to preload.
/// </summary>
[Serializable]
public class InitLoadAsset : IComparable
{
    public GameObject prefab;
    public GameObjectPoolType type;
    public int id = 0;
    public int count = 3;
    public string description = "";

    /// <summary>
    /// Sorts by type and then by id; when the other object is not an InitLoadAsset, this one sorts
    /// after it.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is InitLoadAsset)
        {
            if ((obj as InitLoadAsset).type == type)
            {

                return id.CompareTo(((InitLoadAsset)obj).id);
            }
            else
            {
                return type.CompareTo(((InitLoadAsset)obj).type); ;
            }
        }

        return 1;
    }
}
