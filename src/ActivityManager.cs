/*
 * Lazily created singleton that holds activity settings: per-player counters read and written
 * through PlayerUtils keys, server-tunable parameters read from ServerData with fallback defaults,
 * and the activity list loaded from the activityUIListCfg config. Initialize must run before
 * getListData can return anything, because it first sets up ActivityPushManager and then loads the
 * list. During play it forwards target and random-event updates to UIActivityGamePanel when that
 * panel exists, and otherwise stores the targets in GameDataManager. It picks the result panel by
 * the current activity type. Boss red-paper awards are parsed from a server string and stepped
 * through by an internal index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityManager {
    private static ActivityManager instance;
    /// <summary>
    /// The first access creates the instance, and the private constructor leaves this getter as the
    /// only way to obtain one.
    /// </summary>
    public static ActivityManager Instance {
        get {
            if (instance == null) {
                instance = new ActivityManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Stays empty until a config with at least one entry has loaded, and is then replaced as a
    /// whole on each successful load.
    /// </summary>
    private List<ActivitListItem> listData = new List<ActivitListItem>();

    private const string ActivityListCfgName = "activityUIListCfg";

    /// <summary>
    /// 红包雨活动的人物是否已解锁
    /// </summary>
    public bool is_RedPaper_RoleUnLoack = false;

    private bool isBossActivity = false;
    public bool IsBossActivity {
        get { return isBossActivity; }
        set { isBossActivity = value; }
    }

    /// <summary>
    /// 是否预玩法模式，红包地图和峡谷怪兽。
    /// </summary>
    private bool isPreActivityMode = false;
    public bool IsPreActivityMode {
        get {
            return isPreActivityMode;
        }
        set { isPreActivityMode = value;
        }
    }

    private ActivityManager() {
        
    }

    /// <summary>
    /// Sets up the push manager's config before loading the activity list; call this once at
    /// startup, before reading getListData.
    /// </summary>
    public void Initialize() {
        ActivityPushManager.Instance.Initialize();
        LoadConfigs();
    }


    private void LoadConfigs() {
        LoadActivityListConfig();
    }

    /// <summary>
    /// 挑战话费的机会剩余次数
    /// </summary>
    public int TelChargeChallengeRemainTimes {
        // Stored per player, and defaults to 5 remaining tries when nothing has been saved.
        get { return PlayerUtils.GetInt("_tel_charge_times_remain___", 5); }
        set { PlayerUtils.Save("_tel_charge_times_remain___", value); }
    }
    /// <summary>
    /// 接到话费电话的最高距离
    /// </summary>
    public int TelChargeMaxTarget {
        get { return PlayerUtils.GetInt("_tel_charge_max_target___", 100); }
        set { PlayerUtils.Save("_tel_charge_max_target___", value); }
    }
    /// <summary>
    /// 是否允许触发最后一次电话
    /// </summary>
    public bool IsAllowLastTel {
        get { return ServerData.GetBoolParam("allowLastTel", false); }
    }
    /// <summary>
    /// 触发给红包票的距离
    /// </summary>
    public int GiveTicketDistance {
        get { return ServerData.GetIntParam("giveTickedDistance", 25000); }
    }
    /// <summary>
    /// 红包雨结束之后，给玩家返回票的比率。
    /// </summary>
    public int GiveTicketRedPaper {
        get { return ServerData.GetIntParam("giveTicketRedPaper", 10); }
    }
    /// <summary>
    /// 打劫活动免费次数
    /// </summary>
    public int FreeRedPaperTimes {
        get { return PlayerUtils.GetInt("free_red_paper_times", 0); }
        set { PlayerUtils.Save("free_red_paper_times", value); }
    }

    /// <summary>
    /// 打劫 活动一共免费次数
    /// </summary>
    public int FreeRedPaperTotalTimes {
        // Shares its key name with FreeRedPaperTimes but reads a different store: this is the
        // server-set total (default 1), while that one is the player's saved count (default 0).
        get { return ServerData.GetIntParam("free_red_paper_times", 1); }
    }

    /// <summary>
    /// 红包活动主礼包区域的价格
    /// </summary>
    public string RedPaperGiftPrice {
        // Returned raw as underscore-separated fields, so callers split it themselves; the default
        // has three fields.
        get { return ServerData.GetStringParam("redPaperGiftPrice", "-1_1_5"); }
    }

    /// <summary>
    /// 红包赛VIP优惠券的ID和价格
    /// </summary>
    public string VIPBossCoupon {
        get { return ServerData.GetStringParam("bossCouponForVIP", "-1_1"); }
    }

    /// <summary>
    /// 海怪活动的花费
    /// </summary>
    public Item BossActivityPrice {
        get {
            // The format is id_count, so "-1_1" gives itemId -1 and itemCount 1. A zero or
            // negative count resets both values, so "5_0" still ends in CloneItem(-1, 1).
            string materialStr = ServerData.GetStringParam("BossActivityPrice", "-1_1");
            int itemId = -1;
            int itemCount = 1;
            if (!string.IsNullOrEmpty(materialStr)) {
                string[] datas = materialStr.Split('_');
                itemId = int.Parse(datas[0]);
                itemCount = int.Parse(datas[1]);
            }
            if (itemCount <= 0) {
                itemId = -1;
                itemCount = 1;
            }
            return ItemManager.instance.CloneItem(itemId, itemCount);
        }
    }

    public Item bossCouponCost {
        get {
            string materialStr = ServerData.GetStringParam("bossCouponCost", "1_20");
            int itemId = 1;
            int itemCount = 20;
            if (!string.IsNullOrEmpty(materialStr)) {
                string[] datas = materialStr.Split('_');
                // If either field fails to parse, both fall back together to 1 and 20. For
                // example, "7_x" sets itemId to 7, then the count fails, so id 7 is never paired
                // with the default count.
                if (!int.TryParse(datas[0], out itemId) || !int.TryParse(datas[1], out itemCount)) {
                    itemId = 1;
                    itemCount = 20;
                }
            }
            Item bossItem = ItemManager.instance.CloneItem(itemId, itemCount);
            return bossItem;
        }
    }

    /// <summary>
    /// 打劫 活动是否调用华索彩蛋
    /// </summary>
    public bool IsRedPaperUseClassicRole {
        get { return ServerData.GetBoolParam("isRedPaperUseClassicRole", false); }
    }

    /// <summary>
    /// 返回首页时是否显示换成list
    /// </summary>
    public bool IsShowActivityListWhenBackMain {
        get { return ServerData.GetBoolParam("isShowActivityListWhenBackMain", true); }
    }

    public int RandomRoleInRedPaper {
        get { return ServerData.GetIntParam("randomRoleInRedPaper", 50); }
    }

    public bool NeedRegisterActivity {
        get { return ServerData.GetBoolParam("needRegisterActivity", false); }
    }

    public bool IsResiteredActivity {
        // Any saved value above 0 counts as registered.
        get { return PlayerUtils.GetInt("use_reigster_for_activity", 0) > 0; }
        set { PlayerUtils.Save("use_reigster_for_activity", 1); }
    }
    /// <summary>
    /// 用于获取在地图界下活动的id
    /// </summary>
    public int ActivityGuidInMapLevel {
        get { return ServerData.GetIntParam("levelIdForGuidActivityInMap",-1); }
    }

    public int ActivityGuidInResultLevel {
        get { return ServerData.GetIntParam("levelIdForGuidActivityInResult",-1); }
    }
    /// <summary>
    /// 在活动引导中，赠送给玩家的话费时间
    /// </summary>
    public int GiveTelChargeCountInGuid {
        get { return ServerData.GetIntParam("giveTelChargeCountInGuid", 20); }
    }

    public bool IsPushLocal {
        get { return ServerData.GetBoolParam("ActivitypushLocal", true); }
    }
    
    public List<ActivitListItem> getListData() {
        return listData;
    }

    private void LoadActivityListConfig() {
        List<ActivitListItem> cfg = new List<ActivitListItem>();
        // loadConfig fills cfg through ref and receives OnConfigUpdateResult for later reloads; a
        // null or empty result leaves the previous listData untouched.
        FileUtil.loadConfig(ActivityListCfgName, ref cfg, OnConfigUpdateResult);
        if (cfg != null && cfg.Count > 0) {
            listData.Clear();
            listData.AddRange(cfg);
        }
    }

    private void OnConfigUpdateResult(string fileName) {
        // Reloads only when the updated name matches this list's config name, and ignores any
        // other name.
        if (ActivityListCfgName == fileName) {
            LoadActivityListConfig();
        }
    }

    /// <summary>
    /// 更新活动目标值
    /// </summary>
    public void UpdateTarget(int target) {
        // While the activity game panel exists it receives the target directly. Otherwise the
        // value goes into the GameDataManager slot for the current activity type, and types other
        // than TelCharge and RedPaper store nothing.
        if (UIActivityGamePanel.instance != null) {
            UIActivityGamePanel.instance.UpdateTarget(target);
        } else {
            ActivityType curtype = (ActivityType)(int)GameDataManager.getVali(G_DataType.CUR_ACTIVITY_TYPE, false);
            if (curtype == ActivityType.TelCharge) {
                GameDataManager.setVal(G_DataType.TEL_CHARGE_DIS, target);
            } else if (curtype == ActivityType.RedPaper) {
                GameDataManager.setVal(G_DataType.RED_PAPER_DIS, target);
            }
        }
    }

    public void UpdateRandomEvent(int roleId, bool isEventEnter) {
        if (UIActivityGamePanel.instance != null) {
            UIActivityGamePanel.instance.UpdateRandomEvent(roleId, isEventEnter);
        }
    }

    /// <summary>
    /// 当前活动结束
    /// </summary>
    /// <param name="point">获得活动结算点</param>
    public void ShowResult(int point) {
        // Types other than TelCharge and RedPaper show no panel, and only the red-paper result
        // receives the point value.
        ActivityType curtype = (ActivityType)(int)GameDataManager.getVali(G_DataType.CUR_ACTIVITY_TYPE, false);
        switch (curtype) {
            case ActivityType.TelCharge:
                UITelChargeGameOverPanel.Show();
                break;
            case ActivityType.RedPaper:
                UIRedPaperGameOverPanel.Show(point, RedPaperGameOverPageType.红包赛游戏结算);
                break;
        }
    }

    /// <summary>
    /// 清理活动对应的礼品
    /// </summary>
    public void ClearCache() {
        // Adding the negative of each current count brings items 2008 and 2007 to zero.
        ItemManager.instance.AddItem(2008, -ItemManager.instance.GetItem(2008).Count);
        ItemManager.instance.AddItem(2007, -ItemManager.instance.GetItem(2007).Count);
    }

    /// <summary>
    /// 创建默认的列表数据
    /// </summary>
    public void CreateDefaultListConfig() {
        // Writes three default-constructed entries to the list config file and leaves listData in
        // memory unchanged.
        List<ActivitListItem> listConfig = new List<ActivitListItem>();
        listConfig.Add(new ActivitListItem());
        listConfig.Add(new ActivitListItem());
        listConfig.Add(new ActivitListItem());
        FileUtil.writeConfigToFile<List<ActivitListItem>>(ActivityListCfgName, listConfig, false);
    }

    private string getBossRPAwardData() {
        // Tiers are separated by commas. In each tier, the first '|' field is the target count and
        // each field after it is an id_count award.
        return ServerData.GetStringParam("RedPaper_Boss_Resurrection_Award", "3|2_100|2_200, 10|2_300|4_1|3_1, 50|2_2000|20_2|1_1,100|806_2|4_2|807_2|1_3,300|805_5|807_5|3_2|1_5");
    }

    /// <summary>
    /// Index of the tier that getBossRedPaperAward returns; only nextBossRPAward changes it.
    /// </summary>
    private int curBossRPAwardIndex = 0;
    public UIBossAactivityAwardData getBossRedPaperAward(int paperCount) {
        // With the default data at index 0, the tier "3|2_100|2_200" gives targetCount 3 and the
        // awards (2,100) and (2,200). Later tiers keep the space that follows each comma, and
        // int.Parse accepts that leading whitespace.
        string[] awardList = getBossRPAwardData().Split(',');

        if (awardList == null || awardList.Length == 0) {
            return null;
        } else if (curBossRPAwardIndex >= awardList.Length) {
            return null;
        } else {
            string curString = awardList[curBossRPAwardIndex];
            string[] curString2 = curString.Split('|');

            // A tier with no award fields after its target yields null rather than an empty award
            // array.
            if (curString2.Length <= 1) {
                return null;
            } else {
                UIBossAactivityAwardData result = new UIBossAactivityAwardData();
                result.targetCount = int.Parse(curString2[0]);
                result.awardModel = new BossAwardModel[curString2.Length - 1];
                for (int i = 1; i < curString2.Length; i++) {
                    string[] id_count = curString2[i].Split('_');
                    // A field without both id and count is skipped, so its awardModel slot stays
                    // null.
                    if (id_count.Length < 2) {
                        continue;
                    }
                    result.awardModel[i - 1] = new BossAwardModel();
                    result.awardModel[i - 1].awardId = int.Parse(id_count[0]);
                    result.awardModel[i - 1].awardCount = int.Parse(id_count[1]);
                }
                return result;
            }
        }
    }

    /// <summary>
    /// Passing true restarts from the first tier; otherwise the index moves to the next tier, and
    /// the range is checked only when the award is read.
    /// </summary>
    public void nextBossRPAward(bool reset = false) {
        if (reset) {
            curBossRPAwardIndex = 0;
        } else
            curBossRPAwardIndex++;
    }
}
