/*
 * Runs the in-game HUD for a single run: health slots, coin and score labels, prop buttons with
 * cooldowns, combo digits, reward sprites that fly to HUD icons, distance milestone pop-ups, pet
 * purchase offers and a competition countdown. Awake publishes the static instance and, before the
 * tutorial is finished, builds the pushed-prop buttons. OnEnable resets every widget for a fresh
 * run. Start registers four GameEventDispatcher listeners, and OnDestroy removes the same four.
 * Update polls run distance, cooldowns and timers each frame. Most state is shared through
 * GameDataManager values and the static PropManger and ClickItemManager lists, so these methods
 * read and change data other screens also see.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameRunUI : MonoBehaviour
{
	///////////////////////////////////////////////////////////////////////////////////////////////////
	public static GameRunUI instance;
	public List<UISprite> spBloods;
	public GameObject[] boxObjects;
	public UILabel currentCoin;
	public UILabel currentScore;
	public GameObject Gold50Particle;
	public GameObject Gold100Particle;
	public GameObject BrokeSmoke;
	public GameObject distancePanel;
	public UILabel distanceLabel;
	public GameObject doubleCoinObj;
	
	public UISprite coinObj;				// 金币
	public UISprite toyCardSprite;			// 卡牌

	public GameObject goldIcon;				// 获得的金币总数

	public GameObject bxIcon;				// 获得的宝箱数
	public UISprite baoxiangSprite;			// 飞向宝箱的图片

	public UISprite bingganSprite;			//飞行冰淇淋时的图片(草莓、葡萄、苹果)

	public UISprite coinBagSprite;          // 钱袋
	public UISprite propItemSprite;			// 所有道具中间图片，哥只用一张UISprite替代所有
	public UISprite xiaobaiSprite;			// 小白


	public float clickUsefulDistance = 100;
	
	/// <summary>
	/// Screen-pixel origin for the reward sprites that fly out from the player. OnEnable resets it
	/// to (width/2, 2*height/5), and the fly-out coroutines subtract half the screen size to get a
	/// centre-origin local position.
	/// </summary>
	public Vector3 playerPositionInScreen;
	
	/// <summary>
	/// Cached from Camera.main in OnEnable; ShowBrokenSmoke uses it to project world positions.
	/// </summary>
	private Camera Cam;
	public UILabel addCoinLabel;
    //////////////////////////////////////////////////////////////////////////////////////
    private LTUIInterface ltuiInterface;
	
	//宠物技能UI控件
	public Vector3 targetEnemyPosition;
	public GameObject targetEnemy;
	public UILabel enenyDistance;

	public GameObject clickPrefab;
	public Transform clickParent;
	
	public LTAlphaAnima blankAnima;
	public LTAlphaAnima waterAnima;
	public LTAlphaAnima blackAnima;
	public GameObject[] effection;
	
	public UISprite spSkillLogo;
	public UISprite spCDLogo;
	public GameObject rlLock;
	public UISprite spFinger;
	public UIButton btnSkill;

	public GameObject rlPetSkill;
	// 引导
	public GuidUI mGuidUI;

	// 宠物召唤技能
	public UISkillManager mUISkillManager;
	
	//小宠物驾驶召唤
	public GameObject m_PushRiderBtn;
	public UISprite m_PushRiderSp;

	//飞行模式推荐宠物
	public GameObject m_PushPetBtn;
	public UITexture m_PushPetSp;
	public List<int> m_PushPetList = new List<int>();
	/// <summary>
	/// When true, the pushed-prop countdown in Update is paused. Update sets it once the countdown
	/// runs out, and a pushed-prop purchase sets it while the buy dialog is open.
	/// </summary>
	public bool isStopTimeTick = false;
	/// <summary>
	/// Seconds left before the pushed-prop container hides. Setting it to -1 makes Update hide the
	/// container on its next frame, as long as isStopTimeTick is false.
	/// </summary>
	public float timeToShowPushProp = 4;
	public GameObject m_PetWordsTip;
	public UILabel m_PetWordsLabel;
	public GameObject m_RiderWordsTip;
	public UILabel m_RiderWordsLabel;
	public List<int> m_PushRiderList = new List<int>();
	public List<string> m_PetWords = new List<string>();

	// 宝箱
	public GameObject rlBox;
	public UILabel bxNumLabel;

	// 可以购买 炸弹群
	public List<UIPropShownItem> propItems;

	// 连续吸铁石检测
	public UISprite magnetSprite;
	
	public UISprite shieldSprite;

	//骑鲨鱼技能
	public UISprite rideSharkSprite;

	public GameObject rlFlyProp;	// 飞行模式下的飞行磁铁
	public UILabel labFlyPropTime;	// 飞行模式下飞行磁铁的剩余时间
	public UISprite spFlyPropCDTime;// 飞行模式下飞行磁铁的剩余时间Icon

	//飞行模式推送道具容器
	public GameObject pushPorpItemPrefab;
	public Transform tranPushPropContainer;

	public GameObject rlProps;	// 底部道具模块
	public UISprite spPropLogo; 
	// 连击
    public ComboUI mCombo;

	// 连续
	private PropItem tmpPropItem;

	// 点击礼包
	private ClickItem temClickItem;

	// 时间间隔
	private float deltaTime;


	/// <summary>
	/// Copied from DynamicData.RunDistance at the start of every Update and used for the toy-card
	/// and distance checks.
	/// </summary>
	private float _runDistance;

	// 需要等待加载的物品的数据类型
	private int g_data_type;
	/// <summary>
	/// g_data_type and g_data_num hold a reward parsed by PlayBingGanAni that is credited when
	/// MoveToBingGanSprite finishes. They are zeroed after crediting, so a later flush adds
	/// nothing.
	/// </summary>
	private int g_data_num;
	/// <summary>
	/// Set in Start when CONTINUE_PRAM is 2. ShowCombo then skips exactly one Star combo reward and
	/// clears the flag.
	/// </summary>
	private bool isKeepStatus = false;	//检测是否是continue状态 

    /// <summary>
    /// Cleared when a toy card is granted and set again only when PlayToyCardAniCor ends, so a
    /// second card cannot start while the first is still animating.
    /// </summary>
    private bool canPlayCard = true;

    // 本次推荐的宠物Id（避免3s内连续推荐相同的宠物）
    private int cur_PushPetId = -1;

    //检测是否可以推荐宠物（单局一次）
    private bool is_CanShowPushPet = true;

    //检测是否在展示宠物
    private bool is_ShowingPushPet = false;

	/// <summary>
	/// Resolved lazily from Camera.main by ShowTargetEnemy.
	/// </summary>
	private Camera mainCamera;

	//是否一个道具的附加效果
	private float traiShowTime = 0;


    // 推送的宠物
    private Item m_PushPetItem;
    //推送的宠物的购买数据 
    private PayConfigItem payItem;

    //宠物喊话
    private float i_time = 0;
    /// <summary>
    /// i_Period is the number of seconds the pet speech bubble stays hidden, and i_ShowTime the
    /// number it stays shown. UpdatePetSpeak alternates between the two using i_time.
    /// </summary>
    public float i_Period = 20;
    public float i_ShowTime = 10;

    //竞赛倒计时
    public bool is_Compete = false;
    public GameObject m_CompeteCountDown;
    public UILabel m_CountDownLab;
    /// <summary>
    /// Counted down by UpdateCountDown in seconds. When it reaches zero, is_TimeOver is set and
    /// Update stops calling the countdown.
    /// </summary>
    public float i_CompeteTime = 3600;
    public bool is_TimeOver = false;


	/// <summary>
	/// Rebuilds the static prop list from the inspector rows. A non-empty hideInModels hides a row
	/// in the listed modes, and a non-empty shownInModels shows it only in those modes. Because
	/// shownInModels is applied second, it wins when both lists are set. A row with both lists
	/// empty keeps its current active state. Only rows that are still active get a PropItem.
	/// </summary>
	private void InitPropManager()
	{
		PropManger.Clear();
		GameModel model = (GameModel)GameDataManager.getVali( G_DataType.GAME_MODEL);
		foreach (UIPropShownItem item in propItems)
		{
			//不可用
			if(item.hideInModels.Count > 0)
			{
				item.rlContent.SetActive(!item.hideInModels.Contains(model));
			}
			if(item.shownInModels.Count > 0)
			{
				item.rlContent.SetActive(item.shownInModels.Contains(model));
			}
			if(!item.rlContent.activeSelf)
			{
				continue;
			}
			PropItem prop = new PropItem();
			prop.itemId = (ItemID)item.mType;
			prop.type = item.mType;
			prop.spLogo = item.spCDIcon;
			prop.labPropNum = item.labCount;
			prop.Reset();
			PropManger.AddPropItem(prop);
		}
		InitPropItemBreath();
	}
	
	/// <summary>
	/// Resets the transient HUD pieces to hidden. The box counter is hidden in Level mode, which
	/// matches PlayBoxAni returning early in that mode.
	/// </summary>
	private void InitHideObeject()
	{
		distancePanel.SetActive(false);

		toyCardSprite.gameObject.SetActive(false);
		baoxiangSprite.gameObject.SetActive(false);
		bingganSprite.gameObject.SetActive(false);
		coinBagSprite.gameObject.SetActive(false);
		propItemSprite.gameObject.SetActive(false);
		xiaobaiSprite.gameObject.SetActive(false);
		mGuidUI.rlContent.SetActive(false);

        SetBufferBtnVisiable(false);

		rlFlyProp.SetActive(false);
		if (GameDataManager.getVali( G_DataType.GAME_MODEL) == (int)GameModel.Level)
		{
			rlBox.SetActive(false);
		}
		else
		{
			rlBox.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// 刷新界面数据
	/// </summary>
	public void Flush()
	{
		// InitRoleBloods must run first because it decides which slots are visible; RefreshBloods
		// then only relights the visible ones. This depends on ltuiInterface and mUISkillManager
		// already existing, which OnEnable guarantees before calling Flush.
		InitRoleBloods();
		RefreshBloods(ltuiInterface.GetRoleLevel(GameDataManager.getCurrentRoleId()));
		mUISkillManager.Reset();
		
		UpdatePropNum();

		bxNumLabel.text = GameDataManager.getVali(PickUpType.BOX).ToString();
	}

    // Update is called once per frame
    void Update()
    {
		// 引导时逐渐减慢游戏速度
		if(mGuidUI.isTimeSlow)
		{
			// Time.deltaTime is itself scaled by timeScale, so each decrement shrinks as the game
			// slows. The slowdown therefore eases out rather than falling linearly, and the clamp
			// catches any overshoot below zero on a long frame.
			if (Time.timeScale > 0)
			{
				Time.timeScale -= Time.deltaTime*2;
				if (Time.timeScale < 0)  
				{  
					Time.timeScale = 0;  
				}
			}
		}

		// Pushed-prop timeout. Once the timer is at or below zero, the container hides and
		// isStopTimeTick latches so the timeout runs only once.
		if (!isStopTimeTick)
		{
			// 飞行模式下，推送道具持续一段时间后消失
			if (timeToShowPushProp > 0)
			{
				timeToShowPushProp -= Time.deltaTime;
			}
			else
			{
				tranPushPropContainer.gameObject.SetActive(false);
				isStopTimeTick = true;
			}
		}

		this._runDistance = DynamicData.RunDistance;

		// A toy card is granted once per non-zero AcquriedToyCardDistance. Zeroing that distance
		// and clearing canPlayCard stop it from firing again on later frames.
		if ((int)_runDistance >= ltuiInterface.AcquriedToyCardDistance && ltuiInterface.AcquriedToyCardDistance > 0 && canPlayCard)
		{
			ltuiInterface.AcquriedToyCardDistance = 0;
            canPlayCard = false;
			// 海贼玩偶卡牌编号为201--204
			int toycard_id = Random.Range(0, 4);
			ltuiInterface.acquriedToyCard = ItemManager.instance.CloneItem(201 + toycard_id,1);
			PlayToyCardAni(ltuiInterface.acquriedToyCard.spriteName);
			ItemManager.instance.AddItem(201 + toycard_id);
		}

		//每隔1000米提醒一次
		if (Time.frameCount % 10 == 0)
		{
			// For example, with DisCheck at 2 and a distance of 2001, the label reads 2000 before
			// DisCheck advances to 3. With DisCheck at 1, IsPre1000 set and a distance of 501, the
			// 500 branch shows 500 and clears IsPre1000. The counters advance in every mode, even
			// though ShowDistancePanel displays only in WarRoom.
			if (this._runDistance > ltuiInterface.DisCheck * 1000)
			{
				ShowDistancePanel(1000);
				ltuiInterface.DisCheck += 1;
			}else if(ltuiInterface.IsPre1000&&this._runDistance>ltuiInterface.DisCheck*500)
			{
				ShowDistancePanel(500);
				ltuiInterface.IsPre1000=false;
			}
		}

		currentScore.text = ltuiInterface.GetPlayerRunScore().ToString();

		// Prop and skill cooldowns advance only while the run is in its running state, so pausing
		// freezes them.
		if (LTUIInterface.instance.mInf.IsGameRunState())
		{
			deltaTime = Time.deltaTime;

			// 导航栏道具
			foreach (PropItem prop in PropManger.items)
			{
				if (prop.isCDing)
				{
					prop.Update(deltaTime);
				}
			}
			
			// 技能图标CD
			mUISkillManager.Update(deltaTime);
		}

		

		// 礼包时间检测
		List<ClickItem> items = ClickItemManager.clickItems;
		
		// Gift items that are still shown are ticked; hidden ones are told to hide and are removed
		// from the shared list.
		for (int i = 0; i < items.Count; i++)
		{
			temClickItem = items[i];
			if (temClickItem.isShow)
			{
				temClickItem.Updata();
			}else
			{
				items[i].Hide();
				items.RemoveAt(i);
			}
		}

		//宠物三秒喊话
		if (is_ShowingPushPet && LTUIInterface.instance.mInf.IsGameRunState())
		{
			UpdatePetSpeak();
		}

        // The countdown ticks only in competition mode, before time is over and while running.
        // CheckIsCompetition, called from OnEnable, sets is_Compete.
        if (is_Compete && !is_TimeOver && LTUIInterface.instance.mInf.IsGameRunState())
        {
            UpdateCountDown();
        }
    }
      

    public void DestroyShield()
    {
        PropManger.DestroyShield();
    }

	//通过代码调试
	public void showpanel()
	{
		LTUIInterface.instance.ShowTestPetPanl();

	}

	///<summary>
	///<para>id 0: 提示图 其他 ：普通的礼包</para>
	/// </summary>
	public void CreateClick(Vector3 createPosition,int id,float time)
	{
		// Spawns a tappable marker under clickParent and registers it in
		// ClickItemManager.clickItems, where Update ticks it. Id 0 is drawn at double scale. Its
		// start time uses realtimeSinceStartup, so the lifetime clock is not affected by timeScale
		// changes.
		GameObject obj = Instantiate(clickPrefab) as GameObject;
		obj.transform.parent = clickParent;
        if (id == 0)
        {
            obj.transform.localScale = new Vector3(2, 2, 2);
        }else
        {
            obj.transform.localScale = Vector3.one;
        }
		ClickItem item = obj.GetComponent<ClickItem>();
		//目前图标只有1种，固定
		item.SetSprite("gq_bossdianjilv");
		item.startTime = Time.realtimeSinceStartup;
		item.SetPosition(createPosition);
		item.id = id;
		item.lifeTime = time;
		ClickItemManager.clickItems.Add(item);
	}

	/// <summary>
	/// Destroys the first registered item whose id matches. Ids are not checked for uniqueness, so
	/// only one of any duplicates is removed per call. An unknown id does nothing.
	/// </summary>
	public void ClickTheItem(int id)
	{
		int index = -1;
		List<ClickItem> items = ClickItemManager.clickItems;
		for(int i = 0; i <items.Count;i++)
		{
			if(items[i].id == id)
			{
				index = i;
				break;
			}
		}
		if(index < 0)
		{
			return;
		}
		items[index].ClickDestroy();
		items.RemoveAt(index);
	}
	
	
	private void RefreshCollectCoin()
	{
		currentCoin.text = GameDataManager.getVali(G_DataType.G_COIN).ToString();
	}

	private void UpdatePropNum()
	{
		foreach (PropItem item in PropManger.items)
		{
			item.Refresh();
		}
	}

	/// <summary>
	/// Shows one slot for each point of ROLE_BLOOD, lit, and hides the rest. For example, with 5
	/// slots and ROLE_BLOOD 3, slots 0 to 2 are shown and slots 3 to 4 are hidden.
	/// </summary>
	private void InitRoleBloods()
	{
		int count = spBloods.Count;

		int curBlood = GameDataManager.getVali(G_DataType.ROLE_BLOOD);
		UISprite bloodItem;
		
		for (int i = 0; i < count; i++)
		{
			bloodItem = spBloods[i];

			if (i < curBlood)
			{
				bloodItem.gameObject.SetActive(true);
				if (i < curBlood)
				{
					bloodItem.spriteName = "blood_light";
				}else
				{
					bloodItem.spriteName = "blood_dark";
				}
			}else
			{
				bloodItem.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Changes only sprite names, never visibility. Continuing the example, a hurt down to 1 leaves
	/// slot 0 lit, slots 1 to 2 dark and slots 3 to 4 still hidden.
	/// </summary>
	private void RefreshBloods(int curBlood)
	{
		int count = spBloods.Count;
		
		UISprite bloodItem;
		
		for (int i = 0; i < count; i++)
		{
			bloodItem = spBloods[i];
			
			if (i < curBlood)
			{
				bloodItem.spriteName = "blood_light";
			}else
			{
				bloodItem.spriteName = "blood_dark";
			}
		}
	}
	
	/// <summary>
	/// Passing true, the default, hides the bottom prop bar; passing false shows it.
	/// </summary>
	public void HideProp(bool hdie = true)
	{
		rlProps.SetActive(!hdie);
	}
	
	// 盾
	public void UseShield()
	{
		DebugLog.SendButtonLog(ButtonID.PROP_SHIELD);
		PropManger.UseProp(PropType.Shield);
	}

	// 双倍
	public void UseDouble()
	{
		DebugLog.SendButtonLog(ButtonID.PROP_DOUBLE_COIN);
		PropManger.UseProp(PropType.DoubleCoin);
	}

	// 磁铁
	public void UseMagnet()
	{
		DebugLog.SendButtonLog(ButtonID.PROP_MAGNET);
		PropManger.UseProp(PropType.Magnet);
	}

	// 小火箭
	public void UseSpeedUp()
	{
		DebugLog.SendButtonLog(ButtonID.PROP_FLY_MAGNET);
		PropManger.UseProp(PropType.FlyMagnet);
	}

	// 使用技能
	public void UseSkill()
	{
		mUISkillManager.UseSkill();
	}

	/// <summary>
	/// 买主动技能
	/// </summary>
	public void OnClickPushRider()
	{
		mUISkillManager.OnClickPushRiderBtn();
	}

	/// <summary>
	/// Routes through the public Use methods so each use is also logged. A type with no matching
	/// branch is ignored.
	/// </summary>
	private void UseProp(PropType type)
	{
		if (type == PropType.Magnet) 
		{
			UseMagnet();
		}else if(type == PropType.Shield)
		{
			UseShield();
		}else if(type == PropType.DoubleCoin)
		{
			UseDouble();
		}else if(type == PropType.FlyMagnet)
		{
			UseSpeedUp();
		}
	}

	/// <summary>
	/// Projects the world point to screen pixels, then shifts it so the screen centre is the
	/// origin. For example, on a 1080x1920 screen a point at pixel (540, 960) lands at local (0, 0)
	/// under this transform.
	/// </summary>
	public void ShowBrokenSmoke(Vector3 objPosition)
	{
		Vector3 screenPos = Cam.WorldToScreenPoint(objPosition);
		screenPos = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0);
        
        
        GameObject smoke = (GameObject)Instantiate(BrokeSmoke);
        smoke.transform.parent = transform;
        smoke.transform.localPosition = screenPos;
	}

	public void ShowRandomMissionAward(RandomMissionType type)
	{
		switch (type)
		{
		case RandomMissionType.TresureBox:
			//增加宝箱返回同时震动手机.
			ItemDropMgr.AddBox();
			PlayBoxAni(); //宝箱播放增加BOX 个数动画

			UIManager.instance.showAlertTip("获得宝箱");
			break;
		case RandomMissionType.CoinBag:
				// Stopping a coroutine by name and then starting it again restarts the fly-out
				// animation, so rapid rewards do not overlap.
				StopCoroutine("MoveToCoinBagSprite");
            	StartCoroutine("MoveToCoinBagSprite");
				UIManager.instance.showAlertTip("获得钱袋");
			break;
		case RandomMissionType.PropItem:
				StopCoroutine("MoveToPropItemSprite");
				// The int range gives 1 to 3, matching the three branches of MoveToPropItemSprite.
				StartCoroutine("MoveToPropItemSprite", Random.Range(1, 4));
			break;
		case RandomMissionType.Xiaobai:
            // Not stopped first, so two of these fly-outs can run at once.
            StartCoroutine("MoveToXiaobaiSprite");
			break;
		}
	}
	
	public void PlayBoxAni()
	{
		if (GameDataManager.getVali( G_DataType.GAME_MODEL) == (int)GameModel.Level)
		{
			return;
		}

		StopCoroutine("MoveToBoxSprite");
		StartCoroutine("MoveToBoxSprite");

		
	}

	/// <summary>
	/// Credits the reward left pending by any earlier call first, because that call's coroutine may
	/// be stopped on the next line before crediting it. The argument has the form
	/// "type_dataType_amount": the first part picks the sprite, and the other two are stored for
	/// crediting when the flight ends. A string that does not split into three parts keeps the
	/// previous pending pair and passes type 0.
	/// </summary>
	public void PlayBingGanAni(string type_data_num)
	{
		GameDataManager.addVal((G_DataType)g_data_type, g_data_num);	

		StopCoroutine("MoveToBingGanSprite");

		int type=0;
		string[] type_num= type_data_num.Split('_');
		if(type_num.Length==3)
		{
			type=int.Parse(type_num[0]);
			g_data_type=int.Parse(type_num[1]);
			g_data_num=int.Parse(type_num[2]);
		}
		StartCoroutine("MoveToBingGanSprite", type);
	}


    public void PlayToyCardAni(string spriteName)
    {
        toyCardSprite.spriteName = spriteName;
        toyCardSprite.MakePixelPerfect();
        StartCoroutine("PlayToyCardAniCor");
    }

	/// <summary>
	/// The card pops in at the top with a 0.5 s scale-up, holds for about a second, then shrinks
	/// while sliding down and hides after 2 s in total. Only at that point can another card be
	/// granted.
	/// </summary>
	IEnumerator PlayToyCardAniCor()
	{
		toyCardSprite.gameObject.SetActive(true);
		toyCardSprite.transform.localScale = Vector3.one * 0.1f;
		toyCardSprite.transform.localPosition = new Vector3(0, 300, 0);
		TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one).method = UITweener.Method.EaseOut;
		yield return new WaitForSeconds(1.5f);
		TweenScale.Begin(toyCardSprite.gameObject, 0.5f, Vector3.one * 0.1f).method = UITweener.Method.EaseIn;
		TweenPosition.Begin(toyCardSprite.gameObject, 0.5f, new Vector3(0, -250, 0)).method = UITweener.Method.EaseIn;
		yield return new WaitForSeconds(0.5f);
		toyCardSprite.gameObject.SetActive(false);
        canPlayCard = true;
	}

	/// <summary>
	/// Moves in local space with a per-frame lerp fraction of deltaTime*3 and stops within 10 units
	/// of (0, -185).
	/// </summary>
	IEnumerator MoveToXiaobaiSprite()
	{
		Vector3 selfPos = playerPositionInScreen;
		xiaobaiSprite.transform.localPosition = new Vector3(selfPos.x - Screen.width * 0.5f, selfPos.y - Screen.height * 0.5f, 0);
		xiaobaiSprite.gameObject.SetActive(true);
		Vector3 endPos = new Vector3(0, -185, 0);
		while (Vector3.Distance(xiaobaiSprite.transform.localPosition, endPos) > 10)
		{
			xiaobaiSprite.transform.localPosition = Vector3.Lerp(xiaobaiSprite.transform.localPosition, endPos, Time.deltaTime * 3);
			yield return 0;
		}
		xiaobaiSprite.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each frame the sprite covers a deltaTime*3 fraction of the remaining world-space gap, so at
	/// 60 fps it closes about 5 percent per frame. It stops within 0.02 units of the box icon,
	/// pulses the icon to 1.1 and back, and then refreshes the box count from GameDataManager.
	/// </summary>
	IEnumerator MoveToBoxSprite()
	{
		Vector3 selfPos = playerPositionInScreen;
		
		baoxiangSprite.transform.localPosition = new Vector3(selfPos.x - Screen.width * 0.5f, selfPos.y - Screen.height * 0.5f, 0);
		baoxiangSprite.gameObject.SetActive(true);
		
		Vector3 endPos = baoxiangSprite.transform.InverseTransformPoint(bxIcon.transform.position);
		
		while (Vector3.Distance(baoxiangSprite.transform.position, bxIcon.transform.position) > 0.02f)
		{
			baoxiangSprite.transform.position = Vector3.Lerp(baoxiangSprite.transform.position, bxIcon.transform.position, Time.deltaTime * 3);
			yield return 0;
		}
		
		baoxiangSprite.gameObject.SetActive(false);
		TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(bxIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		bxNumLabel.text = GameDataManager.getVali(PickUpType.BOX).ToString();
		yield return new WaitForSeconds(0.2f);
	}

    IEnumerator MoveToBingGanSprite(int type)
    {
        Vector3 selfPos = playerPositionInScreen;

        // Types 1 to 3 pick the sprite. Any other type keeps whatever sprite was set last.
        if (type == 1)
            bingganSprite.spriteName = "caomei";
        else if (type == 2)
            bingganSprite.spriteName = "pingguo";
        else if (type == 3)
            bingganSprite.spriteName = "putao";
        bingganSprite.MakePixelPerfect();

        bingganSprite.transform.localPosition = new Vector3(selfPos.x - Screen.width * 0.5f, selfPos.y - Screen.height * 0.5f, 0);
        bingganSprite.gameObject.SetActive(true);


        Vector3 endPos = bingganSprite.transform.InverseTransformPoint(goldIcon.transform.position);

        while (Vector3.Distance(bingganSprite.transform.position, goldIcon.transform.position) > 0.02f)
        {
            bingganSprite.transform.position = Vector3.Lerp(bingganSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
            yield return 0;
        }

        bingganSprite.gameObject.SetActive(false);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
        // The pending pair is credited only after the icon pulse, then cleared so the flush at the
        // start of PlayBingGanAni adds zero.
        if (ltuiInterface != null)
        {
			addCoinLabel.gameObject.animation.Play("AddCoinLabelUp");
            Debug.Log("ddCoinLabel.gameObject.animation.Play(CoinLabelUp)");
			GameDataManager.addVal((G_DataType)g_data_type, g_data_num);
			g_data_type = g_data_num = 0;
        }
        yield return new WaitForSeconds(0.2f);
    }
	
	
	/// <summary>
	/// Starts at the panel centre rather than at the player. After the pulse it adds a random 500
	/// to 999 coins, since the int range excludes 1000.
	/// </summary>
	IEnumerator MoveToCoinBagSprite()
	{
		Vector3 selfPos = playerPositionInScreen;
		coinBagSprite.transform.localPosition = new Vector3(0, 0, 0);
		coinBagSprite.gameObject.SetActive(true);
		
		Vector3 endPos = coinBagSprite.transform.InverseTransformPoint(goldIcon.transform.position);
		
		while (Vector3.Distance(coinBagSprite.transform.position, goldIcon.transform.position) > 0.02f)
		{
			coinBagSprite.transform.position = Vector3.Lerp(coinBagSprite.transform.position, goldIcon.transform.position, Time.deltaTime * 3);
			yield return 0;
		}
		
		coinBagSprite.gameObject.SetActive(false);

		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one * 1.1f).style = UITweener.Style.Once;
		
		yield return new WaitForSeconds(0.2f);
		TweenScale.Begin(goldIcon.gameObject, 0.2f, Vector3.one).style = UITweener.Style.Once;
		if (ltuiInterface != null) 
		{
			ltuiInterface.AddPlayerSingleRoundCurrency(ItemID.COIN, Random.Range(500, 1000));
		}
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator MoveToPropItemSprite(int type)
	{
        // Defaults to the magnet icon, so a type outside 1 to 3 still has a target to fly to.
        UISprite tempSprite = magnetSprite;
		if (type == 1)
		{
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.MAGNET).spriteName;
            tempSprite = magnetSprite;
            UIManager.instance.showAlertTip("获得吸铁石");
		}
		else if (type == 2)
		{
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.SHIELD).spriteName;
            tempSprite = shieldSprite;
            UIManager.instance.showAlertTip("获得护盾");
		}else if(type == 3)
		{
            propItemSprite.spriteName = ItemManager.instance.GetItem(ItemID.RIDE_SHARK_ITEM).spriteName;
            UIManager.instance.showAlertTip("获得鲨鱼冲刺");
			tempSprite = rideSharkSprite;
		}

		propItemSprite.MakePixelPerfect();
        propItemSprite.transform.localPosition = Vector3.zero;
        propItemSprite.gameObject.SetActive(true);

        Vector3 endPos = propItemSprite.transform.InverseTransformPoint(tempSprite.transform.position); 

        while (Vector3.Distance(propItemSprite.transform.position, tempSprite.transform.position) > 0.02f)
        {
			propItemSprite.transform.position = Vector3.Lerp(propItemSprite.transform.position, tempSprite.transform.position, Time.deltaTime * 3);
            yield return 0;
        }

        propItemSprite.gameObject.SetActive(false);
		// The same number that chose the sprite is passed to AddItem as the item id.
		ItemManager.instance.AddItem(type);
        yield return new WaitForSeconds(0.2f);
	}
	

	public void ShowBlankView(float time)
	{
        if (blankAnima != null)
        {
            
            // Blank and black views use a negative rate and the water view a positive one. For
            // example, a time of 0.5 gives a rate of magnitude 2. Each animation is reset before
            // it is restarted.
            blankAnima.startSpeed = -1 / time;
            blankAnima.reset();
            blankAnima.startIntro();
        }
	}

	public void ShowBlackView(float time)
    {
        if (blackAnima != null)
        {
            
            blackAnima.startSpeed = -1 / time;
            blackAnima.reset();
            blackAnima.startIntro();
        }
	}

	public void ShowWaterAnima(float time = 0.5f)
	{
		if (waterAnima != null)
		{
			waterAnima.startSpeed = 1/time;
			waterAnima.reset();
			waterAnima.startIntro();
		}
	}
	
	/// <summary>
	/// Shows the milestone pop-up only in WarRoom mode. The number shown is DisCheck times the
	/// step, read before Update advances DisCheck. Every TweenPosition on the panel is rewound and
	/// re-enabled so the slide replays.
	/// </summary>
	void ShowDistancePanel(int miter)
	{
		if (GameDataManager.getVali( G_DataType.GAME_MODEL) != (int)GameModel.WarRoom)
		{
			return;
		}
		
		distanceLabel.text = ((int)ltuiInterface.DisCheck * miter).ToString() + "米";
		distancePanel.SetActive(true);	
		TweenPosition[] anis = distancePanel.GetComponents<TweenPosition>();
		TweenPosition ani;

		for(int i = 0;i < anis.Length;i++){
			ani = anis[i];
			ani.ResetToBeginning();
			ani.enabled = true;
		}
	}
	
	void HideDistancePanel()
	{
		if (distancePanel!=null)
		{
			distancePanel.SetActive(false);
		}
	}

	/// <summary>
	/// 是否显示宠物技能的敌人
	/// </summary>
	/// <param name="isShow"></param>
	public void SetEnemyShow(bool isShow)
	{
		targetEnemy.SetActive(isShow);
	}

    /// <summary>
    /// 显示宠物技能的敌人
    /// </summary>
    /// <param name="position"></param>
    /// <param name="distance"></param>
	public void ShowTargetEnemy(Vector3 position, int distance)
	{
		if (mainCamera == null)
		{
			if (Camera.main == null)
			{
				return;
			}
			mainCamera = Camera.main;
		}
		Vector3 pos = mainCamera.WorldToScreenPoint(position);
		targetEnemy.transform.localPosition = new Vector3(pos.x / Screen.width * 720f - 360, pos.y / Screen.height * 1280f - 640, 0);
		if (!enenyDistance.gameObject.activeSelf)
		{
			enenyDistance.gameObject.SetActive(true);
		}

		
		enenyDistance.text = distance + "米";
	}

    /// <summary>
    /// Pins the marker at a fixed spot near the top and only updates the distance text.
    /// </summary>
    public void ShowTargetEnemy(int distance)
    {
        targetEnemy.transform.localPosition = new Vector3(0, 350f, 0);
        if (!enenyDistance.gameObject.activeSelf)
        {
            enenyDistance.gameObject.SetActive(true);
        }

        enenyDistance.text = distance + "米";
    }

    /// <summary>
    /// 刷新玩家血量
    /// </summary>
    /// <param name="tcurLife"></param>
	public void OnPlayerHurt(int tcurLife)
	{
		RefreshBloods(tcurLife);
	}

    /// <summary>
    /// 显示玩家吃金币的特效
    /// </summary>
    /// <param name="obj"></param>
	public void ShowGold50(GameObject obj)
	{
		// Uses the player's screen anchor raised 200 units and picks the 100 effect instead of the
		// 50 effect while double coins are active.
		Vector3 screenPos = playerPositionInScreen;
		screenPos = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f + 200, 0);
		GameObject particleEffect = null;

        if (ltuiInterface.mInf.isDoubleCoin())
        {
            particleEffect = (GameObject)Instantiate(Gold100Particle);
        }
        else
        {
            particleEffect = (GameObject)Instantiate(Gold50Particle);
        }
		
		particleEffect.transform.parent = transform;
		particleEffect.transform.localPosition = screenPos;

	}


	public void SetSkillBtnvisiable(bool visiable)
	{
		mUISkillManager.ShowButton(visiable);
	}

	public void ShowUsePetSkill()
	{
		if (rlPetSkill != null)
		{
			rlPetSkill.SetActive(true);
			TweenPosition tp = rlPetSkill.GetComponent<TweenPosition>();
			// Clearing the handlers first keeps repeated calls from stacking more than one
			// OnPetSkillAniaEnd callback.
			tp.onFinished.Clear();
			tp.SetOnFinished(new EventDelegate(this, "OnPetSkillAniaEnd"));
			if (tp != null)
			{
				tp.ResetToBeginning();
				tp.PlayForward();
			}
		}
	}


    public void OnPetSkillAniaEnd()
    {

        if (rlPetSkill != null)
        {
            rlPetSkill.SetActive(false);
        }
    }

	/// <summary>
	/// Hides the rider guide and then shows the skill logo as the prompt to tap.
	/// </summary>
	public void OnRiderGuidAniEnd()
	{
		if (mGuidUI.rlSkill != null)
		{
			mGuidUI.rlSkill.SetActive(false);
			//提示玩家可以点击
			if (mUISkillManager != null)
			{
				mUISkillManager.spLogo.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// traiShowTime is shared by every trail index, so any newer SetTrail call resets the hide
	/// check for all pending HideTrail coroutines.
	/// </summary>
	public void SetTrail(Vector3 position, int trailId = 0)
	{
		effection[trailId].SetActive(true);
		effection[trailId].transform.localPosition = position;
		traiShowTime = Time.time;
		StartCoroutine(HideTrail(trailId));
	}

	void InitTrail()
	{
		for (int i = 0; i < effection.Length; i++)
		{
			effection[i].SetActive(false);
		}
	}
	
	IEnumerator HideTrail(int trailId)
	{
		yield return new WaitForSeconds(0.1f);
		// Hides the trail only if no SetTrail call happened within the last 0.09 s, so a trail
		// that is refreshed rapidly stays visible.
		if ((Time.time - traiShowTime) > 0.09f)
		{
			effection[trailId].SetActive(false);
		}
	}

	/// <summary>
	/// Shows the buffer button if it is hidden, replays its slide-in tween from the start and swaps
	/// in the new prop icon. UseBufferProp hides the button again after use.
	/// </summary>
	public void SetPropInfo(string spriteName)
	{
        GameObject obj = spPropLogo.transform.parent.gameObject;
        if (!obj.activeSelf)
        {
            SetBufferBtnVisiable(true);
        }
        TweenPosition tp = obj.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.PlayForward();
        spPropLogo.spriteName = spriteName;
        spPropLogo.MakePixelPerfect();
	}

	//UIButton
    public void UseBufferProp()
    {
         LTUIInterface.instance.mInf.UseBufferProp();
         SetBufferBtnVisiable(false);
    }

    public void SetBufferBtnVisiable(bool visiable)
    {
        spPropLogo.transform.parent.gameObject.SetActive(visiable);
    }

    public void HideCombo()
    {
        mCombo.rlNormalContent.SetActive(false);
    }

    /// <summary>
    /// Non-Star combos show the normal panel, with the icon chosen by combo kind and two digit rows
    /// for the count and reward. A Star combo shows its own panel, adds num coins directly and
    /// hides itself after 2 s. The one exception is the first Star combo after a continue, which is
    /// skipped because isKeepStatus is set.
    /// </summary>
    public void ShowCombo(ComboType type, RewardType rewardType, int comboTime, int num)
    {
        if (type != ComboType.Star)
        {

            mCombo.rlNormalContent.SetActive(true);
            switch (type)
            {
                case ComboType.Hit:
                    mCombo.spLogo.spriteName = "combo_hurt";
                    break;
                case ComboType.MeshRoom:
                    mCombo.spLogo.spriteName = "combo_mushroom";
                    break;
                case ComboType.Track:
                    mCombo.spLogo.spriteName = "combo_track";
                    break;
            }

            switch (rewardType)
            {
                case RewardType.Coin:
                    mCombo.spRewardLogo.spriteName = "combo_jinbi";
                    CalcSpriteNum(mCombo.traLine1NumContainer, comboTime, mCombo.coinNumWidth, "jb");
                    CalcSpriteNum(mCombo.tranLine2NumContainer, num, mCombo.coinNumWidth, "jb");
                    break;
                case RewardType.Score:
                    mCombo.spRewardLogo.spriteName = "combo_score";
                    CalcSpriteNum(mCombo.traLine1NumContainer, comboTime, mCombo.scoreNumWidth, "jf");
                    CalcSpriteNum(mCombo.tranLine2NumContainer, num, mCombo.scoreNumWidth, "jf");
                    break;
            }
        }
        else
        {
            if (!isKeepStatus)
            {
                mCombo.rlStarContent.SetActive(true);
                CalcSpriteNum(mCombo.tranStarComboNumContainer, comboTime, mCombo.coinNumWidth, "jb");
                CalcSpriteNum(mCombo.tranStarCoinNumContainer, num, mCombo.coinNumWidth, "jb");

                GameDataManager.addVal(G_DataType.G_COIN, num);
                Invoke("HideStarCombo", 2.0f);
            }
            isKeepStatus = false;
        }
        mCombo.spRewardLogo.MakePixelPerfect();
        mCombo.spLogo.MakePixelPerfect();
    }

    void HideStarCombo()
    {
        mCombo.rlStarContent.SetActive(false);
    }

    /// <summary>
    /// Lays out num as digit sprites named prefix plus digit, reusing existing children first and
    /// then creating extra ones with the combo atlas. For example, 305 splits into 5, 0, 3, is
    /// reversed to 3, 0, 5, and is placed at x = itemWidth*index and y = 3*index. A num of zero or
    /// less yields no digits, so every child stays hidden and only a log line is written. Any
    /// exception is caught and logged.
    /// </summary>
    void CalcSpriteNum(Transform t, int num, int itemWidth ,string prefx)
    {
        try
        {
            int itemCount = t.childCount;
            List<UISprite> items = new List<UISprite>();
            UISprite sp;

			
            foreach (Transform child in t)
            {
                sp = child.GetComponent<UISprite>();
                sp.gameObject.SetActive(false);
                items.Add(sp);
            }

            List<int> numList = new List<int>();

            int curNum = 0;

            while (num > 0)
            {
                curNum = num % 10;
                num /= 10;
                numList.Add(curNum);
            }
            numList.Reverse();
            int count = Mathf.Min(numList.Count, itemCount);
            int index = 0;

            for (; index < count; index++)
            {
                curNum = numList[index];
                sp = items[index];
                sp.spriteName = prefx + curNum;
                sp.transform.localPosition = new Vector3(itemWidth * index, 3 * index, 0);
                sp.MakePixelPerfect();
                ValidateSpriteAnima(sp, sp.transform.localPosition);
                sp.gameObject.SetActive(true);
            }

            count = numList.Count;
            for (; index < count; index++)
            {
                curNum = numList[index];
                sp = new GameObject().AddComponent<UISprite>();
                sp.transform.parent = t;
                sp.transform.localScale = Vector3.one;
                sp.atlas = mCombo.spLogo.atlas;
                sp.spriteName = prefx + curNum;
                sp.transform.localPosition = new Vector3(itemWidth * index, 3 * index, 0);
                sp.MakePixelPerfect();
                ValidateSpriteAnima(sp, sp.transform.localPosition);
                items.Add(sp);
                sp.gameObject.SetActive(true);
            }
            if (count > 0)
            {
                // Only the last digit's animation is started explicitly.
                items[count - 1].GetComponent<LTAnimation>().startIntro();
            }
            else
            {
                Debug.Log("Exception === LEN === 000 ");
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("Exception === " + e.Message);
        }
    }

    void ValidateSpriteAnima(UISprite sp, Vector3 targetPos)
    {
        // The pop-up animation is added once with fixed defaults and left disabled. Every call
        // moves its start point 10 units below the target so the digit rises into place.
        LTPopUpAnimation popAni = sp.GetComponent<LTPopUpAnimation>();

        if (popAni == null)
        {
            popAni = sp.gameObject.AddComponent<LTPopUpAnimation>();
            popAni.hideAfterFinish = true;
            popAni.speed = 5;
            popAni.accelerata = 10;
            popAni.startScale = 0.6f * Vector3.one;
            popAni.endScale = Vector3.one;
            popAni.enabled = false;
        }
        popAni.startPos = targetPos - new Vector3(0, 10, 0);
        popAni.endPos = targetPos;
    }

	// 更新 飞行模式下的飞行磁铁 剩余时间UI
	public void UpdateFlyMagnetCD(float cdTimeRemain, float totalCdTime)
	{
		// Zero or less hides the panel. The panel is shown only once 5 s or less remain, while the
		// label and fill are updated whenever time remains. For example, 3.6 s left of 10 shows 4,
		// because 3.6 + 0.5 truncates to 4, and a fill of 0.36.
		if (cdTimeRemain <= 0)
		{
			rlFlyProp.SetActive(false);
		}
		else
		{
			// 小于5秒时，要显示
			if (cdTimeRemain <= 5)
			{
				if (!rlFlyProp.activeSelf)
				{
					rlFlyProp.SetActive(true);
				}
			}
			labFlyPropTime.text = (int)(cdTimeRemain + 0.5f) + "";
			spFlyPropCDTime.fillAmount = cdTimeRemain / totalCdTime;
		}
	}

	/// <summary>
	/// Round-robin over m_PushPetList, starting after the index saved in player prefs, wrapping
	/// around and ending at that saved index. The first pet the player does not own is returned,
	/// and its index is saved, so each successful pick advances the rotation. For example, with 4
	/// entries and a saved index of 1, the order is 2, 3, 0, 1. With no saved index (-1), the order
	/// is 0 to 3. If every pet is owned, -1 is returned.
	/// </summary>
	private int GetShowPushPetId()
	{
		int cur_id = PlayerUtils.GetInt("FlyModel_PushPet_Id", -1);
		int count = m_PushPetList.Count;
		Item m_item;
		int index;
		//顺序遍历
		for (index = cur_id + 1; index < count; index++)
		{
			m_item = ItemManager.instance.GetItem(m_PushPetList[index]);
			
			if (m_item.Count <= 0)
			{
				cur_PushPetId = m_PushPetList[index];
				PlayerUtils.Save("FlyModel_PushPet_Id", index);
				m_PushPetItem = ItemManager.instance.GetItem(cur_PushPetId);
				return cur_PushPetId;
			}
		}

		//遍历 回到起点
		for (index = 0; index <= cur_id; index++)
		{
			m_item = ItemManager.instance.GetItem(m_PushPetList[index]);
			
			if (m_item.Count <= 0)
			{
				cur_PushPetId = m_PushPetList[index];
				PlayerUtils.Save("FlyModel_PushPet_Id", index);
				m_PushPetItem = ItemManager.instance.GetItem(cur_PushPetId);
				return cur_PushPetId;
			}
		}
		return -1;
	}

	/// <summary>
	/// When KEY_MODEL_LEVEL_NEXT is -1, the offer is allowed only if the IsFirstFlyModel pref has
	/// been set to something other than 1; its default is 1, which blocks the offer. Any other
	/// level value allows it.
	/// </summary>
	private void JudgeIsCanShowPush()
	{
		//当不是关卡模式，每局检测一次
		if (GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT) == -1)
		{
            is_CanShowPushPet = (PlayerPrefs.GetInt("IsFirstFlyModel", 1) != 1);
		}else
		{
			is_CanShowPushPet = true;
		}
	}

    public void CheckShowPushPetBtn()
    {
		JudgeIsCanShowPush();

		// GetShowPushPetId runs only when the mode is Level because of short-circuit evaluation,
		// so the saved rotation advances only in that mode. OnEnable schedules this check 5 s
		// after the HUD enables.
		if (GameDataManager.getVali(G_DataType.GAME_MODEL) == (int)GameModel.Level && GetShowPushPetId() != -1 && is_CanShowPushPet)
        {
			if (m_PushPetItem.Count > 0)
            {
                Debug.LogError("Wrong ! pet is buy");
                return;
            }
			m_PushPetSp.mainTexture = Resources.Load("petegg/pet_" + (m_PushPetItem.itemId - 30), typeof(Texture2D)) as Texture2D;
			m_PushPetSp.MakePixelPerfect();
			//长颈鹿是2016新宠物
			if (m_PushPetItem.itemId == (int)ItemID.PET_2016)
			{
				m_PushPetSp.gameObject.transform.localPosition = new Vector3(-10, 20, 0);
			}else
			{
				m_PushPetSp.gameObject.transform.localPosition = Vector3.zero;
			}
			m_PushPetBtn.SetActive(true);
			is_ShowingPushPet = true;
        }
        else
        {
            m_PushPetBtn.SetActive(false);
			is_ShowingPushPet = false;
        }
    }



    /// <summary>
    /// Does nothing unless the game is running. Otherwise it pauses the game, looks up the pet's
    /// unlock pay config into payItem and opens a confirm dialog whose answer goes to OnBuyPet.
    /// </summary>
    public void OnClickPushPetBtn()
    {
        if (!LTUIInterface.instance.mInf.IsGameRunState())
        {
            return;
        }
		AldeniaManager.instance.logSender.SendPageLog(false, "运行界面", "宠物购买按钮");

        ltuiInterface.PauseGame();

		PetConfig petConfig = PetManager.SharedPetManager().GetPetConfig(m_PushPetItem.itemId);

        payItem = PayConfigManager.getPayConfig(petConfig.unlockPayConfigId);
		
        string tempTip = DataController.instance.GetAnnotateText(payItem);
        NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", UIUtil.GetBuyBtnTextNoSpace(), tempTip, -1, OnBuyPet);

        string iconName = "petegg/pet_" + (m_PushPetItem.itemId - 30);
        NoticeUI.Show(m_PushPetItem.name, iconName, param, 2000);
    }

    private void OnBuyPet(bool result)
    {
        OnBuyPetResult(result, false);
    }

    /// <summary>
    /// Callback for the payment flows. The true flag lets a completed money purchase count as
    /// payment when OnBuyPetResult runs again.
    /// </summary>
    private void OnBuyPetCharge(bool result,int param1,int parma2)
    {
        OnBuyPetResult(result, true);
    }
	/// <summary>
	/// Payment is tried in order: fragments, then coins or diamonds (coins first), then a purchase
	/// flow. If the price is real money, the purchase flow buys the pet, and a forced retry counts
	/// as paid. Otherwise the flow tops up the missing currency, and the callback retries the whole
	/// chain. While a flow is open, the game stays paused. On success the game resumes, the pet is
	/// granted and boarded, and the offer button hides.
	/// </summary>
	private void OnBuyPetResult(bool _result,bool _force)
    {
        bool bItemConsumed = false;
        if (_result)
        {
            int tValue = GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT);
            
            LogSender.SaveIntentPayInfo(PayReason.PAY_REASON_BUY_ITEM, m_PushPetItem.itemId, 1,
                            -1, PayPos.PAY_POS_FLY_RUN_SELF_PROP, "gamelevel = " + tValue);

            //使用金币，钻石，话费消耗第二套银币1级可以用碎片购买
            if (payItem.buyInFragmentId > 0 && payItem.priceInFragment > 0)
            {
				MusicManager.instance.PlayBGM();
                if (ItemManager.instance.UseItem(payItem.buyInFragmentId, payItem.priceInFragment))
                {
                    bItemConsumed = true;
                }
            }


            if (!bItemConsumed)
            {
                ItemID tConsumeType = (ItemID)0;
                int tConsumeValue = 0;
                if (payItem.priceInCoin > 0)
                {
                    tConsumeType = ItemID.COIN;
                    tConsumeValue = payItem.priceInCoin;
                }
                else if (payItem.priceInDiamond > 0)
                {
                    tConsumeType = ItemID.DIAMOND;
                    tConsumeValue = payItem.priceInDiamond;
                }
                // The type stays 0 when the config has neither a coin nor a diamond price, so this
                // step is skipped.
                if (tConsumeType > 0)
                {
                    if (ItemManager.instance.UseItem(tConsumeType, tConsumeValue))
                    {
                        bItemConsumed = true;
                    }
                }

                if (!bItemConsumed)
                {
                    if (payItem.priceInMoney > 0f)
                    {
                        if(_force)
                        {
                          bItemConsumed = true;
                        }
                        else if (DataController.instance.IsUseNewUISystem())
                        {
                            NewPaySystemUI.Show((ItemID)m_PushPetItem.itemId,1,OnBuyPetCharge);
                        }
                        else
                        {
                            PaymentManager.instance.StartBuyItem(-1, m_PushPetItem.itemId, 1, OnBuyPetCharge);
                        }
                    }
                    else
                    {
                        if (DataController.instance.IsUseNewUISystem())
                        {
                            NewPaySystemUI.Show(tConsumeType, payItem.priceInLess,OnBuyPetCharge);
                        }
                        else
                        {
                            PaymentManager.instance.StartBuyItem(-1, (int)tConsumeType, payItem.priceInLess, OnBuyPetCharge);
                        }
                    }
                }
            }

            if (bItemConsumed)
            {
				MusicManager.instance.PlayBGM();
                LTUIInterface.instance.ResumeGame();

				ItemManager.instance.AddItem(m_PushPetItem.itemId, 1);
				PetManager.SharedPetManager().m_OnBoatPetId = m_PushPetItem.itemId;
				GameDataManager.setVal(G_DataType.KEY_CURRENT_PETID, m_PushPetItem.itemId);
				m_PushPetBtn.SetActive(false);
				LTUIInterface.instance.FlyModelChangePet(m_PushPetItem.itemId);
                return;
            }
        }
        else
        {
            // 取消，复原
            LTUIInterface.instance.ResumeGame();
            // A declined offer resumes the game and forces the running state back on.
            Master.GameState = GameState.Running;
        }
    }

    /// <summary>
    /// While the pet offer is showing, the bubble stays hidden for i_Period seconds, shows a random
    /// line for i_ShowTime seconds, and then repeats. With the defaults, that is 20 s hidden and 10
    /// s shown. m_PetWords must not be empty when a line is picked.
    /// </summary>
    private void UpdatePetSpeak()
    {
        if (i_time >= i_ShowTime && m_PetWordsTip.activeSelf)
        {
            m_PetWordsTip.SetActive(false);
            i_time = 0;
        }

        if (i_time >= i_Period && !m_PetWordsTip.activeSelf)
        {
            m_PetWordsLabel.text = m_PetWords[Random.Range(0, m_PetWords.Count)];
            m_PetWordsTip.SetActive(true);
            i_time = 0;
        }
        i_time += Time.deltaTime;
    }

    /// <summary>
    /// Reacts only when the upgraded item is the current role. It writes that level's blood value
    /// into ROLE_BLOOD and re-runs InitRoleBloods so the number of visible slots follows the new
    /// maximum.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent _evt = (ItemUpgradeEvent)evt;

        Item _item = ItemManager.instance.GetItem(_evt.itemId);

        if (_item.itemId == GameDataManager.getCurrentRoleId())
        {
            RoleLevelAttr _attr = RoleManager.instance.getRoleLevelAttr(_item.itemId,_item.Level);
            GameDataManager.setVal(G_DataType.ROLE_BLOOD, _attr.blood);

            //是否要提升血量上限
            InitRoleBloods();
        }
    }

    /// <summary>
    /// A negative pet id is ignored; any other id resets the skill UI for that pet.
    /// </summary>
    public void OnPickUpPetEvent(object sender, GameEvent evt)
    {
        PickUpPetEvent _evt = (PickUpPetEvent)evt;
        int value = _evt.petId;
        if (value < 0)
        {
            return;
        }// 表示use模式
        mUISkillManager.Reset(value);
    }

    /// <summary>
    /// Prop count changes refresh the prop badges. Once the offered pet is owned, its button is
    /// hidden and no further offers appear this run. Owning the offered rider hides the rider
    /// button in the same way.
    /// </summary>
    public void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent _evt = (ItemCountChangeEvent)evt;

        Item _item = ItemManager.instance.GetItem(_evt.itemId);

        if (_item.tag == "prop")
        {
            UpdatePropNum();
        }

        //飞行道具推送
        if (_item.itemId == cur_PushPetId && _item.Count >= 1)
        {
            m_PushPetBtn.SetActive(false);
            is_CanShowPushPet = false;
            is_ShowingPushPet = false;
        }
        if (_item.itemId == mUISkillManager.m_PushRiderId)
        {
            mUISkillManager.m_PushRiderBtn.SetActive(false);
            mUISkillManager.is_ShowingRiderPush = false;
        }
    }

    public void OnCoinCollectEvent(object sender, GameEvent evt)
    {
        RefreshCollectCoin();

    }

	void Awake()
	{
		DebugLog.SendPageLog(PageIDs.GAMERUNNING);
		instance = this;

		// Pushed-prop buttons exist only before the tutorial is finished. In Level mode, a level
		// above 0 offers Shield and Magnet, and otherwise FlyMagnet is offered. Other modes offer
		// Shield and DoubleCoin only above level 1.
		if(GameDataManager.getVali(G_DataType.TUTORIAL_FINISHED) != 1)
		{
			List<PropType> items = new List<PropType>();
			GameModel model = (GameModel)GameDataManager.getVali(G_DataType.GAME_MODEL);

			if (model == GameModel.Level)
			{
				int level =  GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT);
				if (level > 0)
				{
					items.Add(PropType.Shield);
					items.Add(PropType.Magnet);
				}else
				{
					items.Add(PropType.FlyMagnet);
				}
				
			}else
			{
				int level = GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT);
                if (level > 1)
				{
                    items.Add(PropType.Shield);
                    items.Add(PropType.DoubleCoin);
				}
			}

			foreach (PropType pushItem in items)
			{				
				GameObject _go	 = (GameObject)GameObject.Instantiate(pushPorpItemPrefab);
				UIPushPorpItem _bpi = _go.GetComponent<UIPushPorpItem>();
				
				// Centres the row using the child count before this button is parented. For
				// example, with two items, the first sits at -logoHeight and the second at
				// +logoHeight. This assumes the container starts empty.
				Vector3 pos = new Vector3(_bpi.logoHeight * 2 * (tranPushPropContainer.childCount - (items.Count - 1) / 2.0f), 0, 0);
				_go.transform.parent = tranPushPropContainer;
				_go.transform.localPosition = pos;
				_go.transform.localScale = Vector3.one;
				
				// The lambda captures a copy made in each iteration, so every callback acts on
				// its own prop on any compiler.
				PropType item = pushItem;
				_bpi.Bind((int)item, () => {
					string log = "推送" + ItemManager.instance.GetItem((int)item).name;
					AldeniaManager.instance.logSender.SendPageLog(false, "运行界面", log);

					// An owned prop is used at once, and the container is hidden by setting the
					// timer to -1. Otherwise the timeout is paused while the buy dialog is open
					// and resumes when it closes; on a successful buy the prop is used and the
					// container hides.
					if (ItemManager.instance.GetItem((int)item).Count >= 1)
					{
						PropManger.UseProp(item);
						timeToShowPushProp = -1;
					}else
					{
						isStopTimeTick = true;
						UIPropPayManager.StartBuy(item, PayPos.PAY_POS_FLY_RUN_SELF_PROP, result =>  {
                            isStopTimeTick = false;
							if (result)
							{
								PropManger.UseProp(item);
								timeToShowPushProp = -1;
							}
                        });
					}

               });

			}
		}
	
    }


	// Use this for initialization
	void Start () {
		// Each listener added here is removed in OnDestroy; adding a listener without its matching
		// removal would leave a handler on a destroyed HUD.
		GameEventDispatcher.addListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.addListener("PickUpPetEvent", OnPickUpPetEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);

		//continue状态时保持combo值
		if (GameDataManager.getVali( G_DataType.CONTINUE_PRAM) == 2)
		{
			isKeepStatus = true;
		}

		InitPropManager();				
	}

	void OnDestroy()
	{	
		// Stops the breathing cycle that RandomBreath keeps rescheduling.
		CancelInvoke("RandomBreath");
		CancelInvoke("HideBreath");
        GameEventDispatcher.removeListener("G_CollectionCoinEvent", OnCoinCollectEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        GameEventDispatcher.removeListener("PickUpPetEvent", OnPickUpPetEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);

	}
    void OnDisable()
    {
        // Hides the level-mode panel whenever this HUD is disabled.
        if (UI_ModelLevelGamePanel.instance != null)
        {
            UI_ModelLevelGamePanel.Hide(true, false);
        }
    }

	/// <summary>
	/// Order matters here. ltuiInterface and mUISkillManager must exist before Flush uses them. The
	/// skill manager is built only once and then reused on later enables. Cam is cached for
	/// ShowBrokenSmoke, and the push-pet check is delayed by 5 s.
	/// </summary>
	void OnEnable()
	{
		InitTrail();
		ltuiInterface = LTUIInterface.instance;
		// 初始化
		if (mUISkillManager == null)
		{
			mUISkillManager = new UISkillManager();
			mUISkillManager.Init(btnSkill, spSkillLogo, spCDLogo, spFinger, rlLock,
			     m_PushRiderBtn,m_PushRiderSp, m_PushRiderList, m_RiderWordsTip,m_RiderWordsLabel, m_PetWords);
			mUISkillManager.InitIsGuid();
			mUISkillManager.Reset();
			mUISkillManager.cdRemain = 0;
			mUISkillManager.isCDing = false;
		}
		InitHideObeject();
		Flush();
		btnSkill.gameObject.SetActive(false);
		targetEnemy.SetActive(false);
		
		PropManger.Reset();
		mGuidUI.InitShowCount();
		mGuidUI.InitHasGuid();
		mGuidUI.isTimeSlow = false;
		spFinger.gameObject.SetActive(false);

		Cam = Camera.main;
		HideDistancePanel();
		RefreshCollectCoin();

        canPlayCard = true;

		enenyDistance.gameObject.SetActive(false);
		// The default fly-out origin is centred horizontally, two fifths up the screen.
		playerPositionInScreen = new Vector3(Screen.width / 2.0f, Screen.height * 2.0f / 5.0f, 0);

		if (GameDataManager.getVali(G_DataType.GAME_MODEL) == (int)GameModel.Activity)
		{
			switch ((ActivityType)GameDataManager.getVali( G_DataType.CURRENT_ACTIVITY_ID))
			{
			case ActivityType.RedPaper:
				break;
			case ActivityType.TelCharge:
				break;
			}
			UIActivityGamePanel.Show();
		}

        CheckIsCompetition();
        Invoke("CheckShowPushPetBtn", 5);
	}

	/// <summary>
	/// Closing the HUD goes through the same pause flow as the pause button.
	/// </summary>
	void OnClose()
	{
		OnPause();
	}

	/// <summary>
	/// Turns off every prop's breathing animator and schedules the first RandomBreath 3 to 5 s
	/// later; the int range excludes 6. Any exception is swallowed.
	/// </summary>
	public void InitPropItemBreath()
	{
		
		try {
			if (gameObject == null)
			{
				return;
			}
			int length = PropManger.items.Count;
			PropItem item;
			Animator temAnim;

			for (int j = 0; j < length; j++)
			{
				int start = j;
				item = PropManger.items[start];
				temAnim = item.spLogo.transform.parent.gameObject.GetComponent<Animator>();
				if (temAnim != null)
				{
					temAnim.enabled = false;
				}
			}
			Invoke("RandomBreath", Random.Range(3, 6));
		} catch (System.Exception)
		{
		}
	}

	
	/// <summary>
	/// Enables the animator of one randomly chosen prop, disables the others, and schedules
	/// HideBreath 3 to 5 s later. With an empty list the loop does nothing.
	/// </summary>
	public void RandomBreath()
	{
		int id = Random.Range(0, PropManger.items.Count);
		int length = PropManger.items.Count;
		PropItem item;
		Animator temAnim;
		for (int j = 0; j < length; j++)
		{
			item = PropManger.items[j];
            temAnim = item.spLogo.transform.parent.gameObject.GetComponent<Animator>();
			if (temAnim != null)
			{
				if (j == id)
				{
					temAnim.enabled = true;
				}
				else
				{
					temAnim.enabled = false;
				}
			}
		}
		
		Invoke("HideBreath", Random.Range(3, 6));

	}
	
	#region Public Function
	//点击暂停按钮
	public void OnPause()
	{
		// Opens a panel only if PauseGame reports that the game actually paused. Boss activities
		// get their own pause panel; otherwise the general pause panel opens and any fly tutorial
		// page is hidden.
		if (this.ltuiInterface.PauseGame())
		{
			if (ActivityManager.Instance.IsBossActivity)
			{
				UIBossActivityPausePanel.Show();
			}else
			{
				UIManager.instance.ShowPanel("GamePausePanel");
				if(UIFlyTutorialPanel.instance != null)
				{
					UIFlyTutorialPanel.instance.HidePage();
				}
			}
		}
	}

    /// <summary>
    /// Seconds are not zero-padded. For example, 3600 shows as 60:0 and 125 as 2:5.
    /// </summary>
    void CheckIsCompetition()
    {
        if (GameDataManager.getVali(G_DataType.GAME_MODEL) == (int)GameModel.Competition)
        {
            int tempM = (int)i_CompeteTime / 60;
            int tempS = (int)i_CompeteTime % 60;
            int tempMs = tempS;
            m_CountDownLab.text = tempM + ":" + tempMs;
            m_CompeteCountDown.SetActive(true);
            is_Compete = true;
        }
        else
        {
            m_CompeteCountDown.SetActive(false);
        }
    }

    void UpdateCountDown()
    {
        // Once the time reaches zero, the label keeps its last value and is_TimeOver stops further
        // ticks.
        i_CompeteTime -= Time.deltaTime;
        if (i_CompeteTime <= 0)
        {
            is_TimeOver = true;
        }
        else
        {
            int tempM = (int)i_CompeteTime / 60;
            int tempS = (int)i_CompeteTime % 60;
            int tempMs = tempS;
            m_CountDownLab.text = tempM + ":" + tempMs;
        }
    }

    void CheckTalk()
    {
        int gameModel = GameDataManager.getVali(G_DataType.GAME_MODEL);
        // Because && binds tighter than ||, this reads as BoatRos mode, or Level mode with
        // KEY_MODEL_LEVEL_NEXT not equal to -1.
        if (gameModel == (int)GameModel.BoatRos || (gameModel == (int)GameModel.Level) && GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT) != -1)
        {
            if (TalkSystemManager.instance.CheckCurTalkShow((int)TalkType.Battle,GameDataManager.getVali(G_DataType.KEY_MODEL_LEVEL_NEXT)))
            {
                // Freezes the game and opens the next talk step, one past the current progress.
                Time.timeScale = 0;
                UITalkPanel.Show(TalkSystemManager.instance.cur_TalkProgress + 1);
            }
        }
    }

	#endregion
}
