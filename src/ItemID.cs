/// <summary>
/// Item ids. Names that mean one item share one value: the code of several versions names the
/// same item differently. Values fixed by the code: diamond 1, coin 2, props as PropType (shield 3,
/// double coin 4, magnet 20, shark 21), pets from 31 (PetItemID), roles from 100, skins from 900,
/// riders from 930, weapons from 1101, VIP 803 (UI_ModelLevelResultPanel), the passed-level count
/// 1150 (LevelResultPanelV2), the ids of SpecialItemIDs, and (ItemID)0 as "no item". Ids past 3000
/// only need to differ.
/// </summary>
public enum ItemID
{
    NONETYPE = -1,
    // Paid with real money rather than with an item.
    Money = -2, PaymentMoney = -2, RMB = -2, PURCHASE = -2,
    // No item / no currency.
    NONE = 0, None = 0, none = 0, NULL = 0, 无 = 0, Unknown = 0, UNKNOWN = 0, 其他1 = 0, able = 0,

    DIAMOND = 1, Diamond = 1, diamond = 1, DAIMONDS = 1, Gem = 1, 钻石 = 1, ITEM_DIAMOND = 1,
    ItemID_DIAMOND = 1, ITEM_ID_GEM = 1, DiamondID = 1, eDIAMOND = 1, CRYSTEM = 1, LiZhi = 1,

    COIN = 2, Coin = 2, coin = 2, COINS = 2, GOLDS = 2, 金币 = 2, ITEM_ID_COIN = 2, ItemID_COIN = 2,
    ITEM_ID_GOLD = 2, GOLD_COIN = 2, CoinID = 2, eGOLD = 2, YouMoney = 2, 游戏币 = 2,
    CoinForRoleUpgrade = 2, ITEM_DOULE = 2,

    SHIELD = 3, 盾牌 = 3, ITEM_ID_SHIELD = 3, JIN_GANG_DUN = 3,
    双倍金币 = 4,
    MAGNET = 20, 强力磁铁 = 20, XIAO_CI = 20,
    RIDE_SHARK_ITEM = 21,
    XUAN_FENG_XIE = 22,
    ITEM_ID_BOMB = 23,

    petXiaobai = 30, XiaoBai = 30,
    pet_first = 31, Item_Pet_1 = 31, Pet_Min = 31, 宠物1 = 31,
    PET_2016 = 40,

    Role1 = 100, role_first = 100, 小A = 100, person1 = 100, Role_Min = 100, 角色1 = 100,
    Item_Male_1 = 100, 主角1 = 100, 主角2 = 101, 主角4 = 103, 主角5 = 104, 主角7 = 106,
    明星大乱斗 = 108, 杯酒人生 = 110,

    Item_700_RoleReel_1 = 700,
    SELECTICEAX = 806, Item_806 = 806,
    TRANSFERICEAX = 807, Item_807 = 807,

    Skin0 = 900, skin_first = 900,
    rider_first = 930, Item_Rider_1 = 930, Rider_Min = 930, 坐骑1 = 930, 灰风 = 930,
    坐骑和风 = 931,
    金甲喷火枪 = 1101, 飞机1 = 1101,

    // Levels passed: every screen that gates on progress reads this one count.
    LEVEL_COUNT = 1150, passLevelCount = 1150, CONSUME_LEVEL = 1150, OpenNextLevelItem = 1150,
    LEVEL_PASSED = 1150, LastPassLevel = 1150, PLAYER_LEVEL = 1150, 初级自行车 = 1150,
    SKILL_UNLOCK_LEVELS = 1150, CURLEVELID = 1150, levelRedeem = 1150, Scepter = 1150,

    话费 = 2007,
    RED_PAPER = 2008, 一次性红包 = 2008,
    BossTicket = 2020, BOSS关卡券 = 2020,
    RedPaper = 2030,
    Honey = 2050, Item_2050_MeLon = 2050,

    CURBEARSTANDAT = 3001, 当前熊猫站位数 = 3001,
    复活道具数量 = 3002, 复活券 = 3002, ResurrectCouponID = 3002, FreeResurrectItem = 3002,
    VIP = 803, VIP_LEVEL = 803, VIP可用等级 = 803,
    ENERGY = 3004,
    聊天室权限 = 3005,
    ACCELE_MATERIAL = 3006,
    SPECIAL_LOTTERY_TIKET = 3007,
    itemID_EggNormal = 3008,
    Driver_Sign = 3009,
    气泡宝箱1 = 3010,
    REDPAPER_DOLL = 3011,
    REDPAPER_DOLL_KEY = 3012,
    Card = 3013, ITEM_ID_TOY_CARD = 3013,
    card_1 = 3014, card_2 = 3015, card_3 = 3016, card_4 = 3017,
    ITEM_ID_COMMON_DEBRIS = 3021, ITEM_ID_GREAT_DEBRIS = 3022, ITEM_ID_PERFECT_DEBRIS = 3023,
    ITEM_ID_SKIN_DEBRIS = 3024, ITEM_ID_PET_DEBRIS = 3025, ITEM_ID_RIDER_DEBRIS = 3026,
    ITEM_ID_ATTRIBUTE_DEBRIS = 3027, ITEM_ID_MATERIAL_DEBRIS = 3028, ITEM_ID_JADE_DEBRIS = 3029,
    ITEM_ID_BIRD_DEBRIS = 3030,
}
