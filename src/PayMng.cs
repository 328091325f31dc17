/*
 * Shared payment contracts: callback delegates for pay results, pay events and load completion,
 * listener interfaces for spending currency, confirming a payment and receiving iOS purchase
 * results, and the enums that classify confirmation mode and charge kind.
 */
using UnityEngine;

public delegate void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData);

public interface OnCostCurrencyListener
{
	void OnCost(int reqCode, ItemID itemId, int requestCount, string message,CallBack_Void_B onResult);
}
public delegate void OnPayHandleResult(int resultCode, int charId, int price);



public interface OnPaymentCallBack
{
    /// <summary>
    /// 当第1行宝石不够的提示
    /// </summary>
    /// <param name="chargeId"></param>
    /// <param name="listener"></param>
	void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener,string msg = null);
}
public interface OnConfirmPaymentListener
{
    void OnConfirm();
    void OnCancel();
}

/// <summary>
/// No named member has the value 0, so an unassigned PayConfirmType field holds a value outside No,
/// All and Virtual.
/// </summary>
public enum PayConfirmType{
	No = -1,
	All  =1,
	Virtual=2,
}

public interface IOSInf{
    void OnIOSPayFail(string message);
    void OnIOSPaySuccess(int chargeId, int param1,string productIdentifier);

}

public delegate void OnLoadResult();

public enum ChargeType{
	NONE,//无付费
	ITEM,//单种道具
	UPGRADE,//单种道具升级
	ONEKEY_UPGRADE,//一键升级
	MULTIPLE,//混合道具
	ALL,
	/// <summary>
	/// Every name from here down is an alias for ITEM, UPGRADE or ONEKEY_UPGRADE, so a switch or
	/// comparison cannot tell an alias from its base, and ToString on a shared value may return any
	/// of the names that carry it.
	/// </summary>
	itemRecharge = ITEM,
	upGrade = UPGRADE,
	quickUpGrade = ONEKEY_UPGRADE,
	Diamond = ITEM,
	对象一键升级限时特价 = ONEKEY_UPGRADE,
	宠物一键满级 = ONEKEY_UPGRADE,
	WEB = ITEM,
	UpgradeRider = UPGRADE,
	PAY_ROLE_UPGRADE = UPGRADE,
	红包相关 = ITEM,
	CHARGE_TYPE_VIP = ITEM,
	ROLE_UPGRADE_QUICK = ONEKEY_UPGRADE,
	
}
public delegate void OnPayEvent(bool isReq);
