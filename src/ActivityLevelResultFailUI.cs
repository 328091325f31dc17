/*
 * Shows the failure result panel for an activity level. Show opens the panel through UIManager and
 * then calls RefreshPage on the static instance. RefreshPage keeps the GameOverMessage, stores its
 * star count in game data, sends a log entry, and has RefreshReward draw one reward slot per star.
 * The continue button and the close button both hide the panel and report the close to the level
 * controller. The upgrade button opens the upgrade UI instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动关卡===> 失败结算
/// </summary>
public class ActivityLevelResultFailUI : MonoBehaviour
{
    #region 属性
    private const string Name = "ActivityLevelResultFailUI";
    public static ActivityLevelResultFailUI instance;
    public ActivityLevelResultFailUIInfo mUI;
    private GameOverMessage message;
    #endregion

    #region 方法
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The instance field is set only in Awake, so this relies on the panel having been awakened by
    /// the time ShowPanel returns.
    /// </summary>
    public static void Show(GameOverMessage message)
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.RefreshPage(message);
    }

    /// <summary>
    /// 刷新页面
    /// </summary>
    /// <param name="message"></param>
    private void RefreshPage(GameOverMessage message)
    {
        this.message = message;
        GameDataManager.setVal(G_DataType.BUSINESS_LEVEL_CHALLENGE_NUM, message.starNumber);
        // This sends log code 2 with the activity level id and the highest unlocked level id. The
        // cast gives the null item list a type.
        AldeniaManager.instance.logSender.SendTmpLog(2, ModelLevelManager.instance.activityLevelId, GameDataManager.getVali(G_DataType.BUSINESS_LEVEL_UNLOCK_MAX_ID, false), (List<Item>)null);
        RefreshReward();
    }

    /// <summary>
    /// 刷新星级奖励
    /// </summary>
    private void RefreshReward()
    {
        int max = mUI.rewards.Count;
        ActivityLevelResultFailRewardItem item;
        Item reward;
        // The number of UI slots drives the loop. Slot i shows the first item of Star_Reward[i].
        for (int i = 0; i < max; i++)
        {
            item = mUI.rewards[i];
            reward = message.Star_Reward[i][0];
            // Stars earned light the slots from the left. For example, with starNumber 2, slots 0
            // and 1 get "ye_light_1" and "ye_light_2", and slot 2 gets "ye_dark_3".
            if (i < message.starNumber)
            {
                item.spLevelFlagBg.spriteName = "star_bg_light";
                item.spLevelFlag.spriteName = "ye_light_" + (i + 1);
            }
            else
            {
                item.spLevelFlagBg.spriteName = "star_bg_dark";
                item.spLevelFlag.spriteName = "ye_dark_" + (i + 1);
            }
            item.spLogo.spriteName = reward.spriteName;
            // The aspect ratio is freed so MakePixelPerfect can apply the sprite's native size.
            // Locking it to height and then setting the height to 50 scales the width to keep the
            // sprite's proportions.
            item.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            item.spLogo.MakePixelPerfect();
            item.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            item.spLogo.height = 50;

            item.labCount.text = reward.Count + "";
        }
    }

    /// <summary>
    /// 继续按钮回调
    /// </summary>
    public void OnContinue()
    {
        OnClose();
    }

    /// <summary>
    /// 升级按钮回调
    /// </summary>
    public void OnUpgrade()
    {
        ModelLevelUIController.ModelLevelImpl.UpgradeaAllUIForShow();
    }

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    public void OnClose()
    {
        // The panel is hidden first, and then the controller is told which panel closed.
        UIManager.instance.HidePanel(Name, false);
        ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, false, false, false);
    }
    #endregion
}


[Serializable]
public class ActivityLevelResultFailUIInfo
{
    public List<ActivityLevelResultFailRewardItem> rewards;
    public UIButton btnContinue;
    public UIButton btnUpgrade;
}

[Serializable]
public class ActivityLevelResultFailRewardItem
{
    public GameObject rlContent;
    public UISprite spLevelFlagBg;
    public UISprite spLevelFlag;
    public UISprite spLogo;
    public UILabel labCount;
}
