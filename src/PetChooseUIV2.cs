/*
 * Runs a pet selection screen on top of BasicSelectItemUI, where a list index becomes a pet item
 * id by adding VIPBoadID.VIP_BOAD_PET_LISHANSHAO, and an index at or past GetItemCount is drawn as
 * a gift package entry. ShowPage picks the starting pet, sometimes at random. OnShowItem rebuilds
 * the pay buttons, labels and 3D model for the chosen index. Purchases go through
 * PetUpgradeManager, and the resulting item changes come back through OnItemUpgrade and
 * OnItemCountChanged, which redraw the view. Equip-change and model-download events are subscribed
 * in Awake and removed in OnDestroy. A gift dialog is shown after a delay through
 * Invoke("ShowDialog"), and lockButton blocks the upgrade and open-egg clicks while that call is
 * pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector references for the pet-only widgets that OnShowItem switches on and off;
/// btnPositionAtOne and btnPositionAtTwo are the local button positions for the one-button and
/// two-button layouts.
/// </summary>
[System.Serializable]
public class PetChooseV2UIInfo
{
    public UIButton btnQuickUpgrade;
	public UILabel labPayAnnotateQuick;
	public UILabel labQuickUpgradeDesc;
	public GameObject rlMax;
	public GameObject rlOpenEgg;
	public GameObject rlGift;
	public GameObject rlFinger;
	public GameObject rlFingerMax;
	public Vector3 btnPositionAtTwo;
	public Vector3 btnPositionAtOne;
	public GameObject rlEquip;
	public UILabel labStatue;
	public UISprite spStatue;
	public UILabel labDesc;
}
public class PetChooseUIV2 :BasicSelectItemUI
{
	public const string Name = "PetChooseUIV2";
	/// <summary>
	/// Set in Awake; Show calls ShowPanel before using it, so the panel must exist by the time
	/// ShowPage runs.
	/// </summary>
	public static PetChooseUIV2 instance;
	
	public PetChooseV2UIInfo mPetUI;
	/// <summary>
	/// Item of the pet currently displayed, set by OnShowItem for pet entries; most handlers
	/// dereference it, so they rely on OnShowItem having run for a pet at least once.
	/// </summary>
	private Item mPetItem = null;
	/// <summary>
	/// Config of mPetItem; ShowPage compares its m_PetId with the requested id to decide whether
	/// the current model must be destroyed.
	/// </summary>
	private PetConfig petCfg = null;
	private PetManager petMgr = null;
	
	[HideInInspector]
	public GameObject petModel = null;
	public Transform tranModelContainer;
	public PosInfo petGiftPosInScene;
	public PosInfo petModelPosInScenes;
	public PosInfo petDefaultPosInScene;
	public GameObject m_ShowGiftBtn;
	
	public UIButton m_PetGiftModel;
	
	public Vector2 posValidatePrice;
	public Vector2 posValidateBtInfo;
	public Vector2 posGetPrice;
	public Vector2 posGetBtInfo;
	
	/// <summary>
	/// Index last passed to OnShowItem, with -1 meaning none; UpdatePetModel reloads the model only
	/// when the index differs, and OnPetDownloaded resets it to force a reload.
	/// </summary>
	private int preSelectIndex = -1;
	/// <summary>
	/// True while a delayed ShowDialog is pending; ShowDialog and OnClickShowPetGift clear it, and
	/// OnUpgradeClick and ShowOpenEgg return early while it is set.
	/// </summary>
	private bool lockButton = false;

	protected override void Awake()
	{
		instance = this;
		petMgr = PetManager.SharedPetManager();
		
		GameEventDispatcher.addListener("OnPetEquipChangeEvent", OnPetEquipChanged);
		GameEventDispatcher.addListener("OnPetModelDownloadedEvent", OnPetDownloaded);
		
		base.Awake ();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnPetEquipChanged);
		GameEventDispatcher.removeListener("OnPetModelDownloadedEvent", OnPetDownloaded);
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
		
		ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.宠物选择界面);
	}

	
	/// <summary>
	/// With refresh false the panel is only shown and keeps its previous selection.
	/// </summary>
	public static void Show(int roleId, bool refresh = true)
	{
		UIManager.instance.ShowPanel( Name,0);
		
		if(refresh)
		{
			instance.ShowPage(roleId);
		}
	}

	/// <summary>
	/// petId may be a pet item id (at or above VIP_BOAD_PET_LISHANSHAO) or a plain list index; both
	/// forms are turned into curSelectIndex further down.
	/// </summary>
	public override void ShowPage (int petId)
	{
		DebugLog.SendPageLog(PageIDs.PAGE_PET_CHOOSE);
		
		// Dropping the model when switching pets leaves petModel null, so UpdatePetModel loads the
		// new one.
		if(petCfg != null && petCfg.m_PetId != petId)
		{
			Destroy(petModel);
			petModel = null;
		}

		
		// In random mode the requested id is ignored and pets with a zero count are treated as
		// locked. If all are locked, a random locked index is used; if none are, the on-boat pet
		// is used; if mixed, Random.Range(0,100) values 0 to 29 (30 percent) pick the on-boat pet
		// and the rest pick a random locked index.
		if (DataController.instance.GetRandomRole(true))
		{
			int roleNum = PetManager.SharedPetManager().PetCount;
			List<int> lockedIndexs =  new List<int>();
			List<int> unLockedIndexs =  new List<int>();
			for (int roleIndex = 0; roleIndex < roleNum; ++roleIndex)
			{
				if(ItemManager.instance.GetItem((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO + roleIndex).Count <= 0)
				{
					lockedIndexs.Add(roleIndex);
					continue;
				}
				else
				{
					unLockedIndexs.Add(roleIndex);
				}
			}
			
			if(unLockedIndexs.Count == 0)
			{
				petId = lockedIndexs[Random.Range(0,lockedIndexs.Count)];
			}
			else if(lockedIndexs.Count == 0)
			{
				petId = PetManager.SharedPetManager().m_OnBoatPetId;
			}
			else
			{
				if(Random.Range(0,100) < 30)
				{
					petId = PetManager.SharedPetManager().m_OnBoatPetId;
				}
				else
				{
					petId = lockedIndexs[Random.Range(0,lockedIndexs.Count)];
				}
			}
		}
		else
		{
			// A non-positive id falls back to the current selection, converted to an item id.
			if(petId <= 0)
				petId = curSelectIndex + (int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO;
		}

		// Example with base B = VIP_BOAD_PET_LISHANSHAO: petId B+2 gives index 2, while petId 2,
		// being below B, is already an index and is kept as 2.
		if(petId >= (int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO)
		{
			curSelectIndex = petId - (int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO;
		}
		else
		{
			curSelectIndex = petId;
		}
		
		CheckGift();
		
		base.ShowPage(petId);
		UIUtil.ShowInitAdByPosition(UIPositionAdID.宠物界面);
	}

	public override void OnTitleAnimaEnd ()
	{
		// Reads mPetItem, so this assumes OnShowItem has already chosen a pet.
		infoArea.namelabel.text = mPetItem.name ?? "";
		infoArea.desLabel.text = mPetItem.description;

	}
	
	/// <summary>
	/// The pet entries play a per-index selection sound, and the gift entry plays the gift sound.
	/// </summary>
	protected override void SetChoiceRole(int selectIndex, bool forClick = true)
	{
		base.SetChoiceRole(selectIndex,forClick);
		
		if(!isCurPackageNode)
			MusicManager.instance.PlaySelectPet(selectIndex);
		else
			MusicManager.instance.PlayPetGift();

	}
	
	/// <summary>
	/// The gift entry gets a single pay button. A pet entry gets one of three layouts: locked (buy
	/// plus open egg), max level (rlMax, pay hidden) or upgradeable (upgrade pay plus quick-upgrade
	/// button side by side).
	/// </summary>
	public override void OnShowItem (int index)
	{
		// The quick-price label starts hidden; only the upgradeable branch turns it back on.
		if(mPetUI.labPayAnnotateQuick != null)
		{
			mPetUI.labPayAnnotateQuick.gameObject.SetActive(false);
		}
		
		if(isCurPackageNode)
		{
			mBottomInfo.rlDownload.SetActive(false);
			mPetUI.rlMax.SetActive(false);
			mPetUI.rlEquip.SetActive(false);
			mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
			mPayInfo.rlContent.SetActive(true);
			mPetUI.rlOpenEgg.SetActive(false);
			mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtOne;
			mPetUI.labDesc.gameObject.SetActive(false);
			
			if(DataController.instance.IsUseValidateUI())
			{
				ShowAsLabel(DataController.instance.GetGiftPaymentNote("petgift")+" 购买");
			}
			else
			{
				ShowAsLabel("获取");
			}
			
		}
		else
		{
			mPetItem = ItemManager.instance.GetItem( ((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + index);
			if(PetModelManager.SharedPetModelManager().HasPetModel(mPetItem.itemId))
			{
				mBottomInfo.rlDownload.SetActive(false);
			}
			else
			{
				mBottomInfo.rlDownload.SetActive(true);
			}
			petCfg = PetManager.SharedPetManager().GetPetConfig(mPetItem.itemId);
			PetLevelConfig petlvCfg = PetManager.SharedPetManager().GetPetLevelConfig(mPetItem.itemId,mPetItem.Level);
			AdditionItem add = AdditionManager.instance.GetAddition(petlvCfg.additionId);
			// Commas in the addition text become line breaks, and the skill's item name is
			// appended only when m_SkillId is positive.
			string petDesc = add.desc.Replace(',','\n');
			if(petCfg.m_SkillId > 0)
			{
				SkillV2 skill = SkillConfigManager.getSkill(petCfg.m_SkillId);
				Item item = ItemManager.instance.GetItem(skill.itemID);
				
				petDesc += "\n技能:"+item.name;
			}
			mPetUI.labDesc.gameObject.SetActive(true);
			mPetUI.labDesc.text = petDesc;
			infoArea.spGrade.spriteName = petCfg.gradeSpriteName;
			infoArea.sliderGroup.SetActive(true);
			// A count of zero or less means the pet is not owned yet, so the unlock price and the
			// open-egg entry are shown.
			if(ItemManager.instance.GetItem(mPetItem.itemId).Count <= 0)
			{
				PayConfigItem pcfg = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
				RefreshUnlockPayInfo(pcfg,"购 买");
				mPayInfo.rlContent.SetActive(true);
				mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtOne;
				mPetUI.rlOpenEgg.SetActive(true);
				mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
				mPetUI.rlMax.SetActive(false);
				mPetUI.rlEquip.SetActive(false);

			}
			else
			{
				mPetUI.rlOpenEgg.SetActive(false);
				mPayInfo.rlContent.transform.localPosition = mPetUI.btnPositionAtTwo;
				mPetUI.rlEquip.SetActive(true);
				if(mPetItem.Level >= petCfg.maxLevel)
				{
					HidePayInfo();
					mPetUI.rlMax.SetActive(true);
					mPetUI.btnQuickUpgrade.gameObject.SetActive(false);
				}
				else
				{
					// The price shown is for the next level, Level+1.
					PetLevelConfig pcCfg = PetManager.SharedPetManager().GetPetLevelConfig(mPetItem.itemId,mPetItem.Level+1);
					PayConfigItem pcfg = PayConfigManager.getPayConfig(pcCfg.upgradePayConfigId);
					chargeConfig pcfgQuick = PaymentManager.instance.getChargeConfig(ChargeType.宠物一键满级,mPetItem.itemId,1);

					string subTitle = "";
					// The remaining level count is passed on; for example, maxLevel 10 and Level 7
					// give 3.
					RefreshUpgradePayInfo(pcfg,petCfg.maxLevel - mPetItem.Level, subTitle);

					mPetUI.labPayAnnotateQuick.gameObject.SetActive(true);
					mPetUI.labQuickUpgradeDesc.text = "宠物一键满级(优惠)";
					mPetUI.labQuickUpgradeDesc.gameObject.SetActive(true);
					
					// The quick-price label is reparented per mode: under the quick button showing
					// only the price, or under infoGroup with the longer text and its rotation
					// reset.
					if(DataController.instance.IsUseValidateUI())
					{
						mPetUI.labPayAnnotateQuick.text = string.Format("{0}元" ,pcfgQuick.money);
						mPayInfo.labQuickUpgradeBtn.text = "购买";
						mPayInfo.labQuickUpgradeBtn.transform.localPosition = posValidateBtInfo;
						
						mPetUI.labPayAnnotateQuick.transform.parent = mPetUI.btnQuickUpgrade.transform;
						mPetUI.labPayAnnotateQuick.transform.localPosition = posValidatePrice;
					}
					else
					{
						mPetUI.labPayAnnotateQuick.text = string.Format("{0}元一键满级",pcfgQuick.money);
						mPayInfo.labQuickUpgradeBtn.text = "获取";
						mPayInfo.labQuickUpgradeBtn.transform.localPosition = posGetBtInfo;

						mPetUI.labPayAnnotateQuick.transform.parent = infoArea.infoGroup.transform;
						mPetUI.labPayAnnotateQuick.transform.localRotation = Quaternion.identity;
						mPetUI.labPayAnnotateQuick.transform.localPosition = posGetPrice;
						
					}

					// The quick button sits at btnPositionAtTwo and the normal pay group at its
					// negation, placing the two buttons symmetrically; this overrides the position
					// set just after the owned check.
					mPetUI.btnQuickUpgrade.transform.localPosition = mPetUI.btnPositionAtTwo;
					mPayInfo.rlContent.transform.localPosition = -mPetUI.btnPositionAtTwo;
					mPetUI.btnQuickUpgrade.gameObject.SetActive(true);
					mPetUI.rlMax.SetActive(false);
				}

			}
			CheckEquipStatue();
		}

		//Update model
		if(sceneCtrl != null)
			UpdatePetModel(index);
		ShowBreath();
		preSelectIndex = index;
		
	}

	/// <summary>
	/// Compares the shown pet with m_OnBoatPetId; nothing changes while the panel is inactive.
	/// </summary>
	private void CheckEquipStatue()
	{
		if(this.gameObject.activeSelf)
		{
			if(IsOnBoat(mPetItem.itemId))
			{
				mPetUI.labStatue.text = "已召唤";
				mPetUI.spStatue.spriteName = "equiped";
			}
			else
			{
				mPetUI.labStatue.text = "未召唤";
				mPetUI.spStatue.spriteName = "not_equip";
			}
		}
	}
	
	/// <summary>
	/// Hides every finger hint and stops the egg animator first, then re-enables the hint and
	/// animation only for a pet that is not owned; otherwise it shows the max-level hint.
	/// </summary>
	private void ShowBreath()
	{
		//隐藏新手引导
		mPetUI.rlFinger.SetActive(false);
		mPayInfo.rlFinger.SetActive(false);
		mPetUI.rlFingerMax.SetActive(false);
		
		Animator opEggAni = mPetUI.rlOpenEgg.GetComponent<Animator>();
		if(opEggAni != null)
		{
			opEggAni.enabled = false;
		}
		if(mPetItem.Count <= 0)
		{
			if(opEggAni != null)
			{
				mPetUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
				opEggAni.enabled = true;
			}
		}
		else
		{
			mPetUI.rlFingerMax.SetActive(DataController.instance.GetShowFingerInButton(false));
		}
	}

	/// <summary>
	/// The gift entry always swaps in the gift model and plays "ALL". A pet entry reloads only when
	/// there is no model or the index changed; otherwise only the skin is updated for the level.
	/// posInfo then stays null and the transform is left alone.
	/// </summary>
	private void UpdatePetModel(int index)
	{
		PosInfo posInfo = null;
		if(isCurPackageNode)
		{
			Destroy(petModel);

			petModel = RoleManager.instance.getRoleGiftModel();
			
			posInfo = petGiftPosInScene;
			m_PetGiftModel.isEnabled = true;
			PetGiftPlayAllAni();
		}
		else
		{
			m_PetGiftModel.isEnabled = false;
			if(petModel == null || preSelectIndex != index)
			{
				Destroy(petModel);
				
				PetModelItem model = PetModelManager.SharedPetModelManager().loadPetModel(mPetItem.itemId,false);
				if(model.isPrefab)
				{
					petModel = model.prefab;
					
					petModel.SendMessage("UpdateSkin", mPetItem.Level,SendMessageOptions.DontRequireReceiver);
					petModel.SendMessage("stopAllParticle",SendMessageOptions.DontRequireReceiver);
					
					posInfo = petModelPosInScenes;
				}
				else
				{
					petModel = model.defaultObj.gameObject;
					posInfo = petDefaultPosInScene;
					model.defaultObj.SendMessage("ShowAsTexture",SendMessageOptions.DontRequireReceiver);
				}
				PlaySelect();
			}
			else
			{
				petModel.SendMessage("UpdateSkin", mPetItem.Level,SendMessageOptions.DontRequireReceiver);
			}
		}
		// Places the model on the UI1 layer inside tranModelContainer, scaled uniformly by
		// posInfo.size.
		if(posInfo != null)
		{
			NGUITools.SetLayer(petModel,LayerMask.NameToLayer("UI1"));
			petModel.transform.parent = tranModelContainer;
			petModel.transform.localScale = Vector3.one * posInfo.size;
			petModel.transform.localPosition = posInfo.pos;
			petModel.transform.localEulerAngles = posInfo.rotate;
		}
	}

	private void PetGiftPlayAllAni()
	{
		if(isCurPackageNode)
		{
			Animator ani = petModel.GetComponent<Animator>();
			ani.Play("ALL");
		}
	}

	/// <summary>
	/// Plays "Rock2" on the gift model whether or not the purchase succeeded.
	/// </summary>
	private void PetGiftCallBack(bool result)
	{
		if(isCurPackageNode)
		{
			Animator ani = petModel.GetComponent<Animator>();
			ani.Play("Rock2");
		}
	}
	
	/// <summary>
	/// Cancels any pending dialog, locks the buttons and plays "OpenAni"; ShowDialog runs 0.5
	/// seconds later and unlocks them.
	/// </summary>
	public void OnClickPetGift()
	{
		CancelInvoke("ShowDialog");
		lockButton = true;
		Animator ani = petModel.GetComponent<Animator>();
		ani.Play("OpenAni");
		Invoke("ShowDialog",0.5f);
	}

	private bool IsOnBoat(int petId)
	{
		return (petId == petMgr.m_OnBoatPetId);
	}
	
	public override int GetItemCount ()
	{
		return PetManager.SharedPetManager().PetCount;
	}

	/// <summary>
	/// A pet without a downloaded model is not equipped here; OnPetDownloaded calls Equip again
	/// once the download event arrives, if the pet is owned.
	/// </summary>
	public override void Equip ()
	{
		if(IsOnBoat(mPetItem.itemId))
		{
			return;
			
		}
		
		if(!PetModelManager.SharedPetModelManager().HasPetModel(mPetItem.itemId))
		{
			DownloadPetModel();
		}
		else
			petMgr.m_OnBoatPetId = mPetItem.itemId;
	}

	/// <summary>
	/// With no connection only a tip is shown; otherwise the download coroutine is started by name.
	/// </summary>
	public void DownloadPetModel()
	{
		if(!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络异常，请检查网络");
		}
		else
			StartCoroutine("DownloadPet");

	}
	
	/// <summary>
	/// Shows the loading panel with BackFromDownload as its callback, then waits on
	/// PetModelManager's LoadPetAsset coroutine for the same item.
	/// </summary>
	IEnumerator DownloadPet()
	{
		LoadingPetAssetUI.Show(mPetItem.itemId,LayerMask.NameToLayer("UI1"),BackFromDownload,500);
		yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", mPetItem.itemId);
	}

	void BackFromDownload(bool result)
	{
	}

	/// <summary>
	/// Only an upgrade of the pet currently shown triggers the animation, the redraw and, while
	/// active, the sound.
	/// </summary>
	public override void OnItemUpgrade (Item item)
	{
		if(mPetItem != null && item.itemId == mPetItem.itemId)
		{
			PlayUpgrade();
			OnShowItem(curSelectIndex);
			if(this.gameObject.activeSelf)
			{
				MusicManager.instance.PlayUpgradePet(mPetItem.itemId);
			}
		}

	}

	/// <summary>
	/// On success the nodes are marked dirty. If the chooser's index is at or past the pet count
	/// (the gift entry), selection moves to the first pet and gift mode is left before the list is
	/// rebuilt and index 0 is selected.
	/// </summary>
	public void OnBuyGiftResult(bool result,int param1,int param2)
	{
		if(result)
		{
			MusicManager.instance.PlayGetReward();
			isDirty = true;
			if(UIAvatarChooseController.Instance.GetCurSelectIndex() >= GetItemCount())
			{
				curSelectIndex = 0;
				isCurPackageNode = false;
			}
			
			UpdateNodes();
			SetChoiceRole(0,true);
		}

	}
	
	/// <summary>
	/// In gift mode this opens the gift dialog instead. A pet that is not owned is bought at
	/// m_InitLevel; an owned pet is charged the price of Level+1.
	/// </summary>
	public override void OnUpgradeClick()
	{
		if(lockButton)
			return;
		
		if(isCurPackageNode)
		{
			CancelInvoke("ShowDialog");
			GiftUI.Show(GiftType.宠物大礼包,OnNoteBuyGiftResult);
			return;
		}
		PayConfigItem pcfg = null;
		
		if(mPetItem.Count <= 0)
		{
			pcfg = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
			PetUpgradeManager.dealPay(pcfg,(ItemID)mPetItem.itemId,petCfg.m_InitLevel,DealPetReason.Unlock,PayPos.宠物三消界面);
		}
		else
		{
			PetLevelConfig pcCfg = PetManager.SharedPetManager().GetPetLevelConfig(mPetItem.itemId,mPetItem.Level+1);
			pcfg = PayConfigManager.getPayConfig(pcCfg.upgradePayConfigId);
			PetUpgradeManager.dealPay(pcfg,(ItemID)mPetItem.itemId,mPetItem.Level+1,DealPetReason.Upgrade,PayPos.宠物三消界面);
		}
	}

	/// <summary>
	/// Uses quickPayItemId and targets maxLevel directly.
	/// </summary>
	public void QuickUpgrade()
	{
		PayConfigItem pcfg = PayConfigManager.getPayConfig(petCfg.quickPayItemId);
		PetUpgradeManager.dealPay(pcfg,(ItemID)mPetItem.itemId,petCfg.maxLevel,DealPetReason.QuickUpgrade,PayPos.宠物三消界面);
	}
	/// <summary>
	/// For the selected pet, this plays the sound, redraws, and then equips the pet or, when this
	/// panel is on top, starts the model download. Fragment items only refresh the unlock price
	/// while the pet is not owned. Any exception in these steps is caught and dropped.
	/// </summary>
	public override void OnItemCountChanged (Item item)
	{
		try
		{
			//宠物获得或升级
			if(item.itemId == curSelectIndex + (int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO)
			{
				if(this.gameObject.activeSelf)
				{
					MusicManager.instance.PlayUpgradePet(item.itemId);
				}
				
				OnShowItem(curSelectIndex);
				if(PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
				{
					Equip();
				}
				else
				{
					if(UIManager.instance.GetTopPanel() == FindRootGameObject())
					{
						DownloadPetModel();
					}
				}
			}
			//宠物碎片
			else if(item.tag == "fragment")
			{
				if(mPetItem.Count <=0)
				{
					mPetItem = ItemManager.instance.GetItem( ((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex);
					petCfg = PetManager.SharedPetManager().GetPetConfig(mPetItem.itemId);
					PayConfigItem pcfg = PayConfigManager.getPayConfig(petCfg.unlockPayConfigId);
					RefreshUnlockPayInfo(pcfg,"拥 有");
				}
			}
			// This is a separate if, not an else, so pet items also run CheckGift after the first
			// branch.
			if(item.tag == "pet")
			{
				CheckGift();
			}
		}
		catch(System.Exception)
		{
		}
	
	}

	//检查宠物碎片，自动兑换宠物
	private void CheckPetFragment(int fragmentId)
	{
		int petNum = PetManager.SharedPetManager().PetCount;
		Item petItem = null;
		PayConfigItem priceCfg = null;
		for (int roleIndex = 0; roleIndex < petNum; ++roleIndex)
		{
			petItem = ItemManager.instance.GetItem((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO + roleIndex);
			if(petItem.Count <= 0)
			{
				PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(petItem.itemId);
				priceCfg = PayConfigManager.getPayConfig(petAttribute.m_Config.unlockPayConfigId);
				
				if(priceCfg != null && priceCfg.buyInFragmentId == fragmentId)
				{
					if(ItemManager.instance.UseItem(priceCfg.buyInFragmentId,priceCfg.priceInFragment))
					{
						ItemManager.instance.AddItem(petItem.itemId,1);
						UIManager.instance.showAlertTip("已成功兑换"+ petItem.name);
						if(petItem.Level < petAttribute.m_Config.m_InitLevel)
						{
							ItemManager.instance.UpgradeItemTo(petItem.itemId,petAttribute.m_Config.m_InitLevel);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The purchase result is forwarded with -1 for both extra parameters.
	/// </summary>
	public void BuyGift()
	{
		AldeniaManager.instance.logSender.SendPageLog(false,"宠物界面","宠物大礼包购买按钮","");

		PetUpgradeManager.dealPayGift(PayPos.宠物三消界面,(bool result)=>{
			OnBuyGiftResult(result,-1,-1);
		});
	}
	
	/// <summary>
	/// Only hides the gift widgets, once all pets are owned or the gift is bought; nothing here
	/// shows them again.
	/// </summary>
	private void CheckGift()
	{
		if(PetManager.SharedPetManager().IsAllPetGot() || DataController.instance.CheckGiftIsBuy("petgift"))
		{
			if(mPetUI.rlGift != null)
				mPetUI.rlGift.SetActive(false);
			
			if(m_ShowGiftBtn != null)
				m_ShowGiftBtn.SetActive(false);
		}
	}

	/// <summary>
	/// The gift slot (index == GetItemCount) exists only while some pet is not owned, and loads
	/// model id -1. Random.Range(1,3) yields 1 or 2 as the idle animation. The returned delegate
	/// captures go and replays a random idle animation each time it is called.
	/// </summary>
	public override BasicSelectItemUI.UpdateModel GetItemModelByIndex (int index,Transform container)
	{
		PetModelItem model = null;
		GameObject go = null;
		if(!IsAllUnlocked() && index == GetItemCount())
		{
			model = PetModelManager.SharedPetModelManager().loadPetModel(-1,false);
		}
		else
		{
			model = PetModelManager.SharedPetModelManager().loadPetModel((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO + index,false);
		}
		if(model.isPrefab)
		{
			go = model.prefab;
			go.transform.parent = container;
			go.transform.localScale = Vector3.one * 5;
			go.transform.localPosition = new Vector3(0,-0.8f,0);
			go.transform.localEulerAngles = Vector3.zero;
			go.SendMessage("hideWaterParticle",SendMessageOptions.DontRequireReceiver);
			go.SendMessage("playIdleAni",Random.Range(1,3),SendMessageOptions.DontRequireReceiver);
			go.SendMessage("stopAllParticle",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go = model.defaultObj.gameObject;
			go.transform.parent = container;
			go.transform.localScale = Vector3.one * 0.5f;
			go.transform.localPosition = new Vector3(0,1.31f,0);
		}
		
		BasicSelectItemUI.UpdateModel playRandomIdleAni = delegate(object sender) {
			go.SendMessage("playIdleAni",Random.Range(1,3),SendMessageOptions.DontRequireReceiver);//播放站立动画
		};
		return new UpdateModel(playRandomIdleAni);

	}


	/// <summary>
	/// Indices past the pet list belong to the gift slot and get the fixed "grade_S" sprite.
	/// </summary>
	protected override string getGradeSpriteNameByIndex(int index)
	{
		if(index >= GetItemCount())
			return "grade_S";
		PetConfig petCfg = PetManager.SharedPetManager().GetPetConfig((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO + index);
		return petCfg.gradeSpriteName;
	}
	
	/// <summary>
	/// The gift slot gets the fixed grade and "pet_gift" logo; pets use their config sprites, sized
	/// to pixel-perfect.
	/// </summary>
	protected override void FillInfo (LogoItem item, int index)
	{
		if(index >= GetItemCount())
		{
			item.spGrade.spriteName = "grade_S";
			item.spLogo.spriteName = "pet_gift";
			return;
		}
		
		PetConfig petCfg = PetManager.SharedPetManager().GetPetConfig((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO + index);
		item.spGrade.spriteName = petCfg.gradeSpriteName;
		item.spLogo.spriteName = petCfg.smallLogo;
		item.spLogo.MakePixelPerfect();
	}
	
	protected override bool showGrade()
	{
		return true;
	}
	
	public void OpenPetAtals()
	{
		UIManager.instance.ShowPanel( PetAtlasUI.Name,2000);
	}
	public static void Hide()
	{
		UIManager.instance.HidePanel(Name,false);
	}

	public void OnClose()
	{
		Hide();
		UIChoosePanel.instance.OnClose();
	}

	public void OnPetEquipChanged(object sender, GameEvent evt)
	{
		CheckEquipStatue();
	}

	/// <summary>
	/// Resetting preSelectIndex makes OnShowItem reload the freshly downloaded model; the selected
	/// pet is equipped first if it is owned.
	/// </summary>
	public void OnPetDownloaded(object sender, GameEvent evt)
	{

		preSelectIndex = -1;
		isDirty = true;
		UpdateNodes();
		if(ItemManager.instance.GetItem(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex).Count > 0)
		{
			Equip();
		}
		OnShowItem(curSelectIndex);
	}
	
	
	private void PlaySelect()
	{
		if(petModel != null)
		{
			petModel.SendMessage("PlaySelectAnima",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void PlayIdle()
	{
		if(petModel != null)
		{
			petModel.SendMessage("playIdleAni",SendMessageOptions.DontRequireReceiver);
		}
	}
	private void PlayUpgrade()
	{
		if(petModel != null)
		{
			petModel.SendMessage("PlayUpgradeAnima",SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Returns false at the first pet with a count of zero or less; with no pets at all it returns
	/// true.
	/// </summary>
	protected override bool IsAllUnlocked ()
	{
		int cnt = GetItemCount();
		
		for(int i = 0; i < cnt; i++)
		{
			if(ItemManager.instance.GetItem(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + i).Count <= 0)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Any pending dialog is cancelled first, so only one is queued; the delay is 1.3 seconds, or
	/// none when force is set.
	/// </summary>
	public override void ShowNoteBuyGift (bool force = false)
	{
		CancelInvoke("ShowDialog");
		lockButton = true;
		float time = 1.3f;
		if(force)
		{
			time = 0.0f;
		}
		Invoke("ShowDialog",time);
	}

	/// <summary>
	/// Clears the lock before checking, so the buttons unlock even when the dialog is skipped
	/// because the gift entry is no longer selected or the panel is inactive.
	/// </summary>
	protected void ShowDialog()
	{
		lockButton = false;
		if(isCurPackageNode && this.gameObject.activeSelf)
		{
			GiftUI.Show(GiftType.宠物大礼包,OnNoteBuyGiftResult);
		}
	}
	
	/// <summary>
	/// Only success is forwarded to OnBuyGiftResult; the gift model animation runs either way.
	/// </summary>
	private void OnNoteBuyGiftResult(bool result)
	{
		if(result)
		{
			OnBuyGiftResult(true,-1,-1);
		}
		PetGiftCallBack(result);
	}
	
	/// <summary>
	/// In gift mode the VIP_BOAD_PET_CELINA pet is used. The shortfall passed on is priceInFragment
	/// minus fragments owned; for example, 30 minus 12 gives 18. Without a fragment id the owned
	/// count stays 0, so the full price is passed.
	/// </summary>
	public void ShowOpenEgg()
	{
		if(lockButton)
			return;

		DebugLog.SendButtonLog(ButtonID.宠物三消界面_宝箱按钮);
		AldeniaManager.instance.logSender.SendPageLog(false,"宠物界面","大冒险按钮","");
		if(isCurPackageNode)
		{
			mPetItem = ItemManager.instance.GetItem((int)VIPBoadID.VIP_BOAD_PET_CELINA);
		}
		PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(mPetItem.itemId);
		PayConfigItem priceCfg = PayConfigManager.getPayConfig(petAttribute.m_Config.unlockPayConfigId);
		int curFragment = 0;
		if(priceCfg.buyInFragmentId > 0)
		{
			curFragment = ItemManager.instance.GetItem(priceCfg.buyInFragmentId).Count;
		}
		
		CancelInvoke("ShowDialog");
		OpenEggUI.Show(OpenEggFrom.PetBag,mPetItem.itemId,priceCfg.buyInFragmentId, priceCfg.priceInFragment - curFragment);
	}

	/// <summary>
	/// Requires the pet to be owned and its model downloaded; otherwise it shows a tip or a confirm
	/// dialog that leads to OnConfirmDownloadCallBack.
	/// </summary>
	public void OnClickPetFly()
	{
		if(ItemManager.instance.GetItem(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex).Count <= 0)
		{
			UIManager.instance.showAlertTip("请先购买宠物！");
			return;
		}
		
		if(!PetModelManager.SharedPetModelManager().HasPetModel(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex))
		{
			Item petItem = ItemManager.instance.GetItem(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex);
			NoticeUI.Show(petItem.name+"还未到场，是否通知"+petItem.name+"参加?",OnConfirmDownloadCallBack);
			return;
		}
		
		UIPetFly.Show(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex);
	}

	/// <summary>
	/// Rechecks the model before downloading, because it may have arrived while the dialog was
	/// open.
	/// </summary>
	private void OnConfirmDownloadCallBack(bool result)
	{
		if(result)
		{
			if(!PetModelManager.SharedPetModelManager().HasPetModel(((int)VIPBoadID.VIP_BOAD_PET_LISHANSHAO) + curSelectIndex))
			{
				DownloadPetModel();
			}
		}
	}

	/// <summary>
	/// Unlike ShowNoteBuyGift, this shows the dialog at once and clears the lock directly.
	/// </summary>
	public void OnClickShowPetGift()
	{
		AldeniaManager.instance.logSender.SendPageLog(false,"宠物界面","宠物礼包按钮","");
		CancelInvoke("ShowDialog");
		lockButton = false;
		GiftUI.Show(GiftType.宠物大礼包,OnNoteBuyGiftResult);
	}

	/// <summary>
	/// True only when the "petgift" purchase is recorded.
	/// </summary>
	public override bool IsBuyGift ()
	{
		if(!DataController.instance.CheckGiftIsBuy("petgift"))
		{
			return false;
		}
		return true;
	}
}
