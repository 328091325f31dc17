using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level mode, activity levels, fly mode with its tutorial (J10) and prize events (J12–J18).</summary>
public class LevelJobsTests : GameTest
{
    // The level map of the menu, as the menu's level-mode choice opens it.
    static void OpenMap()
    {
        GameDataManager.setVal(G_DataType.MODE, 2);   // the menu's level-mode choice
        UIMapManager.instance.ShowMap();
        Frames(90);
    }

    // Taps a level (item 0 is level 1) on the open map and starts it from its description; this pack pushes
    // a gift first, and closing it enters the level scene.
    static void StartLevel(int item)
    {
        UIMapManager.instance.curMap.items[item].Execute();
        Frames(60);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("clickEnterGameButton");
        Panel("GiftPushUI").SendMessage("OnClose");
        UntilHud();
    }

    // The text of the last alert shown.
    static string LastAlert()
    {
        var p = UIManager.instance.AlertTipPanel.transform;
        return p.childCount == 0 ? null : p.GetChild(p.childCount - 1).GetComponent<UILabel>().text;
    }

    [Fact]
    public void J12_MapShowsLevelsAndStartsOneWithStamina()
    {
        Boot();
        OpenMap();
        var map = UIMapManager.instance.curMap;
        Assert.False(map.items[0].spLock.gameObject.activeSelf);
        Assert.True(map.items[1].spLock.gameObject.activeSelf);
        // the map opens the current level's description; the player closes it
        Assert.Equal(1, Panel(UI_ModelLevelShowPanel.Name).GetComponent<UI_ModelLevelShowPanel>().message.id);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("OnClose");
        // a locked level: its description opens, but it refuses to start
        map.items[1].Execute();
        Frames(60);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("clickEnterGameButton");
        Assert.Equal("上一关尚未通过，无法进入游戏！", LastAlert());
        // no stamina: refused, and the stamina button opens the buy screen
        PlayerUtils.Save("model_level_physical", 0);
        PlayerUtils.Save("model_level_physical_time", (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond).ToString());
        map.items[0].Execute();
        Frames(60);
        var physical = Panel(UI_ModelLevelShowPanel.Name).GetComponentInChildren<UI_Physical>();
        Assert.Equal("x0", physical.physicalPoint.text);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("clickEnterGameButton");
        Assert.Equal("体力不足，无法进入关卡！", LastAlert());
        physical.OnClickBuyPhysicalButton();
        Assert.True(Panel("ModelLeveBuyPhysicalPanel").activeSelf);
        // with stamina the level starts and stamina drops by one
        PlayerUtils.Save("model_level_physical", 5);
        StartLevel(0);
        Assert.Equal(1, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(4, ModelLevelManager.instance.getPhysicalNumber());
    }

    // The level's end as the in-run level panel reports it: the result is scored, kept and shown.
    static GameOverMessage EndLevel(int point)
    {
        var msg = ModelLevelManager.instance.gameOverAndGetReward(point, true);
        EngineHost.Post(() => ModelLevelManager.instance.TryShowResult(msg, false));   // as the game's frame runs it
        Frames(30);
        return msg;
    }

    [Fact]
    public void J13_LevelPlayedToItsGoalKeepsBestStarsUnlocksNextAndRewardsOnce()
    {
        Boot();
        OpenMap();
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("OnClose");
        int coins = Count(ItemID.Coin);
        StartLevel(0);
        FramesUntil(() => Master.GameState != GameState.Running, 900);
        Assert.Equal(GameState.LevelComplete, Master.GameState);
        // the level driver ends it (the chest opens), then the result scored on the distance run (the 100 m goal: one star)
        FramesUntil(() => Shown(UI_ModelLevelResultPanel.Name), 900);
        var result = Panel(UI_ModelLevelResultPanel.Name).GetComponent<UI_ModelLevelResultPanel>();
        Assert.Equal(new[] { "ye_light_1", "ye_dark_2", "ye_dark_3" }, result.starts.Select(st => st.spLogo.spriteName));
        Assert.Equal(1, ModelLevelManager.instance.getLevelMessage(1).star);
        Assert.Equal(coins + 100, Count(ItemID.Coin));
        ModelLevelManager.instance.CurLevelID = 2;   // the next level opens
        Assert.Equal(EnterGameResult.Success, ModelLevelManager.instance.CheckCanGame());
        // a better replay gives only the new star's reward; a weaker one keeps the best and gives nothing
        ModelLevelManager.instance.CurLevelID = 1;
        Assert.Equal(2, EndLevel(250).starNumber);
        Assert.Equal(coins + 300, Count(ItemID.Coin));
        Assert.Equal(1, EndLevel(150).starNumber);
        Assert.Equal(2, ModelLevelManager.instance.getLevelMessage(1).star);
        Assert.Equal(coins + 300, Count(ItemID.Coin));
        // a failed level shows the failure; it costs no point beyond the one its start took
        Assert.Equal(0, EndLevel(50).starNumber);
        Assert.Equal(ConstType.LOSE_SPRITENAME, Panel(UI_ModelLevelResultPanel.Name).GetComponent<UI_ModelLevelResultPanel>().winOrLoseLabel.spriteName);
        Assert.Equal(ModelLevelManager.MAX_PHYSICAL - 1, ModelLevelManager.instance.getPhysicalNumber());
    }

    // A pickup level has no time limit: it still completes when the pickups reach its goal (30).
    // Boots with level 1 passed (a star) and starts level 2 from the map.
    static void StartLevel2()
    {
        Boot();
        ModelLevelManager.instance.CurLevelID = 1;
        ModelLevelManager.instance.gameOverAndGetReward(150, true);
        OpenMap();
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("OnClose");
        StartLevel(1);
    }

    // Level 2's dialogue shows as the level starts, with the game paused; each click moves to the next
    // speaker, the last closes it and the level goes on; it is kept as seen, so it does not come back.
    [Fact]
    public void J10_LevelDialogueShowsOnceAtItsLevelStartAndAdvancesOnClick()
    {
        StartLevel2();
        Frames(10);
        Assert.True(Shown(UITalkPanel.Name));
        Assert.Equal(0f, Time.timeScale);
        Frames(30);
        Assert.False(Shown("ModelLevelGamePanel"));   // the level's panel waits for the dialogue
        var talk = Panel(UITalkPanel.Name).GetComponent<UITalkPanel>();
        Assert.True(talk.m_LeftNameLab.gameObject.activeSelf);
        Assert.False(talk.m_RightNameLab.gameObject.activeSelf);
        talk.SendMessage("OnClickNext");
        Assert.True(talk.m_RightNameLab.gameObject.activeSelf);
        Assert.False(talk.m_LeftNameLab.gameObject.activeSelf);
        talk.SendMessage("OnClickNext");
        Assert.False(Shown(UITalkPanel.Name));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("TALK_PROGRESS"));
        Frames(30);
        Assert.True(Shown("ModelLevelGamePanel"));
        Restart();
        StartLevel2();
        Frames(10);
        Assert.False(Shown(UITalkPanel.Name));
        Assert.True(Shown("ModelLevelGamePanel"));
    }

    [Fact]
    public void J13_APickupLevelWithoutTimeLimitCompletesAtItsGoal()
    {
        StartLevel2();
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(2, LevelModelManager.Instance.levelID);
        for (int i = 0; i < 29; i++) LevelModelManager.Instance.AddLevelTargetProgress();
        Frames(5);
        Assert.Equal(GameState.Running, Master.GameState);
        LevelModelManager.Instance.AddLevelTargetProgress();
        Frames(5);
        Assert.Equal(GameState.LevelComplete, Master.GameState);
    }

    [Fact]
    public void J15_FlipACardThenCollectTheRest()
    {
        Boot();
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 60);
        int coins = Count(ItemID.Coin);
        CardUI.Show(null, 1);
        Frames(30);
        var card = CardUI.instance.cards[0];
        card.OnClickCard();
        Frames(60);
        Assert.Equal(coins + card.bindCard.count, Count(ItemID.Coin));
        CardUI.instance.CollectionAll();
        Frames(30);
        Assert.Equal(10, Count(ItemID.Diamond));
        Assert.Equal(coins + 600, Count(ItemID.Coin));
        Assert.StartsWith("获得", LastAlert());
    }

    [Fact]
    public void J14_PowerStartSpendsDiamondsOrAsksToBuyThemAndThePropPageSellsItsItems()
    {
        Boot();
        OpenMap();
        var show = Panel(UI_ModelLevelShowPanel.Name);   // the current level's description
        show.SendMessage("OpenPowerStartGame");
        Frames(5);
        var power = Panel(PowerStartGame.Name);
        Assert.True(power.activeSelf);
        // short of diamonds: the purchase opens (billing answers unpaid), nothing is spent, the offer stays
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 0);
        power.SendMessage("OnClickPlayBtn");
        Frames(5);
        Assert.True(power.activeSelf);
        Assert.Equal(1, Application.loadedLevel);
        ItemManager.instance.AddItem(ItemID.Diamond, 25);
        int diamonds = Count(ItemID.Diamond);
        power.SendMessage("OnClickPlayBtn");
        Frames(5);
        Assert.Equal(diamonds - 20, Count(ItemID.Diamond));
        Assert.Equal(1, GameDataManager.getVali(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, false));   // double target
        Assert.Contains(Application.loadedLevel, new[] { 3, 4 });
        // Next session, with the prop page switched on (the server's showOriPropUI in the server-controlled
        // pack): starting the level opens it in place of the gift push, and its purchase adds its items and enters
        Restart();
        Boot();
        DataController.instance.needServereControl = true;
        ServerData.Dynamicparams["showOriPropUI"] = "1";
        OpenMap();
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("clickEnterGameButton");
        Assert.True(Panel("PropUI").activeSelf);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        int magnets = Count(ItemID.MAGNET);
        Panel("PropUI").SendMessage("BuyItem");
        Frames(5);
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(magnets + 2, Count(ItemID.MAGNET));
        Assert.Contains(Application.loadedLevel, new[] { 3, 4 });
    }

    [Fact]
    public void J16_ActivityLevelShowsRulesStartsAndEndsInItsResult()
    {
        Boot();
        OpenMap();
        Panel("SelectModelUI").SendMessage("StartActivityLevel");
        Assert.True(Panel("ActivityLevelShowUI").activeSelf);
        Panel("ActivityLevelShowUI").SendMessage("StartGame");
        Assert.Equal(ModelLevelManager.instance.activityLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(1, PlayerUtils.GetInt("activity_reward_type_", 0));
        Assert.Equal(0, EndLevel(50).starNumber);
        Assert.True(Panel("ActivityLevelResultFailUI").activeSelf);
        Assert.Equal(3, EndLevel(300).starNumber);
        Assert.True(Panel("ActivityLevelResultUI").activeSelf);
    }

    [Fact]
    public void J18_EventSignUpThenEachRaceStartsShowsProgressAndGivesItsPrize()
    {
        Boot();
        UIActivityListPanel.Show(EnterActivityListFrom.从奖励引入管道打开, -1, null);
        Assert.True(Panel("ActivityListPanel").activeSelf);
        UIActivityRegisterPanel.Show(null);
        var reg = Panel("ActivityRegisterPanel").GetComponent<UIActivityRegisterPanel>();
        reg.labNickname.text = "";
        reg.OnConfirm();
        Assert.Equal("请输入昵称", LastAlert());
        reg.labNickname.text = "bear";
        reg.labPhone.text = "";
        reg.OnConfirm();
        Assert.Equal("请输入手机号", LastAlert());
        reg.labPhone.text = "1380013";
        reg.OnConfirm();
        Assert.Equal("手机号不合法", LastAlert());
        reg.labPhone.text = "13800138000";
        reg.OnConfirm();
        Frames(10);   // the SDK's answer
        Assert.Equal("修改成功！！", LastAlert());
        Assert.True(ActivityManager.Instance.IsResiteredActivity);
        // the phone-charge race: its entry, the pre-race offer force-started; the role screen's start in event mode
        // (MainUI.StartGame, mode 4) loads the run.
        bool? entered = null;
        UIActivityListPanel.Show(EnterActivityListFrom.从奖励引入管道打开, -1, ok => entered = ok);
        Panel("ActivityListPanel").SendMessage("OpenTelCharge");
        Panel("TelChargePanel").SendMessage("OnStartGame");
        Panel("ActivityPushPanel").SendMessage("ForceStarGame");
        Assert.True(entered);
        Assert.Equal(4, GameDataManager.getVali(G_DataType.CURR_MAP_ID, false));
        Assert.Equal(ActivityType.TelCharge, (ActivityType)GameDataManager.getVali(G_DataType.CUR_ACTIVITY_TYPE, false));
        ItemManager.instance.SetItemCount(100, 1);   // a role above level 1 (who alone gets the revive tap)
        ItemManager.instance.UpgradeItemTo(100, 2);
        LTUIInterface.instance.GotoGameScene();
        UntilHud();
        Assert.Equal(2, Application.loadedLevel);
        // in the race the overlay shows the charge collected
        ActivityManager.Instance.UpdateTarget(35);
        Assert.Equal("35", UIActivityGamePanel.instance.labTargetNum.text);
        int charge = Count(ItemID.话费);
        int max = ActivityManager.Instance.TelChargeMaxTarget;
        GameDataManager.setVal(G_DataType.TELCHARGE, max - 1);   // the round's charge, short of the target
        // the runner dies (the server's paid revive tap is on): its time runs out, the race's own revive
        // offer opens, and closing it ends the race with its result and prize
        ServerData.Dynamicparams["isOpenClickResurrection"] = "1";
        ServerData.Dynamicparams["DeadGiftBox"] = "100_5_3";
        HitUntilDead();
        FramesUntil(() => Shown("TelChargeCountPanel"), 900);
        Panel("TelChargeCountPanel").SendMessage("OnClose");
        var over = Panel("TelChargeGameOverPanel");
        Assert.True(over.activeSelf);
        Assert.Equal("你单局累计话费未满" + max + "!", over.GetComponent<UITelChargeGameOverPanel>().labNote.text);
        Assert.Equal(charge + max - 1, Count(ItemID.话费));
        UIActivityGamePanel.Hide();   // the race ends
        // the red-packet race: its entry and role choice start the race level; the overlay counts the red
        // packets; first place takes them all
        bool? red = null;
        UIActivityListPanel.Show(EnterActivityListFrom.从奖励引入管道打开, -1, ok => red = ok);
        Panel("ActivityListPanel").SendMessage("OpenRedPaper");
        Panel("RedPaperPanel").SendMessage("OnStartGame");
        Panel("RedPaperSelectRolePanel").SendMessage("OnStartGame");
        Assert.True(red);
        FramesUntil(() => Application.loadedLevel == 3, 300);
        Assert.Equal(DataController.instance.redPaperLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(ActivityType.RedPaper, (ActivityType)GameDataManager.getVali(G_DataType.CUR_ACTIVITY_TYPE, false));
        UIActivityGamePanel.Show();
        ActivityManager.Instance.UpdateTarget(7);
        Assert.Equal("7", UIActivityGamePanel.instance.labRedPaperCount.text);
        GameDataManager.setVal(G_DataType.RED_PAPER_REMAIN, 7);
        int papers = Count(ItemID.一次性红包);
        ActivityManager.Instance.ShowResult(1);
        Assert.Equal("(第一名获得全部红包)", Panel("RedPaperGameOverPanel").GetComponent<UIRedPaperGameOverPanel>().labNotice.text);
        Assert.Equal(papers + 7, Count(ItemID.一次性红包));
        UIActivityGamePanel.Hide();
        // the boss challenge, from the menu's event entry: its key starts the boss level; its result gives the
        // round's red packets
        LTUIInterface.instance.GotoMenuScene(false);
        FramesUntil(() => Application.loadedLevel == 1, 300);
        Frames(5);
        ItemManager.instance.SetItemCount((int)ItemID.REDPAPER_DOLL_KEY, 1);
        SelectModelUI.instance.OnActivity();
        Panel("ActivityListPanel").SendMessage("OpenBoss");
        Panel("BossActivityPanel").SendMessage("OnStart");
        FramesUntil(() => Application.loadedLevel == 3, 300);
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(DataController.instance.bossActvitityLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(0, Count(ItemID.REDPAPER_DOLL_KEY));
        UIActivityGamePanel.Show();
        ActivityManager.Instance.UpdateTarget(4);
        Assert.Equal("4", UIActivityGamePanel.instance.labRedPaperCount.text);
        GameDataManager.setVal(G_DataType.RED_PAPER, 4);
        int rp = Count(ItemID.RED_PAPER);
        UIBossActivityGameOverPanel.Show();
        Assert.Equal(rp + 4, Count(ItemID.RED_PAPER));
    }

    // A player with a role (level 3: three lives) and the fly weapon starts from the role screen, which saves both
    // and opens the map; the map's fly entry loads the fly scene.
    static void EnterFly()
    {
        Boot();
        ItemManager.instance.SetItemCount(100, 1);
        ItemManager.instance.UpgradeItemTo(100, 3);
        ItemManager.instance.SetItemCount(1101, 1);
        ItemManager.instance.UpgradeItemTo(1101, 1);
        MainUI.Show();
        Frames(2);
        UIChoosePanel.instance.SendMessage("StartGame");
        Frames(90);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("OnClose");
        UIMapManager.instance.curMap.EnterFlyModel();
        FramesUntil(() => Application.loadedLevel == 5, 300);
        Assert.Equal(5, Application.loadedLevel);
    }

    [Fact]
    public void J10_TheFlyTutorialStepsAdvanceAndEnd()
    {
        EnterFly();
        // the first flight is the tutorial: each spawn of its level shows the next hint step
        FramesUntil(() => UIFlyTutorialPanel.instance != null, 300);
        Assert.True(Panel("FlyTutorialUI").activeSelf);
        var seen = new List<FlyTutorialStep>();
        FramesUntil(() =>
        {
            if (UIFlyTutorialPanel.instance != null && !seen.Contains(UIFlyTutorialPanel.instance.CurrentStep)) seen.Add(UIFlyTutorialPanel.instance.CurrentStep);
            return LevelManager.instance.curLevelId > 1;
        }, 600);
        Assert.Equal(new[] { FlyTutorialStep.Start, FlyTutorialStep.Slide, FlyTutorialStep.Prop, FlyTutorialStep.End }, seen);
        // the 5th spawn closes the panel and reports the tutorial over: it is not shown again
        Assert.Null(Panel("FlyTutorialUI"));
        Assert.False(ShooterGameManager.instance.isTurials);
        Assert.Equal(0, PlayerPrefs.GetInt("IsFirstFlyModel", 1));
    }

    [Fact]
    public void J17_FlyModeShootsCollectsGetsHurtAndEndsWithTheFlyResults()
    {
        EnterFly();
        Frames(200);   // the first flight is the tutorial; it ends after its five enemies
        Assert.Equal(ShooterGameState.游戏中, ShooterGameManager.instance.gameState);
        var player = ShooterPlayerControl.instance;
        // the player's bullets hit the enemy in its lane until it is destroyed; its coins fly to the player
        var enemy = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => e.data.getCurrentLife() > 0)
            .OrderBy(e => Math.Abs(e.transform.position.x - player.transform.position.x)).First();
        for (int i = 0; i < 10 && enemy.data.getCurrentLife() > 0; i++)
            UnityEngine.Object.FindObjectsOfType<BaseBullet>().First(b => b.caster == BulletCaster.玩家).SendMessage("OnTriggerEnter", enemy.GetComponent<Collider>());
        Assert.True(enemy.data.getCurrentLife() <= 0);
        FramesUntil(() => LTUIInterface.instance.GetPlayerSingleRoundCurrency() > 0, 600);
        Assert.True(LTUIInterface.instance.GetPlayerSingleRoundCurrency() > 0);
        // enemies ram the player: a life per hit (two seconds unhurt after each), then death and the revive offer
        Func<Collider> next = () => UnityEngine.Object.FindObjectsOfType<Enemy>().First(e => e.data.getCurrentLife() > 0).GetComponent<Collider>();
        player.SendMessage("OnTriggerEnter", next());
        Assert.Equal(2, player.characterData.life);
        for (int i = 0; i < 10 && player.characterData.life > 0; i++) { Frames(150); player.SendMessage("OnTriggerEnter", next()); }
        Frames(200);
        Assert.True(Panel("PushPanel").activeSelf);
        // declining it opens the weapon page, and closing that the fly results with the round's coins
        int coins = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd();
        int owned = Count(ItemID.Coin);
        Panel("PushPanel").SendMessage("OnClose");
        Assert.True(Panel("WeaponUI").activeSelf);
        Panel("WeaponUI").SendMessage("OnClose");
        Assert.True(Panel(FlyModelGameOver.Name).activeSelf);
        Assert.Equal(coins.ToString(), FlyModelGameOver.instance.m_CoinLabel.text);
        FlyModelGameOver.instance.OnClose();
        Assert.Equal(owned + coins, Count(ItemID.Coin));
    }
}
