/*
 * One enemy inside an enemy group, with its own copy of the enemy data and life scaled by
 * lifeMult. It loses life from bullets and dies on touching the player. Dying plays a sound and an
 * effect, drops coins, hides the object and reports to the parent group. canHit keeps death from
 * running twice.
 */
using UnityEngine;

/// <summary>
/// 对应数据表里的怪物组，组里的怪
/// </summary>
public class EnemyGroupItem : MonoBehaviour {
    /**怪物组的父类 */
    [HideInInspector]
    public EnemyGroupControl parent;
    /**怪物数据 */
    [HideInInspector]
    public EnemyData data;
    /**碰撞盒 */
    private ModelControl modelContrl = null;
    [HideInInspector]
    public bool canHit = true;
    public float lifeMult = 1;
    public bool isbomb = false;
    /// <summary>
    /// Must run before any hit. Life is scaled on the clone before data.init, so 100 life with
    /// lifeMult 1.5 gives 150.
    /// </summary>
    public void init(EnemyGroupControl parent,EnemyData _data) {
        this.parent = parent;
        data = _data.clone();
        data.life *= lifeMult;
        data.init();
        modelContrl = GetComponent<ModelControl>();
        canHit = true;
    }
    public float getCurrentLife() {
        return data.getCurrentLife();
    }
    void OnTriggerEnter(Collider col)
    {
        // A dead item ignores further triggers, so it deals no more contact damage.
        if (getCurrentLife() <= 0) return;
        if (col.CompareTag("Player"))
        {
            ShooterPlayerControl player =   col.GetComponent<ShooterPlayerControl>();
            if (player != null)
            {
                // The item dies first, then the player takes this enemy's damage.
                onDead();
                player.onHited(data.damage);
            }
        }
    }
    public void onBulletHit(BulletData bulletData)
    {
        // Bullet damage is subtracted. At zero or below the item dies, otherwise the hit sound
        // plays.
        data.addLife(-bulletData.getCurDamage());
        if (data.getCurrentLife() <= 0)
        {
            onDead();
        }
        else
        {
            ShooterMusicManager.instance.playSound(ShooterSoundType.被攻击);
        }
        //生成击中特效
        GameObject effect = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 2);
        if (effect != null)
        {
            effect.transform.position = modelContrl.getHitPos().position;
            effect.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        }
    }
    public virtual void onDead(bool isShowEffect = true) {
        if (!canHit) return;
        //采用爆炸音效
        if (isShowEffect)
        {
            if (isbomb)
                ShooterMusicManager.instance.playSound(ShooterSoundType.炸弹爆炸);
            else
                ShooterMusicManager.instance.playSound(ShooterSoundType.爆炸声音);
        }
        // Lowers life by 9999 so later life checks treat the item as dead. canHit then blocks a
        // second death.
        data.addLife(-9999);
        canHit = false;
        // With isShowEffect false there is no explosion, but coins still drop.
        GameObject effect = isShowEffect ? ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 1) : null;
        if (effect != null)
        {
            effect.transform.position = transform.position;
            effect.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        }
        //生成金币
        ShooterAssetManager.instance.dropCoin(transform.position, data.dropCoin);
        gameObject.SetActive(false);
        // The group is told last, after the object is hidden and coins are dropped.
        parent.onItemDead(this);
    }
}
