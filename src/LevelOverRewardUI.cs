/*
 * Shows a pop-up listing rewards, one "name xCount" line per item, and lets pop-ups be chained.
 * Show opens the panel on the single instance set in Awake and stores a callback on it. OnClose
 * hides the panel and then runs that callback, which may open the next pop-up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>Pop-up listing the rewards of one star; closing it runs the callback (the next pop-up).</summary>
public class LevelOverRewardUI : MonoBehaviour
{
    public const string Name = "LevelOverRewardUI";
    public static LevelOverRewardUI instnce;
    public UILabel labRewards;
    public UILabel labButton;
    CallBack_Void onClose;

    void Awake()
    {
        instnce = this;
    }

    public static void Show(List<Item> rewards, CallBack_Void callback, bool isLast, int depth, bool showAnima)
    {
        UIManager.instance.ShowPanel(Name, depth > 0 ? depth : UIManager.instance.GetTopPanelZ() + 500);
        instnce.onClose = callback;
        string text = "";
        foreach (Item item in rewards) text += item.name + " x" + item.Count + "\n";
        if (instnce.labRewards != null) instnce.labRewards.text = text;
        if (instnce.labButton != null) instnce.labButton.text = isLast ? "确定" : "下一个";
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
        // The callback is cleared before it runs, so a second close does nothing, and a callback
        // that calls Show again keeps its new callback.
        CallBack_Void cb = onClose;
        onClose = null;
        if (cb != null) cb();
    }
}
