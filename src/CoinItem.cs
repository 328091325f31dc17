/*
 * Moves a dropped coin in two phases and collects it when it nears the player. init sets a landing
 * point, and Update eases the coin there first. After that, the coin either slides backwards along
 * its local z or, while the player has the 吸铁石 buff, is pulled toward the player. Within 1.5 units
 * it pays one coin, shows an effect, plays a sound and returns itself to the 收集物 pool.
 */
using UnityEngine;

public class CoinItem : MonoBehaviour {
    public float dropSpeed = 15;
    private Vector3 targetPos = Vector3.zero;
    private float targetZ = 0;
    private float moveDis = 0;
    private bool isMove = false;
    private float lifeTime = 0;

    private Transform playerTrans = null;
    private ShooterCharacterData playerData = null;
    private bool isInited = false;
    private Transform mTrans;
    private bool isAutoCollect = false;
    private float tempTime = 0;
    void Start() {
        if (ShooterPlayerControl.instance != null) {
            playerTrans = ShooterPlayerControl.instance.transform;
            playerData = ShooterPlayerControl.instance.characterData;
        }
    }

    void OnEnable() {
        if (ShooterPlayerControl.instance != null) {
            playerTrans = ShooterPlayerControl.instance.transform;
            playerData = ShooterPlayerControl.instance.characterData;
        }

        lifeTime = 0;
        isMove = true;
        // init uses the mTrans cached here, so init must be called after this enable.
        mTrans = transform;
        if (playerData != null) {
            isAutoCollect = playerData.isHaveBuff(BUFF类型.吸铁石);
        }
    }

    void OnDisable() {
        isMove = false;
    }

    public void init(Vector3 _targetPos) {
        targetPos = _targetPos;
        isInited = false;
        targetZ = Mathf.Abs(mTrans.position.z - targetPos.z);
    }

    void Update() {
        if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中)
            return;
        if (!isMove)
            return;


        if (!isInited) {
            moveInitPos();

        } else {
            moveCoin();

        }

        // The buff is rechecked every 0.3 seconds rather than every frame, so a magnet picked up
        // mid-flight takes effect within that window.
        tempTime += Time.deltaTime;
        if (tempTime >= 0.3f) {
            tempTime = 0;
            isAutoCollect = playerData.isHaveBuff(BUFF类型.吸铁石);
        }
    }

    void moveInitPos() {
        // With dropSpeed 15 at 60 fps the Lerp factor is 15 × 0.0167 × 0.75 ≈ 0.19, so each frame
        // closes about a fifth of the remaining gap; the phase ends within 1 unit of the target.
        mTrans.localPosition = Vector3.Lerp(mTrans.localPosition, targetPos, dropSpeed * Time.deltaTime * 0.75f);
        if (Vector3.Distance(mTrans.localPosition, targetPos) <= 1) {
            isInited = true;
        }
    }

    void moveCoin() {
        moveDis = dropSpeed * Time.deltaTime;

        if (isAutoCollect) {
            mTrans.position = Vector3.Lerp(mTrans.position, playerTrans.position, (moveDis * .5f));

        } else {
            // Without the magnet the coin steps moveDis backwards along its local z, which is 0.25
            // units per frame at dropSpeed 15 and 60 fps.
            mTrans.Translate(0, 0, -moveDis);
        }

        if (Vector3.Distance(mTrans.position, playerTrans.position) <= 1.5f) {
            onCollected();
        }
    }

    void onCollected() {
        ShooterGameManager.instance.onGotCoin(1);

        GameObject obj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 6);
        if (obj != null) {
            obj.transform.position = mTrans.position;
            obj.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        }
        ShooterMusicManager.instance.playSound(ShooterSoundType.拾取金币);
        ShooterAssetManager.instance.addObject(gameObject, GameObjectPoolType.收集物, 1);
    }
}
