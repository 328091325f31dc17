/*
 * Shows the boss activity entry page and settles how the player pays to start. OnStart spends the
 * configured price, falling back to a key item, a coupon panel, or a purchase flow whose success
 * calls OnStart again. The caller's callback, kept from Show, hears about each exit: confirmed
 * starts call it themselves with true, 1 and -1, while ClosePage(false) reports false with -1 and
 * -1. The red-paper gift path keeps its parsed item id, price and count in fields that DealBuy
 * reads and retries with after buying missing currency.
 */
using System;
using UnityEngine;

public class UIBossActivityPanel : MonoBehaviour
{
    private const string  Name = "BossActivityPanel";
    private static UIBossActivityPanel instance;
    /// <summary>
    /// The caller's callback, replaced on every Show; the exit paths report through it when it is
    /// set.
    /// </summary>
    private CallBack_Void_BII onCloseCallback;
    private EnterActivityListFrom mFrom;

    public UILabel labCount;
    public UILabel labPayAnnotate;

    void Awake()
    {
        instance = this;
    }
    public static void Show(EnterActivityListFrom from, CallBack_Void_BII onCloseCallback, int depth = 0)
    {
        DebugLog.SendPageLog(PageIDs.BOSS_ACTIVITY);
        // A non-positive depth puts the panel 200 above the current top panel: a top z of 300
        // gives 500.
        if (depth <= 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 200;
        }

        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(from, onCloseCallback);
    }
    void ShowPage(EnterActivityListFrom from, CallBack_Void_BII onCloseCallback)
    {
        this.onCloseCallback = onCloseCallback;
        this.mFrom = from;
        if (labCount != null)
            labCount.text = ActivityManager.Instance.TelChargeMaxTarget + "";
    }
	public void onBuyPackage()
	{
        // A successful purchase and a forced play both proceed to OnStart; closing the push panel
        // leaves this page open.
        UIActivityPushPanel.Show(EnterActivityListFrom.待机界面, false, delegate(ActivityPushPageFeedBackCode code)
        {
            switch (code)
            {
                case ActivityPushPageFeedBackCode.购买计费成功:
                    OnStart();
                    break;
                case ActivityPushPageFeedBackCode.关闭:
                    break;
				case ActivityPushPageFeedBackCode.强制游戏:
					OnStart();
					break;
            }
        }, ActivityType.RedPaper, true, false);
	}
    public void OnPowerUp()
    {
        // The argument is derived from this panel's z: a z of -300 gives 1300.
        UpgradeAllUI.Show(-(int)(this.transform.localPosition.z) + 1000);
    }
    void RefreshPayButton()
    {
        string price = ActivityManager.Instance.RedPaperGiftPrice;
        PayConfigItem redPaperGift = new PayConfigItem();
        // Expects three underscore-separated integers: item id, price and count. A missing part or
        // a non-number resets all three to -1, 1 and 5, which also overwrites any parts already
        // parsed.
        string[] strs = price.Split('_');
        try
        {
            itemId = int.Parse(strs[0]);
            this.price = int.Parse(strs[1]);
            this.count = int.Parse(strs[2]);
        }
        catch (Exception)
        {
            itemId = -1;
            this.price = 1;
            this.count = 5;
        }
        // An item id of -1 means a money price, the COIN id a coin price, and any other id a
        // diamond price.
        if (itemId == -1)
        {
            redPaperGift.priceInMoney = this.price;
        }
        else if (itemId == (int)ItemID.COIN)
        {
            redPaperGift.priceInCoin = this.price;
        }
        else
        {
            redPaperGift.priceInDiamond = this.price;
        }
        if(this.labPayAnnotate != null)
            this.labPayAnnotate.gameObject.SetActive(false);
        // Only the note is refreshed here; the parsed fields stay set for DealBuy.
        DataController.instance.TryShowMulPaymentNote(this.labPayAnnotate, DataController.instance.GetAnnotateText(redPaperGift, false));
    }

    /// <summary>
    /// Red-paper gift purchase state; the initial values match the parse fallback in
    /// RefreshPayButton.
    /// </summary>
    int itemId = -1;
    int price = 1;
    int count = 5;
    public void BuyRedPaperGift()
    {
        LogSender.SaveIntentPayInfo(PayReason.ACTIVITY, (int)ItemID.REDPAPER_DOLL, count, -1, PayPos.RED_PAPER);
        DealBuy();
    }
    void DealBuy()
    {
        // A non-positive item id buys count red-paper dolls with money. Otherwise price units of
        // that item are spent for count dolls and the page closes unconfirmed. If spending fails,
        // the missing currency is bought, and a successful buy runs DealBuy again.
        if (itemId <= 0)
        {
            if (DataController.instance.IsUseNewUISystem())
                NewPaySystemUI.Show(ItemID.REDPAPER_DOLL, count, OnBuyWithMoneyResult);
            else
                PaymentManager.instance.StartBuyItem(-1, (int)ItemID.REDPAPER_DOLL, count, OnBuyWithMoneyResult);
        }
        else
        {
            if (ItemManager.instance.UseItem(itemId, price))
            {
                ItemManager.instance.AddItem((int)ItemID.REDPAPER_DOLL, count);
                OnClose();
            }
            else
            {
                if (DataController.instance.IsUseNewUISystem())
                    NewPaySystemUI.Show((ItemID)itemId, price, OnBuyWithCurrencyResult);
                else
                    PaymentManager.instance.StartBuyItem(-1, itemId, price, OnBuyWithCurrencyResult);
            }
        }
    }

    void OnBuyWithMoneyResult(bool result, int param1, int param2)
    {
        if (result)
        {
        }
    }

    void OnBuyWithCurrencyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            DealBuy();
        }
    }

    public void OnStart()
    {
        LogSender.SaveIntentPayInfo(PayReason.ACTIVITY, (int)ItemID.REDPAPER_DOLL_KEY, -1, -1, PayPos.RED_PAPER);
        // An item id of -1 means the start costs one REDPAPER_DOLL_KEY, with a coupon panel when
        // none can be used. Any other id is spent in the given count and bought when short, and
        // OnBuyResult retries OnStart after a successful buy.
        Item realPrice = ActivityManager.Instance.BossActivityPrice;
		
		if (realPrice.itemId == -1)
		{
			if (ItemManager.instance.UseItem((int)ItemID.REDPAPER_DOLL_KEY, 1))
			{
				ClosePage(true);
				if (onCloseCallback != null)
				{
                    // The boss-activity flag is set only when a callback is present to hear the
                    // start.
                    ActivityManager.Instance.IsBossActivity = true;
					onCloseCallback(true, 1, -1);
				}
			}
			else
            {
                // The coupon panel's result is forwarded only on success; a failed result leaves
                // this page open.
                CallBack_Void_BII callback = delegate(bool result, int actType, int param2)
                {
                    if (result)
                    {
                        ClosePage(result);
                        if (onCloseCallback != null)
                        {
                            onCloseCallback(result, actType, param2);
                        }
                    }
                };
				UIBossCouponPanel.Show(mFrom, callback);
			}
        }
        else
        {
            if (ItemManager.instance.UseItem(realPrice.itemId, realPrice.Count))
            {
                ClosePage(true);
                if (onCloseCallback != null)
                {
                    ActivityManager.Instance.IsBossActivity = true;
                    onCloseCallback(true, 1, -1);
                }
            }
            else
            {
                if (DataController.instance.IsUseNewUISystem())
                    NewPaySystemUI.Show((ItemID)realPrice.itemId, realPrice.Count, OnBuyResult);
                else
                    PaymentManager.instance.StartBuyItem(-1, realPrice.itemId, realPrice.Count, OnBuyResult);
            }
        }
    }

    void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnStart();
        }
    }

    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL, -1, -(int)(this.transform.localPosition.z) + 1000);
    }

    public void OnExchangeIPAD()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL, 2035, -(int)(this.transform.localPosition.z) + 1000);
    }

    public void OnExchangeBear()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL, 2034, -(int)(this.transform.localPosition.z) + 1000);
    }

    public void OnExchangeDiamond()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL, 1, -(int)(this.transform.localPosition.z) + 1000);
    }

    public void OnClose()
    {
		ClosePage(false);
    }
    /// <summary>
    /// Confirmed closes skip the callback here because their callers report them with their own
    /// arguments.
    /// </summary>
    void ClosePage(bool confirm)
    {
        UIManager.instance.HidePanel(Name, false);
        if (!confirm && onCloseCallback != null)
        {
            onCloseCallback(confirm, -1, -1);
        }
    }
}
