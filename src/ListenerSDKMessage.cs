/*
 * Receives login result callbacks, stores the result in isLoginSuccess and passes it on to
 * SelectModelUI when that screen exists. The most recent Awake sets the static instance.
 */
using System;
using UnityEngine;

public class ListenerSDKMessage : MonoBehaviour
{
	public static ListenerSDKMessage instance;
	public bool isLoginSuccess;

    void Awake()
    {
		instance = this;
    }

    public void LoginQHSuccess()
    {
		isLoginSuccess = true;
		Debug.Log ("LoginQHSuccess __" + SelectModelUI.instance);
		// Exceptions thrown by the screen are caught, so the stored flag keeps its new value
		// either way.
		try{
			if (SelectModelUI.instance != null) {
				SelectModelUI.instance.LoginSuccess(true);
			}
		}catch(Exception){

		}
    }

    public void LoginQHFail()
    {
		isLoginSuccess = false;
		Debug.Log ("LoginQHFail __" + SelectModelUI.instance);
		try{
			if (SelectModelUI.instance != null) {
				SelectModelUI.instance.LoginSuccess(false);
			}
		}catch(Exception){
		Debug.Log ("LoginQHFail Error __" + SelectModelUI.instance);
		}
    }
}
