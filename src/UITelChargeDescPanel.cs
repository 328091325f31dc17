/*
 * Introduces the TelCharge activity and leads into a game, either directly or through
 * UIActivityPushPanel. Show opens the panel and stores the entry source, the isGuid flag and the
 * close callback for later use. The start paths set map id 4 with the ordinary guide mode and
 * close with true, while OnClose reports false.
 */
using UnityEngine;

public class UITelChargeDescPanel : MonoBehaviour
{
    private const string Name = "TelChargePanel";
    private static UITelChargeDescPanel instance;

    private EnterActivityListFrom from;

    public UISprite spLogo;
    public UITexture texReward;

    private CallBack_Void_B onCloseCallback;

    private bool isGuid;

    void Awake()
    {
        instance = this;
    }

    public static void Show(EnterActivityListFrom from, bool isGuid, CallBack_Void_B onCloseCallback, int depth = 0)
    {
        if (depth <= 0)
        {
            // The default depth is 1000 above the top panel, e.g. 200 gives 1200.
            depth = UIManager.instance.GetTopPanelZ() + 1000;
        }

        UIManager.instance.ShowPanel(Name, depth);

        instance.ShowPage(from, isGuid, onCloseCallback);
    }

    void ShowPage(EnterActivityListFrom from, bool isGuid, CallBack_Void_B onCloseCallback)
    {
        this.from = from;
        this.isGuid = isGuid;
        this.onCloseCallback = onCloseCallback;
    }

    public void OnUpgradeAll()
    {
        // When IsPure is set, the push panel is skipped and the game settings are written at once.
        if (DataController.instance.IsPure)
        {
            GameDataManager.setVal(G_DataType.CURR_MAP_ID, 4);
            GameDataManager.setVal(G_DataType.GUID_MODEL, GotoGameGuidConfig.ORDIDARY_GAME);
            ClosePage(true);
        }
        else
        {
            // Only purchase success and forced play set up the game and report true; a plain close
            // of the push panel leaves the callback uncalled.
            UIActivityPushPanel.Show(from, isGuid, new ActivityPushPageFeedBack((code) => {
                switch (code) {
                    case ActivityPushPageFeedBackCode.关闭:
                    break;

                    case ActivityPushPageFeedBackCode.购买计费成功:
                    GameDataManager.setVal(G_DataType.CURR_MAP_ID, 4);
                    GameDataManager.setVal(G_DataType.GUID_MODEL, GotoGameGuidConfig.ORDIDARY_GAME);
                    ClosePage(true);
                    break;

                    case ActivityPushPageFeedBackCode.强制游戏:
                    GameDataManager.setVal(G_DataType.CURR_MAP_ID, 4);
                    GameDataManager.setVal(G_DataType.GUID_MODEL, GotoGameGuidConfig.ORDIDARY_GAME);
                    ClosePage(true);
                    break;
                }
            }), ActivityType.TelCharge, false, false, 0);
        }

        // The panel is hidden on both paths right away. A later push result calls ClosePage, which
        // hides it again and runs the callback.
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnStartGame()
    {
        OnUpgradeAll();
    }

    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.长途赛进入页面, -1, -(int)transform.localPosition.z + 1000);
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    void ClosePage(bool confirm)
    {
        
        // The callback runs before hiding and receives whether the player chose to start.
        if (onCloseCallback != null)
        {
            onCloseCallback(confirm);
        }

        UIManager.instance.HidePanel(Name, false);
    }
}
