/*
 * Shows the revive offer when the player dies in a boss round, with the revive price and a
 * red-paper progress bar. RefreshPage looks up the award for the round's stored red-paper total
 * and, when one exists, runs a coroutine that fills the bar one step per frame. Reaching the award
 * target grants the award, advances to the next one and calls RefreshPage again, while running
 * past the total ends the animation. Continue pays for the revive, and close and restart hand over
 * to the game-over panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIBossActivityResurrectionPanel : MonoBehaviour
{
    private const string  Name = "BossActivityResurrectionPanel";

    private static UIBossActivityResurrectionPanel instance;

    public UILabel labTargetCount;
    public UILabel labProgress;
    public UIProgressBar progress;
    //显示进度变化时UIwidget的震动动画
    public TweenPosition shakeTweener;

    public TweenPosition progressShakeTw;

    //每次跑进度时，画面顶部显示的提示物体
    public GameObject tipTweenObj;

    public GameObject treatureBox;

    public GameObject rlPay;
    public UISprite spCurrencyLogo;
    public UILabel labPrice;

    [ContextMenu("测试动画1")]
    public void testAni1()
    {
        StopAllCoroutines();
        StartCoroutine("doTrueAniShow");
    }

    [ContextMenu("测试动画2")]
    public void testAni2()
    {
        StopAllCoroutines();
        StartCoroutine("doMaxAniShow");
    }

    void OnDisable()
    {
        // Ends any running progress animation when the panel is disabled.
        StopAllCoroutines();
    }
    void Awake()
    {
        instance = this;
    }

    private int totalNum = 0;
    private UIBossAactivityAwardData curBossAward = null;

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name, 0);
        instance.ShowPage();
        AldeniaManager.instance.logSender.SendTmpLog(102, GameDataManager.getVali(G_DataType.REVIVE_COST, false), GameDataManager.getVali(G_DataType.REVIVE_COST_TYPE, false), null);
    }

    void ShowPage()
    {
        DebugLog.SendPageLog(PageIDs.BOSS_REVIVE);
        tipTweenObj.SetActive(false);
        // Playing, sampling and then stopping poses the treasure box at the start of OpenAni
        // without letting the animation run.
        treatureBox.animation.Play("OpenAni");
        treatureBox.animation.Sample();
        treatureBox.animation.Stop();

        Item more = new Item();
        ItemID moreId = ItemID.NULL;
        // A positive cost shows the pay row with the cost as an item of the returned currency, so
        // a cost of 50 shows x50; zero or less hides the row.
        int curCost = LTUIInterface.instance.getResurrectCost(out moreId);
        if (curCost > 0)
        {
            rlPay.SetActive(true);
            more = ItemManager.instance.CloneItem((int)moreId, curCost);
            spCurrencyLogo.spriteName = more.spriteName;
            labPrice.text = "x" + more.Count;
        }
        else
        {
            rlPay.SetActive(false);
        }
        LTUIInterface.instance.OnPlayerDie();
        RefreshPage();
    }

    // 刷新进度条
    void RefreshPage()
    {
        totalNum = GameDataManager.getVali(G_DataType.RED_PAPER,false);

        labTargetCount.text = totalNum + "元";
        progress.value = 0.0f;
        // A null award means no target applies to this total, and the bar stays empty.
        this.curBossAward = ActivityManager.Instance.getBossRedPaperAward(totalNum);
        if (this.curBossAward != null)
        {
            StartCoroutine("doMaxAniShow");
        }
    }

    IEnumerator doMaxAniShow()
    {
        totalNum = GameDataManager.getVali(G_DataType.RED_PAPER, false);
        Debug.Log("doMaxAniShow");
        float progressTmp = 0.0f;
        labTargetCount.text = totalNum + "元";
        progress.value = 0.0f;
        labProgress.text = 0 + "/" + curBossAward.targetCount;

        progressShakeTw.enabled = true;
        progressShakeTw.ResetToBeginning();
        int getAwardNum = UnityEngine.Random.Range(1, 4);
        bool running = true;

        yield return new WaitForSeconds(0.5f);

        //为了看起来迅速，每次加一就马上设置UI桉树，不做累加
        while (running)
        {
            //进度快满才获取奖品，避免出现直接提前完成，而不是走进度条
            if (progressTmp >= curBossAward.targetCount)
            {
                getAward();
                break;
            }

            // Example with target 10 and total 4: steps 1 to 5 run one per frame, and at 5 the run
            // ends and aniShowOver shows 4/10. With a total of 12, the bar reaches 10 and the next
            // pass grants the award.
            progressTmp += 1;
            Debug.Log(progress + ",  " + curBossAward);
            progress.value = Mathf.Min(1, (progressTmp / curBossAward.targetCount) * 1.0f);
            labProgress.text = (int)progressTmp + "/" + curBossAward.targetCount;
            //跑到终点，本次活动要获取的红包数目用完
            if (progressTmp > totalNum)
            {
                running = false;
                aniShowOver();
            }
            // Yielding a value waits one frame per step.
            yield return 1;
        }
    }

    /// <summary>
    /// 获取奖品
    /// </summary>
    void getAward()
    {
        Debug.Log("getBossAward");
        panelShake();

        treatureBox.animation.Play("OpenAni");

        BossAwardModel award;
        // Each award entry is added to the inventory and appended to the tip as its name, x and
        // count.
        int awardLen = curBossAward.awardModel.Length;
        string awardTip = "";
        List<Item> items = new List<Item>();
        for (int i = 0; i < awardLen; i++)
        {
            award = curBossAward.awardModel[i];
            Item item = ItemManager.instance.GetItem(award.awardId);
            items.Add(item);
            awardTip +=  item.name+ " x "+award.awardCount+"\n";
            ItemManager.instance.AddItem(award.awardId, award.awardCount);
        }
        
        UIManager.instance.showAlertTip("获得" + awardTip);
        //获取下一个要获取的奖品所需目标数
        ActivityManager.Instance.nextBossRPAward(false);

        //Collect获得物品
        AldeniaManager.instance.logSender.SendCollectInfo(items,22);

        // RefreshPage starts a fresh run for the next award, if any, and the calling loop then
        // breaks out of the current run.
        RefreshPage();
    }

    void aniShowOver()
    {
        progressShakeTw.enabled = false;
        shakeTweener.enabled = false;
        labTargetCount.text = totalNum + "元";
        labProgress.text = totalNum + "/" + curBossAward.targetCount;
        // Shows the final share of the target, for example 4 of 10 as 0.4.
        progress.value = (totalNum * 1.0f) / curBossAward.targetCount;
    }

    /// <summary>
    /// 显示获得奖励的画面顶部横条震动
    /// </summary>
    public void panelShake()
    {
        // Stops the progress shake and restarts the banner shake and every tweener on the tip
        // object.
        progressShakeTw.enabled = false;
        shakeTweener.enabled = true;
        shakeTweener.ResetToBeginning();
        tipTweenObj.SetActive(true);

        UITweener[] tws = tipTweenObj.GetComponents<UITweener>();
        foreach (var tw in tws)
        {
            tw.enabled = true;
            tw.ResetToBeginning();
        }
    }

    public void onRestart()
    {
        OnClose();
    }

    public void OnContinue()
    {
        UIManager.instance.HidePanel(Name, false);
        // Hides the panel before paying; the revive itself is left to PayPlayerResurrection.
        LTUIInterface.instance.PayPlayerResurrection(PayPos.BOSS_REVIVE, false);
    }

    public void OnClose()
    {
        // Closing skips the revive and moves on to the game-over panel.
        UIManager.instance.HidePanel(Name, false);
        UIBossActivityGameOverPanel.Show();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(Name);
    }
}
