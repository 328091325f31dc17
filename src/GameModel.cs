/// <summary>
/// Game modes, stored under G_DataType.GameModel. Names of one mode share its value: MODE 1 is a
/// plain run, 2 a level, 4 an activity (MainUI, UIActivityListPanel).
/// </summary>
public enum GameModel
{
    Normal = 1, NORMAL_MODE = 1, 无尽模式 = 1, Endless = 1,
    Level = 2, LevelMode = 2, MODEL_LEVEL = 2,
    Fly = 3, 炫飞模式 = 3, RushMode = 3,
    Activity = 4, 活动模式 = 4, MODEL_ACTIVITY = 4, Action = 4, Bear = 4,
    KingArena = 5, 争霸赛 = 5, Competition = 5, GameModel_Casion = 5,
    Timing = 6,
    ACTIVITY_LEVEL = 7,
    MODEL_SHOOTER = 8,
    cooking = 10,
    TelephoneCharge = 11,
    WarRoom = 12,
    GAME_MODEL_MARK = 14,
    ANIMAL = 15,
    ROWING_TYPE = 16, REOWING = 16,
    ROWINGLOVE_TYPE = 17,
    UNDER_TYPE = 18,
    FISH_TYPE = 19,
    LIFE_TYPE = 20,
    BoatRos = 21,
}
