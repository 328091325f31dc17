/*
 * Holds numeric codes for bullet casters, pool categories, bullet patterns, props and pet skills,
 * each value set explicitly.
 */
using UnityEngine;

public enum BulletCaster
{
    玩家 = 1,
    敌人 = 2,
    无 = 3,
}

public enum GameObjectPoolType
{
    空 = 0,
    子弹 = 1,
    敌人 = 2,
    收集物 = 3,
    特效 = 4,
    道具 = 5,
    其他 = 6,
}

public enum BulletType
{
    直射 = 1,
    散弹 = 2,
    /// <summary>
    /// The multi-row patterns start at 21, so codes 3 through 20 are unused.
    /// </summary>
    双排分散 = 21,
    单排直线 = 22,
    三排直线 = 23,
    双排直线 = 24,
}

public enum TempPropType
{
    Shield = 3,//护盾
    DoubleCoin = 4,//双倍金币
    FlyMagnet = 5,//大吸铁石
    Magnet = 20,
    StartRideShark = 21,//鲨鱼
}
/// <summary>
/// Has the same names and numbers as TempPropType, so casting a value between the two keeps the
/// same-named member.
/// </summary>
public enum ShoooterPropType
{
    Shield = 3,//护盾
    DoubleCoin = 4,//双倍金币
    FlyMagnet = 5,//大吸铁石
    Magnet = 20,
    StartRideShark = 21,//鲨鱼
}
public enum TempPetSKillType
{
    None = 0,
    SpeedUp = 1,
    Fly = 2,
    Magnet = 3,//吸铁石
    GrowUp = 4,//成长
    ClearObstacle = 5,
    Resurrect = 6,
    DeathGoOn = 7,
    ObstacleToGold = 8,//障碍物变金币
    Shield = 9, //护盾
}
