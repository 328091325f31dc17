using System.Collections.Generic;

public enum PayType { YUANBAO, RMB }

/// <summary>What one pay config costs: payNum of itemId (in-game currency) or money.</summary>
public class PayPrice {
    public int itemId;
    public int payNum;
    public PayType payType;
}

public class PayTools {
    /// <summary>Reads a pay config: diamond first, then coin, then money; no price is free.</summary>
    public static PayPrice GetPrice(int payConfigId) {
        PayConfigItem cfg = PayConfigManager.getPayConfig(payConfigId);
        PayPrice price = new PayPrice();
        price.payType = PayType.YUANBAO;
        price.itemId = (int)ItemID.Diamond;
        if (cfg == null) return price;
        if (cfg.priceInDiamond > 0) {
            price.payNum = cfg.priceInDiamond;
        } else if (cfg.priceInCoin > 0) {
            price.itemId = (int)ItemID.Coin;
            price.payNum = cfg.priceInCoin;
        } else if (cfg.priceInMoney > 0) {
            price.payType = PayType.RMB;
            price.itemId = -1;
            price.payNum = (int)(cfg.priceInMoney * 100);
        }
        return price;
    }

    public static void AddItems(List<Item> items) {
        if (items == null) return;
        for (int i = 0; i < items.Count; i++) {
            ItemManager.instance.AddItem(items[i].itemId, items[i].Count);
        }
    }
}
