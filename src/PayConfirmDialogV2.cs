/*
 * Confirmation dialog placed 1500 above the top depth, up to 6000. Confirm hides the dialog and
 * then calls the listener's OnConfirm. Close hides it and calls OnCancel, and either way the
 * listener stored by ShowPage is the one used.
 */
using UnityEngine;

public class PayConfirmDialogV2 : MonoBehaviour
{
    const string Name = "PayConfirmDialogV2";
    OnConfirmPaymentListener callback;
    static PayConfirmDialogV2 instance;

    public UILabel labMessage;
    public UILabel labBtn;

    public static void Show(string msg, OnConfirmPaymentListener callback)
    {
        int depth = LTUIInterface.instance.GetTopDepth();
        // e.g. a top of 3000 gives 4500, while 5000 is capped at 6000.
        depth = Mathf.Min(depth + 1500, 6000);
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(msg, callback);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(string msg, OnConfirmPaymentListener callback)
    {
        this.callback = callback;

        labMessage.text = msg;

        if (labBtn != null)
        {
            labBtn.text = UIUtil.getConfirmBtnText();
        }
    }

    public void OnConfirm()
    {
        // The dialog hides before the listener runs, and ClosePage(true) skips OnCancel.
        ClosePage(true);

        if (callback != null)
        {
            callback.OnConfirm();
        }
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    void ClosePage(bool result)
    {
        UIManager.instance.HidePanel(Name, false);

        // Only the cancel path notifies here; OnConfirm reports its own result.
        if(!result && callback != null)
        {
            callback.OnCancel();
        }
    }
}
