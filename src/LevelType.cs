/// <summary>
/// Goal of a level, as levelData.levelType stores it (numbered as levelTypeInUI); GOLD and ENDLESS
/// are the level kinds that SelectModelUI stores under MODEL_LEVEL_TYPE.
/// </summary>
public enum LevelType
{
    GetPickup = 1,
    GetObstacle,
    GetProp,
    RunDistance,
    RunTime,
    KillBoss,
    CatchNPC,
    CatchRide,
    BuffPropMatch,
    BossWar,
    GOLD,
    ENDLESS,
}
