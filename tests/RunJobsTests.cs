using UnityEngine;
using Xunit;

/// <summary>The run (J04-J11): a run started as the menu starts it, played frame by frame.</summary>
public class RunJobsTests : GameTest
{
    // Boots, starts an endless run through LTUIInterface (scene 4, then 2) and plays until the runner is Running.
    static void StartRun()
    {
        Boot();
        LTUIInterface.instance.GotoGameScene();
        UntilHud();
        Frames(2);
    }

    // Unity's trigger call for a pooled pickup the SpawnManager hands out (spawnID 1 a coin, 5 a box).
    static void Collect(int spawnID)
    {
        var pickup = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);
        pickup.SetActive(true);
        pickup.SendMessage("OnTriggerEnter", PlayerControl.Instance.GetComponent<Collider>());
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

        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(100, 300) });
        Frames(1);
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(400, 300) });
        Frames(1);
        Input.SetTouches();
        Assert.Equal(1, player.character.trackId);

        float score = DynamicData.RunScore;
        Collect(1);
        Collect(5);
        Assert.Equal(1, GameDataManager.getVali(G_DataType.G_COIN));
        Assert.Equal(1, GameDataManager.getVali(PickUpType.BOX));
        Assert.True(DynamicData.RunScore >= score + 110);
        Frames(1);
        Assert.True(Panel("BearGameRunPanel").activeSelf);
        Assert.Equal(LTUIInterface.instance.GetPlayerRunScore().ToString(), GameRunUI.instance.currentScore.text);
        Assert.Equal("1", GameRunUI.instance.currentCoin.text);

        // the runner passes onto the next piece, a new one is laid after it, and the run goes on past 10 s (no fall)
        Ground first = GroundManager.instance.curGround;
        FramesUntil(() => GroundManager.instance.curGround != first, 600);
        Assert.Same(first, GroundManager.instance.curGround.preGround);
        Assert.True(GroundManager.instance.nextMapGround.transform.position.z > GroundManager.instance.curGround.transform.position.z);
        while (Time.time < 15) Frames(10);
        Assert.Equal(GameState.Running, Master.GameState);
    }

    // Declines the revive offer: the results flow of an endless run. Nothing on the endless path writes GameLevelType
    // and, unset, it reads 0 (a challenge level), so the tests set the endless value -1 once the run is up.
    static GameOverUI DeclineRevive()
    {
        Panel("PushPanel").SendMessage("OnClose");
        Frames(2);
        var panel = Panel("GameOverPanel");
        Assert.True(panel.activeSelf);
        return panel.GetComponent<GameOverUI>();
    }

    [Fact]
    public void J05_ObstacleHitsEndTheRunAndTheBestScoreRisesOnlyWhenBeaten()
    {
        StartRun();
        GameDataManager.setVal(G_DataType.GameLevelType, -1);
        Collect(1); Collect(1);
        Frames(120);
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        ItemManager.instance.UpgradeItem((int)ItemID.Item_Male_1, 1); // the starter role's guide asks for its upgrade first (J10)
        int best = int.Parse(DeclineRevive().labScore.text);
        Assert.True(best > 20);
        Assert.Equal(best, RankManager.instance.highestScore);

        Panel("GameOverPanel").SendMessage("OnRestart");
        LTUIInterface.instance.GotoGameScene();
        UntilHud();
        GameDataManager.setVal(G_DataType.GameLevelType, -1);
        HitUntilDead();
        Assert.True(int.Parse(DeclineRevive().labScore.text) < best);
        Assert.Equal(best, RankManager.instance.highestScore);
    }

    [Fact]
    public void J09_ARandomMissionStartsAndItsDistanceGivesItsReward()
    {
        StartRun();
        var mission = RandomMissionManager.instance;
        Assert.Equal(RandomMissionType.Xiaobai, mission.curMissionType);
        Assert.Equal(3000, mission.targetDistance);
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
        GameRunUI.instance.OnPause();
        Assert.Equal(GameState.Pause, Master.GameState);
        float z = player.position.z;
        Frames(10);
        Assert.Equal(z, player.position.z);

        LTUIInterface.instance.ResumeGame();
        Assert.Equal(GameState.Running, Master.GameState);
        Frames(10);
        Assert.True(player.position.z > z);

        GameRunUI.instance.OnPause();
        BackMenuUI.Show(null);
        Panel("BackMainPanel").SendMessage("OnConfirm");
        FramesUntil(() => Application.loadedLevel == 1, 100);
        Assert.Equal(1, Application.loadedLevel);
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
        ItemManager.instance.UpgradeItem((int)ItemID.Item_Male_1, 1); // the upgrade the guide asks for
        Assert.False(guide.isGuiding());
        GameDataManager.setVal(G_DataType.GameLevelType, -1);
        push.SendMessage("OnClose");
        Assert.False(push.activeSelf);
        Assert.True(Panel("GameOverPanel").activeSelf);
    }

    [Fact]
    public void J10_TheIntroHoldsTheRaceUntilItsSkip()
    {
        Boot();
        LTUIInterface.instance.GotoGameScene();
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
        // a sling on the track, as a road piece carries it; the Player's trigger puts the runner in it
        var sling = new GameObject("SlingShot");
        sling.AddComponent<Animator>();
        var ctrl = sling.AddComponent<SlingShotControl>();
        ctrl.playerBones = new GameObject("bones").transform;
        Frames(1);
        sling.SendMessage("OnTriggerEnter", PlayerControl.Instance.GetComponent<Collider>());
        var ui = Panel("TutorialPanel").GetComponent<TutorialUI>();
        Frames(2);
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
    public void J11_AfterADeathTheReviveOfferOpens()
    {
        StartRun();
        HitUntilDead();
        var push = Panel("PushPanel");
        Assert.True(push.activeSelf);
        Assert.Equal("升级角色，跑得更远！", push.GetComponent<PushUI>().mUI.labMessage.text); // the notice of pushNoticeCfg
    }

    // A HUD prop button as GameRunUI.InitPropManager builds it from the panel.
    static PropItem HudProp(PropType type)
    {
        var prop = new PropItem { type = type, itemId = (ItemID)type, spLogo = new GameObject("cd").AddComponent<UISprite>(), labPropNum = new GameObject("n").AddComponent<UILabel>() };
        PropManger.AddPropItem(prop);
        return prop;
    }

    [Fact]
    public void J08_APropIsSpentAndCoolsDownAndNoneLeftOpensThePurchase()
    {
        StartRun();
        var prop = HudProp(PropType.Magnet);
        ItemManager.instance.AddItem((int)PropType.Magnet, 1);
        PropManger.UseProp(PropType.Magnet);
        Assert.Equal(0, Count((int)PropType.Magnet));
        Assert.True(prop.isCDing);
        Assert.True(PlayerControl.Instance.character.isMagnet);
        // a prop with none left: the purchase prompt opens and the run waits
        HudProp(PropType.DoubleCoin);
        PropManger.UseProp(PropType.DoubleCoin);
        Assert.Equal(GameState.Pause, Master.GameState);
        var notice = Panel("NoticeUI");
        Assert.True(notice != null && notice.activeSelf);
    }

    [Fact]
    public void J06_AFreeReviveRunsOnAPaidOneUnpaidStaysDead()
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

        // past the free distance, the starter coupon pays the next revive, and after it the price is 2000 coins
        FramesUntil(() => DynamicData.RunDistance >= 1000, 8000);
        HitUntilDead();
        push.SendMessage("OnContinue");
        Assert.Equal(0, Count(ItemID.ResurrectCouponID));
        Assert.Equal(GameState.Running, Master.GameState);
        HitUntilDead();
        Assert.Equal("x2000", pay.labPrice1.text);
        push.SendMessage("OnContinue"); // no coins: the coins are bought through billing, which answers unpaid
        Frames(30);
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.True(push.activeSelf);
        Assert.Equal(0, Count(ItemID.Coin));
    }
}
