/*
 * Holds one skill's tuning values and derives its level-dependent duration and cooldown. It looks
 * up its item through ItemManager on first use and caches it. Each comma-separated entry is either
 * added to the base value or, when it has a percent sign, applied as a percentage.
 */
using System;
using UnityEngine;

[Serializable]
public class Skill  {

    public int skillID = 1;

    public int itemID = 1;

    //技能持续时间类型
    public int durationType = 1;

    //技能持续时间
    public float duration = 10;

    //技能cd时间
    public float cdTime = 10;

    //每级为技能持续时间增加的时间
    public string durationLvlAdd = "2,3,5,6";

    //每级为技能cd增加的时间
    public string cdTimeLvlAdd = "-2,-3,-5,-6";

    /// <summary>
    /// Filled lazily by SkillItem. After that, changing itemID does not change the cached item.
    /// </summary>
    Item skillItem;

    public Item SkillItem
    {
        get
        {
           
            if (skillItem == null)
            {
                skillItem = ItemManager.instance.GetItem(itemID);
            }

            return skillItem;

        }
    }

    public string name
    {
        get { return SkillItem.name; }
    }
    
    
    public float Duration
    {
        get
        {
            var lvl = SkillItem.Level;
            // Levels are 1-based. Level 2 selects "3", giving 10 + 3 = 13.
            string lvlstr = durationLvlAdd.Split(',')[lvl - 1];
            // An entry like "50%" scales the base value instead: 10 * (1 + 50 * 0.01) = 15.
            if (lvlstr.IndexOf("%") > 0)
            {
                return (duration) * (1 + float.Parse(lvlstr.Substring(0, lvlstr.IndexOf("%"))) * 0.01f);
            }
            else {
                return duration + float.Parse(durationLvlAdd.Split(',')[lvl - 1]);
            }
            
        }
    }
    
    public float GetCDTime(int level)
    {
        // A bad level or an unparsable entry is logged and yields 0. Level 1 with the defaults
        // gives 10 + (-2) = 8.
        try
        {
            string lvlstr = cdTimeLvlAdd.Split(',')[level - 1];
            if (lvlstr.IndexOf("%") > 0)
            {
                return (cdTime) * (1 + float.Parse(lvlstr.Substring(0, lvlstr.IndexOf("%"))) * 0.01f);
            }
            else
            {
                return cdTime + float.Parse(cdTimeLvlAdd.Split(',')[level - 1]);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return 0;
        }

       
    }

}
