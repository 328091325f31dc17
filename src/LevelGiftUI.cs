/*
 * Manages gifts that unlock after passing levels. LevelGiftManager loads the "levelGiftCfg" list
 * and reloads it when the config update callback names that config. A gift can be collected once,
 * when the passed-level count (the Count of ItemID.CURLEVELID) reaches its needLevel. Collecting
 * adds each reward through ItemManager and saves a per-id flag through PlayerUtils. LevelGiftUI
 * shows a gift's rewards and status and collects it from its button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>A level gift of the "levelGiftCfg" config: claimable once after passing needLevel.</summary>
public class LevelGift
{
    public int id;
    public int needLevel;
    public string rewards = "";   // "itemId_count" terms
}

public class LevelGiftManager
{
    const string Config_Name = "levelGiftCfg";
    static List<LevelGift> gifts = new List<LevelGift>();

    public static void Initialize()
    {
        List<LevelGift> list = new List<LevelGift>();
        FileUtil.loadConfig(Config_Name, ref list, OnCfgUpdate, false);
        // A failed load leaves null, which is replaced so the loop in GetGift never meets a null
        // list.
        gifts = list ?? new List<LevelGift>();
    }

    static void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Config_Name) Initialize();
    }

    public static LevelGift GetGift(int id)
    {
        // This is a linear search, so with duplicate ids the first entry in the config wins.
        foreach (LevelGift g in gifts) if (g.id == id) return g;
        return null;
    }

    public static bool IsCollected(int id)
    {
        // Only a saved 1 counts as collected; a missing key reads as 0.
        return PlayerUtils.GetInt("level_gift_" + id, 0) == 1;
    }

    /// <summary>Grants the gift when its level is passed and it was not taken; false otherwise.</summary>
    public static bool Collect(int id)
    {
        LevelGift gift = GetGift(id);
        // With needLevel 5 and 4 levels passed, the 4 < 5 check refuses the gift and nothing is
        // added.
        if (gift == null || IsCollected(id) || ItemManager.instance.GetItem(ItemID.CURLEVELID).Count < gift.needLevel) return false;
        foreach (Item item in ModelLevelUtil.ChangeStringToItems(gift.rewards))
        {
            ItemManager.instance.AddItem(item.itemId, item.Count);
        }
        // The flag is saved after every reward is added, so a second Collect returns false.
        PlayerUtils.Save("level_gift_" + id, 1);
        return true;
    }
}

/// <summary>Shows one level gift and takes it.</summary>
public class LevelGiftUI : MonoBehaviour
{
    public const string Name = "LevelGiftUI";
    static LevelGiftUI instance;
    public UILabel labRewards;
    public UILabel labNote;
    int giftId;

    void Awake()
    {
        instance = this;
    }

    public static void Show(int id, int depth)
    {
        // A depth of 0 or less puts the panel 500 above the current top panel. The static instance
        // is used right after this call, so the panel's Awake must have run by then.
        UIManager.instance.ShowPanel(Name, depth > 0 ? depth : UIManager.instance.GetTopPanelZ() + 500);
        instance.giftId = id;
        LevelGift gift = LevelGiftManager.GetGift(id);
        if (gift == null) return;
        string text = "";
        foreach (Item item in ModelLevelUtil.ChangeStringToItems(gift.rewards)) text += item.name + " x" + item.Count + "\n";
        if (instance.labRewards != null) instance.labRewards.text = text;
        if (instance.labNote != null) instance.labNote.text = LevelGiftManager.IsCollected(id) ? "已领取" : "完成第" + gift.needLevel + "关后领取";
    }

    public void OnCollect()
    {
        LevelGift gift = LevelGiftManager.GetGift(giftId);
        if (gift == null) return;
        // The checks run in order so that each case shows its own tip, and only a successful
        // collect closes the panel.
        if (LevelGiftManager.IsCollected(giftId)) UIManager.instance.showAlertTip("已领取");
        else if (!LevelGiftManager.Collect(giftId)) UIManager.instance.showAlertTip("完成第" + gift.needLevel + "关后领取");
        else { UIManager.instance.showAlertTip("领取成功"); OnClose(); }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
