/*
 * Drives the role selection panel: it shows one role at a time, or an extra "role package" slot,
 * and keeps the model, price buttons, page dots and currency labels in step with the current
 * choice. Swipes, model taps, the arrow buttons and the avatar list all change mCurShownRoleId and
 * Cur_Order, then call RefreshRoleInfo to redraw. Role items use ids 100 + index, and the package
 * slot uses the id 100 + roleCount. Global game events for items, skins, downloads, tasks and talk
 * guides redraw parts of the page. Timed Invoke calls and the lockButton flag set the order in
 * which gift dialogs, ads and guides appear.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainUI : MonoBehaviour
{
	/// <summary>
	/// Counts calls to ShowPage across all instances; it is static, so it is not reset when the
	/// panel is rebuilt.
	/// </summary>
	private static int times = 0;

	public const string Name = "MainPanel";

	/// <summary>
	/// Set in Awake to the most recently awoken panel, so other code can reach the live instance.
	/// </summary>
	public static MainUI instance;

	[HideInInspector]
	public GameObject roleModel;

	public StartSceneCtrl sceneCtrl;

	public LUIGuidItemUI mBtnStartGuidStep;

	public MainUITopInfo mTopInfo;

	public MainUIButtonInfo mButtonInfo;

	/// <summary>
	/// Id of the shown role. Role ids run from 100 to 100 + roleCount - 1, and 100 + roleCount
	/// stands for the package slot.
	/// </summary>
	public ItemID mCurShownRoleId = ItemID.小A;

	/// <summary>
	/// Number of roles, read once in Awake. It sets the package sentinel id and the dot layout.
	/// </summary>
	private int roleCount = 0;

	/// <summary>
	/// True while the package slot is shown instead of a real role. Most refresh methods branch on
	/// it.
	/// </summary>
	public bool isCurRolePackage = false;

	private int curSkinIndex = 0;

	private TouchListener mTouchListener;

	public GameObject rlQB;

	public UIButton buttonQB;

	public UISprite spButtonQB;

	public Transform tranModelContainer;

	public PosInfo roleModelPosInScene;

	public PosInfo roleDefaultPosInScene;

	public PosInfo roleGiftPosInScene;

	public UIButton m_VipBtn;

	public UISprite m_VipBtnSprite;

	public List<string> m_VipLevelStr = new List<string>();

	public GameObject m_NewYearBtn;

	public GameObject m_TaskNum;

	public UILabel m_TaskNumLabel;

	public GameObject m_TaskBtn;

	public Vector3 m_FingerPosAtTask;

	public List<TalkEndGuideMode> m_TalkEndGuideMode = new List<TalkEndGuideMode>();

	public GameObject m_UpgradeProperty;

	public GameObject m_ChatRoomBtn;

	private int m_TaskTips = 0;

	/// <summary>
	/// A single event object that is reused and filled in again by each RefreshRoleInfo before it
	/// is dispatched.
	/// </summary>
	private ChooseItemChanagedEvent mChooseRoleEvt = new ChooseItemChanagedEvent(SelectAvatarItemType.未定义, -1);

	/// <summary>
	/// True only in the Windows editor, where Update reads the mouse instead of touches.
	/// </summary>
	private bool isWindows = false;

	public Vector2 posValidatePrice;

	public Vector2 posValidateBtInfo;

	public Vector2 posGetPrice;

	public Vector2 posGetBtInfo;

	private RaycastHit hitt;

	private bool touchFlag = false;

	private Vector3 touchPos;

	public UIButton m_RoleGift;

	public Vector3 m_Pay1Pos1;

	public Vector3 m_Pay1Pos2;

	public GameObject m_Pay1Price;

	/// <summary>
	/// Maps a pay config id to an extra price caption. RefreshPay shows the caption only when
	/// isOneOfFourChannel is true.
	/// </summary>
	private Dictionary<int, string> DifferenceDescIds = new Dictionary<int, string>
	{
		{5, "解锁光头强(新)"},
		{6, "解锁熊二(新)"},
		{29, "解锁特种兵强哥(新)"},
		{28, "解锁狮子王熊二(新)"},
		{26, "解锁雷神熊大(新)"}
	};

	/// <summary>
	/// Counts gift pushes that OnShowGift reported as shown. The count is passed back into
	/// CheckGiftControl on the next push check.
	/// </summary>
	private int ShowGiftPushTimes = 0;

	/// <summary>
	/// Display order of role item ids. Cur_Order indexes it, and Cur_Order equal to its Count means
	/// the package slot.
	/// </summary>
	public List<int> m_RoleOrder = new List<int>();

	public int Cur_Order = 0;

	public static bool isBackFromGame = false;

	/// <summary>
	/// While true, OnUpgrade, ShowTask, VIP, random gift and new year buttons do nothing. Role
	/// navigation clears it, and so does ShowDialog.
	/// </summary>
	private bool lockButton = false;

	private MainGiftType mGiftType;

	/// <summary>
	/// Registration must stay paired with OnDestroy. The listeners are added here before
	/// CreateNodes runs, and roleCount must be read before CreateNodes, which lays the dots out
	/// from it.
	/// </summary>
	private void Awake()
	{
		isWindows = (Application.platform == RuntimePlatform.WindowsEditor);
		sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
		MainUI.instance = this;
		GameUtil.SaveEnterPage("MainPanel");
		GameEventDispatcher.addListener("ItemCountChangeEvent", this.OnItemCountChangeEvent);
		GameEventDispatcher.addListener("ItemUpgradeEvent", this.OnItemUpgradeEvent);
		GameEventDispatcher.addListener("OnRoleSkinChangeEvent", this.OnRoleSkinChanged);
		GameEventDispatcher.addListener("OnRoleModelDownloadedEvent", this.OnRoleModelDownloaded);
		GameEventDispatcher.addListener("OnTaskCompleteEvent", this.OnTaskCompleted);
		GameEventDispatcher.addListener("OnTaskGetRewardEvent", this.OnGetTaskReward);
		GameEventDispatcher.addListener("OnTalkEndGuideEvent", this.OnTalkEndGuid);
		mTouchListener = base.GetComponent<TouchListener>();
		if (mTouchListener != null)
		{
			TouchListener touchListener = mTouchListener;
			// A left swipe moves to the next role and a right swipe to the previous one.
			touchListener.mOnSliderListener = (OnSliderEvent)Delegate.Combine(touchListener.mOnSliderListener, new OnSliderEvent(delegate(bool isLeft)
			{
				if (isLeft)
				{
					OnNextRole();
				}
				else
				{
					OnPreRole();
				}
			}));
		}
		roleCount = RoleManager.instance.getRoleCount();
		CreateNodes();
		if (DataController.instance.GetShowChatRoomBtn())
		{
			m_ChatRoomBtn.SetActive(true);
		}
		else
		{
			m_ChatRoomBtn.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", this.OnItemCountChangeEvent);
		GameEventDispatcher.removeListener("ItemUpgradeEvent", this.OnItemUpgradeEvent);
		GameEventDispatcher.removeListener("OnRoleSkinChangeEvent", this.OnRoleSkinChanged);
		GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent", this.OnRoleModelDownloaded);
		GameEventDispatcher.removeListener("OnTaskCompleteEvent", this.OnTaskCompleted);
		GameEventDispatcher.removeListener("OnTaskGetRewardEvent", this.OnGetTaskReward);
		GameEventDispatcher.removeListener("OnTalkEndGuideEvent", this.OnTalkEndGuid);
	}

	private void Start()
	{
		DevieceLogManager.instance.SendFinish();
		Time.timeScale = 1f;
	}

	/// <summary>
	/// Reads one pointer per frame, the mouse in the editor or the first touch elsewhere. While the
	/// press is held, it checks on every frame whether the ray hits the role model.
	/// </summary>
	private void Update()
	{
		if (isWindows)
		{
			touchFlag = Input.GetMouseButton(0);
			touchPos = Input.mousePosition;
		}
		else
		{
			touchFlag = (Input.touchCount > 0);
			if (touchFlag)
			{
				touchPos = Input.GetTouch(0).position;
			}
		}
		if (touchFlag)
		{
			// Taps are ignored while another panel sits above this one.
			if (UIManager.instance.GetTopPanel() != base.gameObject)
			{
				return;
			}
			Ray ray = sceneCtrl.modelCamera.ScreenPointToRay(touchPos);
			// The cast reaches at most 1000 units from the model camera. It only counts when the
			// hit transform is the model root itself, and only when the server-side setting allows
			// model taps.
			if (roleModel != null && Physics.Raycast(ray, out hitt, 1000f) && hitt.transform != null && hitt.transform == roleModel.transform && DataController.instance.GetUseTouchModelEvent())
			{
				OnUpgrade();
			}
		}
	}

	/// <summary>
	/// Handles a tap on the model. On the package slot it opens the upgrade or purchase flow only
	/// while the package item count is zero.
	/// </summary>
	private void OnHitModel()
	{
		MonoBehaviour.print("点击了模型");
		if (isCurRolePackage)
		{
			Item item = ItemManager.instance.GetItem(mCurShownRoleId);
			if (item.Count <= 0)
			{
				OnUpgrade();
			}
		}
		else
		{
			OnUpgrade();
		}
	}

	/// <summary>
	/// Redraws the whole page each time the panel is shown. It then staggers the follow-ups: the
	/// gift push after 0.1 s, the talk check after 0.3 s and the ad after 0.5 s. GiudTaskBtn runs
	/// first, so a task guide it shows stops ShowAd.
	/// </summary>
	private void OnEnable()
	{
		if (rlQB != null)
		{
			if (AldeniaManager.instance.aldeniaSDK.isPPS())
			{
				UIUtil.SetButtonSprite(buttonQB, spButtonQB, "pps_icon");
			}
			else if (AldeniaManager.instance.aldeniaSDK.is4399())
			{
				UIUtil.SetButtonSprite(buttonQB, spButtonQB, "4399_icon");
			}
			rlQB.SetActive(ServerData.GetIntParam("isOpenRoleBtn", 0) == 1);
		}
		if (sceneCtrl == null)
		{
			sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
		}
		RefreshPage();
		int count = mTopInfo.randomAnims.Count;
		for (int i = 0; i < count; i++)
		{
			// Random.Range(0, 100) returns 0 to 99, so each animation whose object is active runs
			// with a 64% chance. In activity mode none of them run.
			if (UnityEngine.Random.Range(0, 100) > 35 && !isActivityMode() && mTopInfo.randomAnims[i].gameObject.activeSelf)
			{
				mTopInfo.randomAnims[i].enabled = true;
			}
			else
			{
				mTopInfo.randomAnims[i].enabled = false;
			}
		}
		CheckGift();
		Invoke("ShowAd", 0.5f);
		isBackFromGame = false;
		Invoke("ShowNewGift", 0.1f);
		ShowTaskTips();
		GiudTaskBtn();
		Invoke("CheckTalk", 0.3f);
	}

	/// <summary>
	/// Runs the server gift control first, then the page-level push check, then the two gift boxes
	/// for this page.
	/// </summary>
	private void ShowNewGift()
	{
		DataController.instance.GiftServerControl();
		DataController.instance.CheckGiftControl(PageIDs.Main, "MainUI", ShowGiftPushTimes, OnShowGift);
		DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.选人界面);
		ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.选人界面);
	}

	/// <summary>
	/// Activity mode means either the pre-activity flag is set or the saved game mode value is 4.
	/// </summary>
	private bool isActivityMode()
	{
		return ActivityManager.Instance.IsPreActivityMode || GameDataManager.getVali(G_DataType.MODE, false) == 4;
	}

	public void OpenActivity()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank(string.Empty, "role");
	}

	/// <summary>
	/// A null target hides the guide finger. Otherwise the finger is placed on the transform at the
	/// given offset.
	/// </summary>
	private void GuidAs(Transform tran, Vector3 pos)
	{
		if (tran == null)
		{
			mBtnStartGuidStep.Hide();
		}
		else
		{
			mBtnStartGuidStep.Show(tran, pos);
		}
	}

	/// <summary>
	/// The ad is skipped while a guide finger is visible, so guides take priority over it.
	/// </summary>
	private void ShowAd()
	{
		if (!mBtnStartGuidStep.isShow())
		{
			UIUtil.ShowInitAdByPosition(UIPositionAdID.选人界面);
		}
	}

	public void onPetClick()
	{
		Hide(false);
		PetChooseUIV2.Show(-1);
	}

	public void onRiderClick()
	{
		Hide(false);
		RiderUI.Show(-1);
	}

	public void OnProperty()
	{
		Hide(true);
		UIMainPanel.Show((int)mCurShownRoleId, UIMainPanelSelectType.属性, UIMainPanelPageType.人物属性);
	}

	/// <summary>
	/// Static, so other panels can call it. With outside set it also hides the avatar chooser
	/// module.
	/// </summary>
	public static void Hide(bool outside)
	{
		UIManager.instance.HidePanel("MainPanel");
		if (outside)
		{
			UIAvatarChooseController.Instance.Hide();
		}
	}

	public void OnClose()
	{
		// A guide that is forced on blocks closing. Both the guide and the choose panel stay open.
		if (!mBtnStartGuidStep.isForceShow())
		{
			mBtnStartGuidStep.Hide();
			UIChoosePanel.instance.OnClose();
		}
	}

	public void OnPet()
	{
		UIManager.instance.ShowPanel("PetChooseUIV2");
	}

	public void PlayWin()
	{
		MusicManager.instance.PlayWin();
	}

	/// <summary>
	/// When a version update has been confirmed, the newer main panel opens on the role tab.
	/// Otherwise the choose panel opens.
	/// </summary>
	public static void Show(bool isGameBack = false)
	{
		if (DataController.instance.isConfirmVerUpdate)
		{
			UIMainPanel.Show(0, UIMainPanelSelectType.角色, UIMainPanelPageType.普通);
		}
		else
		{
			UIChoosePanel.Show(isGameBack);
		}
	}

	public void ShowPage(bool isReserve)
	{
		times++;
		// Hooks the avatar list so a tap in it calls SetChooseRole with the list index.
		UIAvatarChooseController.Instance.RegisterEvent(delegate(int index)
		{
			SetChooseRole(index);
		});
		UIAvatarChooseController.Instance.OnShowModule(SelectAvatarItemType.人物);
		UnityEngine.Random.Range(0, 100);
		DataController.instance.getMainPageJumpRate(0);
		// This sets the local isReserve when the jump-page show limit has been reached. Nothing
		// else in the method reads the value.
		if (DataController.instance.GetJumpPageShowTimes(6) <= JumpToPageUI.jumpCount)
		{
			isReserve = true;
		}
		if (!isCurRolePackage)
		{
			RoleManager.instance.getRoleAttr((int)mCurShownRoleId);
			// Index -1 is passed to the chooser when a real role is shown.
			UIAvatarChooseController.Instance.OnSelect(-1, true);
		}
	}

	private void JumpToSkinResult(bool result)
	{
		if (result)
		{
			OnSelectSkin();
		}
	}

	private void JumpToPetResult(bool result)
	{
		if (result)
		{
			OnSelectPet();
		}
	}

	private void JumpToRiderResult(bool result)
	{
		if (result)
		{
			OnSelectRide();
		}
	}

	/// <summary>
	/// With the random-role setting on and not in pure mode, there is a 70% chance (0 to 69 out of
	/// 0 to 99), outside activity mode, of jumping to a random locked role. For example, with
	/// roleCount 5 and only ids 101 and 103 locked, the list is [1, 3] and one of them is picked.
	/// If every role is owned, the current id is kept. The page is refreshed whenever the setting
	/// is on.
	/// </summary>
	public void RandomRole()
	{
		if (DataController.instance.GetRandomRole(true) && !DataController.instance.IsPure)
		{
			if (UnityEngine.Random.Range(0, 100) < 70 && !isActivityMode())
			{
				ItemID itemID = mCurShownRoleId;
				List<int> list = new List<int>();
				for (int i = 0; i < roleCount; i++)
				{
					if (ItemManager.instance.GetItem((ItemID)(100 + i)).Count <= 0)
					{
						list.Add(i);
					}
				}
				if (list.Count > 0)
				{
					itemID = (ItemID)(100 + list[UnityEngine.Random.Range(0, list.Count)]);
				}
				mCurShownRoleId = itemID;
				Cur_Order = m_RoleOrder.IndexOf((int)mCurShownRoleId);
				UIAvatarChooseController.Instance.OnSelect((int)(mCurShownRoleId - 100), true);
			}
			RefreshPage();
		}
	}

	/// <summary>
	/// The currency and VIP labels are drawn first, then the role part with select set to true,
	/// which reloads the model and plays the role sound.
	/// </summary>
	private void RefreshPage()
	{
		RefreshCoin();
		RefreshDiamond();
		RefreshMainUIVipInfo();
		RefreshRoleInfo(true);
	}

	private void RefreshCoin()
	{
		mTopInfo.labCoin.text = ItemManager.instance.GetItem(ItemID.金币).Count.ToString();
	}

	private void RefreshDiamond()
	{
		mTopInfo.labDiamond.text = ItemManager.instance.GetItem(ItemID.钻石).Count.ToString();
	}

	/// <summary>
	/// For a real role it fills the health bar from the current level's blood value and shows the
	/// download block when no model is present. It then tells listeners which role is chosen. The
	/// package slot shows a fixed value of 5 and no download block. The select flag controls
	/// whether the model and sound are reloaded. The dots, price buttons and description are always
	/// redrawn.
	/// </summary>
	private void RefreshRoleInfo(bool select)
	{
		if (!isCurRolePackage)
		{
			Item item = ItemManager.instance.GetItem(mCurShownRoleId);
			RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
			RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(item.itemId, item.Level);
			RefreshBlood(roleLevelAttr.blood);
			if (RoleModelManager.Instance.HasRoleModel((int)mCurShownRoleId))
			{
				mButtonInfo.rlDownload.SetActive(false);
			}
			else
			{
				mButtonInfo.rlDownload.SetActive(true);
			}
			mChooseRoleEvt.curItemId = item.itemId;
			mChooseRoleEvt.mType = SelectAvatarItemType.人物;
			GameEventDispatcher.dispatcherEvent(null, mChooseRoleEvt);
		}
		else
		{
			RefreshBlood(5);
			mButtonInfo.rlDownload.SetActive(false);
		}
		if (select)
		{
			RefreshRoleModel();
			PlaySelectRoleSound();
		}
		RefreshDots();
		RefreshPayInfo();
		RefreshDesc();
	}

	private void RefreshDesc()
	{
		if (isCurRolePackage)
		{
			mTopInfo.mDesc.labName.text = "人物大礼包";
			mTopInfo.mDesc.labDesc.text = "立即拥有全部明星角色及技能";
		}
		else
		{
			Item item = ItemManager.instance.GetItem(mCurShownRoleId);
			mTopInfo.mDesc.labName.text = item.name;
			mTopInfo.mDesc.labDesc.text = "  " + item.description;
		}
	}

	/// <summary>
	/// The old model is destroyed before the new one is made, so only one model sits in the
	/// container. The package uses the gift model and gift placement. A role uses its prefab
	/// placement, or its default object shown as a texture.
	/// </summary>
	private void RefreshRoleModel()
	{
		UnityEngine.Object.Destroy(roleModel);
		PosInfo posInfo = null;
		if (isCurRolePackage)
		{
			roleModel = RoleManager.instance.getRoleGiftModel();
			posInfo = roleGiftPosInScene;
			m_RoleGift.isEnabled = true;
		}
		else
		{
			m_RoleGift.isEnabled = false;
			RoleModelItem roleModelItem = RoleModelManager.Instance.loadRoleModel((int)(mCurShownRoleId - 100));
			if (roleModelItem.isPrefab)
			{
				roleModel = roleModelItem.prefab;
				posInfo = roleModelPosInScene;
			}
			else
			{
				roleModel = roleModelItem.defaultObj.gameObject;
				roleModelItem.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
				posInfo = roleDefaultPosInScene;
			}
		}
		// Puts the model on the UI1 layer, presumably so the model camera draws it. The scale is
		// uniform, taken from posInfo.size.
		NGUITools.SetLayer(roleModel, LayerMask.NameToLayer("UI1"));
		roleModel.transform.parent = tranModelContainer;
		roleModel.transform.localScale = Vector3.one * posInfo.size;
		roleModel.transform.localPosition = posInfo.pos;
		roleModel.transform.localEulerAngles = posInfo.rotate;
		// The role index is passed one-based: for id 102 the argument is 3.
		roleModel.SendMessage("playSelectRoleAni", (int)(mCurShownRoleId - 100 + 1), SendMessageOptions.DontRequireReceiver);
		roleModel.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
		PlaySelect();
	}

	/// <summary>
	/// Called after navigation. On the package slot it plays the "ALL" state of the gift model's
	/// Animator.
	/// </summary>
	private void RoleGiftPlayAllAni()
	{
		if (isCurRolePackage)
		{
			Animator component = roleModel.GetComponent<Animator>();
			component.Play("ALL");
		}
	}

	/// <summary>
	/// Runs when the gift dialog closes. On the package slot the model switches to "Rock2", and the
	/// result is then handled like any role gift purchase.
	/// </summary>
	private void RoleGiftCallBack(bool result)
	{
		if (isCurRolePackage)
		{
			Animator component = roleModel.GetComponent<Animator>();
			component.Play("Rock2");
		}
		OnRoleGiftResult(result, -1, -1);
	}

	/// <summary>
	/// Cancels any pending delayed gift dialog so only one opens. It locks the buttons, plays the
	/// opening animation and shows the all-roles gift after 0.5 s. ShowDialog then releases the
	/// lock.
	/// </summary>
	public void OnClickRoleGift()
	{
		CancelInvoke("ShowAllRoleGift");
		CancelInvoke("ShowClassicRoleGift");
		lockButton = true;
		Animator component = roleModel.GetComponent<Animator>();
		component.Play("OpenAni");
		Invoke("ShowAllRoleGift", 0.5f);
	}

	/// <summary>
	/// Builds the unlock price display from a pay config. Coin price takes precedence over diamond
	/// price, so the currency shown is coin, then diamond, otherwise none. flag2 means a money
	/// price and flag means a fragment price. The branches are checked in order: currency plus
	/// money, money plus fragment, currency plus fragment, currency only, money only, fragment
	/// only, and finally free. For example, coin 0, diamond 300 and money 6 takes the first branch:
	/// "x300" with a diamond icon, and a second line showing the money price. When currency, money
	/// and fragment prices are all set, the first branch wins and the fragment price is not shown.
	/// </summary>
	private void RefreshPay(PayConfigItem mPayItem)
	{
		mButtonInfo.rlPayUpgrade.SetActive(false);
		mButtonInfo.rlPay1.SetActive(true);
		mButtonInfo.rlPay2.SetActive(false);
		mButtonInfo.rlNums.SetActive(false);
		m_UpgradeProperty.SetActive(false);
		// Resets the first price block to its default position. The branches with a second price
		// line move it to m_Pay1Pos2.
		m_Pay1Price.transform.localPosition = m_Pay1Pos1;
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		ItemID itemID = ItemID.其他1;
		int num = 0;
		if (mPayItem.priceInCoin > 0)
		{
			itemID = ItemID.金币;
			num = mPayItem.priceInCoin;
		}
		else if (mPayItem.priceInDiamond > 0)
		{
			itemID = ItemID.钻石;
			num = mPayItem.priceInDiamond;
		}
		if (mPayItem.priceInMoney > 0f)
		{
			flag2 = true;
		}
		if (mPayItem.priceInFragment > 0 && mPayItem.buyInFragmentId > 0)
		{
			flag = true;
		}
		if (itemID == ItemID.其他1 && !flag2 && !flag)
		{
			flag3 = true;
		}
		mButtonInfo.labNote.text = UIUtil.GetBuyBtnText();
		if (flag2 && itemID != ItemID.其他1)
		{
			mButtonInfo.labMoney.gameObject.SetActive(false);
			mButtonInfo.labNote.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
			mButtonInfo.labPrice.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemID).spriteName;
			mButtonInfo.labPrice.text = "x" + num;
			mButtonInfo.rlPay2.SetActive(true);
			mButtonInfo.spPay2Logo.gameObject.SetActive(false);
			mButtonInfo.labPay2Price.text = "或 " + mPayItem.priceInMoney + " 元";
			m_Pay1Price.transform.localPosition = m_Pay1Pos2;
		}
		else if (flag2 && flag)
		{
			mButtonInfo.labMoney.gameObject.SetActive(false);
			mButtonInfo.labNote.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
			mButtonInfo.labPrice.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
			mButtonInfo.labPrice.text = "x" + mPayItem.priceInFragment;
			mButtonInfo.rlPay2.SetActive(true);
			mButtonInfo.spPay2Logo.gameObject.SetActive(false);
			mButtonInfo.labPay2Price.text = "或 " + mPayItem.priceInMoney + " 元";
			m_Pay1Price.transform.localPosition = m_Pay1Pos2;
		}
		else if (itemID != ItemID.其他1 && flag)
		{
			mButtonInfo.labMoney.gameObject.SetActive(false);
			mButtonInfo.labNote.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
			mButtonInfo.labPrice.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemID).spriteName;
			mButtonInfo.labPrice.text = "x" + num;
			mButtonInfo.rlPay2.SetActive(true);
			mButtonInfo.spPay2Logo.gameObject.SetActive(true);
			mButtonInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
			// Shows owned fragments against the required count, for example "或 12/30".
			mButtonInfo.labPay2Price.text = "或 " + ItemManager.instance.GetItem(mPayItem.buyInFragmentId).Count + "/" + mPayItem.priceInFragment;
		}
		else if (itemID != ItemID.其他1)
		{
			mButtonInfo.labMoney.gameObject.SetActive(false);
			mButtonInfo.labNote.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.gameObject.SetActive(true);
			mButtonInfo.labPrice.gameObject.SetActive(true);
			mButtonInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemID).spriteName;
			mButtonInfo.labPrice.text = "x" + num;
		}
		else if (flag2)
		{
			mButtonInfo.rlPay1.SetActive(false);
			mButtonInfo.rlPayUpgrade.SetActive(true);
			mButtonInfo.labPayAnnotate.gameObject.SetActive(true);
			mButtonInfo.labUpgrade.text = UIUtil.GetBuyBtnTextNoSpace();
			if (DataController.instance.IsUseValidateUI())
			{
				mButtonInfo.labPayAnnotate.text = mPayItem.priceInMoney + "元";
				mButtonInfo.labUpgrade.transform.localPosition = posValidateBtInfo;
				mButtonInfo.labPayAnnotate.transform.parent = mButtonInfo.btnUpgrade.transform;
				mButtonInfo.labPayAnnotate.transform.localPosition = posValidatePrice;
			}
			else
			{
				mButtonInfo.labPayAnnotate.text = "价格：" + mPayItem.priceInMoney + "元";
				mButtonInfo.labUpgrade.transform.localPosition = posGetBtInfo;
				mButtonInfo.labPayAnnotate.transform.parent = mTopInfo.mDesc.rlContent.transform;
				mButtonInfo.labPayAnnotate.transform.localPosition = posGetPrice;
			}
		}
		else if (flag)
		{
			mButtonInfo.labMoney.gameObject.SetActive(true);
			mButtonInfo.labNote.gameObject.SetActive(false);
			mButtonInfo.spCurrencyLogo.gameObject.SetActive(false);
			mButtonInfo.labPrice.gameObject.SetActive(false);
			mButtonInfo.labMoney.text = "碎片兑换";
			mButtonInfo.rlPay2.SetActive(true);
			mButtonInfo.spPay2Logo.gameObject.SetActive(true);
			mButtonInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).spriteName;
			mButtonInfo.labPay2Price.text = ItemManager.instance.GetItem(mPayItem.buyInFragmentId).Count + "/" + mPayItem.priceInFragment;
		}
		else
		{
			mButtonInfo.rlPay1.SetActive(false);
			mButtonInfo.rlPayUpgrade.SetActive(true);
			mButtonInfo.labUpgrade.transform.localPosition = posGetBtInfo;
			mButtonInfo.labUpgrade.text = "免费解锁";
		}
		if (DataController.instance.isOneOfFourChannel())
		{
			bool flag4 = false;
			string text = "";
			// The result depends only on whether the pay config id is a key of DifferenceDescIds.
			// When it is, the loop breaks on its first pass.
			for (int i = 0; i < DifferenceDescIds.Keys.Count; i++)
			{
				if (DifferenceDescIds.ContainsKey(mPayItem.id))
				{
					flag4 = true;
					text = DifferenceDescIds[mPayItem.id];
					break;
				}
			}
			if (flag4)
			{
				mButtonInfo.labPayChargeName.gameObject.SetActive(true);
				mButtonInfo.labPayChargeName.text = text;
			}
			else
			{
				mButtonInfo.labPayChargeName.gameObject.SetActive(false);
			}
		}
		else
		{
			mButtonInfo.labPayChargeName.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// It first hides both price annotations and resets the main button. It then picks one of three
	/// layouts: the package slot, a locked role (via RefreshPay with the unlock config), or an
	/// owned role (upgrade or max level).
	/// </summary>
	private void RefreshPayInfo()
	{
		mButtonInfo.btnUpgrade.gameObject.SetActive(true);
		if (mButtonInfo.labPayAnnotate != null)
		{
			mButtonInfo.labPayAnnotate.gameObject.SetActive(false);
		}
		if (mButtonInfo.labPayAnnotateQuick != null)
		{
			mButtonInfo.labPayAnnotateQuick.gameObject.SetActive(false);
		}
		Item item = ItemManager.instance.GetItem(mCurShownRoleId);
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
		// The quick upgrade button appears only for an owned real role below its max level. When
		// it is present, the two buttons are placed at x = -160 and x = +160. When it is absent,
		// the main button is centred.
		if (!isCurRolePackage && item.Count > 0 && item.Level < roleAttr.maxLevel)
		{
			mButtonInfo.btnQuickUpgrade.gameObject.SetActive(true);
		}
		else
		{
			mButtonInfo.btnQuickUpgrade.gameObject.SetActive(false);
		}
		if (mButtonInfo.btnQuickUpgrade.gameObject.activeSelf)
		{
			PayConfigItem payConfig = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
			string annotateText = DataController.instance.GetAnnotateText(payConfig);
			mButtonInfo.btnQuickUpgrade.transform.localPosition = new Vector3(160f, 0f, 0f);
			mButtonInfo.btnUpgrade.transform.localPosition = new Vector3(-160f, 0f, 0f);
			mButtonInfo.btnQuickUpgrade.transform.localPosition = new Vector3(160f, 0f, 0f);
			mButtonInfo.btnUpgrade.transform.localPosition = new Vector3(-160f, 0f, 0f);
			mButtonInfo.labQuickUpgradeDesc.text = "人物一键满级(优惠)";
			mButtonInfo.labQuickUpgradeDesc.gameObject.SetActive(true);
			mButtonInfo.labPayAnnotateQuick.gameObject.SetActive(true);
			if (DataController.instance.IsUseValidateUI())
			{
				mButtonInfo.labPayAnnotateQuick.text = annotateText;
				mButtonInfo.labQuickUpgrade.text = "购买";
				mButtonInfo.labQuickUpgrade.transform.localPosition = posValidateBtInfo;
				mButtonInfo.labPayAnnotateQuick.transform.parent = mButtonInfo.btnQuickUpgrade.transform;
				mButtonInfo.labPayAnnotateQuick.transform.localPosition = posValidatePrice;
			}
			else
			{
				mButtonInfo.labPayAnnotateQuick.text = annotateText + "一键满级";
				mButtonInfo.labQuickUpgrade.text = "获取";
				mButtonInfo.labQuickUpgrade.transform.localPosition = posGetBtInfo;
				mButtonInfo.labPayAnnotateQuick.transform.parent = mTopInfo.mDesc.rlContent.transform;
				mButtonInfo.labPayAnnotateQuick.transform.localPosition = posGetPrice;
			}
		}
		else
		{
			mButtonInfo.btnUpgrade.transform.localPosition = Vector3.zero;
		}
		if (isCurRolePackage)
		{
			mButtonInfo.rlPay1.SetActive(false);
			mButtonInfo.rlPay2.SetActive(false);
			mButtonInfo.rlPayUpgrade.SetActive(true);
			m_UpgradeProperty.SetActive(false);
			mButtonInfo.rlNums.SetActive(false);
			string giftPaymentNote = DataController.instance.GetGiftPaymentNote("rolegift_all");
			if (DataController.instance.IsUseValidateUI())
			{
				mButtonInfo.labPayAnnotate.gameObject.SetActive(true);
				mButtonInfo.labPayAnnotate.text = giftPaymentNote;
				mButtonInfo.labUpgrade.text = "购买";
				mButtonInfo.labUpgrade.transform.localPosition = posValidateBtInfo;
				mButtonInfo.labPayAnnotate.transform.parent = mButtonInfo.btnUpgrade.transform;
				mButtonInfo.labPayAnnotate.transform.localPosition = posValidatePrice;
			}
			else
			{
				mButtonInfo.labPayAnnotate.gameObject.SetActive(false);
				mButtonInfo.labPayAnnotate.text = "";
				mButtonInfo.labUpgrade.text = "获取";
				mButtonInfo.labUpgrade.transform.localPosition = posGetBtInfo;
				mButtonInfo.labPayAnnotate.transform.parent = mButtonInfo.btnUpgrade.transform;
				mButtonInfo.labPayAnnotate.transform.localPosition = posGetPrice;
			}
		}
		else if (item.Count <= 0)
		{
			PayConfigItem payConfig2 = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
			RefreshPay(payConfig2);
		}
		else
		{
			mButtonInfo.rlPay1.SetActive(false);
			mButtonInfo.rlPay2.SetActive(false);
			mButtonInfo.rlPayUpgrade.SetActive(true);
			// At max level the main button is hidden in favour of the property upgrade block while
			// the fight level can still rise. Once the fight level is maxed, the button comes
			// back.
			if (item.Level >= roleAttr.maxLevel)
			{
				mButtonInfo.rlNums.SetActive(false);
				mButtonInfo.labUpgrade.transform.localPosition = posGetBtInfo;
				mButtonInfo.labUpgrade.text = "已满级";
				if (RolePropertyManager.instance.FightLevel < RolePropertyManager.instance.MaxLevel)
				{
					m_UpgradeProperty.SetActive(true);
					mButtonInfo.btnUpgrade.gameObject.SetActive(false);
				}
				else
				{
					m_UpgradeProperty.SetActive(false);
					mButtonInfo.btnUpgrade.gameObject.SetActive(true);
				}
			}
			else
			{
				m_UpgradeProperty.SetActive(false);
				mButtonInfo.labUpgrade.transform.localPosition = posGetBtInfo;
				mButtonInfo.labUpgrade.text = "升 级";
				mButtonInfo.rlNums.SetActive(!DataController.instance.IsPure);
				// Shows the number of levels left. For example, maxLevel 10 at level 4 shows "6".
				mButtonInfo.labNum.text = (roleAttr.maxLevel - item.Level).ToString();
			}
		}
	}

	/// <summary>
	/// Lights the first `blood` sprites and darkens the rest. For example, blood 3 with 5 sprites
	/// gives 3 lit and 2 dark. A value of zero or less darkens all of them.
	/// </summary>
	private void RefreshBlood(int blood)
	{
		int count = mTopInfo.spBloods.Count;
		for (int i = 0; i < count; i++)
		{
			if (blood > i)
			{
				mTopInfo.spBloods[i].spriteName = "blood_light";
			}
			else
			{
				mTopInfo.spBloods[i].spriteName = "blood_dark";
			}
		}
	}

	private void RefreshDots()
	{
		int count = mButtonInfo.nodes.Count;
		for (int i = 0; i < count; i++)
		{
			// The lit dot is the role's position in m_RoleOrder, or the last dot for the package
			// slot. If the id is not in m_RoleOrder, IndexOf gives -1 and no dot is lit.
			if ((!isCurRolePackage && m_RoleOrder.IndexOf((int)mCurShownRoleId) == i) || (isCurRolePackage && i == count - 1))
			{
				mButtonInfo.nodes[i].spriteName = "zhujiemian_8";
			}
			else
			{
				mButtonInfo.nodes[i].spriteName = "zhujiemian_9";
			}
		}
	}

	/// <summary>
	/// Rebuilds the page dots: one per role, plus one for the package slot while some role is
	/// locked and the all-roles gift is not bought. Callers rerun it after a package purchase so
	/// that dot disappears.
	/// </summary>
	private void CreateNodes()
	{
		int num = roleCount;
		for (int i = 0; i < mButtonInfo.nodes.Count; i++)
		{
			if (mButtonInfo.nodes[i] != null)
			{
				UnityEngine.Object.Destroy(mButtonInfo.nodes[i].gameObject);
			}
		}
		mButtonInfo.nodes.Clear();
		if (!checkHasAllRoleUnlocked() && !DataController.instance.CheckGiftIsBuy("rolegift_all"))
		{
			num++;
		}
		for (int i = 0; i < num; i++)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = "node-" + (i + 1);
			UISprite uISprite = gameObject.AddComponent<UISprite>();
			uISprite.transform.parent = mButtonInfo.nodesContainer;
			uISprite.atlas = mButtonInfo.spCurrencyLogo.atlas;
			uISprite.SetDimensions(28, 28);
			uISprite.transform.localScale = Vector3.one;
			// Dots are 40 apart and centred on roleCount, not on num. With roleCount 5, x runs
			// -80, -40, 0, 40, 80, and a sixth package dot sits at 120.
			uISprite.transform.localPosition = new Vector3(((float)i - (float)(roleCount - 1) / 2f) * 40f, 0f, 0f);
			mButtonInfo.nodes.Add(uISprite);
		}
	}

	private bool checkHasAllRoleUnlocked()
	{
		return RoleManager.instance.isAllRoleGot();
	}

	private void PlaySelect()
	{
		if (roleModel != null)
		{
			roleModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
		}
	}

	private void PlayUpgrade()
	{
		if (roleModel != null)
		{
			roleModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The rider flag shows while riders remain to collect, outside pure mode. The property flag is
	/// left to the channel check only when an upgradable attribute exists.
	/// </summary>
	private void CheckButtonFlag()
	{
		mTopInfo.rlFlagRider.SetActive(!RiderManager.instance.isAllRiderGot() && !DataController.instance.IsPure);
		if (mTopInfo.rlPropertyFlag != null)
		{
			if (RolePropertyManager.instance.HasUpgradeAttr())
			{
				ChannelUIController.CheckCanShowDot(mTopInfo.rlPropertyFlag);
			}
			else
			{
				mTopInfo.rlPropertyFlag.SetActive(false);
			}
		}
	}

	private void OnShowGift(bool result)
	{
		if (result)
		{
			ShowGiftPushTimes++;
		}
	}

	/// <summary>
	/// Does nothing while lockButton is set. The package slot opens the role gift. An owned role
	/// below max level closes this panel and opens the upgrade view, and at max level nothing
	/// happens. A locked role with an id from 明星大乱斗 up to, but not including, 杯酒人生 opens the new
	/// year gift. Any other locked role starts payment to unlock at its minimum level.
	/// </summary>
	public void OnUpgrade()
	{
		if (!lockButton)
		{
			DebugLog.SendButtonLog(ButtonID.角色, string.Empty);
			if (isCurRolePackage)
			{
				GiftUI.Show(GiftType.人物礼包, RoleGiftCallBack);
				return;
			}
			Item item = ItemManager.instance.GetItem(mCurShownRoleId);
			RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
			if (item.Count > 0)
			{
				if (roleAttr.maxLevel <= item.Level)
				{
					return;
				}
				Hide(true);
				UpgradeUI.Show(item.itemId);
			}
			else
			{
				if (item.itemId >= (int)ItemID.明星大乱斗 && item.itemId < (int)ItemID.杯酒人生)
				{
					OnClickNewYearGift();
					return;
				}
				PayConfigItem payConfig = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
				RoleUpgradeManager.dealPay(payConfig, mCurShownRoleId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.人物选择界面);
			}
		}
	}

	/// <summary>
	/// Runs the quick upgrade payment with the role's max level as the target.
	/// </summary>
	public void QuickUpgrade()
	{
		Item item = ItemManager.instance.GetItem(mCurShownRoleId);
		RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
		PayConfigItem payConfig = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
		RoleUpgradeManager.dealPay(payConfig, mCurShownRoleId, roleAttr.maxLevel, DealRoleReason.QuickUpgrade, PayPos.人物选择界面);
	}

	/// <summary>
	/// On success the page leaves the package slot. The shown id is reset to 小A when it is the
	/// package sentinel (100 + roleCount or above), so later lookups get a real role. The dots are
	/// rebuilt and the page redrawn.
	/// </summary>
	public void OnRoleGiftResult(bool result, int param1, int param2)
	{
		if (result)
		{
			MusicManager.instance.PlayGetReward();
			if ((int)mCurShownRoleId >= 100 + roleCount)
			{
				mCurShownRoleId = ItemID.小A;
			}
			isCurRolePackage = false;
			CreateNodes();
			RefreshPage();
		}
	}

	public void OnSelectSkin()
	{
		if (isCurRolePackage)
		{
			OnUpgrade();
		}
		else
		{
			Hide(false);
			GameObject.Find("Start").SendMessage("cameraToRole");
		}
	}

	public void OnSelectWeapon()
	{
		UIWeaponPanel.Show(WeaponFrom.选人界面, WeaponManager.instance.CurrentWeaponId);
	}

	public void OnSelectPet()
	{
		Hide(false);
		PetChooseUIV2.Show(-1);
	}

	public void OnSelectRide()
	{
		Hide(false);
		RiderUI.Show(-1);
	}

	/// <summary>
	/// Steps backwards through m_RoleOrder and wraps from the first role. When the package is still
	/// on offer, it stops on the package slot (Cur_Order = Count) before wrapping. For example,
	/// with order [100, 101, 102], pressing back from index 0 lands on the package, and the next
	/// back press (Cur_Order 3 &gt; 0) goes to index 2.
	/// </summary>
	public void OnPreRole()
	{
		lockButton = false;
		if (Cur_Order <= 0)
		{
			if (!isCurRolePackage && !checkHasAllRoleUnlocked())
			{
				if (!DataController.instance.CheckGiftIsBuy("rolegift_all"))
				{
					isCurRolePackage = true;
					mCurShownRoleId = (ItemID)(100 + roleCount);
					Cur_Order = m_RoleOrder.Count;
					// The automatic gift prompt opens only while the saved NoteBuyRoleGift value
					// is zero or below.
					if (GameDataManager.getVali(G_DataType.NoteBuyRoleGift, false) <= 0)
					{
						ShowNoteBuyRoleGift(true);
					}
				}
				else
				{
					Cur_Order = m_RoleOrder.Count - 1;
					mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
					isCurRolePackage = false;
				}
			}
			else
			{
				Cur_Order = m_RoleOrder.Count - 1;
				mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
				isCurRolePackage = false;
			}
		}
		else
		{
			Cur_Order--;
			mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
			isCurRolePackage = false;
		}
		MusicManager.instance.PlayChangePage();
		UIAvatarChooseController.Instance.OnSelect((int)(mCurShownRoleId - 100), true);
		RefreshRoleInfo(true);
		RoleGiftPlayAllAni();
	}

	/// <summary>
	/// The mirror of OnPreRole. Past the last role it stops on the package slot when that is on
	/// offer. From the package slot, whose flag is now set, it wraps to index 0.
	/// </summary>
	public void OnNextRole()
	{
		lockButton = false;
		if (Cur_Order >= m_RoleOrder.Count - 1)
		{
			if (!isCurRolePackage && !checkHasAllRoleUnlocked())
			{
				if (!DataController.instance.CheckGiftIsBuy("rolegift_all"))
				{
					isCurRolePackage = true;
					mCurShownRoleId = (ItemID)(100 + roleCount);
					Cur_Order = m_RoleOrder.Count;
					if (GameDataManager.getVali(G_DataType.NoteBuyRoleGift, false) <= 0)
					{
						ShowNoteBuyRoleGift(true);
					}
				}
				else
				{
					Cur_Order = 0;
					mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
					isCurRolePackage = false;
				}
			}
			else
			{
				Cur_Order = 0;
				mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
				isCurRolePackage = false;
			}
		}
		else
		{
			Cur_Order++;
			mCurShownRoleId = (ItemID)m_RoleOrder[Cur_Order];
			isCurRolePackage = false;
		}
		// For the package slot this passes roleCount as the chooser index.
		UIAvatarChooseController.Instance.OnSelect((int)(mCurShownRoleId - 100), true);
		MusicManager.instance.PlayChangePage();
		RefreshRoleInfo(true);
		RoleGiftPlayAllAni();
	}

	/// <summary>
	/// The chooser index maps directly to id 100 + index, and index == roleCount selects the
	/// package. For the package, IndexOf returns -1 unless the sentinel id is in m_RoleOrder. Next
	/// then steps to index 0, and Pre goes to the last role.
	/// </summary>
	private void SetChooseRole(int index)
	{
		mCurShownRoleId = (ItemID)(100 + index);
		Cur_Order = m_RoleOrder.IndexOf((int)mCurShownRoleId);
		if (index == roleCount)
		{
			isCurRolePackage = true;
			if (GameDataManager.getVali(G_DataType.NoteBuyRoleGift, false) <= 0)
			{
				ShowNoteBuyRoleGift(true);
			}
		}
		else
		{
			isCurRolePackage = false;
		}
		MusicManager.instance.PlayChangePage();
		RefreshRoleInfo(true);
	}

	/// <summary>
	/// Cancels any pending prompt first. With force set, the dialog opens at once. Otherwise the
	/// buttons lock and the dialog opens after 1.3 s through ShowDialog.
	/// </summary>
	public void ShowNoteBuyRoleGift(bool allGift, bool force = false)
	{
		CancelInvoke("ShowAllRoleGift");
		CancelInvoke("ShowClassicRoleGift");
		if (force)
		{
			GiftType type = (!allGift) ? GiftType.人物经典礼包 : GiftType.人物礼包;
			ShowDialog(type);
		}
		else
		{
			lockButton = true;
			if (allGift)
			{
				Invoke("ShowAllRoleGift", 1.3f);
			}
			else
			{
				Invoke("ShowClassicRoleGift", 1.3f);
			}
		}
	}

	private void ShowAllRoleGift()
	{
		ShowDialog(GiftType.人物礼包);
	}

	private void ShowClassicRoleGift()
	{
		ShowDialog(GiftType.人物经典礼包);
	}

	/// <summary>
	/// Clears the lock even when no dialog opens. The dialog appears only if the package slot is
	/// still selected and the panel is active, so moving to a role during the delay stops it.
	/// </summary>
	public void ShowDialog(GiftType type)
	{
		lockButton = false;
		if (isCurRolePackage && base.gameObject.activeSelf)
		{
			GiftUI.Show(type, RoleGiftCallBack);
		}
	}

	private void OnNoteBuyRoleGiftResult(bool result)
	{
		if (result)
		{
			OnUpgrade();
		}
	}

	private void PlaySelectRoleSound()
	{
		if (isCurRolePackage)
		{
			MusicManager.instance.PlayRoleGift();
		}
		else
		{
			MusicManager.instance.PlayerRoleSound((int)(mCurShownRoleId - 100));
		}
	}

	public void ShowTask()
	{
		if (!lockButton)
		{
			UIChoosePanel.instance.is_ShowStartGameFinger = true;
			AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "任务按钮");
			UIManager.instance.ShowPanel("BearTaskPanel", 1000);
		}
	}

	/// <summary>
	/// Returns false after asking to download when a role-tagged item has no local model. The
	/// confirm callback starts the download.
	/// </summary>
	public bool CheckRoleModel()
	{
		Item item = ItemManager.instance.GetItem(mCurShownRoleId);
		if (item.tag == "role" && !RoleModelManager.Instance.HasRoleModel(item.itemId))
		{
			Debug.Log("提示下载人物");
			NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadRoleCallBack);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only an owned role whose model is present starts a game. Mode 1 enters the game scene, mode
	/// 2 opens the special level or the map, and mode 4 with a TelCharge activity enters the game
	/// scene. The panel is hidden after each of these paths. A locked role opens the lock view
	/// instead.
	/// </summary>
	public void StartGame()
	{
		DebugLog.SendButtonLog(ButtonID.开打, string.Empty);
		if (isCurRolePackage)
		{
			ShowNoteBuyRoleGift(true);
		}
		else
		{
			Item item = ItemManager.instance.GetItem(mCurShownRoleId);
			if (item.Count > 0)
			{
				if (!CheckRoleModel())
				{
					return;
				}
				MusicManager.instance.PauseBGM();
				// The chosen role id is saved before the scene or map is changed.
				saveRoleUIData();
				if (GameDataManager.getVali(G_DataType.MODE, false) == 1)
				{
					Hide(true);
					if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
					{
						UIManager.instance.HidePanel(PetAtlasUI.Name, true);
					}
					LTUIInterface.instance.GotoGameScene();
				}
				else if (GameDataManager.getVali(G_DataType.MODE, false) == 2)
				{
					if (SelectModelUI.isSpecialLevel)
					{
						AldeniaManager.instance.logSender.SendTmpLog(1, 1, -1);
						ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
					}
					else
					{
						UIMapManager.instance.ShowMap();
					}
				}
				else if (GameDataManager.getVali(G_DataType.MODE, false) == 4)
				{
					switch ((ActivityType)GameDataManager.getVali(G_DataType.ActivityType, false))
					{
					case ActivityType.TelCharge:
						LTUIInterface.instance.GotoGameScene();
						break;
					case ActivityType.RedPaper:
						break;
					}
				}
				Hide(true);
			}
			else
			{
				LockRoleViewUI.Show(item.itemId, BackFromLockRoleView);
			}
		}
	}

	public void DownloadRole()
	{
		if (!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络异常，请检查网络");
		}
		else
		{
			OnConfirmDownloadRoleCallBack(true);
		}
	}

	private void OnConfirmDownloadRoleCallBack(bool result)
	{
		if (result)
		{
			DownRoleModelUI.DownloadRole((int)mCurShownRoleId);
		}
	}

	/// <summary>
	/// When the lock view returns false, one of the owned roles is picked at random and shown.
	/// </summary>
	public void BackFromLockRoleView(bool result)
	{
		if (!result)
		{
			int num = RoleManager.instance.getRoleCount();
			List<int> list = new List<int>();
			for (int i = 0; i < num; i++)
			{
				if (ItemManager.instance.GetItem((ItemID)(100 + i)).Count > 0)
				{
					list.Add(i);
				}
			}
			int index = list[UnityEngine.Random.Range(0, list.Count)];
			mCurShownRoleId = (ItemID)(100 + index);
			Cur_Order = m_RoleOrder.IndexOf((int)mCurShownRoleId);
			RefreshPage();
		}
	}

	public void saveRoleUIData()
	{
		DataController.instance.SaveGameData((int)mCurShownRoleId);
	}

	public void ShowShop()
	{
		StoreUI.Show();
	}

	public void BuyGift()
	{
		RoleUpgradeManager.dealBuySuperRoleGift(PayPos.人物选择界面, delegate(bool result)
		{
			OnRoleGiftResult(result, -1, -1);
		});
	}

	public void ShowRandomGift()
	{
		if (!lockButton)
		{
			DebugLog.SendButtonLog(ButtonID.宠物或坐骑, string.Empty);
			CancelInvoke("ShowDialog");
			string text = "";
			switch (mGiftType)
			{
			case MainGiftType.Pet:
				GiftUI.Show(GiftType.宠物大礼包);
				text = "宠物大礼包";
				break;
			case MainGiftType.Rider:
				GiftUI.Show(GiftType.坐骑礼包);
				text = "坐骑大礼包";
				break;
			case MainGiftType.Role:
				GiftUI.Show(GiftType.人物经典礼包);
				text = "人物大礼包";
				break;
			}
			AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", text);
		}
	}

	/// <summary>
	/// On success it grants every item of the current gift type: pets from id 31, riders from 930,
	/// roles from 100. Missing items are added with count 1, and levels are raised to each item's
	/// initial or minimum level.
	/// </summary>
	public void OnBuyResult(bool result, int param1, int param2)
	{
		if (result)
		{
			switch (mGiftType)
			{
			case MainGiftType.Pet:
			{
				int petCount = PetManager.SharedPetManager().PetCount;
				for (int j = 0; j < petCount; j++)
				{
					Item item2 = ItemManager.instance.GetItem((ItemID)(31 + j));
					PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(item2.itemId);
					if (item2.Count <= 0)
					{
						ItemManager.instance.AddItem(item2.itemId, 1);
					}
					if (item2.Level < petAttribute.m_Config.m_InitLevel)
					{
						ItemManager.instance.UpgradeItemTo(item2.itemId, petAttribute.m_Config.m_InitLevel);
					}
				}
				break;
			}
			case MainGiftType.Rider:
			{
				int riderCount = RiderManager.instance.RiderCount;
				for (int k = 0; k < riderCount; k++)
				{
					Item item3 = ItemManager.instance.GetItem((ItemID)(930 + k));
					Rider rider = RiderManager.instance.getRider(item3.itemId);
					if (item3.Count <= 0)
					{
						ItemManager.instance.AddItem(item3.itemId, 1);
					}
					if (item3.Level < rider.minLevel)
					{
						ItemManager.instance.UpgradeItemTo(item3.itemId, rider.minLevel);
					}
				}
				break;
			}
			case MainGiftType.Role:
			{
				int roleCount = RoleManager.instance.getRoleCount();
				for (int i = 0; i < roleCount; i++)
				{
					Item item = ItemManager.instance.GetItem((ItemID)(100 + i));
					RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
					if (item.Count <= 0)
					{
						ItemManager.instance.AddItem(item.itemId, 1);
					}
					if (item.Level < roleAttr.minLevel)
					{
						ItemManager.instance.UpgradeItemTo(item.itemId, roleAttr.minLevel);
					}
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// The VIP level indexes m_VipLevelStr directly, so the list needs one sprite name for each
	/// level from 0 to the highest level.
	/// </summary>
	public void RefreshMainUIVipInfo()
	{
		int vipLevel = VIPManager.getVipLevel();
		m_VipBtnSprite.spriteName = m_VipLevelStr[vipLevel];
		m_VipBtnSprite.MakePixelPerfect();
	}

	public void OnClickOpenVip()
	{
		if (!lockButton)
		{
			AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "VIP按钮");
			VIPUI.Show(-1, PageIDs.Main);
		}
	}

	public void OnClickOpenKefu()
	{
		KefuView.Show();
	}

	public void OnClickNewYearGift()
	{
		if (!lockButton)
		{
			CancelInvoke("ShowDialog");
			AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "新年人物大礼包按钮");
			GiftUI.Show(GiftType.新年礼包, NewYearCallBack);
		}
	}

	private void NewYearCallBack(bool result)
	{
		if (result)
		{
			m_NewYearBtn.SetActive(false);
		}
	}

	/// <summary>
	/// Copies the task manager's count. The badge shows it when it is above zero and is hidden
	/// otherwise.
	/// </summary>
	private void ShowTaskTips()
	{
		m_TaskTips = TaskManager.instance.m_TaskTips;
		if (m_TaskTips > 0)
		{
			m_TaskNumLabel.text = string.Concat(m_TaskTips);
			m_TaskNum.SetActive(true);
		}
		else
		{
			m_TaskNum.SetActive(false);
		}
	}

	/// <summary>
	/// The task button guide is shown once. The saved Is_Guid_Task flag stops it afterwards, and it
	/// is skipped while another guide is visible.
	/// </summary>
	private void GiudTaskBtn()
	{
		if (PlayerUtils.GetInt("Is_Guid_Task", 0) == 0 && TaskManager.instance.m_TaskTips > 0 && !mBtnStartGuidStep.isShow())
		{
			GuidAs(m_TaskBtn.transform, m_FingerPosAtTask);
			PlayerUtils.Save("Is_Guid_Task", 1);
		}
	}

	private void CheckTalk()
	{
		if (TalkSystemManager.instance.CheckCurTalkShow(0))
		{
			// The talk panel takes the next progress step, current progress + 1.
			UITalkPanel.Show(TalkSystemManager.instance.cur_TalkProgress + 1);
		}
	}

	public void OpenChatRoom()
	{
		AldeniaManager.instance.logSender.SendPageLog(false, "选人页面", "聊天室按钮");
		Item item = ItemManager.instance.GetItem(ItemID.聊天室权限);
		int num = 0;
		// Chat room access passes -1 when the permission item is not owned, and otherwise the
		// item's level.
		num = ((item.Count <= 0) ? (-1) : item.Level);
		AldeniaManager.instance.aldeniaSDK.OpenOnlineChatRoom(num);
		Debug.LogError("OpenChatRoom vip " + num);
	}

	/// <summary>
	/// Coin and diamond changes update only their labels. A role change redraws the role part
	/// without reloading the model, but only while neither the VIP nor the gift UI is open. Once
	/// every role is owned, the package slot is removed through OnRoleGiftResult. Any role, pet or
	/// rider change then re-picks the gift button.
	/// </summary>
	public void OnItemCountChangeEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evt;
		Item item = ItemManager.instance.GetItem(itemCountChangeEvent.itemId);
		if (itemCountChangeEvent.itemId == ItemID.金币)
		{
			RefreshCoin();
		}
		else if (itemCountChangeEvent.itemId == ItemID.钻石)
		{
			RefreshDiamond();
		}
		else if (item.tag == "role" && VIPUI.instance == null && GiftUI.instance == null)
		{
			RefreshRoleInfo(false);
			PlaySelect();
			if (checkHasAllRoleUnlocked())
			{
				OnRoleGiftResult(true, 999, -1);
			}
			CheckRoleModel();
		}
		if (item.tag == "role" || item.tag == "pet" || item.tag == "rider")
		{
			CheckGift();
		}
	}

	/// <summary>
	/// Gift priority is classic roles first, then pets (unless that gift is bought), then riders
	/// (unless that gift is bought). When none apply, the gift block is hidden but mGiftType keeps
	/// its last value, so the switch still rewrites the hidden labels.
	/// </summary>
	private void CheckGift()
	{
		if (!RoleManager.instance.isAllClassicRoleGot())
		{
			mGiftType = MainGiftType.Role;
		}
		else if (!PetManager.SharedPetManager().IsAllPetGot() && !DataController.instance.CheckGiftIsBuy("petgift"))
		{
			mGiftType = MainGiftType.Pet;
		}
		else if (!RiderManager.instance.isAllRiderGot() && !DataController.instance.CheckGiftIsBuy("ridergift"))
		{
			mGiftType = MainGiftType.Rider;
		}
		else
		{
			mTopInfo.rlGift.SetActive(false);
		}
		switch (mGiftType)
		{
		case MainGiftType.Pet:
			mTopInfo.labGfitType.text = "宠物礼包";
			mTopInfo.GiftTypeSp.spriteName = "libao_chongwu";
			break;
		case MainGiftType.Rider:
			mTopInfo.labGfitType.text = "坐骑礼包";
			mTopInfo.GiftTypeSp.spriteName = "libao_zuoji";
			break;
		case MainGiftType.Role:
			mTopInfo.labGfitType.text = "人物礼包";
			mTopInfo.GiftTypeSp.spriteName = "libao_renwu";
			break;
		}
	}

	public void OnItemUpgradeEvent(object sender, GameEvent evt)
	{
		ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
		// Only an upgrade of the shown real role redraws the page, and the model is kept.
		if (itemUpgradeEvent.itemId == mCurShownRoleId && !isCurRolePackage)
		{
			RefreshRoleInfo(false);
		}
	}

	public void OnRoleSkinChanged(object sender, GameEvent evt)
	{
		OnRoleSkinChangeEvent onRoleSkinChangeEvent = (OnRoleSkinChangeEvent)evt;
		if (onRoleSkinChangeEvent.roleId == (int)mCurShownRoleId)
		{
			RefreshRoleInfo(false);
		}
	}

	public void OnRoleModelDownloaded(object sender, GameEvent evt)
	{
		OnRoleModelDownloadedEvent onRoleModelDownloadedEvent = (OnRoleModelDownloadedEvent)evt;
		// A finished download reloads the model only for the shown role and only while the panel
		// is active.
		if (onRoleModelDownloadedEvent.roleId == (int)mCurShownRoleId && base.gameObject.activeSelf)
		{
			RefreshRoleInfo(true);
		}
	}

	public void OnTaskCompleted(object sender, GameEvent evt)
	{
		OnTaskCompleteEvent onTaskCompleteEvent = (OnTaskCompleteEvent)evt;
		ShowTaskTips();
	}

	public void OnGetTaskReward(object sender, GameEvent evt)
	{
		OnTaskGetRewardEvent onTaskGetRewardEvent = (OnTaskGetRewardEvent)evt;
		ShowTaskTips();
	}

	/// <summary>
	/// Each entry whose Id matches the event shows its guide and saves the progress as GuideID + 1.
	/// Once a guide is visible, isShow blocks later matches in the same loop.
	/// </summary>
	public void OnTalkEndGuid(object sender, GameEvent evt)
	{
		OnTalkEndGuideEvent onTalkEndGuideEvent = (OnTalkEndGuideEvent)evt;
		int count = m_TalkEndGuideMode.Count;
		for (int i = 0; i < count; i++)
		{
			if (m_TalkEndGuideMode[i].Id == onTalkEndGuideEvent.GuideID && !mBtnStartGuidStep.isShow())
			{
				GuidAs(m_TalkEndGuideMode[i].Trans, m_TalkEndGuideMode[i].FingerPos);
				PlayerUtils.Save("TALK_PROGRESS", onTalkEndGuideEvent.GuideID + 1);
			}
		}
	}
}
