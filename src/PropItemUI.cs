/*
 * Drives one row of the prop shop: BindItem stores the exchange entry, and Refresh fills the
 * count, icon, description and price from ItemManager and the pay config. The row listens for item
 * count changes from Awake until OnDestroy and redraws only when the changed item is its own. Buy
 * logs a purchase intent and then hands the pay config to PayItemManager for one unit.
 */
using UnityEngine;
 
 
public class PropItemUI : MonoBehaviour 
{
    public UISprite spLogo;
    public UISprite spLogo2;
    public UILabel labNum;
    public UILabel labDesc;
    public UILabel labCount;
	
	
	ExchangePropInfo item;
	
    void Awake()
    {
    	GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
    }
    
    void OnDestroy()
    {
    	GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }
	
	public void BindItem(ExchangePropInfo item)
	{
		this.item = item;
		Refresh();
	}
	
	public void Refresh()
	{
		PayConfigItem payCfg = PayConfigManager.getPayConfig(this.item.payItemId);
        // The local Item shadows the bound entry, so the entry is reached through this.item.
        Item item = ItemManager.instance.GetItem(this.item.itemId);
        labCount.text = item.Count.ToString();
        spLogo.spriteName = item.spriteName;
        labDesc.text = item.description;
        ItemID piceId = ItemID.none;
        float priceValue = 0;
        // The price currency is chosen by priority: coin, then diamond, then fragment (which needs
        // both an id and a price), else real money. For example, a coin price of 0 and a diamond
        // price of 50 shows the diamond icon and 50.
        if (payCfg.priceInCoin > 0)
        {
            piceId = ItemID.coin;
            priceValue = payCfg.priceInCoin;
        }
        else if (payCfg.priceInDiamond > 0)
        {
            piceId = ItemID.diamond;
            priceValue = payCfg.priceInDiamond;
        }
        else if (payCfg.buyInFragmentId > 0 && payCfg.priceInFragment > 0)
        {
            piceId=(ItemID)payCfg.buyInFragmentId;
            priceValue=payCfg.priceInFragment;
        }
        else
        {
            piceId = ItemID.none;
            priceValue = payCfg.priceInMoney;
        }
        if (piceId == ItemID.none)
        {
            spLogo2.gameObject.SetActive(false);
        	// Real-money prices have no icon and get the yuan suffix instead.
        	labNum.text = priceValue + " 元";
        }
        else
        {
            spLogo2.gameObject.SetActive(true);
            spLogo2.spriteName = ItemManager.instance.GetItem(piceId).spriteName;
        	labNum.text = priceValue.ToString();
        }
	}
	
	public void Buy()
	{
        LogSender.SaveIntentPayInfo(PayReason.buy, item.itemId, 1, -2, PayPos.PropShop, "");//保存意向付费点
		PayConfigItem payCfg = PayConfigManager.getPayConfig(item.payItemId);
        PayItemManager.dealPay(payCfg, (ItemID)item.itemId, 1, false);
	}
	
    public void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent ice = (ItemCountChangeEvent)evt;
        if ((int)ice.itemId == item.itemId)
        {
        	Refresh();
        }
        
    }
    
}
