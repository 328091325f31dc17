/*
 * Replaces ShowRank and SubmitScore with calls into its own Java class, bound lazily by initSDK on
 * first use. Init is not overridden, so any base binding is swapped out on the first call.
 */
using UnityEngine;

public class WandoujiaSDKInstance : SDKInstance
{

    private bool isInit = false;

    public void initSDK()
    {
        // isInit is set before the platform check, so off Android initSDK runs once and leaves
        // mJavaClass null.
        isInit = true;
        mJavaClass = null;
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.wdj.sdk.API");
            Debug.Log("mJavaClass:" + mJavaClass);

            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    mJavaClass.CallStatic("init", mCurrentActivity);
                }
            }
        }

    }

    public override bool ShowRank(string defaultPanelName = "")
    {
        if (!isInit)
            initSDK();

        // Calls Java only on Android and returns true only there; defaultPanelName is not used.
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("ShowRankBySDK.");
            mJavaClass.CallStatic("ShowRank");
            return true;
        }
        return false;
    }

    public override void SubmitScore(int score)
    {
        if (!isInit)
            initSDK();

        if (Application.platform == RuntimePlatform.Android)
        {
            // The score is sent as a float, so 1500 becomes 1500.0.
            mJavaClass.CallStatic("Submit", score * 1f);
        }
    }
}
