/*
 * Shows the red-paper resurrection offer, with free or paid revival and a shortcut to upgrading
 * the current role. Show opens the panel through UIManager and then calls ShowPage on the static
 * instance, which Awake must already have set. ShowPage subscribes to item-upgrade events, logs
 * the page, fills the labels and calls LTUIInterface.OnPlayerDie. RefrshPage builds a
 * PayConfigItem from the resurrect cost, or replaces it when a free route applies, and
 * RefreshPayInfof maps it onto the rlNormal, rlPay1 and rlPay2 blocks of mPayUI. OnClosePage hides
 * the panel and removes the upgrade listener that ShowPage added.
 */
using UnityEngine;

public class UIRedPaperResurrectPanel : MonoBehaviour
{
    private const string Name = "RedPaperResurrectPanel";
    /// <summary>
    /// Assigned in Awake and used by Show without a null check.
    /// </summary>
    private static UIRedPaperResurrectPanel instance;

    public UILabel labRedPaperCount;
	public PushUIPayInfo mPayUI;
    public UILabel	labUpgradeNum;
    public UIButton btnUpgrade;
	public UIButton btnContinue;
	
    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
    }

    void ShowPage()
    {
        // Removed again in OnClosePage, which both OnClose and Hide reach.
        GameEventDispatcher.addListener(GameEventType.ItemUpgradeEvent, OnItemUpgraded);

        DebugLog.SendPageLog(PageIDs.红包救活);

        RefrshPage();

        LTUIInterface.instance.OnPlayerDie();

    }

    void RefrshPage()
    {
        labRedPaperCount.text = GameDataManager.getVali(G_DataType.RedPaper, false) + "个";

		PayConfigItem payConfig = new PayConfigItem();
		ItemID itemId = ItemID.无;
		// getResurrectCost reports the currency through itemId; only 钻石 and 游戏币 are copied into
		// payConfig, so any other currency leaves its price unset.
		int payCount = LTUIInterface.instance.getResurrectCost(out itemId);
		if (itemId == ItemID.钻石)
		{
			payConfig.priceInDiamond = payCount;
		}
		else if (itemId == ItemID.游戏币)
		{
			payConfig.priceInCoin = payCount;
		}

		string freeMessage = "继续抢";
		// The free routes are checked before VIP: free resurrection allowed, at least one 复活券
		// owned, or a cost of 0. Each free route swaps in a new PayConfigItem, dropping the price
		// set above, and changes the button text.
		if (LTUIInterface.instance.CanFreeResurrect()
		    || ItemManager.instance.GetItem(ItemID.复活券).Count > 0 || payCount==0)
		{
			payConfig = new PayConfigItem();
			freeMessage = "免费复活";
		}
		else if (VIPManager.canResurrect())
		{
			payConfig = new PayConfigItem();
			freeMessage = "VIP免费复活";
		}
		RefreshPayInfof(payConfig, freeMessage, "继 续 抢", mPayUI, true, true);

        RefreshBottomButton();

    }

    void RefreshBottomButton()
    {
        Item roleItem = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);

        // Upgrading is hidden when the role is at max level or the role was not marked unlocked by
        // the select-role panel's OnStartGame, and Continue moves to the centre. Otherwise both
        // buttons sit at x -190 and 120, and the label shows the levels left, e.g. maxLevel 10 and
        // Level 7 gives "3".
        if (roleItem.Level>=roleAttr.maxLevel || !ActivityManager.Instance.is_RedPaper_RoleUnLoack)
        {
			btnContinue.transform.localPosition = Vector3.zero;
            btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(true);
            labUpgradeNum.text = (roleAttr.maxLevel - roleItem.Level) + "";
            btnUpgrade.transform.localPosition = new Vector3(-190, 0, 0);
            btnContinue.transform.localPosition = new Vector3(120, 0, 0);
        }       
    }
    /// <summary>
    /// When the upgrade finishes, the ItemUpgradeEvent handled in OnItemUpgraded refreshes these
    /// buttons.
    /// </summary>
    public void OnUpgrade()
    {
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId());
    }

    public void OnContinue()
    {
        LTUIInterface.instance.PayPlayerResurrection(PayPos.红包复活页 , false);
    }

	/// <summary>
	/// Picks which pay blocks to show. A coin price wins over a diamond price, and a money price is
	/// appended after 或. For example priceInCoin 50 and priceInMoney 6 build payAnStr "花费50金币或6元".
	/// </summary>
	private void RefreshPayInfof(PayConfigItem payItem,string message,string note, PushUIPayInfo payUI, bool showPrice,bool showPayAnnotate)
	{
		payUI.labNote1.text = note;
		payUI.labNormal.text = message;
		
		// A null config shows only the plain message and skips the annotation handling below.
		if (payItem == null)
		{
			SetPayNormal(payUI, message);
			return;
		}

		bool hasMoneyPay = false;
		bool hasFragmentPay = false;
		string payAnStr = "";
		ItemID itemId = ItemID.无;
		int itemCount = 0;
		if (payItem.priceInCoin > 0)
		{
			itemId = ItemID.游戏币;
			itemCount = payItem.priceInCoin;
			payAnStr += payItem.priceInCoin + "金币";
		}
		else if (payItem.priceInDiamond > 0)
		{
			itemId = ItemID.钻石;
			itemCount = payItem.priceInDiamond;
			payAnStr += payItem.priceInDiamond + "钻石";
		}
		if (payItem.priceInMoney > 0)
		{
			if (!string.IsNullOrEmpty(payAnStr))
			{
				payAnStr += "或";
			}
			payAnStr += payItem.priceInMoney + "元";
		}
		if (!string.IsNullOrEmpty(payAnStr))
		{
			payAnStr = "花费" + payAnStr;
		}
		
		hasMoneyPay = payItem.priceInMoney > 0;
		// Fragment payment needs both a positive price and a positive fragment item id.
		hasFragmentPay = payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0;
		
		if (!showPrice)
		{
			SetPayNormal(payUI, message);
		}
		else
		{
			// With no coin or diamond price: money pay keeps rlNormal and may add fragment
			// progress in rlPay2 as "owned / needed"; fragment-only shows its price in rlPay1;
			// otherwise plain.
			if (itemId == ItemID.无)
			{
				if (hasMoneyPay)
				{
					payUI.rlNormal.SetActive(true);
					payUI.rlPay1.SetActive(false);
					
					if (hasFragmentPay)
					{
						payUI.rlPay2.SetActive(true);
						payUI.spCurrencyLogo2.gameObject.SetActive(true);
						payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
						payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
					}
					else
					{
						payUI.rlPay2.SetActive(false);
					}
				}
				else if (hasFragmentPay)
				{
					payUI.rlNormal.SetActive(false);
					payUI.rlPay1.SetActive(true);
					payUI.rlPay2.SetActive(false);
					payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
					payUI.labPrice1.text = payItem.priceInFragment.ToString();
				}
				else
				{
					SetPayNormal(payUI, message);
				}
				
			}
			else
			{
				// With a coin or diamond price, rlPay1 shows it as "x" plus the count. rlPay2 then
				// shows fragment progress, or the money price when ShowMoneyInTwoPriceType allows
				// both.
				payUI.rlNormal.SetActive(false);
				payUI.rlPay1.SetActive(true);
				payUI.rlPay2.SetActive(false);
				payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
				payUI.labPrice1.text = "x" + itemCount;
				
				if (hasFragmentPay)
				{
					payUI.rlPay2.SetActive(true);
					payUI.spCurrencyLogo2.gameObject.SetActive(true);
					payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
					payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
				}
				else if (hasMoneyPay && DataController.instance.ShowMoneyInTwoPriceType())
				{
					payUI.rlPay2.SetActive(true);
					payUI.spCurrencyLogo2.gameObject.SetActive(false);
					payUI.labPrice2.text = "或" + payItem.priceInMoney + "元";
				}
			}
		}
		
		// The annotation starts hidden and is only offered again below when rlPay2 is inactive and
		// showPayAnnotate is true.
		if(payUI.labPayAnnotate != null)
			payUI.labPayAnnotate.gameObject.SetActive(false);
		
		if ((!payUI.rlPay2.gameObject.activeSelf) && showPayAnnotate)
		{
			// When neither price block is visible, the combined payAnStr text is offered as the
			// note.
			if (!payUI.rlPay1.gameObject.activeSelf)
			{
				DataController.instance.TryShowMulPaymentNote(payUI.labPayAnnotate, payAnStr);
			}
			else if (itemId == ItemID.无)
			{
				if(hasMoneyPay)
					DataController.instance.TryShowPaymentNote(payUI.labPayAnnotate, payItem.priceInMoney);
			}
		}
	}
	
	/// <summary>
	/// Resets to the message-only layout by hiding both price blocks.
	/// </summary>
	private void SetPayNormal(PushUIPayInfo payUI, string message)
	{
		payUI.rlNormal.SetActive(true);
		payUI.rlPay1.SetActive(false);
		payUI.rlPay2.SetActive(false);
		payUI.labNormal.text = message;
	}

    public void OnClose()
    {
        // Closing this panel leads straight to the red-paper game-over panel.
        instance.OnClosePage();

        UIRedPaperGameOverPanel.Show(4, RedPaperGameOverPageType.红包赛游戏结算);
    }

    public static void Hide()
    {
        // Does nothing when no instance has awoken yet.
        if (instance != null)
        {
            instance.OnClosePage();
        }
    }

    void OnClosePage()
    {
        UIManager.instance.HidePanel(Name,false);

        GameEventDispatcher.removeListener(GameEventType.ItemUpgradeEvent, OnItemUpgraded);
    }

    void OnItemUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradeEvt = (ItemUpgradeEvent)evt;

        // Only upgrades of the role currently in use refresh the buttons.
        if ((int)itemUpgradeEvt.itemId == (GameDataManager.getCurrentRoleId()))
        {
            RefreshBottomButton();
        }
    }
}
