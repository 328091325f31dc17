using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The run (J04-J11): a run started as the menu starts it, played frame by frame.</summary>
public class RunJobsTests : GameTest
{
    static StringWriter log;
    static void Dump(string name) { if (System.AppContext.BaseDirectory.Contains("runjobs")) File.WriteAllText("/tmp/rj/" + name + ".txt", log.ToString()); }

    // Boots, starts an endless run through LTUIInterface (scene 4, then 2) and plays until the runner is Running.
    static void StartRun()
    {
        log = new StringWriter();
        Application.RegisterLogCallback((s, st, t) => log.WriteLine(t + ": " + s));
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
        Dump("j04");
    }

    [Fact]
    public void J05_ObstacleHitsEndTheRunAndTheBestScoreRisesOnlyWhenBeaten()
    {
        StartRun();
        Collect(1); Collect(1);
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.True(UIManager.instance.GetPanel("PushPanel").activeSelf);
        Assert.Equal(20, RankManager.instance.highestScore);

        LTUIInterface.instance.GotoGameScene();
        for (int i = 0; i < 200 && Master.GameState != GameState.Running; i++) Frames(1);
        Collect(1);
        HitUntilDead();
        Assert.Equal(GameState.Pause, Master.GameState);
        Assert.Equal(20, RankManager.instance.highestScore);
        Dump("j05");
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
        Dump("j07");
    }
}
