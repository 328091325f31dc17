/*
 * Shows the end-of-round screen for the boss activity. On show it registers two item listeners,
 * fills the coin, red-paper and role-level figures, and lays out the continue button through the
 * pay-info renderer. The button handlers lead back into the boss mode through
 * ModelLevelUIController, to a push panel whose feedback code picks how the page closes, or to
 * exchange and upgrade screens. ClosePage hides the panel and removes the listeners that ShowPage
 * added, and both close paths and the static Hide go through it. The static instance is set in
 * Awake, so Show depends on the panel object having awoken.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIBossActivityGameOverPanel : MonoBehaviour
{
    private const string  Name = "BossActivityGameOverPanel";
    /// <summary>
    /// Set in Awake and read by the static Show and Hide; it holds the panel that awoke most
    /// recently.
    /// </summary>
    private static UIBossActivityGameOverPanel instance;
    public UILabel labRedPaper;
    public UILabel labLevelNum;
    public UILabel labCoin;
    public UILabel labCoinAdd;
    public UIButton btnContinue;
    public UIButton btnLevelUp;
	/// <summary>
	/// Pay-info widgets that RefreshContinueButton fills; RefreshPayInfof reads their rows, labels
	/// and sprites.
	/// </summary>
	public PushUIPayInfo mPayUI;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        // ShowPage is reached through instance, so the panel must have run Awake by the time
        // ShowPanel returns.
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
    }

    void ShowPage()
    {
        // These registrations pair with the removeListener calls in ClosePage, which OnClose, the
        // purchase path in onRestart and Hide all reach.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemLevelUp);
        RefreshPage();
    }

    void RefreshPage()
    {
        // The coin label shows the round total before the bonus, and the add label shows the bonus
        // itself: a total of 500 with 120 added gives 380 and +120.
        int totalCoin = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN);
        int addCoin = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.COIN);
        labCoin.text = (totalCoin - addCoin).ToString();
        labCoinAdd.text = "+"+addCoin;
        // Adds the round's stored red-paper value to the RED_PAPER inventory item; RefreshRedPaper
        // still reads the stored value, not the item count.
        ItemManager.instance.AddItem((int)ItemID.RED_PAPER, GameDataManager.getVali(G_DataType.RED_PAPER,false));

            
        RefreshLevelNum();
        RefreshRedPaper();

        RefreshContinueButton();

    }

    /// <summary>
    /// Lays out the continue and level-up buttons by how far the current role is from its max
    /// level, then decides which of the two animates.
    /// </summary>
    void RefreshLevelNum()
    {
        // The role id doubles as the id of the item whose Level tracks the role's upgrade level.
        RoleAttr role = RoleManager.instance.getRoleAttr(GameDataManager.getCurrentRoleId());
        Item item = ItemManager.instance.GetItem(role.roleId);
        // At or above max level the level-up button is hidden and continue is centred.
        if (item.Level >= role.maxLevel)
        {
            btnContinue.transform.localPosition = Vector3.zero;
            btnLevelUp.gameObject.SetActive(false);
        }
        else
        {
            btnLevelUp.gameObject.SetActive(true);
            // Shows the levels still to gain: max 10 at level 7 shows 3. The two buttons then sit
            // 140 units either side of centre.
            labLevelNum.text = (role.maxLevel - item.Level).ToString();
            btnContinue.transform.localPosition = new Vector3(-140, 0, 0);
            btnLevelUp.transform.localPosition = new Vector3(140, 0, 0);
        }

        // Collects the Animators of the active buttons and counts how many are already enabled.
        List<Animator> activeAnimators = new List<Animator>();
        int activeCount = 0;
        Animator animation;
        // 继续游戏按钮和人物升级按钮有一个播放动画
        if (btnContinue != null && btnContinue.gameObject.activeSelf)
        {
            animation = btnContinue.GetComponent<Animator>();
            if (animation != null)
            {
                activeAnimators.Add(animation);
                if (animation.enabled)
                    activeCount++;
            }
        }

        if (btnLevelUp != null && btnLevelUp.gameObject.activeSelf)
        {
            animation = btnLevelUp.GetComponent<Animator>();
            if (animation != null)
            {
                activeAnimators.Add(animation);
                if (animation.enabled)
                    activeCount++;
            }
        }

        // With one animator it is switched on. With two that are both enabled, one chosen at
        // random stays on and the other is turned off. In every other case the enabled flags are
        // left as they are.
        if(activeAnimators.Count == 1)
        {
            activeAnimators[0].enabled = true;
        }
        else
        {
            if (activeCount == 2)
            {
                // Range with int arguments excludes the upper bound, so picked is 0 or 1 here.
                int picked = UnityEngine.Random.Range(0, activeAnimators.Count);
                for(int i=0; i<activeAnimators.Count; i++)
                {
                    activeAnimators[i].enabled = (i==picked);
                }

            }
            else
            {
                return;
            }
        }
    }

#region Button
    void RefreshContinueButton()
    {
        // A null pay item makes RefreshPayInfof fall straight to SetPayNormal, so the button shows
        // only its message.
        RefreshPayInfof(null, "继续游戏", "继续游戏", mPayUI, true, true);
    }

	/// <summary>
	/// Fills a pay-info widget for one price entry. Coin takes precedence over diamond as the
	/// in-game currency, and a money price or a fragment price can be shown beside it. With
	/// showPrice false, or with no price at all, only the normal row with the message is shown.
	/// </summary>
	void RefreshPayInfof(PayConfigItem payItem, string message, string note, PushUIPayInfo payUI, bool showPrice, bool showPayAnnotate)
	{
		payUI.labNote1.text = note;
		payUI.labNormal.text = message;
		if (payItem == null)
		{
			SetPayNormal(payUI, message);
		}
		else
		{
			bool hasMoney = false;
			bool hasFragment = false;
			
			string payAnnotate = "";
			ItemID itemId = ItemID.NULL;
			int priceNum = 0;

            // Builds the annotation text: coin 100 with money 6 gives 花费100金币或6元, money alone
            // gives 花费6元, and no price leaves it empty.
            if (payItem.priceInCoin > 0)
			{
				itemId = ItemID.COIN;
				priceNum = payItem.priceInCoin;
                payAnnotate += payItem.priceInCoin + "金币";
			}
			else if (payItem.priceInDiamond > 0)
			{
				itemId = ItemID.DIAMOND;
				priceNum = payItem.priceInDiamond;
                payAnnotate += payItem.priceInDiamond + "钻石";
			}
			if (payItem.priceInMoney > 0)
			{
				if (!string.IsNullOrEmpty(payAnnotate))
				{
                    payAnnotate += "或";
				}
				payAnnotate += payItem.priceInMoney + "元";
			}
			if (!string.IsNullOrEmpty(payAnnotate))
			{
				payAnnotate = "花费" + payAnnotate;
			}
			
			if (payItem.priceInMoney > 0)
			{
				hasMoney = true;
			}
			// A fragment price counts only when both its amount and its fragment item id are
			// positive.
			if (payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
			{
				hasFragment = true;
			}
			
			if (!showPrice)
			{
				SetPayNormal(payUI, message);
			}
			else
			{
				// With no coin or diamond price, a money price shows the normal row, and the
				// fragment row is added when a fragment price exists. A fragment price alone is
				// shown in the first pay row.
				if (itemId == ItemID.NULL)
				{
					if (hasMoney)
					{
						payUI.rlNormal.SetActive(true);
						payUI.rlPay1.SetActive(false);
						
						if (hasFragment)
						{
							payUI.rlPay2.SetActive(true);
							payUI.spCurrencyLogo2.gameObject.SetActive(true);
							payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
							// Shows fragments owned over fragments needed, for example 3 / 10.
							payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
						}
						else
						{
							payUI.rlPay2.SetActive(false);
						}
					}
					else if (hasFragment)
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
					
					// With a coin or diamond price, the first pay row shows x and the amount, for
					// example x100. The second row shows fragment progress, or the money
					// alternative when DataController allows two price types, and stays hidden
					// otherwise.
					payUI.rlNormal.SetActive(false);
					payUI.rlPay1.SetActive(true);
					payUI.rlPay2.SetActive(false);
					payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
					payUI.labPrice1.text = "x" + priceNum;
					if (hasFragment)
					{
						payUI.rlPay2.SetActive(true);
						payUI.spCurrencyLogo2.gameObject.SetActive(true);
						payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
						payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
					}
					else if (hasMoney && DataController.instance.ShowMoneyInTwoPriceType())
					{
						payUI.rlPay2.SetActive(true);
						payUI.spCurrencyLogo2.gameObject.SetActive(false);
                        payUI.labPrice2.text = "或" + payItem.priceInMoney + "元";
					}
				}
			}
			// The annotation is hidden first and shown again only when the second pay row is
			// hidden and showPayAnnotate is set. If the first row is also hidden, the assembled
			// text goes to TryShowMulPaymentNote; if the first row is shown and there is no coin
			// or diamond price, only a money price produces a note.
			if(payUI.labPayAnnotate != null)
				payUI.labPayAnnotate.gameObject.SetActive(false);
			if (! payUI.rlPay2.gameObject.activeSelf && showPayAnnotate)
			{
				if (!payUI.rlPay1.gameObject.activeSelf)
				{
					DataController.instance.TryShowMulPaymentNote(payUI.labPayAnnotate, payAnnotate);
				}
				else if (itemId == ItemID.NULL)
				{
					if (hasMoney)
					{
						DataController.instance.TryShowPaymentNote(payUI.labPayAnnotate, payItem.priceInMoney, -1, AnnotateType.Money);
					}
				}
			}
		}
	}

    /// <summary>
    /// Shows only the normal row with the message and hides both pay rows.
    /// </summary>
    void SetPayNormal(PushUIPayInfo payUI, string message)
    {
        payUI.rlNormal.SetActive(true);
        payUI.rlPay1.SetActive(false);
        payUI.rlPay2.SetActive(false);
        payUI.labNormal.text = message;
    }

    void RefreshRedPaper()
    {
        // Reads the stored red-paper value rather than the RED_PAPER item that RefreshPage added
        // to.
        labRedPaper.text = GameDataManager.getVali(G_DataType.RED_PAPER, false).ToString();
    }

    public void onRestart()
    {
        ActivityPushPageFeedBack actFeedBack = null;
        // In pure mode the push panel is skipped and the page closes as it does on continue.
        if (DataController.instance.IsPure)
            OnClose();
        else
        {
            EnterActivityListFrom from = EnterActivityListFrom.从奖励引入管道打开;
            bool closeWhilePayResult = false;
            // The feedback code picks the exit. Forced play and close take the OnClose path. A
            // successful purchase closes the page, runs DoSthAfterGameOver and sets the same three
            // keys as OnClose, then enters the model level directly, without the save or the
            // OnGameOverTest call.
            if (actFeedBack == null)
                actFeedBack = delegate (ActivityPushPageFeedBackCode code)
                {
                    switch (code)
                    {
                        case ActivityPushPageFeedBackCode.强制游戏:
                            OnClose();
                            break;
                        case ActivityPushPageFeedBackCode.购买计费成功:
                            ClosePage();
                            DataController.instance.DoSthAfterGameOver(false);
                            GameDataManager.setVal(G_DataType.MODEL_START_CONDITION, (int)ModelModeStartCondition.ACTIVITY);
                            GameDataManager.setVal(G_DataType.BOSSACTIVITY_ISLIVED, 1);
                            GameDataManager.setVal(G_DataType.BOSSACTIVITY_LEVEL, DataController.instance.bossActvitityLevelId);
                            ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
                            break;
                        case ActivityPushPageFeedBackCode.关闭:
                            OnClose();
                            break;
                    }
                };
            UIActivityPushPanel.Show(from, closeWhilePayResult, actFeedBack, ActivityType.RedPaper, ActivityManager.Instance.IsBossActivity);
        }

    }
    public void OnContinue()
    {
        OnClose();
    }
    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.RED_PAPER_DOLL);
    }
    public void OnExchangeIPAD()
    {
        // The last argument is derived from this panel's z: a z of -300 gives 1300.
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
    
    public void OnLevelUp()
    {
        // Opens the upgrade screen for the current role; level changes announced by
        // ItemUpgradeEvent are picked up by OnItemLevelUp.
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId());
    }
    
    public void OnClose()
    {
		// Closes first, then saves the current role's data. It then sets the start condition to
		// ACTIVITY, sets BOSSACTIVITY_ISLIVED to 1 and records the level id before handing over to
		// OnGameOverTest with this panel's name.
		ClosePage();
        Debug.Log("onBossGameOver");
        DataController.instance.SaveGameData(GameDataManager.getCurrentRoleId());
		GameDataManager.setVal(G_DataType.MODEL_START_CONDITION, (int)ModelModeStartCondition.ACTIVITY);
		GameDataManager.setVal(G_DataType.BOSSACTIVITY_ISLIVED, 1);
		GameDataManager.setVal(G_DataType.BOSSACTIVITY_LEVEL, DataController.instance.bossActvitityLevelId);
		ActivityManager.Instance.IsBossActivity = true;
		ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, false, false, false);
    }
    void ClosePage()
    {
        UIManager.instance.HidePanel(Name, false);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemLevelUp);
    }

    public static void Hide()
    {
        // instance is set only once Awake has run, so Hide does nothing before the panel first
        // wakes.
        if (instance != null)
        {
            instance.ClosePage();
        }
    }

    void OnItemCountChanged(object sender, GameEvent evt)
    {
        // Events that arrive while the panel object is inactive are ignored.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
        // Only RED_PAPER changes refresh the label.
        if (itemEvt.itemId == ItemID.RED_PAPER)
        {
            RefreshRedPaper();
        }
    }

    void OnItemLevelUp(object sender, GameEvent evt)
    {
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
        // Compares against the role id because the role's item shares that id, which
        // RefreshLevelNum also relies on.
        if ((int)itemEvt.itemId == GameDataManager.getCurrentRoleId())
        {
            RefreshLevelNum();
        }
    }
    #endregion
}
