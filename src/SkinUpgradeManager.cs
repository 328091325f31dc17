/*
 * Charges for a skin unlock or upgrade, then grants it. The price is taken from fragments, then
 * coin, then diamond, and the deal is free when none of these and no money price are set. When the
 * player is short or a money price applies, payment is handed to the payment UI or PaymentManager.
 * Their callback, OnPayResult, replays dealPay from the static copies of the last request.
 */
using UnityEngine;

/// <summary>
/// Same flow for skins. A free skin is refused whenever a fragment price is set, even without a
/// fragment id.
/// </summary>
public class SkinUpgradeManager{

	/// <summary>
	/// These hold the last dealPay arguments for OnPayResult to replay. A newer call replaces them
	/// before an older payment callback arrives.
	/// </summary>
	static PayConfigItem _payItem;
	static ItemID _roleId;
	static int _toLevel;
	static DealSkinReason _reason;

	public static void dealPay(PayConfigItem payItem, ItemID roleId, int toLevel, DealSkinReason reason, bool force = false)
	{
		_payItem = payItem;
		_roleId = roleId;
		_toLevel = toLevel;
		_reason = reason;

		ItemID idItemPrice = (ItemID)0;
		int priceValue = 0;
		
		bool used = false;
		
		if (payItem.buyInFragmentId > 0)
		{
			if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
			{
				used = true;
				goto label_item_check_end;
			}
		}
		
		// Coin wins over diamond: priceInCoin 500 with priceInDiamond 20 tries to charge 500 coin
		// only.
		if(payItem.priceInCoin > 0)
		{
			idItemPrice = ItemID.Coin;
			priceValue = payItem.priceInCoin;
		}
		else if(payItem.priceInDiamond > 0)
		{
			idItemPrice = ItemID.Diamond;
			priceValue = payItem.priceInDiamond;
		}
		else if (payItem.priceInMoney <= 0f)
		{
			// Differs from the role and skill flows: any fragment price counts, even when
			// buyInFragmentId is 0.
			if (payItem.priceInFragment > 0)
			{
                UIManager.instance.showAlertTip("碎片不足");
				goto label_item_check_end;
			}
			used = true;
			goto label_item_check_end;
		}
		
		if(idItemPrice != (ItemID)0)
		{
			if(ItemManager.instance.UseItem(idItemPrice, priceValue))
			{
				used = true;
				goto label_item_check_end;
			}
		}
		
		// Reaching here means nothing was charged. With a money price the item itself is bought;
		// otherwise only priceInLess of the missing currency is bought.
		used = false;

        // force skips charging because the real-money payment has already succeeded.
        if (!used && payItem.priceInMoney > 0f)
        {
            if (force)
            {
                used = true;
                goto label_item_check_end;
            }

            // The return skips the grant below, so granting waits for OnPayResult.
            if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show (DealType.人物, (DealReason)reason, roleId, OnPayResult , toLevel);
                return;
            }
            switch (reason)
            {
                case DealSkinReason.Unlock:
                    PaymentManager.instance.StartBuyItem(-1, (int)roleId, 1, OnPayResult);
                    break;
                case DealSkinReason.Upgrade:
                    PaymentManager.instance.StartUpgrade(-1, toLevel, (int)roleId, OnPayResult);
                    break;
                case DealSkinReason.QuickUpgrade:
                    PaymentManager.instance.StartOneUpgrade(-1, (int)roleId, OnPayResult);
                    break;
            }


        }
        else
        {
            //现金兑换金币
            if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show (idItemPrice, payItem.priceInLess, OnPayResult);
                return;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)idItemPrice, payItem.priceInLess, OnPayResult);
        }
		
		// The old payment path falls through here with used false, so nothing is granted yet.
		bool result = false;
		used = false;

		label_item_check_end:

		Item roleItem = ItemManager.instance.GetItem(roleId);
		result = used;
		
		if (result)
		{
			switch (reason)
			{
			// Adds one copy only when the count is 0 or below, and, unlike the skill unlock,
			// leaves the level as it is.
			case DealSkinReason.Unlock:
				if (!(roleItem.Count > 0))
				{
					ItemManager.instance.AddItem(roleId, 1);
				}
				break;
			case DealSkinReason.Upgrade:
				if (roleItem.Level < toLevel)
				{
					ItemManager.instance.UpgradeItemTo(roleId, toLevel);
				}
				break;
			// QuickUpgrade raises the skin to the requested level.
			case DealSkinReason.QuickUpgrade:
				if (roleItem.Level < toLevel)
				{
					ItemManager.instance.UpgradeItemTo(roleId, toLevel);
				}
				break;
			}
		}
		
    }

	/// <summary>
	/// On success the replay tries fragments and coin or diamond again before force covers the
	/// money price; a failed payment does nothing.
	/// </summary>
	public static void OnPayResult(bool result , int param1 ,int param2)
	{
        if (result)
        {
            dealPay(_payItem, _roleId, _toLevel, _reason, true);
        }
	}	
}
