/*
 * Describes a rider and its per-level settings. Rider.Init turns the comma-separated
 * riderLevelIdStrs into the integer list riderLevelIds, and RiderLevelConfig holds each level's
 * upgrade payment, addition and description data.
 */
using System;
using System.Collections.Generic;

public class Rider
{
    public int itemId = (int)ItemID.rider_first;
    public int unlockPayItemId = 20;//解锁一次付
    public int quickPayItemId = 21;//快速解锁二次付
    public string gradeSpriteName = "grade_A";//等级标志
    public string smallLogo;//基座小虎头
    public string riderLevelIdStrs = "";
    public int maxLevel = 5; //最大坐骑等级
    public int minLevel = 1; //最小坐骑等级
    public List<int> riderLevelIds = new List<int>(); //坐骑等级id
    public int skillId;//技能id
    public int useable;

    /// <summary>
    /// Run this after riderLevelIdStrs is filled. Each call appends without clearing the list, so
    /// "3,4" parsed twice gives 3,4,3,4.
    /// </summary>
    public void Init()
    {
        int i = 0;
        int len = 0;
        // Non-numeric entries are skipped, so an empty string adds no ids.
        string[] vs = riderLevelIdStrs.Split(',');
        len = vs.Length;
        for (i = 0; i < len; i++)
        {
            int id;
            if (int.TryParse(vs[i], out id))
            {
                riderLevelIds.Add(id);
            }
        }
    }

    public void Save()
    {
    }
}

public class RiderLevelConfig
{
    public int id = 0;
    public int upgradePayConfigId = 0;//该坐骑升级多次付需要的付费点
    public int additionId = 0;//该坐骑附加属性
    public string desc;//该坐骑描述
    public string gradeSpriteName;
    public void Init()
    {
    }
}
