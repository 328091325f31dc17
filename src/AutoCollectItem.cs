/*
 * Each time the object is enabled it schedules destroyThis with Invoke, which after
 * autoCollectTime seconds hands the GameObject back to ShooterAssetManager under its type and id.
 */
using UnityEngine;

public class AutoCollectItem : MonoBehaviour {
    public GameObjectPoolType type;
    public int id = 1;
    public float autoCollectTime = 2;
    private bool isEnable = false;
    private float liveTime = 0;
    void OnEnable() {
        liveTime = 0;
        isEnable = true;
        Invoke("destroyThis", autoCollectTime);
    }

    void OnDisable() {
        isEnable = false;
    }

    void destroyThis() {
        ShooterAssetManager.instance.addObject(gameObject, type, id);
        isEnable = false;
    }
}
