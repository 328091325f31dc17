/*
 * Pools scene objects by prefab name: objectDicPool maps each name to a list of inactive copies
 * parented under this manager. Init creates the pool and runs the LoadAsset coroutine, which
 * pre-creates coins and a fixed set of prefab copies while advancing
 * AssetManager.instance.loadedAssetPercent, then invokes the stored callback; LoadSceneObject
 * instead empties and refills the pool. The pooled getters take the first copy whose key matches
 * the prefab's name, or instantiate a new one when none is left, and PutbackSpawnObject stores
 * copies again. The GetSpawnObjectInEdit methods bypass the pool and always instantiate. Init must
 * run before any pooled get or put, because it creates objectDicPool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// With ExecuteInEditMode, Awake also runs in the editor, so instance and Self are set there as
/// well.
/// </summary>
[ExecuteInEditMode]
public class SpawnManager : MonoBehaviour
{
	private static SpawnManager instance;

    /// <summary>
    /// Returns the instance set in Awake; before Awake has run, it finds the component on the
    /// object at hierarchy path Managers/SpawnManager.
    /// </summary>
    public static SpawnManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.Find("Managers/SpawnManager").GetComponent<SpawnManager>();
            }

            return instance;
        }
    }

    public GameObject[] prefabs;
    public GameObject[] pickups;
    public GameObject[] props;
    public GameObject[] buffProps;
    public int[] prefabsNum1 = new int[17] { 9, 5, 3, 12, 6,2,4,5,1,2,1,8, 12, 7, 6,2,18 };
    public int[] prefabsNum2 = new int[17] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6,2,18 };
    public int[] prefabsNum3 = new int[17] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6,2,18 };

    /// <summary>
    /// Number of coins preloaded; LoadAsset overwrites it with 50 on low quality, and that lower
    /// value then also applies to every later LoadObjectAsset.
    /// </summary>
    public int CoinNum = 200;

	public GameObject[] bossPrefabs;

    /// <summary>
    /// Keys are prefab names without "(Clone)"; each list holds inactive copies under this
    /// transform, and getters always take index 0.
    /// </summary>
    public Dictionary<string, List<GameObject>> objectDicPool;
    public Transform Self;

    private int[] curPrefabNumArr;
    /// <summary>
    /// tmpList, obj and strIndex are scratch fields shared by the getters and PutbackSpawnObject;
    /// each call overwrites them, but a reference already returned stays valid.
    /// </summary>
    private List<GameObject> tmpList;
    private GameObject obj;
    private int strIndex;

    void Awake()
    {
        instance = this;
        Self = transform;
    }

	public delegate void LoadSceneAssetCallback ();
    /// <summary>
    /// Shared by Init and LoadSceneObject; a later call replaces it, and any coroutine still
    /// running will invoke the replacement when it finishes.
    /// </summary>
    private LoadSceneAssetCallback callback;

    //初始化对象池
    public void Init(LoadSceneAssetCallback _callback)
    {
        objectDicPool = new Dictionary<string, List<GameObject>>();
        callback = _callback;

		// The coroutine is started by method name with 1 as its sceneId, so renaming LoadAsset
		// breaks this only at runtime.
		StartCoroutine ("LoadAsset", 1);
	}

    //临时方法  增加某些场景的物品
    public void LoadSceneObject(int sceneID, LoadSceneAssetCallback _callback)
    {
        callback = _callback;
        StartCoroutine("LoadObjectAsset", sceneID);
    }


    IEnumerator LoadObjectAsset(int sceneId)
    {
        //清除所有子对象
        while (transform.childCount > 0)
        {
            Destroy(Self.GetChild(0).gameObject);
            // Destroy takes effect at the end of the frame, so yielding lets the child actually
            // leave before childCount is read again; without the yield the loop would keep finding
            // the same child.
            yield return 1;
        }
        objectDicPool.Clear();

        // Requests a generation-0 collection only, and Optimized lets the runtime skip it when it
        // judges it not worthwhile.
        System.GC.Collect(0, GCCollectionMode.Optimized);

        for (int i = 0; i < CoinNum; i++)
        {
            // All coins are created in one frame here, unlike the prefab copies below, which yield
            // after each one.
            GameObject coin = Instantiate(pickups[0], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
            PutbackSpawnObject(coin);
        }

        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i] == null)
                continue;

            for (int j = 0; j < 3; j++)
            {
                GameObject item = Instantiate(prefabs[i], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                PutbackSpawnObject(item);
                yield return 1;
            }
        }

        if (callback != null) callback();
    }

    /// <summary>
    /// Progress starts at 0.7; coins add 0.2 in total and the prefab passes 0.1, reaching 1.0. With
    /// isLow, for example, each of the 50 coins adds 0.004 and each of the 2 passes adds 0.05.
    /// </summary>
    IEnumerator LoadAsset(int sceneId)
    {
        Debug.Log("SpawnManager LoadAsset");

        AssetManager.instance.loadedAssetPercent = 0.7f;
        int loopCount = 10;
        // Low quality preloads 50 coins and 2 passes of prefabs instead of CoinNum coins and 10
        // passes.
        if (QualityManager.isLow)
        {
            CoinNum = 50;
            loopCount = 2;
        }

        GameObject obj;
        //创建金币
        for (int i = 0; i < CoinNum; i++)
        {
            // With pickups null or empty the loop still runs CoinNum times, but creates nothing,
            // adds no progress and never yields.
            if (pickups != null && pickups.Length > 0)
            {
                obj = Instantiate(pickups[0], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
                AssetManager.instance.loadedAssetPercent += (0.2f / CoinNum);
                yield return 1;
            }
        }

		// Holds when SDKManager.instance exists and the device is not both lowDevice and isLow;
		// otherwise no prefabs are preloaded here and progress stays at about 0.9.
		if (SDKManager.instance != null && (!SDKManager.instance.lowDevice || (SDKManager.instance.lowDevice && !QualityManager.isLow)))
		{
			// Needs at least 8 prefabs with prefabs[7] set before any pass runs.
			if (prefabs != null && prefabs.Length >= 8 && prefabs[7] != null)
			{
				for (int i = 0; i < loopCount; i++)
				{
					if (prefabs[7] != null)
					{
						obj = Instantiate(prefabs[7], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
						PutbackSpawnObject(obj);
					}
					// Each later index needs the array long enough and its slot set; the first
					// missing one ends the pass via continue, which also skips the progress step
					// and the yield. With 30 prefabs, for example, every pass creates six copies,
					// stops before index 55, adds no progress and runs in the same frame.
					if (prefabs.Length < 9 || prefabs[8] == null) continue;
					obj = Instantiate(prefabs[8], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 12 || prefabs[11] == null) continue;
					obj = Instantiate(prefabs[11], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 23 || prefabs[22] == null) continue;
					obj = Instantiate(prefabs[22], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 24 || prefabs[23] == null) continue;
					obj = Instantiate(prefabs[23], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 25 || prefabs[24] == null) continue;
					obj = Instantiate(prefabs[24], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 56 || prefabs[55] == null) continue;
					obj = Instantiate(prefabs[55], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);
					if (prefabs.Length < 69 || prefabs[68] == null) continue;
					obj = Instantiate(prefabs[68], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
					PutbackSpawnObject(obj);

					// Reached only when all eight prefabs exist; with 10 passes each adds 0.01.
					AssetManager.instance.loadedAssetPercent += (0.1f / loopCount);
					yield return 1;
				}
			}
		}

        // Waits one more frame, then collects before handing control back through callback.
        yield return 1;
        System.GC.Collect(0, GCCollectionMode.Optimized);
        if (callback != null) callback();

        Debug.Log("SpawnManager LoadAsset Finish");
    }

    //获取小类型的对象
    public GameObject GetSpawnObject(SpawnType type, int spawnID)
    {
        // spawnID is 1-based within the list chosen by type: 收集物 uses pickups, 障碍物 prefabs, 道具
        // props, 道具赛道具 buffProps, so spawnID 1 means index 0. An ID of 0 or less throws
        // IndexOutOfRangeException, which is caught and logged; IDs above the length, null slots
        // and other types also return null.
        try
        {
            switch (type)
            {
                case SpawnType.收集物:
                    if (spawnID <= pickups.Length)
                    {
                        if (pickups[spawnID - 1] != null)
                            return GetSpawnObjectByPrefab(pickups[spawnID-1]);
                    }
                    break;
                case SpawnType.障碍物:
                    if (spawnID <= prefabs.Length)
                    {
                        if (prefabs[spawnID - 1] != null)
                            return GetSpawnObjectByPrefab(prefabs[spawnID-1]);
                    }
                    break;
                case SpawnType.道具:
                    if (props != null && spawnID <= props.Length)
                    {
                        if (props[spawnID - 1] != null)
                            return GetSpawnObjectByPrefab(props[spawnID-1]);
                    }
                    break;
                case SpawnType.道具赛道具:
                    if (buffProps != null && spawnID <= buffProps.Length)
                    {
                        if (buffProps[spawnID - 1] != null)
                            return GetSpawnObjectByPrefab(buffProps[spawnID-1]);
                    }
                    break;
            }
        }catch(Exception e)
        {
            Debug.Log(e.Message);
        }
        return null;
    }

	//获取小类型的对象
	public GameObject GetSpawnObjectByPrefab(GameObject prefab)
	{
        // Looks up by prefab.name; a fresh copy is created at AssetManager.instance.initLocation
        // and joins the pool only when put back. A null prefab throws inside the try, so the
        // result is null.
        try
        {
            if (objectDicPool.TryGetValue(prefab.name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    // Pooled copies come back still inactive; detaching them also keeps
                    // LoadObjectAsset, which destroys only this transform's children, from
                    // destroying an object in use.
                    obj.transform.parent = null;
                    return obj;
                }
            }
            obj = Instantiate(prefab, AssetManager.instance.initLocation, Quaternion.identity) as GameObject;

            return obj;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
	}

	public GameObject GetBossObject(int bossID)
	{
		// bossID is 1-based into bossPrefabs; bosses share objectDicPool under the boss prefab's
		// name, so they are reused only after PutbackSpawnObject.
		try
        {

            if (objectDicPool.TryGetValue(bossPrefabs[bossID - 1].name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    obj.transform.parent = null;
                    return obj;
                }
            }
            obj = Instantiate(bossPrefabs[bossID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;

            return obj;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    //获取特定类型的对象
    public GameObject GetSpawnObject(SpawnType type)
    {
        // The enum's integer value indexes prefabs directly, so SpawnType order must match the
        // prefabs array; this overload has no try, so a bad index or a missing pool throws to the
        // caller.
        if (objectDicPool.TryGetValue(prefabs[(int)type].name, out tmpList))
        {
            if (tmpList.Count > 0)
            {
                obj = tmpList[0];
                tmpList.RemoveAt(0);
                obj.transform.parent = null;
                return obj;
            }
        }
        obj = Instantiate(prefabs[(int)type], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;

        return obj;
    }

    public GameObject GetSpawnObject(int ID)
    {
        try
        {
            // ID is 1-based; a null slot is logged and gives null, and an out-of-range ID is
            // caught and logged the same way.
            if (prefabs[ID - 1] == null)
            {
                Debug.Log("ID: " + ID + " 的对象不存在！");
                return null;
            }
            if (objectDicPool.TryGetValue(prefabs[ID - 1].name, out tmpList))
            {
                if (tmpList.Count > 0)
                {
                    obj = tmpList[0];
                    tmpList.RemoveAt(0);
                    obj.transform.parent = null;
                    return obj;
                }
            }
            obj = Instantiate(prefabs[ID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
            return obj;
        }catch(Exception e)
        {
            Debug.Log(e.Message);
            return null;
        }
    }

    //回收对象
    public void PutbackSpawnObject(GameObject obj)
    {
        // Self is set in Awake; until then objects are destroyed instead of pooled.
        if (Self == null)
        {
            Destroy(obj);
            return;
        }
        if (obj == null)
            return;

        //clear (Clone) string
        strIndex = obj.name.IndexOf("(Clone)", StringComparison.Ordinal);
        // Instantiate names copies like "Coin(Clone)". Cutting at the first "(Clone)" gives "Coin", the
        // prefab name used as the pool key. A name that starts with "(Clone)" is kept whole.
        if (strIndex > 0)
        {
            obj.name = obj.name.Substring(0, strIndex);
        }

        if (obj.activeSelf) obj.SetActive(false);
        // Parenting under this manager is what lets LoadObjectAsset find and destroy pooled copies
        // on a reload.
        obj.transform.parent = transform;

        // No duplicate check here: putting the same object back twice lists it twice, so it could
        // be handed out twice.
        if (objectDicPool.TryGetValue(obj.name, out tmpList))
        {
            tmpList.Add(obj);
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(obj);
            objectDicPool.Add(obj.name, tmpList);
        }
    }

    //根据对象名i字符串获取对饮的对象类型
    SpawnType GetObjectSpawnType(string objName)
    {
        // Reverse of GetSpawnObject(SpawnType): returns the index of the first prefab with this
        // name as a SpawnType, or Shikuai1 when none matches.
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name == objName)
            {
                return (SpawnType)i;
            }
        }
        return SpawnType.Shikuai1;
    }

    public GameObject GetSpawnObjectInEdit(SpawnType type)
    {
        // The editor helpers instantiate directly and never touch objectDicPool, so they work
        // before Init.
        GameObject withTow = null;
        if (prefabs[(int)type] != null)
        {
            withTow = Instantiate(prefabs[(int)type], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
        }
        return withTow;
    }

    public GameObject GetSpawnObjectInEdit(int ID)
    {
        GameObject withTow = null;
        // Accepts 1 to prefabs.Length; anything else is logged and gives null.
        if (ID >= 1 && ID <= prefabs.Length)
        {
            if (prefabs[ID - 1] != null)
            {
                Debug.Log("PreafabsId:" + (ID - 1));
                Debug.Log("PreafabsId:" + (ID - 1) + "is " + prefabs[ID - 1]);
                withTow = Instantiate(prefabs[ID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
            }
        }
        else
        {
            Debug.Log("GetSpawnObjectInEdit ID无效 ：" + ID);
        }
        return withTow;
    }

    public GameObject GetSpawnObjectInEdit(SpawnType type, int spawnID)
    {
        GameObject obj = null;
        // Same 1-based mapping as GetSpawnObject(type, spawnID), but without a try, so IDs below 1
        // throw to the caller.
        switch (type)
        {
            case SpawnType.障碍物:
                if (spawnID <= prefabs.Length)
                {
                    if (prefabs[spawnID - 1] != null)
                        obj = Instantiate(prefabs[spawnID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                }
                break;
            case SpawnType.收集物:
                if (spawnID <= pickups.Length)
                {
                    if (pickups[spawnID - 1] != null)
                        obj = Instantiate(pickups[spawnID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                }
                break;
            case SpawnType.道具:
                if (spawnID <= props.Length)
                {
                    if (props[spawnID - 1] != null)
                        obj = Instantiate(props[spawnID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                }
                break;
            case SpawnType.道具赛道具:
                if (spawnID <= buffProps.Length)
                {
                    if (buffProps[spawnID - 1] != null)
                        obj = Instantiate(buffProps[spawnID - 1], AssetManager.instance.initLocation, Quaternion.identity) as GameObject;
                }
                break;
        }

        return obj;
    }


    //更新收集物的ID
    [ContextMenu("更新ID")]
    public void UpdateObstacleID()
    {
        int i;

        //收集物
        for (i = 0; i < pickups.Length; i++)
        {
            // Writes 1-based indices so each pickup prefab's PickupSpawn.spawnID matches the ID
            // GetSpawnObject(收集物, id) expects; pickups[0], for example, gets 1. It is run from the
            // component's context menu.
            PickupSpawn spawn = pickups[i].GetComponent<PickupSpawn>();
            if (spawn != null) spawn.spawnID = i + 1;
        }

    }
}
