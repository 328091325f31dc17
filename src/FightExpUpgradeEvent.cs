/*
 * Event payload tagged FightExpUpgradeEvent that carries fight experience before and after a
 * change and whether it caused a level-up; RolePropertyManager refills and reuses one instance.
 */
using UnityEngine;

/// <summary>
/// 战斗经验增加
/// </summary>
public class FightExpUpgradeEvent : GameEvent {
    public const string EVT_TAG = "FightExpUpgradeEvent";

    public bool isLevelUp;// 是否等级提升
    public float preExp;
    public float curExp;

    public FightExpUpgradeEvent(float preExp,float curExp,bool isLevelUp)
        : base(EVT_TAG){
        this.preExp = preExp;
        this.curExp = curExp;
        this.isLevelUp = isLevelUp;
    }
}
