/*
 * Shows a starter gift panel above the other panels, sets its labels for either a paid or a free
 * layout, and runs the purchase through PaymentManager under the tag "activitygift". Show opens
 * the panel, fires the optional callback with true, then fills the page through the static
 * instance, so Awake must already have run. OnBuy starts the payment. A successful result reaches
 * OnActivityGiftResult, which builds an alert from the charge item's contents, saves a flag under
 * the same tag and closes the panel.
 */
using UnityEngine;

public class NewGiftUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; the static Show reaches the page only through this reference.
    /// </summary>
    public static NewGiftUI instance;

    public UILabel m_PriceLabel;

    public UILabel m_NotStandardPriceLabel;

    public GameObject m_PriceTip;

    public UITexture myTexture1;
    public UITexture myTexture2;

    void Awake()
    {
        instance = this;
    }

    public const string Name = "NewGiftUI";
    public static void Show(CallBack_Void_B callback = null)
    {
        // Places the panel 1000 above the current top z, so with a top z of 3000 it opens at 4000.
        int topZ = UIManager.instance.GetTopPanelZ();
        UIManager.instance.ShowPanel(Name, topZ + 1000);
        if (callback != null) callback(true);
        instance.ShowPage();
    }

    private void ShowPage()
    {
        // Either the new UI system or the validate UI selects the buy layout; only when both are
        // off does the page use the free layout.
        if (DataController.instance.IsUseNewUISystem())
            SetInfoToBuyOrGet(true);
        else if (DataController.instance.IsUseValidateUI())
            SetInfoToBuyOrGet(true);
        else
            SetInfoToBuyOrGet(false);
    }

    /// <summary>
    /// Inspector-editable text that the free layout copies into the secondary price label.
    /// </summary>
    public string m_PriceLabelString = "花费0.1元立即购买新手礼包";

    private void SetInfoToBuyOrGet(bool isShowBuy)
    {
        if (isShowBuy)
        {
            m_PriceLabel.text = "0.1元 购买";
            m_NotStandardPriceLabel.gameObject.SetActive(false);
            m_PriceTip.SetActive(true);

            myTexture1.gameObject.SetActive(true);
            myTexture2.gameObject.SetActive(false);
        }
        else
        {
            m_PriceLabel.text = "立即获得";
            m_NotStandardPriceLabel.text = m_PriceLabelString;
            m_PriceTip.SetActive(false);

            myTexture1.gameObject.SetActive(false);
            myTexture2.gameObject.SetActive(true);
        }
    }

    

    private void OnActivityGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            Item item;
            int count;
            ChargeItem content = PaymentManager.instance.FindChargeItemByTag("activitygift");
            string str = "";
            // Each content entry adds one line of item name and count, each ending in a newline,
            // so two entries give a two-line alert.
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
            // Falls back to a generic success message when the charge item is missing or has no
            // contents.
            if (string.IsNullOrEmpty(str))
            {
                str = "成功购买新手大礼包";
            }
            UIManager.instance.showAlertTip(str);
            // Stores 1 under the payment tag through PlayerUtils, marking this gift as bought.
            PlayerUtils.Save("activitygift", 1);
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
        // The result arrives later through OnActivityGiftResult; a failed result leaves the panel
        // open and saves nothing.
        PaymentManager.instance.StartPayByTag(500, "activitygift", 1, new CallBack_Void_BII(this.OnActivityGiftResult));
    }
}
