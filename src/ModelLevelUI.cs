/*
 * Holds serializable bundles of UI references for activity-level results, plus an abstract
 * level-result panel that subclasses fill in. ShowPage stores the game-over message, loads the
 * activity guide config for a win or a loss, starts the star-reward chain and bumps the win or
 * lose counter. Subclasses then use the star, title and coin helpers to draw the panel.
 * OnClosePage decides whether a guide should follow when the panel closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActivityLevelResultUIInfo
{
    public List<ActivityLevelResultRewardItemUI> rewards;
    public GameObject rlVip;
    public GameObject rlVipHead;
    public GameObject rlNormalHead;
    public UIButton btnNormal;
    public UIButton btnVIP;
    public UILabel labTitle;
    public GameObject rlClose;
    public float rewardItemSie = 200;
}

[System.Serializable]
public class ActivityLevelResultRewardItemUI
{
    public GameObject rlContent;
    public UILabel labCount;
    public UISprite spLogo;
    public UILabel labName;
    public LTAnimation anima;
}

public abstract class BasicLevelResultUI : MonoBehaviour
{
    public UILabel labCoin;
    public UILabel labCoinAdd;
    public List<LevelStarItem> starts;
    public UISprite winOrLoseLabel;
    public UISprite spTitleBg;
    public UITexture texTitleWinBg;
    public UITexture texTitleLoseBg;
    public LUIGuidItemUI mBtnStartGuidStep;
    /// <summary>
    /// Coin total before this level's gain. ShowCoinAnima sets it and the count-up coroutine adds
    /// to it.
    /// </summary>
    private int coinCollection = 0;

    protected LevelResultShowType mType;
    protected GameOverMessage message;
    private ActivityGuidConfig mActivityGuidConfig;

    protected abstract string PanelName();

    protected virtual void ShowPage(LevelResultShowType type, GameOverMessage message)
    {
        mType = type;
        this.message = message;
        // The config depends on whether any star was earned and may be null; every later use
        // checks for null first.
        mActivityGuidConfig = ModelLevelUIController.ModelLevelImpl.GetActivityGuidInResultConfig(message.starNumber>0);
        if (mActivityGuidConfig != null)
        {
            mActivityGuidConfig.onFeedBack = ((result) =>
            {
                if (result)
                {
                }

            });
        }

        // The reward chain starts at bestStarNum, so only stars above the previous best get
        // popups. For example, a best of 1 and a result of 3 stars shows the rewards at indices 1
        // and 2.
        nextRewardIndex = message.bestStarNum;
        CheckRewardResult();
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.关卡结算界面);

        // The counters are only updated when a level message exists.
        ModelLevelMessage m = ModelLevelManager.instance.getModelLevelMessage();
        if (m != null)
        {
            if (message.starNumber > 0)
                m.winTime++;
            else
                m.loseTime++;
        }
    }

    protected void ShowCoinAnima()
    {
        int all = ModelLevelUIController.ModelLevelImpl.GetCoinAdd(true);
        int add = ModelLevelUIController.ModelLevelImpl.GetCoinAdd(false);
        // The label starts at the old total. For example, all 150 and add 40 shows 110, which then
        // counts up to 150.
        coinCollection = all - add;

        this.labCoin.text = coinCollection + "";

        StopCoroutine("PlayAddScoreAnia");
        if (add > 0)
        {
            this.labCoinAdd.gameObject.SetActive(true);
            StartCoroutine(PlayAddScoreAnia(add));
        }
        else
        {
            this.labCoinAdd.gameObject.SetActive(false);
        }
    }

    IEnumerator PlayAddScoreAnia(int cout)
    {
        // Counts up in steps of 10, one frame per step, because yielding an int waits a frame. For
        // example, cout 45 gives 4 steps (+0 to +30), then the exact +45 is written after the
        // loop. The sound plays at step 0 and then every 100 steps.
        int length = cout / 10;
        for (int i = 0; i < length; i++)
        {
            this.labCoinAdd.text = "+" + i * 10;
            this.labCoin.text = (coinCollection + i * 10) + "";
            if (i % 100 == 0)
            {
                ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.获得奖励);
            }
            yield return 2;
        }
        this.labCoinAdd.text = "+" + cout;
        this.labCoin.text = (coinCollection + cout) + "";
    }

    protected virtual void UpdateStarConditionAndReward()
    {
        ModelLevelMessage m = ModelLevelManager.instance.getModelLevelMessage();
        // Level type 9 is treated as a ranking level. Its labels show a place text counting down
        // from 3 to 1 instead of the star targets.
        bool isRank = (m.levelType == 9);
        LevelStarItem item;
        // Requires at least three entries in starts and in starTarget.
        for (int i = 0; i < 3; i++)
        {
            item = this.starts[i];
            // The first starNumber stars are lit. For example, 2 earned stars lights stars 1 and 2
            // and leaves star 3 dark.
            if (i < this.message.starNumber)
            {
                item.spLogo.spriteName = "ye_light_" + (i + 1);
                item.spBg.spriteName = "star_bg_light";
            }
            else
            {
                item.spLogo.spriteName = "ye_dark_" + (i + 1);
                item.spBg.spriteName = "star_bg_dark";
            }

            if (isRank)
            {
                item.labNum.text = "第" + (3-i) +"名";
            }
            else
            {
                item.labNum.text = this.message.starTarget[i];
            }
        }
    }

    protected virtual void RestStars()
    {
        int count = starts.Count;
        for (int i = 0; i < count; i++)
        {
            // Collapses each star to zero scale so that its scale tween can pop it in later.
            starts[i].rlContent.transform.localScale = Vector3.zero;
        }

    }

    protected virtual void ShowStartAnima()
    {
        StartCoroutine(showStarTween());
    }

    IEnumerator showStarTween()
    {
        // Each star needs a TweenScale component. The two waits put 0.3 seconds between stars.
        for (int i = 0; i < 3; i++)
        {
            this.starts[i].rlContent.transform.localScale = Vector3.zero;
            this.starts[i].rlContent.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(0.2f);
        }

    }

    protected virtual void UpdateWinOrLoseSprite(bool isWin)
    {
        if (isWin)
        {
            this.winOrLoseLabel.spriteName = ConstType.WIN_SPRTENAME;
            this.texTitleWinBg.gameObject.SetActive(true);
            this.texTitleLoseBg.gameObject.SetActive(false);
            LTAnimation anim = this.winOrLoseLabel.gameObject.GetComponent<LTAnimation>();
            if (anim != null)
            {
                anim.startIntro(false);
            }
        }
        else
        {
            this.winOrLoseLabel.spriteName = ConstType.LOSE_SPRITENAME;
            this.texTitleWinBg.gameObject.SetActive(false);
            this.texTitleLoseBg.gameObject.SetActive(true);
        }
        winOrLoseLabel.spriteName = isWin ? ConstType.WIN_SPRTENAME : ConstType.LOSE_SPRITENAME;
    }

    private int nextRewardIndex = 0;
    protected bool lockPanel = false;
    protected virtual void CheckRewardResult()
    {
        // The reward chain only runs for the V1 show type and only on a win.
        LevelResultShowType rewardShowType = ModelLevelUIController.ModelLevelImpl.GetRewardShowType(LevelResultShowType.V1);
        if (message.starNumber > 0)
        {
            if (rewardShowType == LevelResultShowType.V1)
            {
                if (nextRewardIndex < message.starNumber)
                {
                    // lockPanel stays true while a reward popup is pending. It is cleared once
                    // every earned star has been handled.
                    lockPanel = true;
                    rewards = message.Star_Reward[nextRewardIndex];

                    nextRewardIndex++;
                    // ShowReward is invoked by name after 0.2 seconds. If the panel is inactive by
                    // then, no popup opens and the chain does not resume.
                    base.Invoke("ShowReward",0.2f);
                }
                else
                {
                    lockPanel = false;
                }
            }
        }
    }

    private List<Item> rewards;

    private void ShowReward()
    {
        // CheckRewardResult is passed as the popup's callback to continue the chain. The third
        // argument marks the last reward.
        if (gameObject.activeSelf)
            LevelOverRewardUI.Show(rewards, CheckRewardResult, nextRewardIndex >= message.starNumber, 0, true);
    }

    /// <summary>
    /// 返回true，则退出后有引导，如果返回false，没有 界面在退出时调用，用户有获取引导，有引导则显示
    /// </summary>
    /// <returns></returns>
    protected bool OnClosePage()
    {
        return CheckNeedGuid();
    }

    private bool CheckNeedGuid()
    {
        // The fly guide takes priority. Otherwise isNeedGuid only returned true with a non-null
        // config, so mActivityGuidConfig can be used here.
        if (isNeedGuid())
        {
            if (isNeedGuidFly())
            {
                return true;
            }
            if (mActivityGuidConfig.OnGuid != null)
            {
                // Saving this key makes the activity guide run only once for this record value.
                PlayerUtils.Save("result_guid_activity_" + GameDataManager.getVali(G_DataType.LEVEL_UserRecord), 1);
                mActivityGuidConfig.OnGuid();
                return true;
            }
        }

        return false;
    }


    protected bool isNeedGuidFly() {
        int pageId=GameDataManager.getVali(G_DataType.LEVEL_UserRecord);
        // A server flag of 1 turns off the fly guide.
        if (ServerData.GetIntParam("skip_fly_guid___", 0) == 1)
        {
            return false;
        }
        // Only on the first map entry and only when the record value is 2.
        if (LevelMapUI.EnterTimes==0)
        {
            if (pageId == 2)
            {
                return true;
            }
        }
        
        return false;
    }
    protected bool isNeedGuid()
    {
        int pageId=GameDataManager.getVali(G_DataType.LEVEL_UserRecord);
        //新手引导相关
        if (isNeedGuidFly())
        {
            return true;
        }
        // The activity guide needs a won level and a guide level matching the record value. It
        // must also not have been shown before for that value.
        if(mActivityGuidConfig != null && mActivityGuidConfig.guidLevel > 0 && message.starNumber>0)
        {
            if (mActivityGuidConfig.guidLevel== pageId && PlayerUtils.GetInt("result_guid_activity_" + pageId, 0) ==0)
            {
                return true;
            }
        }
        return false;
    }
}
