/*
 * Declares the integer-backed enums shared by the level mode: page and button ids, level goal and
 * in-game UI modes, level status and entry results, reward limits, result-screen layouts and
 * replay rewards. Several enums give one value two names, so a switch cannot list both names as
 * separate cases.
 */
using UnityEngine;
using System;

public enum ModelLevelPageID
{
    大地图                = 7,
    关卡描述界面         = 20,
    关卡结算界面         = 21,
    翻牌界面           = 23,
}

public enum ModelLevelButtonID
{
    选关界面无尽按钮       = 13,
    星级奖励按钮          = 14,
    选关界面十连抽按钮      = 15,
    关卡描述领取VIP按钮    = 17,
    关卡描述我要变强按钮   = 18,
    关卡结算领取VIP按钮    = 28,
    关卡结算升级按钮      = 29,
    关卡按钮            =38,
    VIP卡牌            =39,
    领取全部按钮         = 40,
    重新挑战           =41,
    强力开局   =42,
    /// <summary>
    /// POWER_START_GAME shares value 42 with the member above, so ToString may return either name.
    /// </summary>
    POWER_START_GAME = 强力开局,
}

public enum LevelCompleteType
{
    Distance,
    Time,
}

[Serializable]
public enum UIModeType//游戏中的UI模式
{
    /// <summary>
    /// Numbering starts at 1, so default(UIModeType) is 0 and matches no named member.
    /// </summary>
    NormalShow = 1,//搜集物体
    TimeAdd,//时间增加
    TimeLimit,//倒计时
    PropRace,//道具
}

/// <summary>
/// 关卡目标类型 //属性名不许改动 ，UI根据这个类型指定读取UI的相应数据
/// </summary>
public enum levelTypeInUI
{
    GetPickup = 1,          // 搜集物体1
    GetObstacle,            // 搜集障碍物
    GetProp,                // 搜集道具
    RunDistance,            // 行走距离
    RunTime,                // 行走时间
    KillBoss,               // 击杀BOSS
    CatchNPC,               // 捕获NPC
    CatchRide,              // 捕获可骑乘动物
    BuffPropMatch,          // 带着 Buff 道具过关
    BossWar,                // BOSS 对战
    /// <summary>
    /// GetPickup = 1 counts up to BossWar = 10, so the explicit 11 continues without a gap or
    /// clash.
    /// </summary>
    SELECT = 11,
    TRANSPOSE = 12,
    CROSS = 13,
    LINE = 14,
    RC = 15,
}

public enum DropType
{
    Coin,
    Prop,
    Diamond_Pay,
    PetGift,
    ActivityGift,
}

[Serializable]
public enum PlayAnimaType
{
    一次,
    总是,
    随机,
    不播放,
}

public enum MapRoleAniStatue
{
    None,
    Jump,
    Dwon,
}

/// <summary>
/// 关卡开启状态
/// </summary>
public enum LevelStatue
{
    Close = 0,//关闭
    Open,//开启
    Lock = 2,//锁关卡，不能选择这一关，比如在极限模式下，关卡内容和前一关一样的，就不让玩家再次选择这关，人物直接走到第2关
    Complete = 3,
        }

/// <summary>
///开启关卡的时候，检测关卡的开始条件，小于0 就开启关卡
/// </summary>
[Serializable]
public enum EnterGameResult
{
    Success=0,
    Last_Level_Not_Complete=1,
    Lock_Physical=2,
    Lock_Star=3,
}


[Serializable]
public enum ModeDegree
{
    Easy,
    Normal,
    Hard,
}
public enum PlayMusicID
{
    获得奖励,
    切换界面,
    按钮点击,
    返回按钮,
    /// <summary>
    /// These English names alias the members above; for example, BUTTON_CLICK equals 按钮点击 (2).
    /// </summary>
    BUTTON_CLICK = 按钮点击,
    BUTTON_CLICK_BACK = 返回按钮,
    REOING_REWARD = 获得奖励,
    MENU = 切换界面,
}

public enum LevelRewardType
{
    关闭 = 0,//未开启
    每天限制次数,
    总共挑战次数, //挑战玩法中，总仅能挑战x次
    无限制,
    总共成功次数,//挑战玩法中，总仅能成功挑战x次
    每天成功次数,
    /// <summary>
    /// The aliases add no new values, so Random = 6 and BigWheel = 7 follow the six members
    /// numbered 0 to 5.
    /// </summary>
    None = 关闭,
    NONE = 关闭,
    DIAMOND_DAY = 每天限制次数,
    THREE_STAR = 总共挑战次数,
    DIAMOND = 无限制,
    PASS_TIMES = 总共成功次数,
    PASS_TIMES_DAY = 每天成功次数,
    Random = 6,
    BigWheel = 7,
}

public enum LevelResultShowType
{
    V1 = 0,//胜利页面(大列表奖励)、失败页面向左平移(复活按钮模式)
    V2, //胜利页面(大列表奖励)、失败页面向左平移(二阶段转轮盘模式)
    V3,//胜利页面拆分为两部分(新胜利奖励界面->领取各种奖励转的小页面)、失败页面还是向左平移，但是不转轮盘
    /// <summary>
    /// Normal equals V1 (0) and Extra equals V2 (1); V3 (2) has no alias.
    /// </summary>
    Normal = V1,
    Extra = V2,
}


public enum ReplayReward
{
    Double_Target,
    Speed_Up,
    Add_Boomb,
    Add_Grass,
    QUICK_TARGET = Double_Target,
    QUICK_FINISH = Speed_Up,
    /// <summary>
    /// Double_Target through Add_Grass take 0 to 3, so 4 and 5 come next and clash with none of
    /// them.
    /// </summary>
    GIFT_SELECTEICEAX = 4,
    GIFT_TRANSFERICEAX = 5,
}
