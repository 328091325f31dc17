using UnityEngine;

//最上层UIController接口
public interface UIInf
{
	/// <summary>
	/// 显示签到,转盘,升级,购买砖石四个弹框
	/// </summary>
	void ShowAlertTip(string message);
	void ShowPanel(string panelName, int depth = 0);
	GameObject getPanel(string panelName);
	void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "");
}

public enum NOTE_FROM {
	GET_CD_KEY, OPEN_RANK, GET_RANK_DATA, OPEN_GAME_CENTER
}
public enum NOTE_REASON {
	NO_NET,
}

public enum LogGameModel
{
    主界面,
    无尽模式,
    冒险模式,
    竞技场模式
}

/// <summary>
/// The numbers are position codes. Values with no explicit number count up from AD = 1, so 选人界面 is
/// 2 and 结束重新开始游戏界面 is 24; reordering members changes those codes.
/// </summary>
public enum PayPos
{
    /// <summary>
    /// 未定义
    /// </summary>
    UnDefine = -2,
    /// <summary>
    /// 无
    /// </summary>
    None = -1,
    /// <summary>
    /// 1	--	游戏主界面广告区域
    /// </summary>
    AD = 1,
    /// <summary>
    /// 2	--	角色选择界面
    /// </summary>
    选人界面,
    /// <summary>
    /// 3	--	武器界面
    /// </summary>
    武器界面,
    /// <summary>
    /// 4	--	宠物界面
    /// </summary>
    宠物界面,
    /// <summary>
    /// 5	--	坐骑界面
    /// </summary>
    坐骑界面,
    /// <summary>
    /// 6	--	角色换肤界面
    /// </summary>
    换肤界面,
    /// <summary>
    /// 7	--	关卡选择界面
    /// </summary>
    选关界面,
    /// <summary>
    /// 8	--	关前额外道具购买推送界面
    /// </summary>
    关前推送界面,
    /// <summary>
    /// 9	--	结算界面下推送购买界面
    /// </summary>
    结算推送界面,
    /// <summary>
    /// 10	--	升级界面
    /// </summary>
    升级界面,
    /// <summary>
    /// 11	--	游戏中升级界面
    /// </summary>
    游戏中升级界面,
    /// <summary>
    /// 12	--	商店界面
    /// </summary>
    商店界面,
    /// <summary>
    /// 13	--	十连抽界面
    /// </summary>
    十连抽界面,
    /// <summary>
    /// 14	--	大转盘界面
    /// </summary>
    大转盘界面,
    /// <summary>
    /// 15	--	VIP界面
    /// </summary>
    VIP界面,
    /// <summary>
    /// 16	--	运行界面
    /// </summary>
    运行界面,
    /// <summary>
    /// 17	--	死亡复活界面
    /// </summary>
    死亡复活界面,
    /// <summary>
    /// 18	--	提升能力界面
    /// </summary>
    提升能力界面,
    /// <summary>
    /// 19	--    账号升级界面
    /// </summary>
    账号升级界面,
    /// <summary>
    /// 20	--	掉落礼包
    /// </summary>
    掉落礼包,
    /// <summary>
    /// 21	--	大礼包界面
    /// </summary>
    大礼包界面,
    /// <summary>
    /// 22    --	关卡结算界面
    /// </summary>
    关卡结算界面,
    /// <summary>
    /// 23	--	翻牌界面
    /// </summary>
    翻牌界面,
    /// <summary>
    /// 24	--	结束重新开始游戏界面
    /// </summary>
    结束重新开始游戏界面,
    /// <summary>
    /// 30	--	游戏自定义开始
    /// </summary>
    游戏自定义开始 = 30,
    bullwheel = 大转盘界面,
    Wheel = 大转盘界面,
    Card = 翻牌界面,
    重玩弹窗 = 结束重新开始游戏界面,
    PayPos_PetMainMenu = 宠物界面,
    CheckIn = 十连抽界面,
    Resurrection = 死亡复活界面,
    Competition = 31,
    炫飞模式结算页面 = 32,
    OneKeyFinish = 结算推送界面,
    PAY_POS_FLY_RUN_SELF_PROP = 运行界面,
    Gift = 大礼包界面,
    GiftUI = 大礼包界面,
    NewGiftForResurrect = 死亡复活界面,
    PAY_CONTINUE = 死亡复活界面,
    RoleUnlockButton = 选人界面,
    BuyLotteryEnoughItemDialog = 大转盘界面,
    人物选择界面 = 选人界面,
    BulletUI = 33,
    宠物三消界面 = 宠物界面,
    Level_End = 账号升级界面,
    POWER_START_GAME = 34,
    PropShop = 关前推送界面,
    Pos_InGame = 运行界面,
    PROPUI = 关前推送界面,
    PushUI = 结算推送界面,
    PushUIAfterDead = 死亡复活界面,
    Close_On_Show_ResurrectionUI = 死亡复活界面,
    RiderUI = 坐骑界面,
    RoleUpgrade = 升级界面,
    UIBuyQuickUpgradeRoleAttr = 升级界面,
    store = 商店界面,
    SkinUnlock = 换肤界面,
    GetSupperGift = 大礼包界面,
    活动推送界面 = 35,
    RED_PAPER = 36,
    BOSS_REVIVE = 37,
    游戏开始界面 = 38,
    游戏启动界面 = 39,
    PET_FLY_PAGE = 40,
    roleProperty = 提升能力界面,
    换人界面 = 选人界面,
    技能界面 = 41,
    BuyProp = 关前推送界面,
    红包赛游戏结算 = 42,
    红包复活页 = 43,
    红包换人物页 = 44,
    Pos_InGameBuyContinue = 运行界面,
    TelChargeActivityResurrectNew = 45,
    UpgradeAllUI = 提升能力界面,
    InGameUpgrade = 游戏中升级界面,
}

public enum PayLabelType {
    购买物品 = 1,
    升级物品 = 2,
    一键升级物品 = 3,
    大礼包 = 4
}

public enum PayReason {
    Buy = 1,
    Unlock_Level,
    Upgrade_Weapon,
    Upgrade_Role,
    OnlyFreeOrRMBCanBay = Buy,
    PlayingWheel = Buy,
    VIPCARD = Buy,
    PayReason_EvolveConsume = Upgrade_Role,
    Get_Wing_Pet = Buy,
    PAY_REASON_BUY_ITEM = Buy,
    LIBAO = Buy,
    Gift = Buy,
    GameRun = Buy,
    Normal = Buy,
    Role = Buy,
    Upgrade = Upgrade_Role,
    Info = Buy,
    GAMEPAY = Buy,
    buy = Buy,
    PROP_UI = Buy,
    GameCenter = Buy,
    HAVENOT = Buy,
    LOWLEVEL = Upgrade_Role,
    EUpgrade = Upgrade_Role,
    RoleSkinUnlock = Buy,
    RoleUnlock = Buy,
    SuperGift = Buy,
    活动推送 = Buy,
    ACTIVITY = Buy,
    道具不足 = Buy,
    EBuyHoney = Buy,
    roleProperty = Upgrade_Role,
    点击礼包按钮 = Buy,
    Consume = Buy,
    获取道具input = Buy,
    BuyRider = Buy,
    购买解锁 = Buy,
    升级武器 = Upgrade_Weapon,
    kUnlockPet = Buy,
    kUpgradeSkill = Upgrade_Role,
}
