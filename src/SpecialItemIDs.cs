/// <summary>
/// Each value is an id matched against purchases and rewards, so members must keep their numbers,
/// and a new member must never reuse an existing one. No member is 0, so an unset or
/// default(SpecialItemIDs) value matches nothing here. Members are not listed in value order, so
/// code must not rely on declaration order.
/// </summary>
public enum SpecialItemIDs
{
    /// <summary>
    /// 卡牌界面-》一键获取全部奖励
    /// </summary>
    卡牌界面_领取全部奖励 = -3, //该礼包仅用于[首充奖励]界面
    /// <summary>
    /// 强力开局
    /// </summary>
    强力开局 = -4,//【废弃了】
    /// <summary>
    /// 关卡结束-》重新挑战关卡-》未通关界面
    /// </summary>
    关卡结束_重新挑战关卡_未过关 = -5,
    /// <summary>
    /// 宠物礼包
    /// </summary>
    宠物礼包 = -31,
    /// <summary>
    /// 道具礼包(存钱罐里显示的图片，仅用于价格识别，图片是写死在Resources里的)
    /// </summary>
    道具礼包 = -99,
    /// <summary>
    /// 人物礼包(皮肤列表中显示的)
    /// </summary>
    人物礼包 = -100,
    /// <summary>
    /// 经典人物礼包
    /// </summary>
    经典人物礼包 = -102,
    /// <summary>
    /// 坐骑礼包-》用于判断敲金蛋消耗
    /// </summary>
    坐骑礼包 = -930,
    /// <summary>
    /// 至尊礼包
    /// </summary>
    至尊礼包 = -124,
    /// <summary>
    /// 掉落宝箱-》钻石礼包
    /// </summary>
    掉落宝箱_钻石礼包 = -121,

    /// <summary>
    /// 选人界面-》人物礼包(废弃)
    /// </summary>
    选人界面_人物礼包_废弃 = -101,

    /// <summary>
    /// 掉落宝箱-》新手5礼包(废弃)
    /// </summary>
    掉落宝箱_新手礼包_废弃 = -122,

    /// <summary>
    /// Like the other 废弃 members, this one keeps its number so that -120 is not taken by a new
    /// member.
    /// </summary>
    掉落宝箱_宠物礼包_废弃 = -120,
    /// <summary>
    /// 道具礼包(在游戏中显示了，废弃了，现在改为[掉落宝箱-》钻石礼包]了)
    /// 就怕是因为这些字段的值，在服务器后台有配置过啊
    /// </summary>
    道具礼包_游戏中_废弃 = -805,
    /// <summary>
    /// 话费
    /// </summary>
    话费 = 2007,
    /// <summary>
    /// 红包
    /// </summary>
    红包 = 2008,
    /// <summary>
    /// BOSS入场卷
    /// </summary>
    BOSS入场卷 = 2020,
    /// <summary>
    /// 红包炸弹
    /// </summary>
    红包炸弹 = 2030,
    /// <summary>
    /// 刷新虚拟物品
    /// </summary>
    刷新虚拟物品 = 2031,
    /// <summary>
    /// 启动实物大转盘
    /// </summary>
    启动实物大转盘 = 2032,
    /// <summary>
    /// 购买幸运星
    /// </summary>
    购买幸运星 = 2033,
    /// <summary>
    /// 熊大玩偶
    /// </summary>
    熊大玩偶 = 2034,
    /// <summary>
    /// IPAD_AIR2
    /// </summary>
    IPAD_AIR2 = 2035,
    /// <summary>
    /// 玩家属性
    /// </summary>
    玩家属性 = 2040,
    /// <summary>
    /// 蜂蜜
    /// </summary>
    蜂蜜 = 2050,
    /// <summary>
    /// 新手礼包
    /// </summary>
    新手礼包 = 2051,
    /// <summary>
    /// 关卡礼包
    /// </summary>
    关卡礼包 = 2052,
    /// <summary>
    /// 飞行冲刺
    /// </summary>
    飞行冲刺 = 5

}
