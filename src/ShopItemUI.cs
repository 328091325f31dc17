/*
 * Displays one shop entry and starts its purchase. BindItem stores a StoreItemModel and redraws;
 * RefreshPage sets the icon, price, name and discount badge. OnBuy branches on item.type.
 * "largeCharge" logs and starts a large payment whose success adds the items through
 * LargeCallBack. "normal" logs and opens either the new payment UI or the older buy flow. "gifts"
 * opens the gift box whose name matches the description.
 */
using UnityEngine;

public class ShopItemUI : MonoBehaviour {
    public UISprite spLogo;
    public UILabel labName;

    public GameObject rlDiscount;
    public UILabel labDiscount;
    
    public UILabel labPrice;

    private StoreItemModel item;

    public void BindItem(StoreItemModel item) {
        this.item = item;
        RefreshPage();
    }

    public void RefreshPage() {
        // Gift icons may live in any of atlases 0 to 2; the first containing iconName is used. If
        // none matches, the atlas is left unchanged, and the icon is always sized to 150×150.
        if (item.type == "gifts")
        {
            for (int i = 0; i < 3; i++)
            {
                UIAtlas atlas = GameConfig.instance.GetAtlas(i);
                if (atlas.GetSprite(item.iconName) != null)
                {
                    spLogo.atlas = atlas;
                    break;
                }
            }
            spLogo.spriteName = item.iconName;
            spLogo.MakePixelPerfect();
            spLogo.SetDimensions(150, 150);
        }
        else
        {
            spLogo.spriteName = item.iconName;
            spLogo.MakePixelPerfect();
        }

        labPrice.text = item.price;
        if (!DataController.instance.isOneOfFourChannel())
        {
            // Edits the bound model's desc itself, not only the label text.
            item.desc = item.desc.Replace("(新)", "");
        }
        labName.text = item.desc;

        // Zero or negative discount hides the badge.
        if(item.disount <= 0) {
            rlDiscount.SetActive(false);
        }
        else {
            rlDiscount.SetActive(true);
            labDiscount.text = item.disount.ToString();
        }
    }

    public void OnBuy() {
        if(item.type == "largeCharge") {
            AldeniaManager.instance.logSender.SendPageLog(false, "商店界面", "大额计费按钮", "");
            LogSender.SaveIntentPayInfo((PayReason)1, item.itemId, -1, (int)PayPos.store, PayPos.store, "");
            PaymentManager.instance.StartLargePayment("largeCharge", LargeCallBack, "CHANNEL");
        } else if (item.type == "normal")
        {
            DebugLog.SendButtonLog(ButtonID.store, "");
            LogSender.SaveIntentPayInfo((PayReason)1, item.itemId, -1, (int)PayPos.store, PayPos.store, "");
            // The new UI system opens NewPaySystemUI with the item and count; otherwise the older
            // PaymentManager purchase runs directly.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show((ItemID)item.itemId, item.count);
            }
            else
                PaymentManager.instance.StartBuyItem(100, (ItemID)item.itemId, item.count);
        }else if(item.type=="gifts")
        {
            // Matches the possibly stripped desc text exactly; any other text, or a type other
            // than the three handled, does nothing.
            switch(item.desc)
            {
                case "经典人物礼包":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.人物经典礼包, true);
                    break;
                case "宠物大礼包":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.宠物大礼包, true);
                    break;
                case "坐骑大礼包":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.坐骑礼包, true);
                    break;
                case "超级人物礼包":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.人物礼包, true);
                    break;
                case "新手礼包":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.新手礼包, true);
                    break;
                case "熊二的小金库":
                    ShowGiftsBoxManager.OpenGiftUIByType(GiftType.一分钱礼包, true);
                    break;
            }
        }
    }

    /// <summary>
    /// Only result is used; on success the bound item's id and count are granted.
    /// </summary>
    void LargeCallBack(bool result, int param2, int param3) {
        if(result) {
            ItemManager.instance.AddItem(item.itemId, item.count);
        }
    }
}
