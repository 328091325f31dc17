using UnityEngine;
using LitJson;

/// <summary>
/// The panel component. Static Show reaches it through instance, which Awake sets, so the panel
/// object must have woken by the time UIManager.ShowPanel returns. Every refresh method reads mItem
/// and roleAttr, which ShowPage loads.
/// </summary>
public class UpgradeUI : MonoBehaviour {
	private const string Name = "UpgradePanel";
	/// <summary>
	/// This is assigned in Awake, so the most recently awakened panel is the one that static Show
	/// drives.
	/// </summary>
	private static UpgradeUI instance;
	public int roleId;
	
	/// <summary>
	/// OnClose reads this to choose the screen to return to. Skin reopens SkinUI, and any other
	/// reason returns to MainUI.
	/// </summary>
	private EnterUpgradeUIReason reason;

	private Item mItem;
	private RoleAttr roleAttr;
	private GameObject roleModel;
	public Transform tranModelContainer;
	/// <summary>
	/// RefreshModel uses this pose when the loaded model is a prefab. It uses roleDefaultPosInScene
	/// for the default object instead.
	/// </summary>
	public PosInfo roleModelPosInScene;	
	public PosInfo roleDefaultPosInScene;
	public GameObject rlEffect;

	public UpgradeUIPropertyInfo mPropertyInfo;
	public UpgradeUITopInfo mTop;

	/// <summary>
	/// RefreshPayInfo applies these four positions. The validate pair is used when IsUseValidateUI
	/// is true, and the get pair otherwise.
	/// </summary>
	public Vector2 posValidatePrice;
	public Vector2 posValidateBtInfo;
	public Vector2 posGetPrice;
	public Vector2 posGetBtInfo;

	/// <summary>
	/// A negative itemId falls back to the current role id. Ids below 100 are shifted up by 100, so
	/// 3 becomes 103 while 105 stays 105. RefreshModel later subtracts the 100 back out. The panel
	/// is placed 500 above the current top panel's z.
	/// </summary>
	public static void Show(int itemId, EnterUpgradeUIReason reason = EnterUpgradeUIReason.Normal)
	{
		Debug.Log("Upgrade UI Show");
		if(itemId<0)
		{
			itemId=GameDataManager.getCurrentRoleId();
		}

		if(itemId<100) itemId+=100;

		int z = UIManager.instance.GetTopPanelZ() + 500;
		UIManager.instance.ShowPanel(Name, z);
		instance.ShowPage(itemId,reason);
	}

	/// <summary>
	/// mItem and roleAttr must be loaded before the three Refresh calls, because each of them reads
	/// both.
	/// </summary>
	void ShowPage(int roleId, EnterUpgradeUIReason reason)
	{
		DebugLog.SendPageLog (PageIDs.RoleUpgrade);
		this.roleId = roleId;	
		this.reason = reason;
		mItem = ItemManager.instance.GetItem(roleId);
		roleAttr = RoleManager.instance.getRoleAttr(roleId);
		
		mPropertyInfo.labDesc.text = mItem.description;
		mPropertyInfo.labName.text = mItem.name;
		
		RefreshPage();
		RefreshCurrency();
		RefreshModel();
	}
	
	void RefreshModel()
	{
		// This removes the model built by a previous ShowPage, so models do not pile up in
		// tranModelContainer.
		UnityEngine.Object.Destroy(roleModel);
		PosInfo posInfo = null;
		// The model loader takes the id without the 100 offset, so item 103 loads model 3.
		RoleModelItem modelItem = RoleModelManager.Instance.loadRoleModel(mItem.itemId-100, -1, false);
		if(modelItem.isPrefab)
		{
			roleModel = modelItem.prefab;
			posInfo = roleModelPosInScene;
		}else
		{
			roleModel = modelItem.defaultObj.gameObject;
			modelItem.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
			posInfo = roleDefaultPosInScene;
		}
		// NGUITools.SetLayer applies the layer to the model and all of its children.
		NGUITools.SetLayer(roleModel, LayerMask.NameToLayer("UI1"));
		roleModel.transform.parent=tranModelContainer;
		roleModel.transform.localScale=Vector3.one*posInfo.size;
		roleModel.transform.localPosition=posInfo.pos;
		roleModel.transform.localEulerAngles=posInfo.rotate;
		
		// The animation argument is itemId-100+1, so item 103 sends 4. With DontRequireReceiver, a
		// model that has no matching handler raises no error.
		roleModel.SendMessage("playSelectRoleAni", mItem.itemId-100+1,UnityEngine.SendMessageOptions.DontRequireReceiver);
		roleModel.SendMessage("hideWaterParticle", UnityEngine.SendMessageOptions.DontRequireReceiver);
		roleModel.SendMessage("PlaySelectAnima", UnityEngine.SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// These subscriptions are paired with the removals in OnDestroy, so the dispatcher stops
	/// calling this component once it is destroyed.
	/// </summary>
	void Awake() {
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
		instance = this;
	}

	/// <summary>
	/// CheckBack does nothing while the panel is hidden. Any pending close is cancelled first, so
	/// repeated upgrade events restart the 1.5 second timer instead of stacking closes. A close is
	/// only scheduled once the role has reached maxLevel.
	/// </summary>
	void CheckBack() {
		if(gameObject.activeSelf) {
			CancelInvoke("OnClose");
			if(mItem.Level >= roleAttr.maxLevel) {
				Invoke("OnClose",1.5f);
			}
		}
	}

	void OnDestroy() {
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
	}

	/// <summary>
	/// All three steps compare mItem.Level with roleAttr.maxLevel. The "after" widgets are shown
	/// only below max.
	/// </summary>
	void RefreshPage() {
		UpdateHearts(roleAttr.maxLevel);
		RefreshPayInfo(roleAttr.maxLevel);
		UpdateUserAttr(mItem.Level>=roleAttr.maxLevel);
	}

	/// <summary>
	/// The "before" row always shows the current level's stars and grade sprite. The "after" row
	/// and the button block are filled only when max is false, using the level+1 attributes.
	/// </summary>
	void UpdateUserAttr(bool max) {
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
		int level = mItem.Level;
		RoleLevelAttr cur_roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleId, mItem.Level);
		AdditionItem add = AdditionManager.instance.GetAddition(cur_roleLevelAttr.additionId);
		ShowStars(mPropertyInfo.rlBefore.spStars, mItem.Level);
		
		mPropertyInfo.rlBefore.spGrade.spriteName = cur_roleLevelAttr.gradeSpriteName;

		if(!max) {
			mPropertyInfo.rlButtonContent.SetActive(true);
			RoleLevelAttr next_roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleId, mItem.Level+1);
			mPropertyInfo.rlAfter.spGrade.spriteName = next_roleLevelAttr.gradeSpriteName;
			AdditionItem nextAdd = AdditionManager.instance.GetAddition(next_roleLevelAttr.additionId);
			ShowStars(mPropertyInfo.rlAfter.spStars, mItem.Level+1);
		}
		else {
            mPropertyInfo.rlButtonContent.SetActive(false);
		}
	}

	void ShowStars(System.Collections.Generic.List<UISprite> stars, int num) {
		// The count is clamped to the number of star sprites. With 5 sprites and num 3, the first
		// 3 are shown and the other 2 are hidden.
		int count = Mathf.Min(stars.Count, num);
		//star light

		for(int i = 0; i < count; i++) {
			UISprite tmp = stars[i];
			tmp.gameObject.SetActive(true);
			// This centres the visible stars 45 units apart. For count 3, i = 0, 1, 2 gives x =
			// 45, 0, -45. For count 1 the star sits at 0.
			tmp.transform.localPosition = new Vector3(((count-1)/2f-i)*45, 0, 0);
		}

		//star dark
		int starCount = stars.Count;
		for(int i = count; i < starCount; i++) {
			UISprite tmp = stars[i];
			tmp.gameObject.SetActive(false);
		}

	}

	//max为最大等级
	void UpdateHearts(int max) {
		int level = mItem.Level;
		int bloodCount = mPropertyInfo.rlBefore.spBloods.Count;
		for(int i=0; i<bloodCount; i++) {
			if(level>i) {
				mPropertyInfo.rlBefore.spBloods[i].spriteName = "blood_light";
			}
			else {
				mPropertyInfo.rlBefore.spBloods[i].spriteName = "blood_dark";
			}
		}
		bloodCount = mPropertyInfo.rlAfter.spBloods.Count;
		if(mItem.Level<max) {
			mPropertyInfo.rlAfter.rlContent.SetActive(true);
			mPropertyInfo.stampPic.SetActive(false);
			for(int i=0; i<bloodCount; i++) {
				if(level+1>i) {
					mPropertyInfo.rlAfter.spBloods[i].spriteName = "blood_light";
				}
				else {
					mPropertyInfo.rlAfter.spBloods[i].spriteName = "blood_dark";
				}
			}
		}
		else {
			mPropertyInfo.rlAfter.rlContent.SetActive(false);
			mPropertyInfo.stampPic.SetActive(true);
		}
	}

	/// <summary>
	/// Cancelling here keeps a close scheduled by CheckBack from firing again after a manual close.
	/// </summary>
	void OnClose() {
		CancelInvoke("OnClose");
		UIManager.instance.HidePanel(Name,false);
		Destroy(roleModel);
		if(reason==EnterUpgradeUIReason.Skin)
		{
			SkinUI.Show(-1,false);
		}else
		{
			MainUI.Show(false);
		}
	}

	/// <summary>
	/// This prices the step to Level+1 and hands payment to RoleUpgradeManager. The page is then
	/// redrawn by OnRoleUpgradeEvent when ItemUpgradeEvent arrives, not here.
	/// </summary>
	void OnUpgrade() {
		DebugLog.SendButtonLog (ButtonID.UpgradeRole,"");
		RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(mItem.itemId, mItem.Level+1);
		PayConfigItem mPayItem = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
		RoleUpgradeManager.dealPay(mPayItem, (ItemID)mItem.itemId, mItem.Level+1,DealRoleReason.Upgrade, PayPos.RoleUpgrade, false);
	}

	/// <summary>
	/// Nothing happens at or above maxLevel. Otherwise the quick-upgrade pay config is charged with
	/// maxLevel as the target level.
	/// </summary>
	void OnMaxUpgrade() {
		DebugLog.SendButtonLog (ButtonID.MaxUpgradeRole,"");
		int maxLevel = RoleManager.instance.getRoleAttr(mItem.itemId).maxLevel;
		if(mItem.Level<maxLevel) {
			RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mItem.itemId);
			PayConfigItem mPayItem = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
			RoleUpgradeManager.dealPay(mPayItem, (ItemID)mItem.itemId, maxLevel,DealRoleReason.QuickUpgrade, PayPos.RoleUpgrade, false);
		}
	}

	public void ShowShop()
	{
		StoreUI.Show(null);
	}

	void RefreshCurrency() {
		mTop.labCoin.text = ItemManager.instance.GetItem(ItemID.YouMoney).Count.ToString();
		mTop.labDiamond.text = ItemManager.instance.GetItem(ItemID.LiZhi).Count.ToString();
	}

	/// <summary>
	/// Only events for a "role" item whose id matches the shown roleId are handled. The page is
	/// refreshed first. The level read afterwards picks the normal or max upgrade sound. The sound
	/// id uses the same -100 offset as the model.
	/// </summary>
	public void OnRoleUpgradeEvent(object sender, GameEvent evt) {
		ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
		Item tmpItem = ItemManager.instance.GetItem(itemUpgradeEvent.itemId);

		if(tmpItem.tag == "role" && tmpItem.itemId==roleId) {
			RefreshPage();
			if(tmpItem.Level < RoleManager.instance.getRoleAttr(tmpItem.itemId).maxLevel) {
				MusicManager.instance.PlayUpgradeRole(tmpItem.itemId-100);
			}
			else {
				MusicManager.instance.PlayUpgradeRoleMax(tmpItem.itemId-100);
			}
			// The effect is placed at the model's local x and y with z forced to -500, so it
			// depends on roleModel having been built by RefreshModel.
			if(rlEffect!=null && gameObject.activeSelf) {
                GameObject effect = Instantiate(rlEffect) as GameObject;
				NGUITools.SetLayer(effect, LayerMask.NameToLayer("UI1"));
				effect.transform.parent = tranModelContainer;
				effect.transform.localScale = Vector3.one;
				Vector3 pos = roleModel.transform.localPosition;
				pos.z = -500;
				effect.transform.localPosition = pos;
			}
			// CheckBack runs last, so reaching max level schedules the automatic close.
			CheckBack();
		}
	}

	/// <summary>
	/// Only changes to YouMoney or LiZhi redraw the top currency labels. Other items are ignored.
	/// </summary>
	public void OnItemCountEvent(object sender, GameEvent evt) {
		ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evt;
		if(itemCountChangeEvent.itemId == ItemID.YouMoney || itemCountChangeEvent.itemId == ItemID.LiZhi) {
			RefreshCurrency();
		}
	}

	/// <summary>
	/// The annotate label is hidden first. RefreshPayInfoAsRole may show it again through
	/// TryShowPaymentNote when the price is in real money. labNum holds the levels remaining: with
	/// maxLevel 5 and Level 2 it reads 3.
	/// </summary>
	void RefreshPayInfo(int maxLevel) {
		if(null != mPropertyInfo.mPayInfo.labPayAnnotate)mPropertyInfo.mPayInfo.labPayAnnotate.gameObject.SetActive(false);

		if(mItem.Level < maxLevel) {
			mPropertyInfo.mPayInfo.rlNums.SetActive(!DataController.instance.IsPure);
				mPropertyInfo.mPayInfo.labNum.text = (maxLevel - mItem.Level).ToString();

			RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(mItem.itemId, mItem.Level+1);
			PayConfigItem mPayItem = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
			if(mPayItem!=null) {
				RefreshPayInfoAsRole(mPayItem);
				bool max = mItem.Level==LTUIInterface.instance.GetRoleMaxLevel();
			}
			else {
				Debug.Log("获取等级价格配置出错");
			}

			// When no charge config is found, the quick-upgrade labels keep whatever state they
			// had from an earlier refresh.
			chargeConfig mCharge = PaymentManager.instance.getChargeConfig(ChargeType.PAY_ROLE_UPGRADE,mItem.itemId,1);
			if(mCharge!=null) {
				mPropertyInfo.labQuickUpgradeDesc.text = "人物一键满级(优惠)" ;
				mPropertyInfo.labQuickUpgradeDesc.gameObject.SetActive(true); 
				if(null != mPropertyInfo.labQuickUpgradeBtn)
				{
					string price = mCharge.money + "元 ";
					// The two layouts differ in the button text and in where the price label sits.
					// In the validate layout the price label moves under the button's parent at
					// posValidatePrice. Otherwise it moves under the "after" row content at
					// posGetPrice, with a suffix added after the price.
					if(DataController.instance.IsUseValidateUI())
					{
						mPropertyInfo.labPayAnnotateQuick.text = price;
						mPropertyInfo.labQuickUpgradeBtn.text =  "购买";
						mPropertyInfo.labQuickUpgradeBtn.transform.localPosition = posValidateBtInfo;
						mPropertyInfo.labPayAnnotateQuick.transform.parent = mPropertyInfo.labQuickUpgradeBtn.transform.parent;
						mPropertyInfo.labPayAnnotateQuick.transform.localPosition = posValidatePrice;
					}else
					{
						mPropertyInfo.labPayAnnotateQuick.text =  price + "一键满级";
						mPropertyInfo.labQuickUpgradeBtn.text =  "获取";
						mPropertyInfo.labQuickUpgradeBtn.transform.localPosition = posGetBtInfo;
						mPropertyInfo.labPayAnnotateQuick.transform.parent = mPropertyInfo.rlAfter.rlContent.transform;
						mPropertyInfo.labPayAnnotateQuick.transform.localPosition = posGetPrice;
					}
				}
			}
		}
		else {
			mPropertyInfo.mPayInfo.rlNums.SetActive(false);
		}
	}

	/// <summary>
	/// The first positive price wins, in the order coin, diamond, then money. With coin 0 and
	/// diamond 20, the currency is LiZhi and the price is 20. When all three are zero, free is set
	/// and itemId stays None.
	/// </summary>
	void RefreshPayInfoAsRole(PayConfigItem mPayItem) {
		bool free=false;
		ItemID itemId=ItemID.None;
		float price=0f;
		if(mPayItem.priceInCoin > 0) {
			itemId=ItemID.YouMoney;
			price=mPayItem.priceInCoin;
		}
		else if(mPayItem.priceInDiamond > 0) {
			itemId=ItemID.LiZhi;
			price=mPayItem.priceInDiamond;
		}
		else if(mPayItem.priceInMoney>0) {
			itemId=ItemID.PaymentMoney;
			price=mPayItem.priceInMoney;
			DataController.instance.TryShowPaymentNote(mPropertyInfo.mPayInfo.labPayAnnotate, mPayItem.priceInMoney, -1, AnnotateType.Money);
		}
		else {
			free=true;
		}
		if(AldeniaManager.instance.aldeniaSDK.IsCU())
		{
			mPropertyInfo.mPayInfo.labNote.text = "升级";
		}else
		{
			mPropertyInfo.mPayInfo.labNote.text = "升级";
		}

			// With a fragment price and nothing else to pay, the fragment icon and count fill the
			// main price slot. When a currency price is also set, rlPay2 shows the fragment as a
			// second price beside it.
			if(mPayItem.buyInFragmentId > 0) {
				if(free) {
					mPropertyInfo.mPayInfo.rlPay2.SetActive(false);
					mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
					mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
					mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
					mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
					mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
					mPropertyInfo.mPayInfo.labPrice.text = mPayItem.priceInFragment.ToString();
				}
				else {
					mPropertyInfo.mPayInfo.rlPay2.SetActive(true);
					mPropertyInfo.mPayInfo.labPay2Price.text = mPayItem.priceInFragment.ToString();
					mPropertyInfo.mPayInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;

					if(itemId==ItemID.PaymentMoney) {
						mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
						if(AldeniaManager.instance.aldeniaSDK.IsCU())
						{
							mPropertyInfo.mPayInfo.labMoney.text = "升 级";
						}else
						{
							mPropertyInfo.mPayInfo.labMoney.text = "升  级";
						}
						mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
						mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
					}
					else {
						mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
						mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
						mPropertyInfo.mPayInfo.labPrice.text = "x" + price;
					}
				}
			}
			else {
				// Without fragments, the second price row is hidden. Free and real-money prices
				// show only the labMoney text, with the icon and price hidden. Coin or diamond
				// prices show that item's sprite and "x" plus the price, for example x20.
				mPropertyInfo.mPayInfo.rlPay2.SetActive(false);

				
				if(free) {
					mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
					mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
					if(AldeniaManager.instance.aldeniaSDK.IsCU())
					{
						mPropertyInfo.mPayInfo.labMoney.text = "升 级";
					}else
					{
						mPropertyInfo.mPayInfo.labMoney.text = "升  级";
					}
					mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
					mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
				}
				else {
					if(itemId==ItemID.PaymentMoney) {
						mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(false);
					if(AldeniaManager.instance.aldeniaSDK.IsCU())
					{
						mPropertyInfo.mPayInfo.labMoney.text = "升 级";
					}else
					{
						mPropertyInfo.mPayInfo.labMoney.text = "升  级";
					}
						mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(false);
						mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(false);
					}
					else {
						mPropertyInfo.mPayInfo.labMoney.gameObject.SetActive(false);
						mPropertyInfo.mPayInfo.labNote.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.labPrice.gameObject.SetActive(true);
						mPropertyInfo.mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
						mPropertyInfo.mPayInfo.labPrice.text  = "x" + price;
					}
				}
			}
	}
}

/// <summary>
/// These serializable classes group the widget references set in the inspector, so the panel
/// reaches them through nested fields.
/// </summary>
[System.Serializable]
public class UpgradeUIPropertyInfo {
	public UpgradeUILevelInfo rlBefore;
	public UpgradeUILevelInfo rlAfter;
	public UpgradeUIPayButtonInfo mPayInfo;
	public GameObject rlButtonContent;
	public GameObject stampPic;
	public UILabel labName;
	public UILabel labDesc;
	public UILabel labQuickUpgradeDesc;
	public UILabel labPayAnnotateQuick;
	public UILabel labQuickUpgradeBtn;
}

[System.Serializable]
public class UpgradeUITopInfo {
	public UILabel labCoin;
	public UILabel labDiamond;
}

[System.Serializable]
public class UpgradeUILevelInfo {
	public GameObject rlContent;
	/// <summary>
	/// Sprite index i is lit when the level exceeds i, as UpdateHearts does.
	/// </summary>
	public System.Collections.Generic.List<UISprite> spBloods;
	public UISprite spGrade;
	public System.Collections.Generic.List<UISprite> spStars;
}

[System.Serializable]
public class UpgradeUIPayButtonInfo {
	public GameObject rlContent;
	public GameObject rlPay1;
	public UILabel labPrice;
	public UISprite spCurrencyLogo;
	public UILabel labNote;
	public UILabel labMoney;
	public GameObject rlNums;
	public UILabel labNum;
	public GameObject rlPay2;
	public UILabel labPay2Price;
	public UISprite spPay2Logo;
	/// <summary>
	/// RefreshPayInfo checks this for null before hiding it, so it may be left unassigned.
	/// </summary>
	public UILabel labPayAnnotate;
}
