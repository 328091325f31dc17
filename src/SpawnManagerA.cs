/*
 * Pools prefab copies by name, like SpawnManager, but sizes the preload from per-scene count
 * tables: prefabsNum1, 2 or 3 gives how many copies of prefabs[i] to create for scene 1, 2 or 3.
 * Initialize creates the pool and runs LoadAsset for scene 1, while LoadSceneObject clears the
 * pool and refills it for the given scene; both invoke the stored callback at the end.
 * GetSpawnObject takes a pooled copy or instantiates one, and PutbackSpawnObject deactivates,
 * reparents and stores it. Copies are created at (0, 1000, 0).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;



public class SpawnManagerA : MonoBehaviour
{
    /// <summary>
    /// Public static field set in Awake; it stays null until this component has awoken.
    /// </summary>
    public static SpawnManagerA instance;

    public GameObject[] prefabs;
    /// <summary>
    /// Entry i is the copy count for prefabs[i]; these 17 counts total 103 objects, so prefabs
    /// needs at least 17 entries.
    /// </summary>
    public int[] prefabsNum1 = new int[17] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum2 = new int[17] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };
    public int[] prefabsNum3 = new int[17] { 9, 5, 3, 12, 6, 2, 4, 5, 1, 2, 1, 8, 12, 7, 6, 2, 18 };

    public Dictionary<string, List<GameObject>> objectDicPool;

    public delegate void LoadSceneAssetCallback();
    private LoadSceneAssetCallback callback;

    private int[] curPrefabNumArr;
    private List<GameObject> tmpList;
    private GameObject obj;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
    }
    //初始化对象池
    public void Initialize(LoadSceneAssetCallback _callback)
    {
        // Must run before any get or put, since it creates the pool they all read.
        objectDicPool = new Dictionary<string, List<GameObject>>();
        callback = _callback;

        StartCoroutine("LoadAsset", 1);
    }

    //临时方法  增加某些场景的物品
    public void LoadSceneObject(int sceneID, LoadSceneAssetCallback _callback)
    {
        callback = _callback;
        StartCoroutine("LoadObjectAsset",sceneID);
    }


    IEnumerator LoadObjectAsset(int sceneId)
    {
        //清除所有子对象
        while (transform.childCount > 0)
        {
            Destroy(transform.GetChild(0).gameObject);
            yield return 1;
        }
        objectDicPool.Clear();

        System.GC.Collect(0, System.GCCollectionMode.Optimized);

        // A sceneId other than 1, 2 or 3 keeps curPrefabNumArr from the previous load, so the
        // first load must use one of those three.
        if (sceneId == 1)
        {
            curPrefabNumArr = prefabsNum1;
        }
        else if (sceneId == 2)
        {
            curPrefabNumArr = prefabsNum2;
        }
        else if (sceneId == 3)
        {
            curPrefabNumArr = prefabsNum3;
        }

        GameObject obj;
        for (int i = 0; i < curPrefabNumArr.Length; i++)
        {
            for (int j = 0; j < curPrefabNumArr[i]; j++)
            {
                obj = Instantiate(prefabs[i], new Vector3(0, 1000f, 0), Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
                // Yields after every object, so a reload with prefabsNum1 spreads over 103 frames.
                yield return 1;
            }
        }

        if (callback != null) callback();
    }

    IEnumerator LoadAsset(int sceneId)
    {

        Debug.Log("SpawnManager LoadAsset");

        if (sceneId == 1)
        {
            curPrefabNumArr = prefabsNum1;
        }
        else if (sceneId == 2)
        {
            curPrefabNumArr = prefabsNum2;
        }
        else if (sceneId == 3)
        {
            curPrefabNumArr = prefabsNum3;
        }



        GameObject obj;
        for (int i = 0; i < curPrefabNumArr.Length; i++)
        {
            for (int j = 0; j < curPrefabNumArr[i]; j++)
            {
                obj = Instantiate(prefabs[i], new Vector3(0, 1000f, 0), Quaternion.identity) as GameObject;
                PutbackSpawnObject(obj);
            }
            // One yield per prefab type; each type then adds 0.1 / 17, about 0.0059, so the whole
            // load adds 0.1.
            yield return 1;
            AssetManager.instance.loadedAssetPercent += (0.1f / curPrefabNumArr.Length);
        }

        if (callback != null) callback();

        Debug.Log("SpawnManager LoadAsset Finish");
    }

    void Update()
    {

    }

    //获取特定类型的对象
    public GameObject GetSpawnObject(SpawnType type)
    {
        // The enum's integer value indexes prefabs, so SpawnType order must match the array;
        // pooled copies come back inactive.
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
        obj = Instantiate(prefabs[(int)type], new Vector3(0, 1000f, 0), Quaternion.identity) as GameObject;
        Debug.Log("Instantiate : " + obj);

        return obj;
    }
    //回收对象
    public void PutbackSpawnObject(GameObject obj)
    {
        if (transform == null) Destroy(obj);
        // Strips the "(Clone)" suffix so the name matches the prefab name the getter looks up.
        if (obj.name.IndexOf("(Clone)") > 0)
        {
            obj.name = obj.name.Substring(0, obj.name.IndexOf("(Clone)"));
        }
        obj.SetActive(false);
        obj.transform.parent = transform;
        // An object already in its list is logged and not added again, though it has already been
        // deactivated and reparented above.
        if (objectDicPool.TryGetValue(obj.name, out tmpList))
        {
            if (tmpList.Contains(obj))
            {
                Debug.Log(obj + " already exist");
                return;
            }
            else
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
        // Returns the index of the first prefab with this name as a SpawnType, or Shikuai1 when
        // none matches.
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i].name == objName)
            {
                return (SpawnType)i;
            }
        }
        return SpawnType.Shikuai1;
    }
}
