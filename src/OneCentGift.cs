/*
 * Presents a one-cent gift panel that follows the same flow as the starter gift. Show opens it
 * above the current top panel and picks a buy or free layout. OnBuy pays under the tag
 * "onecentgift", and a successful result lists the granted items, saves a flag under that tag and
 * closes the panel. Awake must have run before Show, because Show calls through the static
 * instance.
 */
using UnityEngine;

public class OneCentGift : MonoBehaviour
{

    public static OneCentGift instance;

    public UILabel CloseLabel;
    public UILabel PriceLabel;
    public UILabel ShowBuyTip;

    void Awake()
    {
        instance = this;
    }

    public const string Name = "OneCentGift";
    public static void Show(CallBack_Void_B callback = null)
    {
        int topZ = UIManager.instance.GetTopPanelZ();
        // An offset of 1000 over the top panel z keeps this panel above whatever is open.
        UIManager.instance.ShowPanel(Name, topZ + 1000);
        if (callback != null) callback(true);
        instance.ShowPage();
    }

    private void ShowPage()
    {
        if (DataController.instance.IsUseNewUISystem())
            SetInfoToBuyOrGet(true);
        else if (DataController.instance.IsUseValidateUI())
            SetInfoToBuyOrGet(true);
        else
            SetInfoToBuyOrGet(false);
    }

    /// <summary>
    /// The buy layout turns the close button into a cancel button and hides the tip; the free
    /// layout turns it into a skip button and shows the price tip text.
    /// </summary>
    private void SetInfoToBuyOrGet(bool isShowBuy)
    {
        if (isShowBuy)
        {
            PriceLabel.text = "0.01元 购买";
            CloseLabel.text = "取消";
            ShowBuyTip.gameObject.SetActive(false);
        }
        else
        {
            PriceLabel.text = "立即获得";
            CloseLabel.text = "跳过";
            ShowBuyTip.text = "花费0.01元即可购买";
            ShowBuyTip.gameObject.SetActive(true);
        }

    }

    private void OnOneCentGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            Item item;
            int count;
            ChargeItem content = PaymentManager.instance.FindChargeItemByTag("onecentgift");
            string str = "";
            // Builds one line per content entry of the charge item; a missing item or an empty
            // list leaves the string empty, and the generic message below is used.
            if ((content != null) && (content.content != null) && (content.content.Count > 0))
            {
                count = content.content.Count;
                ChargeItemContent content2 = null;
                for (int i = 0; i < count; i++)
                {
                    content2 = content.content[i];
                    item = ItemManager.instance.GetItem(content2.itemId);
                    object obj2 = str;
                    str = string.Concat(new object[] { obj2, "获得", item.name, " x", content2.nums, "\n" });
                }
            }
            if (string.IsNullOrEmpty(str))
            {
                str = "成功购买";
            }
            UIManager.instance.showAlertTip(str);
            // Saves 1 under the same tag used for the payment, marking this gift as bought.
            PlayerUtils.Save("onecentgift", 1);
            this.OnBuySuccess();
        }
    }

    private void OnBuySuccess()
    {
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, true);
    }

    public void OnBuy()
    {
        // The result comes back later to OnOneCentGiftResult, which does nothing on failure.
        PaymentManager.instance.StartPayByTag(500, "onecentgift", 1, new CallBack_Void_BII(this.OnOneCentGiftResult));
    }
}
