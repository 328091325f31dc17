/*
 * Shows a panel that sells a boss coupon for an item cost taken from ActivityManager, and also
 * lets the player open the phone-charge and red-paper panels. Show picks a depth and calls
 * ShowPage. ShowPage stores the entry source and close callback, subscribes to item count changes,
 * and fills the cost and currency labels. OnClose unsubscribes and hides the panel. Each route
 * that succeeds calls the stored callback, if one was given, with true and a different pair of
 * ints.
 */
using UnityEngine;

public class UIBossCouponPanel : MonoBehaviour {

    private const string Name = "BossCouponPanel";
    /// <summary>
    /// Assigned only in Awake, and Show calls through it right after ShowPanel, so it refers to the
    /// panel object that most recently ran Awake.
    /// </summary>
    private static UIBossCouponPanel instance;

    public UILabel labCoin;
    public UILabel labDiamond;
    public UISprite spCurrencyLogo;
    public UILabel labCurrencyCost;

    private Item mCostForCurrency;
    private EnterActivityListFrom mFrom;
    private CallBack_Void_BII onCloseCallback;

    void Awake() {
        instance = this;
    }

    public static void Show(EnterActivityListFrom from, CallBack_Void_BII onCloseCallback, int depth = 0) {
        // A depth of zero or less places the panel above the current top panel, so a top z of 300
        // gives a depth of 500.
        if (depth <= 0) {
            depth = UIManager.instance.GetTopPanelZ() + 200;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(from, onCloseCallback);
    }

    void ShowPage(EnterActivityListFrom from, CallBack_Void_BII onCloseCallback) {
        DebugLog.SendPageLog(PageIDs.游戏开始界面);
        mFrom = from;
        this.onCloseCallback = onCloseCallback;
        GameEventDispatcher.addListener(ItemCountChangeEvent.EventName, OnItemCountChanged);
        mCostForCurrency = ActivityManager.Instance.bossCouponCost;
        // A missing cost, or one with no positive item id, falls back to 20 of ItemID.钻石.
        if (mCostForCurrency == null || mCostForCurrency.itemId <= 0) {
            mCostForCurrency = ItemManager.instance.CloneItem((int)ItemID.钻石, 20);
        }
        labCurrencyCost.text = mCostForCurrency.Count + "";
        spCurrencyLogo.spriteName = mCostForCurrency.spriteName;
        RefreshCurrency();
    }

    void RefreshCurrency() {
        labDiamond.text = ItemManager.instance.GetItem(ItemID.钻石).Count + "";
        labCoin.text = ItemManager.instance.GetItem(ItemID.金币).Count + "";
    }

    public void EnterTelCharge() {
        UITelChargeDescPanel.Show(mFrom, false, (result) => {
            if (result) {
                if (onCloseCallback != null) {
                    // Reports (true, 0, -1) before hiding, whereas BuyCoupon hides first and
                    // reports afterwards.
                    onCloseCallback(true, 0, -1);
                }
                OnClose();
            }
        },0);
    }

    public void EnterRedPaper() {
        UIRedPaperPanel.Show(mFrom, (result) => {
            if (result) {
                if (onCloseCallback != null){
                    onCloseCallback(true,1,-1);
                }
                OnClose();
            }
        },0);
    }


    public void BuyCoupon() {
        LogSender.SaveIntentPayInfo(PayReason.道具不足, (int)ShopItemID.Boss复活券x1, -1, -1, PayPos.游戏开始界面);
        // Spends the cost directly when the player holds enough. Otherwise a payment flow opens,
        // and on success OnBuyResul calls BuyCoupon again to retry the spend.
        if (ItemManager.instance.UseItem(mCostForCurrency.itemId, mCostForCurrency.Count)) {
            OnClose();
            if (onCloseCallback != null) {
                // The flag is set only when a callback exists, just before (true, 1, 1) is
                // reported.
                ActivityManager.Instance.IsBossActivity = true;
                onCloseCallback(true, 1, 1);
            }
        } else {
            if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show((ItemID)mCostForCurrency.itemId, mCostForCurrency.Count, OnBuyResul);
            }
            else
            PaymentManager.instance.StartBuyItem(-1, mCostForCurrency.itemId, mCostForCurrency.Count, OnBuyResul);
        }

    }

    void OnBuyResul(bool result, int param1, int param2) {
        if (result) {
            BuyCoupon();
        }
    }

    public void ShowShop() {
        StoreUI.Show();
    }

    public void OnVIP() {
        VIPUI.Show(-1, PageIDs.游戏开始界面);
    }
    public void OnClose() {
        // Removes the listener added in ShowPage, so each Show should be matched by one OnClose.
        GameEventDispatcher.removeListener(ItemCountChangeEvent.EventName, OnItemCountChanged);
        UIManager.instance.HidePanel(Name);
    }

    void OnItemCountChanged(object sender, GameEvent evt) {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        // Only coin and diamond changes matter, since those are the only two counts
        // RefreshCurrency writes.
        if (e.itemId == ItemID.金币 || e.itemId == ItemID.钻石) {
            RefreshCurrency();
        }
    }
}
