using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J28–J31, J33–J37: shop, payment, wheel, gifts, tasks, exchange and codes, competition, services, logs.</summary>
public class ShopJobsTests : GameTest, IDisposable
{
    // What the game prints (Debug.Log and the stand-ins' "[android log]" lines), read back by the tests.
    readonly StringWriter console = new StringWriter();
    readonly TextWriter output = Console.Out;

    public ShopJobsTests() { Console.SetOut(new Tee(output, console)); }
    public void Dispose() { Console.SetOut(output); }

    sealed class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        public override System.Text.Encoding Encoding { get { return a.Encoding; } }
        public override void Write(char value) { a.Write(value); b.Write(value); }
        public override void Write(string value) { a.Write(value); b.Write(value); }
        public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
    }

    static string Top() { return UIManager.instance.GetTopPanel().name.Replace("(Clone)", ""); }

    [Fact]
    public void J28_ShopPagesAndBuyingWithCoinsSpendsThemOrOpensThePurchase()
    {
        Boot();
        StoreUI.Show();
        Assert.Equal("StorePanel", Top());
        Assert.Equal(7, StoreUI.instance.parentTransform.childCount);
        StoreUI.instance.NextBtnClick();
        Assert.Equal(1, StoreUI.instance.curColumnId);
        StoreUI.instance.OnClose();

        ItemManager.instance.SetItemCount((int)ItemID.Coin, 6000);
        bool? bought = null;
        UIPropPayManager.StartBuy(PropType.Shield, PayPos.Pos_InGame, r => bought = r);
        Assert.Equal("NoticeUI", Top());
        Panel("NoticeUI").SendMessage("OnConfirm");
        Assert.True(bought);
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.Equal(5, Count(ItemID.盾牌));

        bought = null;
        UIPropPayManager.StartBuy(PropType.Shield, PayPos.Pos_InGame, r => bought = r);
        Panel("NoticeUI").SendMessage("OnConfirm");
        Assert.Contains("startPayment__3", console.ToString());
        Frames(3);
        Assert.False(bought);
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.Equal(5, Count(ItemID.盾牌));
    }

    [Fact]
    public void J29_ARealMoneyPurchaseEndsUnpaidGrantsNothingAndIsRecorded()
    {
        Boot();
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 0);
        int failed = PaymentManager.instance.getChargeInfo().failedCount;
        float spent = PaymentManager.instance.getChargeInfo().priceCount;
        StoreUI.Show();
        StoreUI.instance.parentTransform.Find("good1").GetComponent<ShopItemUI>().OnBuy();
        Frames(3);
        Assert.Equal(0, Count(ItemID.Diamond));
        PayInfo log = PaymentManager.instance.getChargeInfo();
        Assert.Equal(failed + 1, log.failedCount);
        Assert.Equal(0, PaymentManager.instance.GetPaySuccessTimes(1));
        Assert.Equal(spent, log.priceCount);

        bool? paid = null;
        NewPaySystemUI.Show(ItemID.DIAMOND, 70, (ok, cid, n) => paid = ok);
        Assert.Equal("花费6元购买70钻石", NewPaySystemUI.instance.labDesc.text);
        NewPaySystemUI.instance.OnBuy();
        Frames(3);
        Assert.False(paid);
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.Equal(failed + 2, PaymentManager.instance.getChargeInfo().failedCount);
    }

    [Fact]
    public void J33_PlayAdvancesATaskThatIsClaimedOnceForItsReward()
    {
        Boot();
        MainTaskModel task = TaskManager.instance.mainTaskList.First(t => t.taskId == 1);
        Assert.False(task.isComplete);
        TaskManager.instance.onGameStart();
        TaskManager.instance.onTaskProgress(TaskType.开始游戏, 1, 1);
        Assert.True(task.isComplete);
        Assert.Single(TaskManager.instance.completedTaskList);
        TaskManager.instance.onGameOver();
        Frames(80);
        Assert.Empty(TaskManager.instance.completedTaskList);

        int coins = Count(ItemID.Coin);
        TaskManager.instance.getTaskAward(task);
        UIManager.instance.showAlertTip(WordConfig.GiveAward(task.taskRewardStr));
        Assert.True(task.isGotAward);
        Assert.Equal(coins + 100, Count(ItemID.Coin));

        // The same run advanced today's daily "start a game" task; the next day's start clears it (progress, done, claimed).
        MainTaskModel daily = TaskManager.instance.curDailyTaskList.Single(t => t.taskId == 1);
        Assert.True(daily.isComplete);
        Assert.Equal(1, daily.taskProgressValue);
        TaskManager.instance.getTaskAward(daily);
        PlayerPrefs.SetString("lastLoginData", MD5Code.Encode("0-0-0"));
        PlayerPrefs.Save();
        Restart();
        Boot();
        daily = TaskManager.instance.curDailyTaskList.Single(t => t.taskId == 1);
        Assert.Equal(0, daily.taskProgressValue);
        Assert.False(daily.isComplete);
        Assert.False(daily.isGotAward);
        Assert.Equal(DateTime.Now.ToShortDateString(), MD5Code.Decode(PlayerPrefs.GetString("lastLoginData")));
    }

    [Fact]
    public void J35_CompetitionShowsTheServiceListTheRunScoreIsUploadedAndBestAndBeatShow()
    {
        AndroidJavaObject.SentScores.Clear();
        AndroidJavaObject.SentScores.Add(new System.Collections.Generic.KeyValuePair<string, long>("熊二", 1200)); // already on the service's board
        Boot();
        CompetitionUI.Show();
        Frames(2);
        Assert.Equal("CompetitionUI", Top());
        CompetitionUI ui = CompetitionUI.instance;
        Assert.Equal("熊二", Row(ui, 1).nameLabel.text);
        GameDataManager.setVal(G_DataType.CONF_INGAME_SCORE_CFG, 800);
        CompetitionManager.Instance.addCompetitionData(ui.RefreshInfo, 0, 0, 0);
        Frames(2);
        Assert.Equal(800, AndroidJavaObject.SentScores.Last().Value);
        Assert.Equal("800", Row(ui, 2).scoreLabel.text);
        Assert.Equal("2", ui.m_UserRankLab.text);
        Assert.Equal("800", ui.m_UserScoreLab.text);

        // The run ends at 1000: the service says whom it beat, the best is kept and the score uploaded.
        var said = new System.Collections.Generic.List<string>();
        GameDataManager.setVal(G_DataType.G_DATA_SCORE, 1000);
        RankManager.instance.HandlePlayerScoreOnDie(said.Add);
        Frames(2);
        Assert.Equal("[000000]网络连接中...[-]", said[0]);
        Assert.Equal("[000000]你已经超过了全国[ff0000]50%[-]的玩家。\n距离第一名还差200积分。", said.Last());
        Assert.Equal(1000, RankManager.instance.highestScore);
        RankManager.instance.HandlePlayerScoreOnGameOver(1000);
        Assert.Equal(1000, AndroidJavaObject.SentScores.Last().Value);
        SDKManager.instance.sdkInstance.ShowRank(RankUI.Name);
        Frames(2);
        Assert.Equal("1000", RankUI.instance.labBestScore.text);
        Assert.StartsWith("1. 熊二  1200\n2.   1000\n", RankUI.instance.labRankList.text);
    }

    static CompetitionItem Row(CompetitionUI ui, int n) { return ui.parentTransform.Find("item_" + n).GetComponent<CompetitionItem>(); }

    [Fact]
    public void J37_PagePaymentAndPlayEventsReachTheAnalyticsStandIn()
    {
        Boot();
        // The log switches that the operator's server hands out at start.
        AldeniaManager.instance.aldeniaSDK.SendMessage("onGotInitLog", "{\"status\":1,\"data\":[1,1,1,1,1,1,1,1]}");
        int before = console.ToString().Length;
        StoreUI.Show();
        StoreUI.instance.parentTransform.Find("good1").GetComponent<ShopItemUI>().OnBuy();
        Frames(3);
        AldeniaManager.instance.logSender.sendPlayLog(false);
        string seen = console.ToString().Substring(before);
        Assert.Contains("LogAPI.setClickId(" + (int)PageIDs.Store + ")", seen);
        Assert.Contains("LogAPI.sendLogT(7", seen);
        Assert.Contains("addRechargeLogT({\"logid\":4,\"chargeId\":1", seen);
        Assert.Contains("LogAPI.sendLogT(1", seen);
    }

    static int LitStars(GameObject row)
    {
        int n = 0;
        foreach (Transform t in row.transform) if (t.Find("YellowFiveStar").gameObject.activeSelf) n++;
        return n;
    }

    static void SpinToTheEnd(UIBigWheelMainPanel wheel)
    {
        wheel.OnBigWheelStartClick();
        Assert.Equal(BigWheelState.Wheeling, wheel.bigWheelState);
        FramesUntil(() => wheel.bigWheelState == BigWheelState.Wheelstart, 1000);
        Frames(80);
    }

    [Fact]
    public void J31_TheWheelSpinsFreeFirstMovesStarsSellsStarsAndAFullRowWinsThePrize()
    {
        Boot();
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 5000);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.长途赛进入页面, -1, 0);
        UIBigWheelMainPanel wheel = UIBigWheelMainPanel.instance;
        Assert.Equal("UIBigWheelMainPanel", Top());
        Assert.Equal("熊大玩偶", wheel.m_RewardInfo.RewardName.text);
        Assert.True(wheel.m_CostInfo.FreeLabel.gameObject.activeSelf);
        Assert.Equal(5, wheel.fivestarObj.transform.childCount);
        // What the wheel's prefab holds: its turning speed and its eight segments.
        wheel.RotMaxSpeed = 30; wheel.deltaTime = 1;
        wheel.WheelList = Enumerable.Range(0, 8).Select(i => new Wheel { starsprite = new GameObject("star" + i).AddComponent<UISprite>(),
            signsprite = new GameObject("sign" + i).AddComponent<UISprite>(), numsprite = new GameObject("num" + i).AddComponent<UISprite>() }).ToArray();

        SpinToTheEnd(wheel);
        Assert.Equal(5000, Count(ItemID.Coin));
        Assert.Equal(2, LitStars(wheel.fivestarObj));
        Assert.Equal("1000", wheel.m_CostInfo.daibi_num.text);
        Assert.Equal("UIBigWheelBuyStarPanel", Top());
        UIBigWheelBuyStarPanel.instance.OnBuyStarOKClick();
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.Equal(4, LitStars(wheel.fivestarObj));
        Assert.Equal("UIBigWheelMainPanel", Top());

        SpinToTheEnd(wheel);
        Assert.Equal(4000, Count(ItemID.Coin));
        Assert.Equal(1, Count((ItemID)2034));
        Assert.Equal("UIBigWheelBigWinPanel", Top());
        Assert.Equal("0", PlayerUtils.GetString("BigWheelManager.1"));

        UIBigWheelBigWinPanel.instance.OnBigWinOKClick();
        wheel.isUseRefresh = true; wheel.RefreshCostNum = 100;
        wheel.OnRefreshClick();
        Frames(60);
        Assert.Equal(3900, Count(ItemID.Coin));
        Assert.Equal("iPad", wheel.m_RewardInfo.RewardName.text);
        Assert.Equal("2", PlayerUtils.GetString("BigWheelCompetitionVersion.0"));
    }

    static string[] Tips() { return UIManager.instance.AlertTipPanel.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray(); }

    [Fact]
    public void J34_ToyCardsShowTheExchangeOpensAndCodesAreRefused()
    {
        Boot();
        ItemManager.instance.SetItemCount((int)ItemID.card_2, 3);
        UIManager.instance.ShowPanel("ToyExchangePanel");
        ToyExchangeUI toys = Panel("ToyExchangePanel").GetComponent<ToyExchangeUI>();
        Assert.Equal("3", toys.toyCard2Num.text);
        toys.OnExchange();
        Assert.Equal(3, Count(ItemID.card_2));

        UIManager.instance.ShowPanel("InputCodeView");
        InputCodeUI code = Panel("InputCodeView").GetComponent<InputCodeUI>();
        code.OnSure();
        Assert.Contains("请输入兑换码！", Tips());
        Assert.Equal("InputCodeView", Top());
        code.inputText.text = "WRONG-CODE";
        code.OnSure();
        Frames(2);
        Assert.NotEqual("InputCodeView", Top());
        Assert.Contains("无效的操作", Tips());
        Assert.Equal(3, Count(ItemID.card_2));
    }

    [Fact]
    public void J36_OperatorServicePanelsDoWhatTheySay()
    {
        Boot();
        SelectModelUI.instance.ShowAboud();
        Assert.Equal("AboutPanel", Top());
        Assert.Equal(PaymentManager.instance.paymentSdk.getAbout(), Panel("AboutPanel").GetComponent<AboutUI>().other.text);
        Panel("AboutPanel").SendMessage("OnClose");
        SelectModelUI.instance.ShowHelp();
        Assert.Equal("HelpPanel", Top());
        Panel("HelpPanel").SendMessage("OnClose");

        KefuView.Show();
        Assert.Equal("KefuView", Top());
        Panel("KefuView").SendMessage("OnClickClose");

        UIManager.instance.ShowPanel("NoNetworkAlertView", 0);
        Panel("NoNetworkAlertView").SendMessage("OnConfirm");
        Assert.False(Panel("NoNetworkAlertView").activeSelf);

        SDKManager.instance.sdkInstance.ShowRank(RankUI.Name);
        UIManager.instance.ShowPanel("UpdateNicknamePanel");
        UpdateNicknameUI nick = Panel("UpdateNicknamePanel").GetComponent<UpdateNicknameUI>();
        nick.OnConfirm();
        Assert.Contains("昵称不能为空", Tips());
        nick.OnEditor();
        nick.inputText.text = "小熊";
        nick.OnConfirm();
        Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("firstOpenRank"));
        Assert.Equal("RankPanel", Top());

        UIManager.instance.ShowPanel("ExitGamePanel");
        Panel("ExitGamePanel").SendMessage("OnSure");
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void J30_GiftPopUpsOpenPayingEndsUnpaidAndABoughtGiftIsGivenOnce()
    {
        // The operator's server pushes the starter gift on the menu and the one-cent gift on the role page.
        ServerData.Dynamicparams["ShowGiftsbox"] = "5_1_100_1";
        ServerData.Dynamicparams["DoubleGiftBox"] = "2_8_100_1";
        Boot();
        Assert.True(Shown("NewGiftUI"));
        int diamonds = Count(ItemID.Diamond), coins = Count(ItemID.Coin);
        Panel("NewGiftUI").SendMessage("OnBuy");
        Frames(3);
        Assert.True(Shown("NewGiftUI"));
        Assert.Equal(diamonds, Count(ItemID.Diamond));
        try
        {
            AndroidJavaObject.BillingAnswersPaid = true;
            Panel("NewGiftUI").SendMessage("OnBuy");
            Frames(3);
        }
        finally { AndroidJavaObject.BillingAnswersPaid = false; }
        Assert.Equal(diamonds + 20, Count(ItemID.Diamond));
        Assert.Equal(coins + 1000, Count(ItemID.Coin));
        Assert.Equal(1, PlayerUtils.GetInt("activitygift", 0));
        Assert.False(Shown("NewGiftUI"));

        if (Shown("SevenDayReward")) Panel("SevenDayReward").SendMessage("OnSure");
        Panel("SelectModelUI").SendMessage("StartAdvance");
        Frames(10);
        Assert.Equal("OneCentGift", Top());
        Panel("OneCentGift").SendMessage("OnBuy");
        Frames(3);
        Assert.Equal("OneCentGift", Top());
        Assert.Equal(0, PlayerUtils.GetInt("onecentgift", 0));
        Panel("OneCentGift").SendMessage("OnClose");
        // Left of the first role sits the all-roles gift: it offers its pack (GiftUI), and unpaid it gives no role.
        Panel("ChooseUI").GetComponentInChildren<MainUI>().SendMessage("OnPreRole");
        Frames(60);
        Assert.Equal("GiftUI", Top());
        Panel("GiftUI").SendMessage("OnBuy");
        Frames(3);
        Assert.Equal("GiftUI", Top());
        Assert.Equal(0, Count(100));

        // The bought starter gift is not offered again.
        Restart();
        ServerData.Dynamicparams["ShowGiftsbox"] = "5_1_100_1";
        Boot();
        Assert.False(Shown("NewGiftUI"));
    }

    [Fact]
    public void PayByTagChargesTheRowItRecordsAndTheDayRecordStartsAfreshAfterMidnight()
    {
        Boot();
        int cid = 0, nums = 0;
        PaymentManager.instance.StartPayByTag(-1, "coin", 60000, (ok, c, n) => { cid = c; nums = n; });
        Assert.Contains("startPayment__5__", console.ToString());
        Frames(3);
        Assert.Equal(5, cid);
        Assert.Equal(60000, nums);

        PaymentManager.instance.getChargeInfo().curDateStr = "2000_1_1";
        StoreUI.Show();
        StoreUI.instance.parentTransform.Find("good1").GetComponent<ShopItemUI>().OnBuy();
        Frames(3);
        PayItem today = PaymentManager.instance.getChargeInfo().curDayItems.Single(i => i.chargeId == 1);
        Assert.Equal(1, today.failedCount);
    }
}
