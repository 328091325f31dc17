/*
 * Drives the results panel shown after a fly-mode run. Show opens the panel, and ShowPage
 * subscribes to item-upgrade, item-count and pet-equip events, writes the run's score and coin
 * totals, picks one pet to feature, fills three stat bars from that pet's weapon and spawns its
 * model under m_PetFather. CheckPetIsHave sets m_ShowPetId, cur_PetState and the cached config and
 * items. The buttons, bars, model code and event handlers all read these, so it must run before
 * them. OnEnable records the score and task progress whenever the panel turns on, and OnClose
 * grants the coins, sends the play log and hides the panel.
 */
using UnityEngine;

public class FlyModelGameOver : MonoBehaviour
{

	public const string Name = "FlyModelGameOver";
	/// <summary>
	/// Assigned in Awake. The static Show reaches the page through it, so it stays null until a
	/// panel instance has awoken.
	/// </summary>
	public static FlyModelGameOver instance;

	public UILabel       m_SocreLabel;
	public UILabel       m_CoinLabel;
	public UILabel       m_NameLabel;

	public PetFlyProperty m_PetFlyProperty;
	public PetShootModel  m_PetShoot;

	public GameObject    m_BuyBtn;
	public UILabel       m_BuyLabel;
	public GameObject    m_UpgradeBtn;
	public UILabel       m_UpgradeLabel;
	public GameObject    m_PetFlyBtn;

	/// <summary>
	/// Root of the pet display. It is hidden when another panel is opened from here, and Update
	/// turns it back on once this panel is on top again.
	/// </summary>
	public GameObject     m_Models;

	/// <summary>
	/// Item id of the featured pet, chosen in CheckPetIsHave. The event handlers compare incoming
	/// ids against it.
	/// </summary>
	int m_ShowPetId;

	[System.Serializable]
	public class PetFlyProperty
	{
		public UILTPropgressBar2 m_PetPower;
		public UILTPropgressBar2 m_PetBallistic;
		public UILTPropgressBar2 m_PetCrit;
		public float secondProgressTime = 1f;
		public bool  useFlick           = true;
	}

	[System.Serializable]
	public class PetShootModel
	{
		public Transform  m_PetFather;
		public GameObject m_PetModel;
		public GameObject m_PetContainer;
	}

	/// <summary>
	/// Selects which single action button CheckButtons leaves visible.
	/// </summary>
	private enum PetState : int
	{
		None = -1,
		ToBuy,
		ToUpgrade,
		ToPetFly,
	}
	
	private PetState     cur_PetState = PetState.None ;



	PetConfig         cur_PetCfg;
	Item                cur_PetItem;
	Item                 cur_PetSkillItem;


	private PetManager petMgr;

	void Awake()
	{
		instance = this;
		petMgr = PetManager.SharedPetManager();
	}

	void OnDestroy()
	{
		// Removes the same three handlers ShowPage adds, so the dispatcher keeps no callbacks into
		// the destroyed panel.
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemAddEvent);
		GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnPetEquipChanged);
	}

	private float i_time = 0;
	/// <summary>
	/// While m_Models is hidden, this checks whether this panel is the top panel again, by
	/// comparing GameObject names. When it is, the models come back and the idle animation replays.
	/// i_time resets after every check, so at 60 fps a check happens about every six or seven
	/// frames.
	/// </summary>
	void Update()
	{
		if(m_Models.activeSelf == false)
		{
			if(i_time >= 0.1f)
			{
				UnityEngine.GameObject go = UIManager.instance.GetTopPanel();
				if(go.name == gameObject.name)
				{
					m_Models.SetActive(true);
					m_PetShoot.m_PetModel.SendMessage("playIdleAni",SendMessageOptions.DontRequireReceiver);
				}
				i_time = 0;
			}
			i_time += Time.deltaTime;
		}
	}


	static public void Show()
	{
		//获取界面层级，加载界面
		UIManager.instance.ShowPanel(FlyModelGameOver.Name);
		instance.ShowPage();


		AldeniaManager.instance.logSender.SendDebugLog (true, 49, "");

	}



	void ShowPage()
	{
		// Listeners are removed and added again on every ShowPage, so showing the page
		// twice still registers each handler once.
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemAddEvent);
		GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnPetEquipChanged);
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemAddEvent);
		GameEventDispatcher.addListener("OnPetEquipChangeEvent", OnPetEquipChanged);

		RefreshScore();
		RefreshCoin();

		// Must run before the next two calls, which read the cur_PetCfg, cur_PetItem and
		// cur_PetSkillItem that it sets.
		CheckPetIsHave();

		RefreshPetFlyProperty();

		ShowPetShootModel();
	}

	void RefreshScore()
	{
		int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
		m_SocreLabel.text = score.ToString();
	}

	void RefreshCoin()
	{
		int coin = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币);
		m_CoinLabel.text = coin.ToString();
	}


	//获取当前要展示的宠物是谁
	void CheckPetIsHave()
	{
		//显示情况共分3种：1没有一只宠物可以展示、展示购买2有一只宠物可以升级、展示升级3中直接展示宠物炫飞
		//首先进行购买判定
		bool canShow = false;

		// Both loops scan item ids from 31 up to 31 + PetCount - 1. With PetCount 4 that is 31 to
		// 34, and the lowest matching id wins because each loop breaks on its first match.
		int petCount = PetManager.SharedPetManager().PetCount;
		for(int i = 31; i < petCount + 31; ++i)
		{
			// First priority is the lowest-id pet that is not owned (Count <= 0) and has a model,
			// which is offered for purchase.
			if(ItemManager.instance.GetItem(i).Count<=0)//没有持有这只宠物
			{
				//看宠物模型有吗，如果没有，说明不可以购买
				if(PetModelManager.SharedPetModelManager().HasPetModel(i))
				{
					m_ShowPetId = i;
					canShow = true;
					cur_PetState = PetState.ToBuy;
					break;
				}
			}
		}
		if(canShow == false)//制作优先的宠物没有展示，需要再次查找升级宠物
		{
			//根据宠物是否可以升级，判定是否可以展示
			for(int i = 31; i < petCount + 31; ++i)
			{
				var petCfg = PetManager.SharedPetManager().GetPetConfig(i);
				var item = ItemManager.instance.GetItem(i);
				// Second priority is the first pet below its config maxLevel that has a model.
				// Ownership is not checked here, but this pass runs only when the purchase pass
				// found nothing.
				if(item.Level < petCfg.maxLevel)
				{
					if(PetModelManager.SharedPetModelManager().HasPetModel(i))
					{
						m_ShowPetId = i;
						canShow = true;
						cur_PetState = PetState.ToUpgrade;
						break;
					}
				}
			}
		}
		if(canShow == false)
		{
			// Fallback is the stored fly pet id, or PetID.云朵 when the stored value is negative.
			m_ShowPetId = GameDataManager.getVali(G_DataType.Pet_FlyId);
			if(m_ShowPetId < 0)
			{
				m_ShowPetId = (int)PetID.云朵;
			}
			cur_PetState = PetState.ToPetFly;
		}
		cur_PetCfg = PetManager.SharedPetManager().GetPetConfig(m_ShowPetId);
		cur_PetItem = ItemManager.instance.GetItem(m_ShowPetId);
		// The skill item comes from the pet config's flySkillId; PetFlySkillLevel reads it later.
		var skillCfg = SkillConfigManager.getSkill(cur_PetCfg.flySkillId);
		cur_PetSkillItem = ItemManager.instance.GetItem(skillCfg.itemID);
		
		
		m_NameLabel.text = cur_PetItem.name;
		
		CheckButtons();
		
	}

	//按钮显示情况 购买 升级  飞行
	private void CheckButtons()
	{
		// All three buttons are hidden first, so at most one, matching cur_PetState, ends up
		// visible. With state None, none shows.
		m_BuyBtn.SetActive(false);
		m_PetFlyBtn.SetActive(false);
		m_UpgradeBtn.SetActive(false);
		if(cur_PetState == PetState.ToBuy)
		{
			var payCfg = PayConfigManager.getPayConfig(cur_PetCfg.unlockPayConfigId);
			m_BuyLabel.text  = DataController.instance.GetAnnotateText(payCfg) + "\n购 买";
			m_BuyBtn.SetActive(true);
		}
		else if(cur_PetState == PetState.ToUpgrade)
		{
			// If no charge config exists for the pet with quantity 1, the price label is hidden
			// but the upgrade button still appears.
			var chargeCfg = PaymentManager.instance.getChargeConfig(ChargeType.对象一键升级限时特价, cur_PetItem.itemId, 1);
			if(chargeCfg !=null)
			{
				m_UpgradeLabel.text = chargeCfg.money + "元 \n一键满级";
			}
			else
			{
				m_UpgradeLabel.gameObject.SetActive(false);
			}
			m_UpgradeBtn.SetActive(true);
		}
		else if(cur_PetState == PetState.ToPetFly)
		{
			m_PetFlyBtn.SetActive(true);
		}
	}

	//宠物技能等级
	int PetFlySkillLevel()
	{
		// An unowned skill counts as level 0 whatever its stored Level is. ShowPetShootModel adds
		// 1, so the bullet level starts at 1.
		if(cur_PetSkillItem.Count == 0)
		{
			return 0;
		}
		else
		{
			return  cur_PetSkillItem.Level;
		}
	}


	/// <summary>
	/// 刷新宠物  力量 弹道 素质数值
	/// </summary>
	void RefreshPetFlyProperty()
	{
		var levelAttr = WeaponManager.instance.GetWeaponLevelAttr(cur_PetCfg.petWeaponId , null);
		var attrItem = WeaponManager.instance.GetWeaponAttr(cur_PetCfg.petWeaponId);

		// Levels are divided by 100 to give bar progress. For example, a powerLevel of 40 fills
		// the bar to 0.4.
		m_PetFlyProperty.m_PetPower.Progress      = levelAttr.powerLevel / 100f;
		m_PetFlyProperty.m_PetBallistic.Progress   = levelAttr.projectileLevel / 100f;
		m_PetFlyProperty.m_PetCrit.Progress       = levelAttr.critLevel / 100f;

		// The second progress layer is hidden, so each bar shows only the current level.
		m_PetFlyProperty.m_PetPower.HideSecondProgress();
		m_PetFlyProperty.m_PetBallistic.HideSecondProgress();
		m_PetFlyProperty.m_PetCrit.HideSecondProgress();
	}




	void ShowPetShootModel()
	{
		CreatPetModel();
		m_PetShoot.m_PetModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
		// Bullet level is skill level plus one. The bullet id sent is petWeaponId - 1100 + 100, so
		// a weapon id of 1105 sends 105.
		m_PetShoot.m_PetContainer.SendMessage("setAutoBulletLevel" , PetFlySkillLevel() + 1 , SendMessageOptions.DontRequireReceiver);
		m_PetShoot.m_PetContainer.SendMessage("initAutoBullet" , cur_PetCfg.petWeaponId - 1100 + 100 , SendMessageOptions.DontRequireReceiver);
	}

	private void CreatPetModel()
	{
		// Destroys the model from the previous show, so repeated ShowPage calls leave a single
		// model under m_PetFather.
		if(m_PetShoot.m_PetModel != null)
		{
			GameObject.Destroy(m_PetShoot.m_PetModel);
		}
		
		var tempModel = PetModelManager.SharedPetModelManager().loadPetModel2(m_ShowPetId);
		// A prefab result has its skin set from the pet's level and its particles stopped.
		// Otherwise the default object is used and told to show as a texture.
		if(tempModel.isPrefab)
		{
			m_PetShoot.m_PetModel = tempModel.prefab;
			m_PetShoot.m_PetModel.SendMessage("UpdateSkin" , cur_PetItem.Level , SendMessageOptions.DontRequireReceiver);
			m_PetShoot.m_PetModel.SendMessage("stopAllParticle" , SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			m_PetShoot.m_PetModel = tempModel.defaultObj.gameObject;
			tempModel.defaultObj.SendMessage("ShowAsTexture" , SendMessageOptions.DontRequireReceiver);
		}


		// Moves the model onto the UI1 layer and resets its local transform under m_PetFather, so
		// it sits at the mount point at unit scale.
		NGUITools.SetLayer(m_PetShoot.m_PetModel, LayerMask.NameToLayer("UI1"));
		m_PetShoot.m_PetModel.transform.parent  = m_PetShoot.m_PetFather;
		m_PetShoot.m_PetModel.transform.localScale       = Vector3.one;
		m_PetShoot.m_PetModel.transform.localPosition    = Vector3.zero;
		m_PetShoot.m_PetModel.transform.localEulerAngles = Vector3.zero;

		// Only pet id 34 gets a -45 degree tilt about X; every other pet keeps zero rotation.
		if(m_ShowPetId == 34)
		{
			m_PetShoot.m_PetModel.transform.localEulerAngles = new Vector3(-45 , 0 , 0);
		}
	}

	//购买
	public void OnClickBuyBtn()
	{
		AldeniaManager.instance.logSender.SendPageLog(false, "购买宠物按钮", "炫飞模式结算页面", "");
		var payCfg = PayConfigManager.getPayConfig(cur_PetCfg.unlockPayConfigId);
		// Pays through the unlock pay config and grants the pet at m_InitLevel. The panel itself
		// updates only through the item events subscribed in ShowPage.
		PetUpgradeManager.dealPay(payCfg, (ItemID)cur_PetItem.itemId, cur_PetCfg.m_InitLevel, DealPetReason.Unlock, PayPos.炫飞模式结算页面);
	}

	//宠物飞行 背包宠物
	public void OnClickPetFlyBtn()
	{
		// The models are hidden before the fly panel opens; Update restores them when this panel
		// is top again.
		m_Models.SetActive(false);
		UIPetFly.Show(m_ShowPetId);
	}

	//立即升级
	public void OnClickUpgradeBtn()
	{
		var payCfg = PayConfigManager.getPayConfig(cur_PetCfg.quickPayItemId);
		// Uses quickPayItemId and targets maxLevel, where the buy path uses unlockPayConfigId and
		// m_InitLevel.
		PetUpgradeManager.dealPay(payCfg, (ItemID)cur_PetItem.itemId, cur_PetCfg.maxLevel, DealPetReason.QuickUpgrade, PayPos.炫飞模式结算页面);
	}

	void OnEnable()
	{
		// Runs on every enable, so the score is saved and task progress is reported each time the
		// panel activates. The fly-mode task uses DynamicData.RunDistance, while the distance task
		// uses the run score.
		var finalScore = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
		GameDataManager.setVal(G_DataType.LastModeScore , finalScore);
		TaskManager.instance.onTaskProgress(TaskType.飞行模式 , (int)DynamicData.RunDistance , 5);
		TaskManager.instance.onTaskProgress(TaskType.单局距离 , LTUIInterface.instance.GetPlayerRunScoreWithAdd() , 5);
		TaskManager.instance.onTaskProgress(TaskType.单局游戏内获得金币数 , (int)LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币) , 5);
	}

	public void OnClose()
	{
		// Coins are granted before the play log is sent and before ResetGameData runs.
		AddReward();
		SendPlayLog();
		ResetGameData();
		UIManager.instance.HidePanel(FlyModelGameOver.Name);
		// The push panel is tried only when the stored FrontPopupPanel value is negative.
		if(GameDataManager.getVali(G_DataType.FrontPopupPanel) < 0)
		{
			PushManager.TryShowPushPanel(FlyModelGameOver.Name);
		}
	}

	//注意保存顺序
	void AddReward()
	{
		//发金币
		ItemManager.instance.AddItem((int)ItemID.金币, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币));
	}


	//发送游戏结束信息
	void SendPlayLog()
	{
		AldeniaManager.instance.logSender.sendPlayLog(false);
	}

	void ResetGameData()
	{
		LTUIInterface.instance.AcquriedToyCardDistance = -1;//这个东西，需要重置
	}

	/// <summary>
	/// 升级界面
	/// </summary>
	public void ShowUpgrade()
	{
		m_Models.SetActive(false);
		UpgradeAllUI.Show(2000);
	}

	bool IsOnBoat(int petId)
	{
		return petId == petMgr.m_OnBoatPetId;
	}

	/// <summary>
	/// 宠物装备
	/// </summary>
	public void Equip()
	{
		if(IsOnBoat(m_ShowPetId))
		{
		}
		else
		{
			petMgr.m_OnBoatPetId = m_ShowPetId;
		}
	}

	/// <summary>
	/// 依赖事件
	/// ItemUpgradeEvent
	/// </summary>
	public void OnItemUpgradeEvent(object sender, GameEvent evt)
	{
		ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
		// Only upgrades of the featured pet matter. The upgrade button is swapped for the fly
		// button without recomputing cur_PetState.
		if((int)e.itemId == m_ShowPetId)
		{
			m_UpgradeBtn.SetActive(false);
			m_PetFlyBtn.SetActive(true);
		}
	}

	/// <summary>
	/// 依赖事件
	/// ItemCountChangeEvent
	/// </summary>
	public void OnItemAddEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		ItemID id = e.itemId;
		// Any count change for the featured pet id, not only an increase, shows the purchase tip
		// and puts the pet on the boat.
		if((int)id == m_ShowPetId)
		{
			var item = ItemManager.instance.GetItem(m_ShowPetId);
			UIManager.instance.showAlertTip("成功购买：" + item.name);
			//宠物要上船
			Equip();
		}
	}

	/// <summary>
	/// 依赖事件
	/// OnPetEquipChangeEvent
	/// </summary>
	public void OnPetEquipChanged(object sender, GameEvent evt)
	{
		OnPetEquipChangeEvent e = (OnPetEquipChangeEvent)evt;
		int petId = e.curPetId;
		//载哪个上去了，试试爽一下
		if(petId == m_ShowPetId)
		{
			// When the featured pet becomes the equipped one, the buy button gives way to the
			// upgrade button. The price note is written through TryShowPaymentNote using the
			// charge money cast to int.
			m_BuyBtn.SetActive(false);

			var chargeCfg = PaymentManager.instance.getChargeConfig(ChargeType.对象一键升级限时特价, cur_PetItem.itemId, 1);
			if(chargeCfg != null)
			{
				DataController.instance.TryShowPaymentNote(m_UpgradeLabel , (int)chargeCfg.money , -1 , AnnotateType.Money);
			}
			else
			{
				m_UpgradeLabel.gameObject.SetActive(false);
			}

			m_UpgradeBtn.SetActive(true);
		}
	}
}
