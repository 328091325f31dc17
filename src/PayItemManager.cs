/*
 * Grants an item after charging fragments, coin or diamond, or else real money, and when funds
 * fall short opens a payment flow whose success callback replays the request. The request sits in
 * static fields so only the latest pending purchase is kept.
 */
using UnityEngine;

public class PayItemManager {
	static PayConfigItem _payItem;
	static ItemID _itemId;
	static int _count;

	public static void dealPay(PayConfigItem payItem, ItemID itemId, int count, bool force)
	{
		_payItem = payItem;
		_itemId = itemId;
		_count = count;
		bool canBuy = false;
		// A failed fragment spend falls through to the coin, diamond and money checks.
		if (payItem.buyInFragmentId > 0 && ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment)) {
			canBuy = true;
		} else {
			ItemID id = default(ItemID);
			int value = 0;
			bool hasPrice = true;
			if (payItem.priceInCoin > 0) {
				id = ItemID.eGOLD;
				value = payItem.priceInCoin;
			}
			else if (payItem.priceInDiamond > 0) {
				id = ItemID.eDIAMOND;
				value = payItem.priceInDiamond;
			}
			else if (payItem.priceInMoney <= 0)
				hasPrice = false;

			if (hasPrice) {
				if (id != default(ItemID) && ItemManager.instance.UseItem(id, value)) {
					canBuy = true;
				} else if (id == default(ItemID) && force) {
					canBuy = true;
				} else {
					if (id == default(ItemID)) {
						if (DataController.instance.IsUseNewUISystem())
						{
							NewPaySystemUI.Show(itemId, count, OnPayResult);
							return ;
						}
						PaymentManager.instance.StartBuyItem(-1, (int)itemId, count, OnPayResult);
					} else {
						if (DataController.instance.IsUseNewUISystem())
						{
							NewPaySystemUI.Show(id, payItem.priceInLess, OnPayResult);
							return ;
						}
						PaymentManager.instance.StartBuyItem(-1, (int)id, payItem.priceInLess, OnPayResult);
					}
					return ;
				}
			}
		}

		if (canBuy){
			ItemManager.instance.AddItem(itemId, count);
		}
	}

	public static void OnPayResult(bool result, int param1, int param2){
		if (result) {
			dealPay(_payItem, _itemId, _count, true);
		}
	}
}
