/*
 * Serializable skill data whose Init turns the comma-separated level string into integer level ids
 * and makes sure the skill's item exists in the inventory, adding it at level 0 when the player
 * has none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
[Serializable]
public class PlayerSkill
{
    public int itemId = 170;
    public int unlockPrice = 1;//解锁价格
    public string levelIdStr = "";
    public List<int> levelIds;
    public int maxLevel = 5;

    public void Init()
    {   
        string[] vs = levelIdStr.Split(',');
        int i;
        int len = vs.Length;
        for (i = 0; i < len; ++i )
        {
            // int.Parse throws on any entry that is not a plain integer, for example the x in
            // "1,2,x".
            int level = int.Parse(vs[i]);
            if (ItemManager.instance.GetItem(itemId).Count <= 0)
            {
                ItemManager.instance.AddItem(itemId, 1);
		ItemManager.instance.UpgradeItemTo(itemId, 0);
            }
            // Appends without clearing, so a second Init call duplicates every level.
            levelIds.Add(level);
        }
    }
}

[Serializable]
public class PlayerSKillLevelCfg
{
    public int levelId = 1; //等级 -1代表当前等级没配置
    public int upgradePrice = 1; //配对应等级的消耗
    public int additionId = 1; //提升总和
}
