/*
 * Lays out a row of pickups at stored local positions under this object, one per frame, and clears
 * them again. ShowCoin resets the shared state and starts InitCoin, which may turn one randomly
 * chosen position into a special item (the TresureBox object or one of three other AssetManager
 * objects) and fills every other position with pooled gold. HideGold reads the coins array and
 * boxPosId that ShowCoin and InitCoin set, returning pooled coins and destroying the special item.
 * In the editor, Serialize turns child objects into goldPosition entries and Deserialize rebuilds
 * preview children from them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GoldSpawn : MonoBehaviour {
    public Vector3[] goldPosition;
    public GameObject[] coins;
    private Transform Self;
    /// <summary>
    /// Index into goldPosition that holds the special item, or -1 when this layout has none;
    /// HideGold uses it to tell that slot apart from pooled coins.
    /// </summary>
    private int boxPosId = -1;
    private bool isDropBinggan;
    private bool isDropBox;
    public void Awake() {
        Self = transform;
    }

    public void ShowCoin() {
        coins = null;
        coins = new GameObject[goldPosition.Length];

        boxPosId = -1;
        isDropBinggan = isDropBox = false;
        // Started by name; the coroutine fills coins over several frames, so later slots stay null
        // until their frame has run.
        StartCoroutine("InitCoin");
    }
    private IEnumerator InitCoin() {
        // The special-item roll happens only when RainbowManger exists and neither rainbow mode
        // nor the tutorial is active; otherwise boxPosId stays -1 and every slot gets gold.
        if (RainbowManger.instance != null && !RainbowManger.instance.isInRainbow && !TutorialManager.instance.isTutorial) {
            isDropBox = ItemDropMgr.IsDropBox();
            // Integer Random.Range excludes its maximum, so this draws 0 to 99 and succeeds for 10
            // of 100 values, a 10% chance, tried only when no box drops.
            if (!isDropBox) isDropBinggan = Random.Range(0, 100) < 10;
            if (isDropBox || isDropBinggan) boxPosId = Random.Range(0, goldPosition.Length);
        }
        GameObject go = null;
        for (int i = 0; i < goldPosition.Length; i++) {
            if (i == boxPosId) {
                if (isDropBox) go = AssetManager.instance.GetTresureBox(); else {
                    // r is 0, 1 or 2 with equal odds, choosing one of the three asset getters
                    // below.
                    int r = Random.Range(0, 3);
                    if (r == 0)
                        go = AssetManager.instance.GetBingGanHe();
                    else if (r == 1)
                        go = AssetManager.instance.GetHanBao();
                    else if (r == 2)
                        go = AssetManager.instance.GetXueGao();
                }
                go.transform.parent = Self;
                go.transform.localPosition = goldPosition[i];
                go.transform.rotation = Quaternion.Euler(90, 0, 0);
                go.SetActive(true);
            } else {
                go = SpawnManager.Instance.GetSpawnObject(SpawnType.Gold);
                go.transform.parent = Self;
                go.transform.localPosition = goldPosition[i];
                go.transform.rotation = Quaternion.Euler(90, 0, 0);
                go.SetActive(true);
            }
            if (i == boxPosId) {
                // TresureBox.Init records the current localPosition as its base height, so it must
                // run after the position is set above; the other special items get no Init call.
                if (isDropBox) go.GetComponent<TresureBox>().Init();
            } else {
                go.GetComponent<PickupSpawn>().Init();
            }

            coins[i] = go;
            // Waits one frame per placed object, spreading a long row over several frames.
            yield return 1;
        }
    }
    public void HideGold() {
        for (int i = 0; i < coins.Length; i++) {
            // The special item came from AssetManager rather than the spawn pool, so it is
            // destroyed instead of put back.
            if (boxPosId == i)
                Destroy(coins[i]);
            else if (coins[i] != null && coins[i].transform.parent == Self) {
                SpawnManager.Instance.PutbackSpawnObject(coins[i]);
            }
            coins[i] = null;
        }
        boxPosId = -1;

    }

    [ContextMenu("Serialize")]
    public void Serialize() {
        int count = transform.childCount;

        if (count == 0) return;

        //若有Curve则代表先转换曲线到子物体.
        if (transform.GetChild(0).name.Substring(0, 5) == "point") {
            Debug.Log("CreateGolds");
            gameObject.SendMessage("CreateGolds");
            gameObject.SendMessage("HideSplineController");
            count = transform.childCount;
        }

        goldPosition = new Vector3[count];
        for (int i = 0; i < count; i++) {
            goldPosition[i] = transform.GetChild(i).localPosition;
        }
        // Always removes index 0, because destroying a child shifts the rest down;
        // DestroyImmediate is used since this runs as an editor context-menu command.
        while (transform.childCount > 0) {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    public void Deserialize() {
        // Returns when any children exist, so repeated calls do not stack a second preview set.
        if (transform.childCount > 0) return;

        GameObject go = null;
        for (int i = 0; i < goldPosition.Length; i++) {
            go = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.Gold);
            go.transform.parent = transform;
            go.transform.localPosition = goldPosition[i];
            go.transform.rotation = Quaternion.Euler(90, 0, 0);
            go.SetActive(true);
        }
    }
}
