/*
 * Shows the red-paper entry panel, which shows or hides an exchange button according to the
 * lottery setting. When the game starts, it hands the stored entry source and callback on to the
 * role selection panel.
 */
using UnityEngine;

public class UIRedPaperPanel : MonoBehaviour {
    private const string Name = "RedPaperPanel";
    private static UIRedPaperPanel instance;
    public GameObject m_ExchangeBtn;

    private EnterActivityListFrom mFrom;
    private CallBack_Void_B onCloseCallback;

    void Awake() 
    {
        instance = this;
    }

    public static void Show(EnterActivityListFrom from, CallBack_Void_B onCloseCallback, int depth = 0)
    {
        if (depth <= 0)
        {
            // With no depth given, the panel sits 1000 above the current top panel.
            depth = UIManager.instance.GetTopPanelZ() + 1000;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(from, onCloseCallback);
    }

    void ShowPage(EnterActivityListFrom from, CallBack_Void_B onCloseCallback)
    {
        this.onCloseCallback = onCloseCallback;
        mFrom = from;
        if (DataController.instance.IsShowLottery())
        {
            m_ExchangeBtn.SetActive(true);
        }
        else
        {
            m_ExchangeBtn.SetActive(false);
        }
    }

    public void OnExchange() {
        // The wheel's depth is derived from this panel's z, so a z of -1500 gives 2500.
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.红包幸运转盘, -1, (int)-base.transform.localPosition.z + 1000);
    }

    public void OnStartGame() {
        // The callback is passed on rather than called here, so its result comes from the role
        // selection panel.
        UIRedPaperSelectRolePanel.Show(mFrom, onCloseCallback);
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
    }

}
