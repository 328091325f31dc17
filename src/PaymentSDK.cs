/*
 * Unity component that reaches a static Java payment class through AndroidJavaClass on Android.
 * initPaymentSDK (or CallInitSDK) creates the Java handle and passes it the current activity. Most
 * queries fall back to a fixed value off Android or when the handle is null. startPayment sends a
 * charge index to Java on Android and simulates success in the Windows and macOS editors. iOS
 * results come in through the private OnIOSPay methods, which report to PaymentManager and then to
 * its registered mIOSCallback. A daily spending limit is checked against limitPrice with a flag
 * persisted through PlayerUtils.
 */
using UnityEngine;

public class PaymentSDK : MonoBehaviour {
	/// <summary>
	/// Needs mJavaClass from initPaymentSDK first. int.Parse throws on a non-numeric string from
	/// Java, and a free version overrides whatever Java returned with 0.
	/// </summary>
	public void getLimitPrice()
	{
		using(AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			string rstr=mJavaClass.CallStatic<string>("getprice");
			limitPrice = int.Parse(rstr);
			if(isFreeVersion)
				limitPrice = 0;
		}
	}
	
	public void getFreeVersion()
	{
		limitPrice = 0;
		isFreeVersion = true;
	}
	
	/// <summary>
	/// Returns true at most once: the first call where today's charge total reaches limitPrice
	/// stores isLimit = 1, and from then on it returns false. Example: limitPrice 30, total 30,
	/// isLimit 0 → true; the next call → false. With limitPrice 0 the first call always returns
	/// true.
	/// </summary>
	private bool checkLimit()
	{
    	if (PaymentManager.instance.getChargePriceCountForToday() >= limitPrice)
        {
            if (isLimit == 0)
            {
                isLimit = 1;
                return true;
            }
        }
        return false;
	}
    /// <summary>
    /// Persisted through PlayerUtils under "isLimit", defaulting to 0 when nothing is stored, so
    /// the flag outlives the session.
    /// </summary>
    public int isLimit
    {
        get
        {
            return PlayerUtils.GetInt("isLimit", 0);
        }
        set
        {
            PlayerUtils.Save("isLimit", value);
        }
    }
    /// <summary>
    /// Null until initPaymentSDK runs on Android. onPause, exitGame and startMoreGame assign a
    /// fresh handle, after which the null checks in other members pass.
    /// </summary>
    private AndroidJavaClass mJavaClass = null;

	public bool isCM = false;

	public int limitPrice = 30;

	public bool isFreeVersion = false;
	
	public void initPaymentSDK()
	{
		
		// Keeps this component alive across scene loads so the Java handle and its state are not
		// lost.
		DontDestroyOnLoad(gameObject);
		
		if(Application.platform==RuntimePlatform.Android)
		{
			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
			using(AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("onCreate", jo1);
			}
		}
		
	}
	
	public void getIsCMUser()
	{
		if(Application.platform==RuntimePlatform.Android)
		{
			// Off Android isCM is left unchanged, so IsCMUser returns its current value.
			isCM = mJavaClass.CallStatic<bool>("isCMuser");
		}
	}
	public bool IsCMUser()
	{
		getIsCMUser();
		return isCM;
	}

	public void CallInitSDK()
	{
		if (mJavaClass == null) initPaymentSDK();
	}

	public bool IsUseNewUISystem
	{
		// The && short-circuit skips the Java call while no handle exists, so the property returns
		// false.
		get { return mJavaClass != null && mJavaClass.CallStatic<bool>("isUseNewUISystem"); }
	}
	public bool _testHaveInternet = true;
	/// <summary>
	/// check is connected or connencting internet.(connected or connecting internet will return true)
	/// </summary>
	/// <value><c>true</c> if is have internet; otherwise, <c>false</c>.</value>
	public bool isHaveInternet
	{
		get
		{
			// Every platform other than Android returns the test flag, since mJavaClass is only
			// created on Android.
			if (Application.platform != RuntimePlatform.Android)
			{
				// _testHaveInternet lets the editor simulate having or lacking a connection.
				return _testHaveInternet;
			}

			using (AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using (AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return mJavaClass.CallStatic<bool>("IsHaveInternet", jo1);
			}
		}
	}

	public void onPause()
	{
		// Replaces the handle on every call, even when one already exists.
		mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
		using(AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using(AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			mJavaClass.CallStatic("pause",jo1);
		}
	}
	
	public void startPayment(int _chargeIndex)
	{
		
		Debug.Log("startPayment__"+_chargeIndex+"__"+Application.platform+"__"+mJavaClass);
		if(Application.platform==RuntimePlatform.Android)
		{
			
			// On Android the result does not come back here but through the Java side.
			mJavaClass.CallStatic("doCharge",_chargeIndex);
			
		}
        //测试PC
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Simulates a successful charge in the editor. Platforms that are neither Android nor
            // an editor, iOS included, do nothing in this method.
            JavaInterface.self.testSuccess(_chargeIndex);
        }
	}
    private void OnIOSPayFail(string message)
    {
        Debug.LogWarning("OnIOSPayFail___" + message);
        // PaymentManager is told about the failure before any listener, with -1 for the result
        // code, the charge id and the price.
        PaymentManager.instance.OnPayHandleResult(-1,-1,-1);
        if (null != PaymentManager.instance.mIOSCallback)
        {
            PaymentManager.instance.mIOSCallback.OnIOSPayFail(message);
        }
        else
        {
            Debug.LogError("设置IOS计费结果回调--PaymentManager.instance.RegisterIOSCallback");
        }
    }
    private void OnIOSPaySuccess(bool result, int chargeId,string productIdentifier)
    {
        Debug.Log("OnIOSPaySuccess"+chargeId);
        // Success reports result code 1 with price -1, and forwards -1 as param1 to the listener.
        PaymentManager.instance.OnPayHandleResult(1, chargeId, -1);
        if (null != PaymentManager.instance.mIOSCallback)
        {
            PaymentManager.instance.mIOSCallback.OnIOSPaySuccess(chargeId, -1,productIdentifier);
        }
        else
        {
            Debug.LogError("设置IOS计费结果回调--PaymentManager.instance.RegisterIOSCallback");
        }
    }
	public void exitGame()
    {
		if(Application.platform==RuntimePlatform.Android)
		{
			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
			using(AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("exitGame",jo1);
			}
		}
        else
        {
            // Everywhere except Android, exiting goes straight to Application.Quit.
            Application.Quit();
        }
	}

	
	public bool haveMoreGame(){
		try
		{
			if(mJavaClass == null)
				return false;
			bool boolValue=mJavaClass.CallStatic<bool>("haveMoreGame");
			return boolValue;
		}catch(System.Exception){}
		return false;
	}
	public void startMoreGame(){

		try
		{
			mJavaClass = new AndroidJavaClass("com.aldenia.PaymentSdkV2.PaymentJoy");
			using(AndroidJavaClass jc1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			using(AndroidJavaObject jo1 = jc1.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				mJavaClass.CallStatic("startMoreGame", jo1);
			}
		}catch(System.Exception){}
	
	}

	public bool isMusic(){
		if( mJavaClass==null ){
   			// With no handle, music defaults to on.
   			return true;
   		}
		bool isMusic = mJavaClass.CallStatic<bool>("isMusicon");
		return isMusic;
	}
	public string getAbout(){
        if (Application.platform != RuntimePlatform.Android)
        {
            // Off Android a fixed placeholder text is returned. On Android without a handle the
            // result is an empty string.
            return "这里是关于信息文本";
        }

        if (null == mJavaClass) // 避免错误
            return "";

		return mJavaClass.CallStatic<string>("getaboutstr");
	}

	public string getHelp(){
        if (Application.platform != RuntimePlatform.Android)
        {
            // Uses the same fallbacks as getAbout: placeholder text off Android, an empty string
            // when there is no handle.
            return "这里是帮助信息文本";
        }

        if (null == mJavaClass) // 避免错误
            return "";

		return mJavaClass.CallStatic<string>("gethelpstr");
	}
    
    /// <summary>
    /// Returned by isCTCard only when no Java handle exists.
    /// </summary>
    public bool mIsCTCard = false;

	public bool isCTCard(){
		if( null!=mJavaClass ) {

			bool isCT = mJavaClass.CallStatic<bool>("isCT");
			Debug.Log(isCT ? "当前使用的是电信卡" : "当前使用的不是电信卡");
			return isCT;
		}
		
		return mIsCTCard;
	}

}
