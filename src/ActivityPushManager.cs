/*
 * Lazily created singleton that loads push-gift entries from the activityPushCfg config and picks
 * one gift to recommend for an activity. Initialize loads the list, and an update callback reloads
 * it when that file changes. CalcPerfectPushItem first tries a built-in boss or activity gift when
 * ActivityManager.IsPushLocal is set. If none qualifies, it draws a random entry from the loaded
 * items, leaving out unique entries that are already owned or cannot be charged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ActivityPushManager {
    private const string ActivityPushCfgName = "activityPushCfg";

    private static ActivityPushManager instance;

    /// <summary>
    /// Replaced only when a load returns at least one entry.
    /// </summary>
    private List<ActivityPushItem> items = new List<ActivityPushItem>();

    private ActivityPushManager() {

    }

    public static ActivityPushManager Instance {
        get {
            if (instance == null) {
                instance = new ActivityPushManager();
            }

            return instance;
        }
    }

    public void Initialize() {
        LoadConfig();
    }

    private void LoadConfig() {
        List<ActivityPushItem> cfg = new List<ActivityPushItem>();
        FileUtil.loadConfig(ActivityPushCfgName, ref cfg, OnConfigUpdated);
        if (cfg != null && cfg.Count > 0) {
            items.Clear();
            int len = cfg.Count;
            ActivityPushItem curItem;
            for (int i = 0; i < len; ++i) {
                curItem = cfg[i];
                // Init runs on each loaded item before it is stored, so every entry in items has
                // been initialized.
                curItem.Init();
                items.Add(curItem);
            }
        }
    }

    private void OnConfigUpdated(string cfgName) {
        if (cfgName == ActivityPushCfgName) {
            LoadConfig();
        }
    }


    /// <summary>
    /// 检查礼包是否符合购买条件
    /// </summary>
    /// <returns>是否可购买</returns>
    private bool checkCanDoCharge(ActivityPushItem pushItem) {
        return pushItem.CanDoCharge();
    }

    /// <summary>
    /// 计算最佳push礼包
    /// </summary>
    public ActivityPushItem CalcPerfectPushItem(ActivityType actType, bool isBossAct) {
        ActivityPushItem tempItem = null;
        // A built-in gift needs the player flag saved under its key to still be 0. The boss branch
        // also needs a bossGift charge, and the other branch uses a key per activity type and
        // needs GiftPushUI.canShowActivityGift.
        if (ActivityManager.Instance.IsPushLocal) {
            //活动中的礼包推荐
            if (isBossAct) {
                if (PlayerUtils.GetInt("tel_charge_activity_push______boss", 0) == 0 && PaymentManager.instance.HasChargeForTag("bossGift")) {
                    tempItem = new ActivityPushItem();
                    tempItem.giftTag = "bossGift";
                    tempItem.texureName = "petegg/bossGift";
                    tempItem.key = "tel_charge_activity_push______boss";
                    tempItem.showMessage = "带着草垛和水弹尽情殴打坏蛋们吧！";
                    tempItem.isUnique = 0;
                }
            } else {
                if (PlayerUtils.GetInt(("tel_charge_activity_push______" + (int)actType), 0) == 0) {
                    // For RedPaper, when a redpapergift charge exists no built-in gift is made, so
                    // selection falls through to the configured items.
                    if (actType == ActivityType.RedPaper && PaymentManager.instance.HasChargeForTag("redpapergift")) {

                    } else {
                        if (GiftPushUI.canShowActivityGift()) {
                            //活动push的礼包
                            tempItem = new ActivityPushItem();
                            tempItem.key = "activitygift";
                            tempItem.giftTag = "activitygift";
                            tempItem.texureName = "petegg/activitygift2";
                            tempItem.showMessage = "仅此一次，绝不输在起跑线上";
                            tempItem.isUnique = 0;
                        }
                    }
                } 
            }
        }

        if (tempItem != null) {
            // Both built-in gifts set isUnique to 0, so a created one is returned without the
            // CanDoCharge check.
            if (tempItem.isUnique == 0 || checkCanDoCharge(tempItem)) {
                return tempItem;
            }
            tempItem = null;
        }

        int len = items.Count;
        bool isPriorityAction;
        ActivityPushItem curItem2;
        //从活动礼包系统中随机筛选出一个合适的礼包
        List<ActivityPushItem> actItemList = new List<ActivityPushItem>();
        for (int i = 0; i < len; ++i) {
            curItem2 = items[i];
            isPriorityAction = curItem2.isUnique == 1;
            // A unique entry (isUnique == 1) is left out when the player already holds its itemId,
            // or when it has a giftTag that CanDoCharge rejects. Non-unique entries are always
            // candidates.
            if (isPriorityAction && (ItemManager.instance.GetItem(curItem2.itemId).Count > 0 || (!string.IsNullOrEmpty(curItem2.giftTag) && !checkCanDoCharge(curItem2)))) {
                continue;
            }
            actItemList.Add(curItem2);
        }
        ActivityPushItem bestItem = null;
        if (actItemList.Count >= 1) {
            // Integer Random.Range excludes its upper bound, so every index from 0 to Count-1 can
            // be picked; with no candidates, null is returned.
            bestItem = actItemList[UnityEngine.Random.Range(0, actItemList.Count)];
        }
        actItemList.Clear();
        actItemList = null;
        return bestItem;
    }

    /// <summary>
    /// 创建默认配置
    /// </summary>
    public static void CreateDefaultConfig() {
        // Writes three default-constructed entries to the push config file and leaves items in
        // memory unchanged.
        List<ActivityPushItem> cfg = new List<ActivityPushItem>();
        cfg.Add(new ActivityPushItem());
        cfg.Add(new ActivityPushItem());
        cfg.Add(new ActivityPushItem());
        FileUtil.writeConfigToFile(ActivityPushCfgName, cfg, false);
    }
}
