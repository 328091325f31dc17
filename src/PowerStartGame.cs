/*
 * Offers a paid power start for a model level. Show records the level and the page it came from,
 * and the page advertises a bonus chosen by level type, partly at random. Pressing play spends
 * diamonds; on success the panel closes back toward the source page, the bonus is granted as items
 * or turned into start flags, the level and game mode are stored in GameDataManager, and the level
 * is entered. When diamonds are short, a purchase starts, and a successful purchase repeats the
 * play action. Closing instead runs the callback stored by Show.
 */
using System;
using UnityEngine;

public class PowerStartGame : MonoBehaviour
{
    public static PowerStartGame instance;

    ModelLevelMessage cur_GameLevel;
    /// <summary>
    /// Diamond cost of one power start, also shown in the price label.
    /// </summary>
    public int m_PlayPrice = 20;

    public UILabel m_PlayPriceLab;

    public UILabel m_PlayNoteLab;

    /// <summary>
    /// Number of ice axe items granted by either gift bonus.
    /// </summary>
    public int rewardPropCount = 5;

    public UILabel m_BuyBtnLabel;

    /// <summary>
    /// Chosen by ShowPlayNote and applied by OnClickPlayBtn, so a page must be shown before play is
    /// pressed.
    /// </summary>
    private ReplayReward mReward;

    DropBoxController dropBoxController;

    void Awake()
    {
        instance = this;
        dropBoxController = GetComponent<DropBoxController>();
    }

    public static void Show(ModelLevelMessage _gameLevel, PageIDs _pageId, CallBack_Void _callback = null)
    {
        // Uses a fixed z of 2000 instead of stacking above the top panel.
        UIManager.instance.ShowPanel(Name, 2000);
        instance.ShowPage(_gameLevel, _pageId, _callback);
    }

    PageIDs cur_FromPage;
    private void ShowPage(ModelLevelMessage _gameLevel, PageIDs _pageId, CallBack_Void _callback = null)
    {
        m_CallBack = _callback;
        cur_GameLevel = _gameLevel;
        cur_FromPage = _pageId;
        // Set before ShowPlayNote, which reads the current level's game message through
        // ModelLevelManager.
        ModelLevelManager.instance.CurLevelID = cur_GameLevel.levelID;
        m_BuyBtnLabel.text = "立即" + UIUtil.GetBuyBtnTextNoSpace();
        ShowPlayNote();
    }

    private void ShowPlayNote()
    {
        ModelLevelGameMessage GameMsg = ModelLevelManager.instance.getModelLevelGameMessage();
        string showStr = "";
        switch ((levelTypeInUI)GameMsg.levelType)
        {
            case levelTypeInUI.SELECT:
            case levelTypeInUI.TRANSPOSE:
                // Range(0, 100) returns 0 to 99, so 51 to 99 (49 of 100) picks the select axe and
                // 0 to 50 (51 of 100) picks the transfer axe.
                if (UnityEngine.Random.Range(0, 100) > 50)
                {
                    showStr = "开局即可赠送"+rewardPropCount+" "+ ItemManager.instance.GetItem(ItemID.SELECTICEAX).name;
                    mReward = ReplayReward.GIFT_SELECTEICEAX;
                }
                else
                {
                    showStr = "开局即可赠送" + rewardPropCount + " " + ItemManager.instance.GetItem(ItemID.TRANSFERICEAX).name;
                    mReward = ReplayReward.GIFT_TRANSFERICEAX;
                }
                break;
            case levelTypeInUI.CROSS:
            case levelTypeInUI.LINE:
            case levelTypeInUI.RC:
                showStr = "开局即可超级加速";
                mReward = ReplayReward.QUICK_FINISH;
                break;
            // Any level type not listed above falls back to the double target bonus.
            default:
                showStr = "开局即可算作双倍目标";
                mReward = ReplayReward.QUICK_TARGET;
                break;
        }
        if (m_PlayPriceLab != null)
        {
            m_PlayPriceLab.text = "x" + m_PlayPrice;
        }
        if (m_PlayNoteLab != null)
        {
            m_PlayNoteLab.text = showStr;
        }

    }


    public void OnClickPlayBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "强力开局界面", "强力开局按钮", "");        
        LogSender.SaveIntentPayInfo(PayReason.GAMEPAY, -4, -1, 1, PayPos.POWER_START_GAME, "");
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.POWER_START_GAME);
        // Only a true result from UseItem for the price leads to the bonus and level entry;
        // otherwise a diamond purchase is offered.
        if (ItemManager.instance.UseItem(ItemID.DIAMOND, m_PlayPrice))
        {
            // Closes this panel, and the result or level select panel depending on the source
            // page, before the level is entered.
            Back(true, false);
            // At most one start flag is set, according to mReward; the gift bonuses leave the
            // flags false and add items instead.
            bool isNoent = false;
            bool isAddMagicCoin = false;
            bool isSpuerSpeed = false;
            switch (mReward)
            {
                case ReplayReward.QUICK_TARGET:
                    isNoent = true;
                    break;
                case ReplayReward.QUICK_FINISH:
                    isSpuerSpeed = true;
                    break;
                case ReplayReward.GIFT_SELECTEICEAX:
                    ItemManager.instance.AddItem(ItemID.SELECTICEAX, rewardPropCount);
                    UIManager.instance.showAlertTip("获得 " + ItemManager.instance.GetItem(ItemID.SELECTICEAX).name + " x " + rewardPropCount);
                    break;
                case ReplayReward.GIFT_TRANSFERICEAX:
                    ItemManager.instance.AddItem(ItemID.TRANSFERICEAX, rewardPropCount);
                    UIManager.instance.showAlertTip("获得 " + ItemManager.instance.GetItem(ItemID.TRANSFERICEAX).name + " x " + rewardPropCount);
                    break;
            }
            // Level and mode are stored before EnterModelLevel runs.
            GameDataManager.setVal(G_DataType.MODELLEVEL_NOW_CHOOSE_LEVEL, cur_GameLevel.levelID);
            GameDataManager.setVal(G_DataType.GAME_MODE, cur_GameLevel.gameMode);
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel(isNoent, isAddMagicCoin, isSpuerSpeed);
        }
        else
        {
            // Requests 70 diamonds through either the new pay UI or PaymentManager; OnPayResult
            // calls this method again on success, so a completed purchase leads straight into
            // another spend attempt.
            if (DataController.instance.IsUseNewUISystem())
                NewPaySystemUI.Show(ItemID.DIAMOND, 70, this.OnPayResult);
            else
                PaymentManager.instance.StartBuyItem(500, 1, 70, this.OnPayResult);
        }
    }


    private void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnClickPlayBtn();
        }
    }

    /// <summary>
    /// Chooses which panels to hide from the page Show was opened from. The fail result page also
    /// hides the result panel, reports game over through ModelLevelImpl with nextLevel passed
    /// through, and is the only case that returns false. The level select page also hides
    /// ModelLevelShowPanel.
    /// </summary>
    bool Back(bool nextLevel, bool checkGuid)
    {
        if (dropBoxController != null)
            dropBoxController.Hide();

        if (cur_FromPage == PageIDs.GAME_RESULT_FAIL_PAGE)
        {
            UIManager.instance.HidePanel(LevelResultPanelV2.Name, true);
            ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name,false, nextLevel, true);
            UIManager.instance.HidePanel(Name, true);
            return false;
        }
        else if (cur_FromPage == PageIDs.MODEL_LEVEL_SELECT_PAGE)
        {
            UIManager.instance.HidePanel("ModelLevelShowPanel", true);
            UIManager.instance.HidePanel(Name, true);
            return true;
        }
        else
        {
            UIManager.instance.HidePanel(Name, true);
            return true;
        }
    }

    CallBack_Void m_CallBack;

    public const string Name = "PowerStartGame";

    //关闭按扭
    public void OnClickCLose()
    {
        // The callback given to Show runs only on close, not after a successful play.
        if (m_CallBack != null)
        {
            m_CallBack();
        }
        UIManager.instance.HidePanel(Name, true);
    }

    private void OnClose()
    {
        OnClickCLose();
    }
}
