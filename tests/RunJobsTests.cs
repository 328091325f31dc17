using UnityEngine;
using Xunit;

/// <summary>The run (J04-J11): a run started as the menu starts it, played frame by frame.</summary>
public class RunJobsTests : GameTest
{
    // The endless run up to its HUD.
    static void StartRun()
    {
        Boot();
        ToEndless();
        UntilHud();
        Frames(2);
    }

    [Fact]
    public void J04_TheRunnerRunsSteersAndCollects()
    {
        StartRun();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(GameState.Running, Master.GameState);
        var player = PlayerControl.Instance;
        float z = player.transform.position.z;
        Frames(30);
        Assert.True(player.transform.position.z > z + 5);
        Assert.True(DynamicData.RunDistance > 5);

        // the coins that the road lays in the middle lane are collected on the way
        FramesUntil(() => GameDataManager.getVali(G_DataType.G_COIN) >= 2, 600);
        Assert.True(GameDataManager.getVali(G_DataType.G_COIN) >= 2);
        Frames(1);
        Assert.Equal(LTUIInterface.instance.GetPlayerRunScore().ToString(), GameRunUI.instance.currentScore.text);
        Assert.Equal(GameDataManager.getVali(G_DataType.G_COIN).ToString(), GameRunUI.instance.currentCoin.text);

        // a swipe moves the runner one lane over; in that lane it passes the blocks of the middle lane unhurt
        Swipe(300);
        Frames(20);
        Assert.Equal(1, player.character.trackId);
        Assert.True(player.transform.position.x > 2);
        int health = player.character.healthy.HealthyValue;
        Ground first = GroundManager.instance.curGround;
        FramesUntil(() => GroundManager.instance.curGround != first, 600);
        Assert.Same(first, GroundManager.instance.curGround.preGround);
        Frames(200);
        Assert.True(GroundManager.instance.nextMapGround.transform.position.z > GroundManager.instance.curGround.transform.position.z);
        Assert.Equal(health, player.character.healthy.HealthyValue);
        Assert.Equal(GameState.Running, Master.GameState);
    }

    // After a death the revive page's guide points at the starter role's upgrade (J10): the upgrade it asks for, then
    // the revive declined: the results of an endless run.
    static GameOverUI DeclineRevive()
    {
        Panel("PushPanel").SendMessage("OnBuy");
        Panel("UpgradeGaming").SendMessage("OnUpgrade");
        if (Shown("UpgradeGaming")) Panel("UpgradeGaming").SendMessage("OnClose");
        Panel("PushPanel").SendMessage("OnClose");
        Frames(2);
        var panel = Panel("GameOverPanel");
        Assert.True(panel.activeSelf);
        return panel.GetComponent<GameOverUI>();
    }

    [Fact]
    public void J05_ObstacleHitsEndTheRunTheResultsKeepTheBestAndLeadBackToTheMenu()
    {
        StartRun();
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        int best = int.Parse(DeclineRevive().labScore.text);
        Assert.True(best > 20);
        Assert.Equal(best, RankManager.instance.highestScore);
        // leaving the results: this pack offers its push page, and closing it goes back to the menu
        Panel("GameOverPanel").SendMessage("OnClose");
        Frames(2);
        Assert.True(Shown("PushPanel"));
        Panel("PushPanel").SendMessage("OnClose");
        FramesUntil(() => Application.loadedLevel == 1, 100);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void J09_ARandomMissionStartsAndItsDistanceGivesItsReward()
    {
        StartRun();
        var mission = RandomMissionManager.instance;
        Assert.Equal(RandomMissionType.Xiaobai, mission.curMissionType);
        Assert.Equal(3000, mission.targetDistance);
        Swipe(-300); // out of the middle lane, where the blocks are
        Frames(20);
        FramesUntil(() => DynamicData.RunDistance >= 3000, 12000);
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.Equal(1, Count(ItemID.petXiaobai));
        Assert.Equal(RandomMissionType.None, mission.curMissionType);
    }

    [Fact]
    public void J07_PauseStopsTheRunResumeRestartsItQuitGoesToTheMenu()
    {
        StartRun();
        var player = PlayerControl.Instance.transform;
        Panel("BearGameRunPanel").SendMessage("OnPause");
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.True(Shown("GamePausePanel"));
        float z = player.position.z;
        Frames(10);
        Assert.Equal(z, player.position.z);

        Panel("GamePausePanel").SendMessage("ContinueGame");
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.False(Shown("GamePausePanel"));
        Frames(10);
        Assert.True(player.position.z > z);

        Panel("BearGameRunPanel").SendMessage("OnPause");
        Panel("GamePausePanel").SendMessage("OnMenu");
        Panel("BackMainPanel").SendMessage("OnConfirm");
        FramesUntil(() => Application.loadedLevel == 1, 100);
        Assert.Equal(1, Application.loadedLevel);
        Assert.False(Shown("GamePausePanel"));
    }

    [Fact]
    public void J10_TheReviveGuideHoldsThePageUntilTheGuidedUpgrade()
    {
        StartRun();
        HitUntilDead();
        var push = Panel("PushPanel");
        var guide = push.GetComponent<GuidManager>();
        Assert.True(guide.isGuiding()); // the starter role at level 1: the finger points at its upgrade
        push.SendMessage("OnClose");
        Assert.True(push.activeSelf); // closing is not the guided input
        push.SendMessage("OnBuy");
        Panel("UpgradeGaming").SendMessage("OnUpgrade");
        Assert.False(guide.isGuiding());
        Assert.Equal(2, Level((int)ItemID.Item_Male_1));
    }

    [Fact]
    public void J10_TheIntroHoldsTheRaceUntilItsSkip()
    {
        Boot();
        ToEndless();
        FramesUntil(() => Shown("SkipCGPanel"), 200);
        Frames(30);
        Assert.Equal(GameState.Start, Master.GameState); // the intro plays, the race waits
        Panel("SkipCGPanel").SendMessage("SkipCG");
        Assert.Equal(GameState.Running, Master.GameState);
        Frames(31); // the camera eases back onto the runner
        Assert.False(Panel("SkipCGPanel").activeSelf);
        Assert.True(Panel("BearGameRunPanel").activeSelf);
        Assert.Same(Camera.main, CameraFollow.Instance.GetComponent<Camera>());
    }

    [Fact]
    public void J10_TheSlingHintsAdvanceOnTheDragAndTheRelease()
    {
        StartRun();
        // a sling on the track, as a road piece carries it, right ahead of the runner: its trigger puts the runner in it
        var sling = new GameObject("SlingShot");
        sling.AddComponent<Animator>();
        var ctrl = sling.AddComponent<SlingShotControl>();
        ctrl.playerBones = new GameObject("bones").transform;
        var box = sling.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(10, 4, 4);
        sling.transform.position = PlayerControl.Instance.transform.position + new Vector3(0, 1, 2);
        var ui = Panel("TutorialPanel").GetComponent<TutorialUI>();
        Frames(3);
        Assert.True(ui.downPanel.activeSelf); // pull back
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 600) });
        Frames(1);
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(300, 100) });
        Frames(2);
        Assert.False(ui.downPanel.activeSelf);
        Assert.True(ui.upPanel.activeSelf); // the drag pulled back: now release to fire
        Frames(30);
        Assert.True(ui.upPanel.activeSelf); // holding on is not the release
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(300, 100) });
        Frames(2);
        Input.SetTouches();
        Assert.False(ui.upPanel.activeSelf);
        Assert.Equal(Gesture.NULL, TutorialManager.instance.inputGesture);
    }

    [Fact]
    public void J11_AfterADeathAndAfterTheResultsThePushPanelsOpen()
    {
        StartRun();
        HitUntilDead();
        var push = Panel("PushPanel");
        Assert.True(push.activeSelf);
        Assert.Equal("升级角色，跑得更远！", push.GetComponent<PushUI>().mUI.labMessage.text); // the notice of pushNoticeCfg
        DeclineRevive().SendMessage("OnRestart");
        Frames(2);
        Assert.True(push.activeSelf); // the push page after the results (this pack's push type)
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void J08_APropIsSpentAndCoolsDownNoneLeftIsPricedAndRefusedUnpaidAndTheRidersSkillMountsIt()
    {
        Boot();
        // the role page's rider button and the rider's unlock (a save's 20 diamonds): the first rider got is equipped
        if (Shown("SevenDayReward")) Panel("SevenDayReward").SendMessage("OnSure");
        Panel("SelectModelUI").SendMessage("StartAdvance");
        Frames(5);
        MainUI.instance.SendMessage("OnSelectRide");
        Frames(5);
        ItemManager.instance.SetItemCount((int)ItemID.Diamond, 20);
        Panel(RiderUI.Name).SendMessage("OnUpgradeClick");
        Assert.Equal(930, GameDataManager.getCurrentRiderId());
        Panel(RiderUI.Name).SendMessage("OnClose");
        ToEndless();
        UntilHud();
        Frames(2);
        Assert.Equal(4, PropManger.items.Count); // the HUD's prop buttons
        ItemManager.instance.AddItem((int)PropType.Magnet, 1);
        Panel("BearGameRunPanel").SendMessage("UseMagnet");
        Assert.Equal(0, Count((int)PropType.Magnet));
        Assert.True(PropManger.items.Find(p => p.type == PropType.Magnet).isCDing);
        Assert.True(PlayerControl.Instance.character.isMagnet);
        // a prop with none left: the purchase prompt names and prices it and the run waits; with no diamonds, billing is
        // asked for them and answers unpaid
        Panel("BearGameRunPanel").SendMessage("UseDouble");
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal("是否确定花费100钻石购买5个双倍金币?", Panel("NoticeUI").GetComponent<NoticeUI>().labMessage.text);
        Panel("NoticeUI").SendMessage("OnConfirm");
        Frames(5);
        Assert.Equal(0, Count((int)PropType.DoubleCoin));
        Assert.Equal(GameState.Running, Master.GameState);

        // in a side lane, out of the blocks: the shield prop lasts its 10 s
        Swipe(300);
        ItemManager.instance.AddItem((int)PropType.Shield, 1);
        Panel("BearGameRunPanel").SendMessage("UseShield");
        Assert.True(PlayerControl.Instance.character.isShield);
        Frames(330);
        Assert.False(PlayerControl.Instance.character.isShield);
        // the rider's skill button shows on the track's later pieces; it mounts the rider
        GameObject skill = GameRunUI.instance.mUISkillManager.button.gameObject;
        FramesUntil(() => skill.activeInHierarchy, 3000);
        Panel("BearGameRunPanel").SendMessage("UseSkill");
        Frames(10);
        Assert.True(PlayerControl.Instance.character.isRide);
    }

    [Fact]
    public void J06_AFreeReviveRunsOnACouponPaysTheNextAPaidOneUnpaidStaysDead()
    {
        StartRun();
        HitUntilDead();
        var push = Panel("PushPanel");
        var pay = push.GetComponent<PushUI>().mUI.mBottom.mPay;
        Assert.Equal("", pay.labPrice1.text); // the first revive of the day is free: no price on the revive button
        push.SendMessage("OnContinue");
        Assert.Equal(GameState.Running, Master.GameState);
        Assert.False(push.activeSelf);
        float z = PlayerControl.Instance.transform.position.z;
        Frames(30);
        Assert.True(PlayerControl.Instance.transform.position.z > z + 5);

        // the starter coupon pays the next revive, and after it the price is 2000 coins
        HitUntilDead();
        push.SendMessage("OnContinue");
        Assert.Equal(0, Count(ItemID.ResurrectCouponID));
        Assert.Equal(GameState.Running, Master.GameState);
        HitUntilDead();
        Assert.Equal("x2000", pay.labPrice1.text);
        int coins = Count(ItemID.Coin);
        push.SendMessage("OnContinue"); // too few coins: they are bought through billing, which answers unpaid
        Frames(30);
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.True(push.activeSelf);
        Assert.Equal(coins, Count(ItemID.Coin));
    }
}
