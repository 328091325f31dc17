/*
 * Drives a confirmation panel that shows a title and price text for a purchase, an upgrade or a
 * one-step max-level upgrade, then hands the choice to PaymentManager. Each static Show overload
 * asks UIManager to display the panel, writes the deal into the singleton instance's fields and
 * calls ShowPage. ShowPage looks up a PayConfigItem or a price and fills the two labels. The
 * fields persist between calls and each overload sets only some of them, so OnBuy and OnClose act
 * on whatever the last Show calls stored. Show dereferences instance right after ShowPanel, so
 * Awake must have run by then.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewPaySystemUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, and every static method reaches the panel through it. A second copy
    /// waking up would replace the first.
    /// </summary>
    public static NewPaySystemUI instance;

    /// <summary>
    /// These fields hold the deal state. The Show overloads fill them, and ShowPage, OnBuy and
    /// OnClose read them.
    /// </summary>
    DealType mType;
    string mPayTag;
    DealReason mReason;
    int mToLevel;
    ItemID mItemID;
    /// <summary>
    /// OnBuy forwards this to PaymentManager, and OnClose calls it with (false, 0, 0).
    /// </summary>
    CallBack_Void_BII callback;

    public UILabel labTital;
    public UILabel labDesc;

    public static string Name = "NewPaySystemUI";


	/// <summary>
	/// Shows the new panel system UI.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="reason">Reason.</param>
	/// <param name="itemID">Item I.</param>
	/// <param name="callback">Callback.</param>
	/// <param name="toLevel">To level.</param>
	public static void Show(DealType type,DealReason reason ,ItemID itemID, CallBack_Void_BII callback,int toLevel = 0 )
    {

        // Sets the panel depth 500 above the value GetTopPanelZ returns, so 1200 becomes 1700. The
        // fields are written only after ShowPanel, once instance can refer to the shown panel.
        int depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        // This overload leaves addNum unchanged, so a later 购买 through OnBuy passes whatever
        // addNum an earlier call stored.
        instance.mItemID = itemID;
        instance.mType = type;
        instance.mReason = reason;
        instance.mToLevel = toLevel;
        instance.callback = callback;
        instance.ShowPage();
    }

    /// <summary>
    /// The quantity shown in the item texts and passed to StartBuyItem. Only the ItemID and payTag
    /// overloads set it.
    /// </summary>
    int addNum;
    /// <summary>
    /// Show the specified itemID, addNum and callback.
    /// </summary>
    /// <param name="itemID">Item I.</param>
    /// <param name="addNum">Add number.</param>
    /// <param name="callback">Callback.</param>
    public static void Show(ItemID itemID, int addNum, CallBack_Void_BII callback = null)
    {
        int depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        // Classifies the id by range, and the first match wins. Roles cover [100, 100 + role
        // count), pets [31, 31 + pet count), riders [930, 930 + rider count) and weapons [1100,
        // 1100 + weapon count); anything else is 物品. With 6 roles, 105 is a role and 106 falls
        // through to the pet, rider and weapon checks.
        if ((int)itemID >= 100 && (int)itemID < (100 + RoleManager.instance.getRoleCount()))
        {
            instance.mType = DealType.人物;
        }
        else if ((int)itemID >= 31 && (int)itemID < (31 + PetManager.SharedPetManager().PetCount))
        {
            instance.mType = DealType.宠物;
        }
        else if ((int)itemID >= 930 && (int)itemID < (930 + RiderManager.instance.RiderCount))
        {
            instance.mType = DealType.坐骑;
        }
        else if ((int)itemID >= 1100 && (int)itemID < (1100 + WeaponManager.instance.WeaponCount))
        {
            instance.mType = DealType.武器;
        }
        else
        {
            instance.mType = DealType.物品;
        }
        instance.mItemID = itemID;
        // Always a purchase here. mToLevel is not touched, so it keeps any earlier value.
        instance.mReason = DealReason.购买;
        instance.addNum = addNum;
        instance.callback = callback;
        instance.ShowPage();
    }

    /// <summary>
    /// Show the specified payTag, addNum and callback.
    /// </summary>
    /// <param name="payTag">Pay tag.</param>
    /// <param name="addNum">Add number.</param>
    /// <param name="callback">Callback.</param>
    public static void Show(string payTag, int addNum, CallBack_Void_BII callback)
    {
        int depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        // ShowPage does no lookup for 标签, so the fallback text is built from the mItemID and
        // mReason left by an earlier Show call.
        instance.mType = DealType.标签;
        instance.mPayTag = payTag;
        instance.addNum = addNum;
        instance.callback = callback;
        instance.ShowPage();
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the page.
    /// </summary>
    void ShowPage()
    {
        // All three strings start empty. The 人物, 宠物, 坐骑 and 武器 branches only choose payItem and
        // leave the strings empty, which sends them to the fallback text at the end.
        string str_bt = "";
        string strTital = "";
        string strDesc = "";
        // A fresh PayConfigItem gives the 物品 cases an object to write priceInMoney into, since
        // they look up a price rather than a config.
        PayConfigItem payItem = new PayConfigItem();
        switch (mType)
        {
            //购买p人物
            case DealType.人物:
                RoleAttr possess1 = RoleManager.instance.getRoleAttr((int)mItemID);
                switch (mReason)
                {
                    case DealReason.购买:
                        payItem = PayConfigManager.getPayConfig(possess1.unlockPayConfigId);
                        break;
                    case DealReason.升级:
                        // Role upgrades use the level config for mToLevel, which only the first
                        // Show overload sets.
                        payItem = PayConfigManager.getPayConfig(RoleManager.instance.getRoleLevelAttr((int)mItemID, mToLevel).upgradePayConfigId);
                        break;
                    case DealReason.一键满级:
                        payItem = PayConfigManager.getPayConfig(possess1.quickUpgradePayConfigId);
                        break;
                }
                break;
            //宠物
            case DealType.宠物:
                PetConfig PP = PetManager.SharedPetManager().GetPetConfig((int)mItemID);
                switch (mReason)
                {
                    case DealReason.购买:
                        payItem = PayConfigManager.getPayConfig(PP.unlockPayConfigId);
                        break;
                    case DealReason.升级:
                        Item p1 = ItemManager.instance.GetItem(mItemID);
                        // Pet upgrades, and rider upgrades below, price the level after the owned
                        // item's current Level: an item at Level 3 uses the config for level 4.
                        PetLevelConfig pl = PetManager.SharedPetManager().GetPetLevelConfig(p1.itemId,p1.Level+1);
                        payItem = PayConfigManager.getPayConfig(pl.upgradePayConfigId);
                        break; 
                    case DealReason.一键满级:
                        payItem = PayConfigManager.getPayConfig(PP.quickPayItemId);
                        break;
                }
                break;
            //坐骑
            case DealType.坐骑:
                Rider rider1 = RiderManager.instance.getRider((int)mItemID);
                switch (mReason)
                {
                    case DealReason.购买:
                        payItem = PayConfigManager.getPayConfig(rider1.unlockPayItemId);
                        break;
                    case DealReason.升级:
                        Item p2 = ItemManager.instance.GetItem(mItemID);
                        RiderLevelConfig riderLevel = RiderManager.instance.getRiderLevelCfg(p2.itemId, p2.Level + 1);
                        payItem = PayConfigManager.getPayConfig(riderLevel.upgradePayConfigId);
                        break;
                    case DealReason.一键满级:
                        payItem = PayConfigManager.getPayConfig(rider1.quickPayItemId);
                        break;

                }
                break;
            //武器
            case DealType.武器:
                WeaponAttr weaponAttr = WeaponManager.instance.GetWeaponAttr((int)mItemID);
                switch (mReason)
                {
                    case DealReason.购买:
                        payItem = PayConfigManager.getPayConfig(weaponAttr.unlockPayItemId);
                        break;
                    case DealReason.升级:
                        // Weapon upgrades look up the level attribute by item id alone, using
                        // neither mToLevel nor the current level.
                        WeaponLevelAttr weaponLevelAttr = WeaponManager.instance.GetWeaponLevelAttr((int)mItemID);
                        payItem = PayConfigManager.getPayConfig(weaponLevelAttr.upgradePayItemId);
                        break;
                    case DealReason.一键满级:
                        payItem = PayConfigManager.getPayConfig(weaponAttr.quickUpgradePayItemId);
                        break;
                }
                break;
            //物品
            case DealType.物品:
                switch (mItemID)
                {
                    //老虎抽
                    case ItemID.SPECIAL_LOTTERY_TIKET:
                        // The value returned as the egg price is passed as the pay config id, and
                        // the text then shows that config's priceInMoney.
                        int eggPrice = PetRewardManager.SharedPetRewardManager().GetEggPrice(OpenEggFrom.Lottery, EggType.Lottery_Tiger);
                        payItem = PayConfigManager.getPayConfig(eggPrice);
                        str_bt = "十连抽";
                        strTital = "超级" + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元立即" + strTital;
                        break;
                        //金币
                    case ItemID.COIN:
                        payItem.priceInMoney = (int)PaymentManager.FindItemBuyMoney((int)mItemID, addNum);
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        // mReason.ToString() puts the enum name into the title. Value 0 has both
                        // the 购买 and Reason0 names, and .NET does not guarantee which one it
                        // returns.
                        strTital = mReason.ToString() + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元购买" + addNum + "金币";
                        break;
                    //钻石
                    case ItemID.DIAMOND:
                        payItem.priceInMoney = (int)PaymentManager.FindItemBuyMoney((int)mItemID, addNum);
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        strTital = mReason.ToString() + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元购买" + addNum + "钻石";
                        break;
                    //vip
                    case ItemID.VIP:
                        // vipLevel indexes the three-entry vipLevelStr, so it must lie between 0
                        // and 2, while the price is looked up for vipLevel + 1. For example, level
                        // 1 is priced at 2 but labelled vipLevelStr[1].
                        int vipLevel = VIPManager.getVipLevel();                        
                        payItem.priceInMoney = PaymentManager.FindItemBuyMoney((int)mItemID, vipLevel + 1);
                        string[] vipLevelStr = new string[3] { "普通VIP", "白金VIP", "钻石VIP" };
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        strTital = mReason.ToString() + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元立即" + mReason.ToString() + vipLevelStr[vipLevel];
                        break;
                    case ItemID.ACCELE_MATERIAL:
                        payItem.priceInMoney = PaymentManager.FindItemBuyMoney((int)mItemID, addNum);
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        strTital = str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元立即" + mReason.ToString() + str_bt;
                        break;
                    case ItemID.Card:
                        payItem.priceInMoney = PaymentManager.FindItemBuyMoney((int)mItemID, addNum);
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        strTital = mReason.ToString() + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元立即" + mReason.ToString() + str_bt;
                        break;
                    //默认编写
                    default:
                        payItem.priceInMoney = PaymentManager.FindItemBuyMoney((int)mItemID, addNum);
                        // A non-positive price logs the item and shows an alert listing the item,
                        // addNum and whether callback is null. The price is then clamped to 0, so
                        // the text reads 0元.
                        if (payItem.priceInMoney <= 0)
                        {
                            UnityEngine.Debug.LogError("买了什么：" + mItemID);
                            UIManager.instance.showAlertTip(mItemID + "//" + addNum + "//" + (callback == null));
                            payItem.priceInMoney = 0;
                        }
                        str_bt = ItemManager.instance.GetItem(mItemID).name;
                        strTital = mReason.ToString() + str_bt;
                        strDesc = "花费" + payItem.priceInMoney + "元立即" + mReason.ToString() + str_bt;
                        break;
                }
                break;
                
            //标签
            case DealType.标签:
                UnityEngine.Debug.LogError("张三说礼包类不用显示");
                break;
        }
        //保留意见，以免漏写，导致内容为空
        if(str_bt == "" && strTital == "" && strDesc == "")
        {
            str_bt = ItemManager.instance.GetItem(mItemID).name;
            strTital = mReason.ToString() + str_bt;
            strDesc = "花费" + GetPriceByPayItem(payItem) + "立即" + mReason.ToString() + str_bt;
        }
        labTital.text = strTital;
        labDesc.text = strDesc;
    }

    /// <summary>
    /// Returns the first positive price in the order coin, diamond, money. A config with 0 coins
    /// and 50 diamonds reads 50钻石 even if it also has a money price. When all three are zero or
    /// below, it returns 0金币.
    /// </summary>
    string GetPriceByPayItem(PayConfigItem payItem)
    {
        if(payItem.priceInCoin > 0)
        {
            return payItem.priceInCoin + "金币";
        }
        if (payItem.priceInDiamond > 0)
        {
            return payItem.priceInDiamond + "钻石";
        }
        if (payItem.priceInMoney > 0)
        {
            return payItem.priceInMoney + "元";
        }
        return "0金币";
    }

    /// <summary>
    /// Collects the children last to first, then calls DetachChildren before Destroy. Unity's
    /// Destroy only takes effect at the end of the frame, so detaching empties trans immediately
    /// and childCount reads 0 for the rest of the frame.
    /// </summary>
    public static void Clear(Transform trans)
    {
        List<GameObject> lis = new List<GameObject>();
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            lis.Add(trans.GetChild(i).gameObject);
        }
        trans.DetachChildren();
        for (int i = 0; i < lis.Count; i++)
        {
            Destroy(lis[i]);
        }
    }

    /// <summary>
    /// Raises the buy event.
    /// </summary>
    public void OnBuy()
    {
        // Dispatches on mReason only and does not read mType. Each call passes -1 first and
        // forwards callback, and the panel hides at once without waiting for the payment result.
        switch (mReason)
        {
            case DealReason.购买:
                PaymentManager.instance.StartBuyItem(-1, (int)mItemID, addNum, callback);
                break;
            case DealReason.升级:
                // Passes mToLevel, which stays 0 or its last value unless the first Show overload
                // set it.
                PaymentManager.instance.StartUpgrade(-1, mToLevel, (int)mItemID, callback);
                break;
            case DealReason.一键满级:
                PaymentManager.instance.StartOneUpgrade(-1, (int)mItemID, callback);
                break;
        }
        Hide();
    }

    public void OnClose()
    {
        // Hides first, then reports a cancelled deal through callback with false and two zeros.
        // There is no null check, so callback must be set, even though the ItemID overload makes
        // it optional.
        Hide();
        callback(false, 0, 0);
    }

    public void Hide()
    {
        UIManager.instance.HidePanel(Name, true);
    }
}
