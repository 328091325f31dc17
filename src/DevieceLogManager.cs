/*
 * Reports numbered startup steps to an Android logging SDK class through JNI, and stops reporting
 * once the start-game step is recorded for the current flag. Awake registers the instance and
 * loads the Java class. Each Send* wrapper passes its step to sendStepLog, which checks the
 * platform, NeedSendStep and the loaded class, then calls the static sendLog with the current
 * activity. NeedSendStep stores the flag it reads in curFlag, and SendStartGameStep later saves
 * "1" under that flag's key.
 */
using UnityEngine;

public class DevieceLogManager : MonoBehaviour
{
	public int appId = 226;
	AndroidJavaClass mCls;

	static DevieceLogManager _instance = null;

    int curFlag = -1;

	public static DevieceLogManager instance{

		get{
			if(_instance == null )
				_instance = new DevieceLogManager();
			return _instance;
		}

	}

	void Awake()
	{
		_instance = this;
		Debug.Log ("DeviceLogManager Awake");
		DontDestroyOnLoad(gameObject);

		if(Application.platform == RuntimePlatform.Android)
		{
			mCls = new AndroidJavaClass("com.quatanex.logsdk.LogSDK");
		}
	}

	public void sendStepLog(int step)
	{

		try
		{
			if(Application.platform !=RuntimePlatform.Android)
				return;
			if(!NeedSendStep())
				return;

			if(mCls == null )
			{
				Debug.LogError("日志SDK初始化失败 : "+ step);
				return;
			}

			using (AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					Debug.Log ("DevieceLogManager start--V2");

					mCls.CallStatic("sendLog",activity,step,appId);

					Debug.Log ("DevieceLogManager Successed-V2");
				}
			}
		}
		catch
		{
			Debug.LogError("发送日志失败");
		}

	}

    public bool NeedSendStep()
    {
        string str = PlayerUtils.GetString("appLog", "");
        if (!string.IsNullOrEmpty(str))
        {
            // A non-numeric stored flag makes TryParse set curFlag to 0.
            int.TryParse(str, out curFlag);
        }
        int count = -1;
        str = PlayerUtils.GetString("appLog_" + curFlag , "");

        if (!string.IsNullOrEmpty(str))
        {
            int.TryParse(str, out count);
            // Example: flag 3 with appLog_3 = "1" gives count 1, so false. An unparsable value
            // gives 0, so true.
            return count <= 0;
        }

        return true;
    }

	// 1
	public void SendEnterGameStep()
	{
		sendStepLog(1);
	}

	// 2
	public void SendLoadingStart()
	{
		sendStepLog(2);
	}

	// 3
	public void SendLoadingFinish()
	{
		sendStepLog(3);
	}

	//13
	public void SendFinish()
	{
		sendStepLog(13);
	}

	// 14
	public void SendLoadingGameStep()
	{
		sendStepLog(14);
	}

	//15
	public void SendStartGameStep()
	{
		sendStepLog(15);
        // Uses curFlag as last read by NeedSendStep. Off Android, sendStepLog returns before that
        // read, so the key stays appLog_-1.
        PlayerUtils.Save("appLog_" + curFlag, "1");
	}



}
