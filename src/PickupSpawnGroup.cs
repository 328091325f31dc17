/*
 * Places a group of pooled collectibles at stored local positions, one per frame, and removes them
 * one slot at a time. ShowPickup resets the slots and starts InitPickUp, which may swap one random
 * position for a box (spawnID 5) or for spawnID 2, 3 or 4 and fills every other position with this
 * group's spawnID; HidePickup(id) later returns that slot's object to the pool. In the editor,
 * Serialize records child positions through the path that spawnGroupType selects, and Deserialize
 * rebuilds preview children from them.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

/// <summary>
/// The two values select ManualSerialize or SplineSerialize in Serialize.
/// </summary>
public enum SpawnGroupType {
    手动,
    曲线
}

public class PickupSpawnGroup : MonoBehaviour {

    public Vector3[] position;

    public SpawnGroupType spawnGroupType = SpawnGroupType.曲线;
    public SpawnType spawnType;
    public int spawnID;
    public GameObject[] pickupArr;
    public Transform Self;
    public bool isSpawned = false;
    private bool isDropBinggan;
    private bool isDropBox;
    private int boxPosId = -1;
    public void Awake() {
        Self = transform;
    }
    /// <summary>
    /// World position of the first item, or of the group itself when position is empty.
    /// </summary>
    public Vector3 StartPickupPosition() {
        if (position.Length > 0) {
            return Self.TransformPoint(position[0]);
        } else {
            return Self.position;
        }
    }

    public void ShowPickup() {
        pickupArr = null;
        pickupArr = new GameObject[position.Length];

        boxPosId = -1;

        isDropBinggan = isDropBox = false;
        StartCoroutine("InitPickUp");
    }
    /// <summary>
    /// Here the special roll is made on every call, with no rainbow or tutorial check.
    /// </summary>
    private IEnumerator InitPickUp() {
        isDropBox = ItemDropMgr.IsDropBox();
        // Draws 0 to 99, so one in ten groups without a box gets a special item.
        if (!isDropBox) isDropBinggan = Random.Range(0, 100) < 10;
        if (isDropBox || isDropBinggan) boxPosId = Random.Range(0, position.Length);
        GameObject go = null;

        for (int i = 0; i < position.Length; i++) {
            if (i == boxPosId) {
                int r = 0;
                if (isDropBox) go = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, 5); else {
                    // The integer upper bound is exclusive, so r is 2, 3 or 4, the ids that
                    // PickupSpawn.AddPickupData shows on the run panel.
                    r = Random.Range(2, 5);
                    go = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, r);
                }

                // A null from the pool is logged and kept as a null slot; the logged r is 0 when
                // the box was requested.
                if (go != null) {
                    go.transform.parent = Self;
                    go.transform.localPosition = position[i];
                    go.transform.rotation = Quaternion.Euler(90, 0, 0);
                    go.SetActive(true);
                } else {
                    Debug.Log("Init Pickup == null 1" + r);
                }


            } else {
                go = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);

                if (go != null) {
                    go.transform.parent = Self;
                    go.transform.localPosition = position[i];
                    go.transform.rotation = Quaternion.Euler(90, 0, 0);
                    go.SetActive(true);
                } else {
                    Debug.Log("Init Pickup == null 2");
                }
            }

            // Every pooled object that has a PickupSpawn, special or not, gets Init so its
            // collider and component are re-enabled.
            if (go != null && go.GetComponent<PickupSpawn>() != null) {
                go.GetComponent<PickupSpawn>().Init();
            }
            pickupArr[i] = go;
            yield return 1;
        }
    }
    /// <summary>
    /// id must be a valid slot index; an object no longer childed to the group is not returned,
    /// only its slot is cleared.
    /// </summary>
    public void HidePickup(int id) {

        if (pickupArr[id] != null && pickupArr[id].transform.parent == Self) {
            SpawnManager.Instance.PutbackSpawnObject(pickupArr[id]);
        }

        pickupArr[id] = null;
    }


    [ContextMenu("Serialize")]
    public void Serialize() {
        if (spawnGroupType == SpawnGroupType.曲线) {
            SplineSerialize();
        } else if (spawnGroupType == SpawnGroupType.手动) {
            ManualSerialize();
        }
    }

    /// <summary>
    /// Stores each child's local position, then deletes every child so only the position data
    /// remains.
    /// </summary>
    private void ManualSerialize() {
        int count = transform.childCount;

        if (count == 0)
            return;

        position = new Vector3[count];
        for (int i = 0; i < count; i++) {
            Transform tramsform = transform.GetChild(i);
            position[i] = tramsform.localPosition;
        }


        while (transform.childCount > 0) {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

    }

    //子物体曲线方式
    private void SplineSerialize() {
        int count = transform.childCount;

        if (count == 0)
            return;

        // Children named with the "point" prefix are spline points: a message asks other
        // components to build objects from them and hide the spline controller before positions
        // are read.
        if (transform.GetChild(0).name.Substring(0, 5) == "point") {
            Debug.Log("CreatePickUp");
            gameObject.SendMessage("CreateGolds");
            gameObject.SendMessage("HideSplineController");
            count = transform.childCount;
        }
        position = new Vector3[count];
        for (int i = 0; i < count; i++) {
            Transform tramsform = transform.GetChild(i);
            position[i] = tramsform.localPosition;
        }


        while (transform.childCount > 0) {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }

    }

    public void Deserialize() {
        // Skips when children exist, so a preview is not spawned twice.
        if (transform.childCount > 0) return;

        GameObject go = null;
        for (int i = 0; i < position.Length; i++) {
            go = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.收集物, spawnID);
            go.transform.parent = transform;
            go.transform.localPosition = position[i];
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            go.SetActive(true);
        }


    }
}
