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
        for (int i = 0; i < 200 && Master.GameState != GameState.Running; i++) Frames(1);
        Frames(2);
    }

    // Unity's trigger call for a pooled pickup the SpawnManager hands out (spawnID 1 a coin, 5 a box).
    static void Collect(int spawnID)
    {
        var pickup = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);
        pickup.SetActive(true);
        pickup.SendMessage("OnTriggerEnter", PlayerControl.Instance.GetComponent<Collider>());
    }

    // Runs into pooled blocks (obstacle 2) until the runner dies, as the Player's trigger would report them.
    static void HitUntilDead()
    {
        for (int hit = 0; hit < 5 && Master.GameState == GameState.Running; hit++)
        {
            var block = SpawnManager.Instance.GetSpawnObject(2);
            block.SetActive(true);
            PlayerControl.Instance.SendMessage("OnTriggerEnter", block.GetComponent<Collider>());
            Frames(70);
        }
    }

    [Fact]
    public void J04_TheRunnerRunsSteersAndCollects()
    {
        StartRun();
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(GameState.Running, Master.GameState);
        var player = PlayerControl.Instance;
        float z = player.transform.position.z;
        Ground next = GroundManager.instance.nextMapGround;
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

        for (int i = 0; i < 200 && GroundManager.instance.nextMapGround == next; i++) Frames(1);
        Assert.NotEqual(next, GroundManager.instance.nextMapGround);
    }

    [Fact]
    public void J05_ObstacleHitsEndTheRunAndTheBestScoreRisesOnlyWhenBeaten()
    {
        StartRun();
        Collect(1); Collect(1);
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(20, RankManager.instance.highestScore);

        LTUIInterface.instance.GotoGameScene();
        for (int i = 0; i < 200 && Master.GameState != GameState.Running; i++) Frames(1);
        Collect(1);
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(20, RankManager.instance.highestScore);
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
        UIManager.instance.GetPanel("BackMainPanel").SendMessage("OnConfirm");
        for (int i = 0; i < 100 && Application.loadedLevel != 1; i++) Frames(1);
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void J11_AfterADeathTheReviveOfferOpens()
    {
        StartRun();
        HitUntilDead();
        Assert.True(UIManager.instance.GetPanel("PushPanel").activeSelf);
        Assert.False(UIManager.instance.GetPanel("BearGameRunPanel").activeSelf);
    }

    [Fact]
    public void J08_APropIsSpentAndCoolsDownAndNoneLeftOpensThePurchase()
    {
        StartRun();
        // The HUD's magnet button as GameRunUI.InitPropManager builds it from the panel.
        var prop = new PropItem { type = PropType.Magnet, itemId = (ItemID)PropType.Magnet, spLogo = new GameObject("cd").AddComponent<UISprite>(), labPropNum = new GameObject("n").AddComponent<UILabel>() };
        PropManger.AddPropItem(prop);
        ItemManager.instance.AddItem((int)PropType.Magnet, 1);
        PropManger.UseProp(PropType.Magnet);
        Assert.Equal(0, ItemManager.instance.GetItem((int)PropType.Magnet).Count);
        Assert.True(prop.isCDing);
        Assert.True(PlayerControl.Instance.character.isMagnet);
        // a prop with none left: the purchase prompt opens and the run waits
        var coin2 = new PropItem { type = PropType.DoubleCoin, itemId = (ItemID)PropType.DoubleCoin, spLogo = new GameObject("cd2").AddComponent<UISprite>(), labPropNum = new GameObject("n2").AddComponent<UILabel>() };
        PropManger.AddPropItem(coin2);
        PropManger.UseProp(PropType.DoubleCoin);
        Assert.Equal(GameState.Pause, Master.GameState);
        var notice = UIManager.instance.GetPanel("NoticeUI");
        Assert.True(notice != null && notice.activeSelf);
    }
}
