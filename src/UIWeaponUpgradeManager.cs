/*
 * Static helper that settles weapon purchases and upgrades. dealPay tries the fragment price
 * first, then a coin or diamond price, then a real-money payment, and applies the result through
 * finishDeal once a price is covered. When a payment flow is needed, it keeps every argument in
 * static fields and passes OnPayResult as the callback. On success, OnPayResult calls dealPay
 * again with force set. The request state is therefore shared until the next call, so only one
 * request should be in flight at a time.
 */
using UnityEngine;

public class UIWeaponUpgradeManager
{
    static PayConfigItem _payItem;
    static int _weaponId;
    static int _toLevel;
    /// <summary>
    /// These static fields hold the last request so OnPayResult can replay it; each new dealPay
    /// call overwrites them.
    /// </summary>
    static DealWeaponReason _reason;
    static PayPos _pos;
    static CallBack_Void_B _payResult;
    public static void dealPay(PayConfigItem payItem, int weaponId, int toLevel, DealWeaponReason reason, PayPos pos, CallBack_Void_B onPayResult = null, bool force = false)
    {
        PayReason payReason = PayReason.购买解锁;
        int subType = -1;
        // Maps the weapon reason to the logged pay reason; one-click max level is logged as an
        // upgrade marked with subType -2.
        switch (reason)
        {
            case DealWeaponReason.购买:
                payReason = PayReason.购买解锁;
                break;
            case DealWeaponReason.升级:
                payReason = PayReason.升级武器;
                break;
            case DealWeaponReason.一键满级:
                payReason = PayReason.升级武器;
                subType = -2;
                break;
        }
        LogSender.SaveIntentPayInfo(payReason, weaponId, toLevel, subType, pos);
        _payItem = payItem;
        _weaponId = weaponId;
        _toLevel = toLevel;
        _reason = reason;
        _pos = pos;
        _payResult = onPayResult;

        // 开始处理
        ItemID payCurrency = ItemID.无;
        int payAmount = 0;
        WeaponAttr weaponCfg = WeaponManager.instance.GetWeaponAttr(weaponId);

        // Fragments win when the item has a fragment id and enough fragments are held; otherwise
        // control falls through to the other prices.
        if (payItem.buyInFragmentId > 0)
        {
            // 优先使用碎片购买
            if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
            {
                finishDeal(weaponId, toLevel, reason, weaponCfg, onPayResult);
                return;
            }
        }
        if (payItem.priceInCoin > 0)
        {
            // 金币购买
            payCurrency = ItemID.金币;
            payAmount = payItem.priceInCoin;
        }
        else if (payItem.priceInDiamond > 0)
        {
            // 钻石购买
            payCurrency = ItemID.钻石;
            payAmount = payItem.priceInDiamond;
        }
        else if (payItem.priceInMoney <= 0 && payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
        {
            // 碎片不足
            UIManager.instance.showAlertTip("碎片不足");
            return;
        }
        else if (payItem.priceInMoney <= 0)
        {
            finishDeal(weaponId, toLevel, reason, weaponCfg, onPayResult);
            return;
        }
        
        // Spends the coin or diamond price if the player holds enough; otherwise a top-up or
        // real-money purchase follows below.
        if (payCurrency != ItemID.无 && ItemManager.instance.UseItem(payCurrency, payAmount))
        {
            finishDeal(weaponId, toLevel, reason, weaponCfg, onPayResult);
            return;
        }

        if (payItem.priceInMoney > 0)
        {
            // force is set when replaying after a successful payment, so the weapon is granted
            // without a second payment flow.
            if (force)
            {
                finishDeal(weaponId, toLevel, reason, weaponCfg, onPayResult);
                return;
            }
            else
            {
				if (DataController.instance.IsUseNewUISystem())
				{
					// The weapon reason is cast straight to DealReason, so the values of the two
					// enums must line up.
					NewPaySystemUI.Show(DealType.武器, (DealReason)reason, (ItemID)weaponId, OnPayResult, toLevel);
				}
				else
			    switch (reason)
	            {
	                case DealWeaponReason.购买:
	                    PaymentManager.instance.StartBuyItem(-1, weaponId, 1, OnPayResult);
	                    break;
	                case DealWeaponReason.升级:
	                    PaymentManager.instance.StartUpgrade(-1, toLevel, weaponId, OnPayResult);
	                    break;
	                case DealWeaponReason.一键满级:
	                    PaymentManager.instance.StartOneUpgrade(-1, weaponId, OnPayResult);
	                    break;
	            }
            }
        }
        else
        {
			// Reached when the coin or diamond balance was short: it buys priceInLess of that
			// currency, and the replayed dealPay then retries the spend.
			if (DataController.instance.IsUseNewUISystem())
			{
				NewPaySystemUI.Show(payCurrency, payItem.priceInLess, OnPayResult);
			}else PaymentManager.instance.StartBuyItem(-1, (int)payCurrency, payItem.priceInLess, OnPayResult);
        }
    }

    /// <summary>
    /// Applies the deal and reports success; it never reports failure.
    /// </summary>
    static void finishDeal(int weaponId, int toLevel, DealWeaponReason reason, WeaponAttr weaponCfg, CallBack_Void_B onPayResult)
    {
        Item weapon = ItemManager.instance.GetItem(weaponId);
        switch (reason)
        {
            case DealWeaponReason.购买:
                // A purchase adds one copy only if none is owned, then raises the level to the
                // config minimum when the weapon is at or below it.
                if (!(weapon.Count > 0))
                {
                    ItemManager.instance.AddItem(weaponId, 1);
                }
                if (weapon.Level <= weaponCfg.minLevel)
                    ItemManager.instance.UpgradeItemTo(weaponId, weaponCfg.minLevel);
                break;
            case DealWeaponReason.升级:
                // Upgrades never lower the level; if the weapon is already at toLevel or above,
                // nothing changes, but the callback still fires.
                if (weapon.Level < toLevel)
                    ItemManager.instance.UpgradeItemTo(weaponId, toLevel);
                break;
            case DealWeaponReason.一键满级:
                ItemManager.instance.UpgradeItemTo(weaponId, weaponCfg.maxLevel);
                break;
        }
        if (onPayResult != null)
            onPayResult(true);
    }

    /// <summary>
    /// On failure only the caller's callback is told; the stored request is not cleared.
    /// </summary>
    public static void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(_payItem, _weaponId, _toLevel, _reason, _pos, _payResult, true);
        }
        else
        {
            if (_payResult != null)
                _payResult(false);
        }
    }
}
