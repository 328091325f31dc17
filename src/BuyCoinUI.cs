/*
 * Singleton panel that asks the player to buy coins. The static Show opens the panel through
 * UIManager, stores the caller's listener, and records the purchase type and request code, pausing
 * a running game first. Closing calls the listener's OnCancel, or, when there is no listener,
 * resumes the game if Show paused it; confirming forwards to the listener's OnConfirm. Awake must
 * have set instance before Show is called.
 */
using UnityEngine;


public class BuyCoinUI : MonoBehaviour {

    int reqCode = -1;
    BuyCoinType type = BuyCoinType.Coin_10000;
    public OnConfirmPaymentListener mListener;

    bool flag;
    public static BuyCoinUI instance;

	public const string Name = "BuyCoinAlertView";

	public UILabel info;

    public static void Show(BuyCoinType type, int reqCode, OnConfirmPaymentListener listener, int depth = 2000)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.mListener = listener;
        instance.ShowPage(type, reqCode);
    }

    void ShowPage(BuyCoinType type, int reqCode)
    {
        // This assigns and tests in one step: flag remembers whether the game was running, so
        // OnClose knows whether to undo the pause.
        if (flag = LTUIInterface.instance.IsGameRunState())
            LTUIInterface.instance.SaveGameStateAndPause();

        this.type = type;
        this.reqCode = reqCode;

        Refresh();
    }

    public static void Hide()
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            UIManager.instance.HidePanel(Name);
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// All three coin types set the same prompt text, and any other type leaves the label
    /// unchanged.
    /// </summary>
    void Refresh()
    {
		if(type == BuyCoinType.Coin_10000)
		{
			info.text = "金币不够啦！是否立即购买？";
		}
		else if(type == BuyCoinType.Coin_60000)
		{
			info.text = "金币不够啦！是否立即购买？";
		}
		else if(type == BuyCoinType.Coin_30000)
		{
			info.text = "金币不够啦！是否立即购买？";
		}
    }

    /// <summary>
    /// When a listener exists, resuming the game is left to it; flag only matters when there is no
    /// listener.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        if (instance.mListener != null)
            instance.mListener.OnCancel();
        else
            if (flag)
                LTUIInterface.instance.ReverseGameState();
    }

    public void OkButtonClick()
    {
        if (null != mListener)
        {
            mListener.OnConfirm();
        }
    }

    public void OnDoubleCoin()
    {
    }

    /// <summary>
    /// Only a successful payment closes the panel; a failed one leaves it open and no listener is
    /// notified.
    /// </summary>
    public void PayResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            UIManager.instance.HidePanel(Name);
        }

    }

}
