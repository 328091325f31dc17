/*
 * Runs the same pay-then-grant flow as RoleUpgradeManager, but for skill items. It spends
 * fragments, then coin or diamond, and otherwise starts a purchase whose success calls OnPayResult
 * to re-run dealPay with force. The caller supplies maxLevel for QuickUpgrade, and Unlock grants
 * level 1 instead of a configured minimum. The pending deal is kept in static fields, so only the
 * latest one is retried.
 */
using UnityEngine;

public class SkillUpgradeManager{

	static PayConfigItem _payItem;
	static ItemID _roleId;
	static int _toLevel;
	static int _maxLevel;
	static DealSkillReason _reason;
	
	public static void dealPay(PayConfigItem payItem, ItemID roleId, int toLevel, int maxLevel, DealSkillReason reason, bool force = false)
	{
		_payItem = payItem;
		_roleId = roleId;
		_toLevel = toLevel;
		_maxLevel = maxLevel;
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
			// A fragment price here means the fragment payment above failed, so an alert is shown
			// and nothing is granted.
			if (payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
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
		
		used = false;
        //直接使用现金
        if (!used && payItem.priceInMoney > 0f)
        {
            if (force)
            {
                used = true;
                goto label_item_check_end;
            }

            if (DataController.instance.IsUseNewUISystem()) {
                // The reason is cast to DealReason by its underlying value.
                NewPaySystemUI.Show (DealType.人物, (DealReason)reason, roleId, OnPayResult, toLevel);
                return;
            }
            switch (reason)
            {
                case DealSkillReason.Unlock:
                    PaymentManager.instance.StartBuyItem(-1, (int)roleId, 1, OnPayResult);
                    break;
                case DealSkillReason.Upgrade:
                    PaymentManager.instance.StartUpgrade(-1, toLevel, (int)roleId, OnPayResult);
                    break;
                case DealSkillReason.QuickUpgrade:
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
            // After a successful currency purchase, the re-run spends coin or diamond again
            // through UseItem.
            PaymentManager.instance.StartBuyItem(-1, (int)idItemPrice, payItem.priceInLess, OnPayResult);
        }
		
		bool result = false;
		used = false;

		label_item_check_end:

		Item roleItem = ItemManager.instance.GetItem(roleId);
		result = used;
		
		if (result)
		{
			switch (reason)
			{
			case DealSkillReason.Unlock:
				if (!(roleItem.Count > 0))
				{
					ItemManager.instance.AddItem(roleId, 1);
				}
				// Unlock sets level 1 only when the level is 0 or below.
				if (!(roleItem.Level > 0))
				{
					ItemManager.instance.UpgradeItemTo(roleId, 1);
				}
				break;
			case DealSkillReason.Upgrade:
				if (roleItem.Level < toLevel)
				{
					ItemManager.instance.UpgradeItemTo(roleId, toLevel);
				}
				break;
			case DealSkillReason.QuickUpgrade:
				// QuickUpgrade goes to the caller's maxLevel and sets it even if the current level
				// is already higher.
				ItemManager.instance.UpgradeItemTo(roleId, maxLevel);
				break;
			}
		}
    }

	public static void OnPayResult(bool result , int param1 ,int param2)
	{
        if (result)
        {
            // Replays the stored deal with force so the money branch grants without charging
            // again.
            dealPay(_payItem, _roleId, _toLevel, _maxLevel, _reason, true);
        }
	}
}
