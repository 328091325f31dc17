/*
 * Shows a price on a UILabel through SDKUIController.TryShowPayAnnotate. Every BindData overload
 * builds or looks up a PayConfigItem and funnels into BindData(PayConfigItem). That overload
 * stores the item and calls Validate to redraw.
 */
using UnityEngine;

public class UIPayLabel : MonoBehaviour {

    public Color32 obviousCls = Color.white;
    public Color32 legalCls = Color.white;
    public bool needShowCurrency = false;

    private UILabel mLabel;
    private PayConfigItem payItem;

    private UILabel label{
        get{
            if(mLabel == null){
                mLabel = gameObject.GetComponent<UILabel>();
            }
            return mLabel;
        }
    }

	private void Awake () {
        mLabel = gameObject.GetComponent<UILabel>();
	}

    public void BindData(string giftTag)
    {
        float money = SDKUIController.FindGiftMoney(giftTag);
        BindData(money);
    }
	
	//给物品：购买 升级(商店展示) 1钻石测试另解
	public void BindData(int itemId , int nums , PayLabelType type)
    {
        float money = -1f;
        // PayLabelType.大礼包 has no case here, so money stays -1 and that value is passed on.
        switch (type)
        {
            case PayLabelType.购买物品:
                money = SDKUIController.FindItemBuyMoney(itemId, nums);
			break;
            case PayLabelType.升级物品:
                money = SDKUIController.FindItemUpgradeMoney(itemId, nums);
			break;
            case PayLabelType.一键升级物品:
                money = SDKUIController.FindItemQuickUpgradeMoney(itemId);
			break;
		}
        BindData(money);
	}

    //给钱
    public void BindData(int diamond, int coin, float money)
    {
        PayConfigItem payItem = new PayConfigItem();
        payItem.priceInCoin = coin;
        payItem.priceInDiamond = diamond;
        // The cast drops the fraction: 6.5 becomes 6.
        payItem.priceInMoney = (int)money;
        BindData(payItem);
    }

    public void BindData(float money)
    {
        PayConfigItem payItem = new PayConfigItem();
        // Only priceInMoney is set; the coin and diamond prices keep their defaults.
        payItem.priceInMoney = money;
        BindData(payItem);
    }
	
	public void BindData(PayConfigItem payItem)
    {
        this.payItem = payItem;
        Validate();
	}
	
	private void Validate()
    {
        // Uses the label getter, so it works even if Awake has not run yet.
        SDKUIController.TryShowPayAnnotate(label, payItem, obviousCls, needShowCurrency);
	}
}
