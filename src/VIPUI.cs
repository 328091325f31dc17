/*
 * Shows the VIP levels one page at a time, with reward cells filled from the level's config. The
 * page's button depends on the player's level. A page above it buys the next level through
 * VIPPayManager, and a page at or below it grants that level's daily rewards once per day through
 * VIPManager's flags.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>One reward cell of a VIP panel.</summary>
public class VIPRewardItemUI : MonoBehaviour
{
    public UISprite spLogo;
    public UILabel labNum;
}

/// <summary>
/// The VIP screen: one VIP level at a time (its name, daily rewards and bonus); buys the next level
/// or collects today's rewards of the player's level.
/// </summary>
public class VIPUI : MonoBehaviour
{
    public const string Name = "VIPUI";
    public static VIPUI instance;

    public UILabel labVipName;
    public UILabel labDesc;
    public UILabel labButton;
    public List<VIPRewardItemUI> rewardItems = new List<VIPRewardItemUI>();

    /// <summary>
    /// The page shown; OnNext and OnPre step it by one, never below 1 nor past the top config
    /// level.
    /// </summary>
    int showLevel;
    PageIDs fromPage;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this) instance = null;
    }

    public static void Show()
    {
        Show(-1, PageIDs.Main, -1);
    }

    /// <summary>level -1 shows the level above the player's (or the player's at the top).</summary>
    public static void Show(int level, PageIDs from, int depth = -1)
    {
        // Depth -1 stacks the panel 500 above the top panel; instance is used right after, so the
        // panel's Awake must already have run.
        UIManager.instance.ShowPanel(Name, depth < 0 ? UIManager.instance.GetTopPanelZ() + 500 : depth);
        instance.fromPage = from;
        // With five levels, a player at level 2 sees 3, at level 5 stays on 5, and a non-VIP sees
        // 1.
        if (level < 0) level = VIPManager.hasNextLevel() ? VIPManager.getVipLevel() + 1 : VIPManager.getVipLevel();
        instance.ShowLevel(Mathf.Max(1, level));
    }

    void ShowLevel(int level)
    {
        showLevel = level;
        VipMessage msg = VIPManager.getMessage(level);
        // An unknown level leaves the old texts on screen, though showLevel has already moved.
        if (msg == null) return;
        if (labVipName != null) labVipName.text = msg.vipName;
        if (labDesc != null && VIPManager.mInf != null) labDesc.text = VIPManager.mInf.GetAdditionDesc(msg.additionId);
        List<Item> rewards = msg.getRewards();
        for (int i = 0; i < rewardItems.Count; i++)
        {
            // Cells beyond the reward count are hidden: with 4 cells and 2 rewards, the last 2 are
            // hidden.
            rewardItems[i].gameObject.SetActive(i < rewards.Count);
            if (i >= rewards.Count) continue;
            rewardItems[i].spLogo.spriteName = rewards[i].spriteName;
            rewardItems[i].labNum.text = "x" + rewards[i].Count;
        }
        if (labButton != null) labButton.text = VIPManager.getVipLevel() < level ? "立即购买" : "领 取";
    }

    public void OnNext()
    {
        if (VIPManager.hasNextLevel(showLevel)) ShowLevel(showLevel + 1);
    }

    public void OnPre()
    {
        if (showLevel > 1) ShowLevel(showLevel - 1);
    }

    public void OnClickButton()
    {
        if (VIPManager.getVipLevel() < showLevel)
        {
            // Always buys one level above the player's, whatever page is shown; success redraws
            // the page so its button can change.
            VIPPayManager.Pay(VIPManager.getVipLevel() + 1, fromPage, (bool ok) => { if (ok) ShowLevel(showLevel); });
            return;
        }
        // The flag is kept per level and per day, so a new day allows collecting again.
        if (VIPManager.isTodayHasCollected(showLevel))
        {
            UIManager.instance.showAlertTip("今日奖励已领取!");
            return;
        }
        PayTools.AddItems(VIPManager.getMessage(showLevel).getRewards());
        VIPManager.setTodayHasCollected(showLevel, true);
        UIManager.instance.showAlertTip("领取成功");
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        if (VIPManager.mInf != null) VIPManager.mInf.RefreshUIVipInfo();
    }
}
