/*
 * Redeem-code panel: it clears the input on enable, and on confirm it sends a non-empty code to
 * the SDK and closes itself.
 */
using UnityEngine;


public class InputCodeUI : MonoBehaviour {

	public UILabel inputText;


	void OnEnable () {
		inputText.text = "";
	}
	
	public void OnSure(){
		Debug.Log(inputText.text);
		// Empty input only shows a tip and leaves the panel open.
		if (inputText.text == null || inputText.text.Length <= 0) {
			UIManager.instance.showAlertTip("请输入兑换码！");
			return;
		}

		string cdKey = inputText.text;
		AldeniaManager.instance.aldeniaSDK.getCDKeyData(cdKey);
		OnClose();
	}
	
	public void OnClose(){
		UIManager.instance.HidePanel("InputCodeView",false);
	}
}
