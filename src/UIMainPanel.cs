/*
 * A Unity NGUI panel lets the player browse roles, pets and riders, preview their models, and
 * unlock, upgrade or quick-upgrade them, with a separate role-property tab for fight level and
 * discounted attribute upgrades. Show opens the panel through UIManager and calls ShowPage, which
 * stores the tab, page type and forced item id and then runs RefreshPage. RefreshPage fans out to
 * the top counters, to RefreshAvatar for the per-tab avatar strip, and to RefreshDesc, which fills
 * prices and upgrade previews and ends in RefreshModel for the centre model. The selected strip
 * index per tab lives in selectIds and, read through mBottom.avatars, gives CurItemId, which
 * almost every button and event handler uses. Events registered in Awake and ShowPage feed item,
 * upgrade, equip and download changes back into these refreshes, and Hide destroys the cached
 * models and removes the ShowPage listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class UIMainPanel : MonoBehaviour
{
	//  角色人物人物属性
	//  上方金币柜子，蜂蜜柜子，战斗体力
	// 中间角色立绘，角色等级，角色描述，可供点击的钻石和
	// 下方选择界面，角色，宠物，属性
	//

	private const string Name = "MainUIV2"; 
	
	/// <summary>
	/// Assigned in Awake. The static Show dereferences it right after UIManager.ShowPanel, so it
	/// must already be set by the time Show continues.
	/// </summary>
	public static UIMainPanel instance;

	/// <summary>
	/// The active tab. Most refresh, buy and upgrade paths switch on it, and it is also the key
	/// into selectIds and mBottom.avatars.
	/// </summary>
	private UIMainPanelSelectType mCurType = UIMainPanelSelectType.角色;
	/// <summary>
	/// Set to the old tab by each ChangeSelect, even when the same tab is chosen again. OnClose
	/// returns to it while a version update is pending.
	/// </summary>
	private UIMainPanelSelectType mPreType = UIMainPanelSelectType.角色;

	/// <summary>
	/// Set by ShowPage. On any page other than 普通, RefreshDesc shows forceItemId instead of
	/// CurItemId and treats the details as role details.
	/// </summary>
	private UIMainPanelPageType mPageType;
	
	/// <summary>
	/// Maps a tab to an index into that tab's avatar list, not to an item id. A missing key means
	/// the tab has no selection yet, and CurItemId then returns -1.
	/// </summary>
	private Dictionary<UIMainPanelSelectType, int> selectIds = new Dictionary<UIMainPanelSelectType, int>();
	
	// 当前模型
	private GameObject rlModel;
	
	/// <summary>
	/// Written only by RefreshModel: true for prefab models and false for the gift model and
	/// default placeholder objects. Update skips all rotation handling while it is false.
	/// </summary>
	private bool canRotate = false;
	
	/// <summary>
	/// Update compares the raycast hit against this transform to decide whether the pointer is over
	/// the avatar area.
	/// </summary>
	public Transform avatarItems; // 头像区域

    /// <summary>
    /// Rewritten by Update on each frame that reaches the raycast step. It is true only when the
    /// ray hits avatarItems, and false after a miss or a hit on the model or anything else.
    /// </summary>
    public bool isCurrentAvatarArea;

    /// <summary>
    /// Scale targets for OnSelect's 0.2 s TweenScale. The selected avatar tweens to
    /// selectedAvatarSize and every other avatar in the strip tweens to normalAvatarSize.
    /// </summary>
    public float normalAvatarSize = 1f;
    public float selectedAvatarSize = 1.2f;
    /// <summary>
    /// The horizontal offset in OnSelect's container tween. Its sign flips depending on whether the
    /// selected index is in the first or second half of the list.
    /// </summary>
    public float avatarStartX = 0f;

    /// <summary>
    /// Set by ShowPage from Show's itemId. It is used as the displayed item on non-normal pages and
    /// as the model id on the property tab in RefreshPage.
    /// </summary>
    private int forceItemId;

    /// <summary>
    /// Degrees per A or D key press in the editor, and the multiplier on the horizontal mouse axis
    /// for touch drags.
    /// </summary>
    private float horizontalSpeed = 6f;
    private bool touchFlag = false;
    /// <summary>
    /// Chosen once in Awake. It is true only in the Windows editor, where Update reads the mouse
    /// and keyboard instead of touches.
    /// </summary>
    private bool isWindows = false;

    /// <summary>
    /// The UIGrid on the bottom avatar container. It is passed to each SelectAvatarItem.Init and
    /// repositioned after RefreshAvatar creates or hides avatars.
    /// </summary>
    private UIGrid mGrid;
	
	/// <summary>
	/// Used only as the maximum ray distance in Update. Show declares its own local depth of 1500
	/// for the panel, so changing this field affects only the ray length.
	/// </summary>
	public int depth = 200;

	//================== canvas #1 begin ======================
	
	public GameObject rlNormal; 
	/// <summary>
	/// CheckShowArea switches this on and rlNormal off on every call, whichever tab is shown.
	/// </summary>
	public GameObject rlRoleProperty;
	
	//================== canvas #1 end ======================
	
	//================== canvas #2 begin ======================

	public UIMainPanelTopArea mTop;
	public UIMainPanelDescArea mDesc;
	public UIMainPanelBottomArea mBottom;
	
	//================== canvas #2 end ======================	
	
	//================== 特效 begin ======================
	public GameObject objAvatarItem;
	/// <summary>
	/// Template cloned by PlayUpgrade at the centre model's position. A null value skips the effect
	/// but still plays the sound and the animation message.
	/// </summary>
	public GameObject objEffect;
	
	/// <summary>
	/// Root of a channel-specific button. CheckActButton sets its sprite per SDK channel and shows
	/// it only when the server parameter allows it.
	/// </summary>
	public GameObject rlQB;
	public UIButton buttonQB;
	public UISprite spButtonQB;

    /// <summary>
    /// RefreshLevel hides this price label at max level and writes the diamond price into
    /// m_QuickUpgradeBtnLabel below max.
    /// </summary>
    public UILabel m_QuickUpgradePriceLab;
    public UILabel m_QuickUpgradeBtnLabel;
	//================== 特效 end ======================	
	
	private Dictionary<int, UIMainPanelModelCache> cache = new Dictionary<int, UIMainPanelModelCache>();
	
	/// <summary>
	/// Reset to false in OnEnable each time the panel becomes active.
	/// </summary>
	public static bool isBackFromGame = false;
	/// <summary>
	/// Awake runs once per component instance, so the Dictionary.Add calls below, which throw on a
	/// duplicate key, register each tab's button once. 属性 gets no button entry, and RefreshAvatar,
	/// which indexes buttons by every built tab, is never reached for that tab.
	/// </summary>
	private void Awake()
	{
		instance = this;

        isWindows = Application.platform == RuntimePlatform.WindowsEditor;
		
		// Each entry pairs a tab with the bottom button object and its name label. RefreshAvatar
		// later scales and recolours these to mark the current tab.
		mBottom.buttons.Add(UIMainPanelSelectType.宠物, new UIMainPanelAvatarButtonItem() { rlContent = mBottom.btnPet.gameObject, labName = mBottom.labPet });
		mBottom.buttons.Add(UIMainPanelSelectType.角色, new UIMainPanelAvatarButtonItem() { rlContent = mBottom.btnRole.gameObject, labName = mBottom.labRole });
		mBottom.buttons.Add(UIMainPanelSelectType.武器, new UIMainPanelAvatarButtonItem() { rlContent = mBottom.btnWeapon.gameObject, labName = mBottom.labWeapon });
		mBottom.buttons.Add(UIMainPanelSelectType.坐骑, new UIMainPanelAvatarButtonItem() { rlContent = mBottom.btnRider.gameObject, labName = mBottom.labRider });

        // Each property upgrade item is initialised for role properties with the roleProperty pay
        // position. OnRefresh repeats this same loop later.
        int _uiUpgradeCount = mDesc.mProperty.items.Count;
		for (int i = 0; i < _uiUpgradeCount; ++i)
		{
			// 传入功能类别
			mDesc.mProperty.items[i].Init(RolePropType.property, PayPos.roleProperty);
		}
		
		// 战斗力
		if(mDesc.mProperty.labSmoothFight == null)
		{
			// The fight label is wrapped once and the wrapper is stored back on the property area.
			// RefreshRoleProperty calls SetTarget on it, so this must run before any refresh.
			mDesc.mProperty.labSmoothFight = UISmoothTextView.Warp(mDesc.mProperty.labFight);
		}

		// The item-count listener lives for the whole component lifetime and is removed only in
		// OnDestroy, not in Hide.
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);

        // OnSelect and CheckGift fetch the same UIGrid from the container again, rather than using
        // this field.
        mGrid = mBottom.tranContainer.GetComponent<UIGrid>();
    }

    void Update()
    {
        // The camera lookup is lazy and retried on each frame until found. It uses the UI1 layer
        // because RefreshModel and the preview code move every model onto that layer.
        if (ca == null)
        {
            ca = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI1"));
        }
		// Rotation is handled only while this panel is on top and the current model can rotate.
		// Gift and placeholder models set canRotate to false.
		if(canRotate && UIManager.instance.GetTopPanel() == gameObject && rlModel != null)
		{
			// In the editor, the left button state becomes touchFlag and the method never returns
			// early, so the raycast runs on every frame whether or not the button is held.
			if (isWindows)
			{
				touchFlag = Input.GetMouseButton(0);
				touchPos = Input.mousePosition;

				// In the Windows editor, the A and D keys rotate the model by a fixed step for
				// testing without touch input.
				if (Input.GetKeyDown(KeyCode.A))
				{
					// GetKeyDown is true only on the frame a key goes down, so each press turns
					// the model by exactly 6 degrees at the default speed, positive for A and
					// negative for D.
					rlModel.transform.Rotate(Vector3.up, horizontalSpeed);
				}
				if (Input.GetKeyDown(KeyCode.D))
				{
					rlModel.transform.Rotate(Vector3.up, -horizontalSpeed);
				}
			}
			else
			{
				// On devices, a frame with no touches returns here before the raycast, so
				// isCurrentAvatarArea keeps its value from the last touched frame.
				touchFlag = Input.touchCount > 0;
				if (touchFlag)
				{
					touchPos = Input.GetTouch(0).position;
				}
				else return;
				
			}
			// The ray uses the UI1 camera, whose layer the models are moved onto. The depth field
			// is used as the maximum ray distance.
			Ray ray = ca.ScreenPointToRay(touchPos);
			// The hit is stored in the hitt field rather than a local, so it persists between
			// frames.
			if(rlModel != null &&Physics.Raycast(ray, out hitt, depth) && hitt.transform != null)
			{
				// RaycastHit.transform reports the attached Rigidbody's transform when there is
				// one. Because RefreshModel adds a Rigidbody to the model root, a hit on any child
				// collider of the model compares equal here.
				if (hitt.transform == rlModel.transform)
                {
                    isCurrentAvatarArea = false;
					// Drag rotation happens only with a single moving touch. The horizontal mouse
					// axis gives the amount.
					if (Input.touchCount == 1)
					{
						if (Input.GetTouch (0).phase == TouchPhase.Moved) {
							// The horizontal mouse axis is a per-frame delta. At speed 6, an axis
							// value of 0.5 turns the model by -3 degrees about the vertical axis
							// on that frame.
							float rotateX = Input.GetAxis ("Mouse X"); 
                            rlModel.transform.Rotate(Vector3.up, -horizontalSpeed * rotateX);
						}
					}
                }
                else if(hitt.transform == avatarItems)
                {
                    isCurrentAvatarArea  = true;
                }
                else
                {
                    isCurrentAvatarArea = false;
                }
				
			}
            else
            {
                isCurrentAvatarArea = false;	
            }
		}
	}



	/// <summary>
	/// 显示
	/// </summary>
	/// <param name="itemId">物品id</param>
	public static void Show(int itemId = 0, UIMainPanelSelectType type = UIMainPanelSelectType.角色, UIMainPanelPageType pageType = UIMainPanelPageType.普通)
	{
		// This local shadows the depth field. It is the panel depth handed to UIManager and has
		// nothing to do with the ray length used in Update.
		int depth = 1500;
		UIManager.instance.ShowPanel(Name, depth);
		
		instance.ShowPage(type, itemId, pageType);	
	}
	
	/// <summary>
	/// Stores the page state, then refreshes, then registers the listeners. The refresh runs before
	/// the listeners exist, so events raised during the refresh itself are not handled here.
	/// </summary>
	private void ShowPage(UIMainPanelSelectType type, int itemId, UIMainPanelPageType pageType)
	{
		// The global time scale is forced back to normal speed each time a page is shown.
		Time.timeScale = 1.0f;
		
		mCurType = type;
		mPageType = pageType;
		
		// On the property tab, RefreshPage builds the centre model from this id. On non-normal
		// pages, RefreshDesc describes this id instead of the strip selection.
		forceItemId = itemId;

        // On a first visit, RefreshPage runs while selectIds has no key for the tab. CurItemId is
        // then -1, so gift-style content is drawn first and replaced by the OnSelect(0) call
        // below, which ends in RefreshDesc.
        CheckShowArea();
		RefreshPage();
		
		// On the first visit to a tab no selection exists, so index 0 is selected to give
		// CurItemId a valid value.
		if(!selectIds.ContainsKey(type))
		{
			// No force flag is needed because selectIds lacks the key, so OnSelect's
			// repeat-selection check cannot return early.
			OnSelect(0);
		}

		// Event listeners are added on every ShowPage and removed in Hide. Showing twice without
		// hiding registers them twice.
		GameEventDispatcher.addListener("FightExpUpgradeEvent", OnRolePropertyUpgraded);
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgraded);
		GameEventDispatcher.addListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
		GameEventDispatcher.addListener("OnPetEquipChangeEvent", OnEquipChanged);
		GameEventDispatcher.addListener("OnRiderEquipChangeEvent", OnEquipChanged);
		
		GameEventDispatcher.addListener("OnPetModelDownloadedEvent", OnPetDownloaded);
		GameEventDispatcher.addListener("OnRiderModelDownloadedEvent", OnRiderModelDownloaded);
		GameEventDispatcher.addListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);
		
	}

    /// <summary>
    /// Runs on each activation of the panel object, so the channel button state and the delayed ad
    /// are refreshed on every reopen.
    /// </summary>
    void OnEnable()
    {

        // The ad is delayed 0.5 s after the panel is enabled.
        Invoke("ShowAd", 0.5f);
        CheckActButton();
        isBackFromGame = false;

    }

    void ShowAd()
    {
        UIUtil.ShowInitAdByPosition(UIPositionAdID.能力训练界面);
    }
	
    private bool isActivityMode()
    {
        // Either flag counts as activity mode. RandomRole checks it to skip its random locked-role
        // pick.
        return ActivityManager.Instance.IsPreActivityMode || GameDataManager.getVali(G_DataType.game_mode, false) == 4;
    }

    /// <summary>
    /// Picks a random locked role on the role tab when DataController allows it. Otherwise it
    /// leaves the current selection alone.
    /// </summary>
    public void RandomRole()
    {
        if (!DataController.instance.GetRandomRole(true))
        {
            return;
        }

        if (mCurType != UIMainPanelSelectType.角色)
        {
            return;
        }

        // Range with int arguments excludes the upper bound, so _range lies in 0..99 and the test
        // below passes for 70 of the 100 values.
        int _range = UnityEngine.Random.Range(0, 100);
        Debug.Log("range == " + _range);
        // 70% of the time, and never in activity mode, a locked role is chosen at random. If every
        // role is owned, the current role is kept.
        if (_range < 70 && !isActivityMode())
        {
            
            int _selectIndex = 0;
            if (CurItemId > 0)
            {
                // This maps the role item id to a list index, assuming role ids start at 100.
                _selectIndex = CurItemId - 100;
            }

            // Index i maps to item id Role_Min + i. RefreshAvatar builds role avatars in the same
            // order, so i is also the avatar's position in the strip.
            int _count = RoleManager.instance.getRoleCount();
            List<int> _lockedRoles = new List<int>();
            for (int i = 0; i < _count; i++)
            {
                if (ItemManager.instance.GetItem(ItemID.Role_Min + i).Count <= 0)
                {
                    _lockedRoles.Add(i);
                }
            }


            if (_lockedRoles.Count > 0)
            {
                // For example, with roles 0 and 2 locked, one of those two indices is chosen with
                // equal chance.
                _selectIndex = _lockedRoles[UnityEngine.Random.Range(0, _lockedRoles.Count)];
            }
            Debug.Log("random role : " + _selectIndex);
            // force is false, so if the random index equals the stored selection, OnSelect returns
            // at once and nothing is redrawn.
            OnSelect(_selectIndex, false);

        }
    }

	/// <summary>
	/// Both branches are fixed whatever the tab: the role-property area and the diamond counter are
	/// shown, and the normal area and the honey counter are hidden.
	/// </summary>
	private void CheckShowArea()
	{
		
		rlNormal.SetActive(false);
		rlRoleProperty.SetActive(true);

        mTop.rlDiamond.SetActive(true);
        mTop.rlHoney.SetActive(false);
	}
	
    private Vector3 touchPos;
    private Camera ca;
    RaycastHit hitt;

    /// <summary>
	/// 没解锁的时候有美工字效
	/// </summary>
	private void CheckBreath()
	{
		List<Animator> objAs = new List<Animator>();
		Animator _b0 = mDesc.rlBuyButton.GetComponent<Animator>();
		if(_b0 != null)
		{
			_b0.enabled = false;
		}
		
		Animator _b1 = mDesc.btnUpgrade.GetComponent<Animator>();
		if(_b1 != null)
		{
			_b1.enabled = false;
		}
		
		Animator _b2 = mDesc.btnQuickUpgrade.GetComponent<Animator>();
		if(_b2 != null)
		{
			_b2.enabled = false;
		}
		
		Animator _b3 = mDesc.btnStartGame.GetComponent<Animator>();
		if(_b3 != null)
		{
			_b3.enabled = false;
		}
		
		
		// The gift-pack slot has no item to look up, so the buy button animation is enabled and
		// the method returns before ItemManager is queried.
		if (CurItemId == -1)
		{
			if(_b0 != null)
			{
				_b0.enabled = true;
			}
			return;
		}
		
		Item _item = ItemManager.instance.GetItem(CurItemId);
		// 未解锁
		if (_item.Count <= 0)
		{
			if(_b0 != null)
			{
				_b0.enabled = true;
			}
			return;
		}
		
		// 能升级
		if (mDesc.btnUpgrade.gameObject.activeInHierarchy && mDesc.rlButtons.activeInHierarchy)
		{
			_b2.enabled = true;
			return;
		}
		
		if(_b3 != null)
		{
			_b3.enabled = true;
		}

	}

	/// <summary>
	/// 刷新整个面板
	/// 上方刷新
	/// 中间模型刷新及背包宠物刷新等
	/// 选择区域刷新
	/// </summary>
	public void RefreshPage()
	{
		RefreshTop();
		
		if(mCurType == UIMainPanelSelectType.属性)
		{
			RefreshRoleProperty();
			RefreshCurrency();
			
			// The model is built from forceItemId unless this is the 人物属性 page and a model already
			// exists. RefreshDesc, which follows, calls RefreshModel again with its own id.
			if(mPageType != UIMainPanelPageType.人物属性 || rlModel == null)
			{
				RefreshModel(forceItemId);
			}
		}
		else
		{
			RefreshBottom();
		}
		
		RefreshDesc();
	}
	
	
	// 人物属性
	private void RefreshRoleProperty()
	{
		// The Count of the returned price item is used as the undiscounted coin total.
		int _quickBuyCoin = RolePropertyManager.instance.GetRoleAttrQuickUpgradePrice().Count;
		
		mDesc.mProperty.labTotalPrice.text = _quickBuyCoin + "";
		
		// This uses the same discount formula as DealQuickUpgradeRoleProperty, so the displayed
		// final price matches what is charged.
		mDesc.mProperty.labFinalPrice.text = (_quickBuyCoin * RolePropertyManager.instance.GetRoleAttrQuickUpgradeDiscountRate() / 100) + "";
		
		// SetTarget hands the new fight value to the smooth text wrapper made in Awake, which then
		// shows it on the fight label.
		mDesc.mProperty.labSmoothFight.SetTarget(RolePropertyManager.instance.Fight);
	}
	
	private void RefreshTop()
	{
		RefreshCurrency();
		RefreshLevel();
		
	}
	
	// 战斗体力
	private void RefreshLevel()
	{
		int _level = RolePropertyManager.instance.FightLevel;
		// The same text is copied to the label inside the upgrade area so that both places show
		// one level.
		mDesc.labLevel.text = "等级." + _level;
		mDesc.labLevelInUpgrade.text = mDesc.labLevel.text;

		// At max level both bars are shown full and the quick-upgrade button is disabled, so no
		// price is looked up for a level that does not exist.
		if (RolePropertyManager.instance.FightLevel >= RolePropertyManager.instance.MaxLevel)
		{
			if (mDesc.rlForeground != null)
			{
				mDesc.rlForeground.SetActive(true);
			}
            mDesc.pbLevel.value = 1.0f;
            mDesc.pbLevelInUpgrade.value = 1.0f;
            m_QuickUpgradePriceLab.gameObject.SetActive(false);
            m_QuickUpgradeBtnLabel.text = "已满级";
            mDesc.mProperty.btnQuick.enabled = false;
		}
		else
		{
            // The button text is built from the diamond price of pay config 60 and is rewritten on
            // each refresh below max level.
            int _gold = PayConfigManager.getPayConfig(60).priceInDiamond;
            m_QuickUpgradeBtnLabel.text = _gold + "钻石\n一键强化";

			mDesc.mProperty.btnQuick.enabled = true;
			// This is the fraction of the current level's experience, used as the progress-bar
			// value. For example, 300 of 1000 shows 0.3.
			float _expValue = RolePropertyManager.instance.FightLevelExpVal / RolePropertyManager.instance.FindLevelExp(_level);
			mDesc.pbLevel.value = _expValue;
			mDesc.pbLevelInUpgrade.value = _expValue;
			
			if (mDesc.rlForeground != null)
            {
                // The foreground is hidden when no experience has been earned in the current
                // level, for example right after a level-up with 0 experience.
                if (_expValue <= 0.0f)
                {
                    mDesc.rlForeground.SetActive(false);
                }
                else
                {
				    mDesc.rlForeground.SetActive(true);
			    }
		    }
	    }
	}
	
	/// <summary>
	/// 闪烁的心
	/// </summary>
	/// <param name="bloods">UI上的一系列心</param>
	/// <param name="blood">现在应该有的血量</param>
	/// <param name="flag">角色是否已经解锁</param>
	private void RefreshBlood(List<UISprite> bloods, int blood, bool flag)
	{
		int len = bloods.Count;
		for (int i = 0; i < len; ++i)
		{
			// A blood value of 0 or less darkens every heart, and a value at or above the list
			// size lights them all.
			if (blood > i)
			{
				if (flag)
				{
					bloods[i].spriteName = "NewHeart_Full";
				}
				else
				{
					bloods[i].spriteName = "blood_light";
				}
			}
			else
			{
				if (flag)
				{
					bloods[i].spriteName = "NewHeart_Empty";
				}
				else
				{
					bloods[i].spriteName = "blood_dark";
				}
			}
		}
	}
	
	/// <summary>
	/// 刷新货币
	/// </summary>
	private void RefreshCurrency()
	{
		// Honey is not shown here, although OnItemCountChanged also calls this for honey changes.
		mTop.labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count + "";
		mTop.labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count + "";
	}
	
	
	/// <summary>
	/// 隐藏缓存模型
	/// </summary>
	private void HideCache()
	{
		IEnumerator<int> _keyEnumerator = cache.Keys.GetEnumerator();
		while (_keyEnumerator.MoveNext())
		{
			UIMainPanelModelCache _cache = cache[_keyEnumerator.Current];
			_cache.objAfter.SetActive(false);
			_cache.objBefore.SetActive(false);
		}
	}
	
	/// <summary>
	/// 刷新右下方简述
	/// </summary>
	private void RefreshDesc()
	{
		
		PayConfigItem _unlockPrice = null;
		PayConfigItem _upgradePrice = null;
		PayConfigItem _quickUpgradePrice = null;
		HideCache();
		
		int _itemId = 0;
		
		
		if(mPageType == UIMainPanelPageType.普通)
		{
			_itemId = CurItemId;
		}
		else
		{
			_itemId = forceItemId;
		}
		
		string _gradeSpriteName = "";

		bool _showUpgrade = false;
		bool _hasMaxLevel = false;
		Item item = null;
		int _maxLevelRemainCount = -1;

        // The level bar inside the upgrade area follows mCurType, not the detail type chosen
        // below, so it shows only on the role tab.
        if (mCurType == UIMainPanelSelectType.角色)
        {
            mDesc.rlPbLevelInUpgrade.SetActive(true);
        }
        else {
            mDesc.rlPbLevelInUpgrade.SetActive(false);
        }

		UIMainPanelModelCache _modelCache = null;
		
		// 套装
		if (_itemId == -1)
		{
			mDesc.rlSkill.gameObject.SetActive(false);
			switch (mCurType)
			{
				case UIMainPanelSelectType.宠物:
					mDesc.rlBlood.SetActive(false);
					_gradeSpriteName = "grade_S";
					mDesc.rlBuyButton.SetActive(true);
					mDesc.rlOpenEggButton.SetActive(false);
					mDesc.rlBuyButton.transform.localPosition = new Vector3(40f, 0f, 0f);
					mDesc.labSkill.text = "这个是宠物大礼包";
					mDesc.labName.text = "宠物大礼包";
					mDesc.labNameInUpgrade.text = mDesc.labName.text;
					mDesc.labDesc.text = "立即拥有全部宠物及技能";
					
					_unlockPrice = new PayConfigItem();
                    _unlockPrice.priceInMoney = SDKUIController.FindGiftMoney("petgift");
                    
					break;
				case UIMainPanelSelectType.角色:
					mDesc.rlBlood.SetActive(true);
					_gradeSpriteName = "grade_S";
                    RefreshBlood(mDesc.spBloods, 5, false);
					mDesc.rlBuyButton.SetActive(true);
					mDesc.rlOpenEggButton.SetActive(false);
					mDesc.rlBuyButton.transform.localPosition = new Vector3(40f, 0f, 0f);
					mDesc.labSkill.text = "这个是人物大礼包";
					mDesc.labName.text = "人物大礼包";
					mDesc.labNameInUpgrade.text = mDesc.labName.text;
					mDesc.labDesc.text = "立即拥有全部明星角色及技能";
					_unlockPrice = new PayConfigItem();
					// With this card flag the role gift costs 100000 coins, and priceInLess holds
					// the shortfall. For example, 30000 coins owned gives 70000.
					if(UIGameConfig.isCTCard)
					{
						_unlockPrice.priceInCoin = 100000;
						_unlockPrice.priceInLess = 100000 - ItemManager.instance.GetItem(ItemID.Coin).Count;
					}
					else 
                    {
                        _unlockPrice.priceInMoney = SDKUIController.FindGiftMoney("rolegift_all");
                    }
					break;
				case UIMainPanelSelectType.坐骑:
					mDesc.rlBlood.SetActive(false);
					_gradeSpriteName = "grade_S";
					mDesc.rlBuyButton.SetActive(true);
					mDesc.rlOpenEggButton.SetActive(false);
					mDesc.rlBuyButton.transform.localPosition = new Vector3(40f, 0f, 0f);
					mDesc.labSkill.text = "这个是坐骑大礼包";
					mDesc.labName.text = "坐骑大礼包";
					mDesc.labNameInUpgrade.text = mDesc.labName.text;
					mDesc.labDesc.text = "立即拥有全部坐骑及技能";
					_unlockPrice = new PayConfigItem();
                    _unlockPrice.priceInMoney = SDKUIController.FindGiftMoney("ridergift");
					break;
			}
			
			mDesc.rlBuyButtonFlag.SetActive(false);
		}
		else
		{
			item = ItemManager.instance.GetItem(_itemId);
			
			// 未解锁
			_showUpgrade = item.Count > 0;
			
			mDesc.rlSkill.gameObject.SetActive(true);
			
			UIMainPanelSelectType _detailType = mCurType;
			// Pages other than the normal page always show role details, whichever tab is active.
			if (mPageType != UIMainPanelPageType.普通)
			{
				_detailType = UIMainPanelSelectType.角色;
			}
			
			switch (_detailType)
			{
				// 角色
				case UIMainPanelSelectType.角色:
                    mTop.rlBloods.SetActive(true);
					mDesc.rlBlood.SetActive(true);
					
					RoleAttr _roleData = RoleManager.instance.getRoleAttr(_itemId);
					// The current level's data gives the hearts and, when upgrading is possible,
					// the "before" half of the preview.
					RoleLevelAttr _roleLevelData0 = RoleManager.instance.getRoleLevelAttr(_itemId, item.Level);
					_gradeSpriteName = _roleData.gradeSpriteName;
					RefreshBlood(mTop.spBloods, _roleLevelData0.blood, false);
					RefreshBlood(mDesc.spBloods, _roleLevelData0.blood, false);
					// Remaining levels to max. For example, max level 5 at level 3 gives 2.
					_maxLevelRemainCount = _roleData.maxLevel - item.Level;
					// Upgrade controls appear only for items that are owned and below max level.
					// The &= keeps the owned check made above.
					_showUpgrade &= item.Level < _roleData.maxLevel;
					_hasMaxLevel = item.Level >= _roleData.maxLevel;
					
					mDesc.rlOpenEggButton.SetActive(false);
					mDesc.rlBuyButton.SetActive(true);
					mDesc.rlBuyButton.transform.localPosition = new Vector3(40f, 0f, 0f);
					mDesc.labDesc.text = _roleData.roleDesc;
					
					// Locked and owned roles both look up the unlock price, but it is displayed
					// only for locked items, in the block after the switch.
					_unlockPrice = PayConfigManager.getPayConfig(_roleData.unlockPayConfigId);
					
					if (_showUpgrade)
					{
						// The upgrade price comes from the next level's config, which is the same
						// lookup OnUpgrade uses when charging.
						RoleLevelAttr _nextLevelData = RoleManager.instance.getRoleLevelAttr(_itemId, item.Level + 1);
						_upgradePrice = PayConfigManager.getPayConfig(_nextLevelData.upgradePayConfigId);
						
						_quickUpgradePrice = PayConfigManager.getPayConfig(_roleData.quickUpgradePayConfigId);

						mDesc.mBefore.rlOther.SetActive(false);
						mDesc.mBefore.rlRole.SetActive(true);

						RefreshBlood(mDesc.mBefore.spBloods, _roleLevelData0.blood, true);
						mDesc.mBefore.spFlag.spriteName = _roleLevelData0.gradeSpriteName;
						AdditionItem _additionItem = AdditionManager.instance.GetAddition(_roleLevelData0.additionId);
                        // NONE shows 无, NUMBIC shows the raw value, and any other type appends a
                        // percent sign. For example, a value of 10 shows as 10 or as 10%.
                        if (_additionItem.coinAddType == AdditionType.NONE)
                        {
                            mDesc.mBefore.labAttrValue.text = "无";
                        }
                        else if (_additionItem.coinAddType == AdditionType.NUMBIC)
                        {
                            mDesc.mBefore.labAttrValue.text = _additionItem.coinAddValue.ToString();
                        }
                        else
                        {
                            mDesc.mBefore.labAttrValue.text = _additionItem.coinAddValue + "%";
                        }

						RoleLevelAttr _roleLevelData1 = RoleManager.instance.getRoleLevelAttr(_itemId, item.Level + 1);
						mDesc.mAfter.rlOther.SetActive(false);
						mDesc.mAfter.rlRole.SetActive(true);

						// The after preview shows the next level's hearts with the heart sprite
						// set, so the two halves can be compared.
						RefreshBlood(mDesc.mAfter.spBloods, _nextLevelData.blood, true);
						mDesc.mAfter.spFlag.spriteName = _roleLevelData1.gradeSpriteName;
						AdditionItem _additionItem2 = AdditionManager.instance.GetAddition(_roleLevelData1.additionId);
                        if (_additionItem2.coinAddType == AdditionType.NONE)
                        {
                            mDesc.mAfter.labAttrValue.text = "无";
                        }
                        else if (_additionItem2.coinAddType == AdditionType.NUMBIC)
                        {
                            mDesc.mAfter.labAttrValue.text = _additionItem2.coinAddValue.ToString();
                        }
                        else
                        {
                            mDesc.mAfter.labAttrValue.text = _additionItem2.coinAddValue + "%";
                        }
					}
					
                    // Only the IsCU channel replaces the quick-upgrade label text. On other
                    // channels the label keeps whatever text it already has.
                    if (mDesc.labQuickUpgradeBtn != null && AldeniaManager.instance.aldeniaSDK.IsCU())
                    {
                        mDesc.labQuickUpgradeBtn.text = "人物一键满级";
                    }

					break;
				
				// 宠物
				case UIMainPanelSelectType.宠物:
					mTop.rlBloods.SetActive(false);
					mDesc.rlBlood.SetActive(false);
					
					// From here on the pet branch reads its max level, grade sprite, skill and
					// prices from the pet's m_Config.
					PetAttribute _petData = PetManager.SharedPetManager().GetPetAttribute(_itemId);
					_gradeSpriteName = _petData.m_Config.gradeSpriteName;
					_showUpgrade &= item.Level < _petData.m_Config.maxLevel;
					_hasMaxLevel = item.Level >= _petData.m_Config.maxLevel;
					
					_maxLevelRemainCount = _petData.m_Config.maxLevel - item.Level;
					
					// 如果已解锁
					if (item.Count > 0)
					{
						mDesc.rlOpenEggButton.SetActive(false);
						mDesc.rlBuyButton.SetActive(false);
					}
					else
					{
						mDesc.rlOpenEggButton.SetActive(true);
						mDesc.rlBuyButton.SetActive(true);
						mDesc.rlBuyButton.transform.localPosition = new Vector3(-40f, 0f, 0f);
						mDesc.rlOpenEggButton.transform.localPosition = new Vector3(190f, 0f, 0f);
					}
					
					// The description text is the description of the pet skill's item, not of the
					// pet item itself.
					SkillV2 _skillData = SkillConfigManager.getSkill(_petData.m_Config.m_SkillId);
					Item _skillItem = ItemManager.instance.GetItem(_skillData.itemID);
					mDesc.labDesc.text = _skillItem.description;

                    _unlockPrice = PayConfigManager.getPayConfig(_petData.m_Config.unlockPayConfigId);
					if (_showUpgrade)
					{
						// The next level's pet config supplies both the upgrade price and the
						// "after" grade sprite.
						PetLevelConfig _nextLevlData = PetManager.SharedPetManager().GetPetLevelConfig(_itemId, item.Level + 1);
						_upgradePrice = PayConfigManager.getPayConfig(_nextLevlData.upgradePayConfigId);
						
						
						// The quick-upgrade price comes from the pet config's quickPayItemId.
						// OnQuickUpgrade charges through the same id.
						_quickUpgradePrice = PayConfigManager.getPayConfig(_petData.m_Config.quickPayItemId);

						mDesc.mBefore.rlOther.SetActive(true);
						mDesc.mBefore.rlRole.SetActive(false);
						mDesc.mAfter.rlOther.SetActive(true);
						mDesc.mAfter.rlRole.SetActive(false);

                        if (mDesc.labQuickUpgradeBtn != null && AldeniaManager.instance.aldeniaSDK.IsCU())
                        {
                            mDesc.labQuickUpgradeBtn.text = "宠物一键满级";
                        }

						PetLevelConfig _currentGrade = PetManager.SharedPetManager().GetPetLevelConfig(_itemId, item.Level);
						mDesc.mBefore.spFlag.spriteName = _currentGrade.gradeSpriteName;
						// MakePixelPerfect resizes each sprite to its native size after the sprite
						// name changes.
						mDesc.mBefore.spFlag.MakePixelPerfect();
						
						mDesc.mAfter.spFlag.spriteName = _nextLevlData.gradeSpriteName;
						mDesc.mAfter.spFlag.MakePixelPerfect();
						
						if(cache.ContainsKey(_itemId))
						{
							_modelCache = cache[_itemId];
						}
						
						// The cached before/after models are rebuilt when the cache entry is
						// missing or its objects were destroyed. Note that the condition tests
						// objAfter twice.
						if(_modelCache == null || _modelCache.objAfter == null || _modelCache.objAfter == null)
						{
							if(_modelCache != null)
							{
								Destroy(_modelCache.objAfter);
								Destroy(_modelCache.objBefore);
							}
							
							// A fresh entry has no models and level 0. The shared build code below
							// fills both.
							_modelCache = new UIMainPanelModelCache();
						}
						else
						{
							// A cached placeholder (non-prefab) is replaced once the real pet
							// model is available, so a finished download shows up.
							if(!_modelCache.isPrefab && PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
							{
								Destroy(_modelCache.objAfter);
								Destroy(_modelCache.objBefore);
								_modelCache = new UIMainPanelModelCache();
							}
							else
							{
								// If the cache entry matches the current level, the existing
								// models are reused. The break leaves the switch before the new
								// models are built below.
								if(_modelCache.level == item.Level)
								{
									_modelCache.objBefore.SetActive(true);
									_modelCache.objAfter.SetActive(true);
									break;
								}
								else
								{
									Destroy(_modelCache.objAfter);
									Destroy(_modelCache.objBefore);
								}
							}
						}
						
						// The level and map entry are recorded before loading, so the next refresh
						// at this level can reuse these models.
						_modelCache.level = item.Level;
						cache[_itemId] = _modelCache;
						
						GameObject _model = null;
						PosInfo _posInfo = null;
						// The model is loaded twice: once for the current level and once for the
						// next level's skin, so the before and after previews are separate
						// objects.
						PetModelItem _petModelItem = PetModelManager.SharedPetModelManager().loadPetModel(_itemId, false);
						// isPrefab is recorded so that the placeholder check above can run on the
						// next refresh.
						_modelCache.isPrefab = _petModelItem.isPrefab;
						if(_petModelItem.isPrefab)
						{
							_model = _petModelItem.prefab;
							// SendMessage with DontRequireReceiver raises no error when the model
							// has no matching handler. The before model gets the current level's
							// skin.
							_model.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
							_posInfo = mDesc.petModelPos;
						}
						else
						{
							_model = _petModelItem.defaultObj.gameObject;
							_posInfo = mDesc.petDefaultPos;
						}
						
						// The previews are moved to the UI1 layer so the same camera that renders
						// the centre model also renders them.
						NGUITools.SetLayer(_model, LayerMask.NameToLayer("UI1"));
						_model.transform.parent = mDesc.mBefore.modelContainer;
						// PosInfo gives a uniform scale, a local position and Euler angles, taken
						// from the prefab or placeholder variant picked above.
						_model.transform.localScale = Vector3.one * _posInfo.size;
						_model.transform.localPosition = _posInfo.pos;
						_model.transform.localEulerAngles = _posInfo.rotate;
						_modelCache.objBefore = _model;
						
						_petModelItem = PetModelManager.SharedPetModelManager().loadPetModel(_itemId, false);
						
						if(_petModelItem.isPrefab)
						{
							_model = _petModelItem.prefab;
							// The after model gets the next level's skin, which is the only visual
							// difference between the two previews.
							_model.SendMessage("UpdateSkin", item.Level + 1, SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
							_posInfo = mDesc.petModelPos;
						}
						else
						{
							_model = _petModelItem.defaultObj.gameObject;
							_posInfo = mDesc.petDefaultPos;
						}

						NGUITools.SetLayer(_model, LayerMask.NameToLayer("UI1"));
						_model.transform.parent = mDesc.mAfter.modelContainer;
						_model.transform.localScale = Vector3.one * _posInfo.size;
						_model.transform.localPosition = _posInfo.pos;
						_model.transform.localEulerAngles = _posInfo.rotate;
						_modelCache.objAfter = _model;
					}
					
					break;
					
				// 武器
				case UIMainPanelSelectType.武器:
					mTop.rlBloods.SetActive(false);
					mDesc.rlBlood.SetActive(false);
					
					// The weapon case only hides the hearts, so no prices or previews are prepared
					// for it.
					break;
				
				// 坐骑
				case UIMainPanelSelectType.坐骑:
					mTop.rlBloods.SetActive(false);
					mDesc.rlBlood.SetActive(false);
					
					// The rider branch repeats the pet logic using Rider config fields and
					// RiderModelManager, looking models up by item.itemId.
					Rider _riderData = RiderManager.instance.getRider(_itemId);
					_gradeSpriteName = _riderData.gradeSpriteName;
					_showUpgrade &= item.Level < _riderData.maxLevel;
					_hasMaxLevel = item.Level >= _riderData.maxLevel;
					_maxLevelRemainCount = _riderData.maxLevel - item.Level;
					
					if (item.Count > 0)
					{
						mDesc.rlOpenEggButton.SetActive(false);
						mDesc.rlBuyButton.SetActive(false);
					}
					else
					{
						mDesc.rlOpenEggButton.SetActive(true);
						mDesc.rlBuyButton.SetActive(true);
						// The locked rider layout puts the buy button at -20, where the pet layout
						// uses -40. The open-egg button sits at 190 in both.
						mDesc.rlBuyButton.transform.localPosition = new Vector3(-20f, 0f, 0f);
						mDesc.rlOpenEggButton.transform.localPosition = new Vector3(190f, 0f, 0f);
					}
					
					SkillV2 _riderSkillData = SkillConfigManager.getSkill(_riderData.skillId);
					Item _riderSkillItem = ItemManager.instance.GetItem(_riderSkillData.itemID);
					mDesc.labDesc.text = _riderSkillItem.description;
					
					// Riders read their unlock price from unlockPayItemId, which OnBuy and
					// OnOpenEgg also use.
					_unlockPrice = PayConfigManager.getPayConfig(_riderData.unlockPayItemId);
					
					if (_showUpgrade)
					{
						RiderLevelConfig _nextLevelData = RiderManager.instance.getRiderLevelCfg(_itemId, item.Level + 1);
						_upgradePrice = PayConfigManager.getPayConfig(_nextLevelData.upgradePayConfigId);
						
						
						_quickUpgradePrice = PayConfigManager.getPayConfig(_riderData.quickPayItemId);
						

						mDesc.mBefore.rlOther.SetActive(true);
						mDesc.mBefore.rlRole.SetActive(false);
						mDesc.mAfter.rlOther.SetActive(true);
						mDesc.mAfter.rlRole.SetActive(false);
						
						RiderLevelConfig _currentGrade = RiderManager.instance.getRiderLevelCfg(_itemId, item.Level);
						mDesc.mBefore.spFlag.spriteName = _currentGrade.gradeSpriteName;
						mDesc.mBefore.spFlag.MakePixelPerfect();
						mDesc.mAfter.spFlag.spriteName = _nextLevelData.gradeSpriteName;
						mDesc.mAfter.spFlag.MakePixelPerfect();

                        if(mDesc.labQuickUpgradeBtn != null && AldeniaManager.instance.aldeniaSDK.IsCU())
                        {
                            mDesc.labQuickUpgradeBtn.text = "坐骑一键满级";
                        }
						
						if(cache.ContainsKey(_itemId))
						{
							_modelCache = cache[_itemId];
						}
						
						if(_modelCache == null || _modelCache.objAfter == null || _modelCache.objAfter == null)
						{
							if(_modelCache != null)
							{
								Destroy(_modelCache.objAfter);
								Destroy(_modelCache.objBefore);
							}
							
							_modelCache = new UIMainPanelModelCache();
						}
						else
						{
							// This follows the same cache rules as the pet branch: a placeholder
							// is replaced once the real rider model exists, and a different level
							// rebuilds both models.
							if(!_modelCache.isPrefab && RiderModelManager.Instance.HasRiderModel(item.itemId))
							{
								Destroy(_modelCache.objAfter);
								Destroy(_modelCache.objBefore);
								_modelCache = new UIMainPanelModelCache();
							}
							else
							{
								if(_modelCache.level == item.Level)
								{
									_modelCache.objBefore.SetActive(true);
									_modelCache.objAfter.SetActive(true);
									
									// Reused rider previews restart their idle animation at once.
									// Both branches restart it again in the _showUpgrade block
									// further down.
									_modelCache.objBefore.SendMessage("playIdleAni" , SendMessageOptions.DontRequireReceiver);
									_modelCache.objAfter.SendMessage("playIdleAni" , SendMessageOptions.DontRequireReceiver);
									break;
								}
								else
								{
									Destroy(_modelCache.objAfter);
									Destroy(_modelCache.objBefore);
									_modelCache = new UIMainPanelModelCache();
								}
							}
						}
						
						_modelCache.level = item.Level;
						cache[_itemId] = _modelCache;
						
						GameObject _model = null;
						PosInfo _posInfo = null;
						// Each load call returns its own model object, and the two are parented
						// into the before and after containers.
						RiderModelItem _riderModelItem = RiderModelManager.Instance.loadRiderModel(item.itemId);
						_modelCache.isPrefab = _riderModelItem.isPrefab;
						if(_riderModelItem.isPrefab)
						{
							_model = _riderModelItem.prefab;
							_model.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
							_posInfo = mDesc.riderModelPos;
						}
						else
						{
							_model = _riderModelItem.defaultObj.gameObject;
							_posInfo = mDesc.riderDefaultPos;
						}
						
						NGUITools.SetLayer(_model, LayerMask.NameToLayer("UI1"));
						_model.transform.parent = mDesc.mBefore.modelContainer;
						_model.transform.localScale = Vector3.one * _posInfo.size;
						_model.transform.localPosition = _posInfo.pos;
						_model.transform.localEulerAngles = _posInfo.rotate;
						_modelCache.objBefore = _model;
						
						_riderModelItem = RiderModelManager.Instance.loadRiderModel(item.itemId);
						if(_riderModelItem.isPrefab)
						{
							_model = _riderModelItem.prefab;
							_model.SendMessage("UpdateSkin", item.Level + 1, SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
							_model.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
							_posInfo = mDesc.riderModelPos;
						}
						else
						{
							_model = _riderModelItem.defaultObj.gameObject;
							_posInfo = mDesc.riderDefaultPos;
						}
						
						NGUITools.SetLayer(_model, LayerMask.NameToLayer("UI1"));
						_model.transform.parent = mDesc.mAfter.modelContainer;
						_model.transform.localScale = Vector3.one * _posInfo.size;
						_model.transform.localPosition = _posInfo.pos;
						_model.transform.localEulerAngles = _posInfo.rotate;
						_modelCache.objAfter = _model;
					}
					
					break;
				
				// 属性
				case UIMainPanelSelectType.属性:
					mTop.rlBloods.SetActive(false);
					mDesc.rlBlood.SetActive(false);
					
					break;
			}
		
			// The red-dot flag on the buy button is considered only for owned items and only when
			// some role attribute can be upgraded. Locked items always hide it.
			if (item.Count > 0)
			{
				if(RolePropertyManager.instance.HasUpgradeAttr())
				{
					// CheckCanShowDot decides whether the flag is shown. When no attribute is
					// upgradable, the flag is left as it was.
					ChannelUIController.CheckCanShowDot(mDesc.rlBuyButtonFlag);
				}
			}
			else
			{
				mDesc.rlBuyButtonFlag.SetActive(false);
			}

			// Only the upgrade-area name is set here. The main name label is written by
			// RefreshModel for real items.
			mDesc.labNameInUpgrade.text = item.name;
			mDesc.labSkill.text = item.description;
			
		}
		
		
		// The hearts row is switched only by item tabs and stays as it was on gift selections. The
		// top background uses its long width whenever the row is on.
		if(mTop.rlBloods.gameObject.activeSelf)
		{
			mTop.spBg.width = mTop.bgLongWidth;
		}
		else
		{
			mTop.spBg.width = mTop.bgShortWidth;
		}

		// Gift packs and locked items show their unlock price. Owned items turn the buy button
		// into a button that opens training.
		if(_itemId == -1  || item.Count <= 0)
		{
			if(_unlockPrice != null)
			{
				// The PushUIPayInfo overload lays the price out as one or two rows with currency
				// icons.
				RefreshPrice(_unlockPrice, mDesc.mBuyPay);
			}
		}else 
		{
			mDesc.mBuyPay.rlPay1.SetActive(false);
			mDesc.mBuyPay.rlPay2.SetActive(false);
			mDesc.mBuyPay.rlNormal.SetActive(true);
			// Owned items turn the buy button into an entry point for training, and OnBuy then
			// switches to the property tab.
			mDesc.mBuyPay.labNormal.text = "能力训练";
		}
		
		
		if (_showUpgrade)
		{
			mDesc.rlUpgrade.SetActive(true);
			mDesc.rlLocked.SetActive(false);
			
			// _modelCache is set only in the pet and rider branches, so roles skip this step.
			if(_modelCache != null)
			{
				if(_modelCache.objAfter != null)
				{
					_modelCache.objAfter.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
				}
				if(_modelCache.objBefore != null)
				{
					_modelCache.objBefore.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
				}
			}
			
			// The first background is always 10 units shorter than the second, using the height
			// for the upgrade or the locked layout.
			mDesc.spBg1.height = mDesc.upgradeAreaBgHeight - 10;
			mDesc.spBg2.height = mDesc.upgradeAreaBgHeight;
			
			// The UILabel overload writes a one-line price and leaves the label unchanged when the
			// price is null or empty.
			RefreshPrice(_upgradePrice, mDesc.mLabUpgradePay);
			RefreshPrice(_quickUpgradePrice, mDesc.mLabQuickUpgradePay);
		}
		else
		{
			mDesc.rlUpgrade.SetActive(false);
			mDesc.rlLocked.SetActive(true);
			
			mDesc.spBg1.height = mDesc.lockAreaBgHeight - 10;
			mDesc.spBg2.height = mDesc.lockAreaBgHeight;
		}
		
		mDesc.rlMaxLevel.SetActive(_hasMaxLevel);
		mDesc.spFlag.spriteName = _gradeSpriteName;
		mDesc.spFlag.MakePixelPerfect();
		mDesc.spFlagInUpgrade.spriteName = _gradeSpriteName;
		mDesc.spFlagInUpgrade.MakePixelPerfect();
		 
		// RefreshModel gets the same id as the text above, so the gift branch (-1) builds the gift
		// model.
		RefreshModel(_itemId);

		CheckEquipStatue();

		CheckBreath();
	}


	/// <summary>
	/// Shows a buy price in up to two rows. Coin wins over diamond for the first row, and the
	/// second row offers money or fragments as an alternative. For example, diamond 50 and money 6
	/// gives x50 on row one and 或6元 on row two without an icon. Fragments show owned/required, such
	/// as 3/10.
	/// </summary>
	private void RefreshPrice(PayConfigItem payItem, PushUIPayInfo payUI)
	{

		payUI.labNormal.text = UIUtil.GetBuyBtnText();
		payUI.labNote1.text = UIUtil.GetBuyBtnText();
		
		// All three rows are hidden first, so only the rows chosen below end up visible.
		payUI.rlNormal.SetActive(false);
		payUI.rlPay1.SetActive(false);
		payUI.rlPay2.SetActive(false);
		
		// 0 serves as the "no coin or diamond price" marker that the test below checks.
		ItemID _coinId = 0;
		int _price = 0;
		// Coin takes priority over diamond. A second currency (money or fragments) is shown as an
		// "or" alternative on the second row.
		if(payItem.priceInCoin > 0)
		{
			_coinId = ItemID.Coin;
			_price = payItem.priceInCoin;
		}
		else if (payItem.priceInDiamond > 0)
		{
			_coinId = ItemID.Diamond;
			_price = payItem.priceInDiamond;
		}
		
		// With no coin or diamond price, the money and fragment options are shown on their own.
		if(_coinId == 0)
		{
			bool _cantPay = false;
			// Without coin or diamond, a money price goes on the single normal button, and a
			// fragment price can appear on row two at the same time.
			if(payItem.priceInMoney > 0.0f)
			{
				payUI.rlNormal.SetActive(true);
				payUI.labNormal.text = payItem.priceInMoney + "元 " + UIUtil.GetBuyBtnText();
			}
			
			if(payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
			{
				
				payUI.rlPay2.SetActive(true);

				payUI.spCurrencyLogo2.gameObject.SetActive(true);

				payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
				payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + "/" + payItem.priceInFragment;
			}
		}
		else
		{
			payUI.rlPay1.SetActive(true);
			payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(_coinId).spriteName;
			payUI.labPrice1.text = "x" + _price;
			// Money takes precedence over fragments as the alternative, so only one second-row
			// option is shown.
			if(payItem.priceInMoney > 0)
			{
				payUI.rlPay2.SetActive(true);
				payUI.spCurrencyLogo2.gameObject.SetActive(false);
				payUI.labPrice2.text = "或" + payItem.priceInMoney + "元";
			}
			else if(payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
			{
				payUI.rlPay2.SetActive(true);
				payUI.spCurrencyLogo2.gameObject.SetActive(true);

				payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
				payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + "/" + payItem.priceInFragment;
			}
		}
		
		
	}
	
	/// <summary>
	/// Builds one line from every priced currency. For example, coin 100 and money 6 give 金币x100 或
	/// 6元, and a fragment price appends the fragment item's name and amount.
	/// </summary>
	private void RefreshPrice(PayConfigItem payItem, UILabel labPrice)
	{
		
		// Prices are appended in a fixed order with " or " between them. If nothing is priced, the
		// label keeps its previous state.
		if(labPrice != null && payItem != null)
		{
			string _price = "";
			if(payItem.priceInCoin > 0)
			{
				_price += "金币x" + payItem.priceInCoin;
			}
			if(payItem.priceInDiamond > 0)
			{
				_price += "钻石x" + payItem.priceInDiamond;
			}
			if(payItem.priceInMoney > 0.0f)
			{
				if(!string.IsNullOrEmpty(_price))
				{
					_price += " 或 ";
				}
				_price += payItem.priceInMoney + "元";
			}
			if(payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
			{
				if(!string.IsNullOrEmpty(_price))
				{
					_price += " 或 ";
				}
				_price += ItemManager.instance.GetItem(payItem.buyInFragmentId).name + "x" + payItem.priceInFragment;
			}

			// The label is activated only when some price was found, so an empty result leaves it
			// hidden or showing its last text.
			if(!string.IsNullOrEmpty(_price))
			{
				labPrice.gameObject.SetActive(true);
				labPrice.text = _price;
			}
		}
		
		
	}
	
	/// <summary>
	/// 刷新模型
	/// </summary>
	private void RefreshModel(int bindId)
	{
		// The previous centre model is destroyed before a new one is chosen, so only one ever sits
		// in the model container.
		Destroy(rlModel);
		PosInfo _posInfo = null;
		if(bindId == -1)
		{
			string _giftSpriteName = "";
			// One gift model serves all tabs. Only the sprite name chosen below differs, for
			// example petgift on the pet tab.
			rlModel = RoleManager.instance.getRoleGiftModel();
			switch(mCurType)
			{
				case UIMainPanelSelectType.宠物:
					_giftSpriteName = "petgift";
					break;
				case UIMainPanelSelectType.角色:
					_giftSpriteName = "rolegift_all";
					break;
				case UIMainPanelSelectType.坐骑:	
					_giftSpriteName = "ridergift";
					break;
			}
			
			_posInfo = mDesc.roleGiftPosInScene;
			
			// The gift model must carry a GiftController, since SetSprite is called on it
			// directly.
			GiftController _giftController = rlModel.GetComponent<GiftController>();
			canRotate = false;
			_giftController.SetSprite(_giftSpriteName);
		}
		else 
		{
			Item _item = ItemManager.instance.GetItem(bindId);
			// This is the only place the main name label is set for real items. RefreshDesc sets
			// it only for gift packs.
			mDesc.labName.text = _item.name;
			switch (mCurType)
			{
				case UIMainPanelSelectType.宠物:
					PetModelItem _petModelItem = PetModelManager.SharedPetModelManager().loadPetModel(bindId, false);
					
					if(_petModelItem.isPrefab)
					{
						rlModel = _petModelItem.prefab;

						rlModel.SendMessage("UpdateSkin", _item.Level, SendMessageOptions.DontRequireReceiver);
						rlModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
						rlModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
						canRotate = true;
						_posInfo = mDesc.petModelPosInScenes;
					}
					else
					{
						rlModel = _petModelItem.defaultObj.gameObject;
						canRotate = false;
						_posInfo = mDesc.petDefaultPosInScene;
						
						// Placeholder objects receive ShowAsTexture instead of skin and animation
						// messages.
						_petModelItem.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
					}
					
					break;
				case UIMainPanelSelectType.角色:
				// The property tab falls through to role loading, so bindId must be a role id
				// there, and RefreshPage passes forceItemId for that case.
				case UIMainPanelSelectType.属性:
						
					RoleModelItem _roleModelItem = RoleModelManager.Instance.loadRoleModel(bindId, -1, false);
					
					if(_roleModelItem.isPrefab)
					{
						rlModel = _roleModelItem.prefab;
						_posInfo = mDesc.roleModelPosInScene;
						
						// The role animation index is 1-based from Role_Min. Role_Min itself plays
						// animation 1.
						rlModel.SendMessage("playSelectRoleAni", bindId - (int)ItemID.Role_Min + 1, SendMessageOptions.DontRequireReceiver);
						rlModel.SendMessage("hideWaterParticle" , SendMessageOptions.DontRequireReceiver);
						canRotate = true;
					}
					else
					{
						rlModel = _roleModelItem.defaultObj.gameObject;
						_roleModelItem.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
						_posInfo = mDesc.roleDefaultPosInScene;
						canRotate = false;
					}
					
					break;
				
				case UIMainPanelSelectType.武器:
					
					break;
				
				case UIMainPanelSelectType.坐骑:
					
					RiderModelItem _riderModelItem = RiderModelManager.Instance.loadRiderModel(_item.itemId);
					
					if(_riderModelItem.isPrefab)
					{
						rlModel = _riderModelItem.prefab;
						rlModel.SendMessage("UpdateSkin", _item.Level, SendMessageOptions.DontRequireReceiver);
						rlModel.SendMessage("stopAllParticle" , SendMessageOptions.DontRequireReceiver);
						
						// Rider prefabs play their select animation rather than the idle animation
						// that the preview models get.
						rlModel.SendMessage("PlaySelectAnima" , SendMessageOptions.DontRequireReceiver);
						
						
						canRotate = true;
						_posInfo = mDesc.riderModelPosInScene;
					}
					else
					{
						rlModel = _riderModelItem.defaultObj.gameObject;
						_riderModelItem.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
						_posInfo = mDesc.riderDefaultPosInScene;
						canRotate = false;
					}
					
					break;
					
			}
		}
		
		// A Rigidbody is added so the raycast in Update can hit the model for drag rotation.
		if(rlModel.GetComponent<Rigidbody>() == null)
		{
			rlModel.AddComponent<Rigidbody>();
		}
		NGUITools.SetLayer(rlModel, LayerMask.NameToLayer("UI1"));
		// Parenting into tranModelContainer keeps the model inside the panel's hierarchy.
		// PlayUpgrade places its effects in the same container.
		rlModel.transform.parent = mDesc.tranModelContainer;
		rlModel.transform.localScale = Vector3.one * _posInfo.size;
		rlModel.transform.localPosition = _posInfo.pos;
		rlModel.transform.localEulerAngles = _posInfo.rotate;
	}
	
	// ************************** 刷新及事件开始 *************************************
	
	/// <summary>
	/// 刷新下面
	/// </summary>
	private void RefreshBottom()
	{
		RefreshAvatar();
	}
	
	/// <summary>
	/// 刷新备选物品
	/// </summary>
	private void RefreshAvatar()
	{
		if(mCurType != UIMainPanelSelectType.属性)
		{
			// The highlight background slides to the x position of the current tab's button.
			mBottom.rlAvatarBg.transform.localPosition = new Vector3(mBottom.buttons[mCurType].rlContent.transform.localPosition.x, 0f, 0f);
		}
		// Avatar lists are built once per tab and then reused. Later changes, such as removing the
		// gift pack, edit the stored list.
		if (!mBottom.avatars.ContainsKey(mCurType))
		{
			mBottom.avatars.Add(mCurType, new List<SelectAvatarItem>());
			
			int count = 0;
			switch(mCurType)
			{
				case UIMainPanelSelectType.宠物:
					count = PetManager.SharedPetManager().PetCount;

					for (int i = 0; i < count; ++i)
					{
                        // The loop index is copied into a local so each click lambda captures its
                        // own value rather than the final loop value.
                        int _itemIndex = i;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						PetAttribute _pa = PetManager.SharedPetManager().GetPetAttribute((int)ItemID.Pet_Min + i);
						// Avatar textures are numbered from 1, so the pet at index 0 uses
						// petegg/pet_1.
						string _texture = "petegg/pet_" + (i + 1);
						// The avatar is bound to Pet_Min + i. CurItemId later reads this bindId
						// back through the selected index.
						_avatarItem.Init(mGrid, (int)ItemID.Pet_Min + i , _texture, _pa.m_Config.gradeSpriteName, false, () => {OnSelect(_itemIndex);}); 
						
						// Parenting under the grid container makes the UIGrid lay the avatar out
						// with the others.
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.宠物].Add(_avatarItem);
					}
					
					// 当宠物全部收集完成时，不再显示礼包
					if (!PetManager.SharedPetManager().IsAllPetGot())
					{
                        // The gift-pack avatar is placed after all items, so its index equals
                        // count. It is only added while some item of this type is still missing.
                        int _petGiftIndex = count;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						_avatarItem.Init(mGrid, -1, "BlueGift", "grade_S", true, () => { OnSelect(_petGiftIndex); });
						
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.宠物].Add(_avatarItem);
					}
					break;
					
				case UIMainPanelSelectType.角色:
					count = RoleManager.instance.getRoleCount();
					for (int i = 0; i < count; ++i)
					{
                        int _itemIndex = i;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						RoleAttr _sa = RoleManager.instance.getRoleAttr((int)ItemID.Role_Min + i);
						string _texture = "Avatar/bear_" + (i + 1);
						_avatarItem.Init(mGrid, (int)ItemID.Role_Min + i , _texture, _sa.gradeSpriteName, false, () => { OnSelect(_itemIndex);});
						
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.角色].Add(_avatarItem);
					}
					
					// 当角色全部收集完成时，不再显示礼包
					if (!RoleManager.instance.isAllRoleGot())
					{
                        int _roleGiftIndex = count;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						_avatarItem.Init(mGrid, -1, "BlueGift", "grade_S", true, () => { OnSelect(_roleGiftIndex); });
						
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.角色].Add(_avatarItem);
					}
					break;
				case UIMainPanelSelectType.武器:
					
					break;
				case UIMainPanelSelectType.坐骑:
					count = RiderManager.instance.RiderCount;
					for (int i = 0; i < count; ++i)
					{
                        int _itemIndex = i;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						Rider _sa = RiderManager.instance.getRider((int)ItemID.Rider_Min + i);
						SkillV2 _rss = SkillConfigManager.getSkill(_sa.skillId);
						string _texture = ItemManager.instance.GetItem(_rss.itemID).spriteName;
						// A rider's avatar texture is the sprite of its skill's item, not a
						// numbered path as for pets and roles.
						_avatarItem.Init(mGrid, (int)ItemID.Rider_Min + i, _texture, _sa.gradeSpriteName, true, () => { OnSelect(_itemIndex);});
						
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.坐骑].Add(_avatarItem);
					}
					
					// 当坐骑全部收集完成时，不再显示礼包
					if (!RiderManager.instance.isAllRiderGot())
					{
                        int _riderGiftIndex = count;
						GameObject _go = Instantiate(objAvatarItem) as GameObject;
						SelectAvatarItem _avatarItem = _go.GetComponent<SelectAvatarItem>();
						_avatarItem.Init(mGrid, -1, "BlueGift", "grade_S", true, () => { OnSelect(_riderGiftIndex);});
						
						_go.transform.parent = mBottom.tranContainer;
						_go.transform.localScale = Vector3.one;
						mBottom.avatars[UIMainPanelSelectType.坐骑].Add(_avatarItem);
					}
					break;
			}
		}
			
		// Only tabs that have already been built are visited. The current tab's button is enlarged
		// and coloured, and avatars of the other tabs are hidden.
		IEnumerator<UIMainPanelSelectType> keyEnumerator = mBottom.avatars.Keys.GetEnumerator();
		while (keyEnumerator.MoveNext())
		{
			UIMainPanelAvatarButtonItem _button = mBottom.buttons[keyEnumerator.Current];
			if(keyEnumerator.Current == mCurType)
			{
				// The current tab's button is drawn at 1.1 times normal size with the select
				// colour, and the others are reset to normal.
				_button.rlContent.gameObject.transform.localScale = Vector3.one * 1.1f;
				if(_button.labName != null)
				{
					_button.labName.color = mBottom.clsSelect;
				}
			}
			else
			{
				_button.rlContent.gameObject.transform.localScale = Vector3.one;
				if(_button.labName != null)
				{
					_button.labName.color = mBottom.clsNormal;
				}
			}
			
			List<SelectAvatarItem> _avatars = mBottom.avatars[keyEnumerator.Current];
			int count = _avatars.Count;
			for (int i = 0; i < count; ++i)
			{
				_avatars[i].gameObject.SetActive(keyEnumerator.Current == mCurType);
			}
		}
		
		// Reposition lays out the container's children again after creation and visibility
		// changes.
		mGrid.repositionNow = true;
		mGrid.Reposition();
	}

	public void OnRole()
	{
		// -1 keeps the tab's remembered selection, so going back to a tab shows the item last
		// chosen there.
		ChangeSelect(UIMainPanelSelectType.角色, -1);
	}
	
	public void OnPet()
	{
		ChangeSelect(UIMainPanelSelectType.宠物, -1);
	}
	
	public void OnWeapon()
	{
		// The weapon tab is not opened. It only shows a "not open yet" tip.
		UIManager.instance.showAlertTip("暂未开放");
	}
	
	public void OnRider()
	{
		ChangeSelect(UIMainPanelSelectType.坐骑, -1);
	}
	
	public void OnProperty()
	{
		ChangeSelect(UIMainPanelSelectType.属性, -1);
	}
	
	
	public void OnPK()
	{
        // A page log is sent before the activity list is shown.
        AldeniaManager.instance.logSender.SendPageLog(false, "能力训练界面", "多人对战按钮", "");
        ShowActivityList();
	}

	
	public void OnNext()
	{
		int _index = selectIds.ContainsKey(mCurType) ? selectIds[mCurType] : 0;
		int _len = mBottom.avatars[mCurType].Count;
		// The index wraps around, so stepping forward from the last avatar returns to the first.
		// It throws if the avatar list for this tab is empty.
		_index = (_index + 1) % _len;
		OnSelect(_index, false);
	}

	public void OnPre()
	{
		int _index = selectIds.ContainsKey(mCurType) ? selectIds[mCurType] : 0;
		int _len = mBottom.avatars[mCurType].Count;
		// _len is added before taking the modulo so that index 0 wraps to the last avatar instead
		// of going negative.
		_index = (_index - 1 + _len) % _len;
		OnSelect(_index, false);

	}
	
	/// <summary>
	/// 变更上面的
	/// 人物，宠物，武器，坐骑
	/// 以及 下面备选项的显示
	/// </summary>
	private void ChangeSelect(UIMainPanelSelectType type, int selectItemId)
	{
        // While a version update is pending, re-selecting the current tab is ignored.
        if (DataController.instance.isConfirmVerUpdate)
        {
            if (mCurType == type)
            {
                return;
            }
        }
        
		// The old tab is recorded before switching so OnClose can return to it.
		mPreType = mCurType;
		mCurType = type;
		// The currency counters refresh on every tab change, whichever branch follows.
		RefreshCurrency();
		
		// Only a non-negative id overrides the remembered selection. -1 keeps the tab's previous
		// choice.
		if(selectItemId >= 0)
		{
			selectIds[mCurType] = selectItemId;
		}
		
		CheckShowArea();

        if(mCurType != UIMainPanelSelectType.属性)
        {
		    // The strip is built or shown before OnSelect, because OnSelect tweens that strip and
		    // CurItemId reads it.
		    RefreshBottom();
            int _index = selectIds.ContainsKey(mCurType) ? selectIds[mCurType] : 0;
            // force true redraws the strip and description even when the stored index is
            // unchanged, since the tab itself changed.
            OnSelect(_index, true);
        }
        else
        {
            // The property tab refreshes only prices and fight value. The centre model and
            // description are left as they were.
            RefreshRoleProperty();
        }
	}

	
	/// <summary>
	/// 刷新中间模型
	/// </summary>
	public void OnSelect(int index, bool force = false)
	{
        if (mCurType == UIMainPanelSelectType.属性 )
        {
            // While a version update is pending, selections on the property tab are ignored.
            if (DataController.instance.isConfirmVerUpdate)
            {
                return;
            }
        }
        
        // Selecting the same index again is ignored unless force is set. Callers that have just
        // rebuilt the list pass force so the description is redrawn.
        if (!force && selectIds.ContainsKey(mCurType) && selectIds[mCurType] == index)
        {
            return;
        }

        selectIds[mCurType] = index;

        if (mBottom.avatars.ContainsKey(mCurType))
        {
            List<SelectAvatarItem> _avatars = mBottom.avatars[mCurType];

            int _moveindex = index;

            // The strip is clamped at both ends so the selected avatar stays inside it.
            if (index <= 0)
            {
                // The strip is clamped at both ends. With 6 avatars, index 0 moves as if 1 and
                // index 5 as if 4, while middle indices move by their own value.
                _moveindex = 1;
            }
            else if (index >= mBottom.avatars[mCurType].Count - 1)
            {
                _moveindex = mBottom.avatars[mCurType].Count - 2;
            }

            // The container shifts left by one cell width per step. The avatarStartX offset flips
            // sign at the middle of the list, so the left and right halves sit at different
            // offsets.
            TweenPosition _tp = TweenPosition.Begin(mBottom.tranContainer.gameObject,
                                                    0.2f,
                                                    new Vector3((index >= mBottom.avatars[mCurType].Count/2 ? avatarStartX : -avatarStartX) - _moveindex * mBottom.tranContainer.GetComponent<UIGrid>().cellWidth,
                                                                0f,
                                                                0f
                                                    )
            );
            _tp.Play();
            TweenScale _ts = null;

            int _count = _avatars.Count;
            // Every avatar is tweened on each call, so the old selection shrinks back while the
            // new one grows.
            for (int i = 0; i < _count; ++i)
            {
                if (i == index)
                {
                    _ts = TweenScale.Begin(_avatars[i].gameObject, 0.2f, Vector3.one * selectedAvatarSize);
				    
                }
                else
                {
                    _ts = TweenScale.Begin(_avatars[i].gameObject, 0.2f, Vector3.one * normalAvatarSize);
                }

                _ts.Play();
            }
		    
            // Sound is played only when the strip exists. RefreshDesc runs either way.
            PlaySelectSound();
			
        }

        RefreshDesc();
	}
	/// <summary>
	/// Plays the select sound for the current tab. The gift slot gets its own sound, pets and
	/// riders pass their item id, and roles pass their 0-based offset from Role_Min.
	/// </summary>
	private void PlaySelectSound()
	{
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				// The gift slot plays its own sound. Roles use a 0-based index from Role_Min.
				if (CurItemId == -1)
				{
					MusicManager.instance.PlayPetGift();
				}
				else
				{
					MusicManager.instance.PlaySelectPet(CurItemId);
				}
				break;
			case UIMainPanelSelectType.角色:
				if (CurItemId == -1)
				{
					MusicManager.instance.PlayRoleGift();
				}
				else
				{
					MusicManager.instance.PlayerRoleSound(CurItemId - (int)ItemID.Role_Min, 0);
				}
				break;
			case UIMainPanelSelectType.坐骑:
				if (CurItemId == -1)
				{
					MusicManager.instance.PlayRiderGift();
				}
				else
				{
					MusicManager.instance.PlaySelectRider(CurItemId);
				}
				break;
		}
	}
	
	// ************************** 刷新及事件结束 *************************************
	public void ShowShop()
	{
        StoreUI.Show(null);
	}

    public void OnBuyDiamond()
    {
        // On the property tab the diamond button opens the honey purchase panel. Other tabs open
        // the store.
        if (mCurType == UIMainPanelSelectType.属性)
        {
            UIBuyHoneyPanel.Show(PayPos.roleProperty, BuyHoneyReason.主动购买);
        }
        else
        {
            ShowShop();
        }
    }

	/// <summary>
	/// The gift slot opens the gift UI. An owned item switches to the property tab. A locked item
	/// starts payment for its unlock price at the initial level configured for it.
	/// </summary>
	public void OnBuy()
	{
		if (CurItemId == -1)
		{
			ShowGift();
		}
		else 
		{
			int _itemId = CurItemId;
			Item _item = ItemManager.instance.GetItem(_itemId);

			bool isUnlock = _item.Count > 0;
			if (isUnlock)
			{
				AldeniaManager.instance.logSender.SendPageLog(false, "能力训练界面", "属性强化按钮", "");
				ChangeSelect(UIMainPanelSelectType.属性, -1);
				return;
			}
			
			switch (mCurType)
			{
				case UIMainPanelSelectType.宠物:
					PetAttribute _petAttribute = PetManager.SharedPetManager().GetPetAttribute(_itemId);
					PayConfigItem _unlockPrice0 = PayConfigManager.getPayConfig(_petAttribute.m_Config.unlockPayConfigId);

					// Pets unlock at m_InitLevel from their config, while roles and riders use
					// minLevel.
					PetUpgradeManager.dealPay(_unlockPrice0, (ItemID)_item.itemId, _petAttribute.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.roleProperty);
					
					break;
					
				case UIMainPanelSelectType.角色:
					RoleAttr _roleAttribute = RoleManager.instance.getRoleAttr(_itemId);

					PayConfigItem _unlockPrice1 = PayConfigManager.getPayConfig(_roleAttribute.unlockPayConfigId);

					// Roles unlock at their configured minimum level.
					RoleUpgradeManager.dealPay(_unlockPrice1, (ItemID)_itemId, _roleAttribute.minLevel, DealRoleReason.Unlock, PayPos.roleProperty);
					break;
				
				case UIMainPanelSelectType.坐骑:
					
					Rider _riderData = RiderManager.instance.getRider(_itemId);
					
					PayConfigItem _unlockPrice2 = PayConfigManager.getPayConfig(_riderData.unlockPayItemId);

					RiderUpgradeManager.dealPay(_unlockPrice2, (ItemID)_item.itemId, _riderData.minLevel, DealRiderReason.Unlock, PayPos.roleProperty);

					break;
				
				case UIMainPanelSelectType.武器:
					break;
					
				case UIMainPanelSelectType.属性:
					break;
			}
		}
	}

	/// <summary>
	/// 我的橡皮糖
	/// </summary>
	public void OnOpenEgg()
	{
		int _itemId = CurItemId;
		Item _item = ItemManager.instance.GetItem(_itemId);
		PayConfigItem _unlockPrice = null;
		int _selfEggCount = 0;
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				PetAttribute _petAttribute = PetManager.SharedPetManager().GetPetAttribute(_item.itemId);
				_unlockPrice = PayConfigManager.getPayConfig(_petAttribute.m_Config.unlockPayConfigId);
				if (_unlockPrice.buyInFragmentId > 0)
				{
					_selfEggCount = ItemManager.instance.GetItem(_unlockPrice.buyInFragmentId).Count;
				}
				
				// This requests only the fragments still missing: required minus owned.
				OpenEggUI.Show(OpenEggFrom.UIMainPanel, _item.itemId, _unlockPrice.buyInFragmentId, _unlockPrice.priceInFragment - _selfEggCount, 0);
				
				break;
				
	
			case UIMainPanelSelectType.坐骑:
				
				Rider _riderData = RiderManager.instance.getRider(_item.itemId);
				_unlockPrice = PayConfigManager.getPayConfig(_riderData.unlockPayItemId);
				
				if (_unlockPrice.buyInFragmentId > 0)
				{
					_selfEggCount = ItemManager.instance.GetItem(_unlockPrice.buyInFragmentId).Count;
				}
				OpenEggUI.Show(OpenEggFrom.UIMainPanel, _item.itemId, _unlockPrice.buyInFragmentId, _unlockPrice.priceInFragment - _selfEggCount, 0);
				
				break;
		}
	}

	/// <summary>
	/// The target level is Level + 1, and its price comes from that next level's config. This
	/// matches the upgrade price that RefreshDesc shows.
	/// </summary>
	public void OnUpgrade()
	{
		int _itemId = CurItemId;
		Item _item = ItemManager.instance.GetItem(_itemId);
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				PetLevelConfig _petLevelConfig = PetManager.SharedPetManager().GetPetLevelConfig(_item.itemId, _item.Level + 1);
				PayConfigItem _upgradePrice0 = PayConfigManager.getPayConfig(_petLevelConfig.upgradePayConfigId);
				PetUpgradeManager.dealPay(_upgradePrice0, (ItemID)_item.itemId, _item.Level + 1, DealPetReason.Upgrade, PayPos.roleProperty);
				break;
			case UIMainPanelSelectType.角色:
				RoleLevelAttr _roleLevelAttribute = RoleManager.instance.getRoleLevelAttr(_item.itemId, _item.Level + 1);

				PayConfigItem _upgradePrice1 = PayConfigManager.getPayConfig(_roleLevelAttribute.upgradePayConfigId);

				RoleUpgradeManager.dealPay(_upgradePrice1, (ItemID)_item.itemId, _item.Level + 1, DealRoleReason.Upgrade, PayPos.roleProperty);

				break;
			case UIMainPanelSelectType.坐骑:

				RiderLevelConfig _riderLevelConfig = RiderManager.instance.getRiderLevelCfg(_item.itemId, _item.Level + 1);

				PayConfigItem _upgradePrice2 = PayConfigManager.getPayConfig(_riderLevelConfig.upgradePayConfigId);

				RiderUpgradeManager.dealPay(_upgradePrice2, (ItemID)_item.itemId, _item.Level + 1, DealRiderReason.Upgrade, PayPos.roleProperty);

				break;
			case UIMainPanelSelectType.武器:
				break;
			case UIMainPanelSelectType.属性:
				break;
		}
	}

	/// <summary>
	/// Charges the quick-upgrade price from the same config ids that RefreshDesc displays, and asks
	/// the upgrade manager for the item's max level in one step.
	/// </summary>
	public void OnQuickUpgrade()
	{
		int _itemId = CurItemId;
		Item _item = ItemManager.instance.GetItem(_itemId);

		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				PetAttribute _petAttribute = PetManager.SharedPetManager().GetPetAttribute(_itemId);
				PayConfigItem _quickUpgradePrice0 = PayConfigManager.getPayConfig(_petAttribute.m_Config.quickPayItemId);
				// Quick upgrade targets the item's max level directly.
				PetUpgradeManager.dealPay(_quickUpgradePrice0, (ItemID)_item.itemId, _petAttribute.m_Config.maxLevel, DealPetReason.QuickUpgrade, PayPos.roleProperty);
				break;
			case UIMainPanelSelectType.角色:
				int _roleMaxLevel = RoleManager.instance.getRoleAttr(_item.itemId).maxLevel;
				RoleAttr _roleAttribute = RoleManager.instance.getRoleAttr(_item.itemId);

				PayConfigItem _quickUpgradePrice1 = PayConfigManager.getPayConfig(_roleAttribute.quickUpgradePayConfigId);

				RoleUpgradeManager.dealPay(_quickUpgradePrice1, (ItemID)_item.itemId, _roleMaxLevel, DealRoleReason.QuickUpgrade,
                    PayPos.roleProperty);
				break;
			case UIMainPanelSelectType.坐骑:
				Rider _riderData = RiderManager.instance.getRider(_itemId);
				PayConfigItem _quickUpgradePrice2 = PayConfigManager.getPayConfig(_riderData.quickPayItemId);

                RiderUpgradeManager.dealPay(_quickUpgradePrice2, (ItemID)_item.itemId, _riderData.maxLevel, DealRiderReason.QuickUpgrade,
                    PayPos.roleProperty);
				break;
			case UIMainPanelSelectType.武器:
				break;
			case UIMainPanelSelectType.属性:
				break;
		}
	}

   

    public void OnQuickUpgradeRoleProeprty()
    {
        // The pay intent is recorded before the attempt, then the first attempt runs with
        // payResult false so that a shortfall can open a purchase.
        LogSender.SaveIntentPayInfo(PayReason.roleProperty, 2040, -1, -1, PayPos.roleProperty);
        DealQuickUpgradeRoleProperty(false);
    }

    private void DealQuickUpgradeRoleProperty(bool payResult)
    {
        // The price item holds the coin item id and the undiscounted amount. Its Count is then
        // rewritten with the discounted value.
        Item _quickBuyPrice = RolePropertyManager.instance.GetRoleAttrQuickUpgradePrice();
        // The discount rate is a percentage, and integer math truncates the result. A price of
        // 1999 at 80 gives 1599.
        _quickBuyPrice.Count = _quickBuyPrice.Count * RolePropertyManager.instance.GetRoleAttrQuickUpgradeDiscountRate() / 100;
        
        // A price of zero or less means nothing can be bought. Whether a higher fight level would
        // unlock more decides between the honey prompts and the "nothing to upgrade" tip.
        if(_quickBuyPrice.Count <= 0)
        {
            // 当没有需要消费的金币时，表示已满级，或者战斗等级不够
            if(RolePropertyManager.instance.HasUpgradeAttr())
            {
                // Owning honey offers the use-honey panel, and having none offers the buy-honey
                // panel, both for the low fight level reason.
                if(ItemManager.instance.GetItem(ItemID.Honey).Count > 0)
                {
                    UIUseHoneyPanel.Show(PayPos.roleProperty, UseHoneyReason.战斗等级不足);
                }
                else
                {
                    UIBuyHoneyPanel.Show(PayPos.roleProperty, BuyHoneyReason.战斗等级不足);
                }
            }
            else 
            {
                UIManager.instance.showAlertTip("没有可以强化的属性");
            }
            return;
        }
        
        // Local coins are tried first, and the upgrade is applied only if they could be spent.
        if (ItemManager.instance.UseItem(_quickBuyPrice.itemId, _quickBuyPrice.Count))
        {
            RolePropertyManager.instance.QuickUpgradeRoleAttr();
            return;
        }

        // The first failure opens a purchase. After a successful purchase this method runs again
        // with payResult true, and if coins are still short it only shows the alert, so purchases
        // cannot loop.
        if (!payResult)
        {
            // For example, if 5000 coins are needed and the largest coin tier is 3000, the
            // purchase request is made for 3000.
            ChargeItem _charge = PaymentManager.instance.getChargeItemInfo((int)ItemID.Coin, _quickBuyPrice.Count);
            // The purchase amount is capped at the largest charge tier that the payment config
            // offers for coins.
            if (_charge.content[_charge.content.Count - 1].nums < _quickBuyPrice.Count)
            {
                _quickBuyPrice.Count = _charge.content[_charge.content.Count - 1].nums;
            }
            
            // The new pay UI and the legacy PaymentManager path both report back through
            // OnBuyResult.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show((ItemID)_quickBuyPrice.itemId, _quickBuyPrice.Count, OnBuyResult);
            }
            else
                PaymentManager.instance.StartBuyItem(-1, _quickBuyPrice.itemId, _quickBuyPrice.Count, OnBuyResult);
            
            return;
        }

        UIManager.instance.showAlertTip("金币不足");
    }
	
	private void OnBuyResult(bool result, int param1, int param2)
	{
		// Only a successful purchase re-enters the upgrade, with payResult true. A failed purchase
		// does nothing further.
		if(result)
		{
            DealQuickUpgradeRoleProperty(true);
		}
	}

    public void OnClickQuickUpgradeBtn()
    {
        // Delegates to the static role-attribute quick upgrade in RoleUpgradeManager, separate
        // from the coin path above.
        RoleUpgradeManager.QuickUpgradeRoleAttr();
    }
	
	public void OnRefresh()
	{
        // Repeats Awake's item setup so the property items re-read their state.
        int _uiUpgradeCount = mDesc.mProperty.items.Count;
		for (int i = 0; i < _uiUpgradeCount; ++i)
		{
			// 传入功能类别
			mDesc.mProperty.items[i].Init(RolePropType.property, PayPos.roleProperty);
		}
	}

	/// <summary>
	/// 点击人物模型弹出示意，提示下载当前（选中）人物
	/// </summary>
	private bool CheckRoleModel()
	{
		
		// This reads the role tab's own selection, so the check applies even when another tab is
		// active. It requires the role tab to have been built and selected.
		Item _item = ItemManager.instance.GetItem(mBottom.avatars[UIMainPanelSelectType.角色][selectIds[UIMainPanelSelectType.角色]].bindId);
		if(_item.tag == "role" && !RoleModelManager.Instance.HasRoleModel(_item.itemId))
		{
			UnityEngine.Debug.Log("提示下载人物");
			NoticeUI.Show(_item.name + "还未到场，是否通知" + _item.name + "参加?", OnConfirmDownloadRoleCallBack, -1.0f, 2000);
            return false;
		}

        return true;
	}

    private void OnConfirmDownloadRoleCallBack(bool result)
    {
        // Declining does nothing. Accepting checks connectivity first and then downloads the role
        // currently selected on the role tab.
        if (result)
        {
            if (!PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.showAlertTip("网络异常，请检查你的网络！");
            }
            else
                DownRoleModelUI.DownloadRole(mBottom.avatars[UIMainPanelSelectType.角色][selectIds[UIMainPanelSelectType.角色]].bindId, null);
        }
    }

	/// <summary>
	/// Only pets and riders can be equipped. Other tabs ignore the call.
	/// </summary>
	public void OnEquip()
	{
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				EquipPet();
				break;
			case UIMainPanelSelectType.坐骑:
				EquipRider();
				break;
		}
	}

	/// <summary>
	/// Owned state is not checked here. OnItemCountChanged, OnRiderModelDownloaded and
	/// OnPetDownloaded call OnEquip only for owned items.
	/// </summary>
	private void EquipPet()
	{
		// Equipping the pet that is already on board does nothing. A missing model starts a
		// download instead of equipping.
		if (PetManager.SharedPetManager().m_OnBoatPetId == CurItemId)
		{
			return;
		}

		if (!PetModelManager.SharedPetModelManager().HasPetModel(CurItemId))
		{
			DownloadPetModel();
		}
		else
		{
			PetManager.SharedPetManager().m_OnBoatPetId = CurItemId;
		}
	}
	
	/// <summary>
	/// 下载宠物
	/// </summary>
	private void DownloadPetModel()
	{
		if (!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络异常，请检查网络");
			return;
		}

		// Starting the coroutine by name requires the method named DownloadPet to exist on this
		// component.
		StartCoroutine("DownloadPet");
	}
	
	/// <summary>
	/// 下载宠物资源
	/// </summary>
	/// <returns>资源下载器.</returns>
	IEnumerator DownloadPet()
	{
        // The loading UI is shown on the UI1 layer first. Yielding the manager's coroutine then
        // waits until LoadPetAsset finishes.
        LoadingPetAssetUI.Show(CurItemId, LayerMask.NameToLayer("UI1"), BackFromDownload, 500);
		yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", CurItemId);
	}
	
	/// <summary>
	/// 下载宠物返回
	/// </summary>
	private void BackFromDownload(bool result)
	{
	
	}
	
 	
	private void EquipRider()
	{
		if (RiderManager.instance.curRiderId == CurItemId)
		{
			return;
		}
		// An unowned rider model triggers a download. The rider is equipped later from
		// OnRiderModelDownloaded.
		if (!RiderModelManager.Instance.HasRiderModel(CurItemId))
		{
			DownloadRider();
			return;
		}


		RiderManager.instance.curRiderId = CurItemId;
	}
	
	/// <summary>
	/// 下载坐骑
	/// </summary>
	private void DownloadRider()
	{
		if (!PaymentManager.instance.paymentSdk.isHaveInternet)
		{
			UIManager.instance.showAlertTip("网络异常，请检查网络");
			return;
		}
		
		DownRiderModelUI.DownloadRider(CurItemId, LayerMask.NameToLayer("UI1"), BackFromDownload);
	}
	
	/// <summary>
	/// 检查装备状态
	/// </summary>
	private void CheckEquipStatue()
	{
		
		// 礼包不显示
		if (CurItemId == -1)
		{
			mDesc.rlEquip.SetActive(false);
			return;
		}
		
		bool _isSelected = false;
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				_isSelected = CurItemId == PetManager.SharedPetManager().m_OnBoatPetId;
				break;
			case UIMainPanelSelectType.坐骑:
				_isSelected = CurItemId == RiderManager.instance.curRiderId;
				break;
			case UIMainPanelSelectType.武器:
			// Roles and the property tab take this default path, so they never show the equip
			// area.
			default:
				mDesc.rlEquip.SetActive(false);
				return;
				
		}

		bool _hasItem = ItemManager.instance.GetItem(CurItemId).Count > 0;
		if(!_hasItem)
		{
			mDesc.rlEquip.SetActive(false);
			return;
		}
		
		mDesc.rlEquip.SetActive(true);
		if (_isSelected)
		{
			mDesc.labEquipStatue.text = "已召唤";
			mDesc.spEquipStatue.spriteName = "equiped";
		}
		else
		{
			mDesc.labEquipStatue.text = "未召唤";
			mDesc.spEquipStatue.spriteName = "not_equip";
		}
	}
	
	/// <summary>
	/// 回调 人物锁定界面回调
	/// </summary>
	/// <param name="result">点击解锁返回True,否则返回False.</param>
	private void BackFromLockRoleView(bool result)
	{
		if (!result)
		{
			if (CurItemId > 0)
			{
				int _count = RoleManager.instance.getRoleCount();
				List<int> _ownRoles = new List<int>();
				// The index i is the role's position in the strip, so it can be stored straight
				// into selectIds.
				for (int i = 0; i < _count; i++)
				{
					if (ItemManager.instance.GetItem(ItemID.Role_Min + i).Count > 0)
					{
						_ownRoles.Add(i);
					}
				}

				// This picks a random owned role. It throws if no role is owned.
				int _selectIndex = _ownRoles[UnityEngine.Random.Range(0, _ownRoles.Count)];
				if (mCurType == UIMainPanelSelectType.角色)
				{
					selectIds[UIMainPanelSelectType.角色] = _selectIndex;
					RefreshPage();
                    int _index = selectIds.ContainsKey(mCurType) ? selectIds[mCurType] : 0;
                    OnSelect(_index, true);
				}
				else
				{
					ChangeSelect(UIMainPanelSelectType.角色, _selectIndex);
				}
			}
		}
	}
	
	// 大礼包
	private void ShowGift()
	{
		// The centre model is hidden while the gift UI is open. Each callback reactivates it only
		// if it still exists, and the result value is ignored.
		rlModel.SetActive(false);
		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				GiftUI.Show(GiftType.PetGift, (result) => { if (rlModel != null) { rlModel.SetActive(true); } });
				break;
			case UIMainPanelSelectType.角色:
				GiftUI.Show(GiftType.RoleGift, (result) => { if (rlModel != null) { rlModel.SetActive(true); } });
				break;
			case UIMainPanelSelectType.坐骑:
				GiftUI.Show(GiftType.RiderGift, (result) => { if (rlModel != null) { rlModel.SetActive(true); } });
				break;
		}
	}
	
	/// <summary>
	/// Starts the game with the role tab's selected role. The gift slot opens the gift UI instead,
	/// and a locked role opens the locked-role view. Before leaving, an owned role must pass
	/// CheckRoleModel, and then the next scene or map is chosen by the saved game mode.
	/// </summary>
	public void OnStartGame()
	{
		if (CurItemId == -1)
		{
			ShowGift();
			return;
		}
		
		// The game always starts with the role tab's selection, whatever tab is shown.
		Item _item = ItemManager.instance.GetItem(mBottom.avatars[UIMainPanelSelectType.角色][selectIds[UIMainPanelSelectType.角色]].bindId);

        if (_item.Count > 0)
        {
            if (!CheckRoleModel())
            {
                return;
            }
            // The chosen role is saved before leaving, so the game scene loads with it.
            MusicManager.instance.PauseBGM();
            DataController.instance.SaveGameData(_item.itemId);

            if (GameDataManager.getVali(G_DataType.game_mode, false) == (int)GameMode.INFINITE)
            {
				Hide();
				// The pet atlas panel is hidden as well if it exists, before moving to the game
				// scene.
				if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null) {
                	UIManager.instance.HidePanel(PetAtlasUI.Name, true);
            	}
				LTUIInterface.instance.GotoGameScene();
            }
            else if (GameDataManager.getVali(G_DataType.game_mode, false) == (int)GameMode.LEVEL)
            {
                // In level mode a special level is entered directly after a log is sent. Otherwise
                // the level map opens.
                if (SelectModelUI.isSpecialLevel)
                {
                    AldeniaManager.instance.logSender.SendTmpLog(1, 1, -1);

                    ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
                }
                else 
                {
                    UIMapManager.instance.ShowMap();
                }

            }
            else if (GameDataManager.getVali(G_DataType.game_mode, false) == (int)GameMode.ACTIVITY)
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
            // Hide runs for every mode. In infinite mode it has already run once above.
            Hide();
        }
        else
        {
			// BackFromLockRoleView receives the result when this view closes.
			LockRoleViewUI.Show(_item.itemId, BackFromLockRoleView, 2000);
		}
	}

    private void OnDestroy()
    {
        // This removes the only listener that Awake adds. The ShowPage listeners are removed in
        // Hide.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }

	/// <summary>
	/// Tears down the page: it destroys every cached preview and the centre model, clears the
	/// cache, removes each listener that ShowPage added, and hides the panel through UIManager.
	/// </summary>
	private void Hide()
	{
        CancelInvoke("CheckNeedShowAcitivityList");

		// Hide destroys all cached preview models and the centre model, so the next ShowPage
		// rebuilds them.
		IEnumerator<int> _keyEnumerator = cache.Keys.GetEnumerator();
		while (_keyEnumerator.MoveNext())
		{
			UIMainPanelModelCache _cache = cache[_keyEnumerator.Current];
			Destroy(_cache.objBefore);
			Destroy(_cache.objAfter);
		}

		// Clearing after destroying means the next RefreshDesc finds no entry and rebuilds the
		// previews.
		cache.Clear();
		Destroy(rlModel);
		
		GameEventDispatcher.removeListener("FightExpUpgradeEvent", OnRolePropertyUpgraded);
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgraded);
		GameEventDispatcher.removeListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
		GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnEquipChanged);
		GameEventDispatcher.removeListener("OnRiderEquipChangeEvent", OnEquipChanged);

		GameEventDispatcher.removeListener("OnPetModelDownloadedEvent", OnPetDownloaded);
		GameEventDispatcher.removeListener("OnRiderModelDownloadedEvent", OnRiderModelDownloaded);
		GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);
		
		// false is passed to HidePanel here, while OnStartGame passes true when hiding the pet
		// atlas panel.
		UIManager.instance.HidePanel(Name, false);
	}

	public void OnClose()
	{
        if (DataController.instance.isConfirmVerUpdate)
        {
		    // While an update is pending, closing the property tab returns to the previous tab
		    // instead of closing the panel.
		    if (mCurType == UIMainPanelSelectType.属性 && mPageType == UIMainPanelPageType.普通)
		    {
			    ChangeSelect(mPreType, -1);
			    return;
		    }
        }

        // While an update is pending, the normal page reopens the model selection UI. Otherwise
        // the 人物属性 page returns to the main UI. Hide runs in both cases.
        if (DataController.instance.isConfirmVerUpdate)
        {
            if (mPageType == UIMainPanelPageType.普通)
            {
                SelectModelUI.Show();
            }
        }
        else
        {
            if (mPageType == UIMainPanelPageType.人物属性)
            {
                MainUI.Show(false);
            }
        }
        
		Hide();
	}

	/// <summary>
	/// This is the item id behind the current tab's selected avatar, and -1 when there is none or
	/// when the gift slot is selected.
	/// </summary>
	private int CurItemId
	{
		get
		{
			if (mBottom.avatars.ContainsKey(mCurType) && selectIds.ContainsKey(mCurType))
			{
				// CurItemId depends on the avatar list and selectIds staying in step. If an avatar
				// is removed without adjusting selectIds, this index can fall off the end of the
				// list.
				return mBottom.avatars[mCurType][selectIds[mCurType]].bindId;
			}

			// -1 means either that no selection exists yet for this tab or that the gift-pack slot
			// is selected. The gift-pack avatars are also bound to -1.
			return -1;
		}
	}

    public void OpenActivity()
    {
        AldeniaManager.instance.aldeniaSDK.openOldRank("","role");
    }


    private void CheckNeedShowAcitivityList()  
    {
        if (ActivityManager.Instance.IsPreActivityMode)
        {
        }
    }

    /// <summary>
    /// When the activity list is enabled, it opens from the start button with InActivityCallBack as
    /// its result handler. Otherwise only the saved game mode is switched to level mode.
    /// </summary>
    private void ShowActivityList()
    {
        if (ActivityManager.Instance.IsShowActivityListWhenBackMain)
        {
            int _from = (int)EnterActivityListFrom.StartButton;
            int _activityId = -1;
            CallBack_Void_B _callBack = InActivityCallBack;
            UIActivityListPanel.Show((EnterActivityListFrom)_from, _activityId, _callBack, 2000);
        }
        else
        {
            GameDataManager.setVal(G_DataType.game_mode, (int)GameMode.LEVEL);
        }
    }

    /// <summary>
    /// A confirmed TelCharge activity starts the game through OnStartGame. A confirmed RedPaper
    /// activity enters the boss level when IsBossActivity is set, and then hides the panel even
    /// when it is not set.
    /// </summary>
    private void InActivityCallBack(bool result)
    {
        if (result)
        {
            switch ((ActivityType)GameDataManager.getVali(G_DataType.ActivityType, false))
            {
                case ActivityType.TelCharge:
                    OnStartGame();
                    break;
                case ActivityType.RedPaper:
                    if(ActivityManager.Instance.IsBossActivity)
                    {
                        int _bindId = GameDataManager.getCurrentRoleId();
                        // If the current role isn't owned, the first role is used for the boss
                        // activity.
                        if (!(ItemManager.instance.GetItem(_bindId).Count > 0))
                        {
                            // For the boss level the saved role falls back to Role_Min, and the
                            // configured boss level id is then written as the arrangement level.
                            _bindId = (int)ItemID.Role_Min;
                        }
                        DataController.instance.SaveGameData(_bindId);
                        var _levelId = DataController.instance.bossActvitityLevelId;
                        GameDataManager.setVal(G_DataType.ArrangementLevel, _levelId);
                        ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
                    }
               
                    Hide();
                    break;
            }
           
        }
    }

    void CheckActButton()
    {
        
        if (rlQB != null)
        {

            if (AldeniaManager.instance.aldeniaSDK.isPPS())
            {
                // The PPS and 4399 channels each get their own button sprite. Other channels keep
                // the existing sprite.
                UIUtil.SetButtonSprite(buttonQB, spButtonQB, "pps_icon");
            }
            else if (AldeniaManager.instance.aldeniaSDK.is4399())
            {
                UIUtil.SetButtonSprite(buttonQB, spButtonQB, "4399_icon");
            }

            // The button is shown only when the server parameter equals 1.
            rlQB.SetActive(ServerData.GetIntParam("isOpenRoleBtn", 0) == 1);
		}
	}
	
	/// <summary>
	/// Routes an item count change: currencies refresh the counters, fragments redraw the
	/// description, and any other item redraws and plays the upgrade effect when it is the current
	/// item, then goes to CheckGift.
	/// </summary>
	private void OnItemCountChanged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent _evt = (ItemCountChangeEvent)evt;
		Item _item = ItemManager.instance.GetItem(_evt.itemId);
		
		// Currency changes only update the counters at the top. Fragment changes redraw the
		// description because fragment prices show "owned/required".
		if (_evt.itemId == ItemID.Coin || _evt.itemId == ItemID.Diamond || _evt.itemId == ItemID.Honey)
		{
			RefreshCurrency();
		}
		else if(_item.tag == "fragment")
		{
			RefreshDesc();
		}
		else
		{
			
			// 当前物品数量改变
			if ((int)_evt.itemId == CurItemId)
			{
				// 刷新界面
				RefreshDesc();
				// 播放升级操作
				PlayUpgrade((int)_evt.itemId);
				
				// These follow-up prompts run only while the panel's own GameObject is active, so
				// a count change made in the background does not open dialogs.
				if (gameObject.activeSelf)
				{
					if (_item.tag == "role")
					{
						CheckRoleModel();
					}
					else if (_item.tag == "pet")
					{
						OnEquip();
					}
					else if (_item.tag == "rider")
					{
						OnEquip();
					}
				}
			}

			// CheckGift runs for every non-currency, non-fragment item, not only the current one,
			// so completing a collection from anywhere removes that tab's gift slot.
			CheckGift((int)_evt.itemId);
		}
	}

    /// <summary>
    /// Removes a tab's gift slot once its whole collection is owned. The item's tag picks the tab,
    /// and only tabs whose strip has already been built are checked.
    /// </summary>
    private void CheckGift(int itemId)
    {
        Item _item = ItemManager.instance.GetItem(itemId);
        // Items tagged anything other than role, pet or rider map to the property tab. That tab
        // never has a gift list, so nothing is removed for them.
        UIMainPanelSelectType _type = UIMainPanelSelectType.属性;
        if (_item.tag == "role")
        {
            _type = UIMainPanelSelectType.角色;
        }
        else if (_item.tag == "pet")
        {
            _type = UIMainPanelSelectType.宠物;
        }
        else if (_item.tag == "rider")
        {
            _type = UIMainPanelSelectType.坐骑;
        }
        UnityEngine.Debug.Log("CheckGift");
       List<SelectAvatarItem> _giftItems = null;
        if (mBottom.avatars.ContainsKey(_type))
        {
          
            switch (_type)
            {
                case UIMainPanelSelectType.宠物:
                    if (PetManager.SharedPetManager().IsAllPetGot())
                    {
                        _giftItems = mBottom.avatars[UIMainPanelSelectType.宠物];
                    }
                    break;
                case UIMainPanelSelectType.角色:
                    if (RoleManager.instance.isAllRoleGot())
                    {
                        _giftItems = mBottom.avatars[UIMainPanelSelectType.角色];
                    }
                    break;
                case UIMainPanelSelectType.坐骑:
                    if (RiderManager.instance.isAllRiderGot())
                    {
                        _giftItems = mBottom.avatars[UIMainPanelSelectType.坐骑];
                    }
                    break;
            }
        }

        if (_giftItems != null && _giftItems.Count > 0)
        {

            int _count = _giftItems.Count;

            // CurItemId is read before RemoveAt, because after removal the stored index would
            // point into the shifted list.
            int _curItemId = CurItemId;
            // Only the first gift-pack avatar (bindId -1) is removed, then the loop breaks.
            // RemoveAt shifts the later indices down, so the loop must not continue after it.
            for (int i = 0; i < _count; i++)
            {
                if (_giftItems[i].bindId == -1)
                {
                    // The avatar's GameObject is destroyed as well as removed from the list, so
                    // the grid reposition below closes the gap.
                    UnityEngine.Object.DestroyObject(_giftItems[i].gameObject);
                    _giftItems.RemoveAt(i);
                    // 如果拥有添加的角色，刷新当前界面

                    if (_type == mCurType)
                    {
                        UIGrid _uiGrid = mBottom.tranContainer.GetComponent<UIGrid>();
                        _uiGrid.repositionNow = true;
                        _uiGrid.Reposition();
                        // If the gift pack was the selected slot, selection falls back to the
                        // first avatar. Otherwise the stored index is re-applied with force so the
                        // layout and description refresh.
                        if (_curItemId == -1)
                        {
                            // For example, with 8 roles and the gift at index 8 selected, removal
                            // leaves 8 avatars and selection moves to index 0. Since 0 differs
                            // from the stored 8, no force is needed.
                            OnSelect(0);
                        }
                        else 
                        {
                            OnSelect(selectIds[mCurType], true);
                        }
                    }
                    break;
                }
            }
        }
    }
	
	private void OnItemUpgraded(object sender, GameEvent evt)
	{
		ItemUpgradeEvent _evt = (ItemUpgradeEvent)evt;
		
		// Upgrades to other items are ignored. Only the current item redraws and plays its effect.
		if ((int)_evt.itemId == CurItemId)
		{
			RefreshDesc();
			
			PlayUpgrade((int)_evt.itemId);
		}
		
	}
	
	/// <summary>
	/// 播放各种升级特效
	/// </summary>
	private void PlayUpgrade(int itemId)
	{
		// The item is read after the change, so the level comparison below sees the new level.
		Item _item = ItemManager.instance.GetItem(itemId);
		// The upgrade effect is placed at the centre model's position. It needs rlModel to exist.
		if (objEffect != null)
		{
			GameObject _go = Instantiate(objEffect) as GameObject;
			NGUITools.SetLayer(_go, LayerMask.NameToLayer("UI1"));
			_go.transform.parent = mDesc.tranModelContainer;
			_go.transform.localScale = Vector3.one;
			// The effect clone goes into the same container as the centre model, at the model's
			// local position.
			_go.transform.localPosition = rlModel.transform.localPosition;
		}

		switch (mCurType)
		{
			case UIMainPanelSelectType.宠物:
				MusicManager.instance.PlayUpgradePet(CurItemId);
				rlModel.SendMessage("PlayUpgradeAnima" , SendMessageOptions.DontRequireReceiver);
				break;
			case UIMainPanelSelectType.坐骑:
				MusicManager.instance.PlayUpgradeRider(CurItemId);
				rlModel.SendMessage("PlayUpgradeAnima" , SendMessageOptions.DontRequireReceiver);
				break;
			case UIMainPanelSelectType.角色:
				// Reaching max level plays a different role sound from a normal upgrade.
				if (_item.Level < RoleManager.instance.getRoleAttr(_item.itemId).maxLevel)
				{
					MusicManager.instance.PlayUpgradeRole(_item.itemId - (int)ItemID.Role_Min);
				}
				else
				{
					MusicManager.instance.PlayUpgradeRoleMax(_item.itemId - (int)ItemID.Role_Min);
				}
				break;
		}
	}
	
	/// <summary>
	/// Fight experience or level changed. The level bar always refreshes, while prices and fight
	/// value refresh only on the property tab.
	/// </summary>
	private void OnRolePropertyUpgraded(object sender, GameEvent evt)
	{
        RefreshLevel();
		if (mCurType == UIMainPanelSelectType.属性)
		{
			RefreshRoleProperty();
		}
	}
	
	private void OnRoleAttrUpgraded(object sender, GameEvent evt)
	{
		RoleAttrUpgradeEvent _evt = (RoleAttrUpgradeEvent)evt;

		if (mCurType == UIMainPanelSelectType.属性)
		{
			RefreshRoleProperty();
		}
	}
	
	/// <summary>
	/// Both pet and rider equip events land here, and CheckEquipStatue re-reads the equipped ids.
	/// </summary>
	private void OnEquipChanged(object sender, GameEvent evt)
	{
		CheckEquipStatue();
	}
	
	/// <summary>
	/// Only a download for the current rider matters. An owned rider is equipped, now that its
	/// model is present, and the redraw then swaps the cached placeholder previews for the real
	/// model.
	/// </summary>
	private void OnRiderModelDownloaded(object sender, GameEvent evt)
	{
		OnRiderModelDownloadedEvent _evt = (OnRiderModelDownloadedEvent)evt;
		if (_evt.riderId == CurItemId)
		{
			if (ItemManager.instance.GetItem(CurItemId).Count > 0)
			{
				OnEquip();
			}

			RefreshDesc();
		}
	}
	
	/// <summary>
	/// This redraws only for the current role and only while the panel object is active.
	/// </summary>
	public void OnRoleModelDownloaded(object sender, GameEvent evt)
	{
		OnRoleModelDownloadedEvent _evt = (OnRoleModelDownloadedEvent)evt;
		if (_evt.roleId == CurItemId && gameObject.activeSelf)
		{
			RefreshDesc();
		}
	}
	
	private void OnPetDownloaded(object sender, GameEvent evt)
	{
		
		// This runs for any pet download, not just the selected pet. An owned current item is
		// equipped.
		if (ItemManager.instance.GetItem(CurItemId).Count > 0)
		{
			OnEquip();
		}
		
		RefreshDesc();
	}
}
