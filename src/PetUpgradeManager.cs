/*
 * Handles paying for a pet unlock, upgrade or quick upgrade, and then applies the result to the
 * pet item. dealPay first tries to consume fragment items, then coins or diamonds. Otherwise it
 * hands off to a payment UI or PaymentManager with OnPayResult as the callback. The request is
 * kept in static fields so that OnPayResult can call dealPay again with force set. dealPayGift
 * stores the caller's callback and starts a tagged purchase, and its result handler grants every
 * pet at its initial level. Only one pending pet request is remembered at a time, so a second
 * dealPay before the callback replaces the first.
 */
using UnityEngine;

public class PetUpgradeManager
{
	/// <summary>
	/// These fields hold the most recent request so that OnPayResult can replay it.
	/// </summary>
	static PayConfigItem _payItem;
	static ItemID _roleId;
	static int _toLevel;
	static DealPetReason _reason;
	static PayPos _pos;
	public static void dealPay(PayConfigItem payItem, ItemID petId, int toLevel, DealPetReason reason, PayPos pos, bool force = false)
	{
		PayReason payReason = PayReason.Role;
		// Stays -1 except for QuickUpgrade, which passes -2 as the fourth argument of the intent
		// log.
		int p3 = -1;
		switch(reason)
		{
		case DealPetReason.Unlock:
			payReason = PayReason.Role;
			break;
		case DealPetReason.Upgrade:
			payReason = PayReason.Upgrade;
			break;
		case DealPetReason.QuickUpgrade:
			payReason = PayReason.Upgrade;
			p3 = -2;
			break;
		}
		// Logged before any payment attempt, so a forced replay from OnPayResult logs the intent a
		// second time.
		LogSender.SaveIntentPayInfo(payReason, (int)petId, toLevel, p3, pos, "");
		_payItem = payItem;
		_roleId = petId;
		_toLevel = toLevel;
		_reason = reason;
		_pos = pos;

		ItemID priceItemId = ItemID.None;
		int priceNum = 0;
		bool isPaySucess = false;
		// When UseItem fails on the fragment price, control falls through to the currency checks
		// below.
		if (payItem.buyInFragmentId > 0 && ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
		{
			isPaySucess = true;
		}
		else
		{
			// A coin price wins over a diamond price. With neither and no money price, the
			// purchase is free unless a fragment price exists, in which case an alert is shown and
			// nothing is applied.
			if (payItem.priceInCoin > 0)
			{
				priceItemId = ItemID.Coin;
				priceNum = payItem.priceInCoin;
			}
			else if (payItem.priceInDiamond > 0)
			{
				priceItemId = ItemID.Diamond;
				priceNum = payItem.priceInDiamond;
			}
			else if (payItem.priceInMoney <= 0)
			{
				if (payItem.priceInFragment > 0)
				{
					UIManager.instance.showAlertTip("碎片不足");
					return;
				}
				else
				{
					isPaySucess = true;
				}
			}
			if (!isPaySucess && priceItemId != ItemID.None && ItemManager.instance.UseItem(priceItemId, priceNum))
			{
				isPaySucess = true;
			}
		}

		// With force set, a money price counts as paid. Otherwise a purchase is started and its
		// outcome comes back through OnPayResult.
		if (!isPaySucess && payItem.priceInMoney > 0f)
		{
			if (force)
			{
				isPaySucess = true;
			}
			else
			{
				if (DataController.instance.IsUseNewUISystem())
				{
					NewPaySystemUI.Show(DealType.宠物, (DealReason)reason, petId, OnPayResult, toLevel);
					return;
				}

				switch(reason)
				{
				case DealPetReason.Unlock:
					PaymentManager.instance.StartBuyItem(-1, (int)petId, 1, OnPayResult);
					break;
				case DealPetReason.Upgrade:
					PaymentManager.instance.StartUpgrade(-1, toLevel, (int)petId, OnPayResult);
					break;
				case DealPetReason.QuickUpgrade:
					PaymentManager.instance.StartOneUpgrade(-1, (int)petId, OnPayResult);
					break;
				}
			}
		}
		else if (!isPaySucess)
		{
			// This is reached only with a coin or diamond price that could not be deducted. It
			// offers to buy priceInLess of that currency, and a successful purchase replays
			// dealPay, which retries the deduction.
			if (DataController.instance.IsUseNewUISystem())
			{
				NewPaySystemUI.Show(priceItemId, payItem.priceInLess, OnPayResult);
			}
			else
                PaymentManager.instance.StartBuyItem(-1, (int)priceItemId, payItem.priceInLess, OnPayResult);
		}

		if(isPaySucess)
		{
			// _roleId was just set to petId, so this is the same pet item.
			Item item = ItemManager.instance.GetItem(_roleId);
			switch(reason)
			{
			case DealPetReason.Unlock:
				// Unlock grants one copy only when none is owned, then raises the level to the
				// configured initial level without ever lowering it.
				if(item.Count <= 0)
				{
					ItemManager.instance.AddItem(petId, 1);
				}
				
				PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute((int)petId);
				if(item.Level < attribute.m_Config.m_InitLevel)
				{
					ItemManager.instance.UpgradeItemTo(petId, attribute.m_Config.m_InitLevel);
				}
				break;
			case DealPetReason.Upgrade:
				// Upgrade only raises the level, while QuickUpgrade below sets it to toLevel
				// unconditionally.
				if(item.Level < toLevel)
				{
					ItemManager.instance.UpgradeItemTo(petId, toLevel);
				}
				break;
			case DealPetReason.QuickUpgrade:
				ItemManager.instance.UpgradeItemTo(petId, toLevel);
				break;
			}
		}
		
		
    }

	/// <summary>
	/// On success, the stored request is replayed with force true. On failure nothing happens, and
	/// param1 and param2 are not read.
	/// </summary>
	public static void OnPayResult(bool result, int param1, int param2)
	{
		if(result)
		{
			dealPay(_payItem, _roleId, _toLevel, _reason, _pos, true);
		}
	}

	static CallBack_Void_B _onGiftCb;
	static PayPos _giftPos;
	public static void dealPayGift(PayPos pos, CallBack_Void_B onPayResult, bool force = false)
	{
		LogSender.SaveIntentPayInfo(PayReason.Role, -31, -1, -1, pos, "");
		_onGiftCb = onPayResult;
		_giftPos = pos;
		// The gift is bought by tag, and its result is handled in OnPayGiftResult.
		PaymentManager.instance.StartPayByTag(-1, "petgift", 1, OnPayGiftResult);
	}
	
	public static void OnPayGiftResult(bool result, int param1, int param2)
	{
		if(result)
		{
			int count = PetManager.SharedPetManager().PetCount;
			PetAttribute attribute;
			Item item;
			for(int i =0; i < count; i++)
			{
				// Pet item ids run from 31 to 31 plus PetCount minus 1. With PetCount 3 the loop
				// visits 31, 32 and 33.
				item = ItemManager.instance.GetItem((ItemID)(31+i));
				attribute = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
				if(item.Count <= 0)
				{
					ItemManager.instance.AddItem(item.itemId, 1);
				}
				
				if(item.Level < attribute.m_Config.m_InitLevel)
				{
					ItemManager.instance.UpgradeItemTo(item.itemId, attribute.m_Config.m_InitLevel);
				}
			}
			
			// When no pet is set on the boat (id 0 or below), the first pet id of the loop is
			// used.
			if(PetManager.SharedPetManager().m_OnBoatPetId <= 0)
			{
				PetManager.SharedPetManager().m_OnBoatPetId = 31;
			}
		}
		
        // The caller's callback runs on both success and failure.
        if (_onGiftCb != null)
		    _onGiftCb(result);
	}


}
