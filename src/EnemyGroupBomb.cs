/*
 * A bomb enemy: when it dies, it also kills each still-hittable item in destroyItems, without
 * their sounds or effects.
 */
using UnityEngine;

/// <summary>
/// 炸弹类敌人
/// </summary>
public class EnemyGroupBomb : EnemyGroupItem
{
    public EnemyGroupItem[] destroyItems;
    void Start () {
        // Set here so the base onDead plays the bomb sound.
        isbomb = true;
	}
    public override void onDead(bool isShowEffect = true)
    {
        base.onDead(isShowEffect);
        for (int i = 0; i < destroyItems.Length; i++)
        {
            if(destroyItems[i] != null)
            {
                if(destroyItems[i].canHit)
                    destroyItems[i].onDead(false);
            }
        }
    }
}
