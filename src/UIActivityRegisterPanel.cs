/*
 * Sign-up form that sends a nickname and phone number through the Aldenia SDK. Show opens the
 * panel, and ShowPage stores the caller's callback and fills the nickname from the SDK. Closing
 * reports false; only a successful SDK update reports true. Awake must have run once so the static
 * instance is set before Show.
 */
using UnityEngine;

public class UIActivityRegisterPanel : MonoBehaviour {
	private const string Name = "ActivityRegisterPanel";
	private static UIActivityRegisterPanel instance;
	public UILabel labNickname;
	public UILabel labPhone;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The sign-up form always opens at depth 2000.
	/// </summary>
	public static void Show(CallBack_Void_B callback)
	{
		UIManager.instance.ShowPanel(Name, 2000);
		instance.ShowPage(callback);
	}

	/// <summary>
	/// Replaced on each Show, so only the latest caller is told the result.
	/// </summary>
	CallBack_Void_B callback;
	private void ShowPage(CallBack_Void_B callback)
	{
		this.callback = callback;
		labNickname.text = AldeniaManager.instance.aldeniaSDK.getNickName();
	}
	
	public void OnClose()
	{
		UIManager.instance.HidePanel(Name, true);
		if (callback != null)
		{
			callback(false);
		}
	}

	public void OnConfirm()
	{
		// Each failed check shows a tip and returns, leaving the panel open and the callback
		// uncalled.
		if (!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络不佳，请检查网络！");
			return;
		}
		if (string.IsNullOrEmpty(labNickname.text))
		{
			UIManager.instance.showAlertTip("请输入昵称");
			return;
		}
		if (string.IsNullOrEmpty(labPhone.text))
		{
			UIManager.instance.showAlertTip("请输入手机号");
			return;
		}
		// The phone number must be exactly 11 characters and parse as a long.
		if (labPhone.text.Length != 11)
		{
			UIManager.instance.showAlertTip("手机号不合法");
			return;
		}
		long phoneNum = 0;
		bool isNum = long.TryParse(labPhone.text, out phoneNum);
		if (!isNum)
		{
			UIManager.instance.showAlertTip("手机号不合法");
			return;
		}
		
		// A failed update does nothing here, so the panel stays open for another try.
		AldeniaManager.instance.aldeniaSDK.UpdateNickName(labNickname.text, labPhone.text, delegate(bool result) 
		{
			if (result)
			{
				UIManager.instance.showAlertTip("修改成功！！");
				// On success the panel is hidden and the callback gets true here.
				ActivityManager.Instance.IsResiteredActivity = true;
				UIManager.instance.HidePanel(Name, true);
				if (callback != null)
				{
					callback(true);
				}
			}
		});
	}
}
