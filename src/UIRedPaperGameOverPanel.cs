/*
 * Show stores the rank and page type, then ShowPage subscribes to item-count and upgrade events,
 * fills the lucky-wheel reward preview and calls RefreshPage. RefreshPage sets the coin labels,
 * the title, any envelope grant, the level-up button and the continue button. The continue
 * button's price display is built through RefreshPayInfof. ClosePage hides the panel and removes
 * both listeners; OnClose, onRestart and Hide all reach it, and only some of those routes also
 * report the game over. Show and Hide both go through the static instance, which Awake assigns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
/// <summary>
/// End-of-round screen for the red-envelope race. It serves both the final result and the
/// death/revival prompt, chosen by the page type.
/// </summary>
public class UIRedPaperGameOverPanel : MonoBehaviour {

    private const string Name = "RedPaperGameOverPanel";

    /// <summary>
    /// Assigned in Awake. Show calls through it without a check, while Hide checks it for null
    /// first.
    /// </summary>
    private static UIRedPaperGameOverPanel instance;


    //红包赛
    public GameObject rlRedPaper;
    public UILabel labRedPaper;

    public UILabel labLevelNum;
    public UILabel labCoin;
    public UILabel labCoinAdd;
    public UILabel labNotice;

    public GameObject rlRankTitle;
    public GameObject rlOverTitle;
    public UILabel spRank;
    public UILabel spOverTitle;

    public UIButton btnContinue;
    public UIButton btnLevelUp;

    public UILabel labRewardName;
    public UISprite spRewardLogo;
    /// <summary>
    /// 继续游戏的按钮
    /// </summary>
    public PushUIPayInfo mPayUI;
    /// <summary>
    /// Shown or hidden in ShowPage according to DataController.IsShowLottery.
    /// </summary>
    public GameObject m_ExchargeBtn;
    /// <summary>
    /// Race placing from Show. Ranks 1 and 2 grant envelopes in RefreshPage, and ranks 1 to 3 count
    /// as a placing when the game over is reported.
    /// </summary>
    int rank;
    /// <summary>
    /// Chooses between the settlement and revival behaviour in RefreshPage, RefreshContinueButton
    /// and OnContinue.
    /// </summary>
    RedPaperGameOverPageType mPageType;

    void Awake()
    {
        instance = this;
    }


    void OnEnable()
    {
        // Task progress is reported each time the panel is enabled, so showing it twice in one
        // round reports twice.
        TaskManager.instance.onTaskProgress(TaskType.红包赛活动, (int)DynamicData.RunDistance, 4);
        TaskManager.instance.onTaskProgress(TaskType.竞速游戏中金币, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 4);
        TaskManager.instance.onTaskProgress(TaskType.游戏金币共收集, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币), 4);
    }




    /// <summary>
    /// Entry point for both page types. The rank is stored before any refresh reads it.
    /// </summary>
    public static void Show(int rank,RedPaperGameOverPageType pageType)
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(rank,pageType);
    }

    void ShowPage(int rank, RedPaperGameOverPageType pageType)
    {
        this.rank = rank;
        mPageType = pageType;
        // These listeners stay registered until ClosePage removes them.
        GameEventDispatcher.addListener(ItemCountChangeEvent.EventName, OnItemCountChanged);
        GameEventDispatcher.addListener(ItemUpgradeEvent.EventName, OnItemLevelUp);
        // The starting value is always overwritten by the branch below. The wheel type follows
        // IsBossActivity, the same choice OnExchange makes.
        UIBigWheelMainPanel.CompetitionType World = UIBigWheelMainPanel.CompetitionType.红包幸运转盘;
        if (ActivityManager.Instance.IsBossActivity)
        {
            World = UIBigWheelMainPanel.CompetitionType.BOSS战幸运转盘;
        }
        else
        {
            World = UIBigWheelMainPanel.CompetitionType.红包幸运转盘;
        }
        // When no reward config is found, the reward name and logo keep whatever they showed
        // before.
        BigWheelConfig rewardConfig = UIBigWheelManager.instance.GetRewardItem(World);
        if (rewardConfig != null)
        {
            // The atlas is swapped only for a positive atlas id. Otherwise the sprite name is
            // resolved in the atlas already on the sprite.
            if (rewardConfig.rewardAtlas > 0)
            {
                this.spRewardLogo.atlas = GameConfig.instance.GetAtlas(rewardConfig.rewardAtlas);
            }
            Item mCostForCurrency = ItemManager.instance.GetItem(rewardConfig.rewarditem_id);
            if (labRewardName != null)
            {
                labRewardName.text = mCostForCurrency.name;
            }
            if (spRewardLogo != null)
            {
                spRewardLogo.spriteName = mCostForCurrency.spriteName;
                spRewardLogo.MakePixelPerfect();
                // Scale is set after MakePixelPerfect, so the logo ends up at 1.5 times its native
                // pixel size.
                spRewardLogo.transform.localScale = Vector3.one * 1.5f;
            }
        }

        // In the revival page the player is marked dead before the revival price is computed.
        if (mPageType == RedPaperGameOverPageType.红包赛死亡复活)
        {
            LTUIInterface.instance.OnPlayerDie();
        }

       if (DataController.instance.IsShowLottery())
       {
           m_ExchargeBtn.SetActive(true);
       }
       else
       {
           m_ExchargeBtn.SetActive(false);
       }
        // Every label and button on the page is filled from here, after the revival state has been
        // set above.
        RefreshPage();
    }



    void RefreshPage()
    {
        // The total includes the round's bonus; the next call returns just that bonus.
        int currency = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币);
        int currencyAdd = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.金币);
        // The coin label shows the base amount and the bonus is shown separately, e.g. 120 total
        // with 20 bonus shows 100 and +20.
        labCoin.text = (currency - currencyAdd) + "";
        labCoinAdd.text = "+" + currencyAdd;

        // Rank 1 receives all remaining envelopes and rank 2 receives half, using integer division
        // (7 remaining gives 3). Rank 3 and below receive none. These grants happen on each
        // RefreshPage call.
        if (mPageType == RedPaperGameOverPageType.红包赛游戏结算)
        {
            // Rank 3 is still shown as "no placing" in the title, although its notice names third
            // place.
            if (rank >= 3)
            {
                rlOverTitle.SetActive(true);
                rlRankTitle.SetActive(false);
                spOverTitle.text = "未获得名次";
            }
            else
            {
                rlOverTitle.SetActive(false);
                rlRankTitle.SetActive(true);
                spRank.text = rank.ToString();
            }

            labNotice.gameObject.SetActive(true);
            // The settlement layout raises the envelope row by 15 units to make room for the
            // notice. The other page type resets it to zero.
            rlRedPaper.transform.localPosition = new Vector3(0, 15, 0);
            if (rank == 1)
            {
                labNotice.text = "(第一名获得全部红包)" ;
                // The grant uses the stored remaining-envelope value. The label below then reads
                // the updated item count.
                ItemManager.instance.AddItem((int)ItemID.一次性红包, GameDataManager.getVali(G_DataType.RED_PAPER_REMAIN));
            }
            else if(rank == 2)
            {
                labNotice.text = "(第二名获得红包数减半)";
                ItemManager.instance.AddItem((int)ItemID.一次性红包, GameDataManager.getVali(G_DataType.RED_PAPER_REMAIN)/2);
            }
            else if (rank == 3)
            {
                labNotice.text = "(第三名获得红包数清零)";
            }
            else
            {
                labNotice.text = "(未获得名次，红包数清零)";
            }
        }
        else
        {
            rlOverTitle.SetActive(true);
            rlRankTitle.SetActive(false);
            // The revival page reuses the no-placing title object with a settlement caption and
            // hides the notice.
            spOverTitle.text = "结 算";
            labNotice.gameObject.SetActive(false);
            rlRedPaper.transform.localPosition = Vector3.zero;
        }
        RefreshLevelNum();
        RefreshRedPaper();
        RefreshContinueButton();
    }

    void RefreshLevelNum()
    {
        // The role attributes come from the current role id. The role item is then fetched by the
        // attribute's roleId.
        RoleAttr mRoleAttr = RoleManager.instance.getRoleAttr(GameDataManager.getCurrentRoleId());
        Item roleItem = ItemManager.instance.GetItem(mRoleAttr.roleId);
        // The upgrade button is hidden at max level, and also while the race role unlock is off.
        if (roleItem.Level >= mRoleAttr.maxLevel || !ActivityManager.Instance.is_RedPaper_RoleUnLoack)
        {
            // A lone continue button is centred. With the upgrade button visible, the two sit at x
            // -140 and 140.
            btnContinue.transform.localPosition = Vector3.zero;
            btnLevelUp.gameObject.SetActive(false);
        }
        else
        {
            btnLevelUp.gameObject.SetActive(true);
            // The label shows the levels still to gain, e.g. max 10 and level 6 give 4.
            labLevelNum.text = (mRoleAttr.maxLevel - roleItem.Level) + "";
            btnContinue.transform.localPosition = new Vector3(-140, 0, 0);
            btnLevelUp.transform.localPosition = new Vector3(140, 0, 0);
        }

        // Exactly one button animates: a lone visible button is always enabled, and when both
        // animators are enabled one is picked at random and the other stopped.
        List<Animator> btnObjList = new List<Animator>();
        // Counts how many of the collected animators are already enabled.
        int enableCount = 0;

        Animator anim;
        if (btnContinue != null && btnContinue.gameObject.activeSelf)
        {
            anim = btnContinue.GetComponent<Animator>();
            if (anim != null)
            {
                btnObjList.Add(anim);
                if (anim.enabled)
                {
                    enableCount++;
                }
            }
        }
        if (btnLevelUp != null && btnLevelUp.gameObject.activeSelf)
        {
            anim = btnLevelUp.GetComponent<Animator>();
            if (anim != null)
            {
                btnObjList.Add(anim);
                if (anim.enabled)
                {
                    enableCount++;
                }
            }
        }

        // With exactly one visible button that has an animator, it is switched on whatever its
        // previous state.
        if (btnObjList.Count == 1)
        {
            btnObjList[0].enabled = true;
        }
        else
        {
            // With two animators and only one enabled, e.g. continue on and level-up off, nothing
            // changes and continue keeps animating. With no visible animators the list is empty
            // and nothing is touched.
            if (enableCount == 2)
            {
                // The integer Random.Range excludes its upper bound, so with two animators the
                // index is 0 or 1.
                int index = UnityEngine.Random.Range(0, btnObjList.Count);
                for (int i = 0; i < btnObjList.Count; i++)
                {
                    btnObjList[i].enabled = i == index;
                }
            }
        }
    }

    void RefreshContinueButton()
    {
        if (mPageType == RedPaperGameOverPageType.红包赛死亡复活)
        {
            PayConfigItem pcfg = new PayConfigItem();
            ItemID currencyType;
            int down;
            // Returns the revival price and sets its currency. A currency other than diamond or
            // coin leaves the config without a price.
            down = LTUIInterface.instance.getResurrectCost(out currencyType);
            if (currencyType == ItemID.钻石)
            {
                pcfg.priceInDiamond = down;
            }
            else if (currencyType == ItemID.金币)
            {
                pcfg.priceInCoin = down;
            }

            string ss = "继续游戏";
            // Free revival takes priority over VIP revival. An empty PayConfigItem carries no
            // prices, so the button shows only the text.
            if (LTUIInterface.instance.CanFreeResurrect() || ItemManager.instance.GetItem(ItemID.复活券).Count > 0 || down == 0)
            {
                pcfg = new PayConfigItem();
                ss = "免费复活";
            }
            else if (VIPManager.canResurrect())
            {
                pcfg = new PayConfigItem();
                ss = "VIP免费复活";
            }
            // The note label always reads the continue text. On the revival page the main label
            // carries the free-revival text or the price.
            RefreshPayInfof(pcfg, ss, "继续游戏", mPayUI,true,true);

        }
        else
        {

            // A null config makes RefreshPayInfof show only the plain text row.
            RefreshPayInfof(null, "继续游戏", "继续游戏", mPayUI,true,true);
        }
    }

    /// <summary>
    /// A null payItem shows the plain message. Otherwise coin beats diamond as the in-game
    /// currency, and a money price is appended as an alternative, e.g. "花费20钻石或6元".
    /// </summary>
    void RefreshPayInfof(PayConfigItem payItem, string message, string note, PushUIPayInfo payUI, bool showPrice, bool showPayAnnotate)
    {
        // Both labels are written before any branching, so they hold their text even when a price
        // layout hides the normal row.
        payUI.labNote1.text = note;
        payUI.labNormal.text =message; 

        if (payItem == null)
        {
            SetPayNormal(payUI, message);
        }
        else
        {
            bool showMoney = false;
            bool showFragment = false;
            string note2 = "";
            ItemID currencyType = ItemID.无;
            int priceCurrency = 0;
            if (payItem.priceInCoin > 0)
            {
                currencyType = ItemID.金币;
                priceCurrency = payItem.priceInCoin;
                note2 += payItem.priceInCoin + "金币";
            }
            else if (payItem.priceInDiamond > 0)
            {
                currencyType = ItemID.钻石;
                priceCurrency = payItem.priceInDiamond;
                note2 += payItem.priceInDiamond + "钻石";
            }
            if (payItem.priceInMoney > 0)
            {
                if (!string.IsNullOrEmpty(note2))
                {
                    note2 += "或";
                }
                note2 += payItem.priceInMoney + "元";
            }

            // The prefix is added only when some price was found. With no prices, note2 stays
            // empty.
            if (!string.IsNullOrEmpty(note2))
            {
                note2 = "花费" + note2;
            }

            showMoney = payItem.priceInMoney > 0;
            // A fragment price counts only when both the amount and the fragment item id are
            // positive.
            showFragment = payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0;

            if (!showPrice)
            {
                SetPayNormal(payUI, message);
            }
            else
            {
                // With no in-game currency the money price uses the normal layout, and a fragment
                // price, if any, goes in the second slot.
                if (currencyType == ItemID.无)
                {
                    if (showMoney)
                    {
                        payUI.rlNormal.SetActive(true);
                        payUI.rlPay1.SetActive(false);
                        if (showFragment)
                        {
                            payUI.rlPay2.SetActive(true);
                            payUI.spCurrencyLogo2.gameObject.SetActive(true);
                            payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                            payUI.labPrice2.text = (ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment);
                        }
                        else
                        {
                            payUI.rlPay2.SetActive(false);
                        }

                    }
                    else if (showFragment)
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
                    // With an in-game currency, the first slot shows that currency's sprite and
                    // "x" plus the price, e.g. "x20".
                    payUI.rlNormal.SetActive(false);
                    payUI.rlPay1.SetActive(true);
                    payUI.rlPay2.SetActive(false);
                    payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(currencyType).spriteName;
                    payUI.labPrice1.text = "x" + priceCurrency;

                    if (showFragment)
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(true);
                        payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                        payUI.labPrice2.text = (ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment);
                    }
                    else if (showMoney && DataController.instance.ShowMoneyInTwoPriceType())
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(false);
                        payUI.labPrice2.text = ("或" + payItem.priceInMoney + "元");
                    }
                }

            }


            // The annotation is hidden first, so it only shows when one of the calls below turns
            // it on.
            if (payUI.labPayAnnotate != null)
            {
                payUI.labPayAnnotate.gameObject.SetActive(false);
            }

            // The payment annotation appears only when the second price slot is hidden.
            if (!payUI.rlPay2.gameObject.activeSelf)
            {
                if (showPayAnnotate)
                {
                    // A hidden first slot means the normal text row is up. The multi-payment note
                    // then gets the combined price text built above.
                    if (!payUI.rlPay1.gameObject.activeSelf)//normal
                    {
                        DataController.instance.TryShowMulPaymentNote(payUI.labPayAnnotate, note2);
                    }
                    else// one choice btn
                    {
                        if (currencyType == ItemID.无)
                        {
                            if (showMoney)
                            {
                                DataController.instance.TryShowPaymentNote(payUI.labPayAnnotate, payItem.priceInMoney, -1, AnnotateType.Money);
                            }
                        }
                    }

                }

            }

        }
        
    }

    /// <summary>
    /// Shows only the plain text row and hides both price slots.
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
        // Shows the player's current envelope count. It is called after any grant in RefreshPage
        // and again when the count changes.
        labRedPaper.text = ItemManager.instance.GetItem(ItemID.一次性红包).Count + "";
    }


    /// <summary>
    /// ClosePage(false) runs first so the panel and its listeners are gone before the push page or
    /// the end of the game.
    /// </summary>
    public void onRestart()//just restart,do not init
    {
        ActivityPushPageFeedBack back = null;
        ClosePage(false);

        // In this mode the push page is skipped. ClosePage(true) reports the game over straight
        // away.
        if (DataController.instance.IsPure)
        {
            ClosePage(true);
            return;
        }
        // The push page is opened as the red-paper continue entry with isEnd false. The callback
        // below decides what happens next.
        int pushType = (int)EnterActivityListFrom.红包赛ContinueGame;
        bool isEnd = false;
        if (back == null)
            back = (code =>
            {
                switch (code)
                {
                    // The forced-game code ends the round through the game-over report in
                    // ClosePage(true).
                    case ActivityPushPageFeedBackCode.强制游戏:
                        ClosePage(true);//end game
                        break;
                    case ActivityPushPageFeedBackCode.购买计费成功:
                        // Ranks 1 to 3 count as a placing here; OnClose uses the same rule.
                        DataController.instance.DoSthAfterGameOver(rank>0 && rank<4);//stop music ,show end
                        // Mode, direct-death flag and red-paper level are set before the level is
                        // re-entered, which reads them.
                        GameDataManager.setVal(G_DataType.GAME_MODE, 4);
                        GameDataManager.setVal(G_DataType.PUSH_DIED_DIRECTLY, 1);
                        GameDataManager.setVal(G_DataType.RED_PAPER, DataController.instance.redPaperLevelId);
                        ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false);
                        break;
                    case ActivityPushPageFeedBackCode.关闭:
                        // The close code goes through OnClose, which reports the game over with
                        // the same placing rule.
                        OnClose();
                        break;
                }
            });
        UIActivityPushPanel.Show((EnterActivityListFrom)pushType, isEnd, back, ActivityType.RedPaper ,ActivityManager.Instance.IsBossActivity);
    }


    #region 按钮事件
    public void OnContinue()
    {
        if (mPageType == RedPaperGameOverPageType.红包赛死亡复活)
        {
            // Revival payment is handed to LTUIInterface and the panel stays open. On the
            // settlement page the button just closes.
            LTUIInterface.instance.PayPlayerResurrection(PayPos.红包赛游戏结算);
        }
        else
        {
            OnClose();
        }
    }

    public void OnExchange()
    {
        // The wheel type is chosen the same way as the reward preview in ShowPage.
        if (ActivityManager.Instance.IsBossActivity)
        {
            UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.BOSS战幸运转盘, -1);
        }
        else
        {
            UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.红包幸运转盘, -1);
        }
    }

    public void OnLevelUp()
    {
        // Level changes made in the upgrade screen come back through OnItemLevelUp, which
        // refreshes the buttons.
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId());
    }

    public void OnClose()
    {
        ClosePage(false);
        // The game over is reported after the panel and listeners are gone, e.g. rank 3 passes
        // true and rank 4 passes false.
        ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, rank > 0 && rank<4, false);
    }

    private void ClosePage(bool isEnd)
    {
        // Hides the panel and removes both listeners. With isEnd false, reporting the game over is
        // left to the caller.
        UIManager.instance.HidePanel(Name);
        GameEventDispatcher.removeListener(ItemCountChangeEvent.EventName, OnItemCountChanged);
        GameEventDispatcher.removeListener(ItemUpgradeEvent.EventName, OnItemLevelUp);
        if (isEnd)
        {
            // This end path counts ranks 1 to 3 as a placing, like the check in OnClose.
            ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, rank > 0 && rank < 4, false);
        }
    }

    #endregion



    /// <summary>
    /// Closes the panel from outside without reporting a game over. It does nothing when no
    /// instance was ever assigned.
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
            instance.ClosePage(false);
    }


    void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        // Events can arrive while the panel is hidden; updates are skipped then.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        else if (e.itemId == ItemID.一次性红包)
        {
            RefreshRedPaper();
        }
    }

    void OnItemLevelUp(object sender, GameEvent evt)
    {
        // Same hidden-panel guard as for count changes, so no layout is changed while the panel is
        // closed.
        if (!base.gameObject.activeSelf) return;
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        // Only upgrades of the current role change the button layout, the remaining-level label
        // and the button animation.
        if ((int)(e.itemId) == GameDataManager.getCurrentRoleId())
        {
            RefreshLevelNum();
        }
    }

}
