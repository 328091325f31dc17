/*
 * Event payload tagged RoleAttrUpgradeEvent that carries an attribute type, its level before and
 * after, and a level-up flag; RolePropertyManager refills and redispatches one shared instance.
 */
using UnityEngine;

/// <summary>
/// 角色属性升级
/// </summary>
public class RoleAttrUpgradeEvent : GameEvent {
    public const string EVT_TAG = "RoleAttrUpgradeEvent";

    public RolePropType mType;
    public int preLevel;
    public int curLevel;

    public bool isLevelUp;// 是否等级提升

    public RoleAttrUpgradeEvent(RolePropType type, int preLevel, int curLevel,bool isLevelUp)
        : base(EVT_TAG){
        mType = type;
        this.preLevel = preLevel;
        this.curLevel = curLevel;
        this.isLevelUp = isLevelUp;
    }
}
