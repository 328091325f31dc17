/*
 * Drives the game-over screen. Enabling the panel resets the reward slots, makes one of the two
 * upgrade buttons pulse, and shows the next-card hint. It then asks ItemDropMgr to open a treasure
 * box with this object as the IOpenTresureBox receiver. GetItems fills the slots, grants the
 * items, spawns a chest model and runs playAnim, which uses that chest. Coin and score bonuses
 * count up in coroutines, and scoring-mode runs submit bonus fractions to CompetitionManager.
 * Closing grants coins and experience, then hides the panel. Between Awake and OnDestroy the panel
 * listens for ItemUpgradeEvent so it can refresh the upgrade buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverUI : MonoBehaviour, IOpenTresureBox
{
    public UILabel finalCoin = null;
    public UILabel finalDebris = null;

    public UILabel finaltTimes = null;

    public UILabel finalScore = null;

    public UILabel continueLabel = null;
    public UILabel continueLabel2 = null;
    public GameObject continueSprite = null;
    public GameObject rlUpgradeButtons = null;
    public GameObject baoxiangObject;
    public GameObject mask;

    public UILabel labCoin = null;
    public UILabel labCoinAdd = null;

    public UILabel labScore = null;
    public UILabel labScoreAdd = null;

    public UIButton btnUpgrade = null;
    public UIButton btnQuickUpgrade = null;
    public UILabel labQuickUpgradeBtn = null;
    public GameObject rlFinger1 = null;
    public GameObject rlFinger2 = null;

    public Transform[] awardTargetPos;
    public List<UISprite> spLogos;
    public GameObject[] allAwards;
    public UILabel labPayAnnotate = null;

    /// <summary>
    /// Item ids shown in the three reward slots, indexed like spLogos. OnItemClick reads them.
    /// </summary>
    int[] ItemIDS = new int[3];

    public int boxNum = 1;

	private GameObject bx = null;

	public UILabel[] itemNumLabel;
    public UILabel[] itemNameLable;

    public UISprite    additionCoinSprite;
    public UILabel     additionCoinLabel;

    public UISprite    additionScoreSprite;
    public UILabel     additionScoreLabel;

    private int randomCardNum = 0;
    private int coinColection = 0;
    private int score = 0;

    public AnimationClip anim = null;

    /// <summary>
    /// Lookup table from picture index to item id. GetAwardPicId returns the index of a match.
    /// </summary>
    private ItemID[] allAwardItemID=new ItemID[]
{
    ItemID.ITEM_ID_GOLD         , //0
    ItemID.ITEM_ID_COIN              , //1
    ItemID.ITEM_ID_GEM                 , //2
         
    ItemID.ITEM_ID_COMMON_DEBRIS       , //3
    ItemID.ITEM_ID_GREAT_DEBRIS , //4
    ItemID.ITEM_ID_PERFECT_DEBRIS , //5
    ItemID.ITEM_ID_SKIN_DEBRIS       , //6

    ItemID.ITEM_ID_PET_DEBRIS         , //7
    ItemID.ITEM_ID_RIDER_DEBRIS            , //8             

    ItemID.ITEM_ID_ATTRIBUTE_DEBRIS     , //9
    ItemID.ITEM_ID_MATERIAL_DEBRIS           , //10             

    ItemID.ITEM_ID_JADE_DEBRIS            , //11
    ItemID.ITEM_ID_BIRD_DEBRIS          , //12     
     
    ItemID.ITEM_ID_TOY_CARD              , //13           
    ItemID.ITEM_ID_BOMB              , //14 
    ItemID.ITEM_ID_SHIELD           , //15          
             
};

    void Awake()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    /// <summary>
    /// Both hints are switched off first, then one button is picked with 50/50 odds: Range(0, 100)
    /// yields 0–99, and 50 and above picks the normal upgrade. A finger hint is shown on the chosen
    /// button only when DataController allows it.
    /// </summary>
    void CheckBreath()
    {
        rlFinger1.SetActive(false);
        rlFinger2.SetActive(false);

        Animator anim1 = btnUpgrade.GetComponent<Animator>();
        Animator anim2 = btnQuickUpgrade.GetComponent<Animator>();
        if (anim1 != null)
        {
            anim1.enabled = false;
        }
        if (anim2 != null)
        {
            anim2.enabled = false;
        }

        int rand = UnityEngine.Random.Range(0, 100);
        if (rand >= 50)
        {
            if (anim1 != null)
            {
                rlFinger1.SetActive(DataController.instance.GetShowFingerInButton());
                anim1.enabled = true;
            }
        }
        else
        {
            if (anim2 != null)
            {
                rlFinger2.SetActive(DataController.instance.GetShowFingerInButton());
                anim2.enabled = true;
            }
        }
    }

	void OnEnable () 
	{
        CheckBreath();

        RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        for (int i = 0; i < itemNumLabel.Length; i++)
        {
            itemNumLabel[i].gameObject.SetActive(false);
        }

        // Slot 2 starts as a zero-count toy card placeholder.
        Item item = ItemManager.instance.GetItem(ItemID.ITEM_ID_TOY_CARD); 
        itemNumLabel[2].gameObject.SetActive(true);
        itemNumLabel[2].text = "玩具卡片x0";
        // Slots must be cleared before OpenTresureBox, because GetItems writes into them.
        RestRewardPic();
        CheckUpgradeButtonVisiable();
        UpdateContinueText();
        ItemDropMgr.instance.OpenTresureBox(this);
        MusicManager.instance.PlayGameOver();

        RefreshCoin();
        RefreshScore();
        // The run score with bonus is stored under DISTANCE_HISTORICAL, and OnClose reads it back
        // to size the experience reward.
        GameDataManager.setVal(G_DataType.DISTANCE_HISTORICAL, LTUIInterface.instance.GetPlayerRunScoreWithAdd());

        CheckGameModelUpLoad();
        CheckTaskProgress();
	}

    void CheckTaskProgress()
    {
        GameModel gameMode = (GameModel)GameDataManager.getVali(G_DataType.GAME_MODE, false);

        TaskManager.instance.onTaskProgress(TaskType.TaskType_RunDistance, (int)DynamicData.RunDistance, (int)gameMode);

        TaskManager.instance.onTaskProgress(TaskType.TaskType_RunScore, LTUIInterface.instance.GetPlayerRunScoreWithAdd(), (int)gameMode);

        TaskManager.instance.onTaskProgress(TaskType.TaskType_CoinCollection, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.ITEM_ID_COIN), (int)gameMode);
        TaskManager.instance.onGameOver();
    }

    /// <summary>
    /// Runs only in GameModel_Casion. Each bonus is scoreAddValue / 100, a percent turned into a
    /// fraction. For example, role 20, skin 10, rider 5, pet 10 and no VIP give 0.35 and 0.1. With
    /// base 1000, Score becomes 1000 × 1.45 = 1450. That Score is only logged; the fractions are
    /// what go to CompetitionManager.
    /// </summary>
    void CheckGameModelUpLoad()
    {
        GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.GAME_MODE, false);
        if (gameModel == GameModel.GameModel_Casion)
        {
            float BaseScore = (int)DynamicData.RunScore;
            float roleadd = 0;
            int roleid = GameDataManager.getCurrentRoleId();
            Item role = ItemManager.instance.GetItem(roleid);
            RoleLevelAttr rla = RoleManager.instance.getRoleLevelAttr(role.itemId, role.Level);
            AdditionItem rai = AdditionManager.instance.GetAddition(rla.additionId);
            roleadd = rai.scoreAddValue / 100.0f;

            float skinadd = 0;
            RoleAttr ra;
            int skinid;
            Skin skinattr;
            AdditionItem rsai;
            if (RoleManager.instance.HasSkin())
            {
                ra = RoleManager.instance.getRoleAttr(roleid);
                // A skin bonus applies only when the selected index falls inside skinIds. The skin
                // id is 900 plus the stored value.
                if (ra.SelectedSkin >= 0 && ra.SelectedSkin < ra.skinIds.Count)
                {
                    skinid = 900 + ra.skinIds[ra.SelectedSkin];
                    skinattr = RoleManager.instance.getSkin(skinid);
                    rsai = AdditionManager.instance.GetAddition(skinattr.additionId);
                    skinadd = rsai.scoreAddValue / 100.0f;
                }
            }

            float petadd = 0;
            int petid = GameDataManager.getCurrentPetId();
            // An id above 0 means a pet is equipped. The rider check below works the same way.
            if (petid > 0)
            {
                Item pet = ItemManager.instance.GetItem(petid);
                PetLevelConfig pa = PetManager.SharedPetManager().GetPetLevelConfig(pet.itemId, pet.Level);

                AdditionItem pai = AdditionManager.instance.GetAddition(pa.additionId);
                petadd = pai.scoreAddValue / 100.0f;
            }

            float rideradd = 0;
            int riderid = GameDataManager.getCurrentRiderId();
            if (riderid > 0)
            {
                Item rider = ItemManager.instance.GetItem(riderid);
                RiderLevelConfig rlc = RiderManager.instance.getRiderLevelCfg(rider.itemId, rider.Level);
                AdditionItem rai2 = AdditionManager.instance.GetAddition(rlc.additionId);
                rideradd = rai2.scoreAddValue / 100.0f;
            }

            // Sums the role, skin and rider bonuses; the pet and VIP bonuses are passed
            // separately.
            float roleskinpetriderAdd = roleadd + skinadd + rideradd;
            float viplvadd = 0;
            if (VIPManager.HasVip())
            {
                VipMessage vm = VIPManager.getMessage(-1);
                if (vm != null)
                {
                    AdditionItem vai = AdditionManager.instance.GetAddition(vm.additionId);
                    viplvadd = vai.scoreAddValue / 100.0f;
                }
            }

            CompetitionManager.Instance.addCompetitionData(CompetitionUI.instance.RefreshInfo,
                roleskinpetriderAdd,petadd,viplvadd);

            float Score = BaseScore * (1 + (roleskinpetriderAdd + petadd + viplvadd));

            Debug.LogError("BaseScore ---" + BaseScore + "--roleadd---" + roleskinpetriderAdd + "--petadd---" + petadd + "--vipadd---" + viplvadd
                + "--Score-----" + Score);
               
        }
    }
    public void ShowCompetitionUI()
    {
        GameModel gameModel = (GameModel)GameDataManager.getVali(G_DataType.GAME_MODE, false);

        if(gameModel == GameModel.GameModel_Casion)
        {
        }
    }

    /// <summary>
    /// The label first shows the coins without the bonus, and the coroutine counts up to the total.
    /// For example, 150 with a 30 bonus shows 120, then counts to 150. The bonus row is hidden when
    /// there is no bonus.
    /// </summary>
    void RefreshCoin()
    {
        int coinColectionWithAdd = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.ITEM_ID_COIN);
        int coinAdd = LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.ITEM_ID_COIN);
        coinColection = coinColectionWithAdd - coinAdd;
        labCoin.text = coinColection + "";

        StopCoroutine("PlayAddCoinAnia");
        if (coinAdd > 0)
        {
            labCoinAdd.transform.parent.gameObject.SetActive(true);
            StartCoroutine(PlayAddCoinAnia(coinAdd));
        }
        else
        {
            labCoinAdd.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same split as RefreshCoin, using the run score and its bonus.
    /// </summary>
    void RefreshScore()
    {
        int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
        int scoreAdd = LTUIInterface.instance.GetPlayerRunScoreAdd();
        this.score = score - scoreAdd;
        labScore.text = this.score + "";

        StopCoroutine("PlayAddScoreAnia");
        if (scoreAdd > 0)
        {
            labScoreAdd.transform.parent.gameObject.SetActive(true);
            StartCoroutine(PlayAddScoreAnia(scoreAdd));
        }
        else
        {
            labScoreAdd.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts the bonus in up to 100 steps of roughly ten, one frame per step. For example, 35
    /// gives 3 steps of 11 (showing +0, +11, +22), and then the exact +35. Values below 10 skip the
    /// loop and show the final value at once.
    /// </summary>
    IEnumerator PlayAddCoinAnia(int cout)
    {
        int time = cout / 10;
        time = Mathf.Min(time, 100);
        int per = time > 0 ? (cout / time) : 0;
        for (int i = 0; i < time; i++)
        {
            labCoinAdd.text = "+" + (i * per);
            labCoin.text = (this.coinColection + (i * per)) + "";

            yield return 2;
        }
        labCoinAdd.text = "+" + cout;
        labCoin.text =(this.coinColection + cout) + "";
    }

    /// <summary>
    /// Same stepping as PlayAddCoinAnia, applied to the score labels.
    /// </summary>
    IEnumerator PlayAddScoreAnia(int cout)
    {
        int time = cout / 10;
        time = Mathf.Min(time, 100);
        int per = time > 0 ? (cout / time) : 0;
        for (int i = 0; i < time; i++)
        {
            labScoreAdd.text = "+" + (i * per);
            labScore.text = (this.score + (i * per)) + "";

            yield return 2;
        }
        labScoreAdd.text = "+" + cout;
        labScore.text = (this.score + cout) + "";
    }

    /// <summary>
    /// The card threshold defaults to 10 when it is unset or non-positive. Below the threshold, the
    /// next card distance is moved ahead once the run passes it. For example, at distance 300 with
    /// the stored value -1 and a gap of 200, the target becomes 500 and the label shows 200
    /// remaining.
    /// </summary>
    void UpdateContinueText()
    {
        randomCardNum = GameDataManager.getVali(G_DataType.RANDOM_CARD_NUM, false);
        if (randomCardNum <= 0)
        {
            randomCardNum = 10;
                
        }

		if (LTUIInterface.instance.GetItemTotalCount() >= randomCardNum)
		{
            Debug.Log(".Random_Card_Num"+GameDataManager.getVali(G_DataType.RANDOM_CARD_NUM, false));
            Debug.Log("card total num:"+LTUIInterface.instance.GetItemTotalCount());
			if (continueLabel != null)
			{
                continueLabel.text = "";
                continueLabel2.text = "继续游戏有几率获得更多卡片!";
				continueSprite.SetActive(false);
			}
		}
		else
		{
			int again = (int)DynamicData.RunDistance;
			if (LTUIInterface.instance.AcquriedToyCardDistance < again)
				LTUIInterface.instance.AcquriedToyCardDistance = again + LTUIInterface.instance.GetNextCardDistance();

			if (continueLabel != null)
			{
				continueLabel.text = (LTUIInterface.instance.AcquriedToyCardDistance - again) + "米后获得卡片,";
                continueLabel2.text = "";
				continueSprite.SetActive(true);
			}
		}
    }

    void SendPlayLog()
    {
        AldeniaManager.instance.logSender.sendPlayLog(false);
    }

    /// <summary>
    /// Hides and recentres every award child, zeroes ItemIDS, and blanks every slot. itemNameLable
    /// and itemNumLabel need at least spLogos.Count entries.
    /// </summary>
    void RestRewardPic()
    {
        for (int i = 0; i < allAwards.Length; i++)
        {
            for (int j = 0; j < allAwards[i].transform.childCount; j++)
            {
                allAwards[i].transform.GetChild(j).transform.localPosition = Vector3.zero;
                allAwards[i].transform.GetChild(j).transform.gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < ItemIDS.Length; i++)
        {
            ItemIDS[i] = 0;
        }
       
        int ni = spLogos.Count;
        for (int i = 0; i < ni; i++)
        {
            spLogos[i].spriteName = "";
            itemNameLable[i].text = "";
            itemNumLabel[i].text = "";
        }
    }

    public void SendCardToServer()
    {
    	
    }

    /// <summary>
    /// The object name is a slot index. Slot 2 opens the toy exchange panel. Any other slot opens
    /// ExchangePanel only when its stored item id is 51 or more.
    /// </summary>
    public void OnItemClick(GameObject obj)
    {
        int id = int.Parse(obj.name);
        if (id == 2)
        {
            UIManager.instance.ShowPanel("ToyExchangePanel", 0);
        }
        else
        { 
            if (ItemIDS[id] >= 51)
            {
                showExchange();
            }
        }
    }

	public void GetItems(Item[] itemArr)
	{
        
        int getNewCardDan = GameDataManager.getVali(G_DataType.GET_NEW_CARD_DAN, false);

		// When the new-card flag is set, slot 2 is replaced by the toy card gained this run, which
		// may be null.
		if (getNewCardDan > 0)
		{
			if (itemArr.Length >= 3)
				itemArr[2] = LTUIInterface.instance.acquriedToyCard;
		}


        List<Item> coin = new List<Item>();


        int len = itemArr.Length;

        int count = 0;
        for (int i = 0; i < len; i++)
        {
            Item item = itemArr[i];
            if(item != null)
            {
                count++;
            }
        }


        // Each non-null item is shown, recorded in ItemIDS and added to the inventory. It sits at
        // x = (i − (count−1)/2) × 180. For example, with three items the x positions are −180, 0
        // and 180.
        for (int i = 0; i < len; i++)
        { 
            Item item = itemArr[i];
            if (item != null)
            {
                coin.Add(item);

                itemNumLabel[i].text = "x" + item.Count;
                itemNameLable[i].text = item.name;
                ItemIDS[i] = item.itemId;

                spLogos[i].spriteName = ItemManager.instance.GetItem(item.itemId).spriteName;
                spLogos[i].MakePixelPerfect();

                spLogos[i].transform.parent.gameObject.SetActive(true);
                spLogos[i].transform.parent.localPosition = new Vector3((i - (count - 1) / 2.0f) * 180, 33, 0);
                ItemManager.instance.AddItem(item.itemId, item.Count);
            }else
            {
                spLogos[i].transform.parent.gameObject.SetActive(false);
                spLogos[i].spriteName = "";
                itemNameLable[i].text = "";
                // Slot 2 keeps its count label even when empty.
                if(i != 2)
                {
                    itemNumLabel[i].text = "";
                }
                    
            }
        }

        if (coin.Count > 0)
        {
            AldeniaManager.instance.logSender.SendCollectInfo(coin, 11);
        }

        // Cleared so that the next run cannot grant the same card again.
        LTUIInterface.instance.acquriedToyCard = null;

        // The chest must exist before playAnim runs, because the coroutine plays and destroys bx.
        showBaoxiang();
        StartCoroutine("playAnim");
        UpdateContinueText();
	}

	/// <summary>
	/// Returns the matching table index, or 0 when no entry matches; 0 is also the index of the
	/// first entry.
	/// </summary>
	int GetAwardPicId(Item item)
	{
		for (int i=0; i<allAwardItemID.Length; ++i)
		{
			if ((int)allAwardItemID[i] == item.itemId)
				return i;
		}
		return 0;
	}

    public void AddReward()
    {
        ItemManager.instance.AddItem((int)ItemID.ITEM_ID_COIN, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.ITEM_ID_COIN));
    }
	public void OnClose()
	{
        int distance = GameDataManager.getVali(G_DataType.DISTANCE_HISTORICAL, false);
        int ss = 0;
        // Experience is 50 below 25000 and 100 otherwise.
        if (distance < 25000)
        {
            ss = 50;
        }
        else
        {
            ss = 100;
        }
        float f = PlayerLevelManager.Instance.ExpProgress;
        PlayerLevelManager.Instance.ExpUp(ss, null);
        OnRestart();
	}

	public void OnResurrection()
	{
        LTUIInterface.instance.PayPlayerResurrection(PayPos.OneKeyFinish, false);
	}

	/// <summary>
	/// Grants the coins, sends the play log, resets per-run data, then hides the panel. A push
	/// panel is offered when LAST_GAME_CODE is negative.
	/// </summary>
	public void OnRestart()
	{
		AddReward();
		SendPlayLog();
        
        ResetGameData();

        UIManager.instance.HidePanel("GameOverPanel", false);

        if (GameDataManager.getVali(G_DataType.LAST_GAME_CODE, false) < 0)
        {
            PushManager.TryShowPushPanel("GameOverPanel");
        }
    }


    void ResetGameData()
    {
		// -1 makes UpdateContinueText compute a fresh target next run.
		LTUIInterface.instance.AcquriedToyCardDistance = -1;
    }

	public void showRank()
	{
		SDKManager.instance.sdkInstance.ShowRank("RankPanel");
	}

    public void showExchange()
    {
        UIManager.instance.ShowPanel("ExchangePanel",2000);
    }

	/// <summary>
	/// Any previous chest is destroyed first, so only one exists at a time. The new instance sits
	/// at the origin under the mask's parent and grows to 1.5× over 0.5 s. Its renderers are moved
	/// to the UI1 layer.
	/// </summary>
	private void showBaoxiang()
	{
        mask.SetActive(true);
		if (bx)
			GameObject.Destroy(bx);

		bx = GetBaoxiangModel();
		bx.transform.parent = mask.transform.parent;
		bx.transform.localPosition = Vector3.zero;
		bx.transform.localRotation = Quaternion.identity;
		bx.transform.localScale = Vector3.one;

        TweenScale.Begin(bx, 0.5f, Vector3.one * 1.5f);

		Renderer[] rs = bx.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs)
		{
			r.gameObject.layer = LayerMask.NameToLayer("UI1");
		}
	}

	private IEnumerator playAnim()
	{
		bx.animation.Play(anim.name);
        
		// The wait uses the length of the "Take 001" state, not the clip that was played.
		yield return new WaitForSeconds(bx.animation["Take 001"].length);
      
        // Icons start at 0.1 scale and tween to full size over 0.5 s. After that, the count labels
        // appear and the chest and mask are removed.
        int ni = spLogos.Count;
		for (int i = 0; i < ni; i++)
		{
			spLogos[i].gameObject.SetActive(true);
			spLogos[i].transform.localScale = Vector3.one * 0.1f;
			spLogos[i].transform.localPosition = Vector3.zero;
			spLogos[i].transform.localEulerAngles = Vector3.zero;
		}

		for (int i = 0; i < ni; i++)
		{
			TweenPosition.Begin(spLogos[i].gameObject, 0.5f, Vector3.zero);
			TweenScale.Begin(spLogos[i].gameObject, 0.5f, Vector3.one);
		}

		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < itemNumLabel.Length; i++)
		{
			itemNumLabel[i].gameObject.SetActive(true);
		}

        GameObject.Destroy(bx);
        mask.SetActive(false);
    }

    public GameObject GetBaoxiangModel()
    {
        return GameObject.Instantiate(baoxiangObject) as GameObject;
    }
    
    /// <summary>
    /// Ignores index and returns a random integer from 0 to 9.
    /// </summary>
    public int getDebrisById(int index)
    {
        int debrisId = UnityEngine.Random.Range(0, 10);
        Debug.Log(debrisId);
        return debrisId ;
    }

    public void UpgradeRole()
    {
        UpgradeAllUI.Show(0);
    }

    /// <summary>
    /// Pays through the current role's quick-upgrade config to raise the role straight to maxLevel.
    /// </summary>
    public void QuickUpgradeRole()
    {
        int currRoleId = GameDataManager.getCurrentRoleId();
        RoleAttr attr = RoleManager.instance.getRoleAttr(currRoleId);
        PayConfigItem itemCfg = PayConfigManager.getPayConfig(attr.quickUpgradePayConfigId);
        RoleUpgradeManager.dealPay(itemCfg, (ItemID)currRoleId, attr.maxLevel, DealRoleReason.QuickUpgrade, PayPos.OneKeyFinish, false);
    }
    
    /// <summary>
    /// The upgrade buttons are hidden at max level. Otherwise the quick-upgrade label shows the
    /// price annotation plus a suffix that depends on IsCU.
    /// </summary>
    void CheckUpgradeButtonVisiable()
    {
        int currRoleId = GameDataManager.getCurrentRoleId();
        Item item = ItemManager.instance.GetItem(currRoleId);
        RoleAttr attr = RoleManager.instance.getRoleAttr(currRoleId);
        if (item.Level >= attr.maxLevel)
        {
            rlUpgradeButtons.SetActive(false);
        }
        else
        {
            rlUpgradeButtons.SetActive(true);
            if (labPayAnnotate != null)
            {
                labPayAnnotate.gameObject.SetActive(false);
            }
            PayConfigItem upquickItemCfg = PayConfigManager.getPayConfig(attr.quickUpgradePayConfigId);
            string quickAnnotateStr = DataController.instance.GetAnnotateText(upquickItemCfg);
            if (labQuickUpgradeBtn != null)
            {
                if (AldeniaManager.instance.aldeniaSDK.IsCU())
                {
                    labQuickUpgradeBtn.text = quickAnnotateStr + " 人物一键满级";
                }
                else
                {
                    labQuickUpgradeBtn.text = quickAnnotateStr + " 一键满级";
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only when the upgraded item is the current role.
    /// </summary>
    public void OnRoleUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
        if ((int)itemUpgradeEvent.itemId == GameDataManager.getCurrentRoleId())
        {
            CheckUpgradeButtonVisiable();
        }
    }
}
