/*
 * Integer pay codes that tell what a purchase is for. Pet purchases and game-level purchases each
 * sit in a numbered range with start and end markers.
 */
using LitJson;
using UnityEngine;

public class PayCodes
{
    public const int PAY_RESURRECT = 30;            // 复活
    public const int PAY_RESURRECT_DIAMOND = 34;            // 钻石复活
    
    public const int PAY_BUY_PROP = 40;            // 直接购买道具
    
    //礼包
    public const int PAY_GIFT_BOX = 50;             // 礼包

    public const int PAY_SHOP = 100;                // 商店

    //转盘
    public const int PAY_LOTTERY = 130;             // 转盘
    
    //技能
    public const int PAY_SKILL = 150;               // 技能

    #region 新宠物系统的支付
    /// <summary>
    /// Start marker of the pet range; it shares the value 170 with PAY_BUY_EGG_NORMAL.
    /// </summary>
    public const int PAY_PET_MODULES = 170;          
    public const int PAY_BUY_EGG_NORMAL = 170;
    public const int PAY_BUY_FOOD1 = 171;
    public const int PAY_BUY_FOOD2 = 172;
    public const int PAY_BUY_PET_NET = 173;        // 宠物的神经元的购买
    public const int PAY_EVOLUE_PET = 174;
    public const int PAY_EVOLUE_PET_SUPER = 175;
    public const int PAY_BUY_EGG_Super = 176;
    /// <summary>
    /// End marker; values 177 to 219 are left unassigned inside the range.
    /// </summary>
    public const int PAY_PET_MODULES_END = 220;      
    #endregion

    #region 新玩法的支付
    /// <summary>
    /// Start marker of the game-level range; it shares 230 with PAY_GAME_LEVEL_PHYSIC_COIN.
    /// </summary>
    public const int PAY_GAME_LEVEL_MODULES = 230;
    public const int PAY_GAME_LEVEL_PHYSIC_COIN = 230;
    public const int PAY_GAME_LEVEL_PHYSIC_DIAMOND = 231;
    public const int PAY_GAME_LEVEL_MODULES_END = 250;
    #endregion
    /// <summary>
    /// 251 is the first value after the game-level end marker of 250.
    /// </summary>
    public const int PAY_REDPAPER_BOOMB = 251;           // 红包的购买

    //不用走首先饱和度的回调
    public const int PAY_IGNORE_FULLCALLBACK = 500;
}
