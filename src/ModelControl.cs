/*
 * Gives an enemy model a hit point and plays its hit and death feedback. On enable it makes sure a
 * hit point exists, taking a child named HitPos or creating one. onBulletHit plays a sound and
 * places a 特效 2 effect at that point. playDie fires the IsDie trigger and places a 特效 1 effect at
 * the model's position.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {
    public Transform modelTarget = null;
    public Transform hitPosTrans;
    public Transform endPoint;
    private Animator ani = null;
    void Awake() {
        if (modelTarget == null)
            return;
        // ani stays null when modelTarget is unset, and playDie then only spawns the effect.
        ani = modelTarget.GetComponent<Animator>();
    }

    void OnEnable() {
        if (hitPosTrans == null) {
            hitPosTrans = transform.FindChild("HitPos");
            if (hitPosTrans == null) {
                generateHitPos(new Vector3(0, 0, -0.5f));
            }
        }
    }

    public void generateHitPos(Vector3 offset) {
        // Does nothing if a hit point already exists, so the offset applies only the first time.
        if (hitPosTrans == null) {
            GameObject obj = new GameObject();
            obj.name = "HitPos";
            obj.transform.parent = transform;
            obj.transform.localPosition = offset;
            hitPosTrans = obj.transform;
        }
    }

    public void onBulletHit() {
        ShooterMusicManager.instance.playSound(ShooterSoundType.被攻击);
        GameObject obj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效,2);
        if (obj != null) {
            obj.transform.position = getHitPos().position;
            obj.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        }
    }

    public Transform getHitPos() {
        return hitPosTrans;
    }

    public Transform getEndPoint() {
        return endPoint;
    }

    public void playDie() {
        if (ani != null && ani.gameObject.activeSelf) {
            ani.SetTrigger("IsDie");
        }

        GameObject obj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 1);
        if (obj != null) {
            obj.transform.position = transform.position;
            obj.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        }
    }
}
