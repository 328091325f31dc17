/*
 * Connects the menu and in-game UI to game data, items, payments and scene loading. Most
 * game-state calls are passed on to mInf, which Awake sets to a TestUIInterface. Currency and
 * score getters apply the bonus formulas from AdditionManager. Role calls turn small indices into
 * item ids at ItemID.Role1 or above. Scene changes run as coroutines that write loadScene and
 * async, and GetLevelLoadProgress reads both. Resurrection tries free, VIP, coupon and item
 * payment in that order, and falls back to a purchase whose callback calls it again. mPos, mForce
 * and vipResurrectCount carry state between those calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LTUIInterface : MonoBehaviour
{
	/// <summary>
	/// Assigned at the end of Awake. The static OnPayEvent reaches the component only through this
	/// field.
	/// </summary>
	public static LTUIInterface instance;
    /// <summary>
    /// Target of most pause, resume, load-progress and animation calls below. SetUIInterface can
    /// replace it at any time.
    /// </summary>
    public UIInterface mInf;
    public bool is_ShowSnowEffect = true;

    public Item acquriedToyCard;

	/// <summary>
	/// Index of the scene most recently requested. GetLevelLoadProgress reads async.progress only
	/// when this is 1, the scene LoadMenuScene loads, and reads mInf's asset percent for every
	/// other value.
	/// </summary>
	private int loadScene = 1;

	/// <summary>
	/// When true, ShowLoadingGameScene stops after its first load and does not chain
	/// LoadLevelModelScene.
	/// </summary>
	public bool test = false;

	public void SetUIInterface(UIInterface inf)
	{
		mInf = inf;
	}

	private void Awake()
	{
		// Game data is initialized before anything reads it. The static pay-event handler is added
		// here, and the instance handler waits until Start, which Unity runs only after every
		// Awake has finished.
		GameDataManager.Initialize();
		SetUIInterface(new TestUIInterface());


        PaymentManager.OnPayEvent += OnPayEvent;

        instance = this;
    }

	private void Start()
	{
        PaymentManager.instance.onPayResult += OnPayResult;
    }




    void OnDestroy()
    {
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

	/// <summary>
	/// The type argument does not change the result; the value always comes from the SingleCoin
	/// entry.
	/// </summary>
	public int GetPlayerSingleRoundCurrency(ItemID type = ItemID.Coin)
	{
		return GameDataManager.getVali (G_DataType.SingleCoin);

	}
	//获取存储的math的值
	public int GetPlayerSingleRoundCurrencyWithoutEncode(ItemID type = ItemID.Coin)
	{
		return mInf.getPlayerSingleRoundCurrencyWithoutEncode ();
	}

	/// <summary>
	/// Bonus part only, for example a base of 100 that CalcCoinResult turns into 150.7 floors to
	/// 150 and gives 50 here.
	/// </summary>
	public int GetPlayerSingleRoundCurrencyAdd(ItemID type = ItemID.Coin)
	{
		return GetPlayerSingleRoundCurrencyWithAdd () - GetPlayerSingleRoundCurrency ();
	}

	/// <summary>
	/// The bonus is applied to the float value and then floored, so fractions are dropped and never
	/// rounded up.
	/// </summary>
	public int GetPlayerSingleRoundCurrencyWithAdd(ItemID type = ItemID.Coin)
	{
		float value = GetPlayerSingleRoundCurrency ();//global
		value = AdditionManager.instance.CalcCoinResult (value);
		return Mathf.FloorToInt (value);
	}

	/// <summary>
	/// The amount doubles while mInf reports double coin, so num 3 adds 6. The type argument is
	/// ignored.
	/// </summary>
	public void AddPlayerSingleRoundCurrency(ItemID type = ItemID.Coin,int num = 1)
	{
        if (mInf.isDoubleCoin())
        {
           
            mInf.addCoin(2*num);
        }
        else
        {
            mInf.addCoin(num);
        }
    }

	/// <summary>
	/// The hurt sound plays even when no run UI exists to show the new health.
	/// </summary>
	public void OnPlayerHurt(int health)
	{
		MusicManager.instance.PlayHurt ();
		if(null != GameRunUI.instance)
		{
			GameRunUI.instance.OnPlayerHurt (health);
		}
	}

	/// <summary>
	/// Max health is the role level, which GetRoleLevel never reports below 1.
	/// </summary>
	public int GetPlayerMaxHealth(int roleId)
	{
        return GetRoleLevel(roleId);
	}

	public int GetPlayerDebris()
	{
		return GameDataManager.getVali (PickUpType.HuiShou);
	}

	/// <summary>
	/// Whole seconds split into hours, minutes and seconds with two digits each, for example 3725.9
	/// seconds floors to 3725 and prints 01:02:05.
	/// </summary>
	public string GetPlayerRunTime() {
		int time = Mathf.FloorToInt (DynamicData.RunTime);
		int hour = time / 3600;
		int minute = (time % 3600) / 60;
		int second = (time % 60);
		string formateString = string.Format("{0:d2}:{1:d2}:{2:d2}", hour,minute,second);
		return formateString;
	}

    public int GetPlayerRunScore() {
		return (int)DynamicData.RunScore;
	}

	public int GetPlayerRunScoreAdd()
	{
		return GetPlayerRunScoreWithAdd () - GetPlayerRunScore ();
	}

	/// <summary>
	/// Same flooring as the coin bonus, but through CalcScoreResult.
	/// </summary>
	public int GetPlayerRunScoreWithAdd() {
		float value = GetPlayerRunScore ();
		float valueAdd = AdditionManager.instance.CalcScoreResult (value);
		return Mathf.FloorToInt (valueAdd);
	}

	/// <summary>
	/// roleId may be an index counted from Role1 or a full item id; values below Role1 are offset
	/// so both forms reach the same item.
	/// </summary>
	public void UnlockRole(int roleId, bool sendLog = false)
	{
		if(roleId < (int)ItemID.Role1)
		{
            roleId += (int)ItemID.Role1;//=100
        }

		ItemManager.instance.AddItem (roleId, 1);
		// A newly added role with no level is raised to level 1, so GetRoleLevel and max health
		// start from 1.
		if(ItemManager.instance.GetItem(roleId).Level <= 0)
		{
			ItemManager.instance.UpgradeItemTo(roleId, 1);
		}

		// SendMessage with DontRequireReceiver lets the exchange panel refresh without an error
		// when nothing handles SetData.
		if (UIManager.instance.GetPanel ("ExchangePanel") != null) {
			UIManager.instance.GetPanel ("ExchangePanel").SendMessage ("SetData", SendMessageOptions.DontRequireReceiver);
		}
	}

	public bool IsRoleUnlock(int roleId)
	{
		if(roleId < (int)ItemID.Role1)
		{
			roleId += (int)ItemID.Role1;
		}
		// A role counts as unlocked once its item count is above zero, whatever its level.
		return ItemManager.instance.GetItem (roleId).Count > 0;
	}

	public int GetRoleMaxLevel()
	{
		return 5;
	}

    public int GetRoleLevel(int roleId)
	{
		if(roleId < (int)ItemID.Role1)
		{
			roleId += (int)ItemID.Role1;
		}
		// A level of zero or below is reported as 1, so a locked role still reads as level 1.
		int level = ItemManager.instance.GetItem (roleId).Level;
		if(level <=0)
		{
			level = 1;
		}
        return level;
	}

	public void UpgradeMax(int roleId)
	{
		if(roleId < (int)ItemID.Role1)
		{
			roleId += (int)ItemID.Role1;
		}
		// Sets the level straight to 5. Outside the Menu scene the road and role are rebuilt so
		// the change shows in the current run.
		ItemManager.instance.UpgradeItemTo (roleId, GetRoleMaxLevel ());
		if (IsRowing())
		{
			mInf.createRoadAndRole(true);
		}
    }

	public void UpgradeRole(int roleId)
	{
		if(roleId < (int)ItemID.Role1)
		{
			roleId += (int)ItemID.Role1;
		}
		// Raises the level by one. Only the rebuild below makes a running game pick up the new
		// level.
		ItemManager.instance.UpgradeItem (roleId, 1);
		if (IsRowing())
		{
			mInf.createRoadAndRole(true);
		}
	}

    public int GetRolesNum()
	{
		return 5;
	}

	public GameObject GetMaxRoleModel()
	{
		return LTUITest.instance.GetMaxRoleModel ();
	}

	public GameObject GetBoatModelByLevel(int level)
	{
		return LTUITest.instance.GetBoatModelByLevel (level);
	}

	/// <summary>
	/// Stored exactly as passed, without the Role1 offset the other role methods apply.
	/// </summary>
	private int SelectRoleId;
	public void SelectRole(int roleId)
	{
		SelectRoleId = roleId;
	}

	public int GetSelectedRoleId()
	{
		return SelectRoleId;
	}

	public bool PauseGame()
	{
		return mInf.PauseGame ();
	}

	public void ResumeGame()
	{
		mInf.ResumeGame ();
	}


    /// <summary>
    /// Hides whichever death panel the current mode showed, returns to the run panel, and only then
    /// asks mInf to revive the player.
    /// </summary>
    public void PlayerResurrection()
    {
        int gameModel = GameDataManager.getVali(G_DataType.GameModel);

        if (gameModel == (int)GameModel.Activity)
        {
            switch ((ActivityType)GameDataManager.getVali(G_DataType.ActivityType))
            {
                case ActivityType.TelCharge:

                    UITelChargeNewResurrectPanel.Hide();
                    // Each TelCharge revive uses up one of the remaining challenge times that
                    // OnLoadGameScene seeded.
                    ActivityManager.Instance.TelChargeChallengeRemainTimes -= 1;

                    break;
                case ActivityType.RedPaper:

                    if (ActivityManager.Instance.IsBossActivity)
                    {
                        UIRedPaperGameOverPanel.Hide();
                    }
                    else
                    {
                        UIRedPaperResurrectPanel.Hide();
                    }

                    break;
            }

            UIManager.instance.ShowPanel("BearGameRunPanel", 0);
        }
        else
        {

            UIManager.instance.HidePanel("ResurrectPanel", false);
            PushUI.Hide();
            UIManager.instance.HidePanel("GameOverPanel", false);
            UIManager.instance.ShowPanel("BearGameRunPanel", 0);
        }

        mInf.Resurrection();
    }

    public void GotoGameScene()
	{
		Debug.LogError("GotoGameScene");
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		SDKManager.instance.sdkInstance.ShowInterstitialAd(false);
		// Activity runs store -100 as the current level and all other modes store -1.
		// getResurrectCost checks the -1 value for its free-distance rule.
		GameModel model = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
		if (model == GameModel.Activity) {
			// 限时活动
			GameDataManager.setVal (G_DataType.CurLevelId, -100);
		} else {
			GameDataManager.setVal (G_DataType.CurLevelId, -1);
		}

		// OnLoadGameScene runs before the load starts, so activity counters are ready before the
		// new scene uses them.
		OnLoadGameScene();
		StartCoroutine(LoadGameScene());
	}
	
	/// <summary>
	/// Loads scene 4 first and then scene 5 for Fly mode or scene 2 otherwise. loadScene is not 1
	/// during the load, so progress comes from mInf.
	/// </summary>
	IEnumerator LoadGameScene()
	{
		loadScene = 2;
		UIManager.instance.ShowPanel("LoadGameScenePanel", 0);
		async = Application.LoadLevelAsync (4);
		yield return async;
		GameModel model = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
		loadScene = model==GameModel.Fly?5:2;
		async = Application.LoadLevelAsync (loadScene);
		yield return async;
	}
	

	public void GoToLevelModelScene()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		SDKManager.instance.sdkInstance.ShowInterstitialAd(false);
		OnLoadGameScene();
		StartCoroutine(ShowLoadingGameScene());
	}
	
	/// <summary>
	/// Loads scene 4 and, unless test is set, starts a second coroutine that loads the level scene.
	/// </summary>
	private IEnumerator ShowLoadingGameScene()
	{
		loadScene = 4;
		UIManager.instance.ShowPanel("LoadGameScenePanel", 0);
		async = Application.LoadLevelAsync (loadScene);
		yield return async;
		//增加新的选关场景逻辑
		if (!test) {
			StartCoroutine (LoadLevelModelScene ());
		}

	}

	/// <summary>
	/// Loads scene 3, or scene 5 for Fly mode. Activity level ids are stored negative, so Abs turns
	/// -100 into 100 before it is handed to ModelLevelManager.
	/// </summary>
	IEnumerator LoadLevelModelScene()
	{
		loadScene = 3;
		UIManager.instance.ShowPanel("LoadGameScenePanel", 0);
		GameModel model = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
		int levelID = GameDataManager.getVali(G_DataType.CurLevelId);
		if (model == GameModel.Activity) {
			levelID = Mathf.Abs(levelID);
        }
        else if (model == GameModel.Fly)
        {
            loadScene = 5;
        }
        ModelLevelManager.instance.CurLevelID = levelID;
        // The level id and UsePhysical are applied before the load starts, not after the new scene
        // is up.
        ModelLevelManager.instance.UsePhysical();
		async = Application.LoadLevelAsync(loadScene);
		yield return async;

		//延时一秒进入游戏 看下资源是否是一次性加载进来
		yield return new WaitForSeconds (1);
	}

    public bool isGotoMenuScene = false;
	/// <summary>
	/// Marks every menu screen as returning from a game. The first panel that exists, checked in
	/// the order choose panel, MainUI, UIMainPanel, picks a random role.
	/// </summary>
	public void GotoMenuScene(bool isWin)
	{
        isGotoMenuScene = true;

        UIManager.instance.HidePanel("BearGameRunPanel", true);
        // Restores normal time in case the run was left paused or slowed.
        Time.timeScale = 1f;
        MainUI.isBackFromGame = true;
        UIMainPanel.isBackFromGame = true;

		if (null != UIChoosePanel.instance) {
			UIChoosePanel.isBackFromGame = true;
			UIChoosePanel.instance.RandomRole();
		}
		else if (null != MainUI.instance)
		{
			MainUI.instance.RandomRole();
		}
        else if (null != UIMainPanel.instance)
        {
            UIMainPanel.instance.RandomRole();

        }

		// Counts one finished game per return to the menu.
		DataController.instance.GameTimes += 1;

		StartCoroutine(LoadMenuScene(isWin));
		
	}

	/// <summary>
	/// OnLoadMenuScene runs before loading scene 1 and OnMenuSceneLoadFinish after it, so activity
	/// state is cleared before the menu appears.
	/// </summary>
	IEnumerator LoadMenuScene(bool isWin)
	{
		OnLoadMenuScene();
		loadScene = 1;
		Time.timeScale = 1f;


        UIManager.instance.ShowPanel("LoadGameScenePanel", 0);
		async = Application.LoadLevelAsync (loadScene);
		yield return async;
		
		OnMenuSceneLoadFinish();

	}


    /// <summary>
    /// Counts revives that cost no item, meaning free, VIP and coupon revives. getResurrectCount
    /// subtracts it, and OnMenuSceneLoadFinish sets it back to 0.
    /// </summary>
    public int vipResurrectCount = 0;
    /// <summary>
    /// 游戏场景进入处调用
    /// </summary>
	void OnLoadGameScene()
	{

		GameModel model = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
		// Only TelCharge activity runs do setup here. They read the remaining times and the max
		// target from server parameters, with defaults of 6 and 100.
		switch (model) {
		case GameModel.Normal:
			break;
		case GameModel.Timing:
			//计时模式
			break;
        case GameModel.Activity:

			switch ((ActivityType)GameDataManager.getVali(G_DataType.ActivityType)) 
			{
				case ActivityType.TelCharge:
					ActivityManager.Instance.TelChargeChallengeRemainTimes = ServerData.GetIntParam("telChargeGameTimes", 6);
					ActivityManager.Instance.TelChargeMaxTarget = ServerData.GetIntParam("telChargeMaxTarget", 100);
					break;
				case ActivityType.RedPaper:
					break;
			}

			break;
		case GameModel.KingArena:
            break;
		}
	}

	/// <summary>
	/// 游戏场景回到游戏主界面处调用
	/// </summary>
	void OnLoadMenuScene()
	{
		GameModel model = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
		if (model == GameModel.Activity)
		{
			// Records whether the menu is being reached from an activity run, before the activity
			// type is reset to -1 and the cache is cleared.
			ActivityManager.Instance.IsPreActivityMode = true;
		}
		else
		{
			ActivityManager.Instance.IsPreActivityMode = false;
		}

		GameDataManager.setVal(G_DataType.ActivityType, -1);
		ActivityManager.Instance.ClearCache();
	}

	void OnMenuSceneLoadFinish()
	{
		//清除游戏运行状态
		GameDataManager.CurrentGaming = false;
		//隐藏读取界面
		UIManager.instance.HidePanel("LoadGameScenePanel", false);
		UI_ModelLevelGamePanel.Hide(true, true);
        UIManager.instance.HidePanel("BearGameRunPanel", true);
        UIManager.instance.HidePanel("GameOverPanel", false);
        UIManager.instance.HidePanel("TutorialPanel", true);
        UIActivityGamePanel.Hide();

        vipResurrectCount = 0;
		//是否返回出的专项赛
		if (SelectModelUI.isSpecialLevel) {
			// The screen shown depends on the special-level flag first, then the competition flag,
			// and MainUI is the fallback.
			SelectModelUI.Show();
		}
		else if (CompetitionUI.Is_Competiton)
		{
 			SelectModelUI.Show();
			SelectModelUI.instance.OnCompetition();
		}
		else
		{
			MainUI.Show();
		}

        // The mode goes back to Normal only after the return screen is chosen, because the checks
        // above may depend on the mode.
        GameDataManager.setVal(G_DataType.GameModel, (int)GameModel.Normal);

    }

	private AsyncOperation async;
	/// <summary>
	/// Gives the menu load's own progress while loadScene is 1. Game scenes report mInf's asset
	/// percent, because their load continues after the scene operation completes.
	/// </summary>
	public float GetLevelLoadProgress()
	{
		if (loadScene == 1) {
			//菜单界面当前加载进度
			return async.progress;
		} else {
			//游戏界面当前加载进度
			return instance.mInf.getLoadAssetPercent();
		}
	}

	public int GetItemTotalCount()
	{
		// Adds up counts across every item tagged card, for example counts 2, 0 and 3 give 5.
		List<Item> cardItems = ItemManager.instance.getItemsByTag ("card");
		int cardCount = cardItems.Count;//卡片个数
		int count = 0;
		for (int i = 0; i < cardCount; ++i)
		{
			count += cardItems[i].Count;//总的卡片数目
		}
		return count;
	}

	public bool IsMute
	{
		get {
			// Stored as 1 for muted and 0 otherwise. A missing key reads as not muted.
			return PlayerUtils.GetInt ("IsMute", 0) == 1;
        }
		set {
			PlayerUtils.Save ("IsMute", value ? 1 : 0);
		}
	}

	public void PayUnlockRole(int roleId, bool force = false)
	{
		
	}

	/// <summary>
	/// 是否能免费复活
	/// </summary>
	/// <returns><c>true</c>, if free resurrect was caned, <c>false</c> otherwise.</returns>
	public bool CanFreeResurrect()
	{
		// Each mode has its own stored counter, and activity counters are kept per activity type.
		// A revive is free while the counter is below 1, which for an int is the same as the
		// activity's <= 0 test.
		GameModel gameModel = (GameModel)GameDataManager.getVali (G_DataType.GameModel);
        if (gameModel == GameModel.Activity)
        {
            int index = GameDataManager.getVali(G_DataType.ActivityType);
            int count = PlayerUtils.GetInt("free_resurrect_count__activity_" + index, 0);
            if (count <= 0)
            {
                return true;
            }
        }
        else if (gameModel == GameModel.KingArena)
        {
            int count = PlayerUtils.GetInt("free_resurrect_count__competition_", 0);
            if (count < 1)
            {
                return true;
            }
        }
        else
        {
            int count = PlayerUtils.GetInt("free_resurrect_count", 0);
            if (count < 1)
            {
                return true;
            }
        }
		return false;
	}

	public void OnPlayerDie()
	{
        DateTime now = DateTime.Now;
        // Keys are built from the unpadded local year, month and day, so the new-gift offer comes
        // back each calendar day.
        var todayStr = now.Year + "_" + now.Month + "_" + now.Day;
        var tmpKey = "newgiftforresurrect_result_" + todayStr;
        // The offer shows only outside the adult channel, when the SDK's IsCU check is false and
        // the gift has not been bought.
        if (GameDataManager.getCurrentChannel() != GameChannel.GAME_CHANNEL_ADULT && !AldeniaManager.instance.aldeniaSDK.IsCU() && !UINewGiftPanel.HasBuy)
        {
            var key = "newgiftforresurrect_" + todayStr;
            if (PlayerUtils.GetInt(key, 0) == 0)
            {
                // Whatever the result, both daily keys are saved as soon as the panel calls back.
                // The player is revived only when the result is true.
                UINewGiftPanel.Show(PayPos.NewGiftForResurrect, (result) =>
                {
                    PlayerUtils.Save(key, 1);
                    PlayerUtils.Save(tmpKey, 1);

                    if (result)
                    {
                        PlayerResurrection();
                    }
                });
                return;
            }
        }
	}

    PayPos mPos;
    bool mForce;
	/// <summary>
	/// Tries ways to revive in order: free, VIP, a zero price or a revive coupon, paying the priced
	/// item, and finally a purchase. pos and force are stored so OnPayResult can repeat the call
	/// after a purchase.
	/// </summary>
	public void PayPlayerResurrection(PayPos pos, bool force = false)
	{
        mPos = pos;
        mForce = force;

        LogSender.SaveIntentPayInfo(PayReason.GameRun, 800, 1, -1, pos, "");
  
		BuyDiamondUI.Hide();
		// A free revive records itself in the counter of its mode. The activity branch stores 1
		// instead of incrementing, which is enough for CanFreeResurrect's <= 0 test.
		if(CanFreeResurrect())
		{
			vipResurrectCount++;
			PlayerResurrection();

            //自已计数复活次数
            GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.GameModel);
            if (gameModel == GameModel.Activity)
            {
                int index = GameDataManager.getVali(G_DataType.ActivityType);
                int count = PlayerUtils.GetInt("free_resurrect_count__activity_" + index, 0);
                PlayerUtils.Save("free_resurrect_count__activity_" + index, 1);
            }
            else if (gameModel == GameModel.KingArena)
            {
                int count = PlayerUtils.GetInt("free_resurrect_count__competition_", 0);
                PlayerUtils.Save("free_resurrect_count__competition_", count + 1);
            }
            else
            {
                int count = PlayerUtils.GetInt("free_resurrect_count", 0);
                PlayerUtils.Save("free_resurrect_count", count + 1);
            }

        }
		else if(VIPManager.canResurrect())
		{
			vipResurrectCount++;
			PlayerResurrection();
			VIPManager.AddResurrectd();
		}
        else
        {

            ItemID type;
            int price = getResurrectCost(out type);
            // The || stops early, so no coupon is used when the price is already zero or below.
            if (price <= 0 || ItemManager.instance.UseItem(ItemID.ResurrectCouponID, 1))
            {
                vipResurrectCount++;
                PlayerResurrection();
            }
            else
            {


                // A paid revive does not raise vipResurrectCount, so it pushes the next price tier
                // up.
                if (ItemManager.instance.UseItem(type, price))
                {
                    PlayerResurrection();

                }
                else
                {
                    int diamondNum = 0;
                    // Diamond shortfalls buy a pack of 140 when the price is above 70 and 70
                    // otherwise. Coin shortfalls buy 10000.
                    if (type == ItemID.Diamond)
                    {
                        if (price > 70)
                        {
                            diamondNum = 140;
                        }
                        else
                        {
                            diamondNum = 70;
                        }

                    }
                    else
                    {
                        diamondNum = 10000;
                    }
                    if (DataController.instance.IsUseNewUISystem())
                    {
                        NewPaySystemUI.Show(type, diamondNum, OnPayResult);
                        return;
                    }

                    // Request code 500 is one that OnPayResult(int, int, int, bool) returns from
                    // early, so this purchase is followed up only by the callback passed here.
                    PaymentManager.instance.StartBuyItem(500, (int)type, diamondNum, OnPayResult);
                }
            }
        }

    }

    /// <summary>
    /// On success, runs the whole revive cascade again with the stored position and force flag,
    /// including the free and VIP checks.
    /// </summary>
    void OnPayResult(bool result, int param1,int param2)
    {
            
        if (result)
        {
            PayPlayerResurrection(mPos, mForce);
        }
    }

    int getResurrectCount()
    {
        int curRoleId = GameDataManager.getCurrentRoleId();

        // The stored revive count plus one, minus the revives that cost no item. For example 2
        // stored and 1 free gives 2.
        int resurrectCnt = GameDataManager.getVali(G_DataType.RoleResurrectCount)+1-vipResurrectCount;
        //处理角色皮肤复活奖励
        if (curRoleId == 102)
        {
            var attr = RoleManager.instance.getRoleAttr(curRoleId);
            if (attr.SelectedSkin == 1)
            {
                resurrectCnt--;
            }
        }

        return resurrectCnt;
    }

    public  int getResurrectCost(out ItemID itemId)
    {
        GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.GameModel);
        // KingArena tiers: at or below 1 it costs 2000 coins, then 10, 20 and 30 diamonds for
        // counts 2, 3 and above.
        if (gameModel == GameModel.KingArena)
        {
            int resurrectCnt = getResurrectCount();
            if (resurrectCnt <= 1)
            {
                itemId = ItemID.Coin;
                return 2000;
            }
            else if (resurrectCnt == 2)
            {
                itemId =ItemID.Diamond;
                return 10;
            }
            else if (resurrectCnt == 3)
            {
                itemId = ItemID.Diamond;
                return 20;
            }
            else
            {
                itemId = ItemID.Diamond;
                return 30;
            }
        }
        else
        {
            if (gameModel != GameModel.Activity)
            {

                var model = GameDataManager.getVali(G_DataType.CurLevelId);
                // Outside activity and arena runs, the revive is free on level 1 unless the free
                // level 1 is closed. It is also free on level -1 while the run distance is below
                // the configured free distance. A price of 0 comes with the default item id.
                if ((model == 1 && !DataController.instance.isCloseFreeLevel1()) || (model == -1 && DynamicData.RunDistance < DataController.instance.GetFreeResurrectDistance()))
                {
                    itemId = default(ItemID);
                    return 0;
                }
            }

            int resurrectCnt = getResurrectCount();

            // Otherwise the first paid tier costs 2000 coins and every later one costs 10
            // diamonds.
            if (resurrectCnt <= 1)
            {
                itemId = ItemID.Coin;
                return 2000;
            }
            else
            {
                itemId = ItemID.Diamond;
                return 10;
            }
        }
    }

	public void PayBuyProp(PropType type)
	{
		Item item = ItemManager.instance.GetItem ((ItemID)type);
		PayConfigItem itemInfo = PayConfigManager.getPayConfig (item.price);
		int priceInOne = 0;
		// The unit price is the coin price when it is positive and the diamond price otherwise. It
		// stays 0 when neither is set.
		if (itemInfo.priceInCoin > 0) {
			priceInOne = itemInfo.priceInCoin;
		} else if (itemInfo.priceInDiamond > 0) {
			priceInOne = itemInfo.priceInDiamond;
		}

		int number = 0;
		if (type == PropType.Shield) {
			number = 10;
		} else if (type == PropType.Magnet) {
			number = 10;
		} else if (type == PropType.FlyMagnet)
        {
			number = 10;
		} else {
			number = 10;
		}
        

		// Every branch above sets 10, so the total is ten units, for example a unit price of 5
		// makes 50.
		int priceTotal = priceInOne * number;
		if (ItemManager.instance.UseItem (ItemID.Diamond, priceTotal))
		{
            ItemManager.instance.AddItem ((int)type, number);
        

            GameObject gamePanel = UIManager.instance.GetPanel ("BearGameRunPanel");
			if (gamePanel != null && gamePanel.activeSelf)
			{
                // The bought props go to the inventory first. The run panel is then told to use
                // one, but only while it is active.
                gamePanel.SendMessage ("UseProp", type);
            }
        }
		else
        {

            // Props with no own pack, outside the four named types, keep the magnet pack type.
            BuyDiamondType typeDiamond = BuyDiamondType.Type_d20_magnet4;
            if (type == PropType.Magnet) {
                typeDiamond = BuyDiamondType.Type_d20_magnet4;
            }
            else if (type == PropType.Shield)
            {
                typeDiamond = BuyDiamondType.Type_d20_shield4;
            }
            else if (type == PropType.DoubleCoin)
            {
                typeDiamond = BuyDiamondType.Type_DoubleCoin;
            }
            else if (type == PropType.FlyMagnet)
            {
                typeDiamond = BuyDiamondType.Type_Fly_magnet;
            }
            else
            {

            }

            BuyDiamondUI.Show (-1, typeDiamond);
		}

	}

	public void OnPayResult (int requestCode, int resultCode, int chargeId,bool alreadyAddToUserData)
	{
		// resultCode 1 is success. Both buy screens are closed before the request code is checked.
		if (resultCode == 1) {

            BuyCoinUI.Hide();
            BuyDiamondUI.Hide();

            ChargeItem chargeItem = PaymentManager.instance.getNearChargeItem();
            ChargeItemContent content = PaymentManager.instance.getNearChargeItemContent();
            // A completed charge whose content holds 60 and whose charge item id is 1 also grants
            // 6000 coins.
            if (content != null &&content.nums == 60 && chargeItem != null && chargeItem.itemId ==1  ) {
				ItemManager.instance.AddItem (ItemID.Coin, 6000);
			}

			// Request 500 returns at once on success and on failure, so the purchase callback
			// handles it and game state is not restored here.
			if (requestCode == 500)
			{
                return;
            }
			else
            {
				switch (requestCode) {
				case 34:
					// Request 34 goes straight into the revive flow and does not restore the game
					// state.
					PayPlayerResurrection(PayPos.NewGiftForResurrect);
					return;
				case 130:
                    if (LotteryUI.instance != null && LotteryUI.instance.gameObject.activeSelf)
					{
						LotteryUI.instance.OnStart ();
					}

					break;
				}
			}

		} else {
			if (requestCode == 500)
			{
                return;
            }
			else
            {
                BuyCoinUI.Hide();
                BuyDiamondUI.Hide();

                // Failed requests 34, 130 and 251 return before the game state is restored.
                switch (requestCode) {
				case 34:
				case 130:
				case 251:
				    return;
				}
			}
		}
            // Any other result except request -1 restores the state that OnPayEvent saved when the
            // payment started.
            if (requestCode == -1)
            {

            }
            else
                ReverseGameState();
	}
	
	public void ReverseGameState()
	{
		//航程 自动恢复
		mInf.ReverseGameState ();
	}

	public void SaveGameStateAndPause()
	{
		mInf.SaveGameStateAndPause ();
	}

	public bool IsGameRunState()
	{
		return mInf.IsGameRunState ();
	}

	public int GetNextCardDistance()
	{
		// Draws a new distance each call, including the minimum and excluding the maximum, as
		// Unity's int Random.Range does.
		return UnityEngine.Random.Range(ItemDropMgr.instance.CardMinDistance, ItemDropMgr.instance.CardMaxDistance);
	}


	/// <summary>
	/// Starts at -1 and is only read or written through the property.
	/// </summary>
	private int acquiredToyCardDistance = -1;
    public int AcquriedToyCardDistance
	{
		get {return acquiredToyCardDistance;}
		set {acquiredToyCardDistance = value;}
	}

	private int disCheck = 1;
	public int DisCheck
	{
		get { return disCheck; }
		set { disCheck = value; }
	}

	private bool isPre1000 = true;
	public bool IsPre1000
	{
		get { return isPre1000; }
		set { isPre1000 = value; }
	}

	public bool IsRowing()
	{
		// Any scene not named Menu counts as a run, including the loading scenes.
		if (Application.loadedLevelName!="Menu")
		{
			return true;
		}
		else
		{
			return false;
		}
	}


	public Vector3 GetEnemyPosition()
	{
		// Always the origin, whatever the enemy's position.
		return new Vector3 (0, 0, 0);
	}

	public void SetEnemyPosition(Vector3 enemyPosition, int distance)
	{
        // The level panel gets the distance even when the run UI is missing.
        if (UI_ModelLevelGamePanel.instance != null)
        {
            UI_ModelLevelGamePanel.instance.RefreshLeftAsNPCDistance(distance);
        }
		if (GameRunUI.instance != null) {
			GameRunUI.instance.ShowTargetEnemy (enemyPosition, distance);
		} else {
        }
	}
	public void SetEnemyPosition( int distance)
	{
		if (GameRunUI.instance != null) {
			GameRunUI.instance.ShowTargetEnemy ( distance);
		} else {
			Debug.Log ("GameRunUI.instance == null");
		}
	}
	public void SetIsShowEnemy(bool isShow)
	{
		// Checks whether the run panel is active and then calls GameRunUI.instance, so both must
		// exist together.
		if (UIManager.instance.GetPanel ("BearGameRunPanel").activeSelf) {
			GameRunUI.instance.SetEnemyShow (isShow);
		} else {
			Debug.Log ("GameRunUI.instance == null");
		}
	}
	
	public void CreateClickItem(Vector3 createPosition,int id,float lifeTime)
	{
		if (UIManager.instance.GetPanel ("BearGameRunPanel").activeSelf) {
			Vector3 pos = Camera.main.WorldToScreenPoint(createPosition);
			// Maps screen pixels onto a centred 720 by 1280 layout. On a 1080 by 1920 screen,
			// (540, 960) becomes (0, 0) and (1080, 1920) becomes (360, 640).
			Vector3 dis=new Vector3(pos.x/Screen.width* 720 - 360,pos.y/Screen.height* 1280 - 640,0);
			GameRunUI.instance.CreateClick (dis,id,lifeTime);	
		} else {
			Debug.Log ("GameRunUI.instance == null");
		}
	}
	/// <summary>
	/// 点击时间
	/// </summary>
	/// <param name="id">使用道具 或者 普通点击  =0普通点击，</param>
	public void TapClickItem(int id = 0)
	{
		if (UIManager.instance.GetPanel ("BearGameRunPanel").activeSelf) {
			GameRunUI.instance.ClickTheItem(id);
		} else {
			Debug.Log ("GameRunUI.instance == null");
		}
	}

	public void ShowBlankView(float time = 1f)
	{
		if (null != GameRunUI.instance) {
			GameRunUI.instance.ShowBlankView (time);
		}
	}

    public void ShowBlackView(float time)
    {
        if (null != GameRunUI.instance)
        {
            GameRunUI.instance.ShowBlackView(time);
        }
    }

    public void ShowWaterView(float time = 0.5f)
    {
        if (null != GameRunUI.instance)
        {
            GameRunUI.instance.ShowWaterAnima(time);
        }
    }

    public bool IsAllRoleUnlock()
    {
        // Checks indices 0 to 4, matching GetRolesNum. IsRoleUnlock adds the Role1 offset to each.
        for (int i = 0; i < 5; i++)
        {
            if (!IsRoleUnlock(i))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsAllRoleUpgradeToMax()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each role must reach level 5, the value GetRoleMaxLevel returns.
            if (GetRoleLevel(i) < 5)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 播放龙舟智能idle
    /// </summary>
    public void PlayPlayerAni()
    {
        // The string form of StopCoroutine and StartCoroutine lets repeated calls cancel the
        // pending animation and restart it.
        StopCoroutine("PlayPlayerAnim");
        StartCoroutine("PlayPlayerAnim");
    }

    IEnumerator PlayPlayerAnim()
    {
        yield return new WaitForSeconds(0.01f);
        // The int overload of Random.Range excludes its upper bound, so the animation id is 1 or
        // 2.
        mInf.PlayRoleChoiceAnima(UnityEngine.Random.Range(1,3));
    }

    //在介绍界面选中具体坐骑的动作 id宠物id
    public void PlayPetAnim(int petId)
    {
        StopCoroutine("doPlayIdleAni");
        // Passes petId through the string overload, which accepts one argument.
        StartCoroutine("doPlayIdleAni",petId);
    }

    IEnumerator doPlayIdleAni(int id)
    {
        yield return new WaitForSeconds(0.01f);

        //宠物引导 播放入场动画
        LTUIInterface.instance.mInf.PlayChoiceAnima(id);
    }

    //进入坐骑界面播放动作
    IEnumerator PlayNeedPetAnim()
    {
        // Waits 0.1 seconds before asking mInf to play the need-pet animation.
        yield return new WaitForSeconds(0.1f);
        //需要坐骑 引导=>坐骑入场动画播放或走路动画
        LTUIInterface.instance.mInf.PlayNeedPetAni();
    }

    bool isTestPet = false;
    /// <summary>
    /// Shows up in the Inspector's context menu. It sets the test flag before showing the guide UI.
    /// </summary>
    [ContextMenu("坐骑引导")]
    public void ShowTestPetPanl()
    {
        Debug.Log("showTestPet");
        IsTestPet = true;
        GameRunUI.instance.mGuidUI.Show();
    }

    //游戏中暂停的接口
    public void HidePropInGameRun()
    {
        if (null != GameRunUI.instance)
        {
            GameRunUI.instance.HideProp();
        }
    }

    public bool IsTestPet
    {
        get { return isTestPet; }
        set { isTestPet = value; }
    }

    public bool ShowTipUI(bool IsWin)
    {
        // Ends the level with -1 and true, hides the level panel and shows the result. It returns
        // true no matter what IsWin is.
        GameOverMessage msg = ModelLevelManager.instance.gameOverAndGetReward(-1, true);
        UI_ModelLevelGamePanel.Hide(true, false);
        ModelLevelManager.instance.TryShowResult(msg,false);
        return true;
    }

	/// <summary>
	/// 获取界面的遮挡层级
	/// </summary>
	/// <returns>The top depth.</returns>
	public int GetTopDepth()
	{
		// Depth is the absolute local z of the top panel, so a z of -300 gives 300.
		return (int)Mathf.Abs (UIManager.instance.GetTopPanel ().transform.localPosition.z);
	}

	public static void OnPayEvent(bool isReq)
	{
		// Only payment requests act, and they save and pause a running game. OnPayResult later
		// calls ReverseGameState to restore it.
		if (isReq)
		{
			if (instance.IsGameRunState ())
			{
				instance.SaveGameStateAndPause();
			}
		}
        
    }

	public void ShowTrail(Vector3 position,int trailId = 0)
	{
		
		// Unlike the guarded helpers above, this one calls GameRunUI.instance without a null
		// check.
		GameRunUI.instance.SetTrail(position, trailId);
		
	}
    public void SetPropInfo(string spriteName)
    {
        if (null != GameRunUI.instance)
        {
            GameRunUI.instance.SetPropInfo(spriteName);
        }
    }
	public void FlyModelChangePet(int petId)
	{
		mInf.FlyModelChangePet (petId);
	}

	public void ChangeRiderInGame()
	{
        mInf.ChangeRiderInGame ();
    }

    public bool DeviceIsLow()
    {
        return mInf.DeviceIsLow();
    }

    public void FlyTutorialOver()
    {
        mInf.FlyTutorialOver();
    }

}
