/*
 * Shows a purchase prompt for a locked role and reports the player's choice through a callback.
 * Show opens the panel through UIManager, then fills it from the role's item name and the role's
 * unlock pay config. OnClose reports false and only hides the panel. OnButtonClick reports true,
 * starts the unlock payment, then hides the panel.
 */
using UnityEngine;
public class LockRoleViewUI : MonoBehaviour{
	public const string Name="LockRoleAlertView";
	private int roleId =-1;
	private static LockRoleViewUI instance;
	public UILabel labName;
	public GameObject rlFinger;
	public UILabel labPayAnnotate;
	public UILabel labBtn;
	private CallBack_Void_B callback;
	/// <summary>
	/// Calls ShowPage on the static instance, which only Awake assigns, so the panel must have
	/// woken by then.
	/// </summary>
	public static void Show(int roleId, CallBack_Void_B callback,int depth=0){
		UIManager.instance.ShowPanel(Name,depth);
		instance.ShowPage(roleId,callback);
	}
	private void ShowPage(int roleId, CallBack_Void_B callback){
		this.roleId = roleId;
		this.callback = callback;
		rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
		labName.text = "[40a89d]"+ItemManager.instance.GetItem(roleId).name+"[-] 尚未购买\n希望得到他的帮助吗？";
		// The pay annotation label is optional on this prefab and is always hidden when it exists.
		if(labPayAnnotate != null){
			labPayAnnotate.gameObject.SetActive(false);
		}
		RoleAttr role = RoleManager.instance.getRoleAttr(roleId);
		PayConfigItem payConfig = PayConfigManager.getPayConfig(role.unlockPayConfigId);
		var annotate = DataController.instance.GetAnnotateText(payConfig, false);
		if(labBtn !=null){
			labBtn.text = annotate+" 购买";
		}
	}
	void Awake(){
		instance = this;
	}
	//返回
	public void OnClose(){
		// The callback may be null, and it runs before the panel is hidden.
		if(callback!=null){
			callback(false);
		}
		UIManager.instance.HidePanel(Name);
	}
	public void OnButtonClick(){
		if(callback!=null){
			callback(true);
		}
		RoleAttr role = RoleManager.instance.getRoleAttr(roleId);
		PayConfigItem payConfig = PayConfigManager.getPayConfig(role.unlockPayConfigId);
		// The role id is also used as the item id, and the unlock is paid at the role's minimum
		// level.
		RoleUpgradeManager.dealPay(payConfig,(ItemID)roleId,role.minLevel,DealRoleReason.Unlock,PayPos.RoleUnlockButton);
		UIManager.instance.HidePanel(Name);
	}
} 
