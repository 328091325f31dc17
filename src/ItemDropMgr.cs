using System.Collections.Generic;
using UnityEngine;

/// <summary>The "itemDropCfg" config of run drops.</summary>
public class ItemDropConfig
{
    public int boxRate = 5;                 // percent chance that a coin row carries a box
    public int maxBoxPerRun = 3;            // boxes a run can collect (one reward each)
    public int CardMinDistance = 500;
    public int CardMaxDistance = 1500;
    public string boxRewards = "2_100_60,1_5_30,2_500_10";   // "itemId_count_weight" terms
}

/// <summary>
/// Treasure boxes of a run: rows may drop a box until the run's limit is collected; at game over
/// each box gives one reward drawn by weight.
/// </summary>
public class ItemDropMgr
{
    const string Config_Name = "itemDropCfg";
    static ItemDropMgr _instance;
    ItemDropConfig mConfig = new ItemDropConfig();
    int boxCount;

    public static ItemDropMgr instance
    {
        get
        {
            if (_instance == null) _instance = new ItemDropMgr();
            return _instance;
        }
    }

    private ItemDropMgr()
    {
        FileUtil.loadConfig(Config_Name, ref mConfig, null, false);
        if (mConfig == null) mConfig = new ItemDropConfig();
    }

    public int CardMinDistance { get { return mConfig.CardMinDistance; } }
    public int CardMaxDistance { get { return mConfig.CardMaxDistance; } }

    public static void LevelInit()
    {
        instance.boxCount = 0;
    }

    public static bool IsDropBox()
    {
        return instance.boxCount < instance.mConfig.maxBoxPerRun && Random.Range(0, 100) < instance.mConfig.boxRate;
    }

    public static void AddBox()
    {
        instance.boxCount++;
    }

    /// <summary>Hands the rewards of the boxes collected (at most three slots) to the result screen.</summary>
    public void OpenTresureBox(IOpenTresureBox ui)
    {
        Item[] items = new Item[3];
        for (int i = 0; i < Mathf.Min(boxCount, items.Length); i++)
        {
            items[i] = DrawReward();
        }
        boxCount = 0;
        ui.GetItems(items);
    }

    Item DrawReward()
    {
        List<string[]> terms = new List<string[]>();
        int total = 0;
        foreach (string t in mConfig.boxRewards.Split(','))
        {
            string[] sp = t.Split('_');
            terms.Add(sp);
            total += int.Parse(sp[2]);
        }
        int roll = Random.Range(0, total);
        foreach (string[] sp in terms)
        {
            int w = int.Parse(sp[2]);
            if (roll < w) return ItemManager.instance.CloneItem(int.Parse(sp[0]), int.Parse(sp[1]));
            roll -= w;
        }
        return null;
    }
}
