/*
 * Game-over screen for the TelCharge race. OnEnable reports the run's distance, score and coins to
 * TaskManager. ShowPage adds the round's TELCHARGE value to the 话费 item, sets isWin against
 * TelChargeMaxTarget, toggles target or buttons and shows the big-wheel reward. While the panel is
 * open, changes to 话费 refresh the page. ClosePage removes that listener and, when asked, reports
 * the result to ModelLevelImpl.OnGameOverTest.
 */
using UnityEngine;
using static ModelLevelUIController;

public class UITelChargeGameOverPanel : MonoBehaviour
{
	
    private const string Name = "TelChargeGameOverPanel";

    private static UITelChargeGameOverPanel instance;

    /// <summary>
    /// Recomputed in ShowPage and RefreshPage, then passed to OnGameOverTest and
    /// DoSthAfterGameOver.
    /// </summary>
    private bool isWin = false;

    public UILabel labNote;
    public UILabel labTargetNum;

    public GameObject rlButton;
    public GameObject rlTarget;

    public UILabel labRewardName;
    public UISprite spRewardLogo;

    public GameObject m_ExchangeBtn;
    public GameObject m_ReStartBtn;

    public Vector3 m_ReStartBtnPosOne;
    public Vector3 m_ReStartBtnPosTwo;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UnityEngine.Debug.Log("showTelChargeGameOver");

        UIManager.instance.ShowPanel(Name, 0);

        instance.ShowPage();
    }

    void OnEnable()
    {
        // Runs on every enable, reporting each value with the argument 4.
        TaskManager.instance.onTaskProgress(TaskType.单局最大距离, (int)DynamicData.RunDistance, 4);
        TaskManager.instance.onTaskProgress(TaskType.单局分数, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), 4);
        TaskManager.instance.onTaskProgress(TaskType.单局游戏币, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.游戏币), 4);
    }

    void ShowPage()
    {
        GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, OnItemCountChanged);

        // labNote compares this round's value with the target. The RefreshPage call at the end
        // recomputes isWin and the blocks from the 话费 item count after AddItem, so they follow the
        // owned total.
        int curtarget = GameDataManager.getVali(G_DataType.TELCHARGE, false);
        int maxtarget = ActivityManager.Instance.TelChargeMaxTarget;

        ItemManager.instance.AddItem((int)ItemID.话费,curtarget);

        isWin = curtarget >= maxtarget;

        if (!isWin)
        {
            labNote.transform.parent.gameObject.SetActive(true);
            labNote.text = "你单局累计话费未满" + maxtarget + "!";

            rlButton.gameObject.SetActive(false);
            rlTarget.SetActive(true);
        }
        else
        {
            labNote.transform.parent.gameObject.SetActive(false);

            rlTarget.gameObject.SetActive(false);
            rlButton.SetActive(true);
        }

        labTargetNum.text = curtarget.ToString();

        UIBigWheelMainPanel.CompetitionType cType = UIBigWheelMainPanel.CompetitionType.长途赛进入页面;
        // The reward atlas is only replaced when rewardAtlas is positive. After MakePixelPerfect
        // the sprite is scaled up by 2.
        BigWheelConfig dh = UIBigWheelManager.instance.GetRewardItem(UIBigWheelMainPanel.CompetitionType.长途赛进入页面, -1);
        if (dh != null)
        {
            if (dh.rewardAtlas > 0)
            {
                spRewardLogo.atlas = GameConfig.instance.GetAtlas(dh.rewardAtlas);
            }
            Item item = ItemManager.instance.GetItem((int)dh.rewarditem_id);

            if (labRewardName != null)
            {
                labRewardName.text = item.name;
            }

            if (spRewardLogo != null)
            {
                spRewardLogo.spriteName = item.spriteName;
                spRewardLogo.MakePixelPerfect();
                spRewardLogo.transform.localScale = Vector3.one * 2;
            }
        }


        // The exchange button shows only when the lottery is shown, and the restart button moves
        // to suit one or two buttons.
        if (DataController.instance.IsShowLottery())
        {
            m_ExchangeBtn.SetActive(true);
            m_ReStartBtn.transform.localPosition = m_ReStartBtnPosTwo;
        }
        else
        {
            m_ExchangeBtn.SetActive(false);
            m_ReStartBtn.transform.localPosition = m_ReStartBtnPosOne;
        }

        RefreshPage();
    }

    void RefreshPage()
    {
        int curtarget = ItemManager.instance.GetItem((int)ItemID.话费).Count;
        int maxtarget = ActivityManager.Instance.TelChargeMaxTarget;

        isWin = curtarget >= maxtarget;


        if (curtarget < maxtarget)
        {
            rlButton.gameObject.SetActive(false);
            rlTarget.SetActive(true);
        }
        else
        {
            rlTarget.gameObject.SetActive(false);
            rlButton.SetActive(true);
        }

        labTargetNum.text = curtarget.ToString();
    }

    public void onRestartClick()
    {
        // When IsPure is set, the game-over result is reported directly.
        if (DataController.instance.IsPure)
        {
            ClosePage(true);
            return;
        }

        // Close and forced play both report game over. Purchase success closes without reporting,
        // runs DoSthAfterGameOver and enters a new game on map 4.
        UIActivityPushPanel.Show(EnterActivityListFrom.GAME_OVER_TELCHARGE, false, new ActivityPushPageFeedBack((code) => {
            switch (code)
            {
                case ActivityPushPageFeedBackCode.关闭:
                OnClose();
                break;

                case ActivityPushPageFeedBackCode.强制游戏:
                ClosePage(true);
                break;

                case ActivityPushPageFeedBackCode.购买计费成功:
                ClosePage(false);
                DataController.instance.DoSthAfterGameOver(isWin);
                GameDataManager.setVal(G_DataType.CURR_MAP_ID, 4);
                GameDataManager.setVal(G_DataType.GUID_MODEL, GotoGameGuidConfig.ORDIDARY_GAME);
                LTUIInterface.instance.GotoGameScene();
                break;
            }
        }), ActivityType.TelCharge, false, true, 0);
    }


    public void OnPowerUp()
    {
        UpgradeAllUI.Show(0);
    }

    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.长途赛进入页面, -1, 0);
    }

    public void OnCollection()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "reward");
    }

    public void onCloseResaut(bool isClose)
    {
        OnClose();
    }

    /// <summary>
    /// isEnd decides whether OnGameOverTest runs; the listener is removed in either case.
    /// </summary>
    void ClosePage(bool isEnd)
    {
        GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, OnItemCountChanged);

        UIManager.instance.HidePanel(Name, false);

        if (isEnd)
        {
            ModelLevelImpl.OnGameOverTest(Name, isWin, false, false);
        }
    }

    public void OnClose()
    {
        ClosePage(false);
        // Together with the call above, this behaves like ClosePage(true).
        ModelLevelImpl.OnGameOverTest(Name, isWin, false, false);
    }

    void OnItemCountChanged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent itemCountChangeEvt = (ItemCountChangeEvent)evt;

        // Only 话费 changes matter, such as the AddItem in ShowPage.
        if (itemCountChangeEvt.itemId == ItemID.话费)
        {
            RefreshPage();
        }
    }
}
