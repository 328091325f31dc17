/*
 * Shows a free-reward panel. Show saves a flag, opens the panel and plays its intro. Awake
 * registers the static instance and loads the reward list from config, reloading it when that
 * config changes. Collection grants each configured item, shows one tip line per item, and closes
 * the panel. The panel is hidden once its outro finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class FreeLevelReward : MonoBehaviour
{
    private string CfgName = "freeRewardCfg";

    public const string Name = "FreeLevelReward";


    public static FreeLevelReward instance = null;
    public LTSlideScaleAnima anima;
    public UIButton button;
    public UISprite spBtn;
    public UITexture textFlag;

    public static void Show(int depth = 0)
    {
        PlayerUtils.Save("levelmap_gift_push", 1);

        UIManager.instance.ShowPanel(Name, depth);
        // instance is set in Awake, so ShowPanel must have created or woken the panel before this
        // line runs.
        instance.ShowPage();
    }

    private void ShowPage()
    {
        anima.startIntro();
    }

    void Awake()
    {
        instance = this;

        anima.callback += onAnimaEvent;
        LoadCfg();
        UIManager.SetButtonSprite(button, spBtn, "GiftNewButton");
    }

    private List<FreeRewardItem> rewards = new List<FreeRewardItem>();
    private void LoadCfg()
    {
        rewards.Clear();

        // OnCfgUpdate reloads the list only when the updated config's name matches CfgName.
        FileUtil.loadConfig(CfgName, ref rewards, OnCfgUpdate);
    }

    void OnCfgUpdate(string name)
    {
        if (CfgName == name)
        {
            LoadCfg();
        }
    }
    
    public void Collection()
    {
        int num = rewards.Count;
        FreeRewardItem data;

        string giveTip = "";

        for (int i = 0; i < num; i++)
        {
            data = rewards[i];
            ItemManager.instance.AddItem(data.itemId, data.count);

            // Builds one tip line per reward, giving the item name and count.
            giveTip += "获得 " + ItemManager.instance.GetItem(data.itemId).name + " x " + data.count + "\n";
        }

        UIManager.instance.showAlertTip(giveTip);

        ClosePage();
    }

    public void ClosePage()
    {
        if (anima != null)
        {
            anima.startOutro();
        }
        else
        {
            UIManager.instance.HidePanel(Name);
        }

    }

    public void onAnimaEvent(LTAnimation target, bool intro, bool finish)
    {
        // Only a finished outro hides the panel. Intro events and unfinished events are ignored.
        if (!intro && finish)
        {
            UIManager.instance.HidePanel(Name);
        }
    }
}
[System.Serializable]
public class FreeRewardUIItem
{
    public UILabel labNum;
    public UILabel labName;
    public UISprite spLogo;
}
public class FreeRewardItem {
    public int itemId;
    public int count;
}
