/*
 * Numbers the five role attributes 1 to 5 and gives them English aliases; END and Max equal 6, and
 * LevelExpType supplies the keys for experience config entries.
 */
using UnityEngine;

public enum RolePropType {

    总计 = 0,
    金币加成 = 1,
    道具加成 = 2,
    速度加成 = 3,
    攻击加成 = 4,
    暴击加成 = 5,
    END,
    Max = END,
    FightExp = 7,
    CriticalRate = 暴击加成,
    EffectDuration = 道具加成,
    GunAttack = 攻击加成,
    GunGold = 金币加成,
    Speed = 速度加成,
    property = END,
}

public enum LevelExpType {
	首次过关 = 1,
	首次失败 = 2,
	重复过关 = 3,
	重复失败 = 4,
}
