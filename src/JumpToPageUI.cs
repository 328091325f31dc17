/*
 * Shows a message prompt with three preview sprites chosen by PageType. It can reveal a close
 * button after a delay and show a finger hint. Confirm or close passes true or false to the
 * caller's callback and hides the panel. A static counter records how many times Show ran.
 */
using UnityEngine;


public class JumpToPageUI : MonoBehaviour
{
    /// <summary>
    /// Incremented on every Show and not reset in this class.
    /// </summary>
    public static int jumpCount = 0;

    const string Name = "NoticeJumpPage";
    static JumpToPageUI instance;

    public GameObject rlClose;
    public GameObject rlFinger;

    public UISprite sp1;
    public UISprite sp2;
    public UISprite sp3;

    PageType mPageType = PageType.Skin;
    public UILabel labMessage;
   

    CallBack_Void_B Callback;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The depth is passed to ShowPanel unchanged; 0 is the default.
    /// </summary>
    public static void Show(string message, PageType type, CallBack_Void_B callback, int depth =0)
    {
        jumpCount++;
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(message,type, callback);
    }

    void ShowPage(string message, PageType type, CallBack_Void_B callback)
    {
        mPageType = type;
        Callback = callback;

        labMessage.text = message;
        // Hidden on each show and revealed later by the delayed ShowCloseButton.
        rlClose.SetActive(false);


		bool isShow = DataController.instance.GetIsShowCloseInJumpPage (true);
		if (isShow) {
			// Invoke's delay is in seconds, 3 by default when DataController supplies none.
			Invoke ("ShowCloseButton", DataController.instance.GetShowCloseButtonTime(3));
		}
		rlFinger.SetActive ((DataController.instance.GetShowFingerInButton (false)));

        // A type without a case keeps the sprites from the previous show.
        switch (mPageType)
        {
            case PageType.Skin:
                sp1.spriteName = "skin_13";
                sp2.spriteName = "skin_23";
                sp3.spriteName = "skin_32";
                break;
            case PageType.Rider:
                sp1.spriteName = "rider_44";
                sp2.spriteName = "rider_22";
                sp3.spriteName = "rider_11";
                break;
            case PageType.Pet:
                sp1.spriteName = "pet_22";
                sp2.spriteName = "pet_33";
                sp3.spriteName = "pet_11";
                break;
        }

        // Resizes each sprite to its new image's native size after the name change.
        sp1.MakePixelPerfect();
        sp2.MakePixelPerfect();
        sp3.MakePixelPerfect();
    }

    void ShowCloseButton()
    {
		rlClose.SetActive (true);
    }

    public void OnConfirm()
    {
        if (Callback != null)
        {
            Callback(true);
        }

        Hide();
    }

		
    public void ClosePage()
    {
        if (Callback != null)
        {
			
			Callback(false);
        }
			
        Hide();
    }

    void Hide()
    {
        // Cancelling first stops a pending reveal from firing after the hide or into the next
        // show.
        CancelInvoke("ShowCloseButton");
		UIManager.instance.HidePanel(Name, false);
    }
}
