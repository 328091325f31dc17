/*
 * Spreads a burst of coins from a point: dropCoin starts a coroutine that takes one 收集物 object per
 * frame from ShooterAssetManager, places it at the point under the moving container and gives it a
 * random landing spot nearby.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CoinDroper : MonoBehaviour {
    private int count = 0;
    public void dropCoin(Vector3 pos, int _count) {
        this.count = _count;
        StartCoroutine("doDropCoin", pos);
    }

    IEnumerator doDropCoin(Vector3 pos) {
        GameObject item = null;
        Vector3 dir = Vector3.one;
        // StartCoroutine runs this up to the first yield at once, so the count is read here and
        // stays fixed for this burst.
        int createCount = this.count;
        for (int i = 0; i < createCount; i++) {
            dir = new Vector3(Random.Range(-2.5f, 2.5f), 0, Random.Range(1f, 4f));
            item = ShooterAssetManager.instance.getObject(GameObjectPoolType.收集物, 1);
            if (item != null) {
                item.transform.position = pos;
                item.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
                item.GetComponent<CoinItem>().init((item.transform.localPosition + dir));
            }
            yield return 1;
        }
    }
}
