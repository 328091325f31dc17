/*
 * Floats a pickup inside limits derived from the game's width and height until the player touches
 * it, then passes its buff data to the player and returns itself to the 道具 pool under its buff
 * type's integer id.
 */
using UnityEngine;

public class ShooterPropItem : MonoBehaviour {
    public ShooterCharacterBuffData data;
    private UnityEngine.Transform mTrans;

    public float dropSpeed = 0;
    private float lifeTime = 0;
    private bool isMove = false;
    private Vector3 moveDir = Vector3.zero;
    private Rect limitRect = default(Rect);
    void OnEnable() {
        data.buffcurDuration = 0;
        lifeTime = 0;
        isMove = true;
        mTrans = transform;
        limitRect.x = -ShooterGameManager.instance.width * 0.5f;
        // limitRect.width holds the right x edge and height the top z edge; with height 20 the top
        // is 10 and the downward bounce line, height * 0.5, is 5.
        limitRect.width = ShooterGameManager.instance.width * 0.5f;
        limitRect.y = -ShooterGameManager.instance.height * 0.4f;
        limitRect.height = ShooterGameManager.instance.height * 0.5f;
        // The step is scaled by the deltaTime of the enabling frame and then applied unchanged on
        // each Update.
        moveDir = new Vector3(Random.Range(-0.7f, 0.7f) * Time.deltaTime, 0, 1f * Time.deltaTime);
    }

    void OnDisable() {
        isMove = false;
    }

    void Update() {
        if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中)
            return;
        if (!isMove)
            return;
        moveTrans();
    }

    void moveTrans() {
        mTrans.Translate(moveDir);

        if (mTrans.localPosition.x <= limitRect.x)
            moveDir.x *= -1;
        if (mTrans.localPosition.x >= limitRect.width) {
            moveDir.x *= -1;
        }

        // Checking moveDir.z < 0 flips only a downward move, so the item cannot flip back and
        // forth while it is below the line.
        if (moveDir.z < 0 && mTrans.localPosition.z <= limitRect.height * 0.5f) {
            moveDir.z *= -1;
        }

        if (mTrans.localPosition.z >= limitRect.height) {
            moveDir.z *= -1;
        }
    }

    void OnTriggerEnter(Collider col) {
        if (col.CompareTag("Player")) {
            Debug.Log("玩家获得道具：" + data.buffType);
            onCollected();
        }
    }

    void onCollected() {
        isMove = false;
        ShooterPlayerControl.instance.onGotPropItem(data);
        ShooterAssetManager.instance.addObject(gameObject, GameObjectPoolType.道具, (int)data.buffType);
    }
}
