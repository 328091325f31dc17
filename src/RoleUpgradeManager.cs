/*
 * Settles a role unlock, upgrade or quick upgrade to max level. It spends fragments first, then
 * coin or diamond, and otherwise starts a money or currency purchase. A successful purchase calls
 * OnPayResult, which runs dealPay again with force so the grant completes. The pending deal lives
 * in static fields, so only the most recent one is retried. The file also handles diamond-paid
 * quick attribute upgrades and two tagged role gift purchases that report back through stored
 * callbacks.
 */
using UnityEngine;

public class RoleUpgradeManager{

	/// <summary>
	/// Hold the last dealPay arguments for OnPayResult. A second deal started before the first
	/// purchase returns overwrites them.
	/// </summary>
	static PayConfigItem _payItem;
	static ItemID _roleId;
	static int _toLevel;
	static DealRoleReason _reason;
	static PayPos _pos;

	public static void dealPay(PayConfigItem payItem, ItemID roleId, int toLevel, DealRoleReason reason,PayPos pos, bool force = false)
	{
		PayReason payReason = PayReason.Buy;
		int skinId = -1;
		// QuickUpgrade is logged as an upgrade with skinId -2, which sets it apart from a plain
		// upgrade in the intent record.
		switch (reason)
		{
		case DealRoleReason.Unlock:
			payReason = PayReason.Buy;
			break;
		case DealRoleReason.Upgrade:
			payReason = PayReason.Upgrade;
			break;
		case DealRoleReason.QuickUpgrade:
			payReason = PayReason.Upgrade;
			skinId = -2;
			break;
		}
		LogSender.SaveIntentPayInfo (payReason, (int)roleId, toLevel, skinId, pos);

		_payItem = payItem;
		_roleId = roleId;
		_toLevel = toLevel;
		_reason = reason;
		_pos = pos;
		
		ItemID idItemPrice = (ItemID)0;
		int priceValue = 0;
		
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr((int)roleId);
		
		bool used = false;
		
		// If the fragment payment succeeds, no other currency is considered.
		if (payItem.buyInFragmentId > 0)
		{
			if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
			{
				used = true;
				goto label_item_check_end;
			}
		}
		
		// Coin takes priority over diamond. With neither and no money price, the deal is free,
		// unless a fragment price exists; in that case the fragments above were insufficient, an
		// alert is shown and nothing is granted.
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
			if (payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
			{
                UIManager.instance.showAlertTip("碎片不足");
				goto label_item_check_end;
			}
			
			used = true;
			goto label_item_check_end;
		}
		
		// (ItemID)0 means no coin or diamond price was configured.
		if(idItemPrice != (ItemID)0)
		{
			if(ItemManager.instance.UseItem(idItemPrice, priceValue))
			{
				used = true;
				goto label_item_check_end;
			}
		}
		
		used = false;
		
		//直接使用现金
		if(!used && payItem.priceInMoney > 0f)
		{
			// force is set only by OnPayResult after a successful purchase, so the second pass
			// grants without charging again.
			if (force)
			{
				used = true;
				goto label_item_check_end;
			}

			if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show (DealType.人物, (DealReason)reason, roleId, OnPayResult, toLevel);
                return;
            }
			switch (reason)
			{
			case DealRoleReason.Unlock:
				PaymentManager.instance.StartBuyItem(-1, (int)roleId, 1, OnPayResult);
				break;
			case DealRoleReason.Upgrade:
				PaymentManager.instance.StartUpgrade(-1, toLevel, (int)roleId, OnPayResult);
				break;
			case DealRoleReason.QuickUpgrade:
				PaymentManager.instance.StartOneUpgrade(-1, (int)roleId, OnPayResult);
				break;
			}
		}
		else
		{
            //现金兑换金币
            if (DataController.instance.IsUseNewUISystem()) {
                // Buys priceInLess of the missing currency. On success, the re-run of dealPay
                // tries UseItem again with the topped-up balance; force matters only in the money
                // branch.
                NewPaySystemUI.Show(idItemPrice, payItem.priceInLess, OnPayResult);
                return;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)idItemPrice, payItem.priceInLess, OnPayResult);
		}
		
		// Reached only after starting a purchase that did not return early, so nothing is granted
		// until the callback runs.
		bool result = false;
		used = false;
		
		label_item_check_end:

		Item roleItem = ItemManager.instance.GetItem(roleId);

		result = used;

		if (result)
		{
			switch (reason)
			{
			case DealRoleReason.Unlock:
				// Unlock adds one copy if none is owned and raises the level to minLevel when it
				// is not above it. For example, level 0 with minLevel 1 becomes 1, while level 2
				// stays 2.
				if (!(roleItem.Count > 0))
				{
					ItemManager.instance.AddItem(roleId, 1);
				}
				if (!(roleItem.Level > roleAttr.minLevel))
				{
					ItemManager.instance.UpgradeItemTo(roleId, roleAttr.minLevel);
				}
				break;
			case DealRoleReason.Upgrade:
				// Upgrade only ever raises the level.
				if (roleItem.Level < toLevel)
				{
					ItemManager.instance.UpgradeItemTo(roleId, toLevel);
				}
				break;
			case DealRoleReason.QuickUpgrade:
				ItemManager.instance.UpgradeItemTo(roleId, roleAttr.maxLevel);
				break;
			}
		}
	}

	/// <summary>
	/// A failed purchase is ignored and grants nothing.
	/// </summary>
	public static void OnPayResult(bool result, int param1, int param2)
	{
        if (result)
        {
            dealPay(_payItem, _roleId, _toLevel, _reason, _pos,true);
        }
    }

    public static void QuickUpgradeRoleAttr() {
        LogSender.SaveIntentPayInfo (PayReason.Upgrade, 2040, -1, -1, PayPos.UIBuyQuickUpgradeRoleAttr);
		DealQuickUpgradeRoleAttr();
    }

	static void DealQuickUpgradeRoleAttr()
	{
		// Pays in diamonds. If the balance is short, it buys priceInLess diamonds, and on success
		// DealQuickUpgradeRoleAttrResult loops back here to spend them.
		PayConfigItem payItem = PayConfigManager.getPayConfig(60);

		if(ItemManager.instance.UseItem(ItemID.Diamond, payItem.priceInDiamond))
		{
			OnPayRoleAttrResult(true, -1, -1);
		}
		else
		{
            if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show(ItemID.Diamond, payItem.priceInLess, DealQuickUpgradeRoleAttrResult);
                return;
            }
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.Diamond, payItem.priceInLess, DealQuickUpgradeRoleAttrResult);
		}
	}

	static void DealQuickUpgradeRoleAttrResult(bool result, int param1, int param2)
	{
		if(result)
		{
			DealQuickUpgradeRoleAttr();
		}
    }
    
    public static void OnPayRoleAttrResult(bool result, int param1, int param2)
    {
        if (result)
        {
            // Applies the upgrade, then refreshes the main panel and closes the buy panel if
            // either is open.
            RolePropertyManager.instance.QuickUpgradeRoleAttrNew();
            if (UIMainPanel.instance != null)
            {
                UIMainPanel.instance.RefreshPage();
                UIMainPanel.instance.OnRefresh();
            }
            if (BuyQuickUpgradeRoleAttr.instance != null)
            {
                BuyQuickUpgradeRoleAttr.instance.OnClickClose();
            }
        }
    }

    static CallBack_Void_B _OnBuySuperRoleGiftCallback;
    static PayPos _OnBuySuperRoleGiftPayPos;

    public static void dealBuySuperRoleGift(PayPos pos,CallBack_Void_B OnBuySuperRoleGiftCallback)
    {
        // Stores the callback so that OnBuySuperRoleGiftResult can pass the purchase outcome,
        // success or failure, back to the caller.
        _OnBuySuperRoleGiftCallback = OnBuySuperRoleGiftCallback;
        _OnBuySuperRoleGiftPayPos = pos;
       LogSender.SaveIntentPayInfo (PayReason.Buy, -100, -1, -1, pos);
        PaymentManager.instance.StartPayByTag(-1, "rolegift_all", 1, OnBuySuperRoleGiftResult);
    }

    static void OnBuySuperRoleGiftCoinResult(bool result, int param1, int param2)
    {
        if (result)
        {
            // On success, runs the gift purchase again with the stored position and callback.
            dealBuySuperRoleGift(_OnBuySuperRoleGiftPayPos, _OnBuySuperRoleGiftCallback);
        }
    }


    static void OnBuySuperRoleGiftResult(bool result, int param1, int param2)
    {
        if (_OnBuySuperRoleGiftCallback != null)
        {
            _OnBuySuperRoleGiftCallback(result);
        }
    }

    static CallBack_Void_B _OnBuyClassicRoleGiftCallback;
    static PayPos _OnBuyClassicRoleGiftPayPos;

    public static void dealClassicRoleGift(PayPos pos, CallBack_Void_B onBuyClassicRoleGiftCallback)
    {
        // Same flow as the super gift, but with its own stored callback and the "rolegift" tag.
        _OnBuyClassicRoleGiftCallback = onBuyClassicRoleGiftCallback;
        _OnBuyClassicRoleGiftPayPos = pos;
        LogSender.SaveIntentPayInfo(PayReason.Buy, -102, -1, -1, pos);
        PaymentManager.instance.StartPayByTag(-1, "rolegift", 1, OnBuyClassicRoleGiftResult);
    }
    
    static void OnBuyClassicRoleGiftResult(bool result, int param1, int param2)
    {
        if (_OnBuyClassicRoleGiftCallback != null)
        {
            _OnBuyClassicRoleGiftCallback(result);
        }
    }
}
