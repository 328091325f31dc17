/*
 * Offers the prop gift pack for purchase. Show places the panel 500 above the top panel unless a
 * depth is given. OnEnable refreshes the finger hint, button text and payment note on each
 * activation. Confirm logs the intent and pays by the "propgift" tag, and a successful payment
 * closes the panel through OnClose, which resumes the game.
 */
using UnityEngine;

public class NoticeBuyBulletUI : MonoBehaviour
{
    const string Name = "NoticeBuyBulletUI";
    public GameObject  rlFinger;
    public UILabel labPayAnnotate;
    public UILabel labBtn;
    public static void Show(int depth = -1)
    {
        // Only a negative depth is computed, e.g. a top of 800 gives 1300; 0 or more is used as
        // given.
        if(depth < 0){
            depth = UIManager.instance.GetTopPanelZ () + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
    }

    /// <summary>
    /// OnEnable runs on every activation, so this content is refreshed for each show.
    /// </summary>
    void OnEnable()
    {
        rlFinger.SetActive ((DataController.instance.GetShowFingerInButton (false)));
        labBtn.text = UIUtil.getConfirmBtnText();
        if (labPayAnnotate != null)
          {
               // Hidden first so that TryShowGfitPaymentNote alone decides whether it appears.
               labPayAnnotate.gameObject.SetActive(false);
          }
        DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, "propgift");
    }

    public void OnConfirm()
    {
        LogSender.SaveIntentPayInfo (PayReason.Gift, -99, -1, -1, PayPos.BulletUI,"");
        PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnPayResult);
    }

    /// <summary>
    /// A failed payment leaves the panel open.
    /// </summary>
    void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnClose();
        }
    }

    /// <summary>
    /// 关闭页面
    /// </summary>
    public void OnClose()
    {
        // Every close, including one after a successful purchase, resumes the game before hiding.
        LTUIInterface.instance.ResumeGame();
        UIManager.instance.HidePanel(Name, false);
    }
}
