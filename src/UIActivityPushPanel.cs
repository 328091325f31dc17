/*
 * Activity push panel that offers a purchase before a match. Show opens it through UIManager, and
 * the instance registered in Awake picks a push item from ActivityPushManager, resolves its price
 * into payConfig and displays a 3D model, a texture or an item sprite. The buy button runs
 * DealBuy, which either spends coin or diamond directly or starts an external payment whose
 * success callback enters DealBuy again. A completed grant, like the force button, ends in
 * OnStartGame, which stores game mode 4 and the activity type. Every exit goes through ClosePage,
 * which reports a feedback code before hiding.
 */
using UnityEngine;

public class UIActivityPushPanel : MonoBehaviour {
	private const string Name = "ActivityPushPanel";
	private static UIActivityPushPanel instance;
	private EnterActivityListFrom from;
	public UILabel pushLabel;
	public UILabel labPayButton;
	private ActivityPushPageFeedBack mFeedBack;
	private ActivityType mActType;
	public UILabel labPayAnnotate;
	bool isGuid = false;
	private ActivityPushItem pushItem;
	private bool isInGame = false;
	
	private bool isBossPage = false;
	private GameObject objModel;
	void Awake()
	{
		instance = this;
	}

	public static void Show(EnterActivityListFrom from, bool isGuid, ActivityPushPageFeedBack feedback, ActivityType actType, bool isBoss, bool isGaming = false, int depth = 0)
	{
        Debug.Log("showPushUI");
		// Unlike the list panel, both zero and negative depths are replaced, here with 500 above
		// the current top panel.
		if (depth <= 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 500;
		}
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(from, isGuid, feedback, actType, isBoss, isGaming);
	}

	private void ShowPage(EnterActivityListFrom from, bool isGuid, ActivityPushPageFeedBack feedback, ActivityType actType, bool isBoss, bool isGaming)
	{
		this.from = from;
		this.isGuid = isGuid;
		mFeedBack = feedback;
		// isInGame only selects the force button's label.
		isInGame = isGaming;
		mActType = actType;
		if (isInGame)
		{
			labForceButton.text = "继续游戏";
		}
		else
		{
			labForceButton.text = "强行挑战";
		}
		// The push item is picked again on each show. RefreshPage, ShowModel, ShowSprite and
		// DealBuy all read it.
		pushItem = ActivityPushManager.Instance.CalcPerfectPushItem(actType, isBoss);

		RefreshPage();
	}
	
	/// <summary>
	/// payConfig is set by RefreshPage and read by DealBuy, so a buy depends on the page having
	/// been refreshed.
	/// </summary>
	PayConfigItem payConfig;
	private void RefreshPage()
	{
		// A positive payConfigId uses the configured price. Otherwise a new PayConfigItem is
		// built, and the only value set here is priceInMoney, taken from the first content entry
		// of the charge item found by giftTag.
		if (pushItem.payConfigId > 0)
		{
			payConfig = PayConfigManager.getPayConfig(pushItem.payConfigId);
		}
		else
		{
			payConfig = new PayConfigItem();
			ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(pushItem.giftTag);
			if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0)
			{
				int chargeId = chargeItem.content[0].chargeId;
				chargeConfig config = PaymentManager.instance.getChargeItem(chargeId);
				if (config != null)
				{
					payConfig.priceInMoney = config.money;
				}
			}
		}
		labPayButton.text = DataController.instance.GetAnnotateText(payConfig, false) + " 购买";
		// All three visuals are hidden first, so only the one chosen below is shown.
		modelContainer.gameObject.SetActive(false);
		spLogo.gameObject.SetActive(false);
		texture.gameObject.SetActive(false);
		if (pushItem.show3DModel == 1)
		{
			ShowModel();
		}
		else if (!string.IsNullOrEmpty(pushItem.texureName))
		{
			ShowTexture();
		}
		else
		{
			ShowSprite();
		}
		pushLabel.text = pushItem.showMessage;
	}
	
	public UILabel labForceButton;
	
	private void ShowModel()
	{
		// The previous model is destroyed before a new one is loaded, so repeated shows do not
		// pile up models.
		Destroy(objModel);
		modelContainer.gameObject.SetActive(true);
		Item item = ItemManager.instance.GetItem(pushItem.itemId);
		
		PosInfo pos = null;
		switch (item.tag)
		{
		case "role":
			RoleAttr attr = RoleManager.instance.getRoleAttr(item.itemId);
			RoleModelItem roleModel = RoleModelManager.Instance.loadRoleModel(item.itemId, -1, false);
			if (roleModel.isPrefab)
			{
				pos = roleModelPos;
				objModel = roleModel.prefab;
				// The animation argument is itemId minus 99; for example, item 102 gives 3.
				objModel.SendMessage("playSelectRoleAni", item.itemId - 100 + 1, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				pos = defaultRolePos;
				objModel = roleModel.defaultObj.gameObject;
			}
			break;
		case "rider":
			RiderModelItem riderModel = RiderModelManager.Instance.loadRiderModel(item.itemId);
			if (riderModel.isPrefab)
			{
				pos = riderModelPos;
				objModel = riderModel.prefab;
				objModel.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
				objModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
				objModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				pos = defaultRiderPos;
				objModel = riderModel.defaultObj.gameObject;
			}
			break;
		case "pet":
			PetModelItem petModel = PetModelManager.SharedPetModelManager().loadPetModel2(item.itemId, false);
			if (petModel.isPrefab)
			{
				pos = petModelPos;
				objModel = petModel.prefab;
				objModel.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
				objModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
				objModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				pos = defaultPetPos;
				objModel = petModel.defaultObj.gameObject;
				RenderQueueSetter comRenderQ = objModel.transform.GetComponentInChildren<RenderQueueSetter>();
				if (comRenderQ != null)
				{
					comRenderQ.renderQueue = 3020;
				}
			}
			break;
		}
		
		// The chosen model is moved onto the UI1 layer, parented under modelContainer and placed
		// with the PosInfo picked alongside it. size is applied as a uniform scale.
		if (objModel != null)
		{
			NGUITools.SetLayer(objModel, LayerMask.NameToLayer("UI1"));
			objModel.transform.parent = modelContainer;
			objModel.transform.localPosition = pos.pos;
			objModel.transform.localEulerAngles = pos.rotate;
			objModel.transform.localScale = pos.size * Vector3.one;
		}
		
		
	}
	
	public UITexture texture;
	public UISprite spLogo;
	public Transform modelContainer;
	public PosInfo roleModelPos;
	public PosInfo defaultRolePos;
	public PosInfo riderModelPos;
	public PosInfo defaultRiderPos;
	public PosInfo petModelPos;
	public PosInfo defaultPetPos;
	
	private void ShowTexture()
	{
		texture.gameObject.SetActive(true);
		texture.mainTexture = Resources.Load(pushItem.texureName, typeof(Texture2D)) as Texture2D;
		texture.MakePixelPerfect();
		// A fixed 1.5 scale is applied after pixel-perfect sizing.
		texture.gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
	}
	
	private void ShowSprite()
	{
		spLogo.gameObject.SetActive(true);
		spLogo.spriteName = ItemManager.instance.GetItem(pushItem.itemId).spriteName;
		spLogo.MakePixelPerfect();
	}
	
	private void DealBuy(bool force)
	{
		ItemID costType = ItemID.none;
		int moneyCount = 0;
		// A coin price takes precedence over a diamond price. For example, priceInCoin 0 and
		// priceInDiamond 20 give Diamond and 20. If neither price is set, costType stays none and
		// the buy goes through an external payment.
		if (payConfig.priceInCoin > 0)
		{
			costType = ItemID.Coin;
			moneyCount = payConfig.priceInCoin;
		}
		else if (payConfig.priceInDiamond > 0)
		{
			costType = ItemID.Diamond;
			moneyCount = payConfig.priceInDiamond;
		}
		else
		{
			costType = ItemID.none;
		}
		bool canBuy = false;
		if (costType == ItemID.none)
		{
			// force is true only when OnPayResult calls back after a successful external payment,
			// so the items are granted without starting another payment.
			if (force)
			{
				canBuy = true;
			}
			else
			{
				// Without a giftTag the purchase is made by item id, through NewPaySystemUI when
				// the new UI system is on; with a giftTag it is made by tag. Each of these reports
				// to OnPayResult.
				if (string.IsNullOrEmpty(pushItem.giftTag))
				{
					if (DataController.instance.IsUseNewUISystem())
					{
						NewPaySystemUI.Show((ItemID)pushItem.itemId, pushItem.count, new CallBack_Void_BII(OnPayResult));
						return;
					}
					PaymentManager.instance.StartBuyItem(-1, pushItem.itemId, pushItem.count, new CallBack_Void_BII(OnPayResult));
				}
				else
				{
					PaymentManager.instance.StartPayByTag(-1, pushItem.giftTag, pushItem.count, new CallBack_Void_BII(OnPayResult));
				}
			}
		}
		else
		{
			// When UseItem succeeds the grant follows. Otherwise the currency is bought for
			// priceInLess, and OnBuyCurrencyResult calls DealBuy(false), which tries to spend it
			// again.
			if (ItemManager.instance.UseItem(costType, moneyCount))
			{
				canBuy = true;
			}
			else
			{
				if (DataController.instance.IsUseNewUISystem())
				{
					NewPaySystemUI.Show(costType, payConfig.priceInLess, new CallBack_Void_BII(OnBuyCurrencyResult));
					return;
				}
				PaymentManager.instance.StartBuyItem(-1, (int)costType, payConfig.priceInLess, new CallBack_Void_BII(OnBuyCurrencyResult));
			}
		}

		if (canBuy)
		{
			if (!string.IsNullOrEmpty(pushItem.content))
			{
				// content holds comma-separated itemId_count pairs; "5_2,7_1" grants 2 of item 5
				// and 1 of item 7. A pair without '_' or with non-numeric parts throws.
				string[] contents = pushItem.content.Split(',');
				int len = contents.Length;
				string cont = "";
				string mess = "";
				int itemId = 0;
				int count = 0;
				Item item;
				for (int i = 0; i < len; i++)
				{
					cont = contents[i];
					string[] infos = cont.Split('_');
					itemId = int.Parse(infos[0]);
					count = int.Parse(infos[1]);
					// The clone only supplies the name and count for the tip message. AddItem
					// performs the grant.
					item = ItemManager.instance.CloneItem(itemId, count);
					ItemManager.instance.AddItem(itemId, count);
					mess += item.name + " x " + item.Count + "\n";
				}
				if (!string.IsNullOrEmpty(mess))
				{
					UIManager.instance.showAlertTip("获得 " + mess);
				}
			}
			else
			{
				UIManager.instance.showAlertTip("购买成功");
			}
			DealBuySuccess();
		}
	}
	
	private void OnPayResult(bool result, int param1, int param2)
	{
		if (result)
		{
			DealBuy(true);
		}
	}
	
	private void OnBuyCurrencyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			DealBuy(false);
		}
	}
	
	private void DealBuySuccess()
	{
		// A non-empty key is saved as 1 once the buy succeeds.
		if (!string.IsNullOrEmpty(pushItem.key))
		{
			PlayerUtils.Save(pushItem.key, 1);
		}
		OnStartGame(ActivityPushPageFeedBackCode.购买计费成功);
	}
	
	public void onConfirmBuy()
	{
		// The pay intent is logged before any spending or payment starts.
		LogSender.SaveIntentPayInfo(PayReason.活动推送, pushItem.itemId, (int)from, isBossPage ? 1 : 0, PayPos.活动推送界面, "");
		DealBuy(false);
	}
	
	public void ForceStarGame()
	{
		OnStartGame(ActivityPushPageFeedBackCode.强制游戏);
	}
	
	private void OnStartGame(ActivityPushPageFeedBackCode code)
	{
		// Both a purchase and a forced start set game mode 4 and this page's activity type before closing.
		GameDataManager.setVal(G_DataType.GAME_MODE, 4);
		GameDataManager.setVal(G_DataType.BIG_ROWING_ACTIVITY_TYPE, (int)mActType);
		ClosePage(code);
	}
	
	public void OnClose()
	{
		ClosePage(ActivityPushPageFeedBackCode.关闭);
	}
	
	private void ClosePage(ActivityPushPageFeedBackCode code)
	{
		// The feedback callback runs before the panel is hidden.
		if (mFeedBack != null)
		{
			mFeedBack(code);
		}
		UIManager.instance.HidePanel(Name, false);
	}
}
