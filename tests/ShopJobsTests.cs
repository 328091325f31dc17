/*
 * Drives the running game through whole player journeys (shop, payment, wheel, gifts, daily tasks,
 * exchange and codes, competition, service pages and logging) by sending prefab button messages to
 * panels and advancing frames. It then asserts on the top panel, item counts, saved prefs and
 * captured console text. Each test's constructor tees Console.Out into a StringWriter so that log
 * lines printed during the test can be searched afterwards, and Dispose puts the original writer
 * back. Helpers chain in order: Menu boots and clears the login reward, RolePage leaves the start
 * screen, EndlessRun reaches a run's HUD and DieToResults ends it on the results screen.
 */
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
    /// <summary>
    /// Kept so Dispose can restore it: Console.SetOut is process-wide, so without the restore,
    /// later tests would keep writing into this instance's buffer.
    /// </summary>
    readonly TextWriter output = Console.Out;

    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with an empty buffer and sees
    /// only what was printed after its own constructor ran.
    /// </summary>
    public ShopJobsTests() { Console.SetOut(new Tee(output, console)); }
    /// <summary>
    /// xUnit calls Dispose after each test because the class implements IDisposable.
    /// </summary>
    public void Dispose() { Console.SetOut(output); }

    /// <summary>
    /// Forwards every write to both writers, first a and then b.
    /// </summary>
    sealed class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        /// <summary>
        /// The constructor passes the real console first, so the encoding reported is the
        /// console's.
        /// </summary>
        public override System.Text.Encoding Encoding { get { return a.Encoding; } }
        /// <summary>
        /// The base TextWriter routes its other overloads down to Write(char) or Write(string), so
        /// output written through them still reaches both writers.
        /// </summary>
        public override void Write(char value) { a.Write(value); b.Write(value); }
        public override void Write(string value) { a.Write(value); b.Write(value); }
        public override void WriteLine(string value) { a.WriteLine(value); b.WriteLine(value); }
    }

    /// <summary>
    /// Unity appends "(Clone)" to instantiated objects; stripping it lets tests compare against
    /// plain prefab names.
    /// </summary>
    static string Top() { return UIManager.instance.GetTopPanel().name.Replace("(Clone)", ""); }
    /// <summary>
    /// GetComponentsInChildren is called without includeInactive, so only labels on active objects
    /// count as shown tips.
    /// </summary>
    static string[] Tips() { return UIManager.instance.AlertTipPanel.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray(); }

    // A button wired in a panel's prefab: the message that it sends to the panel.
    static void Press(string panel, string method)
    {
        // SendMessage calls the named method on the panel's GameObject as the button would. The
        // two frames let the response, such as another panel opening, settle before anything is
        // asserted.
        Panel(panel).SendMessage(method);
        Frames(2);
    }

    // Starts the game and takes the day's login reward: the start screen is on top.
    static void Menu()
    {
        Boot();
        // The reward panel appears only when a reward is due, so the press is conditional.
        if (Shown("SevenDayReward")) Press("SevenDayReward", "OnSure");
    }

    // The start screen's start button: the role page (ChooseUI with its MainUI).
    static MainUI RolePage()
    {
        Press("SelectModelUI", "StartAdvance");
        // The extra frames give the role page time to build before MainUI.instance is read.
        // Callers then send it messages such as ShowShop.
        Frames(5);
        return MainUI.instance;
    }

    // From the role page to an endless run: its start (the free starter role first), the map, the map's endless button.
    static void EndlessRun()
    {
        Press("ChooseUI", "StartGame");
        // The first StartGame may raise a notice instead of starting. Once that is confirmed,
        // StartGame is pressed again.
        if (Shown("NoticeUI")) { Press("NoticeUI", "OnConfirm"); Press("ChooseUI", "StartGame"); }
        // Waits at most 300 frames for the map's level panel.
        FramesUntil(() => Shown("ModelLevelShowPanel"), 300);
        Press("ModelLevelShowPanel", "ClosePanel");
        ItemManager.instance.SetItemCount((int)ItemID.PLAYER_LEVEL, 5); // a save: the five levels that open endless
        Press("LevelMap1", "EnterEndless");
        UntilHud();
    }

    // The run ends: the revive offer declined, the results screen up.
    static void DieToResults()
    {
        HitUntilDead();
        Assert.True(Shown("PushPanel"));
        ItemManager.instance.UpgradeItem(100, 1); // the starter role's upgrade that the first revive offer's guide asks for
        // Closing the offer declines the revive, and that is what brings up GameOverPanel.
        Press("PushPanel", "OnClose");
        Assert.True(Shown("GameOverPanel"));
    }

    [Fact]
    public void J28_TheShopPagesAndItsCellsGoToBillingWhichGrantsNothingUnpaid()
    {
        Menu();
        RolePage().SendMessage("ShowShop");
        Frames(2);
        Assert.Equal("StorePanel", Top());
        StoreUI store = StoreUI.instance;
        // Seven goods cells sit under parentTransform.
        Assert.Equal(7, store.parentTransform.childCount);
        Press("StorePanel", "NextBtnClick");
        // One NextBtnClick leaves column id 1.
        Assert.Equal(1, store.curColumnId);

        // Balances are taken before buying so the asserts below show that the purchase changed
        // neither.
        int coins = Count(ItemID.Coin), diamonds = Count(ItemID.Diamond);
        store.parentTransform.Find("good6").SendMessage("OnBuy");
        Frames(3);
        // The billing request prints a line beginning with startPayment__, which is found in the
        // teed buffer.
        Assert.Contains("startPayment__", console.ToString());
        Assert.Equal(coins, Count(ItemID.Coin));
        Assert.Equal(diamonds, Count(ItemID.Diamond));
        Press("StorePanel", "OnClose");
        // Closing the shop returns to the role page, whose panel is ChooseUI.
        Assert.Equal("ChooseUI", Top());
    }

    [Fact]
    public void J29_ARealMoneyPurchaseEndsUnpaidGrantsNothingAndIsRecorded()
    {
        Menu();
        RolePage().SendMessage("ShowShop");
        // The record is read again after the buy, and the asserts expect its counters to have
        // moved, so it is the live record rather than a snapshot.
        PayInfo log = PaymentManager.instance.getChargeInfo();
        int failed = log.failedCount;
        float spent = log.priceCount;
        StoreUI.instance.parentTransform.Find("good2").SendMessage("OnBuy");
        Frames(3);
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.Equal(failed + 1, log.failedCount);
        // An unpaid charge raises the failure count by one but adds nothing to priceCount.
        Assert.Equal(spent, log.priceCount);
        Assert.Equal(0, PaymentManager.instance.GetPaySuccessTimes(2));
        // Single requires exactly one day row for charge id 2, and that row holds exactly this one
        // failure.
        Assert.Equal(1, log.curDayItems.Single(i => i.chargeId == 2).failedCount);
    }

    // A prop bought with coins: enough coins are spent for it, too few go to billing, which answers unpaid.
    [Fact]
    public void APropBoughtWithCoinsSpendsThemAndTooFewGoToBillingUnpaid()
    {
        Boot();
        // 6000 coins cover one shield at the 5000 spent here and leave 1000, too few for a second.
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 6000);
        bool? bought = null;
        // bought stays null until the callback runs, so Assert.True also fails if it never runs.
        UIPropPayManager.StartBuy(PropType.Shield, PayPos.Pos_InGame, r => bought = r);
        Assert.Equal("NoticeUI", Top());
        Panel("NoticeUI").SendMessage("OnConfirm");
        Assert.True(bought);
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.Equal(5, Count(ItemID.盾牌));

        bought = null;
        UIPropPayManager.StartBuy(PropType.Shield, PayPos.Pos_InGame, r => bought = r);
        Panel("NoticeUI").SendMessage("OnConfirm");
        // With only 1000 coins, confirming goes to billing for charge 3 instead of spending coins.
        Assert.Contains("startPayment__3", console.ToString());
        Frames(3);
        // The unpaid answer arrives during the frames above, so the result must be false, not
        // null, and neither coins nor shields change.
        Assert.False(bought);
        Assert.Equal(1000, Count(ItemID.Coin));
        Assert.Equal(5, Count(ItemID.盾牌));
    }

    static int LitStars(GameObject row)
    {
        int n = 0;
        // activeSelf reads each star's own flag, so a star counts as lit even while its parent is
        // hidden.
        foreach (Transform t in row.transform) if (t.Find("YellowFiveStar").gameObject.activeSelf) n++;
        return n;
    }

    static void SpinToTheEnd(UIBigWheelMainPanel wheel)
    {
        // Starts a spin and checks it entered Wheeling, then waits up to 1000 frames for
        // Wheelstart and 80 more so any panel opened at the spin's end is up.
        Press(UIBigWheelMainPanel.Name, "OnBigWheelStartClick");
        Assert.Equal(BigWheelState.Wheeling, wheel.bigWheelState);
        FramesUntil(() => wheel.bigWheelState == BigWheelState.Wheelstart, 1000);
        Frames(80);
    }

    [Fact]
    public void J31_TheWheelSpinsFreeFirstMovesStarsSellsStarsAndAFullRowWinsThePrize()
    {
        Menu();
        // These amounts fund one paid spin of 1000 coins, one refresh of 100 coins and the star
        // purchase of 20 diamonds.
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 5000);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        Press("SelectModelUI", "OnActivity");
        Press("ActivityListPanel", "OpenTelCharge");
        Press("TelChargePanel", "OnExchange");
        Assert.Equal("UIBigWheelMainPanel", Top());
        UIBigWheelMainPanel wheel = UIBigWheelMainPanel.instance;
        Assert.Equal("熊大玩偶", wheel.m_RewardInfo.RewardName.text);
        Assert.True(wheel.m_CostInfo.FreeLabel.gameObject.activeSelf);

        SpinToTheEnd(wheel);
        // The free spin leaves coins at 5000 and lights two stars. The cost label then shows 1000
        // for the next spin.
        Assert.Equal(5000, Count(ItemID.Coin));
        Assert.Equal(2, LitStars(wheel.fivestarObj));
        Assert.Equal("1000", wheel.m_CostInfo.daibi_num.text);
        Assert.Equal("UIBigWheelBuyStarPanel", Top());
        // Buying stars spends all 20 diamonds and raises the row from two lit stars to four.
        Press("UIBigWheelBuyStarPanel", "OnBuyStarOKClick");
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.Equal(4, LitStars(wheel.fivestarObj));

        SpinToTheEnd(wheel);
        // The second spin costs the 1000 shown (5000 to 4000) and fills the row, granting one of
        // item 2034.
        Assert.Equal(4000, Count(ItemID.Coin));
        Assert.Equal(1, Count((ItemID)2034));
        Assert.Equal("UIBigWheelBigWinPanel", Top());
        Press("UIBigWheelBigWinPanel", "OnBigWinOKClick");
        Frames(1);
        Assert.Equal(0, LitStars(wheel.fivestarObj)); // the prize starts a new row
        Press(UIBigWheelMainPanel.Name, "OnRefreshClick");
        Press(UIBigWheelMainPanel.Name, "OnRefreshClick"); // while the first refresh fades
        Frames(60);
        // Only one refresh is charged (4000 to 3900), because the second press comes while the
        // first is still fading.
        Assert.Equal(3900, Count(ItemID.Coin));
        Assert.Equal("iPad", wheel.m_RewardInfo.RewardName.text);
    }

    [Fact]
    public void J33_TheTaskScreenShowsProgressFromPlayAClaimAndTheNextDaysReset()
    {
        Menu();
        Press("SelectModelUI", "OnTask");
        Assert.Equal("BearTaskPanel", Top());
        Transform rows = Panel("BearTaskPanel").GetComponent<TaskPanelUI>().itemParent.transform;
        // There is one row per daily task.
        Assert.Equal(TaskManager.instance.curDailyTaskList.Length, rows.childCount);
        // Every row shows the same unreached text before any play.
        Assert.All(rows.GetComponentsInChildren<AchievementListItem>(), r => Assert.Equal("未达成", r.labBtn.text));
        Press("BearTaskPanel", "OnClose");

        ToEndless();
        UntilHud();
        Assert.Contains(TaskManager.instance.curDailyTaskList, t => t.taskType == (int)TaskType.开始游戏 && t.taskProgressValue > 0); // a game started
        FramesUntil(() => DynamicData.RunDistance >= 500, 3000); // the daily "run 500 m"
        DieToResults();
        PlayerPrefs.Save(); // the game quits (its prefs saved) and starts again on the same day
        Restart();
        Menu();
        Press("SelectModelUI", "OnTask");
        rows = Panel("BearTaskPanel").GetComponent<TaskPanelUI>().itemParent.transform;
        // The run task is found by its text because row order is not asserted; First throws if no
        // row matches.
        AchievementListItem run = rows.GetComponentsInChildren<AchievementListItem>().First(r => r.awardNeed.text == "跑500米");
        Assert.Equal("领 取", run.labBtn.text);
        int coins = Count(ItemID.Coin);
        // Claiming pays coins and marks a row as claimed.
        run.SendMessage("GetAward");
        Assert.True(Count(ItemID.Coin) > coins);
        Assert.Contains("已领取", rows.GetComponentsInChildren<AchievementListItem>().Select(r => r.labBtn.text));

        // The date is stored as an MD5Code hash, so a hashed date that cannot be today is written.
        PlayerPrefs.SetString("lastLoginData", MD5Code.Encode("0-0-0")); // a save: the last start on another day
        PlayerPrefs.Save();
        Restart();
        Menu();
        Press("SelectModelUI", "OnTask");
        rows = Panel("BearTaskPanel").GetComponent<TaskPanelUI>().itemParent.transform;
        // After the day change every task is unreached again, including the one claimed.
        Assert.All(rows.GetComponentsInChildren<AchievementListItem>(), r => Assert.Equal("未达成", r.labBtn.text));
    }

    [Fact]
    public void J34_TheGameCentreShowsToyCardsOpensTheExchangeAndRefusesCodes()
    {
        Menu();
        // Cards of kind 2 are set to three so the exchange page has a count to show.
        ItemManager.instance.SetItemCount((int)ItemID.card_2, 3);
        Press("SelectModelUI", "ShowGameCenter");
        Assert.Equal("ActivityPanel", Top());
        Press("ActivityPanel", "ShowExchangeCenter");
        Assert.Equal("ToyExchangePanel", Top());
        Assert.Equal("3", Panel("ToyExchangePanel").GetComponent<ToyExchangeUI>().toyCard2Num.text);
        Press("ToyExchangePanel", "OnExchange");
        // Exchanging leaves all three cards in place.
        Assert.Equal(3, Count(ItemID.card_2));
        Press("ToyExchangePanel", "OnClose");
        Assert.Equal("ActivityPanel", Top());

        Press("ActivityPanel", "ShowExchangeCodePanel");
        Assert.Equal("InputCodeView", Top());
        // Submitting an empty code shows a tip and keeps the code view open.
        Press("InputCodeView", "OnSure");
        Assert.Contains("请输入兑换码！", Tips());
        Assert.Equal("InputCodeView", Top());
        Panel("InputCodeView").GetComponent<InputCodeUI>().inputText.text = "WRONG-CODE";
        Press("InputCodeView", "OnSure");
        // A wrong code closes the view back to ActivityPanel, and the card count stays at 3.
        Assert.Equal("ActivityPanel", Top());
        Assert.Contains("无效的操作", Tips());
        Assert.Equal(3, Count(ItemID.card_2));
    }

    [Fact]
    public void J35_ACompetitionRunIsUploadedWithItsBestAndBeatRate()
    {
        // The service's sent scores double as its board: they are cleared, then seeded with one
        // rival at 100000 for the rank, beat and list checks below.
        AndroidJavaObject.SentScores.Clear();
        AndroidJavaObject.SentScores.Add(new System.Collections.Generic.KeyValuePair<string, long>("熊二", 100000)); // on the service's board
        Menu();
        ItemManager.instance.SetItemCount((int)ItemID.PLAYER_LEVEL, 1); // a save: the first level passed opens the competition
        Press("SelectModelUI", "OnCompetition");
        Assert.Equal("CompetitionUI", Top());
        Assert.Equal("熊二", CompetitionUI.instance.parentTransform.Find("item_1").GetComponent<CompetitionItem>().nameLabel.text);
        Press("CompetitionUI", "OnClickStartGame");
        Assert.Equal("ChooseUI", Top());

        EndlessRun();
        // Entering from the competition page sets the mode to Competition even though the run goes
        // through the endless path.
        Assert.Equal((int)GameModel.Competition, GameDataManager.getVali(G_DataType.GameModel));
        HitUntilDead();
        Frames(2);
        ItemManager.instance.UpgradeItem(100, 1); // the starter role's upgrade that the first revive offer's guide asks for
        int score = LTUIInterface.instance.GetPlayerRunScoreWithAdd();
        Assert.True(score > 0);
        Assert.Equal(score, RankManager.instance.highestScore);
        // The score is below the rival's 100000, so the player beats 0 percent and is 100000 minus
        // score short. -1 would mean the pref was never saved.
        Assert.Equal(0, PlayerPrefs.GetInt("beat_percent", -1));
        Assert.Equal(100000 - score, PlayerPrefs.GetInt("beat_leaveScore", -1));
        Press("PushPanel", "OnClose");
        Assert.True(Shown("GameOverPanel"));
        // The upload on the results screen is the last entry and carries RunScore truncated to
        // int.
        Assert.Equal((long)(int)DynamicData.RunScore, AndroidJavaObject.SentScores.Last().Value);

        Press("GameOverPanel", "showRank");
        Assert.Equal(score.ToString(), RankUI.instance.labBestScore.text);
        // the nickname that the rank page asks for names the player's one row, at the best score sent
        Press("UpdateNicknamePanel", "OnEditor");
        Panel("UpdateNicknamePanel").GetComponent<UpdateNicknameUI>().inputText.text = "小熊";
        Press("UpdateNicknamePanel", "OnConfirm");
        Frames(2);
        // The rival's row comes first and the player's second, each as rank, name, two spaces and
        // score, with every line ending in a newline.
        Assert.Equal("1. 熊二  100000\n2. 小熊  " + (int)DynamicData.RunScore + "\n", RankUI.instance.labRankList.text);
    }

    [Fact]
    public void J36_AboutHelpCustomerServiceNicknameAndExit()
    {
        Menu();
        Press("SelectModelUI", "ShowAboud");
        Assert.Equal("AboutPanel", Top());
        Assert.Equal("版本 1.0", Panel("AboutPanel").GetComponent<AboutUI>().other.text);
        Press("AboutPanel", "OnClose");
        Press("SelectModelUI", "ShowHelp");
        // The help page shows the same version text as the about page.
        Assert.Equal("版本 1.0", Panel("HelpPanel").GetComponent<HelpUI>().help.text);
        Press("HelpPanel", "OnClose");

        // The rank page asks for a nickname on its first visit, until one is given.
        Press("SelectModelUI", "ShowGameCenter");
        Press("ActivityPanel", "ShowAwardRankPanel");
        Assert.Equal("UpdateNicknamePanel", Top());
        Press("UpdateNicknamePanel", "OnConfirm");
        Assert.Contains("昵称不能为空", Tips());
        Press("UpdateNicknamePanel", "OnEditor");
        Panel("UpdateNicknamePanel").GetComponent<UpdateNicknameUI>().inputText.text = "小熊";
        Press("UpdateNicknamePanel", "OnConfirm");
        Assert.Equal("RankPanel", Top());
        Press("RankPanel", "OnClose");
        // Once a nickname is given, the next visit goes straight to RankPanel.
        Press("ActivityPanel", "ShowAwardRankPanel");
        Assert.Equal("RankPanel", Top());
        Press("RankPanel", "OnClose");
        Press("ActivityPanel", "OnClose");

        RolePage().SendMessage("OnClickOpenKefu");
        Frames(2);
        Assert.Equal("KefuView", Top());
        Press("KefuView", "OnClickClose");
        Press("ChooseUI", "OnClose");
        Assert.Equal("SelectModelUI", Top());
        Press("SelectModelUI", "OnClose");
        // Closing the service view, then the role page, then the start screen ends in a quit
        // request that EngineHost records.
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void J37_PageButtonPaymentAndDeathLogsReachTheAnalyticsStandIn()
    {
        Menu();
        // The init log must report status 1.
        Assert.Contains("onGotInitLog:{\"status\":1", console.ToString());
        Press("SelectModelUI", "OnVIP");
        RolePage().SendMessage("ShowShop");
        Frames(2);
        StoreUI.instance.parentTransform.Find("good1").SendMessage("OnBuy");
        Frames(3);
        string seen = console.ToString();
        // A page-from log, a click id for the store page and a recharge log for charge 1 with log
        // id 4 must all appear.
        Assert.Contains("LogAPI.setPageFrom(待机界面)", seen);
        Assert.Contains("LogAPI.setClickId(" + (int)PageIDs.Store + ")", seen);
        Assert.Contains("addRechargeLogT({\"logid\":4,\"chargeId\":1", seen);

        Press("StorePanel", "OnClose");
        EndlessRun();
        Assert.Contains("LogAPI.setClickId(" + (int)ButtonID.选人界面开始游戏 + ")", console.ToString());
        DieToResults();
        // Only output after this point is searched, which ties the death logs to the restart
        // press.
        int before = console.ToString().Length;
        Press("GameOverPanel", "OnRestart");
        seen = console.ToString().Substring(before);
        // The logged death score is RunScore truncated to int.
        Assert.Contains("LogAPI.setDeathScore(" + (int)DynamicData.RunScore + ")", seen);
        Assert.Contains("LogAPI.sendLogT(1", seen);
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
        // The first buy ends unpaid: the gift stays open and diamonds are unchanged.
        Assert.True(Shown("NewGiftUI"));
        Assert.Equal(diamonds, Count(ItemID.Diamond));
        try
        {
            // The flag is static, so finally resets it even if a step throws and keeps it from
            // reaching other tests.
            AndroidJavaObject.BillingAnswersPaid = true;
            Panel("NewGiftUI").SendMessage("OnBuy");
            Frames(3);
        }
        finally { AndroidJavaObject.BillingAnswersPaid = false; }
        // The paid gift gives 20 diamonds and 1000 coins, sets activitygift to 1 and closes the
        // pop-up.
        Assert.Equal(diamonds + 20, Count(ItemID.Diamond));
        Assert.Equal(coins + 1000, Count(ItemID.Coin));
        Assert.Equal(1, PlayerUtils.GetInt("activitygift", 0));
        Assert.False(Shown("NewGiftUI"));

        if (Shown("SevenDayReward")) Panel("SevenDayReward").SendMessage("OnSure");
        Panel("SelectModelUI").SendMessage("StartAdvance");
        Frames(10);
        // With DoubleGiftBox set, reaching the role page puts OneCentGift on top.
        Assert.Equal("OneCentGift", Top());
        Panel("OneCentGift").SendMessage("OnBuy");
        Frames(3);
        Assert.Equal("OneCentGift", Top());
        // Unpaid, the onecentgift flag stays 0 and the gift stays on top.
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
        // ShowGiftsbox is pushed again after Restart, so the gift's absence rests on the saved
        // purchase rather than on a missing push.
        ServerData.Dynamicparams["ShowGiftsbox"] = "5_1_100_1";
        Boot();
        Assert.False(Shown("NewGiftUI"));
    }

    [Fact]
    public void PayByTagChargesTheRowItRecordsAndTheDayRecordStartsAfreshAfterMidnight()
    {
        Boot();
        int cid = 0, nums = 0;
        // Tag "coin" with amount 60000 is charged as charge 5, and the charge id and amount are
        // handed back to the callback.
        PaymentManager.instance.StartPayByTag(-1, "coin", 60000, (ok, c, n) => { cid = c; nums = n; });
        Assert.Contains("startPayment__5__", console.ToString());
        Frames(3);
        Assert.Equal(5, cid);
        Assert.Equal(60000, nums);

        // Backdating the record's date string makes the next charge start a new day.
        PaymentManager.instance.getChargeInfo().curDateStr = "2000_1_1";
        StoreUI.Show();
        // OnBuy is called directly on the cell's component instead of by message.
        StoreUI.instance.parentTransform.Find("good1").GetComponent<ShopItemUI>().OnBuy();
        Frames(3);
        PayItem today = PaymentManager.instance.getChargeInfo().curDayItems.Single(i => i.chargeId == 1);
        // The new day's list holds a fresh row for charge 1 with exactly this one failure.
        Assert.Equal(1, today.failedCount);
    }
}
