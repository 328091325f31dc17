/*
 * Each time the panel is enabled, it shows the counts of four toy-card items and resets the three
 * coupon labels to 0. It then shows either the exchange label or the exchange button, depending on
 * whether the SDK reports IsCM. The exchange button opens the SDK's old rank view with an
 * "exchange" argument.
 */
using UnityEngine;

public class ToyExchangeUI : MonoBehaviour {

    public UILabel toyCard1Num;
    public UILabel toyCard2Num;
    public UILabel toyCard3Num;
    public UILabel toyCard4Num;

    public UILabel exchangeLabel;
    public UIButton exchageButton;

    public UILabel Coupon5;
    public UILabel Coupon15;
    public UILabel Coupon30;
	void OnEnable () {
        toyCard1Num.text = ItemManager.instance.GetItem(ItemID.card_1).Count.ToString();
        toyCard2Num.text = ItemManager.instance.GetItem(ItemID.card_2).Count.ToString();
        toyCard3Num.text = ItemManager.instance.GetItem(ItemID.card_3).Count.ToString();
        toyCard4Num.text = ItemManager.instance.GetItem(ItemID.card_4).Count.ToString();

        Coupon5.text = "0";
        Coupon15.text = "0";
        Coupon30.text = "0";

        // exchangeLabel may be unassigned, but the button is used without a check and must be set.
        if (exchangeLabel != null)
        {
            exchangeLabel.gameObject.SetActive(AldeniaManager.instance.aldeniaSDK.IsCM());
        }

        exchageButton.gameObject.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        
	}

    public void OnExchange()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "exchange");
    }
	
	public void OnClose() {
		UIManager.instance.HidePanel("ToyExchangePanel");
	}
}
