/*
 * Posts one step-log form to a fixed endpoint, then destroys its own game object. startSendLog
 * starts doSendStepLogMsg by name. That coroutine fills the form with the step, device identifier,
 * device model and a fixed app id, waits for the request and logs the error or the response.
 * getLoadPecent reports the request's progress, or 0 before a request exists or after an error.
 */
using UnityEngine;
using System.Collections;

public class NetLoader : MonoBehaviour {

	private WWW www;
	private string msgSendURL = "http://users.example:8100/game/addAppLog";
	private string petModelPath = "http://center.example/u3d";

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	public float getLoadPecent ()
	{
		if(www != null)
		{
			if(www.error != null )
				return 0f;
			else
				return www.progress;

		}
		return 0f;
	}



	public void startSendLog(int step)
	{
		StartCoroutine ("doSendStepLogMsg" ,step);
	}
		
	IEnumerator doSendStepLogMsg(int step)
	{
		WWWForm tmpForm = new WWWForm ();
		tmpForm.AddField ("type", step);
		tmpForm.AddField ("imei", SystemInfo.deviceUniqueIdentifier.ToString ());
		tmpForm.AddField ("name", SystemInfo.deviceModel.ToString ());
		tmpForm.AddField ("app_id", "225");

		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// On Android the package name is only read and logged. It is not added to the form.
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			string pkgName = activity.Call<string> ("getPackageName");
			Debug.Log ("pkgName : " + pkgName);
		}

		www = new WWW (msgSendURL,tmpForm);

		yield return www;
		if (www.error != null)
			Debug.Log (www.error);
		else
			Debug.Log (www.text);

		Debug.Log ("sendLogOver" + step);
		destroyThis ();
	}

	void OnDestroy()
	{
	}

	public void destroyThis()
	{
		GameObject.Destroy (gameObject);
	}
		


}
