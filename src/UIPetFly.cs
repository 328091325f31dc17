/*
 * Drives the pet feeding panel: Show opens the panel and fills it for one pet id, loading the
 * pet's config, food items, fly skill item and weapon item into cur_ fields that the refresh and
 * click handlers read later. Feeding consumes one unit of the selected food and advances a
 * per-level feed count saved through PetManager; at the threshold it grants or levels up the fly
 * skill and raises the pet weapon one level. The 3D preview is rebuilt on each ShowPage and hidden
 * while the lack-food or store panel opens over this one, and Update shows it again once this
 * panel is back on top. A listener keeps the coin and diamond labels current.
 */
using UnityEngine;

public class UIPetFly : MonoBehaviour {
	public const string Name = "UIPetFly";
	/// <summary>
	/// Assigned in Awake and used by the static Show.
	/// </summary>
	public static UIPetFly instance;

	public UILabel m_LabCoin;
	public UILabel m_LabDiamond;

	public PetFeedInfo m_PetFeed;
	public PetFlyProperty m_PetFlyProperty;
	public PetShootModel m_PetShoot;

	public GameObject m_Models;
	/// <summary>
	/// Inspector-assigned widgets for the feed section: labels, progress bar, feed button, the two
	/// food slots and a marker that is moved onto the selected slot's position.
	/// </summary>
	[System.Serializable]
	public class PetFeedInfo
	{
		public UILabel m_PetNameLab;
		
		public UILabel m_SkillDescribLab;
		public UISprite m_SkillSprite;
		public UILabel m_SkillNameLab;
		
		public UISlider m_FeedProgress;
		public UILabel m_LevelInfoLab;
		public UILabel m_FeedNum;
		public UIButton m_FeedBtn;
		public UILabel m_FeedBtnLab;

		//选择使用宠物食物
		public GameObject m_Foods;
		public UISprite m_Food1Sprite;
		public UILabel m_Food1NumLab;
		
		public UISprite m_Food2Sprite;
		public UILabel m_Food2NumLab;

		//标记点
		public GameObject m_MarkSprite;
		public Transform m_Food1;
		public Transform m_Food2;

		
	}

	/// <summary>
	/// Bars for the pet weapon's power, projectile and crit levels, filled by
	/// RefreshPetFlyProperty.
	/// </summary>
	[System.Serializable]
	public class PetFlyProperty
	{
		public UILTPropgressBar2 m_PetPower;
		public UILTPropgressBar2 m_PetBallistic;
		public UILTPropgressBar2 m_PetCrit;


		public float secondProgressTime = 1.0f;
		public bool useFlick = true;
	}

	/// <summary>
	/// m_PetModel holds the current preview model, which CreatPetModel replaces; m_PetContainer
	/// receives the auto-bullet messages.
	/// </summary>
	[System.Serializable]
	public class PetShootModel
	{
		//挂载模型
		public Transform m_PetFather;
		public GameObject m_PetModel;

		//挂载自动子弹
		public GameObject m_PetContainer;
	}

	/// <summary>
	/// Seconds since the last top-panel check while m_Models is hidden.
	/// </summary>
	float i_time = 0;
	void Update()
	{
		// m_Models is hidden when UILackFood or the store opens over this panel; this polls every
		// 0.1 s and restores the preview once this panel is the top panel again, compared by
		// GameObject name.
		if(!this.m_Models.activeSelf)
		{
			if(i_time >= 0.1f)
			{
				GameObject topPanel = UIManager.instance.GetTopPanel();
				if(topPanel.name == this.gameObject.name)
				{
					this.m_Models.SetActive(true);
					this.m_PetShoot.m_PetModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
				}
				// Reset before this frame's delta is added, so the next check comes about 0.1 s
				// later.
				i_time = 0;
			}
			i_time += Time.deltaTime;
		}
	}
	
	void Awake()
	{
		instance = this;
		petMgr = PetManager.SharedPetManager();

		// Registered here and removed in OnClickClose.
		GameEventDispatcher.addListener("ItemCountChangeEvent",OnItemCountChnaged);
	}
	
	public static void Show(int _petId)
	{
		// Opens the panel at z 1000, then fills it through the instance.
		UIManager.instance.ShowPanel(Name, 1000);
		instance.ShowPage(_petId);
	}

	void ShowPage(int _petId)
	{
		// Must be set before ShowPetFeedInfo, whose helpers read cur_PetId.
		cur_PetId = _petId;
		ShowCoinAndDiamond();
		ShowPetFeedInfo(_petId);
	}

	/// <summary>
	/// The food the next feed click consumes; always one of the two foods in cur_PetCfg.
	/// </summary>
	Item cur_SelectFood;
	int cur_PetId;
	Item cur_PetItem;
	Item cur_PetSkillItem;
	Item cur_PetWeaponItem;
	PetConfig cur_PetCfg;

	PetManager petMgr;

	/// <summary>
	/// Feeds needed for the next fly skill level and feeds already given toward it; the feed click
	/// compares them for equality.
	/// </summary>
	int cur_NeedFeedNum;
	int cur_HadFeedNum;

	/// <summary>
	/// Configs for food1Id and food2Id, cached by RefreshFoods for the choose-food clicks.
	/// </summary>
	PetFlyFoodConfig _food1Cfg;
	PetFlyFoodConfig _food2Cfg;
	/// <summary>
	/// Loads the pet item and config, then refreshes each section in an order that matters:
	/// RefreshFoods needs cur_PetCfg and cur_SelectFood, RefreshPetFlyProperty sets
	/// cur_PetWeaponItem for the feed click, and ShowPetShootModel reads the skill item that
	/// RefreshPetFlySkillLevel loads.
	/// </summary>
	void ShowPetFeedInfo(int _petId)
	{
		cur_PetItem = ItemManager.instance.GetItem(_petId);
		cur_PetCfg = PetManager.SharedPetManager().GetPetConfig(_petId);
		
		//宠物名=====================
		this.m_PetFeed.m_PetNameLab.text = cur_PetItem.name;
		
		//选择食物
		PetFlyFoodConfig cur_FoodCfg = PetManager.SharedPetManager().GetPetFlyFoodConfig(cur_PetCfg.food1Id);
		// Food1 is selected by default; RefreshFoods switches to food2 if food1 has run out and
		// food2 has stock.
		cur_SelectFood = ItemManager.instance.GetItem(cur_FoodCfg.itemId);
		//宠物食物个数
		RefreshFoods();

		RefreshPetFlySkillLevel();
		RefreshPetFlyProperty();
		ShowPetShootModel();	
	}

	/// <summary>
	/// Resolves the fly skill's item and shows its name, description and icon, then sets the level
	/// label, feed button and progress. An item with Count &lt;= 0 counts as locked and its feeds
	/// are read under level 0; otherwise under the item's Level.
	/// </summary>
	void RefreshPetFlySkillLevel()
	{
		SkillV2 g_skill = SkillConfigManager.getSkill(cur_PetCfg.flySkillId);
		cur_PetSkillItem = ItemManager.instance.GetItem(g_skill.itemID);
		//技能描述=====================
		this.m_PetFeed.m_SkillNameLab.text = cur_PetSkillItem.name;
		this.m_PetFeed.m_SkillDescribLab.text = cur_PetSkillItem.description;
		//技能图标
		this.m_PetFeed.m_SkillSprite.spriteName = cur_PetSkillItem.spriteName;
		
		if (cur_PetSkillItem.Count <= 0)
		{
			//飞行技能等级
			this.m_PetFeed.m_LevelInfoLab.text = "未解锁";
			//喂养按钮
			this.m_PetFeed.m_FeedBtnLab.text = "喂养宠物";

			this.m_PetFeed.m_FeedBtn.enabled = true;

			cur_NeedFeedNum = PetManager.SharedPetManager().GetNeedFeedNums(cur_PetId, 0);
			cur_HadFeedNum = PetManager.SharedPetManager().GetHadFeedNums(cur_PetId, cur_PetCfg.flySkillId, 0);

			this.m_PetFeed.m_FeedNum.gameObject.SetActive(true);
			// Example: 3 fed of 10 needed shows "3 / 10" and a bar at 0.3.
			this.m_PetFeed.m_FeedNum.text = cur_HadFeedNum.ToString() + " / " + cur_NeedFeedNum.ToString();
			this.m_PetFeed.m_FeedProgress.value = ((float)cur_HadFeedNum) / ((float)(float)cur_NeedFeedNum);
		}
		else
		{
			//飞行技能等级
			this.m_PetFeed.m_LevelInfoLab.text = "等级." + cur_PetSkillItem.Level;
			//进入下一级需要喂养个数

			if(cur_PetSkillItem.Level < cur_PetCfg.feedMaxLevel)
			{
				cur_NeedFeedNum = PetManager.SharedPetManager().GetNeedFeedNums(cur_PetId, cur_PetSkillItem.Level);
				cur_HadFeedNum = PetManager.SharedPetManager().GetHadFeedNums(cur_PetId, cur_PetCfg.flySkillId, cur_PetSkillItem.Level);

				this.m_PetFeed.m_FeedNum.gameObject.SetActive(true);
				this.m_PetFeed.m_FeedNum.text = cur_HadFeedNum.ToString() + " / " + cur_NeedFeedNum.ToString();
				//养宠物按钮
				this.m_PetFeed.m_FeedBtnLab.text = "喂养宠物";
				
				this.m_PetFeed.m_FeedBtn.enabled = true;
				
				this.m_PetFeed.m_FeedProgress.value = ((float)cur_HadFeedNum) / ((float)cur_NeedFeedNum);
			}
			else
			{
				this.m_PetFeed.m_FeedNum.gameObject.SetActive(false);
				//养宠物按钮
				this.m_PetFeed.m_FeedBtnLab.text = "已满级";

				this.m_PetFeed.m_FeedBtn.enabled = false;

				this.m_PetFeed.m_FeedProgress.value = 1f;
			}
		}

	}

	/// <summary>
	/// Reloads both food configs and items and shows their icons and counts, then moves the
	/// selection off an empty food when the other food has stock.
	/// </summary>
	public void RefreshFoods()
	{
		_food1Cfg = PetManager.SharedPetManager().GetPetFlyFoodConfig(cur_PetCfg.food1Id);
		_food2Cfg = PetManager.SharedPetManager().GetPetFlyFoodConfig(cur_PetCfg.food2Id);

		Item _food1Item = ItemManager.instance.GetItem(_food1Cfg.itemId);
		Item _food2Item = ItemManager.instance.GetItem(_food2Cfg.itemId);

		this.m_PetFeed.m_Food1Sprite.spriteName = _food1Item.spriteName;
		this.m_PetFeed.m_Food1NumLab.text = _food1Item.Count.ToString();
		
		this.m_PetFeed.m_Food2Sprite.spriteName = _food2Item.spriteName;
		this.m_PetFeed.m_Food2NumLab.text = _food2Item.Count.ToString();

		//如果Current_selectFood 个数为 0, 另外一个食物的数目大于零, 
		bool isSame = cur_SelectFood.itemId == _food1Item.itemId;
		bool isCount0 = cur_SelectFood.Count == 0;
		if(isSame && isCount0 && _food2Item.Count > 0)	// food1 -> food2
		{
			cur_SelectFood = _food2Item;
			this.m_PetFeed.m_MarkSprite.transform.localPosition = this.m_PetFeed.m_Food2.transform.localPosition;

		}
		else if(cur_SelectFood.itemId == _food2Item.itemId && cur_SelectFood.Count == 0 && _food1Item.Count > 0)	//food2 -> food1
		{
			cur_SelectFood = _food1Item;
			this.m_PetFeed.m_MarkSprite.transform.localPosition = this.m_PetFeed.m_Food1.transform.localPosition;
		}

	}

	public void OnClickChooseFood1()
	{
		// Selection and marker change together; _food1Cfg comes from RefreshFoods, which
		// ShowPetFeedInfo has already run.
		cur_SelectFood = ItemManager.instance.GetItem(_food1Cfg.itemId);
		this.m_PetFeed.m_MarkSprite.transform.localPosition = this.m_PetFeed.m_Food1.transform.localPosition;
	}

	public void OnClickChooseFood2()
	{
		cur_SelectFood = ItemManager.instance.GetItem(_food2Cfg.itemId);
		this.m_PetFeed.m_MarkSprite.transform.localPosition = this.m_PetFeed.m_Food2.transform.localPosition;
	}
	
	/// <summary>
	/// Logs the click and plays the model's select animation, then either feeds one unit of the
	/// selected food or, with none left, hides the preview and opens UILackFood.
	/// </summary>
	public void OnClickPetFeedBtn()
	{
		AldeniaManager.instance.logSender.SendPageLog (false, "宠物喂养界面", "喂养解锁按钮", "");
		DebugLog.SendButtonLog (ButtonID.PetFeedUnlockArrow, "");
		Debug.Log(m_PetShoot.m_PetModel.name);
		m_PetShoot.m_PetModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
		if(cur_SelectFood.Count > 0)
		{
			ItemManager.instance.UseItem(cur_SelectFood.itemId, 1);
			cur_HadFeedNum += 1;
			// Reaching cur_NeedFeedNum exactly triggers the level-up; example: 9 of 10 fed, one
			// click makes 10 and levels up. The count is not saved on this path, so the following
			// refresh reads the count stored for the new level.
			if(cur_HadFeedNum == cur_NeedFeedNum)
			{
				//升级飞行技能
				if(cur_PetSkillItem.Count <= 0)
				{
					ItemManager.instance.AddItem(cur_PetSkillItem.itemId, 1);
				}
				else
				{
					ItemManager.instance.UpgradeItemTo(cur_PetSkillItem.itemId, cur_PetSkillItem.Level + 1);
				}

				// The pet weapon item rises one level with each skill level gained, using
				// cur_PetWeaponItem set by RefreshPetFlyProperty.
				ItemManager.instance.UpgradeItemTo(cur_PetWeaponItem.itemId, cur_PetWeaponItem.Level+1);

			}
			else
			{
				// Saved under level 0 while the skill is locked, matching the key
				// RefreshPetFlySkillLevel reads.
				if(cur_PetSkillItem.Count <= 0)
				{
					PetManager.SharedPetManager().SaveHadFeedNums(cur_PetId, cur_PetCfg.flySkillId, 0, cur_HadFeedNum);
				}
				else
				{
					PetManager.SharedPetManager().SaveHadFeedNums(cur_PetId, cur_PetCfg.flySkillId, cur_PetSkillItem.Level, cur_HadFeedNum);
				}
			}

			// Foods refresh first so the selection moves off an emptied food, then the skill
			// counts and weapon bars are reread.
			RefreshFoods();
			RefreshPetFlySkillLevel();
			RefreshPetFlyProperty();
		}
		else
		{
			// Update restores m_Models once this panel is back on top.
			this.m_Models.SetActive(false);
			UILackFood.Show(cur_PetId);
		}
	}
	
	/// <summary>
	/// 0 for a locked skill, else the item's level; ShowPetShootModel adds 1 to it for the
	/// auto-bullet level.
	/// </summary>
	int PetFlySkillLevel()
	{
		if(cur_PetSkillItem.Count == 0)
		{
			return 0;
		}
		else
		{
			return cur_PetSkillItem.Level;
		}
	}

	/// <summary>
	/// Reads the weapon's level attributes for petWeaponId and scales each level by 1/100 for the
	/// bars, e.g. powerLevel 45 gives 0.45. It also sets cur_PetWeaponItem, which the feed click
	/// upgrades.
	/// </summary>
	void RefreshPetFlyProperty()
	{
		WeaponLevelAttr cur_PetWeapon = WeaponManager.instance.GetWeaponLevelAttr(cur_PetCfg.petWeaponId);
		WeaponAttr weaponBase = WeaponManager.instance.GetWeaponAttr(cur_PetCfg.petWeaponId);
		cur_PetWeaponItem = ItemManager.instance.GetItem(cur_PetCfg.petWeaponId);

		this.m_PetFlyProperty.m_PetPower.Progress = ((float) (cur_PetWeapon.powerLevel)) / 100.0f;
		this.m_PetFlyProperty.m_PetBallistic.Progress  = ((float) (cur_PetWeapon.projectileLevel)) / 100.0f;
		this.m_PetFlyProperty.m_PetCrit.Progress = ((float) (cur_PetWeapon.critLevel)) / 100.0f;


		// Leaves each bar showing only its current value.
		m_PetFlyProperty.m_PetPower.HideSecondProgress();
		m_PetFlyProperty.m_PetBallistic.HideSecondProgress();
		m_PetFlyProperty.m_PetCrit.HideSecondProgress();
	}

	void ShowPetShootModel()
	{
		CreatPetModel();	
		m_PetShoot.m_PetModel.SendMessage("playIdleAni",SendMessageOptions.DontRequireReceiver);
		// Auto-bullet level is the fly skill level plus one, e.g. a locked skill gives 1 and level
		// 2 gives 3.
		m_PetShoot.m_PetContainer.SendMessage("setAutoBulletLevel", this.PetFlySkillLevel() + 1, SendMessageOptions.DontRequireReceiver);
		// The argument works out to petWeaponId minus 1000, e.g. 1105 gives 105.
		m_PetShoot.m_PetContainer.SendMessage("initAutoBullet", cur_PetCfg.petWeaponId - 1100 + 100, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Destroys the previous preview and loads the model for cur_PetId, then places it under
	/// m_PetFather. A prefab gets UpdateSkin with the pet item's level and has its particles
	/// stopped; a default object is told to show as a texture.
	/// </summary>
	void CreatPetModel ()
	{
		if(m_PetShoot.m_PetModel != null)
		{
			Destroy(m_PetShoot.m_PetModel);
		}
		PetModelItem petModel = PetModelManager.SharedPetModelManager().loadPetModel2(cur_PetId);
		if(petModel.isPrefab)
		{
			m_PetShoot.m_PetModel = petModel.prefab;
			m_PetShoot.m_PetModel.SendMessage("UpdateSkin",cur_PetItem.Level,SendMessageOptions.DontRequireReceiver);
			m_PetShoot.m_PetModel.SendMessage("stopAllParticle",SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			m_PetShoot.m_PetModel = petModel.defaultObj.gameObject;
			petModel.defaultObj.SendMessage("ShowAsTexture",SendMessageOptions.DontRequireReceiver);
		}
		
		// NGUITools.SetLayer puts the whole model hierarchy on the Water layer.
		NGUITools.SetLayer(m_PetShoot.m_PetModel, LayerMask.NameToLayer("Water"));
		m_PetShoot.m_PetModel.transform.parent = m_PetShoot.m_PetFather;
		m_PetShoot.m_PetModel.transform.localScale = Vector3.one;
		m_PetShoot.m_PetModel.transform.localPosition = Vector3.zero;
		// Every model gets unit scale, zero offset and a 180 degree yaw; pet ids 34 and 35 then
		// get the extra tilt or height below.
		m_PetShoot.m_PetModel.transform.localEulerAngles = new Vector3(0, 180, 0);
		if (cur_PetId == 34) {
			m_PetShoot.m_PetModel.transform.localEulerAngles = new Vector3 (-45, 180, 0);
		}
		if (cur_PetId == 35) {
			m_PetShoot.m_PetModel.transform.localPosition = new Vector3 (0, 0.2f, 0);
		}
	}

	void OnClose()
	{
		OnClickClose();
	}

	public void OnClickClose()
	{
		// Removes the item listener added in Awake before hiding the panel.
		GameEventDispatcher.removeListener("ItemCountChangeEvent",OnItemCountChnaged);
		UIManager.instance.HidePanel(Name);
	}

	//显示货币
	void ShowCoinAndDiamond()
	{
		m_LabCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
		m_LabDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
	}
	
	/*
	 * 	====================数据监听=====================
	 * */
	public void OnItemCountChnaged(object sender, GameEvent evt)
	{
		// Only coin and diamond changes refresh labels here; food counts refresh through
		// RefreshFoods after each feed.
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		ItemID itemId = e.itemId;
		
		switch(itemId)
		{
		case ItemID.COIN:
		case ItemID.DIAMOND:
			ShowCoinAndDiamond();
			break;
		}
	}
	public void ShowShop()
	{
		// The preview is hidden before the store opens over this panel; Update brings it back.
		this.m_Models.SetActive(false);
		StoreUI.Show();
	}

}
