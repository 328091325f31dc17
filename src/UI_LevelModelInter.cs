/// <summary>
/// The level screens' services (the newer UI_ModelLevelInterface) added to the older
/// implementation in LevelModelInterface.cs.
/// </summary>
public partial class UI_LevelModelInter
{
    /// <summary>Leaving a result screen: the same game-over handling as OnGameOver.</summary>
    public void OnGameOverTest(string fromPanel, bool isWin, bool nextLevel = false, bool tryPush = false)
    {
        OnGameOver(fromPanel, isWin, nextLevel, tryPush);
    }

    public bool ShowPropUI2(string fromPanel, bool showAnima, int pushType, int depth = -1)
    {
        return ShowPropUI(fromPanel, showAnima, pushType, depth);
    }

    public void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_BII buyResult)
    {
        BuyPermanentPhysical(id, num, (bool ok) => { if (buyResult != null) buyResult(ok, (int)id, num); });
    }

    /// <summary>Pushes a gift on the level map or the result page.</summary>
    public void TryShowGiftPush(PageIDs id)
    {
        ShowGiftsBoxManager.Instance.TryShow(id == PageIDs.ResultPanel ? GiftPushPageId.结算界面 : GiftPushPageId.选关界面);
    }

    /// <summary>Opens the next dialogue when it belongs to this trigger point.</summary>
    public void CheckTalkPanel(int i)
    {
        if (TalkSystemManager.instance != null && TalkSystemManager.instance.CheckCurTalkShow(i))
        {
            UITalkPanel.Show(TalkSystemManager.instance.cur_TalkProgress + 1);
        }
    }

    public string GetGiftPaymentNote(string _tag)
    {
        return DataController.instance.GetGiftPaymentNote(_tag);
    }

    public bool DeviceIsLow()
    {
        return LTUIInterface.instance.DeviceIsLow();
    }

    public string GetBuyBtnTextNoSpace()
    {
        return UIUtil.GetBuyBtnTextNoSpace();
    }

    public string GetBuyBtnText()
    {
        return UIUtil.GetBuyBtnText();
    }

    public bool IsUseValidateUI()
    {
        return DataController.instance.IsUseValidateUI();
    }
}

/// <summary>Holds the level screens' services (set by DataController.Start).</summary>
public class ModelLevelUIController
{
    public static UI_LevelModelInter ModelLevelImpl;
}
