/*
 * Gives numeric ids to UI pages and buttons and forwards them as logs through
 * AldeniaManager.instance.logSender.SendDebugLog, with a flag that tells page logs from button
 * logs. Many enum members are aliases of earlier ones, so several names send the same number. Both
 * helpers depend on AldeniaManager.instance and its logSender being set before any call.
 */
using UnityEngine;

/// <summary>
/// Page values have gaps (1, 3, 14, 24-29 and 41 are not assigned), so a new page id should be
/// checked against this list and the alias block below.
/// </summary>
public enum PageIDs {

    选人界面 = 2,
    宠物界面 = 4,
    坐骑界面 = 5,
    变身界面 = 6,
    选关界面 = 7,

    关前推送界面 = 8, 
    结算推送界面 = 9,
    升级界面 = 10,
    游戏中升级界面 = 11, 

    商店界面 = 12, 
    十连抽界面 = 13,

    VIP界面 = 15, 
    运行界面 = 16,
    死亡复活界面 = 17, 
    提升能力界面 = 18, 

    待机界面 = 19,
    关卡描述界面 = 20,
    大礼包界面 = 21,
    关卡结算界面 = 22,
    翻牌界面 = 23,

    活动列表界面 = 30,
    话费赛死亡复活界面 = 31, 

    花费赛结算界面 = 32,
    红包赛介绍界面 = 33, 
    红包炸弹礼包界面 = 34, 
    红包赛死亡复活界面 = 35, 
    BOSS战入场券获得界面 = 36, 
    BOSS战介绍界面 = 37,
    BOSS战死亡复活界面 = 38,
    关卡活动推送界面 = 39,
    关卡结算奖励界面 = 40,
    武器推送界面_选人界面 = 42,
	无尽模式结算界面 = 43,
	选人界面_提示解锁人物界面 = 44,
    宠物飞行界面 = 45,
    饲料不足界面 = 46,
    强力开局 = 47,
    /// <summary>
    /// From here on most members alias earlier pages, so the log cannot tell them apart; for
    /// example, ResultPanel and GAME_RESULT_FAIL_PAGE both send 22.
    /// </summary>
    PAGE_VIP_MESSAGE = VIP界面,
    Card = 翻牌界面,
    基础界面选关界面 = 选关界面,
    基础界面VIP界面 = VIP界面,
    ResultPanel = 关卡结算界面,
    ModelLevelUI = 关卡描述界面,
    GAMERUNNING = 运行界面,
    Main = 选人界面,
    PAGE_PET_CHOOSE = 宠物界面,
    GAME_RESULT_FAIL_PAGE = 关卡结算界面,
    MODEL_LEVEL_SELECT_PAGE = 关卡描述界面,
    PAGE_EXCHANGE_PROP = 关前推送界面,
    Relive = 死亡复活界面,
    NoRelive = 结算推送界面,
    GiftBar = 大礼包界面,
    pageRider = 坐骑界面,
    RoleUpgrade = 升级界面,
    XUAN_QU_FU_VIP = VIP界面,
    OPEN_SELECT_MODEL_UI = 待机界面,
    Skin = 变身界面,
    Store = 商店界面,
    悬赏令互动界面 = 活动列表界面,
    BOSS_ACTIVITY = BOSS战介绍界面,
    BOSS_REVIVE = BOSS战死亡复活界面,
    游戏开始界面 = BOSS战入场券获得界面,
    游戏启动界面 = 红包炸弹礼包界面,
    UI_PET_FLY_PAGE = 饲料不足界面,
    红包救活 = 红包赛死亡复活界面,
    /// <summary>
    /// This is the only new number in the alias block, so 48 is taken and the next free page id is
    /// 49.
    /// </summary>
    红包赛换乘 = 48,
    UpgradeAll = 提升能力界面,
    InGameUpgrade = 游戏中升级界面,
}

/// <summary>
/// Button values run without gaps from 0 to 53; the alias block below adds 54, 55 and 56, so the
/// next free id is 57.
/// </summary>
public enum ButtonID {

    关卡模式按钮 = 0,
    无尽模式按钮 = 1,

    选人界面大礼包按钮 = 2,
    选人界面升级按钮 = 3,
    选人界面开始游戏按钮 = 4,

    变身界面升级按钮 = 5,

    宠物界面升级按钮 = 6,
    宠物界面冒险按钮 = 7,

    坐骑界面升级按钮 = 8,
    坐骑界面冒险按钮 = 9,

    升级界面升级按钮 = 10,
    升级界面一键满级按钮 = 11,

    商店界面按钮 = 12,

    选关界面无尽按钮 = 13,
    星级奖励按钮 = 14,
    选关界面十连抽按钮 = 15,
    关前推送购买按钮 = 16,
    关卡描述领取VIP按钮 = 17,
    关卡描述我要变强按钮 = 18,
    VIP领取按钮 = 19,
    结算推送购买按钮 = 20,

    复活购买按钮 = 21,
    复活按钮 = 22,
    游戏中升级 = 23,
    游戏中一键满级 = 24,

    十连抽单次按钮 = 25,
    十连抽十次按钮 = 26,
    十连抽再来一次按钮 = 27,
    关卡结算领取VIP按钮 = 28,
    关卡结算升级按钮 = 29,
    运行界面坐骑图标按钮 = 30,

    运行界面护盾道具按钮 = 31,
    运行界面吸铁石道具按钮 = 32,
    运行界面双倍金币按钮 = 33,

    升级技能按钮 = 34,
    升级人物按钮 = 35,
    升级宠物按钮 = 36,
    升级坐骑按钮 = 37,

    开始游戏 = 38,
    VIP卡牌 = 39,

    领取全部按钮 = 40,
    重新挑战 = 41,


    活动列表_话费赛按钮 = 42,
    活动列表_红包赛按钮 = 43,
    活动列表_BOSS战按钮 = 44,

    运行界面飞行护盾按钮 = 45, 
    大地图界面_飞行模式 = 46,

    宠物飞行界面升级按钮 = 47,
    宠物飞行界面冒险按钮 = 48,
    宠物飞行界面一键满级按钮 = 49,
    宠物飞行界面喂养解锁按钮 = 50,

    饲料不足界面购买食物按钮 = 51,
    饲料不足界面购买VIP按钮 = 52,
    关卡结算界面冒险按钮 = 53,
    /// <summary>
    /// These aliases share numbers with the Chinese-named buttons; for example, PROP_SHIELD and
    /// 运行界面护盾道具按钮 both send 31.
    /// </summary>
    PROP_SHIELD = 运行界面护盾道具按钮,
    PROP_DOUBLE_COIN = 运行界面双倍金币按钮,
    PROP_MAGNET = 运行界面吸铁石道具按钮,
    PROP_FLY_MAGNET = 54,
    角色 = 选人界面升级按钮,
    开打 = 选人界面开始游戏按钮,
    宠物或坐骑 = 选人界面大礼包按钮,
    宠物三消界面_宝箱按钮 = 宠物界面冒险按钮,
    PROPUI_BuyItem = 关前推送购买按钮,
    RelivePage_Cancel_3 = 55,
    RelivePage_OK_2 = 复活购买按钮,
    NoRelivePage_OK_2 = 结算推送购买按钮,
    坐骑升级 = 坐骑界面升级按钮,
    坐骑大冒险 = 坐骑界面冒险按钮,
    UpgradeRole = 升级界面升级按钮,
    MaxUpgradeRole = 升级界面一键满级按钮,
    开始游戏按钮 = 开始游戏,
    通过活动关开始游戏按钮 = 56,
    store = 商店界面按钮,
    Buy = 变身界面升级按钮,
    参与话费赛 = 活动列表_话费赛按钮,
    参与红包赛 = 活动列表_红包赛按钮,
    参与Boss赛 = 活动列表_BOSS战按钮,
    选人界面开始游戏 = 选人界面开始游戏按钮,
    BUY_PET_FLY_FOOD = 饲料不足界面购买食物按钮,
    PetFeedUnlockArrow = 宠物飞行界面喂养解锁按钮,
    ClickRider = 运行界面坐骑图标按钮,
    UpgradePet = 升级宠物按钮,
    UpgradeRider = 升级坐骑按钮,
    UpgradeSkill = 升级技能按钮,
    UpgradeInGameRoleUpgrade = 游戏中升级,
    UpgradeInGameQuickUpgrade = 游戏中一键满级,
}

public class DebugLog {
    /// <summary>
    /// Button IDs are sent as ints, so existing enum values must not be renumbered.
    /// </summary>
    public static void SendButtonLog(ButtonID btnId, string param = "") {
        // When the caller gives no param, it passes an empty string through unchanged.
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, param);
    }

    /// <summary>
    /// The true flag marks a page log, as opposed to a button log.
    /// </summary>
    public static void SendPageLog(PageIDs pageId) {
        // Page logs carry no extra parameter, so the third argument is always an empty string.
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId, "");
    }
}
