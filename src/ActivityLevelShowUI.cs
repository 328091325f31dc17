/*
 * Shows the intro panel of an activity level before it starts. Show opens the panel and passes the
 * reward type, attempt limit, optional text, level message and callback to the instance registered
 * in Awake. RefrshPage either shows the given text or builds rules text for the type, then shows a
 * "count / limit" progress label read from PlayerUtils. StartGame raises the daily and total start
 * counters, records the level id in ModelLevelManager and GameDataManager and hides with true;
 * OnClose hides with false. The success counters read here are written by ActivityLevelResultUI
 * when a result is shown.
 */
using UnityEngine;
using System;

[Serializable]
public class ActivityLevelShowUIInfo {
}

public class ActivityLevelShowUI : MonoBehaviour {
    private const string Name = "ActivityLevelShowUI";

    public static ActivityLevelShowUI instance;
    private ModelLevelMessage message;
    /// <summary>
    /// Called with true when the player starts the level and with false when the panel is just
    /// closed.
    /// </summary>
    private CallBack_Void_B mCallback;
    LevelRewardType mType;
    string msg;
    /// <summary>
    /// The limit shown after the slash in the progress label and inside the generated rules text.
    /// </summary>
    private int challengeTime = 1;
    public UILabel labMsg;
    public UILabel labProgress;
    void Awake() {
        instance = this;
    }

    public static void Show(LevelRewardType type, int challengeTime, String msg, ModelLevelMessage message, CallBack_Void_B callback) {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(type, challengeTime, msg, message, callback);
    }

    private void ShowPage(LevelRewardType type, int challengeTime, String msg, ModelLevelMessage message, CallBack_Void_B callback) {
        this.message = message;
        mCallback = callback;
        this.mType = type;
        this.challengeTime = challengeTime;
        this.msg = msg;
        RefrshPage();
    }

    private void RefrshPage() {
        // A non-empty msg always wins; for a type none of the four cases matches, the label keeps
        // its earlier text.
        if (!string.IsNullOrEmpty(msg)) {
            labMsg.text = msg;
        }
        else {
            switch (mType) {
                case LevelRewardType.每天限制次数:
                    {

                        labMsg.text = "1.每日可以挑战 " + challengeTime + " 次。领取完三星奖励后，活动消失。。\r\n"
                            + "2.挑战关卡，完成三星后可以领取丰厚奖励。\r\n"
                        + "3.通过三星挑战的玩家，还有机会参与实物大抽奖。";

                        break;
                    }
                case LevelRewardType.总共挑战次数:
                    {
                        labMsg.text = "1.最多可以挑战 " + challengeTime + " 次，领取完三星奖励后，活动消失。\r\n"
                            + "2.挑战关卡，完成三星后可以领取丰厚奖励。\r\n"
                        + "3.通过三星挑战的玩家，还有机会参与实物大抽奖。";
                        break;
                    }
                case LevelRewardType.总共成功次数:
                    {

                        labMsg.text = "1.最多可以成功挑战 " + challengeTime + " 次，挑战完成后，活动消失。\r\n"
                            + "2.挑战关卡，完成三星后可以领取丰厚奖励。\r\n"
                        + "3.通过三星挑战的玩家，还有机会参与实物大抽奖。";
                        break;
                    }
                case LevelRewardType.每天成功次数:
                    {

                        labMsg.text = "1.每天最多可以成功挑战 " + challengeTime + " 次，挑战完成后，活动消失。\r\n"
                            + "2.挑战关卡，完成三星后可以领取丰厚奖励。\r\n"
                        + "3.通过三星挑战的玩家，还有机会参与实物大抽奖。";
                        break;
                    }
            }

        }
        // Hidden first so that a type with no matching case below leaves no stale progress on
        // screen.
        if (labProgress != null) {
            labProgress.gameObject.SetActive(false);
        }

        System.DateTime now = System.DateTime.Now;
        // Same year_month_day key format as StartGame and ActivityLevelResultUI, so the daily
        // counters match across the three.
        String today = now.Year + "_" + now.Month + "_" + now.Day;
        switch (mType) {
            case LevelRewardType.每天限制次数:
                {
                    if (labProgress != null) {
                        // Daily start count, raised by StartGame.
                        int todayChallengeTimes = PlayerUtils.GetInt("activity_reward_type_" + today, 0);
                        labProgress.text = todayChallengeTimes + " / " + challengeTime;
                        labProgress.gameObject.SetActive(true);
                    }
                    break;
                }
            case LevelRewardType.总共挑战次数:
                {
                    if (labProgress != null) {
                        // The total key is the daily prefix with nothing appended; daily keys
                        // always carry a date, so the two never collide.
                        int maxChallengeTimes1 = PlayerUtils.GetInt("activity_reward_type_", 0);
                        labProgress.text = maxChallengeTimes1 + " / " + challengeTime;
                        labProgress.gameObject.SetActive(true);
                    }
                    break;
                }
            case LevelRewardType.总共成功次数:
                {
                    if (labProgress != null) {
                        // Total success count, raised each time ActivityLevelResultUI.ShowPage
                        // runs.
                        int successChallengeTimes = PlayerUtils.GetInt("activitySuccessTimes1", 0);
                        labProgress.text = successChallengeTimes + " / " + challengeTime;
                        labProgress.gameObject.SetActive(true);
                    }
                    break;
                }
            case LevelRewardType.每天成功次数:
                {
                    if (labProgress != null) {
                        // Today's success count, also raised by ActivityLevelResultUI.ShowPage.
                        int todaysuccessChallengeTimes = PlayerUtils.GetInt("activitySuccessTimes1_" + today, 0);
                        labProgress.text = todaysuccessChallengeTimes + " / " + challengeTime;
                        labProgress.gameObject.SetActive(true);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Counts are raised when the level starts, not when it ends, so the progress label counts
    /// attempts: it reads 0 / 3 before the first start and 1 / 3 after it.
    /// </summary>
    public void StartGame() {
        System.DateTime now = System.DateTime.Now;
        String today = now.Year + "_" + now.Month + "_" + now.Day;
        int todayChallengeTimes = PlayerUtils.GetInt("activity_reward_type_" + today, 0);
        int maxChallengeTimes1 = PlayerUtils.GetInt("activity_reward_type_", 0);

        maxChallengeTimes1++;
        todayChallengeTimes++;

        PlayerUtils.Save("activity_reward_type_" + today, todayChallengeTimes);
        PlayerUtils.Save("activity_reward_type_", maxChallengeTimes1);

        // The level id is written to both stores before the callback runs, so the receiver can
        // already read it.
        ModelLevelManager.instance.CurLevelID = message.levelID;
       GameDataManager.setVal(G_DataType.EVENTLEVEL_INFO, message.levelID);
        Hide(true);
    }

    public void OnClose() {
        Hide(false);
    }

    /// <summary>
    /// Hides the panel before invoking the callback, so a callback that reopens this panel is not
    /// hidden again afterwards.
    /// </summary>
    private void Hide(bool flag) {
        UIManager.instance.HidePanel(Name, false);
        if (mCallback != null) {
            mCallback.Invoke(flag);
        }
    }
}
