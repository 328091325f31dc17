/*
 * Drives the start of the game through the booted engine. It covers boot to the start screen with
 * its daily reward, the loading scene between the menu and the game scenes, and the mute switch
 * kept across a restart. ScenesWhile records the scene indices passed while frames are stepped
 * after a start action, so a whole path such as 1, 4, 2 can be compared at once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J01–J03: start the game, move between scenes, music and the mute switch.</summary>
public class StartJobsTests : GameTest
{
    static List<int> ScenesWhile(System.Action start, int frames)
    {
        // The list starts with the current level and grows only when the level changes, so a scene
        // held for many frames appears once.
        var seen = new List<int> { Application.loadedLevel };
        start();
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step();
            if (seen[seen.Count - 1] != Application.loadedLevel) seen.Add(Application.loadedLevel);
        }
        return seen;
    }

    [Fact]
    public void J01_BootReachesTheStartScreenAndTheDailyRewardShowsOncePerDay()
    {
        Boot();
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(SelectModelUI.instance != null && SelectModelUI.instance.gameObject.activeInHierarchy);
        Assert.True(DataController.hasShownInitAD);
        Assert.NotNull(UIManager.instance.GetTopPanel().GetComponent<SevenDayRewardUI>());
        SevenDayRewardUI.self.SendMessage("OnSure");
        Frames(2);
        Assert.NotNull(UIManager.instance.GetTopPanel().GetComponent<SelectModelUI>());

        // Restart then Boot begins a second session; the init ad flag must now stay false.
        Restart();
        Boot();
        Assert.False(DataController.hasShownInitAD);
    }

    [Fact]
    public void J02_ScenesLoadBehindTheLoadingScreen()
    {
        Boot();
        GameDataManager.setVal(G_DataType.GameModel, (int)GameModel.Normal);
        Assert.Equal(new List<int> { 1, 4, 2 }, ScenesWhile(() => LTUIInterface.instance.GotoGameScene(), 20));
        // Time scale 0, as a pause leaves it; going back to the menu must reset it to 1.
        Time.timeScale = 0;
        Assert.Equal(new List<int> { 2, 1 }, ScenesWhile(() => LTUIInterface.instance.GotoMenuScene(false), 20));
        Assert.Equal(1f, Time.timeScale);
        GameDataManager.setVal(G_DataType.GameModel, (int)GameModel.Fly);
        // Fly mode ends in scene 5 and level mode in scene 3, each reached through loading scene
        // 4.
        Assert.Equal(new List<int> { 1, 4, 5 }, ScenesWhile(() => LTUIInterface.instance.GotoGameScene(), 20));
        LTUIInterface.instance.GotoMenuScene(false);
        Frames(20);
        GameDataManager.setVal(G_DataType.GameModel, (int)GameModel.Level);
        Assert.Equal(new List<int> { 1, 4, 3 }, ScenesWhile(() => LTUIInterface.instance.GoToLevelModelScene(), 20));
    }

    [Fact]
    public void J03_TheMuteSwitchIsKeptAndTheMusicFollowsItAfterARestart()
    {
        Boot();
        Assert.True(MusicManager.instance.IsMusicOn);
        SelectModelUI.instance.OnSoundButtonClick();
        Assert.Equal(1, PlayerPrefs.GetInt("IsMute"));
        Assert.False(MusicManager.instance.IsMusicOn);

        // The mute choice saved under IsMute is read again at the next boot, so music stays off
        // and its volume is 0.
        Restart();
        Boot();
        Assert.False(MusicManager.instance.IsMusicOn);
        Assert.Equal(0f, MusicManager.instance.audio.volume);
    }
}
