/*
 * Streams one section's obstacles, props, buff props and pickup groups in and out around the
 * player from serialized data rather than keeping them as live children. ShowObstacles has to run
 * first: it allocates the per-obstacle slot arrays, rolls and spawns props and buff props at once,
 * and sets startShow. Update then spawns each obstacle and pickup group when the player comes
 * within ShowDistance, and returns obstacles to SpawnManager once they are behind the player and
 * beyond HideDistance. PutbackObstacles stops this and starts a coroutine that releases everything
 * over several frames, then messages the parent with OnPutbackObstaclesObstacleOver. The
 * context-menu methods convert child objects to these arrays and back in the editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObstacleGroup : MonoBehaviour
{
	/// <summary>
	/// Serialized layout of each obstacle. The isSpawned and isHide flags on every entry are
	/// changed at runtime and hold the streaming state between frames.
	/// </summary>
	public ObstacleComponentFieldInfo[] obstacleInfoList;
    /// <summary>
    /// Parallel to obstacleInfoList and allocated by ShowObstacles; slot i holds the pooled object
    /// spawned for entry i, or null.
    /// </summary>
    private GameObject[] obstacleObjs;
    private ObstacleComponent[] obstacleComps;

    public PropSpawnInfo[] propSpawnInfos;
    GameObject[] props;

    public BuffPropInfo[] buffPropInfos;
    GameObject[] buffProps;

    /// <summary>
    /// Unlike props, pickup groups are not spawned by ShowObstacles but by Update once their first
    /// pickup position is in range.
    /// </summary>
    public PickupSpawnGroup[] pickupGroups;

    /// <summary>
    /// Taken from PlayerControl on enable; while it is null Update does nothing.
    /// </summary>
    public Transform playerTrans;

    /// <summary>
    /// Cached in Awake; the putback coroutine compares prop parents against it.
    /// </summary>
    public Transform Self;

    /// <summary>
    /// Set by ShowObstacles only when there are obstacles or pickup groups, and cleared by
    /// PutbackObstacles.
    /// </summary>
    bool startShow = false;

    /// <summary>
    /// Static, so the value is shared by every group. Both distances are compared squared: 120
    /// becomes 14400 and 30 becomes 900.
    /// </summary>
    public static float ShowDistance = 120f;
    public static float HideDistance = 30f;

    /// <summary>
    /// Read by Obstacles after showing this group to set whether the ground allows a driver.
    /// </summary>
    public bool canUseDriver = true;

    public void Awake()
    {
        Self = transform;
    }

    public void OnEnable()
    {
        // If the player does not exist yet, playerTrans stays null and Update stays idle for this
        // enable.
        if (PlayerControl.Instance != null)
            playerTrans = PlayerControl.Instance.trans;
    }

	public void Update()
    {
        if (Master.GameState != GameState.Running)
            return;

        if (playerTrans == null)
            return;
        
        if (startShow)
        {
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                // Entry positions are stored relative to the group, so they are converted each
                // frame and follow the group if it moves.
                Vector3 pos = Self.TransformPoint(obstacleInfoList[i].localPosition);

                // Entries not yet handled are tested for appearing; handled ones are tested for
                // removal.
                if (!obstacleInfoList[i].isSpawned)
                {
                    // At 100 units away the squared distance is 10000, which is under 14400, so
                    // the entry spawns.
                    if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
                    {
                        // isSpawned is set before the roll, so an entry that loses the random roll
                        // is not rolled again on later frames; it stays marked hidden.
                        obstacleInfoList[i].isSpawned = true;
                        obstacleInfoList[i].isHide = false;

                        // Random.Range with ints excludes 101, giving 0 to 100, so the roll runs
                        // 0.00 to 1.00 in steps of 0.01. With randomRate 0.3 the entry is shown on
                        // rolls 0.00 to 0.30, which is 31 of 101 outcomes.
                        if (obstacleInfoList[i].random &&
                             Random.Range(0, 101) / 100f > obstacleInfoList[i].randomRate)
                        {
                            obstacleInfoList[i].isHide = true;
                        }
                        else
                        {
                            // On low quality, flagged entries count as spawned but nothing is
                            // created; obstacleComps[i] stays null, so the removal branch skips
                            // them.
                            if (QualityManager.isLow && obstacleInfoList[i].isDisableOnLow)
                            {
                            }
                            else
                            {
                                GameObject spawnObj = SpawnManager.Instance.GetSpawnObject(obstacleInfoList[i].obstacleID);

                                if (spawnObj != null)
                                {
                                    // Parented under the group so the putback coroutine and the
                                    // group's hierarchy include it.
                                    spawnObj.transform.parent = transform;
                                    ObstacleComponent spawnInfo = spawnObj.GetComponent<ObstacleComponent>();
                                    // Stored even when the component is missing, because the
                                    // removal branch tests this slot to decide whether it can read
                                    // a position.
                                    obstacleComps[i] = spawnInfo;
                                    if (spawnInfo != null)
                                    {
                                        //反序列化
                                        if (obstacleInfoList[i] != null)
                                            spawnInfo.Deserialize(obstacleInfoList[i]);

                                        spawnInfo.Init();
                                    }
                                    // Activated only after Deserialize and Init have configured
                                    // the pooled object.
                                    spawnObj.SetActive(true);
                                    obstacleObjs[i] = spawnObj;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Entries already hidden, whether by the roll or by an earlier removal, are
                    // never checked again until PutbackObstacles resets isSpawned.
                    if (!obstacleInfoList[i].isHide)
                    {
                        if (obstacleComps[i] != null)
                        {
                            Vector3 obstaclePos = obstacleComps[i].ObstacleTrans.position;
                            // A negative dot product means the obstacle lies behind the direction
                            // the player faces; the distance test after it keeps just-passed
                            // obstacles until they are well behind.
                            if (Vector3.Dot(obstaclePos - playerTrans.position, playerTrans.forward) < 0f)
                            {
                                // An obstacle 40 units behind gives 1600, over 900, so it is put
                                // back; one 20 units behind (400) stays.
                                if (Vector3.SqrMagnitude(obstaclePos - playerTrans.position) > HideDistance * HideDistance)
                                {
                                    obstacleInfoList[i].isHide = true;
                                    SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
                                    // Clearing the slot stops the putback coroutine from returning
                                    // the same object a second time.
                                    obstacleObjs[i] = null;
                                }
                            }
                        }
                    }
                }
            }

            // pickupGroups
            if (pickupGroups != null)
            {
                // Pickup groups are only spawned here, never hidden; hiding happens in the putback
                // coroutine.
                for (int i = 0; i < pickupGroups.Length; ++i)
                {
                    if (!pickupGroups[i].isSpawned)
                    {
                        Vector3 pos = pickupGroups[i].StartPickupPosition();

                        if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
                        {
                            pickupGroups[i].ShowPickup();
                            pickupGroups[i].isSpawned = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Obstacles calls this after activating the group. The slot arrays it allocates are what
    /// Update writes into, so Update spawns nothing before this runs.
    /// </summary>
    public void ShowObstacles()
    {
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // New arrays on each call, so slots from an earlier show are dropped.
            obstacleObjs = new GameObject[obstacleInfoList.Length];
            obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
            startShow = true;
        }

        if (propSpawnInfos != null)
        {
            props = new GameObject[propSpawnInfos.Length];

            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                // A prop appears when the roll is under showRate: 0.5 passes on rolls 0.00 to
                // 0.49, 50 of 101 outcomes, and 0 never passes.
                if (Random.Range(0, 101) / 100f < propSpawnInfos[i].showRate)
                {
                    // Props and buff props are spawned right away, without the distance check
                    // obstacles use.
                    GameObject spawnObj = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, propSpawnInfos[i].spawnID);

                    if (spawnObj != null)
                    {
                        spawnObj.transform.parent = transform;
                        spawnObj.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
                        spawnObj.SetActive(true);
                        props[i] = spawnObj;
                    }
                }
            }
        }

        // startShow is also enabled when only pickup groups exist, since Update is what spawns
        // them.
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            startShow = true;
        }

        if (buffPropInfos != null)
        {
            buffProps = new GameObject[buffPropInfos.Length];

            for (int i = 0; i < buffPropInfos.Length; i++)
            {
                if (Random.Range(0, 101) / 100f < buffPropInfos[i].showRate)
                {
                    GameObject spawnObj = SpawnManager.Instance.GetSpawnObject(SpawnType.道具赛道具, buffPropInfos[i].spawnID);

                    if (spawnObj != null)
                    {
                        spawnObj.transform.parent = transform;
                        spawnObj.GetComponent<BaseBuffProp>().DeSerialize(buffPropInfos[i]);
                        spawnObj.SetActive(true);
                        buffProps[i] = spawnObj;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resetting isSpawned lets the next show spawn every entry again; isHide is reassigned
    /// whenever an entry spawns.
    /// </summary>
    public void PutbackObstacles()
    {
        startShow = false;

        for (int i = 0; i < obstacleInfoList.Length; i++)
        {
            obstacleInfoList[i].isSpawned = false;
        }

        // The release itself runs as a coroutine so the work is spread across frames.
        StartCoroutine("PutbackObstaclesCoroutine");
    }

    IEnumerator PutbackObstaclesCoroutine()
    {
        //障碍物对象释放 putbackSpawnObject
        #region Obstacle
        if (obstacleObjs != null && obstacleObjs.Length > 0)
        {
            // Yields once per slot, empty or not, so a group with N obstacle slots takes at least
            // N frames to release them.
            for (int i = obstacleObjs.Length - 1; i >= 0; i--)
            {
                if (obstacleObjs[i] != null)
                {
                    SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
                }
                yield return null;  //减少每帧的处理量(分帧处理)，避免在有大量障碍物需要释放时发生帧数下降
            }
        }
        #endregion

        //道具对象释放 putbackSpawnObject
        #region Prop
        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                // Only props still parented under this group are put back; any moved elsewhere are
                // left alone.
                if (props[i] != null && props[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(props[i]);
                    // Yields only after an actual putback, so empty slots cost no frame.
                    yield return null;  //分帧处理
                }
            }
        }
        #endregion

        #region PickupGroup
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; ++i)
            {
                // Every pickup of a spawned group is hidden by index; the flag is cleared for all
                // groups so they can spawn again on the next show.
                if (pickupGroups[i].isSpawned)                
                {
                    for (int ii = 0; ii < pickupGroups[i].pickupArr.Length; ++ii)
                    {
                        pickupGroups[i].HidePickup(ii);
                    }
                }
                pickupGroups[i].isSpawned = false;
                yield return null;
            }
        }
        #endregion

        //增益道具对象释放 putbackSpawnObject
        #region BuffProp
        if (buffProps != null)
        {
            for (int i = 0; i < buffProps.Length; i++)
            {
                if (buffProps[i] != null && buffProps[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(buffProps[i]);
                    yield return null;  //分帧处理
                }
            }
        }
        #endregion

        #region PickupSpawn
        // Objects registered through addPickupSpawnToList are destroyed through their PickupSpawn
        // instead of being returned to the pool, and the list is emptied for the next cycle.
        if (addPickupSpawnList.Count > 0)
        {
            int count = addPickupSpawnList.Count;
            for (int i = 0; i < count; ++i)
            {
                addPickupSpawnList[i].GetComponent<PickupSpawn>().DestroySelf();
            }
            addPickupSpawnList.Clear();
        }
        #endregion


        //本障碍物区域完成回收后发送消息
        transform.parent.SendMessage("OnPutbackObstaclesObstacleOver");
    }

    /// <summary>
    /// Filled at runtime by callers of addPickupSpawnToList and emptied only at the end of the
    /// putback coroutine.
    /// </summary>
    List<GameObject> addPickupSpawnList = new List<GameObject>();

    /// <summary>
    /// With isSetParent false the object is tracked for destruction without being moved under the
    /// group.
    /// </summary>
    public void addPickupSpawnToList(GameObject spawn, bool isSetParent = true)
    {
        if (isSetParent) spawn.transform.parent = this.transform;
        addPickupSpawnList.Add(spawn);
    }
    #region 编辑用代码

    /// <summary>
    /// Editor step: turns child obstacles, props, pickup groups and buff props into the serialized
    /// arrays, then deletes the converted children.
    /// </summary>
    [ContextMenu("SerializeObstacles")]
    public void SerializeObstacles()
    {
        #region Obstacle序列化
        List<ObstacleComponent> obstacleList = new List<ObstacleComponent>();
        ObstacleComponent[] obstacleArray = GetComponentsInChildren<ObstacleComponent>();
                
        // Only direct children are collected as obstacles, while the other kinds below are
        // gathered from all descendants including inactive ones.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<ObstacleComponent>() != null)
            {
                // An ObstacleID of 0 aborts the whole method before anything is assigned or
                // destroyed, leaving the previous arrays untouched.
                if (transform.GetChild(i).GetComponent<ObstacleComponent>().obstacleID == 0)
				{
					Debug.LogError(transform.GetChild(i).name + " 的 ObstacleID == 0");
					return;
				}

                obstacleList.Add(transform.GetChild(i).GetComponent<ObstacleComponent>());
            }
        }
		
        if (obstacleList != null && obstacleList.Count > 0)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[obstacleList.Count];
			
            // Iterates backwards, but index i still maps entry i to list element i, so the array
            // keeps child order.
            for (int i = obstacleList.Count - 1; i >= 0; i--)
            {
                //0.序列化
                obstacleInfoList[i] = obstacleList[i].Serialized();
                //1.删除
                DestroyImmediate(obstacleList[i].gameObject);
            }
        }
        #endregion

        #region PropSpawn序列化
        PropSpawn[] propSpawns = GetComponentsInChildren<PropSpawn>(true);

        if (propSpawns != null && propSpawns.Length > 0)
        {
            propSpawnInfos = new PropSpawnInfo[propSpawns.Length];

            for (int i = propSpawns.Length - 1; i >= 0; i--)
            {
                //0.序列化
                propSpawnInfos[i] = propSpawns[i].Serialize();
                //1.删除
                DestroyImmediate(propSpawns[i].gameObject);
            }
        }
        #endregion

        #region PickupSpawn
        // Pickup groups stay in the hierarchy; each serializes its own contents and the group
        // keeps references to them.
        pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; ++i )
            {
                pickupGroups[i].Serialize();
            }
        }
        #endregion

        #region BuffPropSpawn序列化
        BaseBuffProp[] buffPropSpawns = GetComponentsInChildren<BaseBuffProp>(true);

        if (buffPropSpawns != null && buffPropSpawns.Length > 0)
        {
            buffPropInfos = new BuffPropInfo[buffPropSpawns.Length];

            for (int i = buffPropSpawns.Length - 1; i >= 0; i--)
            {
                //0.序列化
                buffPropInfos[i] = buffPropSpawns[i].Serialize();
                //1.删除
                DestroyImmediate(buffPropSpawns[i].gameObject);
            }
        }
        #endregion
    }

    /// <summary>
    /// Editor step: rebuilds children from the arrays, but each kind only when no active child of
    /// that kind exists, so running it twice does not duplicate objects.
    /// </summary>
    [ContextMenu("DeserializeObstacles")]
    public void DeserializeObstacles()
    {
        #region Obstacle反序列化
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // GetComponentsInChildren without the includeInactive argument only finds active
            // components.
            if (GetComponentsInChildren<ObstacleComponent>() == null ||
                GetComponentsInChildren<ObstacleComponent>().Length == 0)
            {
                for (int i = 0; i < obstacleInfoList.Length; i++)
                {
                    Debug.Log("对象ID：" + obstacleInfoList[i].obstacleID);

                    GameObject spawnObj = SpawnManager.Instance.GetSpawnObjectInEdit(obstacleInfoList[i].obstacleID);

                    if (spawnObj != null)
                    {
                        spawnObj.transform.parent = transform;
                        // Here the stored transform is applied directly before Deserialize, since
                        // edit-mode objects are laid out immediately.
                        spawnObj.transform.localPosition = obstacleInfoList[i].localPosition;
                        spawnObj.transform.localRotation = obstacleInfoList[i].localRotation;
                        spawnObj.transform.localScale = obstacleInfoList[i].localScale;

                        ObstacleComponent spawnInfo = spawnObj.GetComponent<ObstacleComponent>();
                        spawnInfo.Deserialize(obstacleInfoList[i]);
                    }
                }
            }
        }
        #endregion

        #region PropSpawn反序列化
        if (propSpawnInfos != null)
        {
            if (GetComponentsInChildren<PropSpawn>() == null ||
                GetComponentsInChildren<PropSpawn>().Length == 0)
            {
                for (int i = 0; i < propSpawnInfos.Length; i++)
                {
                    GameObject spawnObj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具, propSpawnInfos[i].spawnID);

                    if (spawnObj != null)
                    {
                        spawnObj.transform.parent = transform;
                        spawnObj.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
                    }
                }
            }
        }
        #endregion

        #region PickupSpawn
        if (pickupGroups != null)
        {
            if (GetComponentsInChildren<PickupSpawn>() == null ||
                GetComponentsInChildren<PickupSpawn>().Length == 0)
            {
                for (int i = 0; i < pickupGroups.Length; ++i)
                {
                    pickupGroups[i].Deserialize();
                }
            }        
        }
        #endregion

        #region BuffPropSpawn反序列化
        if (buffPropInfos != null)
        {
            if (GetComponentsInChildren<BaseBuffProp>() == null ||
                GetComponentsInChildren<BaseBuffProp>().Length == 0)
            {
                for (int i = 0; i < buffPropInfos.Length; i++)
                {
                    GameObject spawnObj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具赛道具, buffPropInfos[i].spawnID);

                    if (spawnObj != null)
                    {
                        spawnObj.transform.parent = transform;
                        spawnObj.GetComponent<BaseBuffProp>().DeSerialize(buffPropInfos[i]);
                    }
                }
            }
        }
        #endregion
    }

    #endregion

}
