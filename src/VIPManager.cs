using System;
using System.Collections.Generic;

/// <summary>One VIP level from the "vipCfg" config.</summary>
public class VipMessage
{
    public int vipLevel;
    public string vipName = "";
    public int additionId;        // bonus of this level (AdditionManager)
    public int bindItemId;        // item given once on reaching the level
    public int bindItemLevel;
    public int resurrectTimes;    // free revives per day
    public string rewards = "";   // daily rewards: "itemId_count" separated by commas

    /// <summary>A fresh list of the daily rewards (callers may change it).</summary>
    public List<Item> getRewards()
    {
        return ModelLevelUtil.ChangeStringToItems(rewards);
    }
}

/// <summary>
/// VIP state: the VIP level is the level of item `vip` (803); 0 is no VIP. Daily reward claims and
/// daily free revives are kept in PlayerUtils under today's date.
/// </summary>
public class VIPManager
{
    public static int vip = 803;
    public static VIPInf mInf;
    const string Config_Name = "vipCfg";
    static List<VipMessage> messages;

    public static void Init(VIPInf inf)
    {
        mInf = inf;
        Load();
    }

    static void Load()
    {
        messages = new List<VipMessage>();
        FileUtil.loadConfig(Config_Name, ref messages, OnCfgUpdate, false);
        if (messages == null) messages = new List<VipMessage>();
    }

    static void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Config_Name) Load();
    }

    static string Today()
    {
        DateTime now = DateTime.Now;
        return now.Year + "_" + now.Month + "_" + now.Day;
    }

    public static int getVipLevel()
    {
        return ItemManager.instance.GetItem(vip).Level;
    }

    public static bool HasVip()
    {
        return getVipLevel() > 0;
    }

    static int MaxLevel()
    {
        if (messages == null) Load();
        int max = 0;
        foreach (VipMessage m in messages) max = Math.Max(max, m.vipLevel);
        return max;
    }

    /// <summary>Whether a level above `level` (-1: the player's) exists.</summary>
    public static bool hasNextLevel(int level = -1)
    {
        if (level < 0) level = getVipLevel();
        return level < MaxLevel();
    }

    /// <summary>The message of a level; -1 is the player's level.</summary>
    public static VipMessage getMessage(int level)
    {
        if (messages == null) Load();
        if (level < 0) level = getVipLevel();
        foreach (VipMessage m in messages)
        {
            if (m.vipLevel == level) return m;
        }
        return null;
    }

    public static bool canResurrect()
    {
        if (!HasVip()) return false;
        VipMessage m = getMessage(-1);
        return m != null && PlayerUtils.GetInt("vip_resurrect_" + Today(), 0) < m.resurrectTimes;
    }

    public static void AddResurrectd()
    {
        string key = "vip_resurrect_" + Today();
        PlayerUtils.Save(key, PlayerUtils.GetInt(key, 0) + 1);
    }

    public static bool isTodayHasCollected(int level)
    {
        return PlayerUtils.GetInt("vip_collected_" + level + "_" + Today(), 0) == 1;
    }

    public static void setTodayHasCollected(int level, bool collected)
    {
        PlayerUtils.Save("vip_collected_" + level + "_" + Today(), collected ? 1 : 0);
    }
}

/// <summary>Buys a VIP level: through the new pay screen when the game uses it, else billing.</summary>
public class VIPPayManager
{
    public static void Pay(int toLevel, PageIDs fromPage, CallBack_Void_B callback)
    {
        CallBack_Void_BII onResult = (bool result, int p1, int p2) =>
        {
            if (callback != null) callback(result);
        };
        if (VIPManager.mInf != null && VIPManager.mInf.IsNeedShowNewUISystem())
        {
            VIPManager.mInf.ShowNewUISystem((ItemID)VIPManager.vip, toLevel, onResult);
            return;
        }
        PaymentManager.instance.StartBuyItem(500, VIPManager.vip, toLevel, onResult);
    }
}
