using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Level mode, activity levels, fly mode with its tutorial (J10) and prize events (J12–J18).</summary>
public class LevelJobsTests : GameTest
{
    // The role page's start; on a new save the starter role is not owned and its offer gives it (free) first.
    static void StartOnRolePage()
    {
        Panel("ChooseUI").SendMessage("StartGame");
        if (Shown("NoticeUI") && Count(100) == 0) { Panel("NoticeUI").SendMessage("OnConfirm"); Panel("ChooseUI").SendMessage("StartGame"); }
        if (Shown("NoticeUI")) Panel("NoticeUI").SendMessage("OnClose");   // another role offered: declined, the owned one starts
    }

    // Start screen -> its start (level mode) -> the role page's start -> the level map with the current level's description.
    static void ToMap()
    {
        Boot();
        Panel("SelectModelUI").SendMessage("StartAdvance");
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
    }

    static UI_ModelLevelShowPanel Desc() { return Panel(UI_ModelLevelShowPanel.Name).GetComponent<UI_ModelLevelShowPanel>(); }

    // A tap on a map node (item 0 is level 1): its description opens.
    static void TapLevel(int item)
    {
        UIMapManager.instance.curMap.items[item].Execute();
        Frames(60);
    }

    // The description's start; this pack pushes a gift first, and closing it enters the level scene.
    static void StartFromDesc()
    {
        Desc().SendMessage("clickEnterGameButton");
        if (Shown("GiftPushUI")) Panel("GiftPushUI").SendMessage("OnClose");
        UntilHud();
    }

    // The text of the last alert shown.
    static string LastAlert()
    {
        var p = UIManager.instance.AlertTipPanel.transform;
        return p.childCount == 0 ? null : p.GetChild(p.childCount - 1).GetComponent<UILabel>().text;
    }

    [Fact]
    public void J12_MapRefusesLockedLevelsAndEmptyStaminaSellsStaminaAndStartsALevel()
    {
        ToMap();
        var map = UIMapManager.instance.curMap;
        Assert.False(map.items[0].spLock.gameObject.activeSelf);
        Assert.True(map.items[1].spLock.gameObject.activeSelf);
        Assert.Equal(1, Desc().message.id);
        Desc().SendMessage("OnClose");
        // the map's level gift: taken once its level is passed
        Panel("LevelMap1").SendMessage("ShowLevelGift");
        Panel(LevelGiftUI.Name).SendMessage("OnCollect");
        Assert.Equal("完成第3关后领取", LastAlert());
        Panel(LevelGiftUI.Name).SendMessage("OnClose");
        TapLevel(1);
        Desc().SendMessage("clickEnterGameButton");
        Assert.Equal("上一关尚未通过，无法进入游戏！", LastAlert());
        // the save: no stamina, its clock now
        PlayerUtils.Save("model_level_physical", 0);
        PlayerUtils.Save("model_level_physical_time", (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond).ToString());
        TapLevel(0);
        var physical = Desc().GetComponentInChildren<UI_Physical>();
        Assert.Equal("x0", physical.physicalPoint.text);
        Desc().SendMessage("clickEnterGameButton");
        Assert.Equal("体力不足，无法进入关卡！", LastAlert());
        // the stamina button's screen: without diamonds they are bought first (billing answers unpaid), with them it sells
        physical.OnClickBuyPhysicalButton();
        var buy = Panel(UI_ModelLevelBuyPhysicalPanel.Name);
        buy.SendMessage("OnBuy");
        Assert.False(ModelLevelManager.instance.isPermanent());
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 60);
        buy.SendMessage("OnBuy");
        Assert.True(ModelLevelManager.instance.isPermanent());
        Assert.Equal(0, Count(ItemID.Diamond));
        Assert.False(buy.activeSelf);
        TapLevel(0);
        StartFromDesc();
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(1, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(ModelLevelManager.MAX_PHYSICAL, ModelLevelManager.instance.getPhysicalNumber());
    }

    [Fact]
    public void J13_LevelRunToItsGoalShowsItsResultKeepsTheStarAndOpensTheNext()
    {
        ToMap();
        int coins = Count(ItemID.Coin);
        StartFromDesc();
        FramesUntil(() => Master.GameState != GameState.Running, 900);
        Assert.Equal(GameState.LevelComplete, Master.GameState);
        // the result for the 100 m goal: one star, its reward
        FramesUntil(() => Shown("LevelOverRewardUI"), 1200);
        Assert.Equal(coins + 100, Count(ItemID.Coin));
        Assert.Equal(1, ModelLevelManager.instance.getLevelMessage(1).star);
        Panel("LevelOverRewardUI").SendMessage("OnClose");
        var result = Panel(UI_ModelLevelResultPanel.Name);
        Assert.Equal(new[] { "ye_light_1", "ye_dark_2", "ye_dark_3" }, result.GetComponent<UI_ModelLevelResultPanel>().starts.Select(st => st.spLogo.spriteName));
        result.SendMessage("OnClose");
        Assert.False(result.activeSelf);
        Panel("PushPanel").SendMessage("OnClose");
        FramesUntil(() => Application.loadedLevel == 1 && Shown("ChooseUI"), 400);
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
        Assert.False(UIMapManager.instance.curMap.items[1].spLock.gameObject.activeSelf);
        Assert.Equal(2, Desc().message.id);
    }

    // Level 2 (collect 30 coins) from the map, with level 1 passed (the save); its dialogue clicked through.
    static void StartLevel2()
    {
        Boot();
        ModelLevelManager.instance.CurLevelID = 1;
        ModelLevelManager.instance.gameOverAndGetReward(150, true);
        Panel("SelectModelUI").SendMessage("StartAdvance");
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
        StartFromDesc();
    }

    // The runner takes the coins of each piece's middle lane and steps aside for the block that follows them.
    static void RunForCoins(int coins)
    {
        for (int f = 0; f < 9000 && Master.GameState == GameState.Running && GameDataManager.getVali(G_DataType.PickObstcleData, false) < coins; f++)
        {
            float z = PlayerControl.Instance.transform.position.z - GroundManager.instance.curGround.transform.position.z;
            int lane = PlayerControl.Instance.character.trackId;
            if (lane == 0 && z > 35 && z < 55) Swipe(-300);
            else if (lane != 0 && z > 75) Swipe(300);
            else Frames(1);
        }
    }

    [Fact]
    public void J13_ACoinLevelCountsItsCoinsToItsGoalAndADeathEndsInTheFailureResult()
    {
        StartLevel2();
        if (Shown(UITalkPanel.Name)) for (int i = 0; i < 2; i++) Panel(UITalkPanel.Name).SendMessage("OnClickNext");
        // the runner meets the first piece's coins, then stays in the middle lane and dies on its blocks
        FramesUntil(() => GameDataManager.getVali(G_DataType.PickObstcleData, false) >= 5, 600);
        Assert.Equal(5, GameDataManager.getVali(G_DataType.PickObstcleData, false));
        // the starter role above level 1 (the save), so the revive offer holds no guide: declined, the failure result
        ItemManager.instance.UpgradeItemTo(100, 2);
        HitUntilDead();
        Panel("PushPanel").SendMessage("OnClose");
        FramesUntil(() => Shown(UI_ModelLevelResultPanel.Name), 200);
        Assert.Equal(ConstType.LOSE_SPRITENAME, Panel(UI_ModelLevelResultPanel.Name).GetComponent<UI_ModelLevelResultPanel>().winOrLoseLabel.spriteName);
        Assert.Equal(0, ModelLevelManager.instance.getLevelMessage(2).star);
        // a run of the level that meets all 30 completes it
        Restart();
        StartLevel2();
        RunForCoins(30);
        Frames(5);
        Assert.Equal(GameState.LevelComplete, Master.GameState);
    }

    [Fact]
    public void J13_TheCatchLevelEndsWonWhenTheRunnerPassesItsNpc()
    {
        Boot();
        for (int level = 1; level <= 2; level++) { ModelLevelManager.instance.CurLevelID = level; ModelLevelManager.instance.gameOverAndGetReward(300, true); }   // the save: levels 1, 2 passed
        Panel("SelectModelUI").SendMessage("StartAdvance");
        int coins = Count(ItemID.Coin);
        Panel(FreeLevelReward.Name).SendMessage("Collection");   // two levels passed: the role page pushes the free reward
        Assert.Equal(coins + 200, Count(ItemID.Coin));
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
        Assert.Equal(3, Desc().message.id);
        StartFromDesc();
        FramesUntil(() => UnityEngine.Object.FindObjectOfType<NPCControl>() != null, 900);   // it shows behind the runner and overtakes it
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NPCControl>());
        FramesUntil(() => Master.GameState == GameState.LevelComplete, 1500);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.UserKillBossNumber, false));
        FramesUntil(() => Shown(UI_ModelLevelResultPanel.Name), 1500);
        Assert.Equal(3, ModelLevelManager.instance.getLevelMessage(3).star);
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

    // The card screen has no caller in the game (README: opened by nothing), so no menu path reaches it.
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
        ToMap();
        Desc().SendMessage("OpenPowerStartGame");
        Frames(5);
        var power = Panel(PowerStartGame.Name);
        Assert.True(power.activeSelf);
        // short of diamonds: the purchase opens (billing answers unpaid), nothing is spent, the offer stays
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 0);
        power.SendMessage("OnClickPlayBtn");
        Frames(5);
        Assert.True(power.activeSelf);
        Assert.Equal(1, Application.loadedLevel);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 25);
        power.SendMessage("OnClickPlayBtn");
        Frames(5);
        Assert.Equal(5, Count(ItemID.Diamond));
        Assert.Equal(1, GameDataManager.getVali(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, false));   // double target
        Assert.Contains(Application.loadedLevel, new[] { 3, 4 });
        // Next session, with the prop page switched on (the server's showOriPropUI in the server-controlled
        // pack): starting the level opens it in place of the gift push, and its purchase adds its items and enters
        Restart();
        Boot();
        DataController.instance.needServereControl = true;
        ServerData.Dynamicparams["showOriPropUI"] = "1";
        Panel("SelectModelUI").SendMessage("StartAdvance");
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
        Desc().SendMessage("clickEnterGameButton");
        Assert.True(Panel("PropUI").activeSelf);
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 1000);
        int magnets = Count(ItemID.MAGNET);
        Panel("PropUI").SendMessage("BuyItem");
        Frames(5);
        Assert.Equal(0, Count(ItemID.Coin));
        Assert.Equal(magnets + 2, Count(ItemID.MAGNET));
        Assert.Contains(Application.loadedLevel, new[] { 3, 4 });
    }

    // From the start screen: the activity level's entry, its rules and their start, then the role page's start, until the run's HUD.
    static void StartActivityLevel()
    {
        Panel("SelectModelUI").SendMessage("StartActivityLevel");
        Panel("ActivityLevelShowUI").SendMessage("StartGame");
        if (Shown("ChooseUI")) StartOnRolePage();
        if (Shown("GiftPushUI")) Panel("GiftPushUI").SendMessage("OnClose");
        UntilHud();
    }

    [Fact]
    public void J16_ActivityLevelIsWonByARunnerWhoSteersClearOfTheBlocksAndLostByOneWhoDoesNot()
    {
        Boot();
        StartActivityLevel();
        Assert.Equal(ModelLevelManager.instance.activityLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(1, PlayerUtils.GetInt("activity_reward_type_", 0));
        int coins = Count(ItemID.Coin), diamonds = Count(ItemID.Diamond);
        Swipe(-300);   // the left lane, clear of the middle lane's blocks
        FramesUntil(() => Shown("ActivityLevelResultUI"), 3000);
        var won = Panel("ActivityLevelResultUI").GetComponent<ActivityLevelResultUI>().mUI.rewards[0];
        Assert.Equal("金币 x 100", won.labName.text + " " + won.labCount.text);   // the first star tier's reward
        Panel("ActivityLevelResultUI").SendMessage("CollectionNormal");
        Frames(10);
        Assert.True(Count(ItemID.Coin) + Count(ItemID.Diamond) > coins + diamonds);
        // started again, the runner stays in the middle lane and dies on its blocks before the goal
        Restart();
        Boot();
        StartActivityLevel();
        ItemManager.instance.UpgradeItemTo(100, 2);   // the save: the starter role above level 1, so the revive offer holds no guide
        HitUntilDead();
        Assert.InRange(DynamicData.RunDistance, 1f, 999f);
        Panel("PushPanel").SendMessage("OnClose");
        FramesUntil(() => Shown("ActivityLevelResultFailUI"), 200);
        Assert.Equal("100", Panel("ActivityLevelResultFailUI").GetComponent<ActivityLevelResultFailUI>().mUI.rewards[0].labCount.text);
    }

    // The map's event entry: locked before level 10 is passed; with it passed (the save) and the server asking for
    // sign-up, the sign-up panel checks its fields, then the event list opens.
    static void SignUpFromTheMap()
    {
        ToMap();
        var enter = UIMapManager.instance.curMap.btnActivityEnter;
        enter.SendMessage("OnActivity");
        Assert.Equal("完成第10关后解锁！", LastAlert());
        ItemManager.instance.SetItemCount((int)ItemID.LastPassLevel, 10);
        ServerData.Dynamicparams["needRegisterActivity"] = "1";
        enter.SendMessage("OnActivity");
        var reg = Panel("ActivityRegisterPanel").GetComponent<UIActivityRegisterPanel>();
        reg.labNickname.text = "";
        reg.OnConfirm();
        Assert.Equal("请输入昵称", LastAlert());
        reg.labNickname.text = "bear";
        reg.labPhone.text = "1380013";
        reg.OnConfirm();
        Assert.Equal("手机号不合法", LastAlert());
        reg.labPhone.text = "13800138000";
        reg.OnConfirm();
        Frames(10);   // the SDK's answer
        Assert.True(ActivityManager.Instance.IsResiteredActivity);
        Assert.True(Shown("ActivityListPanel"));
    }

    [Fact]
    public void J18_SignUpThenThePhoneChargeRaceRunsAndItsResultPaysTheCharge()
    {
        SignUpFromTheMap();
        Panel("ActivityListPanel").SendMessage("OpenTelCharge");
        Panel("TelChargePanel").SendMessage("OnStartGame");
        Panel("ActivityPushPanel").SendMessage("ForceStarGame");
        UntilHud();
        Assert.Equal(2, Application.loadedLevel);
        Assert.True(Shown("ActivityGamePanel"));
        int charge = Count(ItemID.话费), max = ActivityManager.Instance.TelChargeMaxTarget;
        // down the middle lane: each road's trigger calls a charge NPC ahead, which the runner catches, before its block
        HitUntilDead();
        FramesUntil(() => Shown("TelChargeCountPanel"), 900);
        int collected = GameDataManager.getVali(G_DataType.TelChargeActivity, false);
        Assert.Equal(40, collected);   // two NPCs of 20 before the third block
        Panel("TelChargeCountPanel").SendMessage("OnClose");
        Assert.Equal("你单局累计话费未满" + max + "!", Panel("TelChargeGameOverPanel").GetComponent<UITelChargeGameOverPanel>().labNote.text);
        Assert.Equal(charge + collected, Count(ItemID.话费));
    }

    static void BackToStartScreen(GameObject result)
    {
        result.SendMessage("OnClose");
        FramesUntil(() => Application.loadedLevel == 1 && Shown("ChooseUI"), 300);
        for (int i = 0; i < 3 && Shown("ChooseUI"); i++) Panel("ChooseUI").SendMessage("OnClose");
    }

    static void StartRedPacketRace()
    {
        Panel("SelectModelUI").SendMessage("OnActivity");
        Panel("ActivityListPanel").SendMessage("OpenRedPaper");
        Panel("RedPaperPanel").SendMessage("OnStartGame");
        Panel("RedPaperSelectRolePanel").SendMessage("OnStartGame");
        UntilHud();
        Assert.Equal(DataController.instance.redPaperLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.True(Shown("ActivityGamePanel"));
    }

    // From the start screen's event list: the red-packet race among its racers, to its goal or a death, and the boss
    // challenge, each with its own revive offer and result.
    [Fact]
    public void J18_RedPacketRaceRanksItsRacersAndPaysAPlaceAtItsGoalAndTheBossRaceOffersItsOwnReviveThenItsPrize()
    {
        Boot();
        StartRedPacketRace();
        var runner = PlayerControl.Instance;
        Assert.Equal(4, CharacterManager.Instance.characters.Length);   // three racers lined up ahead of the runner, each handed 10 packets
        FramesUntil(() => runner.curRank > 1, 60);
        var ahead = CharacterManager.Instance.characters[runner.curRank - 2];   // ranked by distance
        Panel("ActivityGamePanel").SendMessage("UseRedPaperBoomb");
        FramesUntil(() => ahead.characterData.getRedPaperCount() < 10, 120);
        Assert.Equal(20 - ahead.characterData.getRedPaperCount(), runner.characterData.getRedPaperCount());   // the bomb moved the racer's packets
        Swipe(-300);   // the left lane, clear of the middle lane's blocks, to the goal
        FramesUntil(() => Shown("RedPaperGameOverPanel"), 3000);
        var result = Panel("RedPaperGameOverPanel").GetComponent<UIRedPaperGameOverPanel>();
        Assert.Equal(runner.curRank.ToString(), result.spRank.text);
        Assert.Equal("(第一名获得全部红包)", result.labNotice.text);
        Assert.Equal(runner.characterData.getRedPaperCount(), Count(ItemID.一次性红包));
        // again from the start screen, the runner stays in the middle lane and dies on its blocks: no place
        BackToStartScreen(result.gameObject);
        ItemManager.instance.SetItemCount(100, 1);   // the save: the free race used, the race takes an owned role
        StartRedPacketRace();
        for (int bombs = Count((int)ItemID.RedPaper); bombs >= 0; bombs--) Panel("ActivityGamePanel").SendMessage("UseRedPaperBoomb");
        Assert.Equal(0, Count((int)ItemID.RedPaper));   // the bombs used up, the next tap offers more, the race paused
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal("1元", Panel("BuyRedPaperBoombPanel").GetComponent<UIBuyRedPaperBoombPanel>().labNotePrice.text);   // 5 bombs, billed
        Panel("BuyRedPaperBoombPanel").SendMessage("OnClose");
        Assert.Equal(GameState.Running, Master.GameState);
        HitUntilDead();
        FramesUntil(() => Shown("RedPaperResurrectPanel"), 300);
        Assert.Equal(PlayerControl.Instance.characterData.getRedPaperCount() + "个", Panel("RedPaperResurrectPanel").GetComponent<UIRedPaperResurrectPanel>().labRedPaperCount.text);
        Panel("RedPaperResurrectPanel").SendMessage("OnClose");
        Assert.Equal("(未获得名次，红包数清零)", Panel("RedPaperGameOverPanel").GetComponent<UIRedPaperGameOverPanel>().labNotice.text);
        BackToStartScreen(Panel("RedPaperGameOverPanel"));
        // the boss challenge: without its key, the coupon offer; with a key (the save) its level starts and pauses on its own panel
        Panel("SelectModelUI").SendMessage("OnActivity");
        Panel("ActivityListPanel").SendMessage("OpenBoss");
        Panel("BossActivityPanel").SendMessage("OnStart");
        Assert.True(Shown("BossCouponPanel"));
        Panel("BossCouponPanel").SendMessage("OnClose");
        ItemManager.instance.SetItemCount((int)ItemID.REDPAPER_DOLL_KEY, 1);
        Panel("BossActivityPanel").SendMessage("OnStart");
        UntilHud();
        Assert.Equal(DataController.instance.bossActvitityLevelId, ModelLevelManager.instance.CurLevelID);
        Assert.Equal(0, Count(ItemID.REDPAPER_DOLL_KEY));
        Panel("BearGameRunPanel").SendMessage("OnPause");
        Assert.Equal("10个", Panel("BossActivityPausePanel").GetComponent<UIBossActivityPausePanel>().labRedPaper.text);   // the race's start hands out 10
        Panel("BossActivityPausePanel").SendMessage("ContinueGame");
        Assert.Equal(GameState.Running, Master.GameState);
        int packets = Count(ItemID.RED_PAPER);
        HitUntilDead();
        FramesUntil(() => Shown("BossActivityResurrectionPanel"), 300);
        Panel("BossActivityResurrectionPanel").SendMessage("OnClose");
        Assert.True(Shown("BossActivityGameOverPanel"));
        Assert.Equal(packets + 10, Count(ItemID.RED_PAPER));
    }

    // A player with a role (level 3: three lives) and the fly weapon (the save) starts from the role page, and the
    // map's fly entry loads the fly scene.
    static void EnterFly()
    {
        Boot();
        ItemManager.instance.SetItemCount(100, 1);
        ItemManager.instance.UpgradeItemTo(100, 3);
        ItemManager.instance.SetItemCount(1101, 1);
        ItemManager.instance.UpgradeItemTo(1101, 1);
        Panel("SelectModelUI").SendMessage("StartAdvance");
        StartOnRolePage();
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 200);
        Desc().SendMessage("OnClose");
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
    public void J17_FlyModeShootsCollectsGetsRammedAndEndsWithTheFlyResults()
    {
        EnterFly();
        var player = ShooterPlayerControl.instance;
        // the player's bullets destroy the enemies of its lane; their coins fly to it
        FramesUntil(() => LTUIInterface.instance.GetPlayerSingleRoundCurrency() > 0, 600);
        Assert.True(LTUIInterface.instance.GetPlayerSingleRoundCurrency() > 0);
        Assert.Equal(3, player.characterData.life);
        // a drag (from the screen's middle) takes the player to the left lane, behind the enemies coming there: they ram it
        Input.SetTouches(new Touch { position = Vector2.zero, phase = TouchPhase.Began });
        Frames(1);
        Input.SetTouches(new Touch { position = new Vector2(-288 / 1.3f, 320), phase = TouchPhase.Moved });
        FramesUntil(() => player.characterData.life < 3, 300);
        Assert.Equal(2, player.characterData.life);
        FramesUntil(() => Shown("PushPanel"), 900);
        Input.SetTouches();
        // declining the revive opens the weapon page, and closing that the fly results with the round's coins
        int coins = LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd();
        int owned = Count(ItemID.Coin);
        Panel("PushPanel").SendMessage("OnClose");
        Panel("WeaponUI").SendMessage("OnClose");
        Assert.Equal(coins.ToString(), FlyModelGameOver.instance.m_CoinLabel.text);
        FlyModelGameOver.instance.OnClose();
        Assert.Equal(owned + coins, Count(ItemID.Coin));
    }
}
