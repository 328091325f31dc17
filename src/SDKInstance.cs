/*
 * Wraps each channel's native SDK. The base SDKInstance supplies defaults: the rank panel, score
 * upload through aldeniaSDK, and no ads. Subclasses override Init to bind their own Java class and
 * call it with the current Unity activity. The bound class is kept in mJavaClass, and the
 * overrides that call through it outside Init check it for null first, so they do nothing when no
 * class was bound. SDKManager creates the instance and calls Init only on Android.
 */
using UnityEngine;

//每一个平台的SDK调用实例
public class SDKInstance
{

    protected AndroidJavaClass _mJavaClass;

    public virtual void Init()
    {
        // The base binding comes from aldeniaSDK rather than from a class name of its own.
        _mJavaClass = AldeniaManager.instance.aldeniaSDK.GetSDKJavaClass();
    }

    public AndroidJavaClass mJavaClass
    {
        get { return _mJavaClass; }
        set { _mJavaClass = value; }
    }

    public virtual void pay(int cash, int number, string props, int source = 1)
    {
    }

    public virtual void buy(string name, int number, string coinType, int coin)
    {

    }

    public virtual void  Login()
    {
        
    }

    public virtual void ShowChargePage()
    {
    }

    /// <summary>
    /// Opens the named panel through mUIInf when one exists, yet returns false either way.
    /// </summary>
    public virtual bool ShowRank(string defaultPanelName = PanelType.Rank_UI)
    {
        if (AldeniaManager.instance.mUIInf != null)
        {
            AldeniaManager.instance.mUIInf.ShowPanel(defaultPanelName);
        }
        return false;
    }

    public virtual void SubmitScore(int score)
    {
        // Default upload path; WandoujiaSDKInstance sends scores to its own Java class instead.
        AldeniaManager.instance.aldeniaSDK.addRankData(score);
    }

    public virtual void ExitGame()
    {
        PaymentManager.instance.paymentSdk.exitGame();
    }

    /// <summary>
    /// The default ad and banner hooks show nothing and report false.
    /// </summary>
    public virtual bool  ShowInitBanner(bool show)
    {
        return false;
    }

    public virtual bool ShowAD()
    {
        return false;
    }

    public virtual void OnGamePause()
    {
    }

    public virtual bool ShowBannerAd(bool isShow)
    {
        return false;
    }

    public virtual bool ShowInterstitialAd(bool isShow)
    { 
        return false;
    }


}



//百度的卡顿问题是需要通知SDK让它去做相应的处理。
public class BaiduSDKInstance : SDKInstance
{

    public override void Init()
    {
        // Replaces the base binding with this channel's own class; base Init is not called.
        mJavaClass = new AndroidJavaClass("com.quatanex.baidusdk.api.BaiDuSDKAPI");

        // The using blocks release the JNI references to UnityPlayer and the activity after init;
        // mJavaClass itself is kept.
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // The orientation flag is passed along with the activity.
                mJavaClass.CallStatic("init", mCurrentActivity, AldeniaManager.instance.isLandscape);
            }
        }
    }



    //操作卡顿【百度SDK】
    public override void OnGamePause()
    {
        // Skipped when Init has not bound a class.
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("gamePause");
        }
    }
}

public class MISDKInstance : SDKInstance
{
    public override void Init()
    {
        // Binds its own class and calls initMiSDK with the activity only, without an orientation
        // flag.
        mJavaClass = new AndroidJavaClass("com.quatanex.sdkmi.api.SDKMiAPI");

        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.Log("Init MI SDK call method Start");
                mJavaClass.CallStatic("initMiSDK", mCurrentActivity);
                Debug.Log("Init MI SDK call method End");
            }
        }
    }
}

public class PPSSDKInstance : SDKInstance
{
    /// <summary>
    /// There is no Init override, so mJavaClass comes from base Init. When it is set, this passes
    /// an empty string and "role" to openOldRank.
    /// </summary>
    public override void Login()
    {
        if (mJavaClass != null)
        {
            string statisticalStr = "";
            Debug.Log("statisticalStr: " + statisticalStr);
            AldeniaManager.instance.aldeniaSDK.openOldRank(statisticalStr, "role");
        }
    }
}

//360的初始化单独出来
public class QihooSDKInstance : SDKInstance
{

    public override void Init()
    {
        // Binds only on Android. Elsewhere mJavaClass stays null, so Login and ShowChargePage do
        // nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("Init QihooSDK");

            mJavaClass = new AndroidJavaClass("com.quatanex.sdk360.api.SDK360API");
            Debug.Log("mJavaClass:" + mJavaClass);

            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    Debug.Log("Init QihooSDK Start");
                    mJavaClass.CallStatic("init", mCurrentActivity);
                    
                    Debug.Log("Init QihooSDK End");
                }
            }
        }
    }

    public override void Login()
    {
        if (mJavaClass != null)
        {
            // Passes the orientation flag so the login screen matches it.
            mJavaClass.CallStatic("isLandScapeLogin", AldeniaManager.instance.isLandscape);
        }
    }

    public override void ShowChargePage()
    {
        // The base method is empty, so only the Java call below has an effect.
        base.ShowChargePage();
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showChargePage", AldeniaManager.instance.isLandscape);
        }
    }
}

public class QQSDKInstance : SDKInstance
{
    public override void Init()
    {
        initQQSDK();
    }

    void initQQSDK()
    {
        Debug.Log("Init QQ SDK Start");

        // Only binds the class, with no init call and no activity.
        mJavaClass = new AndroidJavaClass("com.quatanex.gdtsdk.GdtSdkApi");
        Debug.Log("Init QQ SDK mJavaClass == " + mJavaClass);
    }

    /// <summary>
    /// These overrides keep the base results: no init banner, no ad, and no pause handling.
    /// </summary>
    public override bool  ShowInitBanner(bool show)
    {
        return false;
    }

	public override bool ShowAD()
	{
		return false;
	}

	public override void OnGamePause()
	{
	}

	public override void Login()
	{
		// Uses a different Java class from mJavaClass and calls getAward with the activity.
		AndroidJavaClass jc1 = new AndroidJavaClass("com.dorteza.xiongdakuaipao.api.TencentApi");
		if (jc1 != null)
		{
			using(AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jc1.CallStatic("getAward", mCurrentActivity);
				}
			}
		}
	}

	/// <summary>
	/// isShow true opens the banner and false closes it. It returns true even when mJavaClass is
	/// null and nothing was shown.
	/// </summary>
	public override bool ShowBannerAd(bool isShow)
	{
		Debug.Log ("显示广告条 ： "+mJavaClass);

		if(mJavaClass != null){
			using(AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					Debug.Log ("显示广告条 : "+mCurrentActivity+"___"+isShow);
					if(isShow){
						mJavaClass.CallStatic ("showBannerAd",mCurrentActivity);
					}else{
						mJavaClass.CallStatic ("closeBannerAd",mCurrentActivity);
					}

				}
			}
		}
		return true;
	}

	/// <summary>
	/// Same show/close switch as the banner, for interstitials. It also returns true
	/// unconditionally.
	/// </summary>
	public override bool ShowInterstitialAd(bool isShow)
	{
		if(mJavaClass != null){
			using(AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject mCurrentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					if(isShow){
						mJavaClass.CallStatic ("showInterstitialAd",mCurrentActivity);
					}else{
						mJavaClass.CallStatic ("closeInterstitialAd",mCurrentActivity);
					}
					
				}
			}
		}
		return true;
	}


	}
