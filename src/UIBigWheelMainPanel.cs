/*
 * Runs a lucky-wheel panel. Each paid or free spin lands on a slot, and the slot's value raises or
 * lowers a saved star level; filling every star grants the configured reward item. Show opens the
 * panel and RefreshPage picks the reward configuration, parses its comma-separated lists and calls
 * init, which rebuilds the stars, cost, labels and slot numbers. A start click charges the current
 * cost, or opens a purchase whose success re-enters the click. It then picks a slot from the
 * current level's percentage weights and starts DoBigWheel, which spins, applies the step, saves
 * progress and returns the panel to Wheelstart. bigWheelState gates the refresh, start and back
 * clicks, and Update drives the light counter and the random broadcast queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class UIBigWheelMainPanel: MonoBehaviour
{

    public const string Name = "UIBigWheelMainPanel";

    /// <summary>
    /// These ids are passed as-is to the pay-intent logger, the purchase calls and the reward
    /// collect log.
    /// </summary>
    private const int WheelRefreshRewardId = 2031;
    private const int LuckyMoneyStartId = 2032;
    private const int ShopWheel_UpdataId = 10000;
    private const int GetLotteryRewardAtLuckyDrawId = 1000;

    /// <summary>
    /// Set in Awake; Show and the static accessor reach the panel through it.
    /// </summary>
    public static UIBigWheelMainPanel instance;

    #region  配置表常量属性

    private UIBigWheelManager m_UIBigWheelMgr;
    /// <summary>
    /// Key into the manager's bigWheelConfigDict. The result, chance-id and pay-config lists are
    /// all parsed from the entry it names, so they must be rebuilt by init whenever it changes.
    /// </summary>
    private int bigWheelConfigId;

    /// <summary>
    /// 当前转盘结果列表
    /// </summary>
    private List<int> bigWheelResultList;

    /// <summary>
    /// 当前条件ID表
    /// </summary>
    [HideInInspector]
    public List<int> bigWheelChanceIdList;

    /// <summary>
    /// 当前概率表
    /// </summary>
    private List<int> bigWheelchanceList;

    #endregion


    #region  状态属性
    /// <summary>
    /// Clicks check this before acting, and Update switches on it. ChangeBigWheelState is the only
    /// place here that writes it.
    /// </summary>
    [HideInInspector]
    public BigWheelState bigWheelState;
    #endregion


    #region  控件属性
    public GameObject fivestarObj;
    public FivestarsDir fivestarsDir;
    public GameObject HadThisItemLabel;
    public GameObject StartButtonObj;
    public RewardInfo m_RewardInfo;

    public CostInfo m_CostInfo;
    public TopInfo m_TopInfo;
    public PlayerInfo m_PlayerInfo;
    public int rewarditemshowimgsize = 300;

    public bool isUseRefresh;
    public RefreshLine m_RefreshLine;

    public int RefreshCostNum;


    public BroadCastPanel m_BroadCastPanel;
    Queue<string> broadcastInfos = new Queue<string>();

    public Wheel[] WheelList;
    public GameObject WheelsObj;
    public GameObject BigWheelObj;

    //开始转动后，间隔多久出一条广播。

    float BroadCastDaoJiShi;

    /// <summary>
    /// Rotation speed in degrees per unit of deltaTime. It is reset to 0, and rotAccSpeed to 0.6,
    /// both by init and after each spin.
    /// </summary>
    private float rotSpeed = 0;
    private float rotAccSpeed = 0.6f;

    public float RotMaxSpeed;

    /// <summary>
    /// Step multiplier applied every frame in DoBigWheel. Because it is a fixed field and not
    /// Time.deltaTime, spin length is counted in frames.
    /// </summary>
    public float deltaTime = 0;
    public bool useShakeScreen;
    public float ShakeScreenConfig_x;
    public float ShakeScreenConfig_y;
    public float ShakeScreenConfig_time;
    /// <summary>
    /// Accumulated wheel angle during a spin. After the spin it is snapped back into one turn, so
    /// the next spin's 720 and 1080 thresholds are measured from the landed slot.
    /// </summary>
    private float rotAngle = 0;

    public int BigWheelDengSpeed;
    [HideInInspector]
    public int curBigWheelDengSpeed;
    [HideInInspector]
    public int bigwheeldengcount;
    [HideInInspector]
    public int curResult;

    [HideInInspector]
    public int curCostItemId;
    [HideInInspector]
    public int curCostItemNum;

    [HideInInspector]
    public string starpath = "UI/";

    public UIPanel FlyStarEffectPanel;

    [HideInInspector]
    public List<int> usepaycfgidList;

    /// <summary>
    /// Several names are aliases of the same three values. The int value is used in saved keys and
    /// config matches, so aliases share free, hint and config state.
    /// </summary>
    public enum CompetitionType
    {
        话费赛,
        红包赛,
        BOSS战,
        RED_PAPER_DOLL = BOSS战,
        红包幸运转盘 = 红包赛,
        BOSS战幸运转盘 = BOSS战,
        红包赛城市 = 红包赛,
        长途赛进入页面 = 话费赛,
    }



    /// <summary>
    /// Star level, stored through PlayerUtils under its own key. init reloads it from the
    /// per-config key "BigWheelManager.&lt;config id&gt;", and DoBigWheel and doBuyStarSucess write
    /// that key back.
    /// </summary>
    private int curlevel
    {
        get
        {
            return PlayerUtils.GetInt("BigWheel.curlevel", 0);
        }
        set
        {
            PlayerUtils.Save("BigWheel.curlevel", value);

        }
    }

    /// <summary>
    /// Index of the slot chosen for the current spin, persisted. The fly-star animations start from
    /// or aim at this slot's star sprite.
    /// </summary>
    private int curIndex
    {
        get
        {
            return PlayerUtils.GetInt("BigWheel.curIndex", 0);
        }
        set
        {
            PlayerUtils.Save("BigWheel.curIndex", value);
        }
    }

    /// <summary>
    /// Percent chance, compared with Random.Range(0, 100) (values 0 to 99), that a buy-star offer
    /// appears after a spin. A value of 100 or more offers it every time the other conditions hold,
    /// and 0 never does.
    /// </summary>
    public int buyStarChance = 100;
    public GameObject ChanceComeEffectObj;
    private bool ChanceCome = false;
    /// <summary>
    /// Spins since the last init; the buy-star offer needs at least SetShowChanceNeedPlayTimes of
    /// them.
    /// </summary>
    private int playtimes = 0;
    public int SetShowChanceNeedPlayTimes = 0;

    /// <summary>
    /// True when the reward is marked single ("Y") and the player already owns one. Spins are then
    /// refused and the cost is shown as nothing.
    /// </summary>
    private bool hadThisSingleItem;
    public UILabel AlertTipLabel;
    /// <summary>
    /// True when the saved ".Free" flag for this competition is "0" or absent. The first spin then
    /// costs nothing and clears the flag.
    /// </summary>
    private bool thisTimeNeedFree;

    #endregion

    #region  对外方法


    //摆一批
    public static void Show(CompetitionType competition_type, int rewarditemid = -1, int depth = 0)
    {
        // Saves game state, shows the panel, then fills it. instance must already be set by Awake,
        // which relies on ShowPanel having activated this object.
        UIBigWheelManager.instance.mInf.SaveGameState();
        UIManager.instance.ShowPanel(Name, depth);
        instance.RefreshPage(competition_type, rewarditemid);
    }

    /// <summary>
    /// Order matters here. The config list and config id are chosen first because MakeFreeInfo,
    /// init and TryToShowHintPanel read the state they leave behind. The owned-single handling runs
    /// after init because init recomputes hadThisSingleItem.
    /// </summary>
    private void RefreshPage(CompetitionType competition_type, int rewarditemid)
    {
        curCompetition_type = competition_type;
        curcompetition_version_bigwheelconfigList = m_UIBigWheelMgr.GetCurCompetitionVersionBigWheelConfigList(curCompetition_type);


        if (rewarditemid == -1)
        {
            bigWheelConfigId = m_UIBigWheelMgr.GetBWConfigId(curCompetition_type);
        }
        else
        {
            bigWheelConfigId = m_UIBigWheelMgr.GetBWConfigId(curCompetition_type, rewarditemid);
        }

        MakeFreeInfo(curCompetition_type);
        initBroadCast(curCompetition_type);

        rotAngle = 0;


        hadThisSingleItem = false;
        HadThisItemLabel.SetActive(false);

        // The flag is read as a string and parsed, so anything other than "0" (for example "1",
        // written by the first spin) means the free spin is used.
        int free = int.Parse(PlayerUtils.GetString("BigWheelManager." + ((int)curCompetition_type) + ".Free", "0"));

        if (free == 0)
        {
            thisTimeNeedFree = true;
        }
        else
        {
            thisTimeNeedFree = false;
        }

        ChangeBigWheelState(BigWheelState.Wheelstart);
        init();
        if (isUseRefresh)
        {
            m_RefreshLine.RefreshLineObj.SetActive(true);
        }
        else
        {
            m_RefreshLine.RefreshLineObj.SetActive(false);
        }

        if (hadThisSingleItem)
        {
            // With refresh enabled, an owned single reward is swapped for another one at once.
            // Without refresh, the panel is locked and shows only the owned-item label.
            RefreshRewardItem();
            if (isUseRefresh)
            {
                HadThisItemLabel.SetActive(false);
                fivestarObj.SetActive(true);
                StartButtonObj.SetActive(true);
            }
            else
            {
                HadThisItemLabel.SetActive(true);
                fivestarObj.SetActive(false);
                StartButtonObj.SetActive(false);
            }
        }

        // Random start delay for the first broadcast. Range with a float maximum yields a float
        // from 0 to BroadCast_MaxTime.
        BroadCastDaoJiShi = UnityEngine.Random.Range(0, m_UIBigWheelMgr.BroadCast_MaxTime);

        TryToShowHintPanel();
    }

    /// <summary>
    /// 当前选中的大转盘比赛类型
    /// </summary>
    [HideInInspector]
    public CompetitionType curCompetition_type;
    /// <summary>
    /// Configs of the current competition version; DoRefreshRewardItem draws replacement rewards
    /// from it by position.
    /// </summary>
    private List<BigWheelConfig> curcompetition_version_bigwheelconfigList;
    private List<int> curFreeItemIdList;
    private List<int> curFreeItemUseNumList;

    /// <summary>
    /// Sum of broadcast weights for the current competition. DoBroadCast draws a number below it to
    /// pick a weighted entry.
    /// </summary>
    private int allBroadCastchance;

    /// <summary>
    /// When broadcasts are disabled the previous total is kept unchanged, but DoBroadCast returns
    /// early in that case anyway.
    /// </summary>
    private void initBroadCast(CompetitionType competition_type)
    {
        if (m_UIBigWheelMgr.isUseBroadCast)
        {
            allBroadCastchance = 0;

            for (int i=0;i<m_UIBigWheelMgr.bwBroadCastConfigList.Count;i++)
            {
                if(m_UIBigWheelMgr.bwBroadCastConfigList[i].competition_version == (int)competition_type) allBroadCastchance += m_UIBigWheelMgr.bwBroadCastConfigList[i].chance;
            }



        }
    }

    /// <summary>
    /// Builds two parallel lists from the matching competition entry, for example "0" and "0", or
    /// two ids with two counts. The lists are indexed together, so they need equal lengths. If
    /// several entries match, the last one wins; if none match, the previous lists stay. Any
    /// non-numeric entry makes int.Parse throw.
    /// </summary>
    private void MakeFreeInfo(CompetitionType competition_type)
    {
        for (int i = 0; i < m_UIBigWheelMgr.competitionConfigList.Count; i++)
        {
            if (m_UIBigWheelMgr.competitionConfigList[i].competition_id == (int)competition_type)
            {
           
                string freeitemids = m_UIBigWheelMgr.competitionConfigList[i].freeitem_ids;

                string[] freeidsarry = freeitemids.Split(',');
                curFreeItemIdList = new List<int>();
                for (int j = 0; j < freeidsarry.Length; j++)
                {
                    curFreeItemIdList.Add(int.Parse(freeidsarry[j]));

                }


                string needNums = m_UIBigWheelMgr.competitionConfigList[i].freeitem_needNums;

                string[] usenumarry = needNums.Split(',');
                curFreeItemUseNumList = new List<int>();
                for (int j = 0; j < usenumarry.Length; j++)
                {
                    curFreeItemUseNumList.Add(int.Parse(usenumarry[j]));

                }

            }
        }

    }

    /// <summary>
    /// iTween shakes the whole panel by the configured x/y offsets for the configured time, only
    /// when useShakeScreen is set.
    /// </summary>
    public void ShakeScreen()
    {
        if (useShakeScreen)
        {

            iTween.ShakePosition(gameObject, new Vector3(ShakeScreenConfig_x, ShakeScreenConfig_y, 0),  ShakeScreenConfig_time);
        }

    }


    #endregion

    #region  内部方法

    public static UIBigWheelMainPanel SharedBigWheelMain()
    {
        return instance;
    }


	/// <summary>
	/// Stores the singleton and caches the manager before Show can call RefreshPage.
	/// </summary>
	void Awake () {
        instance = this;
        m_UIBigWheelMgr = UIBigWheelManager.SharedUIBigWheelManager();
    }

    void OnEnable()
    {

    }


    /// <summary>
    /// Shows the hint once per competition, for the last free item and its count. doHintOK writes
    /// the flag that makes later calls return early, and an id of -1 means there is no hint item.
    /// </summary>
    private void TryToShowHintPanel()
    {


        int hint = int.Parse(PlayerUtils.GetString("BigWheelManager." + ((int)curCompetition_type) + ".Hint", "0"));

        if (hint == 1) return;


        int curdesitemid = curFreeItemIdList[curFreeItemIdList.Count - 1];
        Debug.LogError(curdesitemid + "___" +  curFreeItemIdList.Count);

        if(curdesitemid == -1) return;


        int curdesitemnum = curFreeItemUseNumList[curFreeItemUseNumList.Count - 1];
        UIBigWheelHintPanel.Show(curdesitemid, curdesitemnum, -(int)transform.localPosition.z);

      
    }



    #region  UI界面事件
    // 大转盘-购买道具按钮
    public void OnRefreshClick()
    {
        // The intent is logged before the state and balance checks, so a click that is then
        // ignored is still logged.
        LogSender.SaveIntentPayInfo(PayReason.PlayingWheel, WheelRefreshRewardId, -1, -1, PayPos.Wheel, "");

        // Refresh is ignored while spinning, while the result is showing and while a refresh runs.
        if (bigWheelState == BigWheelState.Wheelend) return;
        if (bigWheelState == BigWheelState.Wheeling) return;
        if (bigWheelState == BigWheelState.Refreshing) return;

        // If there is not enough ITEM_DOULE, a purchase is opened instead. Its callback only
        // refreshes the top bar, so the player must click refresh again to spend.
        if (ItemManager.instance.GetItem((int)ItemID.ITEM_DOULE) .Count < RefreshCostNum)
        {
            if (UIBigWheelManager.SharedUIBigWheelManager().mInf.IsNeedShowNewUISystem())
            {
                UIBigWheelManager.SharedUIBigWheelManager().mInf.ShowNewUISystem((ItemID)ItemID.ITEM_DOULE, ShopWheel_UpdataId, new CallBack_Void_BII(OnPayDaiBiResult));
            }
            else
                PaymentManager.instance.StartBuyItem(-1, (int)ItemID.ITEM_DOULE, ShopWheel_UpdataId, OnPayDaiBiResult);
        }
        else
        {
            // Cost is deducted before the coroutine starts. With refresh disabled,
            // RefreshRewardItem returns at once and the item is spent without a new reward.
            ItemManager.instance.UseItem((int)ItemID.ITEM_DOULE, RefreshCostNum);
            RefreshRewardItem();
        }
    }

    /// <summary>
    /// 刷新奖励图标
    /// </summary>
    private void RefreshRewardItem()
    {
        // The refresh line is hidden in this case too, so refreshing is then only reachable from
        // code.
        if (isUseRefresh == false) return;

        StartCoroutine(DoRefreshRewardItem());
    }

    /// <summary>
    /// Fades the current reward icon out, picks a different reward config at random, saves it for
    /// this competition and rebuilds the panel through the same steps as RefreshPage.
    /// </summary>
    IEnumerator DoRefreshRewardItem()
    {
        //首先把大图标慢慢变透明

        ChangeBigWheelState(BigWheelState.Refreshing);
        // Entering Refreshing stops the reward effect and blocks refresh and start clicks until
        // the Wheelstart call below.
        yield return null;

        UISprite rewardsprite = m_RewardInfo.RewardItem.GetComponent<UISprite>();

        // Alpha drops by 0.03 each frame: from 1 that is about 33 frames. RefreshRewardInfo,
        // reached through init, restores alpha to 1.
        while (rewardsprite.alpha > 0.03f)
        {
            rewardsprite.alpha = rewardsprite.alpha - 0.03f;
            yield return null;
        }


        int currentid = bigWheelConfigId;
        int maxcount = curcompetition_version_bigwheelconfigList.Count;


        // Holds positions in curcompetition_version_bigwheelconfigList, not config ids. The
        // current config is skipped, and so is any single reward the player already owns.
        List<int> canUseIdList = new List<int>();

        for(int i=0;i<maxcount;i++)
        {
            BigWheelConfig config = curcompetition_version_bigwheelconfigList[i];
            if(config.id == currentid)
            {
                continue;
            }
            else
            {
                if(config.ifsingle.Equals("Y"))
                {
                    if(ItemManager.instance.GetItem(config.rewarditem_id).Count> 0)
                    {
                        continue;
                    }
        
                }

                canUseIdList.Add(i);
            }  
        }

        // When nothing else qualifies, the current config's own position is used, so the refresh
        // keeps the same reward.
        if(canUseIdList.Count == 0  )
        {
            canUseIdList.Add(curcompetition_version_bigwheelconfigList.FindIndex(c => c.id == currentid));
        }

        int index = UnityEngine.Random.Range(0, canUseIdList.Count);

        // The chosen id is saved under the competition-version key and the config id is then
        // re-read through GetBWConfigId, instead of assigning the picked id directly.
        PlayerUtils.Save("BigWheelCompetitionVersion." + (int)curCompetition_type, "" + curcompetition_version_bigwheelconfigList[canUseIdList[index]].id);
        bigWheelConfigId = m_UIBigWheelMgr.GetBWConfigId(curCompetition_type);
        MakeFreeInfo(curCompetition_type);
        initBroadCast(curCompetition_type);
        ChangeBigWheelState(BigWheelState.Wheelstart);
        init();
        yield return null;
    }


    /// <summary>
    /// Rebuilds everything that depends on bigWheelConfigId and the saved level. RefreshCostInfo
    /// must run before RefreshTopInfo, because the top bar shows the current cost item chosen
    /// there.
    /// </summary>
    private void init()
    {
        rotSpeed = 0;
        rotAccSpeed = 0.6f;

        hadThisSingleItem = false;
        HadThisItemLabel.SetActive(false);

        // An owned reward only locks the wheel when its config marks it single with "Y".
        if (ItemManager.instance.GetItem(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id).Count > 0 
            && m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].ifsingle.Equals("Y") )
        {
            hadThisSingleItem = true;
        }



        //用id去拿数据
        bigWheelResultList = GetResultList(bigWheelConfigId);
        // One chance id per star: the list's length is the number of stars needed for the reward,
        // and each entry selects the slot weights used at that level.
        bigWheelChanceIdList = GetChanceIdList(bigWheelConfigId);
        usepaycfgidList = GetUsePayIdList(bigWheelConfigId);

        // The per-config saved level defaults to -1 and is clamped to 0, so a config never played
        // starts with no stars.
        curlevel = int.Parse(PlayerUtils.GetString("BigWheelManager." + bigWheelConfigId, "-1"));

        if (curlevel < 0) curlevel = 0;


        // Needs curlevel below the chance-id count. The full case (level equal to the count) is
        // reset to 0 in DoBigWheel before this is called again.
        ResetChances(curlevel);
        CreateFiveStars(bigWheelChanceIdList.Count, fivestarsDir);

        //参数代表，是否需要入场特效
        RefreshFiveStars(curlevel, false);
        // Passing false lights the first curlevel stars directly, without fly animations.
        RefreshRewardInfo();
        RefreshCostInfo();
        RefreshTopInfo();
        m_RefreshLine.refreshNum.text = "" + RefreshCostNum;

        RefreshResults();

        ChanceCome = false;
        ChanceComeEffectObj.SetActive(false);
        playtimes = 0;

        // Shows the SDK user id in the player info box.
        string playid = AldeniaManager.instance.aldeniaSDK.getUid();

        m_PlayerInfo.playerId.text = playid;
        m_PlayerInfo.PlayInfoObj.SetActive(true);
    }

    /// <summary>
    /// Pay config ids per star level. RefreshCostInfo and the start click index this list by
    /// curlevel, so it needs at least as many entries as there are levels used.
    /// </summary>
    private List<int> GetUsePayIdList(int bWConfigId)
    {

        List<int> usepaycfgidList = new List<int> ();


        string strid = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].use_payconfigs;

        string[] strarr = strid.Split(',');

        for (int i = 0; i < strarr.Length; i++)
        {
            usepaycfgidList.Add(int.Parse(strarr[i]));
        }
        return usepaycfgidList;
    }

    //刷新当前消费信息
    private void RefreshCostInfo()
    {

        // Owned single reward and free spin both set cost 0 of ITEM_DOULE and return before the
        // pay-config lookup.
        if (hadThisSingleItem)
        {
            m_CostInfo.daibi_sprite.gameObject.SetActive(false);
            m_CostInfo.daibi_num.gameObject.SetActive(false);
            m_CostInfo.FreeLabel.gameObject.SetActive(false);

            curCostItemId = (int)ItemID.ITEM_DOULE;
            curCostItemNum = 0;

            return;
        }

        if (thisTimeNeedFree)
        {
            m_CostInfo.FreeLabel.gameObject.SetActive(true);
            m_CostInfo.daibi_num.gameObject.SetActive(false);
            m_CostInfo.daibi_sprite.gameObject.SetActive(false);
            curCostItemId = (int)ItemID.ITEM_DOULE;
            curCostItemNum = 0;

            return;
        }
        else
        {
            m_CostInfo.FreeLabel.gameObject.SetActive(false);
            m_CostInfo.daibi_num.gameObject.SetActive(true);
            m_CostInfo.daibi_sprite.gameObject.SetActive(true);
        }



        //现在其实就是支付点


        int paycfgid = usepaycfgidList[curlevel];

        // Coin price wins over diamond, and diamond over money. A money price sets cost item
        // NONETYPE with count 0, and the start click treats a negative cost item id as a direct
        // purchase.
        PayConfigItem payinfo = PayConfigManager.getPayConfig(paycfgid);

        if (payinfo.priceInCoin > 0)
        {
            curCostItemId = (int)ItemID.ITEM_DOULE;
            curCostItemNum = payinfo.priceInCoin;
        }
        else  if (payinfo.priceInDiamond > 0)
        {

            curCostItemId = (int)ItemID.ITEM_DIAMOND;
            curCostItemNum = payinfo.priceInDiamond;
        }
        else  if (payinfo.priceInMoney > 0)
        {
            // Only a negative item id sends the start click into the purchase branch, so this case
            // depends on the value of NONETYPE.
            curCostItemId = (int)ItemID.NONETYPE;
            curCostItemNum = 0;
        }
        else
        {
            curCostItemId = (int)ItemID.ITEM_DOULE;
            curCostItemNum = 0;
        }
      
        //看看，是否有免费的能用

        for (int i = 0; i < curFreeItemIdList.Count; i++)
        {
            // A list of exactly one id, 0, turns free items off entirely.
            if (curFreeItemIdList.Count == 1 && curFreeItemIdList[0] == 0)
            {
                //逻辑上决定不能使用免费。
                break;
            }

            // The first free item, in list order, whose owned count meets its needed count
            // replaces the paid cost. For example, ids 5,7 with counts 1,3: owning one of item 5
            // costs one of item 5, even if the player also has enough of item 7.
            if (ItemManager.instance.GetItem(curFreeItemIdList[i]).Count >= curFreeItemUseNumList[i])
            {
                curCostItemId = curFreeItemIdList[i];
                curCostItemNum = curFreeItemUseNumList[i];
                break;     
            }
        }

        // The cost icon and number are set for the paid and free-item cases only; the two early
        // returns leave the previous text hidden.
        m_CostInfo.daibi_sprite.spriteName = ItemManager.instance.GetItem(curCostItemId).spriteName;
        m_CostInfo.daibi_num.text = "" + curCostItemNum;

    }



    /// <summary>
    /// Each slot shows its step as a number sprite: a result of 2 uses "zhuanpan_font_red_2", and
    /// -2 uses "zhuanpan_font_green_2". The result list must be at least as long as WheelList.
    /// </summary>
    private void RefreshResults()
    {

        for (int i = 0; i < WheelList.Length; i++)
        {
            int res = bigWheelResultList[i];

            if(res>=0)
            {
                WheelList[i].numsprite.spriteName = "zhuanpan_font_red_" + res;
            }
            else
            {
                WheelList[i].numsprite.spriteName = "zhuanpan_font_green_" + -res;
            }
        }

    }

    //刷新顶部信息
    private void RefreshTopInfo()
    {
        // The first counter always shows ITEM_DOULE; the second shows whatever item the next spin
        // will consume.
        m_TopInfo.daibiInfo_1.daibi_sprite.spriteName = ItemManager.instance.GetItem((int)ItemID.ITEM_DOULE).spriteName;
        m_TopInfo.daibiInfo_1.daibi_num.text = "" + ItemManager.instance.GetItem((int)ItemID.ITEM_DOULE).Count;

        m_TopInfo.daibiInfo_2.daibi_sprite.spriteName = ItemManager.instance.GetItem(curCostItemId).spriteName;
        m_TopInfo.daibiInfo_2.daibi_num.text = "" + ItemManager.instance.GetItem(curCostItemId).Count;
    }

    //刷新奖励内容信息
    private void RefreshRewardInfo()
    {
        // Hides the optional count label, then shows the reward item's name and sprite, switching
        // atlas only when rewardAtlas is not negative.
        if (m_RewardInfo.NumLabel != null) m_RewardInfo.NumLabel.gameObject.SetActive(false);

        BigWheelConfig bigwheelconfig = m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId];

        Item i = ItemManager.instance.GetItem(bigwheelconfig.rewarditem_id);
        m_RewardInfo.RewardName.text = i.name;
        UISprite rewardsprite = m_RewardInfo.RewardItem.GetComponent<UISprite>();
        if (bigwheelconfig.rewardAtlas >= 0)
        {
            rewardsprite.atlas = GameConfig.instance.GetAtlas(bigwheelconfig.rewardAtlas);
        }
        rewardsprite.spriteName = i.spriteName;
        // MakePixelPerfect runs with a free aspect to take the sprite's native size. Locking the
        // aspect to height and then setting the height scales the width by the native ratio, so
        // every reward icon ends up rewarditemshowimgsize tall.
        rewardsprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        rewardsprite.MakePixelPerfect();
        rewardsprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        rewardsprite.height = rewarditemshowimgsize;
        // Undoes the fade made by DoRefreshRewardItem.
        rewardsprite.alpha = 1;
    }


    /// <summary>
    /// 生成与之对应的星星
    /// </summary>
    /// <param name="fCount"></param>
    /// <param name="dir"></param>
    private void CreateFiveStars(int fCount, FivestarsDir dir)
    {
        // Clears the old stars before building fCount new ones from the FiveStar prefab.
        foreach (Transform t in fivestarObj.transform)
        {
            // Destroy waits for the frame's end, so the old star is renamed at once and
            // RefreshFiveStars' FindChild finds only the new one.
            t.name += "_Old";
            Destroy(t.gameObject);
        }

        // Spacing in local units. Stars are centred on the parent: with fCount 5, _min is -112.5 +
        // 22.5 = -90, giving positions -90, -45, 0, 45 and 90.
        float scale = 45;

        if (dir == FivestarsDir.Horizontally)
        {
            // Both branches use the same offsets; only the axis differs.
            float _min = -(fCount * scale / 2) + (scale / 2);

            for (int i = 0; i < fCount; i++)
            {
                GameObject t = (GameObject)Instantiate(Resources.Load(starpath + "FiveStar", typeof(GameObject)));
                t.transform.parent = fivestarObj.transform;
                t.name = "FiveStar_" + i;
                t.transform.localScale = Vector3.one;
                t.transform.localPosition = new Vector3(_min + scale * i, 0, 0);
            }
        }
        else
        {
            float _min = -(fCount * scale / 2) + (scale / 2);

            for (int i = 0; i < fCount; i++)
            {
                GameObject t = (GameObject)Instantiate(Resources.Load(starpath + "FiveStar", typeof(GameObject)));
                t.transform.parent = fivestarObj.transform;
                t.name = "FiveStar_" + i;
                t.transform.localScale = Vector3.one;
                t.transform.localPosition = new Vector3(0, _min + scale * i, 0);
            }
        }
    }

    /// <summary>
    /// 刷新每个5角星
    /// </summary>
    /// <param name="clevel">点亮多少个</param>
    private void RefreshFiveStars(int clevel, bool useFlyAnim = false)
    {

        // Extra delay for stars that fly in, growing by 0.2 s per star so they arrive one after
        // another.
        float index = 0;
        for (int i = 0; i < bigWheelChanceIdList.Count; i++)
        {

            // Finds stars by name, which is why CreateFiveStars renames the stars it is
            // destroying.
            Transform t = fivestarObj.transform.FindChild("FiveStar_" + i);
            GameObject Yellow = t.FindChild("YellowFiveStar").gameObject;
            GameObject Black = t.FindChild("BlackFiveStar").gameObject;

            // Stars at or above clevel are turned off; stars below it are turned on.
            if (i >= clevel)
            {


                if (useFlyAnim)
                {
                    #region 飞7，飞机

                    // Only a star that was lit flies away, so stars already off stay quiet.
                    if (Yellow.activeSelf)
                    {

                        Yellow.SetActive(false);
                        GameObject obj = (GameObject)Instantiate(Resources.Load(starpath + "FlyStar", typeof(GameObject)));
                        if (obj != null && FlyStarEffectPanel != null)
                        {
                            obj.transform.parent = FlyStarEffectPanel.transform;
                            obj.transform.position = Yellow.transform.position;
                            obj.transform.localScale = Vector3.one;

                            // The lost star flies toward the landed slot's star sprite. Its delay
                            // shrinks for higher stars: with clevel 2, star 2 waits 0.6 and star 3
                            // waits 0.5.
                            obj.GetComponent<UIBigWheelFlyStar>().SetParams(WheelList[curIndex].starsprite.transform.position
                                , iTween.EaseType.easeInCubic
                                , 1, 0.6f - (i - clevel) * 0.1f, Vector3.one);

                            obj.SetActive(true);
                        }
                    }

                    #endregion 
                }
                else
                {
                    //不用入场动画的情况，需要把特效全部隐藏。
                    Yellow.SetActive(false);
                }
            }
            else
            {

                if (useFlyAnim)
                {

                    // Only stars that were off get the fly-in, so stars already lit do not replay
                    // their effect.
                    if (!Yellow.activeSelf)
                    {
                        StartCoroutine(DoFlyStarAnim(WheelList[curIndex].starsprite.transform, Yellow.transform, index));
                        index += 0.2f;
                    }
                }
                else
                {
                    Yellow.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Spawns a fly star at the slot and sends it toward the target star. After 1 + delay seconds
    /// it turns the target star on and plays its animation, so the star lights when the flight is
    /// set to land.
    /// </summary>
    IEnumerator DoFlyStarAnim(Transform start, Transform end, float delay)
    {
        GameObject obj = (GameObject)Instantiate(Resources.Load(starpath + "FlyStar", typeof(GameObject)));
        if (obj != null && FlyStarEffectPanel != null)
        {
            obj.transform.parent = FlyStarEffectPanel.transform;
            obj.transform.position = start.position;
            obj.transform.localScale = Vector3.one;

            Vector3 destScale = new Vector3(1.2f, 1.2f, 1);

            obj.GetComponent<UIBigWheelFlyStar>().SetParams(end.position
                , iTween.EaseType.easeInCubic
                , 1, delay, destScale);



            obj.SetActive(true);
        }


        yield return new WaitForSeconds(1 + delay);

        end.gameObject.SetActive(true);
        end.animation.Play();
        yield return null;

    }

    /// <summary>
    /// 初始化所有选项,从选项表里结算
    /// </summary>
    /// <param name="bWConfigId">转盘组的id</param>
    private List<int> GetChanceIdList(int bWConfigId)
    {
        // Parses the config's chancesid string, for example "3,3,4" for three stars. Every entry
        // must be an integer.
        List<int> l = new List<int>();


        string strid = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].chancesid;

        string[] strarr = strid.Split(',');

        for (int i = 0; i < strarr.Length; i++)
        {
           l.Add(int.Parse(strarr[i]));
        }
        return  l;
    }

    /// <summary>
    /// One signed step per wheel slot, in slot order, matching the angles DoBigWheel computes from
    /// the index.
    /// </summary>
    private List<int> GetResultList(int bWConfigId)
    {
        List<int> l = new List<int>();

        string strid = m_UIBigWheelMgr.bigWheelConfigDict[bWConfigId].results;

        string[] strarr = strid.Split(',');

        for (int i = 0; i < strarr.Length; i++)
        {
            l.Add(int.Parse(strarr[i]));
        }
        return l;
    }

    private void ResetChances(int clevel)
    {

        // Picks the chance entry for this level and parses its weights. GetWheelResultIndex reads
        // them as percentages, one per slot.
        int chancesid = bigWheelChanceIdList[clevel];

        bigWheelchanceList = new List<int>();

        string strid = m_UIBigWheelMgr.bigWheelChanceConfigDict[chancesid].chances;

        string[] strarr = strid.Split(',');

        for (int i = 0; i < strarr.Length; i++)
        {
            bigWheelchanceList.Add(int.Parse(strarr[i]));
        }

    }


    /// <summary>
    /// Marks the hint as seen for the current competition, so TryToShowHintPanel skips it from then
    /// on.
    /// </summary>
    public void doHintOK()
    {
        PlayerUtils.Save("BigWheelManager." + ((int)curCompetition_type) + ".Hint", 1);
    }





    #region 界面状态
    /// <summary>
    /// Wheelstart starts the reward effect and Refreshing stops it; Wheeling and Wheelend change
    /// only the stored state.
    /// </summary>
    private void ChangeBigWheelState(BigWheelState newState)
    {
        this.bigWheelState = newState;

        if (newState == BigWheelState.Wheelstart)
        {
            m_RewardInfo.Effects.GetComponent<UIBigWheelRewardEffect>().Play();
        }

        if (newState == BigWheelState.Wheeling)
        {

        }


        if (newState == BigWheelState.Refreshing)
        {
            m_RewardInfo.Effects.GetComponent<UIBigWheelRewardEffect>().Stop();
        }


    }

    public void OnAddCoinClick()
    { }

    public void OnAddDaiBiClick()
    { }

    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnBackClick()
    {

        // Leaving is refused only while the wheel is spinning. During Wheelend or Refreshing the
        // panel can close with the coroutine still running.
        if (bigWheelState == BigWheelState.Wheeling)
        {
            UIManager.instance.showAlertTip("还没有转完哦！");
            return;
        }
        else

            UIManager.instance.HidePanel(Name, true);
    }

    public void OnBigWheelStartClick()
    {

        // Logs the intent and then handles the click without force, so a purchase is still offered
        // when the cost is unpaid.
        LogSender.SaveIntentPayInfo(PayReason.PlayingWheel, LuckyMoneyStartId, -1, -1, PayPos.Wheel, "");

        DealOnBigWheelStartClick(false);
    }


    /// <summary>
    /// 点击转转盘
    /// </summary>
    private  void DealOnBigWheelStartClick(bool force)
    {
        // Only a panel in Wheelstart that is not locked by an owned single reward can spin.
        if (bigWheelState != BigWheelState.Wheelstart) return;
        if (hadThisSingleItem) return;

        // The free flag is persisted before any payment check. A free spin has cost 0, so it never
        // reaches a purchase.
        if (thisTimeNeedFree)
        {
            thisTimeNeedFree = false;
            PlayerUtils.Save("BigWheelManager." + ((int)curCompetition_type) + ".Free", "1");
        }

        //扣费
        if (curCostItemId < 0)
        {
            //从这里进入时，就强制购买。
            if (force == false)
            {
                // Without force, a negative cost item opens a purchase and returns. A successful
                // purchase calls OnBuyResult, which re-enters with force set and spins without
                // deducting a stored item.
                if (UIBigWheelManager.SharedUIBigWheelManager().mInf.IsNeedShowNewUISystem())
                {
                    UIBigWheelManager.SharedUIBigWheelManager().mInf.ShowNewUISystem((ItemID)LuckyMoneyStartId, 1, new CallBack_Void_BII(OnBuyResult));
                }
                else
                PaymentManager.instance.StartBuyItem(-1, LuckyMoneyStartId, 1, OnBuyResult);
                return;
            }


        }
        else
        {

            // For a stored cost item, force has no effect: the balance is checked again, so a
            // re-entry after a purchase still needs enough of the item.
            int myitemcount = ItemManager.instance.GetItem(curCostItemId).Count;
            int mycost = curCostItemNum;

            if (myitemcount < mycost)
            {
                // The purchase amount comes from the level's pay config priceInLess, not from the
                // missing difference.
                int paycfgid = usepaycfgidList[curlevel];

                PayConfigItem payinfo = PayConfigManager.getPayConfig(paycfgid);

                if (UIBigWheelManager.SharedUIBigWheelManager().mInf.IsNeedShowNewUISystem())
                {
                    UIBigWheelManager.SharedUIBigWheelManager().mInf.ShowNewUISystem((ItemID)curCostItemId, payinfo.priceInLess, new CallBack_Void_BII(OnBuyResult));

                }
                else
                PaymentManager.instance.StartBuyItem(-1, curCostItemId, payinfo.priceInLess, OnBuyResult);
                return;
            }
        }

        // Hidden for the whole spin and shown again at the end of DoBigWheel.
        StartButtonObj.SetActive(false);

        //播放第一个动画.false
        BigWheelObj.animation.Play("bigWheelClick");

        //选择结果
        int select = GetWheelResultIndex();

        // The chosen slot is saved so the fly-star animations know which slot to use.
        curIndex = select;

        playtimes++;


        //如果是从服务器拿，必须等到数据拿回来了才动。
        int res = bigWheelResultList[select];
        // A positive step that would fill every star on a server-backed config asks the server
        // first. The saved reward flag is set to "false" so the spin falls back to a non-filling
        // slot unless OnGotResult writes "true" before the slowdown ends.
        bool netDelay = false;

        if (res > 0)
        {



            if (curlevel + res >= bigWheelChanceIdList.Count && m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
            {
                netDelay = true;
                PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "false");
                AldeniaManager.instance.aldeniaSDK.GetCardData(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, OnGotResult, true);
            }
        }
         


        // The coroutine runs until its first yield, so the cost deduction and the switch to
        // Wheeling below happen before any rotation frame.
        StartCoroutine(DoBigWheel(select, netDelay));

        ItemManager.instance.UseItem(curCostItemId, curCostItemNum);
        RefreshTopInfo();
        ChangeBigWheelState(BigWheelState.Wheeling);
    }

    /// <summary>
    /// Writes the server's answer to the flag that DoBigWheel reads after the second spin phase.
    /// </summary>
    private void OnGotResult(bool give)
    {
        if (give)
        {
            PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "true");
        }
        else
        {
            PlayerUtils.Save("BigWheelReward." + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, "false");
        }
    }


    /// <summary>
    /// 大转盘控制
    /// </summary>
    /// <param name="index"></param>
    IEnumerator DoBigWheel(int index, bool needLinkServer)
    {
        #region 进度动画

        // Restores the configured light speed; it is set to 2 later if the step is not negative.
        curBigWheelDengSpeed = BigWheelDengSpeed;
        //第一阶段，加速动画
        float _A = rotAngle + 720;
        // The first phase adds 720 degrees of speed-up from the current angle, and the second
        // brings the total to 1080 while slowing.
        float _B = rotAngle + 1080;

        // Yields once so the caller can finish charging and set Wheeling first.
        yield return null;

        while (rotAngle < _A)
        {
            // Speed grows by rotAccSpeed each frame until it reaches RotMaxSpeed; it can overshoot
            // by up to one step.
            if (rotSpeed < RotMaxSpeed) rotSpeed += rotAccSpeed;
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0f, 0f, -rotAngle);
            yield return null;
        }



        while (rotAngle < _B)
        {
            // The deceleration itself decays by 1% each frame, so speed drops more slowly as this
            // phase goes on.
            rotAccSpeed = 0.99f * rotAccSpeed;
            rotSpeed -= rotAccSpeed;
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0f, 0f, -rotAngle);
            yield return null;
        }

        // 选净账了


        if (needLinkServer)
        {
            string strresult = PlayerUtils.GetString("BigWheelReward."
                + m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id
                , "false");
            
            // Walks forward through the slots, wrapping at the end, until it finds a step that
            // keeps the level below full. For example, with level 4 of 5 and landed slot 2 holding
            // +1, it moves to slot 3, then on, until a slot with 0 or less. curIndex is updated so
            // the star animations follow the new slot.
            if (strresult.Equals("false")) // 没拿到大奖，换成不会满的结果
            {

                bool needfind = true;
                while (needfind)
                {
                    index ++;
                    index %=  bigWheelResultList.Count;
                    if (curlevel + bigWheelResultList[index] < bigWheelChanceIdList.Count)
                    {
                        needfind = false;
                    }
            
                }
         

                curIndex = index;
            }


        }


        #region matha
        // Slots are 45 degrees each and the pointer stops at a slot's centre, four full turns
        // ahead. For index 2: 1440 + 360 - 22.5 - 90 = 1687.5.
        float _targetAngle = (float)(360 * 4 + (360 - (360f / 8 / 2) - (360f / 8) * index));

        Debug.Log("index:" + index + ",targetAngle:" + _targetAngle);


        // Distance covered per frame at the current speed.
        float tempSpeed = rotSpeed * deltaTime;

        // Frames needed to cover the remaining angle under even slowdown, since the average step
        // is half the current one. For example, 500 degrees at 10 per frame gives 100 frames.
        float time = (_targetAngle - rotAngle) * 2 / tempSpeed;


        // Per-frame slowdown that reaches zero speed after that many frames, for example speed /
        // 99.
        rotAccSpeed = rotSpeed / (time - 1);

        #endregion

        yield return null;


        // Stops on reaching the target or on zero speed; the snap below corrects any shortfall or
        // overshoot.
        while (rotAngle < _targetAngle && rotSpeed != 0)
        {
            rotAngle += rotSpeed * deltaTime;
            WheelsObj.transform.localEulerAngles = new Vector3(0f, 0f, -rotAngle);
            rotSpeed -= rotAccSpeed;
            if (rotSpeed < 0) rotSpeed = 0;
            yield return null;
        }

        // Restores the acceleration that the slowdown overwrote, ready for the next spin.
        rotSpeed = 0;
        rotAccSpeed = 0.6f;

        #endregion

        #region

        // Same slot angle without the four turns, so rotAngle stays within one turn between spins.
        rotAngle = (float)(360 - (360f / 8 / 2) - (360f / 8) * index);
        WheelsObj.transform.localEulerAngles = new Vector3(0f, 0f, -rotAngle);
        yield return null;

        #endregion


        #region 计算结果
        // The landed step is applied and then clamped to 0 through the star count; the clamped
        // value is what gets saved and shown.
        curlevel += bigWheelResultList[index];
        curResult = bigWheelResultList[index];

        // Any landed step of 0 or more switches the light counter to 2.
        if (curResult >= 0) curBigWheelDengSpeed = 2;


        if (curlevel < 0) curlevel = 0;
        if (curlevel > bigWheelChanceIdList.Count) curlevel = bigWheelChanceIdList.Count;

        // The offer is only made while at least three stars are missing, so the two stars granted
        // by doBuyStarSucess cannot reach or pass the full count.
        if (curlevel < bigWheelChanceIdList.Count - 2 && playtimes >= SetShowChanceNeedPlayTimes)
        {
            //尝试生成几率框
            int chance = UnityEngine.Random.Range(0, 100);

            if (chance < buyStarChance)
            {
                ChanceCome = true;
                ChanceComeEffectObj.SetActive(true);

            }
        }
        #endregion

        #region 结果选择动画

        // Animates the change: lost stars fly to the slot and gained stars fly in from it.
        RefreshFiveStars(curlevel, true);
        PlayerUtils.Save("BigWheelManager." + bigWheelConfigId, curlevel);


        // Wheelend blocks start and refresh until the end of this coroutine; the back button works
        // again from here.
        ChangeBigWheelState(BigWheelState.Wheelend);

        #endregion


        #region 大奖滚动动画

        // Full stars: the item is added locally, a collect log is sent, and the saved level for
        // this config is reset to 0. Server-backed configs also make a second server call, whose
        // callback only logs.
        if (curlevel == bigWheelChanceIdList.Count)
        {

            //需要和服务器链接
            //领取大奖
            ItemManager.instance.AddItem(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, 1);

            Item item = ItemManager.instance.CloneItem(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, 1);

            AldeniaManager.instance.logSender.SendCollectInfo(item, GetLotteryRewardAtLuckyDrawId);

            PlayerUtils.Save("BigWheelManager." + bigWheelConfigId, 0);

            if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
            {

                AldeniaManager.instance.aldeniaSDK.GetCardData(m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].rewarditem_id, OnGetEmail, false);

            }
        }

        // Gives the star animations time to finish before any follow-up panel opens.
        yield return new WaitForSeconds(2);

        if (curlevel == bigWheelChanceIdList.Count)
        {
            ShowBigWinPanelObj();
            // The full level is reset only after the win panel opens, so ResetChances below reads
            // level 0 instead of an index past the end.
            curlevel = 0;
        }
        else
        {
            if (ChanceCome)
            {
                ChanceComeEffectObj.SetActive(false);
                ShowBuyStarPanelObj();
                ChanceCome = false;
            }
        }


        //结束后，重新刷新的准备
        StartButtonObj.SetActive(true);

        // Reloads the weights and cost for the new level, since both are looked up by curlevel.
        ResetChances(curlevel);
        RefreshCostInfo();

        // Returns to Wheelstart, which replays the reward effect and allows the next start click.
        ChangeBigWheelState(BigWheelState.Wheelstart);
        #endregion

        yield return null;

    }


    /// <summary>
    /// Completion callback for the post-win server call; it only writes a log line.
    /// </summary>
    private void OnGetEmail(bool param)
    {
        Debug.Log("getEmail");
    }



    #endregion



    /// <summary>
    /// Broadcasts run in every state. The light counter advances only in the three states below, so
    /// it holds still while Refreshing.
    /// </summary>
    void Update()
    {
        DoBroadCast();


        switch (bigWheelState)
        {
            case BigWheelState.Wheelstart:

                {
                    // The counter cycles from 0 to curBigWheelDengSpeed: with speed 2 the values
                    // seen after each frame are 1, 2, 0, 1, 2, 0, so one cycle takes three frames.
                    bigwheeldengcount++;
                    if (bigwheeldengcount > (curBigWheelDengSpeed))
                    {
                        bigwheeldengcount = 0;
                    }

                }

                break;
            case BigWheelState.Wheeling:
                {
                    bigwheeldengcount++;
                    if (bigwheeldengcount > (curBigWheelDengSpeed))
                    {
                        bigwheeldengcount = 0;
                    }

                }
                break;
            case BigWheelState.Wheelend:
                {
                    bigwheeldengcount++;
                    if (bigwheeldengcount > (curBigWheelDengSpeed))
                    {
                        bigwheeldengcount = 0;
                    }
                }
                break;
        }
    }

    void DoBroadCast()
    {
        if (m_UIBigWheelMgr.isUseBroadCast == false) return;

        // Broadcasts pause without a network connection; the countdown is frozen too.
        if (!PaymentManager.instance.paymentSdk.isHaveInternet) return;

        if (BroadCastDaoJiShi <= 0)
        {


            // Both arguments are int, so this is the int overload: a whole number from 0 to the
            // total minus 1. With weights 5, 3 and 2, values 0 to 4 pick the first entry, 5 to 7
            // the second and 8 to 9 the third.
            float _temp = UnityEngine.Random.Range(0, allBroadCastchance);
            float _chance = 0;

            int selectindex = 0;

            // Only entries of the current competition add weight. If none of them matches the
            // draw, index 0 of the whole list is used.
            for (int i = 0; i < m_UIBigWheelMgr.bwBroadCastConfigList.Count; i++)
            {
                if (m_UIBigWheelMgr.bwBroadCastConfigList[i].competition_version != (int)curCompetition_type) continue;

                _chance += m_UIBigWheelMgr.bwBroadCastConfigList[i].chance;

                if (_temp < _chance)
                {
                    selectindex = i;
                    break;
                }
            }



            // Random display number from 1001 to 9998, appended to a masked player label.
            int playerid = UnityEngine.Random.Range(1001, 9999);
            string palyerstr = "玩家：*******" + playerid;


            // The description is drawn from the whole list, regardless of competition or of the
            // chosen item.
            int descselect = UnityEngine.Random.Range(0, m_UIBigWheelMgr.bwBroadCastConfigList.Count);
            string rankdesc = m_UIBigWheelMgr.bwBroadCastConfigList[descselect].desc;



            // Message format: masked player, description, item name, "x", then the count.
            string temp = palyerstr + rankdesc + m_UIBigWheelMgr.bwBroadCastConfigList[selectindex].itemname + "x" + m_UIBigWheelMgr.bwBroadCastConfigList[selectindex].itemnum + "!";


            broadcastInfos.Enqueue(temp);

            // New random delay before the next message.
            BroadCastDaoJiShi = UnityEngine.Random.Range(0, m_UIBigWheelMgr.BroadCast_MaxTime);
        }
        else
        {
            BroadCastDaoJiShi -= Time.deltaTime;
        }


        // At most one message is shown at a time: the next one is taken only when the broadcast
        // panel is inactive.
        if (broadcastInfos.Count > 0
            && m_BroadCastPanel.BroadCastPanelObj.activeSelf == false)
        {
            m_BroadCastPanel.showInfo.text = broadcastInfos.Dequeue();
            m_BroadCastPanel.BroadCastPanelObj.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the win panel at a depth taken from this panel's negated local z.
    /// </summary>
    private void ShowBigWinPanelObj()
    {
        UIBigWheelBigWinPanel.Show(bigWheelConfigId, -(int)transform.localPosition.z);
    }



    /// <summary>
    /// Treats the level's weights as percentages. With 50, 30 and 20, a draw of 0 to 49 gives slot
    /// 0, 50 to 79 slot 1 and 80 to 99 slot 2. If the weights sum to less than 100, a draw past the
    /// sum falls back to slot 0.
    /// </summary>
    private int GetWheelResultIndex()
    {
        int resultindex = 0;
        // int overload: 0 to 99.
        int _temp = UnityEngine.Random.Range(0, 100);

        int count = 0;
        for (int i = 0; i < bigWheelchanceList.Count; i++)
        {
            count += bigWheelchanceList[i];
            if (_temp < count)
            {
                resultindex = i;
                break;
            }

        }
        return resultindex;
    }



    /// <summary>
    /// Purchase callback for the start click. On success it updates the counters and retries the
    /// click with force set; on failure nothing changes and the state stays Wheelstart.
    /// </summary>
    private void OnBuyResult(bool result, int param1, int parma2)
    {
        if (result)
        {
            RefreshTopInfo();
            DealOnBigWheelStartClick(true);
        }
        else
        {


        }
    }

    /// <summary>
    /// Purchase callback for the refresh click. It only updates the counters; the refresh itself
    /// needs another click.
    /// </summary>
    private void OnPayDaiBiResult(bool result, int param1, int param2)
    {
        if (result)
        {
            RefreshTopInfo();
        }
        else
        {
        }
    }

    /// <summary>
    /// The buy-star offer uses the pay id of the current competition's entry and opens at this
    /// panel's depth.
    /// </summary>
    public void ShowBuyStarPanelObj()
    {
        int payid = m_UIBigWheelMgr.competitionConfigList.Find(c => c.competition_id == (int)curCompetition_type).buystar_payid;

        UIBigWheelBuyStarPanel.Show(curlevel, payid, -(int)transform.localPosition.z);
    }


    private void OnClose()
    {
        OnBackClick();
    }


    /// <summary>
    /// Called after a successful star purchase. It adds two stars without animation, saves them for
    /// this config and loads the weights for the new level.
    /// </summary>
    public void doBuyStarSucess()
    {
        curlevel+=2;
        RefreshFiveStars(curlevel, false);
        PlayerUtils.Save("BigWheelManager." + bigWheelConfigId, curlevel);
        ResetChances(curlevel);
    }

    /// <summary>
    /// Called when the win panel is confirmed. Server-backed configs open the rank view first; then
    /// the panel either moves to a new reward or restarts the same one at the saved level 0.
    /// </summary>
    public void doBigWinOK()
    {


        if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].fromserver.Equals("Y"))
        {
            AldeniaManager.instance.aldeniaSDK.openOldRank("", "normal");
        }

        // A single reward is now owned. With refresh it is replaced by another reward; without
        // refresh, init detects the owned item and the panel stays locked with only the owned
        // label.
        if (m_UIBigWheelMgr.bigWheelConfigDict[bigWheelConfigId].ifsingle.Equals("Y"))
        {
            //则之重新生成一个新的系列
            if (isUseRefresh)
            {
                RefreshRewardItem();
                HadThisItemLabel.SetActive(false);
                fivestarObj.SetActive(true);
                StartButtonObj.SetActive(true);
            }  
            else 
            {
                ChangeBigWheelState(BigWheelState.Wheelstart);
                hadThisSingleItem = true;
                init();
                HadThisItemLabel.SetActive(true);
                fivestarObj.SetActive(false);
                StartButtonObj.SetActive(false);
            }
        }
        else
        {
            // Non-single rewards start over: init reads the level that was saved as 0 after the
            // win.
            ChangeBigWheelState(BigWheelState.Wheelstart);
            init();
        }

    }
    #endregion
    #endregion
}
