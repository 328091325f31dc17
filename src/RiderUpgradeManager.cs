/**
 * 坐骑解锁和升级的处理
 * 拥有判断 和 客战提升判断和处理
 * */


public class RiderUpgradeManager
{
	/// <summary>
	/// These hold the last call's arguments, so OnPayResult can rerun dealPay with them after an
	/// outside purchase finishes.
	/// </summary>
	private static PayConfigItem _payItem;
	private static ItemID _roleId;
	private static int _toLevel;
	private static DealRiderReason _reason;
	private static PayPos _pos;

    /// <summary>
    /// Tries payment sources in order: fragments when buyInFragmentId is set, then coins, then
    /// diamonds, then real money. A step that opens a purchase screen or payment flow ends with
    /// nothing granted. The result comes back through OnPayResult, which calls this method again.
    /// Rider changes are applied only once success is reached.
    /// </summary>
    public static void dealPay(PayConfigItem payItem, ItemID riderId, int toLevel, DealRiderReason reason, PayPos pos, bool force = false)
    {
        PayReason payReason = PayReason.HAVENOT;
        int upgradeState = -1;
        switch (reason)
        {
            case DealRiderReason.Unlock: payReason = PayReason.HAVENOT; break;
            case DealRiderReason.Upgrade: payReason = PayReason.LOWLEVEL; break;
            case DealRiderReason.QuickUpgrade:
                payReason = PayReason.LOWLEVEL;
                // -2 marks a quick upgrade in the logged pay intent.
                upgradeState = -2;
                break;
        }
        LogSender.SaveIntentPayInfo(payReason, (int)riderId, toLevel, upgradeState, pos, "");

        _payItem = payItem;
        _roleId = riderId;
        _toLevel = toLevel;
        _reason = reason;
        _pos = pos;

        bool success = false;
        ItemID priceItemID = ItemID.NONE;
        int priceItemCount = 0;
        if (payItem.buyInFragmentId > 0)
        {
            if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
            {
                success = true;
            }
        }
        if (!success)
        {
            if (payItem.priceInCoin > 0)
            {
                priceItemID = ItemID.COIN;
                priceItemCount = payItem.priceInCoin;
            }
            else if (payItem.priceInDiamond > 0)
            {
                priceItemID = ItemID.DIAMOND;
                priceItemCount = payItem.priceInDiamond;
            }
            else if (payItem.priceInMoney <= 0f)
            {
                // With no coin, diamond or money price, the deal is free unless it has a fragment
                // price. In that case the fragment spend above has already failed, and the player
                // is told so.
                if (payItem.priceInFragment > 0)
                {
                    UIManager.instance.showAlertTip("碎片不足");
                    return;
                }
                success = true;
            }
            if (priceItemID != ItemID.NONE)
            {
                // If UseItem returns false, the shortfall is handled by the purchase branches
                // below.
                if (ItemManager.instance.UseItem(priceItemID, priceItemCount))
                {
                    success = true;
                }
            }
        }

        if (!success && payItem.priceInMoney > 0f)
        {
            // force is set only by OnPayResult after a purchase succeeded, so the money price
            // counts as paid.
            if (force)
            {
                success = true;
            }
            else
            {
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show(DealType.坐骑, (DealReason)reason, riderId, OnPayResult, toLevel);
                    return;
                }
                switch (reason)
                {
                    case DealRiderReason.Unlock:
                        PaymentManager.instance.StartBuyItem(-1, (int)riderId, 1, OnPayResult);
                        break;
                    case DealRiderReason.Upgrade:
                        PaymentManager.instance.StartUpgrade(-1, toLevel, (int)riderId, OnPayResult);
                        break;
                    case DealRiderReason.QuickUpgrade:
                        PaymentManager.instance.StartOneUpgrade(-1, (int)riderId, OnPayResult);
                        break;
                }
            }
        }
        else if (!success)
        {
            // The coin or diamond spend failed, so the player is offered priceInLess of that
            // currency. After the purchase, OnPayResult reruns this method and the spend is tried
            // again. For example, a 500-coin price with 300 coins held fails; the player buys
            // coins, and the rerun takes the 500.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show(priceItemID, payItem.priceInLess, OnPayResult);
                return;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)priceItemID, payItem.priceInLess, OnPayResult);
        }

        // This line is also reached after a platform payment was started without the new UI.
        // success is still false then, so nothing is granted.
        Item mainRider = ItemManager.instance.GetItem(riderId);

        if (success)
        {
            switch (reason)
            {
                case DealRiderReason.Unlock:
                    // Unlocking grants one copy only if none is held, then raises the level to at
                    // least the rider's minLevel.
                    if (mainRider.Count <= 0)
                    {
                        ItemManager.instance.AddItem(riderId, 1);
                    }
                    //第一次解锁坐骑直接提升到最低等级
                    Rider rider = RiderManager.instance.getRider((int)riderId);

                    if (mainRider.Level < rider.minLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(riderId, rider.minLevel);
                    }
                    break;
                case DealRiderReason.Upgrade:
                    // Upgrade never lowers a level, while QuickUpgrade below sets toLevel as
                    // given.
                    if (mainRider.Level < toLevel)
                    {
                        ItemManager.instance.UpgradeItemTo(riderId, toLevel);
                    }
                    break;
                case DealRiderReason.QuickUpgrade:
                    ItemManager.instance.UpgradeItemTo(riderId, toLevel);
                    break;
            }
        }
    }

    /// <summary>
    /// param1 and param2 are not read. A false result ends the deal with nothing granted.
    /// </summary>
    public static void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(_payItem, _roleId, _toLevel, _reason, _pos, true);
        }
    }

    /// <summary>
    /// Stored for OnPayGiftResult, which the payment flow calls later.
    /// </summary>
    static CallBack_Void_B _onGiftCb;
    static PayPos _giftPos;
    public static void dealPayGift(PayPos pos, CallBack_Void_B onPayResult, bool force = false)
    {
        LogSender.SaveIntentPayInfo(PayReason.HAVENOT, -930, -1, -1, pos, "");
        _onGiftCb = onPayResult;
        _giftPos = pos;
        // The pack is bought by the tag ridergift; all granting happens in OnPayGiftResult.
        PaymentManager.instance.StartPayByTag(-1, "ridergift", 1, OnPayGiftResult);
    }

    public static void OnPayGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            int riderCount = RiderManager.instance.RiderCount;
            Rider rider;
            // Every rider from 930 up is owned at least once and raised to its minLevel. Riders
            // already above that level keep it.
            for (int i = 0; i < riderCount; i++)
            {
                rider = RiderManager.instance.getRider(930 + i);
                if (ItemManager.instance.GetItem(rider.itemId).Count <= 0)
                {
                    ItemManager.instance.AddItem(rider.itemId, 1);
                }
                if (ItemManager.instance.GetItem(rider.itemId).Level < rider.minLevel)
                {
                    ItemManager.instance.UpgradeItemTo(rider.itemId, rider.minLevel);
                }
            }
            // A negative current id means no rider is selected, so the first one, 930, is chosen.
            if (RiderManager.instance.curRiderId < 0)
            {
                RiderManager.instance.curRiderId = 930;
            }
        }
        // The callback receives the result on both success and failure.
        if (_onGiftCb != null)
        {
            _onGiftCb(result);
        }
    }
}
