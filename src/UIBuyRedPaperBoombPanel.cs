/*
 * Shows a purchase panel for a pack of the ShopItemID.一次性红包cb_5 item, pausing the game while it is
 * open and resuming it on close. ShowPage parses the price setting from ActivityManager, fills the
 * labels and lays out the bottom buttons. OnBuy then either pays with money through a payment UI
 * or spends an in-game currency; when the balance is short, it opens a top-up flow and retries
 * after it succeeds. An item upgrade listener re-lays the buttons so the upgrade button disappears
 * once the current role reaches its maximum level.
 */
using UnityEngine;

public class UIBuyRedPaperBoombPanel : MonoBehaviour {

    private const string Name = "BuyRedPaperBoombPanel";

    private static UIBuyRedPaperBoombPanel instance;

    public UILabel labNotePrice;
    public UILabel labNoteCount;
    public UILabel labGiveCount;
    public UIButton btnUpgrade;
    public UIButton btnOK;
    public UILabel labButton;
    public UILabel labUpgradeNum;
    public UILabel labPayAnnotate;
    public Vector3 m_OneButtonPos;
    public Vector3 m_TwoButtonPos;

    /// <summary>
    /// These defaults stand until ShowPage parses the setting, and an itemId of -1 marks a purchase
    /// with money.
    /// </summary>
    int itemId = -1;
    int price = 1;
    int count = 5;

    void Awake() {
        instance = this;
    }

    public static void Show() {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage();
    }

    void ShowPage() {
        DebugLog.SendPageLog(PageIDs.游戏启动界面);
        LTUIInterface.instance.SaveGameStateAndPause();            
        string str = ActivityManager.Instance.RedPaperGiftPrice;
        GameEventDispatcher.addListener(ItemUpgradeEvent.EventName, OnItemUpgraded);

        PayConfigItem mPayCfg = new PayConfigItem();
        // The setting is read as itemId_price_count, so "7_30_5" gives itemId 7, price 30 and
        // count 5. Any parse failure, including fewer than three parts, resets itemId to -1 and
        // count to 5 and leaves price as it was.
        string[] ss = str.Split('_');
        try {
            itemId = int.Parse(ss[0]);
            count = int.Parse(ss[2]);
            price = int.Parse(ss[1]);
        }
        catch {
            itemId = -1;
            count = 5;
        }
        if (itemId == -1) {
            // For money purchases the price comes from the charge config for this count,
            // overriding any parsed price.
            chargeConfig carr = PaymentManager.instance.getChargeConfig(ChargeType.红包相关, (int)ShopItemID.一次性红包cb_5, count);
            price = (int)carr.money;
        }

        labGiveCount.text = "X" + count;
        labNoteCount.text = count + "";
        if(itemId == -1)
        {
            labNotePrice.text = (price + "元");
            mPayCfg.priceInMoney = price;
        }else{
            labNotePrice.text = price + ItemManager.instance.GetItem(itemId).name;
            // mPayCfg holds the price in the field matching the currency, and it is used only to
            // build the buy button's text below.
            if (itemId == (int)ItemID.金币) {
                mPayCfg.priceInCoin = price;
            }
            else mPayCfg.priceInDiamond = price;
        }
        RefreshBottomButton();
        labButton.text = DataController.instance.GetAnnotateText(mPayCfg, false) + " 购买";
    }


    public void OnUpgrade() {
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId());
    }

    void RefreshBottomButton() {
        Item roleItem = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
        RoleAttr attr = RoleManager.instance.getRoleAttr(roleItem.itemId);
        // At max level only the OK button shows. Otherwise the upgrade button takes the mirrored x
        // of the OK button, so m_TwoButtonPos (120, -80, 0) puts it at (-120, -80, 0), and its
        // label shows how many levels remain.
        if (roleItem.Level >= attr.maxLevel) {
            btnOK.transform.localPosition = m_OneButtonPos;
            btnUpgrade.gameObject.SetActive(false);
        }        
        else {
            btnUpgrade.gameObject.SetActive(true);
            labUpgradeNum.text = (attr.maxLevel - roleItem.Level) + "";
            btnUpgrade.transform.localPosition = new Vector3(-m_TwoButtonPos.x, m_TwoButtonPos.y, m_TwoButtonPos.z);
            btnOK.transform.localPosition = m_TwoButtonPos;
        }
    }


    public void OnBuy() {
        LogSender.SaveIntentPayInfo(PayReason.道具不足, (int)ShopItemID.一次性红包cb_5, count, -1, PayPos.游戏启动界面);
        DealBuy();
    }

    void DealBuy() {
        // Zero or below means pay with money; a positive itemId names the currency to spend.
        if (itemId <= 0) {
            if (DataController.instance.IsUseNewUISystem()) {
                NewPaySystemUI.Show((ItemID)ShopItemID.一次性红包cb_5, count, OnBuyWithMoneyResult);
            }
            else
            PaymentManager.instance.StartBuyItem(SceneID.SCENE_LEVEL, (int)ShopItemID.一次性红包cb_5, count, OnBuyWithMoneyResult);
        }
        else {
            // The currency is spent and the pack granted together. A shortfall opens a top-up flow
            // whose success runs OnBuyWithCurrencyResult, which calls DealBuy again to retry the
            // spend.
            if (ItemManager.instance.UseItem(itemId, price)) {
                ItemManager.instance.AddItem((int)ShopItemID.一次性红包cb_5, count);
                OnClose();
            }
            else {
                if (DataController.instance.IsUseNewUISystem()) {
                    NewPaySystemUI.Show((ItemID)itemId, price, OnBuyWithCurrencyResult);
                    return;
                }
                PaymentManager.instance.StartBuyItem(SceneID.SCENE_LEVEL, itemId, price, OnBuyWithCurrencyResult);
            }
        }
    }

    void OnBuyWithMoneyResult(bool result, int param1,int param2) {
        if (result) {
            UIManager.instance.showAlertTip("成功购买红包炸弹*5");
            OnClose();
        }
    }

    void OnBuyWithCurrencyResult(bool result, int param1, int param2) {
        if (result) {
            DealBuy();
        }
    }

    public void OnClose() {
        GameEventDispatcher.removeListener(ItemUpgradeEvent.EventName, OnItemUpgraded);
        UIManager.instance.HidePanel(Name);
        // Undoes the pause made by SaveGameStateAndPause in ShowPage.
        LTUIInterface.instance.ResumeGame();
    }

    void OnItemUpgraded(object sender, GameEvent evt) {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        // Upgrades of any other item leave the button layout unchanged.
        if ((int)(e.itemId) == GameDataManager.getCurrentRoleId()) {
            RefreshBottomButton();
        }
    }
}
