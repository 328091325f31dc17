/*
 * Declares the shared enums, two delegate types and one interface that the rest of the game uses
 * to name activities, game modes, purchases, pushes, pages and input. It holds no logic and no
 * state. Many enums give one value several names, for example GameMode.INFINITE equals NormalRun.
 * Comparisons by value therefore treat aliases as the same member, a switch may list only one name
 * per value, and Enum.ToString on an aliased value may return any of its names. Members without an
 * explicit value count up from the member before them, so inserting one shifts every later
 * implicit value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动推送界面回调
/// </summary>
/// <param name="code"></param>
public delegate void ActivityPushPageFeedBack(ActivityPushPageFeedBackCode code);

/// <summary>
/// 活动推送界面反馈代码
/// </summary>
public enum ActivityPushPageFeedBackCode
{
    /// <summary>
    /// 关闭
    /// </summary>
    关闭 = 0,
    /// <summary>
    /// 游戏
    /// </summary>
    强制游戏 = 1,

    /// <summary>
    /// 购买计费成功
    /// </summary>
    购买计费成功 = 2
}

/// <summary>
/// Red_Paper and LOCK_RED_PAPER are other names for RedPaper (1), and PHONE_CHARGE is another name
/// for TelCharge (0). Only three distinct values exist, with Shoot at 2.
/// </summary>
public enum ActivityType
{
    TelCharge = 0,
    RedPaper = 1,
    Red_Paper = RedPaper,
    LOCK_RED_PAPER = RedPaper,
    PHONE_CHARGE = TelCharge,
    Shoot = 2,
}

public enum AdditionType
{
    NONE = 0,
    NUMBIC = 1,
    Rate = 2
}

/// <summary>
/// 进入活动列表的地方
/// </summary>
[Serializable]
public enum EnterActivityListFrom
{
    /// <summary>
    /// Values start at 1, so default(EnterActivityListFrom), which is 0, matches no named member.
    /// MainUI and StartButton share 4 with 选人界面, and 红包赛ContinueGame and GAME_OVER_TELCHARGE share
    /// 3 with 游戏结算.
    /// </summary>
    待机界面 = 1,
    大地图 = 2,
    游戏结算 = 3,
    选人界面 = 4,
    MainUI = 选人界面,
    StartButton = 选人界面,
    红包赛ContinueGame = 游戏结算,
    GAME_OVER_TELCHARGE = 游戏结算,
    从奖励引入管道打开 = 5,
}

public enum AnnotateType
{
    None = 0,
    Money = 1, // 红包
    Diamond = 2, // 钻石
    Coin = 3, //金币
}
public enum TicketType
{
    红包 = 0,
    话费 = 1,
    BOSS兑换券=2,
}

public enum EnterUpgradeUIReason
{
    Normal = 0,
    Level_Model = 1,
    Resurrect = 2,
    Skin = 3,
}
public enum WeaponFrom
{
    选人界面 = 1,
    死亡复活 = 2,
    ENDLESS = 3,
}

public enum UpgradeType
{
    Role = 0,
    Rider = 1,
    Pet = 2,
}

/// <summary>
/// The last three members reuse run-mode values: INFINITE equals NormalRun (1), LEVEL equals
/// SinglePlankBridge (2) and ACTIVITY equals Fly (4). A GameMode holding 4 therefore compares equal
/// to both Fly and ACTIVITY, and the value alone cannot tell them apart.
/// </summary>
public enum GameMode
{
    None = 0,
    NormalRun = 1,
    SinglePlankBridge = 2,
    Die = 3,
    Fly = 4,
    HighJump = 5,
    MonkeyJump = 6,
    Acc = 7,
    Titan = 8,
    BossFly = 9,
    Guide = 10,
    DriveTiger = 11,
    SplineRun = 12,
    // game_mode values, stored under the GameModel key (Normal 1, Level 2, Activity 4)
    INFINITE = 1,
    LEVEL = 2,
    ACTIVITY = 4,
}

/// <summary>
/// Values run from -2 to 3, and only 服务器控制 and 不推送 are negative, so a non-negative range check
/// would exclude exactly those two.
/// </summary>
public enum GameOverPushType
{
    /// <summary>
    /// 服务器控制，用于Config表
    /// </summary>
    服务器控制 = -2,
    不推送 = -1,
    配置文件和随机推送 = 0,
    失败推送 = 1,
    按配置文件推送 = 2,
    推送礼包 = 3
}

public enum BackBtnType
{
    Close,
    Back_Trans,
    Back
}

/// <summary>
/// Members are not declared in numeric order. Coin and Diamond are 20 and 21, while Debris1 to
/// Debris10 fill 4 to 13, so Debris n has the value n + 3.
/// </summary>
public enum LotteryType
{
    Magnet = 1,
    Shield = 2,
    RideShark = 3,
    Coin = 20,
    Diamond = 21,
    Debris1 = 4,
    Debris2 = 5,
    Debris3 = 6,
    Debris4 = 7,
    Debris5 = 8,
    Debris6 = 9,
    Debris7 = 10,
    Debris8 = 11,
    Debris9 = 12,
    Debris10 = 13,
}


//用于记录消费点的类型
public enum ConsumePosition
{
    /// <summary>
    /// None is -1 and the named positions run from 1 to 20 with nothing at 0, so a field left at
    /// its default of 0 is neither None nor any position.
    /// </summary>
    None = -1,
    //解锁人物
    UnLock_Role = 1,
    //解锁武器
    Unlock_Weapon = 2,
    //升级人物
    Upgrade_Role = 3,
    //升级武器
    Upgrade_Weapon = 4,
    //通过购买卷获得道具
    Buy_Prop = 5,
    //购买体力
    Buy_Physical = 6,
    //购买永久体力
    Buy_Physical_Forever = 7,
    //复活
    Resurrect = 8,
    //解锁关卡
    Unlock_Level = 9,
    OneKey_Role = 10,
    //购买武器
    OneKey_Weapon = 11,
    //购买金币
    Coin_Shop = 12,
    //购买道具
    Prop_Shop = 13,
    //购买道具(道具抽取)
    Game_Run = 14,
    //老虎机
    Lottery = 15,
    Level_Star = 16,
    //使用便签解锁人物
    Note_Unlock_Role = 17,
    Colelct_Weapon = 18,
    Game_Level_Resurrect = 19,
    //快速满级
    Quick_MAX_UI = 20
}

//玩家财富信息
public enum CurrencyType
{
    //金币
    Coin = 2,
    //钻石
    Diamond = 1,
    //瓜子
    Melon = 0,
    //桃子
    Peach = 1,
    //桔子
    Apple = 2,
    //人民币
    RMB = 3,
}

//游戏中的各种状态
public enum GameState
{
    //无状态,游戏主循环中先跳过
    None = 0,
    //游戏开始
    Start = 1,
    //暂停
    Pause = 2,
    //运行状态
    Running = 3,
    //人物死亡
    Die = 4,
    //恢复游戏
    Resume = 5,
    LevelComplete = 6,
}

/// <summary>
/// Distinct values run from 0 to 12, with None at 11 and balance at 12. Every other name after None
/// is an alias: SwipeLeft and LEFT for Left, tap for Click, backMove for Slingshot_1, touchMove for
/// SlingShot_2 and NULL for None. Parsing either spelling yields the same value.
/// </summary>
public enum Gesture
{
    Left = 0,
    Right = 1,
    Up = 2,
    Down = 3,
    Click = 4,
    Dark = 5,
    ShowTip = 6,

    MeshRoom = 7,
    Slingshot_1 = 8,

    SlingShot_2 = 9,

    //水面轨迹
    River = 10,
    None = 11,
    SwipeLeft = Left,
    SwipeRight = Right,
    SwipeUp = Up,
    SwipeDown = Down,
    LEFT = Left,
    RIGHT = Right,
    UP = Up,
    DOWN = Down,
    NULL = None,
    tap = Click,
    backMove = Slingshot_1,
    touchMove = SlingShot_2,
    /// <summary>
    /// The explicit 12 matters here, because an implicit value after touchMove (9) would be 10 and
    /// would collide with River.
    /// </summary>
    balance = 12,
}

public enum GameTarget
{
    None = 0,
    Coin = 1,
    Item = 2,
    Physical = 3,
    Win = 4,
    Transmit = 5,
}

/// <summary>
/// 角色挂掉 is another name for Die (8). Role_Ack02 gets 12 only because it is set explicitly; an
/// implicit value would be 9 and would collide with Upgrade.
/// </summary>
public enum MusicType
{
    StartGame = 0,
    ScrollLeft = 1,
    ScrollRight = 2,
    ScrollUp = 3,
    ScrollDown = 4,
    Hurt = 5,
    GiftBag = 6,
    Resurrect = 7,
    Die = 8,
    Upgrade = 9,
    UpgradeMax = 10,
    EnterRainbow = 11,
    角色挂掉 = Die,
    Role_Ack02 = 12,
}
/// <summary>
/// this table is only suit for the game pause because of ui open, like item discovered, not suit for the event pause.
/// </summary>
public enum PageID
{
    /// <summary>
    /// Values are not contiguous. 待机界面 is 52, while the rest lie between 2 and 23 with gaps at 3,
    /// 14, 19 and 22.
    /// </summary>
    选人界面 = 2,
    宠物界面 = 4,
    坐骑界面 = 5,
    变身界面 = 6,

    选关界面 = 7,
    关前推送界面 = 8,
    待机界面 = 52,
    结算推送界面 = 9,
    升级界面 = 10,
    游戏中升级界面 = 11,
    商店界面 = 12,
    十连抽界面 = 13,
    VIP界面 = 15,
    运行界面 = 16,

    死亡复活界面 = 17,
    提升能力界面 = 18,

    关卡描述界面 = 20,
    关卡结算界面 = 21,

    翻牌界面 = 23
}

public enum PageType
{
    Skin = 0,
    Pet = 1,
    Rider = 2
}

public enum ModelChoose
{
    争霸赛 = 0,
    红包赛 = 1,
    话费赛 = 2,
    飞行模式 = 3,
    无尽模式 = 4
}

/// <summary>
/// Only None has an explicit value. The rest count up: Game_Win is 1, Game_Lose 2, Resurrect 3 and
/// Game_Over 4.
/// </summary>
public enum PushTime
{
    None = 0,
    Game_Win,
    Game_Lose,
    Resurrect,
    Game_Over
}

/// <summary>
/// Only two values exist: Normal is 0 and Resurrect is 1, and In_Game, Distance and ShowGOOH all
/// name 1.
/// </summary>
public enum PushPageType
{
    Normal = 0,
    Resurrect,
    In_Game = Resurrect,
    Distance = Resurrect,
    ShowGOOH = Resurrect,
}

/// <summary>
/// PetGift, RoleGift and RiderGift alias 0, 2 and 3. 人物经典礼包 (1) and the gifts from 道具礼包 on have no
/// English alias.
/// </summary>
public enum GiftType
{
    宠物大礼包 = 0,
    人物经典礼包 = 1,
    人物礼包 = 2,
    坐骑礼包 = 3,
    道具礼包 = 4,
    新年礼包 = 5,
    新手礼包 = 6,
    超级大礼包 = 7,
    一分钱礼包 = 8,
    PetGift = 宠物大礼包,
    RoleGift = 人物礼包,
    RiderGift = 坐骑礼包,
}
/// <summary>
/// 游戏结算界面上推送礼包的类型
/// </summary>
public enum GiftPushType
{
    /// <summary>
    /// From RiderGift onward the values are implicit, giving RiderGift 3 through SuperGift 8.
    /// Inserting a member among them would renumber every later one.
    /// </summary>
    None = 0,
    /// <summary>
    /// 对应经典包包含 人物和随机和皮肤道具
    /// </summary>
    RoleGift_Classic = 1,
    /// <summary>
    /// 对应所有包包含经典包包含 人物和随机和皮肤道具
    /// </summary>
    RoleGift_All = 2,
    RiderGift,
    LevelGift,
    ActivityGift,
    PetGift,
    PropGift,
    /// <summary>
    /// 超级大礼包
    /// </summary>
    SuperGift
}

/// <summary>
/// Values are scattered across 0, 1, 3, 4, 5, 20 and 21. PROP_SHIELD and INVIL alias Shield (3),
/// MAGNET aliases Magnet (20) and COIN_2 aliases DoubleCoin (4), while ITEM and ROLE are separate
/// values 0 and 1.
/// </summary>
public enum PropType
{
    //磁铁
    Magnet = 20,
    //护盾
    Shield = 3,
    //起步鲨鱼
    StartRideShark = 21,
    //金币加倍
    DoubleCoin = 4,
    //空中吸铁石
    FlyMagnet = 5,
    PROP_SHIELD = Shield,
    MAGNET = Magnet,
    INVIL = Shield,
    COIN_2 = DoubleCoin,
    ITEM = 0,
    ROLE = 1,
}


public enum PropPushType
{
    All,
    Single,
    Never
}

public enum PropConfigType
{
    Normal = 0,
    Model = 1,
    PropGift = 2,
    RoleGift = 3,
    PetGift = 4,
    RiderGift = 5
}

/// <summary>
/// Fly is another name for PetFly (3), PET for Pet and DRIVER for Rider. PLAYER adds a fifth
/// distinct value, 4.
/// </summary>
public enum OwnerType
{
    None = 0,
    Pet = 1,
    Rider = 2,
    PetFly = 3,
    Fly = PetFly,
    PET = Pet,
    DRIVER = Rider,
    PLAYER = 4,
}

public enum SkillTypeV2
{
    None = 0,
    /// <summary>
    /// 瞬间向前进100米。
    /// </summary>
    SpeedUp = 1,
    /// <summary>
    /// 飞行10米。
    /// </summary>
    Fly = 2,
    /// <summary>
    /// 磁铁半径扩大一倍。
    /// </summary>
    Magnet = 3,
    /// <summary>
    /// 获得当前场景1倍金币。
    /// </summary>
    GrowUp = 4,
    /// <summary>
    /// 清除前方2米所有障碍。
    /// </summary>
    ClearObstacle = 5,
    /// <summary>
    /// 首次死亡30米内可复活
    /// </summary>
    Resurrect = 6,
    /// <summary>
    /// 降低一般死亡触发的概率
    /// </summary>
    DeathGoOn = 7,
    /// <summary>
    /// 障碍转为金币
    /// </summary>
    ObstacleToGold = 8,
    /// <summary>
    /// 抵挡一次死亡。
    /// </summary>
    Shield = 9
}
/// <summary>
/// 新的选择人物界面UI
/// </summary>
public interface UIInterface
{
    //换肤专用
    Dictionary<int, Item> costItem();
    //最近获得的玩具卡
    Item acquiredToyCard { set; get; }
    int acquiredToyCardDistance { set; get; }
    int disCheck { set; get; }

    bool isPre1000 { set; get; }

    int getSingleRoundCoin ();

    int getPlayerSingleRoundCurrencyWithoutEncode ();

    void addCoin (int num);

    void setDoubleCoin (bool bl);

    void OnRide();
    bool PauseGame ();
    //反转游戏暂停情况
    void ReverseGameState();
    //即将离开游戏窗口，保存游戏暂停情况，并暂停游戏
    void SaveGameStateAndPause ();
    bool IsGameRunState ();
    //恢复游戏
    void ResumeGame ();
    //使用道具
    bool UseProp (PropType type, ref float duration);
    //使用技能
    bool UseSkill (int skillId, int skillLevel, ref float duration);
    //选择宠物后的动作，动画
    void PlayChoiceAnima (int petId);
    //选人的动画
    void PlayRoleChoiceAnima (int aniId);
    void PlayNeedPetAni ();
    //获得技能对应的id
    int getSkillItemId (int skillId);
    //技能CD时间(骑宠CD) 重构V2
    float GetSkillCDTime (int petid, int evoLevel);

    void PlayRoleFailAnim ();
    /// <summary>
    /// 给开始缓冲提供方法
    /// </summary>
    void UseBufferProp ();

    /// <summary>
    /// Like UseProp and UseSkill, this takes duration by ref, so an implementation can write a new
    /// value into the caller's variable as well as returning its bool.
    /// </summary>
    bool UseDriverSkill (int petId, int skillLevel, ref float duration);

    /**
     * 红包计数
     */
    void UseRedPaperSkill (int count);

    List<UIRankInfo> GetRankInfo ();

    void CostRedPaper (int count);

    void FlyModelChangePet (int petId);

    void ChangeRiderInGame ();

    //飞机教程结束
    void FlyTutorialOver ();

    //告知角色死亡
    void Resurrection ();

    //是否设备达到最低值
    bool DeviceIsLow ();

    bool PlayerIsBounce ();

    float getLoadAssetPercent ();
    bool isAssetLoading ();

    System.String getStartTime ();

    bool isTutorial ();

    //障碍信息
    void setXiaobaiDistance (int distance);

    System.Boolean getIsRowing ();

    void addPet ();

    Int32 getDistance ();

    //创建道路等相关
    void createRoadAndRole (bool bl);

    //动画
    void PlayHumanAnima (GameObject player);
    void playHumanHello (GameObject player);

    //坐骑
    bool isPowerUpShark ();

    bool isPowerUpDophin ();

    Int32 getPowerUpItemNum ();

    Int32 getRideSharkPropNum ();

    Int32 getRideDolphinPropNum ();

    //cg动画播放结束
    void overCg ();

    string getObstacleName ();

    //时间
    string getPlayerRunTime ();

    //本局分数
    Int32 getPlayerScore ();

    Int32 getPlayerItemDropAdd ();

    bool isDoubleCoin ();
}

/// <summary>
/// Random through RoleGift_ALL use 0 to 9. None is 10, and die, GameOver and Normal all alias it,
/// so those four names mean the same value.
/// </summary>
[Serializable]
public enum PushType
{
    //1.3之前的版本
    Random = 0,
    Role = 1,
    Skin = 2,
    Pet = 3,
    Rider = 4,
    RoleGift_Classic = 5,
    PetGift = 6,
    RiderGift = 7,
    Prop = 8,
    //1.3之后得版本
    RoleGift_ALL = 9,
    None = 10,
    die = None,
    GameOver = None,
    Normal = None,
}



public enum UIMainPanelPageType
{
    普通,
    人物属性,
    强制_人物属性
}

public enum UIMainPanelSelectType
{
    角色 = 0,
    宠物 = 1,
    武器 = 2,
    坐骑 = 3,
    属性 = 4,
}

/// <summary>
/// 购买Honey原因
/// </summary>
public enum BuyHoneyReason
{
    /// <summary>
    /// 战斗等级不足
    /// </summary>
    战斗等级不足,
    /// <summary>
    /// 战斗等级限制（战斗等级已满状态下）
    /// </summary>
    战斗等级限制,
    /// <summary>
    /// BuyHoneyReason shares values 0 and 1, under the same two names, with UseHoneyReason, so a
    /// cast between the two enums keeps those meanings. 主动购买 (2) has no counterpart in
    /// UseHoneyReason.
    /// </summary>
    主动购买
}

public enum UseHoneyReason
{
    /// <summary>
    /// 战斗等级不足
    /// </summary>
    战斗等级不足,
    /// <summary>
    /// 战斗等级限制（战斗等级已满状态下）
    /// </summary>
    战斗等级限制
}

/// <summary>
/// Gold is another name for 物品 (0), so ToString on a DealType of 0 may return either name.
/// </summary>
public enum DealType
{
    物品 = 0,
    人物 = 1,
    宠物 = 2,
    坐骑 = 3,
    武器 = 4,
    标签 = 5,
    Gold = 物品,
}

/// <summary>
/// Reason0 aliases 购买 (0). The values 0, 1 and 2 line up with 购买, 升级 and 一键满级 in DealWeaponReason,
/// and with Unlock, Upgrade and QuickUpgrade in the skin, role, pet, rider and skill reason enums.
/// An integer cast between any of them keeps the same position.
/// </summary>
public enum DealReason
{
    购买 = 0,
    升级 = 1,
    一键满级 = 2,
    Reason0 = 购买,
}

public enum DealSkinReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
}

public enum DealRoleReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
}

public enum DealWeaponReason
{
    购买 = 0,
    升级 = 1,
    一键满级 = 2,
}

public enum DealPetReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
}

public enum DealRiderReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
}

public enum DealSkillReason
{
    Unlock = 0,
    Upgrade = 1,
    QuickUpgrade = 2,
}
/// <summary>
/// 发起推送活动的库
/// </summary>
public enum MainGiftType
{
    Pet = 1,
    Role = 2,
    Rider = 3
}
/// <summary>
/// 礼包推送界面id
/// </summary>
public enum GiftPushPageId
{
    /// <summary>
    /// All values are implicit, so 无 is 0 and 坐骑选择界面 is 7.
    /// </summary>
    无,
    主界面,
    选人界面,
    选关界面,
    复活界面,
    结算界面,
    宠物选择界面,
    坐骑选择界面
}
/// <summary>
/// 选人界面角色状态
/// </summary>
enum SelectAatarStatue
{
    /// <summary>
    /// This enum has no access modifier, and neither do StartSceneAniType, Statue and
    /// PayButtonType. All four are therefore internal and usable only inside this assembly.
    /// </summary>
    选中 = 0,
    未选择 = 1,
    未开启 = 2
}
/// <summary>
/// 选人界面角色的选择动画
/// </summary>
public enum SelectAvatarItemAnimaDirect
{
    从左到右,
    从右到左,
    从下到上,
    从两边到中间,
    结束
}
/// <summary>
/// 选人界面角色的类型
/// </summary>
[Serializable]
public enum SelectAvatarItemType
{
    人物 = 0,
    宠物 = 1,
    坐骑 = 2,
    飞机 = 3,
    未定义 = 4,
}
/// <summary>
/// 提示类型
/// </summary>
public enum TalkShowType
{
    MainUI = 0,
    MapUI = 1,
    GameRun = 2
}
/// <summary>
/// 开始界面的类型
/// </summary>
enum StartSceneAniType
{
    TURN_TO_LEFT,
    TURN_TO_RIGHT,
    TURN_TO_UP,
    TURN_TO_NEAR
}
/// <summary>
/// 一个简易的枚举 表示正常，等待和结束
/// </summary>
enum Statue
{
    正常 = 0,
    等待 = 1,
    结束 = 2
}

public enum RandomMissionType
{
    None = 0,
    Xiaobai,//障碍
    TresureBox,//宝箱
    CoinBag,//金币袋
    PropItem,//道具
    PlayerRank,//玩家成绩
}

/// <summary>
/// CarCrash, Pengbao and 破坏障碍物 all alias Hit, so only four values exist: MeshRoom 0, Hit 1, Track 2
/// and Star 3.
/// </summary>
public enum ComboType
{
    MeshRoom,
    Hit,
    Track,
    Star,
    CarCrash = Hit,
    Pengbao = Hit,
    破坏障碍物 = Hit,
}

public delegate void ChooseItemEvent(int itemIndex);

public enum BuyDiamondType
{
    Type_6_d70 = 1,
    Type_d20_magnet4 = 2,
    Type_d20_shield4 = 3,
    Type_DoubleCoin = 4,
    Type_Fly_magnet = 5
}
public enum BuyCoinType
{
    /// <summary>
    /// The members are implicit and count 0, 1, 2, so the numbers in the names are not the enum
    /// values.
    /// </summary>
    Coin_10000,
    Coin_30000,
    Coin_60000
}

public enum PushControl
{
    关闭 = 0,
    打开 = 1,
    单新手礼包 = 2
}

/// <summary>
/// 声音类型
/// </summary>
public enum MessageType
{
    Stop=0,
    Chat=1
}

public enum PackType
{
    自定义 = 0,
    第一版本 = 1,
    兔八哥 = 2,
    西西 = 3,
    优惠计费点包 = 4,
    最终定制版 = 5,

}

public enum UIPositionAdID
{
    选人界面 = 1,
    坐骑界面 = 2,
    宠物界面 = 3,
    选关界面 = 4,
    关卡结算界面 = 5,
    死亡复活界面 = 6,
    能力训练界面 = 50
}

public enum FlyTutorialStep
{
    NONE,
    Start,
    Slide,
    Prop,
    End
}

public enum RewardType
{
    Coin = 0,
    Score = 1,
    积分奖励 = Score,
}

public enum PetTutorialType
{
    None = 0,
    AutoPetFeed = 1,
    SkilPet = 2,
}

public enum RedPaperGameOverPageType
{
    红包赛死亡复活 = 0,
    红包赛游戏结算 = 1
}

public enum LoadOverResault
{
    SET = 0,
    CALLBACK = 1
}

enum PayButtonType
{
    /// <summary>
    /// The named values are powers of two (1, 2, 4, 8), so they can be combined with | and tested
    /// with &amp;. Without a [Flags] attribute, ToString on a combined value such as 6 prints the
    /// number rather than the member names.
    /// </summary>
    None = 0,
    免费 = 1,
    虚拟货币 = 2,
    计费点 = 4,
    碎片 = 8
}
