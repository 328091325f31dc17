using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One level of the level mode, from the "modelLevelCfg" config. Star conditions are the three
/// targets of stars 1..3; rewards are "itemId_count" terms separated by commas, with tiers (stars or
/// VIP levels) separated by ';'. The player's record (best stars, win and fail counts) is kept in
/// PlayerUtils under the level id.
/// </summary>
public class ModelLevelMessage
{
    public int levelID;
    public int realLevelId;          // scene level played, when not levelID
    public int levelType;            // levelTypeInUI
    public int UILevelType;
    public int gameMode;
    public int completeType;         // 0: distance goal, 1: time goal
    public float minNumber;
    public int completeCircle;
    public int levelTargetID;
    public int limitTime;
    public int finishGameNumber;
    public int unlockStar;           // stars of all levels needed to open this one
    public bool isActivity;          // the activity level (outside the map's count)
    public string starCondition = "";
    public string starRewards = "";
    public string vipRewards = "";
    public string probablyRewards = "";
    public string description = "";
    public string targetDescription = "";
    public string Unit = "";
    public string iconSpriteName = "";
    public string showSpriteName = "";
    public string gameRewardTweenIconSpriteName = "";

    [XmlIgnore]
    public LevelStatue mStatue = LevelStatue.Close;

    int Record(string key) { return PlayerUtils.GetInt("model_level_" + key + "_" + levelID, 0); }
    void SetRecord(string key, int value) { PlayerUtils.Save("model_level_" + key + "_" + levelID, value); }

    [XmlIgnore] public int star { get { return Record("star"); } set { SetRecord("star", value); } }
    [XmlIgnore] public int successTimes { get { return Record("success"); } set { SetRecord("success", value); } }
    [XmlIgnore] public int failedTimes { get { return Record("failed"); } set { SetRecord("failed", value); } }
    [XmlIgnore] public int winTime { get { return Record("win"); } set { SetRecord("win", value); } }
    [XmlIgnore] public int loseTime { get { return Record("lose"); } set { SetRecord("lose", value); } }

    public int GetRealLevelId()
    {
        return realLevelId > 0 ? realLevelId : levelID;
    }

    public int getLimitTime()
    {
        return limitTime;
    }

    public int getFinishGameNumber()
    {
        return finishGameNumber;
    }

    public float[] getStarCondition()
    {
        string[] strs = starCondition.Split(',');
        float[] conds = new float[3];
        for (int i = 0; i < conds.Length && i < strs.Length; i++) float.TryParse(strs[i], out conds[i]);
        return conds;
    }

    /// <summary>Target of star n (1..3).</summary>
    public float getStartCondition(int n)
    {
        return getStarCondition()[n - 1];
    }

    /// <summary>Stars won by a result: a rank for levelType 9 (lower is better), else a count.</summary>
    public int CalcStars(float point)
    {
        float[] conds = getStarCondition();
        int stars = 0;
        for (int i = 0; i < conds.Length; i++)
        {
            bool reached = levelType == (int)levelTypeInUI.BuffPropMatch ? point > 0 && point <= conds[i] : point >= conds[i];
            if (reached) stars = i + 1;
        }
        return stars;
    }

    public List<Item>[] getStarRewards()
    {
        List<Item>[] tiers = new List<Item>[3];
        string[] strs = starRewards.Split(';');
        for (int i = 0; i < tiers.Length; i++) tiers[i] = ModelLevelUtil.ChangeStringToItems(i < strs.Length ? strs[i] : "");
        return tiers;
    }

    public List<Item> getVIPRewardByVIPLevel(int vipLevel)
    {
        string[] strs = vipRewards.Split(';');
        return ModelLevelUtil.ChangeStringToItems(vipLevel >= 1 && vipLevel <= strs.Length ? strs[vipLevel - 1] : "");
    }
}

/// <summary>What the in-run level panel needs of the level.</summary>
public class ModelLevelGameMessage
{
    public int levelType;
    public float minNumber;
    public float[] starConditions;
    public string gameRewardTweenIconSpriteName;
}

/// <summary>What the level description panel shows.</summary>
public class ModelLevelShowMessage
{
    public int id;
    public int gameMode;
    public int starNumber;
    public string[] starTargets;
    public List<Item>[] Star_Reward;
    public string target;
    public List<Item> probablyRewardSpriteName;
    public List<Item> vipReward;
}

/// <summary>The result of a played level.</summary>
public class GameOverMessage
{
    public int levelId;
    public int starNumber;
    public int bestStarNum;          // the best before this result
    public List<Item>[] Star_Reward;
    public string[] starTarget;
    public List<Item> rewardItems = new List<Item>();   // granted by this result
}

public class ModelLevelUtil
{
    /// <summary>"itemId_count[_level]" terms separated by ',' (or '|') to items.</summary>
    public static List<Item> ChangeStringToItems(string str)
    {
        List<Item> items = new List<Item>();
        if (string.IsNullOrEmpty(str)) return items;
        foreach (string term in str.Split(',', '|'))
        {
            string[] sp = term.Split('_');
            int id, count;
            if (sp.Length < 2 || !int.TryParse(sp[0], out id) || !int.TryParse(sp[1], out count)) continue;
            Item item = ItemManager.instance.CloneItem(id, count);
            int level;
            if (sp.Length > 2 && int.TryParse(sp[2], out level)) item.Level = level;
            items.Add(item);
        }
        return items;
    }
}
