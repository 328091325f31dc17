/*
 * A single persistent MonoBehaviour sets per-build defaults, migrates old saved items, loads the
 * lottery and player-skill configs, reacts to item events, and answers many UI questions from
 * server parameters with local fallbacks. Awake runs first and fixes the static instance, the
 * pack-type defaults, the version flag and two saved markers. Start then initialises the other
 * managers, loads configs and runs the item migration, which relies on the markers Awake captured.
 * Most getters go through GetBoolParam, GetIntParam or GetStringParam, which read
 * ServerData.Dynamicparams and fall back to a field or argument when the key is absent or not
 * parseable. Some getters consult the server only when needServereControl is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataController : MonoBehaviour,UIInf {

    /// <summary>
    /// Assigned in Awake, so other scripts' Awake methods must not read it before this object's
    /// Awake has run.
    /// </summary>
    public static DataController instance;
    // GameDataManager keys read under these names by the run's UI
    public const G_DataType dataKey_gamemodel_id = G_DataType.GameModel;
    public const G_DataType dataKey_gameModelTimes = G_DataType.CURLEVEL;
    public const G_DataType dataKey_internal_rideIndex_Id = G_DataType.CUR_RIDER_ID;
    public const G_DataType dataKey_internal_command_id = (G_DataType)1000;
    /// <summary>
    /// True for the one launch in which the saved "current_version" differs from CurVerCode; Awake
    /// sets it.
    /// </summary>
    public bool isUpdate = false;
    /// <summary>
    /// When false, the getters that check it ignore their server keys and return the fields set in
    /// Awake; only the last pack case in Awake sets it true.
    /// </summary>
    public bool needServereControl = false;
    private int gameTimes;
    public int GameTimes
    {
        get
        {
            return gameTimes;
        }
        set
        {
            gameTimes = value;
        }
    }

    /// <summary>
    /// Compared with the saved "current_version" on each launch; raising it makes isUpdate true
    /// once, on the first launch after the change, and the new value is then saved.
    /// </summary>
    public const int CurVerCode = 3;
    /// <summary>
    /// Local fallback for GetResurrctLimit when the server sends no numeric "resurrectLimit".
    /// </summary>
    public int resurrectLimit = 30;//使用元宝复活的次数limit
    public bool showAnnotate = true;
    public bool showMoneyInTwoPriceType = false;
    public bool showDialogInMainUI = false;
    public bool useModelTouchEvent = false;

    public bool checkCTCard=true;
    public bool isConfirmVerUpdate = false;
    public bool showGuidProgress = false;
    public GameOverPushType mGameOverPushType = GameOverPushType.不推送;
    /// <summary>
    /// Overwritten by the pack-type switch in Awake, so the Inspector value only survives for a
    /// pack type the switch does not handle.
    /// </summary>
    public int freeResurrectDistance = 1000;
    public bool closeLevelFreeResurrect = true;

    public LevelResultShowType mDefaultLevelWinUIShowType = LevelResultShowType.Normal;
    public LevelResultShowType mDefaultLevelFailUIShowType = LevelResultShowType.Normal;
    public LevelResultShowType mDefaultRewardUIShowType = LevelResultShowType.Normal;
    public LevelRewardType mDefaultActivityType = LevelRewardType.None;
    public int mDefaultActivityChallengeTimes = 2;
    public bool checkStarConditioin = false;
    public bool openNomalPushBeforeGame = false;
    public bool openNormalPushAfterGame = false;
    /// <summary>
    /// Fallback for GetShowPushRate when the server has no numeric "showPushRateV1".
    /// </summary>
    public int showPushRate = 30;
    public bool mKeepLevelPositioinStart = true;
    public bool useShortResurrectUI = false;
    public bool showReplayDialogAtEnd = false;


    public int redPaperLevelId = 3;
    public int bossActvitityLevelId = 5;

    public PushControl mPushControl = PushControl.关闭;

    public PackType mPackType = PackType.第一版本;
    /// <summary>
    /// Filled by LoadPlayerSkillCfg, keyed by each skill's itemId; it is rebuilt only when a load
    /// returns at least one entry.
    /// </summary>
    public Dictionary<int, PlayerSkill> playerSkills = new Dictionary<int, PlayerSkill>();
    /// <summary>
    /// Filled by LoadPlayerSkillLevelCfg, keyed by levelId, with the same keep-if-empty rule as
    /// playerSkills.
    /// </summary>
    public Dictionary<int, PlayerSKillLevelCfg> playerSkillLevels = new Dictionary<int, PlayerSKillLevelCfg>();

    public int EndLessUnLockLevel = 5;
    public int CompetitionLevelLock = 1;
    public bool IsPure
    {
        get
        {
            return GameDataManager.getCurrentChannel() == GameChannel.兔子粒子工坊;
        }
    }
    /// <summary>
    /// Whether the save already held the "itemNum106" key when Awake ran; FixData uses it to decide
    /// whether to move the two old role items.
    /// </summary>
    private bool isNewVersion = false;
    /// <summary>
    /// The saved "fix_role_id_prop" value from before this launch: Awake reads it and then writes
    /// 1, so it is 0 only on a launch where the key had not been saved yet.
    /// </summary>
    private int fixVersion = -1;
    public string mDdefalutGiftV2PushRates = "20_20_0_20_20_20_0";
    private void Awake()
    {
        // Both markers are reset to 0 on each launch.
        PlayerUtils.Save("levelMapActivityGift", 0);
        PlayerUtils.Save("levelResultActivityGift", 0);

        // The read must come before the Save on the next line; otherwise fixVersion would always
        // be 1 and FixData would lose the first-launch signal.
        fixVersion = PlayerUtils.GetInt("fix_role_id_prop", 0);
        PlayerUtils.Save("fix_role_id_prop", 1);
        // Captured before Start runs FixData, which may add item 106 and would change the result
        // if checked later.
        isNewVersion = PlayerUtils.HasKey("itemNum106");
        instance = this;

        // Each case overwrites the Inspector values of the result-UI, push, resurrect and activity
        // fields as a group. The default case leaves all of them as set in the Inspector.
        // GameOverShowState is written here because GetPushType reads it back when the push type
        // is server-controlled.
        switch (mPackType)
        {
            // This pack case sets no guide progress, dialogs in the main UI, no free-resurrect
            // distance, Normal result panels, pushes after the game only, and a random activity
            // reward.
            case PackType.第一版本:
                {
                    showGuidProgress = false;
                    showDialogInMainUI = true;
                    freeResurrectDistance = 0;
                    closeLevelFreeResurrect = true;
                    showReplayDialogAtEnd = false;
                    mDefaultLevelWinUIShowType = LevelResultShowType.Normal;
                    mDefaultLevelFailUIShowType = LevelResultShowType.Normal;
                    mDefaultRewardUIShowType = LevelResultShowType.Normal;
                    openNomalPushBeforeGame = false;
                    openNormalPushAfterGame = true;
                    mDefaultActivityType = LevelRewardType.Random;
                    mGameOverPushType = GameOverPushType.配置文件和随机推送;
                    // Writes -2 instead of the enum value, as the other cases that use this push
                    // type also do.
                    GameDataManager.setVal(G_DataType.GameOverShowState, -2);

                    mKeepLevelPositioinStart = true;
                    useShortResurrectUI = false;
                    checkStarConditioin = false;

                    mPushControl = PushControl.打开;
                }
                break;
            // This pack case and the next one differ only in showReplayDialogAtEnd. Both use Extra
            // result panels, a 1000 free-resurrect distance, the big-wheel activity and no
            // game-over push.
            case PackType.兔八哥:
                {
                    showGuidProgress = true;
                    showDialogInMainUI = false;
                    freeResurrectDistance = 1000;
                    closeLevelFreeResurrect = false;
                    showReplayDialogAtEnd = true;
                    mDefaultLevelWinUIShowType = LevelResultShowType.Extra;
                    mDefaultLevelFailUIShowType = LevelResultShowType.Extra;
                    mDefaultRewardUIShowType = LevelResultShowType.Extra;
                    openNomalPushBeforeGame = false;
                    openNormalPushAfterGame = true;
                    mDefaultActivityType = LevelRewardType.BigWheel;
                    mGameOverPushType = GameOverPushType.不推送;
                    // This case stores the enum's own value, which differs from the -2 written by
                    // the cases that use the other push type.
                    GameDataManager.setVal(G_DataType.GameOverShowState, (int)mGameOverPushType);

                    mKeepLevelPositioinStart = true;
                    useShortResurrectUI = false;
                    checkStarConditioin = true;

                    mPushControl = PushControl.打开;
                }
                break;
            case PackType.西西:
                {
                    showGuidProgress = true;
                    showDialogInMainUI = false;
                    freeResurrectDistance = 1000;
                    closeLevelFreeResurrect = false;
                    showReplayDialogAtEnd = false;
                    mDefaultLevelWinUIShowType = LevelResultShowType.Extra;
                    mDefaultLevelFailUIShowType = LevelResultShowType.Extra;
                    mDefaultRewardUIShowType = LevelResultShowType.Extra;
                    openNomalPushBeforeGame = false;
                    openNormalPushAfterGame = true;
                    mDefaultActivityType = LevelRewardType.BigWheel;
                    mGameOverPushType = GameOverPushType.不推送;
                    GameDataManager.setVal(G_DataType.GameOverShowState, (int)mGameOverPushType);

                    mKeepLevelPositioinStart = true;
                    useShortResurrectUI = false;
                    checkStarConditioin = true;

                    mPushControl = PushControl.打开;
                }
                break;
            // This pack case turns off both normal pushes, does not keep the level start position,
            // and uses the short resurrect UI.
            case PackType.优惠计费点包:
                {
                    showGuidProgress = false;
                    showDialogInMainUI = false;
                    freeResurrectDistance = 0;
                    closeLevelFreeResurrect = true;
                    showReplayDialogAtEnd = false;
                    mDefaultLevelWinUIShowType = LevelResultShowType.Normal;
                    mDefaultLevelFailUIShowType = LevelResultShowType.Normal;
                    mDefaultRewardUIShowType = LevelResultShowType.Normal;
                    openNomalPushBeforeGame = false;
                    openNormalPushAfterGame = false;
                    mDefaultActivityType = LevelRewardType.Random;
                    mGameOverPushType = GameOverPushType.配置文件和随机推送;
                    GameDataManager.setVal(G_DataType.GameOverShowState, -2);

                    mKeepLevelPositioinStart = false;
                    useShortResurrectUI = true;
                    checkStarConditioin = false;

                    mPushControl = PushControl.打开;
                }
                break;
            // The only case that sets needServereControl, so with this pack type the getters that
            // check it read their server keys. It also restricts push control to a different
            // PushControl value.
            case PackType.最终定制版:
                {
                    showGuidProgress = true;
                    showDialogInMainUI = true;
                    freeResurrectDistance = 1000;
                    closeLevelFreeResurrect = false;
                    showReplayDialogAtEnd = false;
                    mDefaultLevelWinUIShowType = LevelResultShowType.Extra;
                    mDefaultLevelFailUIShowType = LevelResultShowType.Extra;
                    mDefaultRewardUIShowType = LevelResultShowType.Extra;
                    openNomalPushBeforeGame = false;
                    openNormalPushAfterGame = false;
                    mDefaultActivityType = LevelRewardType.Random;
                    mGameOverPushType = GameOverPushType.配置文件和随机推送;
                    GameDataManager.setVal(G_DataType.GameOverShowState, -2);

                    mKeepLevelPositioinStart = false;
                    useShortResurrectUI = false;
                    checkStarConditioin = true;
                    needServereControl = true;

                    mPushControl = PushControl.单新手礼包;

                }
                break;
            default:
                break;
        }

        // When the start position is not kept, the stand position is restored from a saved item
        // count, which needs ItemManager and ModelLevelManager instances to exist already.
        if (!mKeepLevelPositioinStart)
        {
            ModelLevelManager.instance.CurBearStandAt = ItemManager.instance.GetItem(ItemID.当前熊猫站位数).Count;
        }


        // Registered here and removed in OnDestroy; without that removal the dispatcher would keep
        // calling a destroyed object.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItmeAdded);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgraded);
        // Keeps this object alive across scene loads, which the static instance relies on.
        GameObject.DontDestroyOnLoad(gameObject);
        int lastVerCode = PlayerUtils.GetInt("current_version", 0);
        isUpdate = false;
        // A missing key reads as 0, so a fresh install also counts as an update, because 0 differs
        // from CurVerCode (3).
        if (lastVerCode != CurVerCode)
        {
            PlayerUtils.Save("current_version", CurVerCode);
            isUpdate = true;
        }
        UIGameConfig.isCTCard = checkCTCard;

        UIManager.instance.AlertTipPanel.layer = LayerMask.NameToLayer("UIH");
    }

    private void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItmeAdded);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgraded);
    
    }

    void Start()
    {
        // The same callback type is registered for both the payment and the currency-cost
        // callbacks.
        PaymentManager.instance.RegisterCallBack(new OnPaymentCallBackImpl());
        PaymentManager.instance.RegisterCostCurrencyCallback(new OnPaymentCallBackImpl());
        PetManager.SharedPetManager().Initialize(new PetInfImpl());
        // OnLoginSuccess runs when the package list arrives, and again through the Invoke three
        // seconds below.
        AldeniaSDK.OnGotPackageListData += OnLoginSuccess;
        UIBigWheelManager.instance.RegisterInf(new BigWheelInfImp());
        RiderManager.Initialize();
        SkillConfigManager.Initialize();
        PropPageManager.Init();
        RoleManager.instance.Initialize();
        PayConfigManager.Initialize();
        ModelLevelManager.instance.Initialize();
        ModelLevelUIController.ModelLevelImpl = new UI_LevelModelInter();
        TaskManager.instance.SetInterface(new TaskUIImp());
        
        // The three config loads share the OnCfgUpgradeResult callback, which reloads whichever
        // config name it is given.
        LoadLotteryCfg();
        LoadPlayerSkillCfg();
        LoadPlayerSkillLevelCfg();
        VIPManager.Init(new VIPInfImp());
        AldeniaManager.instance.RegisterUIInf(this);
        PushManager.Initialize();
        LevelGiftManager.Initialize();
        // Must run after ItemManager is usable and after Awake has captured fixVersion and
        // isNewVersion.
        FixData();
        ActivityManager.Instance.ClearCache();
        ActivityManager.Instance.Initialize();
        WeaponManager.instance.Initialize();
        // Invoke looks the method up by name, so renaming OnLoginSuccess would silently stop this
        // delayed call.
        Invoke("OnLoginSuccess", 3);

        // Tops up the resurrect item to a single unit when the player has none; a positive count
        // is left unchanged.
        if (ItemManager.instance.GetItem(ItemID.复活道具数量).Count <= 0) {
            ItemManager.instance.AddItem(ItemID.复活道具数量,1);
        }
       
    }

    private void OnLoginSuccess()
    {
        OnLogin();
    }

    /// <summary>
    /// 检查VIP等级礼包状态 当天是否已经发放
    /// </summary>
    bool hasGiveBossCoupon {
        get {
            System.DateTime dt = System.DateTime.Now;
            string today = dt.Year + "_" + dt.Month + "_" + dt.Day + "_vip_coupon__";

            return PlayerUtils.GetInt(today, 0) == 1;
        }
        set {
            System.DateTime dt = System.DateTime.Now;
            string today = dt.Year + "_" + dt.Month + "_" + dt.Day + "_vip_coupon__";
            PlayerUtils.Save(today, value ? 1 : 0);
        }
    }

    private void OnLogin()
    {
    }

    void GiveVipConpon()
    {
        // Stays 1 when the config is empty, when no entry matches, or when parsing throws.
        int cntToAdd = 1;
        int level = ItemManager.instance.GetItem(ItemID.VIP可用等级).Level;
        string config = ActivityManager.Instance.VIPBossCoupon;
        if (!string.IsNullOrEmpty(config)) {
            try {
                // The config is a comma list of "level_count" pairs. The first pair whose level is
                // -1 or equals the player's VIP level wins. Example: "-1_2,3_5" at VIP level 3
                // gives 2, because the -1 entry comes first and matches.
                string[] cntsAtLevels = config.Split(',');
                int mLevel = -1;
                foreach (string item in cntsAtLevels) {
                    mLevel = int.Parse(item.Split('_')[0]);
                    if (mLevel == -1 || mLevel == level) {
                        cntToAdd = int.Parse(item.Split('_')[1]);
                        break;
                    }
                }
            } catch {
                cntToAdd = 1;
            }
        }


        ItemManager.instance.AddItem((int)ItemID.BOSS关卡券, cntToAdd);
        // The message includes the VIP level only when more than one coupon was given.
        if (cntToAdd > 1) {
            UIManager.instance.showAlertTip(level + "级VIP用户每天奖励BOSS兑换券 x" + cntToAdd);
        } else {
            UIManager.instance.showAlertTip("VIP用户每天奖励BOSS兑换券 x" + cntToAdd);
        }
        // Marks today as done so that hasGiveBossCoupon reads true until the local date changes.
        hasGiveBossCoupon = true;
    }

    private const string KEY_COUNT = "itemNum";
    private const string KEY_LEVEL = "itemLevel";
    /// <summary>
    /// Moves items saved by an older item layout into the current ItemIDs, reading old values
    /// straight from PlayerUtils through GetOldItemInfo.
    /// </summary>
    private void FixData()
    {
        // Read before the Save so this launch can tell whether the flag existed already.
        int powerfixversion= PlayerUtils.GetInt("fixflag_1",0);
        PlayerUtils.Save("fixflag_1", 1);
        // Skips the migration only when both markers existed before this launch. On the first
        // launch with either marker missing, the whole migration runs.
        if(powerfixversion>0&&fixVersion>=1)
        {
            return;
        }

        // Saves without "itemNum106" hold the two old role items, which are moved to items 103 and
        // 106 below.
        if (!isNewVersion)
        {
            Item oldRole1 = ItemManager.instance.GetItem((int)ItemID.主角1);
            // Count and level are copied before the item is reset, because the reset below changes
            // the values read back from ItemManager.
            int cnt1 = oldRole1.Count;
            int lvl1 = oldRole1.Level;

            // Adding the negative of the current count brings it to 0; the level is then set back
            // to 1.
            ItemManager.instance.AddItem(oldRole1.itemId, -oldRole1.Count);
            ItemManager.instance.UpgradeItemTo(oldRole1.itemId, 1);

            Item oldRole2 = ItemManager.instance.GetItem((int)ItemID.主角2);
            int cnt2 = oldRole2.Count;
            int lvl2 = oldRole2.Level;

            ItemManager.instance.AddItem(oldRole2.itemId, -oldRole2.Count);
            ItemManager.instance.UpgradeItemTo(oldRole2.itemId, 1);

            // The old level carries over only if the player owned the old role. Item 103 is
            // created with one unit if missing, so that UpgradeItemTo has an owned item to act on.
            if (cnt1 > 0)
            {
                if (ItemManager.instance.GetItem(103).Count <= 0)
                {
                    ItemManager.instance.AddItem(103, 1);
                }
                ItemManager.instance.UpgradeItemTo(103, lvl1);
                
            }
            if (cnt2 > 0)
            {
                if (ItemManager.instance.GetItem(106).Count <= 0)
                {
                    ItemManager.instance.AddItem(106, 1);
                }
                ItemManager.instance.UpgradeItemTo(106, lvl2);
            }
        }

        // Each legacy id with a positive saved count grants one unit of the matching role item. A
        // migration run that happens again would grant it again.
        Item item1 = GetOldItemInfo(901);
        if (item1.Count > 0)
        {
            ItemManager.instance.AddItem(ItemID.主角1, 1);
        }
        Item item2 = GetOldItemInfo(902);
        if (item2.Count > 0)
        {
            ItemManager.instance.AddItem(ItemID.主角2, 1);
        }

        Item item4 = GetOldItemInfo(904);
        if (item4.Count > 0)
        {
            ItemManager.instance.AddItem(ItemID.主角4, 1);
        }
        Item item5 = GetOldItemInfo(905);
        if (item5.Count > 0)
        {
            ItemManager.instance.AddItem(ItemID.主角5, 1);
        }

        Item item7 = GetOldItemInfo(907);
        if (item7.Count > 0)
        {
            ItemManager.instance.AddItem(ItemID.主角7, 1);
        }
    }
    /// <summary>
    /// Builds a standalone Item from the raw legacy keys "itemNum&lt;id&gt;" and
    /// "itemLevel&lt;id&gt;", without going through ItemManager. Example: id 901 reads "itemNum901"
    /// and "itemLevel901".
    /// </summary>
    private Item GetOldItemInfo(int itemId)
    {
        string countKey = KEY_COUNT + itemId;
        string levelKey = KEY_LEVEL + itemId;

        // The defaults are encoded forms of "0" and "1", so a missing key decodes to count 0 and
        // level 1.
        string cntData = PlayerUtils.GetString(countKey, MD5Code.Encode("0"));
        string lvlData = PlayerUtils.GetString(levelKey, MD5Code.Encode("1"));

        Item item = new Item();
        item.itemId = itemId;
        // An empty stored string is treated as 0 for the count, and below also 0 for the level,
        // rather than being decoded.
        if (string.IsNullOrEmpty(cntData))
        {
            item.Count = 0;
        }
        else
        {
            item.Count = int.Parse(MD5Code.Decode(cntData));
        }

        if (string.IsNullOrEmpty(lvlData))
        {
            item.Level = 0;
        }
        else
        {
            item.Level = int.Parse(MD5Code.Decode(lvlData));
        }


        return item;
    }

    #region  load package


    
    /// <summary>
    /// Static, so it survives scene loads and any component instance; LoadLotteryCfg replaces its
    /// contents.
    /// </summary>
    public static List<LotteryItem> lotteryItems = new List<LotteryItem>();
    private void LoadLotteryCfg()
    {
        List<LotteryItem> l=new List<LotteryItem>();
        // Loaded into a fresh list first, so a failed or empty load leaves the previous entries in
        // place.
        FileUtil.loadConfig("lottery", ref l, OnCfgUpgradeResult, false);
        if(l!=null&&l.Count>0)
        {
            lotteryItems.Clear();
            lotteryItems.AddRange(l);
        }
    }

    private const string PlayerSkillCfgName = "player_skill_cfg";
    public const  int Score_Skill_Id = 171;
    public const int Coin_Skill_Id = 170;
    /// <summary>
    /// Each entry has Init called on it before it is stored, so the dictionary holds only
    /// initialised skills. Dictionary.Add throws on a repeated itemId, so ids in the config must be
    /// unique.
    /// </summary>
    private void LoadPlayerSkillCfg()
    {
        List<PlayerSkill> l = new List<PlayerSkill>();
        FileUtil.loadConfig(PlayerSkillCfgName, ref l, OnCfgUpgradeResult,false);
        if (l != null && l.Count > 0)
        {
            playerSkills.Clear();
            int len = l.Count;
            PlayerSkill item;
            for (int i = 0; i < len; i++)
            {
                item = l[i];
                item.Init();
                playerSkills.Add(item.itemId, item);
            }
        }
    }

    private const string PlayerSkillLevelCfgName = "player_skill_level_cfg";
    /// <summary>
    /// Entries are keyed by levelId, and Add throws on a repeated levelId, which leaves the
    /// dictionary partly filled.
    /// </summary>
    private void LoadPlayerSkillLevelCfg()
    {
        List<PlayerSKillLevelCfg> l = new List<PlayerSKillLevelCfg>();
        FileUtil.loadConfig(PlayerSkillLevelCfgName, ref l, OnCfgUpgradeResult, false);
        if (l != null && l.Count > 0)
        {
            playerSkillLevels.Clear();
            int len = l.Count;
            PlayerSKillLevelCfg item;
            for (int i = 0; i < len; i++)
            {
                item = l[i];
                playerSkillLevels.Add(item.levelId, item);
            }
        }
    }
  

    /// <summary>
    /// Passed to each loadConfig call. Any other config name is ignored.
    /// </summary>
    public void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == "lottery")
        {
            LoadLotteryCfg();
        }
        else if (cfgName == PlayerSkillCfgName)
        {
            LoadPlayerSkillCfg();
        }else if(cfgName == PlayerSkillLevelCfgName)
        {
            LoadPlayerSkillLevelCfg();
        }
    }

    #endregion

    public GameObject InitializeObj(GameObject obj)
    {
        return Instantiate(obj) as GameObject;
    }

    
    public void TestPropGift()
    {
        OnPayByBossBuyBullet(0, true);
    }

    /// <summary>
    /// With a dialog requested and IsPure true, it returns before pausing, so the game keeps
    /// running. In every other case the game is paused and left to the opened UI to resume.
    /// </summary>
    public  void OnPayByBossBuyBullet(int _count, bool showDialog)
    {
        if (showDialog && IsPure)
        {
            return;
        }
        LTUIInterface.instance.PauseGame();
        if (showDialog)
        {
            NoticeBuyBulletUI.Show(-1);
        }
        else
        {
            PushUI.ShowPageAsPayDialog(PushType.Prop, -1, -1);
        }

    }

    /// <summary>
    /// Confirming starts the "propgift" purchase; declining resumes the game that
    /// OnPayByBossBuyBullet paused.
    /// </summary>
    void OnConfirmBuyBulletResult(bool result)
    {
        if (result)
        {
            PaymentManager.instance.StartPayByTag(-1, "propgift", 1);
        }
        else
        {
            LTUIInterface.instance.ResumeGame();
        }
    }

    /// <summary>
    /// Resumes regardless of whether the purchase succeeded; the two int parameters are not read.
    /// </summary>
    void OnBuyPropResult(bool result, int param1, int param2)
    {
        LTUIInterface.instance.ResumeGame();
    }

    /// <summary>
    /// With no server list, every level counts as a push level; with a list, only the listed level
    /// ids do.
    /// </summary>
    public  bool IsPushSDK(int levelId)
    {
        if (ServerData.autoPayPropLevelIds != null)
        {
            return ServerData.autoPayPropLevelIds.Contains(levelId);
        }
        return true;
        
    }
    /// <summary>
    /// Prepares GameDataManager and LTUIInterface for a run with the given role. The pet and rider
    /// are cleared first if their models are not present, so the PetId_ID and RiderId values
    /// written below already hold -1 for them.
    /// </summary>
    public void SaveGameData(int roleId)
    {
        Item roleItem = ItemManager.instance.GetItem(roleId);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);

        LTUIInterface.instance.IsTestPet = false;
        LTUIInterface.instance.DisCheck = 1;
        LTUIInterface.instance.IsPre1000 = true;
        int petId=PetManager.SharedPetManager().m_OnBoatPetId;
        // A pet id of -1 means no pet; the rider check below treats any id of 0 or less as no
        // rider.
        if (petId != -1)
        {
            if (!PetModelManager.SharedPetModelManager().HasPetModel(petId))
            {
                PetManager.SharedPetManager().m_OnBoatPetId = -1;
                UIManager.instance.showAlertTip("宠物未下载，请重新召唤");
            }
        }

        int riderId = RiderManager.instance.curRiderId;
        if (riderId > 0)
        {
            if (!RiderModelManager.Instance.HasRiderModel(riderId))
            {
                RiderManager.instance.curRiderId = -1;
                UIManager.instance.showAlertTip("坐骑未下载，请重新召唤");
            }
        }

        RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleItem.itemId, roleItem.Level);


        GameDataManager.setVal(G_DataType.VISITED_ID, roleItem.itemId);
        GameDataManager.setVal(G_DataType.PetId_ID, PetManager.SharedPetManager().m_OnBoatPetId);
        GameDataManager.setVal(G_DataType.ROLE_BLOOD, roleLevelAttr.blood);
        GameDataManager.setVal(G_DataType.ROLE_DEFENSE, roleLevelAttr.blood);
        GameDataManager.setVal(G_DataType.ROLE_SKIN, roleAttr.SelectedSkin);
        GameDataManager.setVal(G_DataType.RiderId, RiderManager.instance.curRiderId);
        GameDataManager.setVal(G_DataType.WeaponId, WeaponManager.instance.CurrentWeaponId);
        LTUIInterface.instance.SelectRole(roleItem.itemId);
    }

    /// <summary>
    /// Banks the round through the parameterless SaveGameData before the run panels are hidden, and
    /// sends the play log with the result.
    /// </summary>
    public void DoSthAfterGameOver(bool isWin)
    {
        instance.SaveGameData();
        UI_ModelLevelGamePanel.Hide(true, false);
        UIManager.instance.HidePanel("ResurrectPanel", false);
        PushUI.Hide(false);
        UIManager.instance.HidePanel("BearGameRunPanel", true);
        UIActivityGamePanel.Hide();
        AldeniaManager.instance.logSender.sendPlayLog(isWin);
        
        // Resets today's "newgiftforresurrect_result_" flag to 0 after every game over; the key
        // uses the same unpadded year_month_day format as the coupon key.
        System.DateTime cur = System.DateTime.Now;
        string today = cur.Year + "_" + cur.Month + "_" + cur.Day;
        string key = "newgiftforresurrect_result_" + today;
        PlayerUtils.Save(key, 0);
    }

    /// <summary>
    /// Only item 803 is handled; its new level is passed on as the VIP level whose bound reward is
    /// checked.
    /// </summary>
    public void OnItemUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemEvt = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(itemEvt.itemId);
        if (item.itemId == 803) {
            CheckVipBindData(item.Level);
        }
    }

    /// <summary>
    /// Grants the item bound to a VIP level once per level, tracked by
    /// "vip_bind_reward_for_level_&lt;level&gt;". The flag is also set when no VipMessage exists
    /// for the level. If anything throws before the Save, the flag stays 0 and the grant is tried
    /// again on the next call.
    /// </summary>
    void CheckVipBindData(int vipLevel)
    {
        try 
        {

            if (PlayerUtils.GetInt("vip_bind_reward_for_level_" + vipLevel, 0) == 0) {
               
                VipMessage vip = VIPManager.getMessage(vipLevel);
                if (vip != null) {
                    // Creates the bound item with one unit if the player has none, so the level
                    // check below has an owned item to compare.
                    if (ItemManager.instance.GetItem(vip.bindItemId).Count <= 0) {

                        ItemManager.instance.AddItem(vip.bindItemId, 1);
                    }
                    if (ItemManager.instance.GetItem(vip.bindItemId).Level < vip.bindItemLevel) {
                        ItemManager.instance.UpgradeItem(vip.bindItemId, vip.bindItemLevel);
                    }
                    UIManager.instance.ShowAlertTip("获得 " + ItemManager.instance.GetItem(vip.bindItemId).name,0,1.5f, new Vector3(0,400,-500),new Vector3(0,440,-500),new Vector3(0,440,-500)); 
                }
                
            }
            PlayerUtils.Save("vip_bind_reward_for_level_" + vipLevel, 1);
        }
        catch (System.Exception)
        {
            Debug.Log("关联VIP物品报错");
        }
       
    }

    /// <summary>
    /// When an item count changes, fills an empty slot (no current rider, pet or skin) with the new
    /// item, and raises role items to their minimum level. The tag checks come first, so item 803
    /// reaches its branch only if its tag is none of the four.
    /// </summary>
    public void OnItmeAdded(object sender, GameEvent evt)
    {
        ItemCountChangeEvent itemEvt = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(itemEvt.itemId);
        if (item.tag == "rider")
        {
            // Auto-selects the new rider only when none is selected and its model is present; an
            // existing choice is never replaced.
            if (RiderManager.instance.curRiderId < 0)
            {
                if (RiderModelManager.Instance.HasRiderModel(item.itemId))
                {
                    RiderManager.instance.curRiderId = item.itemId;
                }
            }
        }
        else if (item.tag == "pet")
        {
            if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
            {
                if (PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
                {
                    PetManager.SharedPetManager().m_OnBoatPetId = item.itemId;
                }
            }
        }
        else if (item.tag == "skin")
        {
            int index = -1;
            // findSkinOwner returns the role id and fills index with the skin's position; that
            // position is stored as SelectedSkin only when the role has no skin selected yet.
            int ownerId = RoleManager.instance.findSkinOwner(item.itemId, ref index);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(ownerId);
            if (roleAttr.SelectedSkin < 0)
            {
                roleAttr.SelectedSkin = index;
            }
        }else if(item.tag == "role")
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
            // Uses <=, so a role already at its minimum level is also passed to UpgradeItemTo with
            // that same level.
            if(item.Level <= roleAttr.minLevel)
            {
                ItemManager.instance.UpgradeItemTo(item.itemId, roleAttr.minLevel);
            }
        }else if(item.itemId == 803) {
            CheckVipBindData(1);
        }
    }


    public void ShowAlertTip(string message)
    {
        UIManager.instance.showAlertTip(message);
    }

    public void ShowPanel(string panelName, int depth = 0)
    {
        UIManager.instance.ShowPanel(panelName, depth);
    }

    
    /// <summary>
    /// Only the two pack types named here read "levelWinShowType" from the server; every other pack
    /// type returns the default chosen in Awake. The two methods after this one follow the same
    /// rule with their own keys.
    /// </summary>
    public LevelResultShowType GetLevelWinShownType(LevelResultShowType defaultVal)
    {
        if (mPackType == PackType.西西 || mPackType == PackType.兔八哥)
        {
            return (LevelResultShowType)GetIntParam("levelWinShowType", (int)mDefaultLevelWinUIShowType);
        }
        else
        {
            return mDefaultLevelWinUIShowType;
        }
    }
    public LevelResultShowType GetLevelFailShowType(LevelResultShowType defaultVal)
    {
        if (mPackType == PackType.西西 || mPackType == PackType.兔八哥)
        {
            return (LevelResultShowType)GetIntParam("levelFailShowType", (int)mDefaultLevelFailUIShowType);
        }
        else
        {
            return mDefaultLevelFailUIShowType;
        }
    }
    public LevelResultShowType GetRewardShowType(LevelResultShowType defaultVal)
    {
        if (mPackType == PackType.西西 || mPackType == PackType.兔八哥)
        {
            return (LevelResultShowType)GetIntParam("levelRewardShowType", (int)mDefaultRewardUIShowType);
        }
        else
        {
            return mDefaultRewardUIShowType;
        }
    }

    /// <summary>
    /// Defaults to CloneItem(2, 1000). A server value of the form "itemId_count" replaces it only
    /// when both parts parse and are positive. Example: "5_20" gives CloneItem(5, 20), while "5_0"
    /// keeps the default.
    /// </summary>
    public Item GetCardVipReward()
    {
        string reward = GetStringParam("cardVipReward", "");
        Item item = ItemManager.instance.CloneItem(2, 1000);
        if (!string.IsNullOrEmpty(reward))
        {
            string[] reArray = reward.Split('_');
            if (reArray.Length >= 2)
            {
                int itemId = -1;
                int count = 0;
                if (int.TryParse(reArray[0],out itemId) && int.TryParse(reArray[1],out count))
                {
                    if (itemId > 0 && count > 0)
                    {
                        item = ItemManager.instance.CloneItem(itemId, count);
                    }
                }
            }
        }

        return item;

    }

    public GameObject getPanel(string panelName)
    {
        return UIManager.instance.GetPanel(panelName);
    }

    /// <summary>
    /// All three arguments are ignored; every call opens the same panel.
    /// </summary>
    void UIInf.showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "")
    {
        UIManager.instance.ShowPanel("NoNetworkAlertView", 0);//显示“网络延时”弹窗
    }

    public bool isGaming()
    {
        return Application.loadedLevelName == "";
    }

    #region  界面引导
    /// <summary>
    /// Same lookup as GetIntParam: a missing or non-numeric "pageJumpRateInMain" returns the
    /// caller's default.
    /// </summary>
    public int getMainPageJumpRate(int defaultRate)
    {
        string strValue = "";
        if (ServerData.Dynamicparams.ContainsKey("pageJumpRateInMain"))
        {
            strValue = ServerData.Dynamicparams["pageJumpRateInMain"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            defaultRate = val;
        }
        return defaultRate;
    }

    /// <summary>
    /// A numeric value greater than 0 means true; 0 or a negative number means false; a missing or
    /// non-numeric value keeps the default.
    /// </summary>
    public bool GetIsShowCloseInJumpPage(bool defaultVal = true)
    {
        string strValue = "";
       
        if (ServerData.Dynamicparams.ContainsKey("ShowCloseInJumpPage"))
        {
            strValue = ServerData.Dynamicparams["ShowCloseInJumpPage"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            defaultVal = val > 0;
        }
        return defaultVal;
    }
    public int GetShowCloseButtonTime(int deaultTime = 3)
    {
        string strValue = "";

        if (ServerData.Dynamicparams.ContainsKey("showCloseButtonTime"))
        {
            strValue = ServerData.Dynamicparams["showCloseButtonTime"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            deaultTime = val;
        }
        return deaultTime;
    }

    public int GetJumpPageShowTimes(int defaultTimes = 6)
    {
        string strValue = "";
       
        if (ServerData.Dynamicparams.ContainsKey("jumpPageShowTimes"))
        {
            strValue = ServerData.Dynamicparams["jumpPageShowTimes"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            defaultTimes = val;
        }
        return defaultTimes;
    }

    public bool GetShowFingerInButton(bool defaultVal = false)
    {
        string strValue = "";
        if (ServerData.Dynamicparams.ContainsKey("showFinger"))
        {
            strValue = ServerData.Dynamicparams["showFinger"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            defaultVal = val > 0;
        }
        return defaultVal;
    }

    /// <summary>
    /// Negative numbers parse too, so a server value such as "-1" is returned unchanged.
    /// </summary>
    public int GetResurrectMax(int deaultVal = 50)
    {
        string strValue = "";
        if (ServerData.Dynamicparams.ContainsKey("resurrectMax"))
        {
            strValue = ServerData.Dynamicparams["resurrectMax"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            deaultVal = val;
        }
        return deaultVal;

    }
    /// <summary>
    /// Uses the server's "freeResurrectDistance" only under server control; otherwise it returns
    /// the value set in Awake.
    /// </summary>
    public int GetFreeResurrectDistance()
    {
        if (needServereControl)
        {
            return GetIntParam("freeResurrectDistance", freeResurrectDistance);
        }
        else
        {
            return freeResurrectDistance;
        }
    }
    public bool isCloseFreeLevel1()
    {
        if (needServereControl)
        {
            return GetBoolParam("isCloseFreeLevel1", closeLevelFreeResurrect);
        }
        else
        {
            return closeLevelFreeResurrect;
        }
    }



    public bool GetCloseAllColliderInVIPUI(bool defaultVal = false)
    {
        string strValue = "";
        if (ServerData.Dynamicparams.ContainsKey("closeAllColliderInVIPUI"))
        {
            strValue = ServerData.Dynamicparams["closeAllColliderInVIPUI"];
        }
        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            defaultVal = val > 0;
        }
        return defaultVal;
    }

    /// <summary>
    /// The server value is an underscore list of levels; any entry equal to level returns true, and
    /// entries that are not numbers are skipped. With no match, odd levels return true: level 3
    /// gives (3+1)%2 == 0, which is true, and level 4 gives false.
    /// </summary>
    public bool GetIsTryShowButtonInLevelDescPanel(int level)
    {
        if (ServerData.Dynamicparams.ContainsKey("showButtonInLevelDesc"))
        {
            string reVal = ServerData.Dynamicparams["showButtonInLevelDesc"];
            string[] array = reVal.Split('_');
            int len = array.Length;
            int configLevel = 0;
            for (int i = 0; i < len; i++)
            {
                if (int.TryParse(array[i], out configLevel))
                {
                    if (configLevel == level)
                    {
                        return true;
                    }
                }
            }
        }
        return ((level + 1) % 2) == 0;
    }

    public BackBtnType GetBackBtnType()
    {
        return (BackBtnType)GetIntParam("backBtnType", (int)(BackBtnType.Close));
    }
    #endregion

    /// <summary>
    /// Any recorded charge forces false, whatever the server says; otherwise "isChangeBtnPosition"
    /// decides.
    /// </summary>
    public bool ChangeButtonPosition(bool defaultVal = true)
    {
        if (PaymentManager.instance.getChargeCount() > 0)
        {
            return false;
        }
        return GetBoolParam("isChangeBtnPosition", defaultVal);
    }
    public int ChangeButtonAfterTimes(int defaultVal = 5)
    {
        return GetIntParam("changeBtnPositionAfterTime", defaultVal);
    }

    public bool ShowPlayerLevelUp(bool defaultVal = true)
    {
        return GetBoolParam("ShowLevelUp", defaultVal);
    }
    
    /// <summary>
    /// IsPure builds never show the drop box, whatever the server value.
    /// </summary>
    public bool ShowDropBox(bool defaultVal = false)
    {
        if (IsPure)
        {
            return false;
        }
        return GetBoolParam("showDropBox", defaultVal);
    }

    /// <summary>
    /// Returns the raw server string, or empty when the key is missing; callers parse it
    /// themselves.
    /// </summary>
    public string GetDropBoxRate()
    {
        string strValue = "";
        if (ServerData.Dynamicparams.ContainsKey("dropBoxRate"))
        {
            strValue = ServerData.Dynamicparams["dropBoxRate"];
        }
        return strValue;
    }

    public bool GetIsShowNormalBtnText()
    {
        return GetBoolParam("showNormalBtn", true);
    }

    /// <summary>
    /// True when either the server/field flag is on or annotations are not hidden. With no server
    /// keys at all, isHideAnnotate is false, so this returns true whatever showMoneyInTwoPriceType
    /// holds.
    /// </summary>
    public bool ShowMoneyInTwoPriceType()
    {
        return GetBoolParam("showMoneyInTwoPriceType", showMoneyInTwoPriceType) || !isHideAnnotate();
    }


    #region 价格标记

    /// <summary>
    /// The label is shown only when annotations are enabled locally, not hidden by the server, and
    /// the price is positive. For a type without a case, the label is activated but its text is
    /// left unchanged.
    /// </summary>
    public void TryShowSimplePaymentNote(UILabel lab, float price, int lessBuy, AnnotateType type = AnnotateType.Money)
    {
        if (lab != null)
        {
            if (showAnnotate && price > 0 && !isHideAnnotate())
            {
                string strType = "";

                lab.gameObject.SetActive(true);

                switch (type)
                {
                    case AnnotateType.Money:
                        {
                            strType = price + "元";
                        }
                        break;
                    case AnnotateType.Diamond:
                        {
                            strType = price + "钻石";
                        }
                        break;
                    case AnnotateType.Coin:
                        {
                            strType = price + "金币";
                        }
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrEmpty(strType))
                {
                    strType = "价格" + strType;
                    lab.text = strType;
                }
            }
            else
            {
                lab.gameObject.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Unlike TryShowSimplePaymentNote, a type without a case writes an empty string to the label
    /// after activating it.
    /// </summary>
    public void TryShowPaymentNote(UILabel lab, float price, int lessBuy = -1, AnnotateType type = AnnotateType.Money)
    {
        if (lab != null)
        {
            if (showAnnotate && price > 0 && !isHideAnnotate())
            {
                lab.gameObject.SetActive(true);
                string desc = "";

                switch (type)
                {
                    case AnnotateType.Money:
                        {
                            desc = "价格" + price + "元";
                        }
                        break;
                    case AnnotateType.Diamond:
                        {
                            desc = "价格" + price + "钻石";
                        }
                        break;
                    case AnnotateType.Coin:
                        {
                            desc = "价格" + price + "金币";
                        }
                        break;
                    default:
                        break;
                }
                lab.text = desc;
            }
            else
            {
                lab.gameObject.SetActive(false);
            }
        }
    }

    public void TryShowMulPaymentNote(UILabel lab, string text)
    {
        if (lab != null)
        {
            if (showAnnotate && !string.IsNullOrEmpty( text) && !isHideAnnotate())
            {
                lab.gameObject.SetActive(true);
                lab.text = text;
            }
            else
            {
                lab.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The price comes from the first entry of the charge item's content. The label is hidden
    /// whenever that entry, its config or the display conditions are missing. With a null label,
    /// nothing is changed even though the lookup still runs.
    /// </summary>
    public void TryShowGfitPaymentNote(UILabel lab, string tag)
    {
        string desc = "";

        ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(tag);

        if (lab != null)
        {
            if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count>0)
            {
                int chargeId = chargeItem.content[0].chargeId;
                chargeConfig config = PaymentManager.instance.getChargeItem(chargeId);
                if (config != null)
                {
                    if (showAnnotate && config.money > 0 && !isHideAnnotate())
                    {
                        lab.text = desc + config.money + "元";
                        lab.gameObject.SetActive(true);
                    }
                    else
                    {
                        lab.gameObject.SetActive(false);
                    }
                }
                else
                {
                    lab.gameObject.SetActive(false);
                }
            }
            else
            {
                lab.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Returns "" when the tag or its config is missing, and also when annotations are disabled or
    /// the price is not positive.
    /// </summary>
    public string GetGiftPaymentNote(string tag)
    {
        string desc = "";

        ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(tag);

        if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count>0)
        {
            int chargeId = chargeItem.content[0].chargeId;
            chargeConfig config = PaymentManager.instance.getChargeItem(chargeId);
            if (config != null)
            {
                if (showAnnotate && config.money > 0 && !isHideAnnotate())
                {
                    desc = config.money + "元";
                }

                return desc;
            }
        }

        return "";

    }

    public bool CheckGiftIsBuy(string tag)
    {

        // Uses only the first content entry's chargeId; any recorded successful payment for it
        // counts as bought.
        ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(tag);
       
            int chargeId = chargeItem.content[0].chargeId;
            // 判断该礼包是否已经买过
            if (PaymentManager.instance.GetPaySuccessTimes(chargeId) > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
       
    }

    /// <summary>
    /// A coin price takes priority over a diamond price, and a money price is appended after "或".
    /// Example: 500 coins, 10 diamonds and 6 money give "500金币或6元"; only a diamond price of 10
    /// gives "10钻石".
    /// </summary>
    public string GetAnnotateText(PayConfigItem payItem, bool simple = false)
    {
        if (payItem == null)
        {
            return "";
        }

        string resultText = "";

        if (payItem.priceInCoin > 0)
        {
            resultText += payItem.priceInCoin + "金币";
        }
        else if (payItem.priceInDiamond > 0)
        {
            resultText += payItem.priceInDiamond + "钻石";
        }

        if (payItem.priceInMoney > 0)
        {
            if (!string.IsNullOrEmpty(resultText))
            {
                resultText += "或";
            }

            resultText += payItem.priceInMoney + "元";
        }
        return resultText;
    }

    bool isHideAnnotate()
	{
		bool reval = GetBoolParam("isHideAnnotate",false);
		return reval;
	}
    #endregion

    public bool ShowGuidProgress()
    {
        return GetBoolParam("showGuid", showGuidProgress);
    }

    public bool GetRandomRole(bool defaultVal = true)
    {
        // The IsCX channel and IsPure builds always return false before the server key is checked.
        if (AldeniaManager.instance.aldeniaSDK.IsCX() || IsPure)
        {
            return false;
        }
        return GetBoolParam("randomRole", defaultVal);
    }

  
    public bool GetShowReplayDiamondAtEnd()
    {
        if (needServereControl)
        {
            return GetBoolParam("showReplayDialogAtEnd", showReplayDialogAtEnd);
        }
        else
        {
            return showReplayDialogAtEnd;
        }
       
    }

    #region  活动模式字段获取

    /// <summary>
    /// "activityReward" has the form "type_times", and this reads the first field as the enum
    /// value. Example: "2_3" gives (LevelRewardType)2, while an empty or non-numeric first field
    /// keeps mDefaultActivityType.
    /// </summary>
    public LevelRewardType GetActivityLevelRewardType()
    {
        if (needServereControl)
        {
            LevelRewardType type = mDefaultActivityType;
            string param = GetStringParam("activityReward", "");
            if (!string.IsNullOrEmpty(param))
            {
                string[] arrary = param.Split('_');
                if (arrary.Length > 0)
                {
                    int val = 0;
                    if (int.TryParse(arrary[0], out val))
                    {
                        type = (LevelRewardType)val;
                    }
                }
            }

            return type;
        }
        else
        {
            return mDefaultActivityType;
        }
    }
    /// <summary>
    /// 一直准备界面点击按钮的次数
    /// </summary>
    /// <returns></returns>
    public int GetActivityLevelRewardTimes()
    {
        if (needServereControl)
        {
            int times = mDefaultActivityChallengeTimes;
            string param = GetStringParam("activityReward", "");
            if (!string.IsNullOrEmpty(param))
            {
                string[] arrary = param.Split('_');
                if (arrary.Length > 1)
                {
                    // TryParse sets times to 0 when it fails, so "2_x" gives 0 rather than the
                    // default; a value without an underscore, such as "2", keeps the default.
                    int.TryParse(arrary[1], out times);
                }
            }

            return times;
        }
        else
        {
            return mDefaultActivityChallengeTimes;
        }
    }

    #endregion

    public bool CheckStarConditioin()
    {
        return GetBoolParam("checkStarConditioin", checkStarConditioin);
    }

    public string GetActivityLevelMsg()
    {
        return GetStringParam("activityMsg", "");
    }

    public bool GetIsKeepLevelPositionStart()
    {
        return mKeepLevelPositioinStart;
    }

    public bool GetIsShowNormalPropUI()
    {
        if (needServereControl)
        {
            return GetBoolParam("showOriPropUI", openNomalPushBeforeGame);
        }
        else
        {
            return openNomalPushBeforeGame;
        }
    }

    public bool GetIsShowNormalPushUI()
    {
        if (needServereControl)
        {
            return GetBoolParam("showOriPushUI", openNormalPushAfterGame);
        }
        else
        {
            return openNormalPushAfterGame;
        }
    }

    /// <summary>
    /// Returns -1 whenever push control is not the enabled value. In server-controlled mode it
    /// returns the GameOverShowState that Awake wrote; otherwise it returns the enum's own value.
    /// </summary>
    public int GetPushType()
    {
        if (GetPushControl()!= PushControl.打开)
        {
            return -1;
        }
        if (mGameOverPushType == GameOverPushType.服务器控制)
        {
            return GameDataManager.getVali(G_DataType.GameOverShowState, false);
        }
        else
        {
            return (int)mGameOverPushType;
        }
    }

    /// <summary>
    /// The server's "pushControl" number is cast straight to the enum, overriding the value chosen
    /// in Awake.
    /// </summary>
    public PushControl GetPushControl()
    {
        int deautVal = (int)mPushControl;
        return (PushControl)GetIntParam("pushControl", deautVal);
    }

    /// <summary>
    /// The default is four underscore-separated rates, used when the server sends no
    /// "giftPushRate".
    /// </summary>
    public string GetGiftPushRate()
    {
        return GetStringParam("giftPushRate", "30_30_30_10");
    }

    public string GetGiftV2PushRate()
    {
        return GetStringParam("giftPushRateV2", "");
    }

    public int GetShowPushRate()
    {
        return GetIntParam("showPushRateV1", showPushRate);
        
    }

    public int GetResurrctLimit()
    {
        return GetIntParam("resurrectLimit", resurrectLimit);
    }

    public int GetShowGuidFingerRateInMainUI()
    {
        return GetIntParam("showGuidFingerInMainUI", 30);

    }

    public bool GetUseTouchModelEvent()
    {
        return GetBoolParam("modelTouchEvent", useModelTouchEvent);
    }

    public bool GetShowRankUIBtn()
    {
        return GetBoolParam("rankUIBtn", false);
    }

	/// <summary>
	/// Goes through ServerData.GetBoolParam rather than the local helper, so it may parse the value
	/// differently.
	/// </summary>
	public bool GetShowFlyModeInMainUI()
	{
		return ServerData.GetBoolParam ("showFlyModeBtn", true);
	}

    /// <summary>
    /// Core boolean lookup: missing keys and non-numeric values keep the default, and a numeric
    /// value counts as true only when greater than 0. Example: "1" or "5" gives true, "0" or "-1"
    /// gives false, "yes" keeps the default.
    /// </summary>
    bool GetBoolParam(string key, bool defaultVal)
    {
        string strValu = "";

        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            strValu = ServerData.Dynamicparams[key];
        }

        int val = -1;
        if (int.TryParse(strValu, out val))
        {
            defaultVal = (val > 0);
        }

        return defaultVal;
    }

    /// <summary>
    /// Core integer lookup: a missing key leaves an empty string, which fails TryParse, so the
    /// default is returned.
    /// </summary>
    public int GetIntParam(string key, int deaultVal)
    {
        string strValue = "";

        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            strValue = ServerData.Dynamicparams[key];
        }

        int val = -1;
        if (int.TryParse(strValue, out val))
        {
            deaultVal = val;
        }
        return deaultVal;
    }


    /// <summary>
    /// Unlike the int and bool helpers, any string the server sends is returned as is, including an
    /// empty one.
    /// </summary>
    public string GetStringParam(string key, string defaultVal)
    {

        if (ServerData.Dynamicparams.ContainsKey(key))
        {
            defaultVal = ServerData.Dynamicparams[key];
        }

        return defaultVal;
    }

    


    public static bool hasShownInitAD = false;



    #region gift server control

    public Dictionary<int, GiftControlParam> giftControl = new Dictionary<int, GiftControlParam>();
    /// <summary>
    /// Stores the run's score and adds the round's coins to the player's items, so it should be
    /// called once per finished run; DoSthAfterGameOver calls it.
    /// </summary>
    public void SaveGameData()
    {
        GameDataManager.setVal(G_DataType.CurGameScore, LTUIInterface.instance.GetPlayerRunScoreWithAdd());
        ItemManager.instance.AddItem(ItemID.金币, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.金币));
    }



    /// <summary>
    /// Saves only the day of the month, and only when no value exists yet.
    /// </summary>
    void IsFirstDay()
    {
        int firstDay= PlayerUtils.GetInt("FirstDayToPlay",-1);
        if (firstDay == -1)
        {
            PlayerUtils.Save("FirstDayToPlay", System.DateTime.Now.Day);
        }
    }

    /// <summary>
    /// Compares only the day of the month. A stored 5 matches the 5th of any later month, which
    /// returns false, as does an unset value.
    /// </summary>
    public bool IsSecondDay()
    {
        int firstDay = PlayerUtils.GetInt("FirstDayToPlay", -1);
        if (firstDay == System.DateTime.Now.Day||firstDay==-1)
        {
            return false;
        }
        return true;
        
    }
   

    /// <summary>
    /// Rebuilds giftControl from "AutoServerControl", a comma list of
    /// "page_showtimes_probability_type" entries. Example: "3_2_40_1" maps page 3 to 2 show times,
    /// probability 40 and type 1. The dictionary is cleared first, so a missing config leaves it
    /// empty. Add throws on a repeated page.
    /// </summary>
    public void GiftServerControl()
    {
		giftControl.Clear ();
        string config = ServerData.GetStringParam("AutoServerControl", null);
        if (config == null) return;
		string[] modelsize =config.Split(',');
		int length = modelsize.Length;
		GiftControlParam giftControlParam=new GiftControlParam();
		if (length > 0)
		{
			for (int i=0; i < length;i++)
			{
				string[] limits=modelsize[i].Split('_');
				if(limits.Length==0)continue;
				giftControlParam=new GiftControlParam();
				giftControlParam.page=int.Parse(limits[0]);
				giftControlParam.type=int.Parse(limits[3]);
				giftControlParam.probability=int.Parse(limits[2]);
				giftControlParam.showtimes=int.Parse(limits[1]);
				giftControl.Add(giftControlParam.page,giftControlParam);
			}
		}
    }

    /// <summary>
    /// Returns null for a page with no entry, and CheckGiftControl then shows nothing.
    /// </summary>
    public GiftControlParam GetGiftControlParam(int page)
    {
        if (giftControl.ContainsKey(page))
            return giftControl[page];
        else
            return null;
    }
    /// <summary>
    /// Shows the activity gift only when the "activitygift" charge exists, has not been bought, and
    /// the page has a control entry. The roll is 0 to 99 and passes when it is at or below the
    /// probability, so 40 passes 41 of 100 rolls. Show times of -1 remove the count limit.
    /// </summary>
    public void CheckGiftControl(PageIDs _pageId,string _panel,int _showtimes,CallBack_Void_B _callback)
    {
        if (!PaymentManager.instance.HasChargeForTag("activitygift"))
        {
            return;
        }
        if(!CheckGiftIsBuy("activitygift"))
        {
			int probability=0;
			GiftControlParam giftControlParam = instance.GetGiftControlParam((int)_pageId);
            if (giftControlParam != null)
            {
                probability= UnityEngine.Random.Range(0, 100);
                if (probability<=giftControlParam.probability&&(_showtimes<giftControlParam.showtimes||giftControlParam.showtimes==-1))
                    NewGiftUI.Show(_callback);
            }
        }
    }


    #endregion
	
    #region  balance
	/// <summary>
	/// Only 1 gives true; 0 and any other value give false, and other values are also logged.
	/// </summary>
	public bool GetShowVIPInMap()
	{
		int isShowVip=ServerData.GetIntParam ("IsShowVIPInMap",0);
		if(isShowVip==1)
		{
			return true;
		}
		else if(isShowVip==0)
		{
			return false;
		}
		else
		{
			Debug.Log("wrong");
			return false;
		}
	}
	
    /// <summary>
    /// Same 1/0 rule as GetShowVIPInMap, read from "competitionData".
    /// </summary>
    public bool GetShowActivityBtn()
    {
        int data = ServerData.GetIntParam("competitionData", 0);
        if (data == 1)
        {
            return true;
        }
        else if (data == 0)
        {
            return false;
        }
        else
        {
            Debug.Log("wrong");
            return false;
        }
    }
    public string GetCompetitionCondition()
    {
        string condition = ServerData.GetStringParam("competitionCon", "");
        return condition;
    }

    /// <summary>
    /// Defaults to 1, so the chat room button shows unless the server sends a value other than 1.
    /// </summary>
    public bool GetShowChatRoomBtn()
    {
        int show = ServerData.GetIntParam("OpenChatRoom", 1);
        if (show == 1)
            return true;
        return false;
    }
    #endregion


    public bool IsUseValidateUI()
    {
        return AldeniaManager.instance.aldeniaSDK.UseValidateUI();
    }
    public bool IsShowLottery() {
        return AldeniaManager.instance.aldeniaSDK.IsShowLottery();
    }

    public int getNormalGiftButtonUI() {
        return ServerData.GetIntParam("ShowBtUI", 1);
    }
    public int getSmallGiftButtonUI() {
        return ServerData.GetIntParam("SmallBtUI", 1);
    }


    /// <summary>
    /// 是否属于计费的四个基地
    /// </summary>
    /// <returns></returns>
    public bool isOneOfFourChannel() {
        // True when any one of the four SDK channel checks succeeds.
        if (AldeniaManager.instance.aldeniaSDK.IsCM() || AldeniaManager.instance.aldeniaSDK.IsCMMM() || AldeniaManager.instance.aldeniaSDK.IsCU() || AldeniaManager.instance.aldeniaSDK.IsCX()) {
            return true;
        }
        return false;
    }

    public bool IsUseNewUISystem()
    {
        return PaymentManager.instance.paymentSdk.IsUseNewUISystem;
    }
}
