/*
 * Shows the result panel of an activity level and pays out its star rewards. Show opens the panel
 * through UIManager and hands the message to the instance that Awake registered, so the panel
 * object must have woken first. ShowPage stores the star count, sends a log entry and raises a
 * total success counter and a per-day success counter in PlayerUtils, then draws the rewards in
 * normal mode. CollectionNormal grants the rewards and redraws in VIP mode. CollectionVIP grants
 * again and closes only when VIPManager.HasVip is true; otherwise it opens the VIP page.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ActivityLevelResultUI : MonoBehaviour {
    private const string Name = "ActivityLevelResultUI";

    /// <summary>
    /// Set in Awake and read by the static Show, so only the most recently woken panel receives
    /// results.
    /// </summary>
    private static ActivityLevelResultUI instance;
    private GameOverMessage message;
    public ActivityLevelResultUIInfo mUI;

    void Awake() {
        instance = this;
    }

    public static void Show(GameOverMessage message) {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(message);
    }

    private void ShowPage(GameOverMessage message) {
        this.message = message;
        GameDataManager.setVal(G_DataType.EVENT_LEVEL_STAR, message.starNumber);
        AldeniaManager.instance.logSender.SendTmpLog(2,ModelLevelManager.instance.activityLevelId,GameDataManager.getVali(G_DataType.WAVECOUNT),null);

        // These success counters are the ones ActivityLevelShowUI reads for its progress label;
        // the daily key ends in year_month_day without zero padding, so each local calendar day
        // gets its own key.
        int times = PlayerUtils.GetInt("activitySuccessTimes1", 0);
        System.DateTime now = System.DateTime.Now;
        String today = now.Year + "_" + now.Month + "_" + now.Day;
        int timesinDay = PlayerUtils.GetInt("activitySuccessTimes1_" + today, 0);

        times++;
        timesinDay++;
        PlayerUtils.Save("activitySuccessTimes1", times);
        PlayerUtils.Save("activitySuccessTimes1_" + today, timesinDay);

        RefreshReward(false);
    }

    private void RefreshReward(bool isVip) {
        // Only as many slots as both lists allow are filled: with 3 slots and 2 reward groups,
        // slots 0 and 1 are drawn and slot 2 keeps whatever it showed before.
        int count = Math.Min(mUI.rewards.Count, message.Star_Reward.Length);
        for (int i = 0; i < count; i++) {
            ActivityLevelResultRewardItemUI ui = mUI.rewards[i];
            // Only the first item of each group is displayed, although GiveReward grants every
            // item; an empty group would throw ArgumentOutOfRangeException here.
            var reward = message.Star_Reward[i][0];
            ui.labName.text = reward.name;
            ui.labCount.text = "x " + reward.Count;
            ui.spLogo.spriteName = reward.spriteName;
            // Switching to Free lets MakePixelPerfect apply the sprite's native size, then
            // BasedOnHeight makes the 150 height rescale the width in proportion.
            ui.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            ui.spLogo.MakePixelPerfect();
            ui.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            ui.spLogo.height = 150;
            if (ui.anima != null) {
                ui.anima.reset();
                if (isVip) {
                    // VIP mode staggers intros at 0.2, 0.4, 0.6 seconds for slots 0, 1, 2.
                    ui.anima.timeToShow = 0.2f * (i + 1);
                }
                else {
                    // Normal mode starts the first slot at once, then 0.1 and 0.2 seconds.
                    ui.anima.timeToShow = 0.1f * i;
                }
                ui.anima.startIntro();
            }
        }

        // The two branches toggle the same set of objects in opposite ways, so every one of them
        // ends in a defined state whichever mode is drawn.
        if (isVip) {
            mUI.btnNormal.gameObject.SetActive(false);
            mUI.btnVIP.gameObject.SetActive(true);
            mUI.btnVIP.gameObject.transform.localPosition = Vector3.zero;
            var anima = mUI.rlVip.GetComponent<LTAnimation>();
            if (anima != null) {
                anima.startIntro();
            }
            else {
                mUI.rlVip.SetActive(true);
            }
            mUI.rlVipHead.SetActive(true);
            mUI.rlNormalHead.SetActive(false);
            mUI.rlClose.SetActive(true);
        }
        else {
            mUI.btnVIP.gameObject.SetActive(false);
            mUI.btnNormal.gameObject.SetActive(true);
            mUI.btnNormal.gameObject.transform.localPosition = Vector3.zero;
            mUI.rlVip.SetActive(false);
            mUI.rlVipHead.SetActive(false);
            mUI.rlNormalHead.SetActive(true);
            mUI.rlClose.SetActive(false);
        }
    }

    /// <summary>
    /// Grants the rewards, then switches the panel to its VIP layout, where the VIP button can be
    /// pressed next.
    /// </summary>
    public void CollectionNormal() {
        GiveReward();
        RefreshReward(true);
    }

    public void CollectionVIP() {
        if (VIPManager.HasVip()) {
            GiveReward();
            OnClose();
        }
        else {
            VIPUI.Show(1, PageIDs.PAGE_VIP_MESSAGE);
        }
    }

    /// <summary>
    /// Walks every item of every star group, adds it to the inventory and builds one notice line
    /// per item; the tip is shown only when at least one item exists.
    /// </summary>
    private void GiveReward() {
        string noticeContent = "";
        List<Item>[] allRewards = message.Star_Reward;
        foreach (var rewards in allRewards) {
            for (int i = 0; i < rewards.Count; i++) {
                Item reward = rewards[i];
                ItemManager.instance.AddItem(reward.itemId, reward.Count);
                noticeContent += reward.name + " x " + reward.Count + "\n";
            }
        }
        if(! string.IsNullOrEmpty(noticeContent)) {
            UIManager.instance.showAlertTip("获得" + noticeContent);
        }
    }

    /// <summary>
    /// Reports to the level controller under this panel's name with true after hiding.
    /// </summary>
    public void OnClose() {
        UIManager.instance.HidePanel(Name, false);
        ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, true);
    }

}
