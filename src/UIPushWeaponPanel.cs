/*
 * Pops up a weapon push panel and reports to the caller whether the user confirmed or closed it.
 * Static Show opens the panel through UIManager and then uses the instance stored by Awake.
 * ShowPage remembers the callback, sets the finger hint and plays the intro. Both buttons go
 * through Hide, which plays the outro first when an animation exists, and only after that calls
 * the result callback and hides the panel.
 */
using UnityEngine;

public class UIPushWeaponPanel : MonoBehaviour {

    const string Name = "PushWeaponUI";

    /// <summary>
    /// Set in Awake. Show dereferences it right after ShowPanel, so the panel must have woken by
    /// then.
    /// </summary>
    static UIPushWeaponPanel instance;

    public LTAnimation mAnima;
    public GameObject rlFinger;

    void Awake()
    {
        instance = this;
    }

    public static void Show(int weaponId, CallBack_Void_B onResult, int depth = 0)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(weaponId, onResult);
    }


    private int curWeaponId;

    private CallBack_Void_B mResult;
    
    private void ShowPage(int weaponId, CallBack_Void_B onResult)
    {
        curWeaponId = weaponId;
        mResult = onResult;
        if(rlFinger != null)
        {
            rlFinger.SetActive(DataController.instance.GetShowFingerInButton(true));
        }
        if(mAnima != null)
        {
            mAnima.startIntro();
        }
    }

    public void OnConfirm()
    {
        // Confirming logs a page event before closing with a true result.
        AldeniaManager.instance.logSender.SendPageLog(false, "飞行模式推送界面", "飞行模式推送按钮", "");
        Hide(true);
    }

    public void OnClose()
    {
        Hide(false);
    }

    private void Hide(bool onConfirm)
    {
        if (mAnima == null)
        {
            FeedBack(onConfirm);
        }
        else
        {
            // A new handler is appended on each Hide. It calls FeedBack only when the outro
            // finishes (isIntro false, isFinish true).
            mAnima.callback += (LTAnimation anima, bool isIntro, bool isFinish) =>
            {
                if (!isIntro && isFinish)
                {
                    FeedBack(onConfirm);
                }
            };
            mAnima.startOutro();
        }
    }

    void FeedBack(bool onConfirm)
    {
        // The caller hears the result before the panel is hidden.
        if (mResult != null)
        {
            mResult(onConfirm);
        }
        UIManager.instance.HidePanel(Name);
    }
}
