/*
 * Keeps level-mode state in a lazily created singleton. The level list is loaded at construction
 * and reloaded whenever that config updates. Best stars, stamina and passed-level progress live in
 * PlayerUtils and item counts, so the object itself holds only the activity level id and the last
 * saved result's VIP state. The VIP reward depends on that state, so gameOverAndGetReward must run
 * with save set before getVIPModelLevelReward, while CurLevelID still names the same level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The level mode: the levels of "modelLevelCfg", the current level, stamina, and what a result
/// earns. A win (1..3 stars) keeps the best stars, grants the rewards of stars not reached before
/// and opens the next level (the passed-level items are raised to the level id); a level that starts
/// costs one stamina (UsePhysical, from the level scene's load). Stamina recovers one point per
/// RECOVER_SECONDS up to MAX_PHYSICAL.
/// </summary>
public class ModelLevelManager
{
    const string Config_Name = "modelLevelCfg";
    public const int MAX_PHYSICAL = 5;
    public const int RECOVER_SECONDS = 30 * 60;

    static ModelLevelManager _instance;
    public static ModelLevelManager instance
    {
        get
        {
            if (_instance == null) _instance = new ModelLevelManager();
            return _instance;
        }
    }

    List<ModelLevelMessage> levels = new List<ModelLevelMessage>();
    /// <summary>The level being played: the game's current-level value, shared with the level scene.</summary>
    public int CurLevelID
    {
        get { return GameDataManager.getVali(G_DataType.CurLevel, false); }
        set { GameDataManager.setVal(G_DataType.CurLevel, value); }
    }
    public int activityLevelId = -1;
    /// <summary>
    /// This starts true, so no VIP reward can be taken until a saved result clears it.
    /// </summary>
    bool vipRewardGiven = true;
    /// <summary>
    /// Holds the stars of the last saved result; the VIP reward needs this above zero.
    /// </summary>
    int lastStars;

    private ModelLevelManager()
    {
        Load();
    }

    void Load()
    {
        List<ModelLevelMessage> list = new List<ModelLevelMessage>();
        FileUtil.loadConfig(Config_Name, ref list, OnCfgUpdate, false);
        // A null result from the loader leaves an empty list, so lookups return null or zero
        // instead of failing on the list.
        levels = list ?? new List<ModelLevelMessage>();
    }

    void OnCfgUpdate(string cfgName)
    {
        // Only an update of this config triggers a reload; updates to other configs are ignored.
        if (cfgName == Config_Name) Load();
    }

    public void Initialize()
    {
        // The last level flagged isActivity becomes the default, and the value stays -1 if no
        // level is flagged. The server parameter of that name overrides it.
        int flagged = -1;
        foreach (ModelLevelMessage m in levels) if (m.isActivity) flagged = m.levelID;
        activityLevelId = ServerData.GetIntParam("activityLevelId", flagged);
    }

    /// <summary>The level the role stands on in the map (kept as an item count).</summary>
    public int CurBearStandAt
    {
        get { return ItemManager.instance.GetItem(ItemID.CURBEARSTANDAT).Count; }
        // The item is written only when the value changes.
        set { if (value != CurBearStandAt) ItemManager.instance.SetItemCount((int)ItemID.CURBEARSTANDAT, value); }
    }

    static void RaiseCount(ItemID id, int value)
    {
        // This only ever raises a count: with a count of 7, winning level 4 leaves it at 7, so
        // replaying earlier levels keeps later progress.
        if (value > ItemManager.instance.GetItem(id).Count) ItemManager.instance.SetItemCount((int)id, value);
    }

    public int getLevelCount()
    {
        int count = 0;
        // Activity levels are left out of this count.
        foreach (ModelLevelMessage m in levels) if (!m.isActivity) count++;
        return count;
    }

    public ModelLevelMessage getLevelMessage(int levelId)
    {
        foreach (ModelLevelMessage m in levels) if (m.levelID == levelId) return m;
        // An unknown id gives null; CheckCanGame treats that as a level not yet open.
        return null;
    }

    public ModelLevelMessage getModelLevelMessage()
    {
        return getLevelMessage(CurLevelID);
    }

    public ModelLevelGameMessage getModelLevelGameMessage()
    {
        ModelLevelMessage m = getModelLevelMessage();
        ModelLevelGameMessage g = new ModelLevelGameMessage();
        g.levelType = m.levelType;
        g.minNumber = m.minNumber;
        g.starConditions = m.getStarCondition();
        g.gameRewardTweenIconSpriteName = m.gameRewardTweenIconSpriteName;
        return g;
    }

    string[] StarTargets(ModelLevelMessage m)
    {
        float[] conds = m.getStarCondition();
        string[] targets = new string[conds.Length];
        // Each target is the number followed by the level's unit text, so 500 with unit "m" gives
        // "500m".
        for (int i = 0; i < conds.Length; i++) targets[i] = conds[i] + m.Unit;
        return targets;
    }

    public ModelLevelShowMessage getLevelShowMessage()
    {
        ModelLevelMessage m = getModelLevelMessage();
        ModelLevelShowMessage s = new ModelLevelShowMessage();
        s.id = m.levelID;
        s.gameMode = m.gameMode;
        s.starNumber = m.star;
        s.starTargets = StarTargets(m);
        s.Star_Reward = m.getStarRewards();
        s.target = m.targetDescription;
        s.probablyRewardSpriteName = ModelLevelUtil.ChangeStringToItems(m.probablyRewards);
        // The VIP level is raised to at least 1, so players without VIP still see the tier-1
        // reward.
        s.vipReward = m.getVIPRewardByVIPLevel(Math.Max(1, getPlayerVipLevel()));
        return s;
    }

    int TotalStars()
    {
        int total = 0;
        // This sums the best stars of every level, activity levels included.
        foreach (ModelLevelMessage m in levels) total += m.star;
        return total;
    }

    /// <summary>The current level opens when the one before it is passed, its star need is met and
    /// a stamina point is left.</summary>
    public EnterGameResult CheckCanGame()
    {
        ModelLevelMessage m = getModelLevelMessage();
        if (m == null) return EnterGameResult.Last_Level_Not_Complete;
        // Level n needs a levelRedeem count of at least n-1, so level 5 needs 4. Level 1 and the
        // activity level skip this check.
        if (m.levelID != activityLevelId && m.levelID > 1 && ItemManager.instance.GetItem(ItemID.levelRedeem).Count < m.levelID - 1)
            return EnterGameResult.Last_Level_Not_Complete;
        // The checks run in this order, so a level that lacks stars and also has no stamina
        // reports Lock_Star. The stamina read may also save recovered points.
        if (TotalStars() < m.unlockStar) return EnterGameResult.Lock_Star;
        if (getPhysicalNumber() <= 0) return EnterGameResult.Lock_Physical;
        return EnterGameResult.Success;
    }

    /// <summary>Scores a result of the current level; when save is set it is also recorded.</summary>
    public GameOverMessage gameOverAndGetReward(int point, bool save)
    {
        ModelLevelMessage m = getModelLevelMessage();
        GameOverMessage msg = new GameOverMessage();
        msg.levelId = m.levelID;
        // bestStarNum is read before any update, so the grant below can be limited to newly
        // reached stars.
        msg.starNumber = m.CalcStars(point);
        msg.bestStarNum = m.star;
        msg.Star_Reward = m.getStarRewards();
        msg.starTarget = StarTargets(m);
        // Without save, the message is only a preview: nothing is granted or recorded, and
        // rewardItems stays empty.
        if (!save) return msg;

        // These are set even on a loss, so a later VIP reward call sees 0 stars and gives nothing.
        lastStars = msg.starNumber;
        vipRewardGiven = false;
        // A loss stops here, leaving best stars and status unchanged.
        if (msg.starNumber <= 0) return msg;
        // The activity level grants no star rewards and raises no passed-level counts, but its
        // best stars and status still update below.
        if (m.levelID != activityLevelId)
        {
            // Only the tiers between the old best and the new result are granted. Best 1 and new 3
            // grants indexes 1 and 2; an equal or lower result grants nothing.
            for (int i = msg.bestStarNum; i < msg.starNumber; i++)
            {
                foreach (Item item in msg.Star_Reward[i])
                {
                    ItemManager.instance.AddItem(item.itemId, item.Count);
                    msg.rewardItems.Add(item);
                }
            }
            // Winning level n lifts each of these counts to at least n. The levelRedeem count is
            // what CheckCanGame reads to open level n+1.
            ItemID[] passed = { ItemID.levelRedeem, ItemID.CURLEVELID, ItemID.OpenNextLevelItem, ItemID.LEVEL_COUNT,
                ItemID.LEVEL_PASSED, ItemID.passLevelCount, ItemID.LastPassLevel, (ItemID)1150 };
            foreach (ItemID id in passed) RaiseCount(id, m.levelID);
        }
        // Best stars only go up; the star setter saves the value to PlayerUtils.
        if (msg.starNumber > m.star) m.star = msg.starNumber;
        m.mStatue = LevelStatue.Open;
        return msg;
    }

    public ChallengeFailedResultMessage challengeFailed(int point)
    {
        return new ChallengeFailedResultMessage(getModelLevelMessage(), point);
    }

    /// <summary>Opens the result screen of the form the game asks for (activity levels have their own).</summary>
    public void TryShowResult(GameOverMessage msg, bool isActivity)
    {
        bool win = msg.starNumber > 0;
        // Either the caller's flag or a match with activityLevelId sends the result to the
        // activity screens.
        if (isActivity || msg.levelId == activityLevelId)
        {
            if (win) ActivityLevelResultUI.Show(msg); else ActivityLevelResultFailUI.Show(msg);
            return;
        }
        UI_LevelModelInter impl = ModelLevelUIController.ModelLevelImpl;
        // V2 is the default passed to the UI implementation. V1 opens UI_ModelLevelResultPanel;
        // any other type goes to LevelResultPanelV2 with that type.
        LevelResultShowType type = win ? impl.GetLevelWinShowType(LevelResultShowType.V2) : impl.GetLevelFailShowType(LevelResultShowType.V2);
        if (type == LevelResultShowType.V1) UI_ModelLevelResultPanel.Show(msg);
        else LevelResultPanelV2.Show(type, msg);
    }

    public int getPlayerVipLevel()
    {
        return VIPManager.getVipLevel();
    }

    /// <summary>The VIP reward of the level just won, once per result.</summary>
    public void getVIPModelLevelReward()
    {
        // Requires a saved win not yet rewarded and a VIP level above 0. The flag is set before
        // granting, so the reward is given once per saved result.
        if (vipRewardGiven || lastStars <= 0 || getPlayerVipLevel() <= 0) return;
        vipRewardGiven = true;
        foreach (Item item in getModelLevelMessage().getVIPRewardByVIPLevel(getPlayerVipLevel()))
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
    }

    #region stamina
    public bool isPermanent()
    {
        return PlayerUtils.GetInt("model_level_physical_permanent", 0) == 1;
    }

    /// <summary>Stamina bought for good (the buy-stamina screen).</summary>
    public void setPermanent()
    {
        PlayerUtils.Save("model_level_physical_permanent", 1);
    }

    public int getMaxPhysicalNumber()
    {
        return MAX_PHYSICAL;
    }

    static long Now()
    {
        // Returns whole seconds in UTC, so local time zone changes do not shift recovery.
        return DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
    }

    /// <summary>Adds the points recovered since the last recovery.</summary>
    public int getPhysicalNumber()
    {
        // Permanent stamina always reads as full and is never spent.
        if (isPermanent()) return MAX_PHYSICAL;
        int num = PlayerUtils.GetInt("model_level_physical", MAX_PHYSICAL);
        long last;
        long.TryParse(PlayerUtils.GetString("model_level_physical_time", "0"), out last);
        long now = Now();
        // At full, each read resets the recovery clock to now. Because UsePhysical reads here
        // first, spending from full starts the first point's wait at the moment of spending.
        if (num >= MAX_PHYSICAL)
        {
            PlayerUtils.Save("model_level_physical_time", now.ToString());
            return MAX_PHYSICAL;
        }
        // Counts whole periods elapsed. A stored time of 0 (missing or unparsable) makes this
        // large, which fills stamina.
        int recovered = (int)((now - last) / RECOVER_SECONDS);
        if (recovered > 0)
        {
            num = Math.Min(MAX_PHYSICAL, num + recovered);
            PlayerUtils.Save("model_level_physical", num);
            // The clock advances by whole periods only and keeps the partial one: last 0, now 4000
            // gives 2 points and a new time of 3600, leaving 400s already counted toward the next
            // point.
            PlayerUtils.Save("model_level_physical_time", (last + (long)recovered * RECOVER_SECONDS).ToString());
        }
        return num;
    }

    public void UsePhysical()
    {
        if (isPermanent()) return;
        int num = getPhysicalNumber();
        // Stamina never goes below 0.
        if (num > 0) PlayerUtils.Save("model_level_physical", num - 1);
    }

    /// <summary>Time to the next point, "mm:ss".</summary>
    public string getRemainTimeForRecoverPhysicalString()
    {
        if (getPhysicalNumber() >= MAX_PHYSICAL) return "";
        long last;
        long.TryParse(PlayerUtils.GetString("model_level_physical_time", "0"), out last);
        // This is clamped at 0 when a point is due but not yet added. For example, 1000s elapsed
        // leaves 800s, shown as "13:20".
        long remain = Math.Max(0, RECOVER_SECONDS - (Now() - last));
        return (remain / 60).ToString("d2") + ":" + (remain % 60).ToString("d2");
    }
    #endregion

    #region in-run panel
    /// <summary>
    /// Each method here forwards to the in-run panel only while it exists, so calls outside a run
    /// do nothing.
    /// </summary>
    public void UpdateGameUI(float point)
    {
        if (UI_ModelLevelGamePanel.instance != null) UI_ModelLevelGamePanel.instance.changeUIShow(point);
    }

    public void GameTimeOver(float point)
    {
        // Points are truncated to whole numbers here and in GameFinish.
        if (UI_ModelLevelGamePanel.instance != null) UI_ModelLevelGamePanel.instance.GameTimeOver((int)point);
    }

    public void GameFinish(float point)
    {
        if (UI_ModelLevelGamePanel.instance != null) UI_ModelLevelGamePanel.instance.GameFinish((int)point);
    }

    public void PlayGameEndAni()
    {
        if (UI_ModelLevelGamePanel.instance != null) UI_ModelLevelGamePanel.instance.PlayGameEndAni();
    }

    public void HideUIElements()
    {
        if (UI_ModelLevelGamePanel.instance != null) UI_ModelLevelGamePanel.instance.HideProgress();
    }
    #endregion
}
