/*
 * Runs the item store, event dispatch, saved keys, config files, game mode setup, the panel stack
 * and the notice dialog. Each test gets a fresh engine and reset statics from the GameTest
 * constructor, so values set through the singletons do not leak between tests. Panel tests build
 * the UIManager and its panels by path with EngineHost.Spawn and drive them directly, without
 * booting any scene.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void UsingAnItemIsRefusedWhenTheCountIsShort()
    {
        // After the refused use of 6, the count must still be 5, so a short count has to leave it
        // untouched rather than take what is there.
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 5);
        Assert.False(ItemManager.instance.UseItem(ItemID.Coin, 6));
        Assert.Equal(5, Count(ItemID.Coin));
        Assert.True(ItemManager.instance.UseItem(ItemID.Coin, 5));
        Assert.Equal(0, Count(ItemID.Coin));
    }

    [Fact]
    public void AnItemChangeReachesItsListenerUntilRemoved()
    {
        var seen = new List<int>();
        // Records the amount carried by each change event, so the expected list shows exactly
        // which AddItem calls reached the listener: the 3 before removal, not the 4 after.
        OnGameEvent listener = (sender, e) => seen.Add(((ItemCountChangeEvent)e).nums);
        GameEventDispatcher.addListener(ItemCountChangeEvent.name, listener);
        ItemManager.instance.AddItem(ItemID.Diamond, 3);
        GameEventDispatcher.removeListener(ItemCountChangeEvent.name, listener);
        ItemManager.instance.AddItem(ItemID.Diamond, 4);
        Assert.Equal(new[] { 3 }, seen);
    }

    [Fact]
    public void AnIntSavedKeyReadsBackAsString()
    {
        PlayerUtils.Save("k", 7);
        Assert.Equal("7", PlayerUtils.GetString("k"));
    }

    [Fact]
    public void LoadingAMissingConfigReportsNothingLoadedAndLeavesItAsItWas()
    {
        PayInfo info = new PayInfo();
        PayInfo before = info;
        // A missing file is expected to return true and to leave the ref argument pointing at the
        // same object, so callers keep their defaults.
        Assert.True(FileUtil.loadConfig("noSuchPayLog", ref info, null));
        Assert.Same(before, info);
    }

    [Fact]
    public void AUserFileWrittenIsReadBack()
    {
        FileUtil.writeConfigToFile("payLogBack", new PayInfo { chargeCount = 3 }, true);
        PayInfo info = null;
        // An existing file returns false here, the opposite of the missing-file case above, and
        // fills the null ref with the stored value.
        Assert.False(FileUtil.loadConfig("payLogBack", ref info, null));
        Assert.Equal(3, info.chargeCount);
    }

    [Fact]
    public void ARewrittenConfigReachesItsLoadersCallback()
    {
        var updated = new List<string>();
        List<VipMessage> cfg = null;
        // Registers the callback under the config's name; the write below must call it exactly
        // once with that name.
        FileUtil.loadConfig("cbTestCfg", ref cfg, n => updated.Add(n), false);
        FileUtil.writeConfigToFile("cbTestCfg", new List<VipMessage>(), false);
        Assert.Equal(new[] { "cbTestCfg" }, updated);
    }

    [Fact]
    public void TheModeAndLevelTheMenusSetAreWhatTheRunReads()
    {
        GameDataManager.setVal(G_DataType.GameModel, (int)GameModel.MODEL_LEVEL);
        ModelLevelManager.instance.CurLevelID = 4;
        // GameControl is created only after the mode and level are set, because the test expects
        // it to take the mode from GameDataManager and the CURLEVEL entry to mirror CurLevelID
        // (4).
        GameControl run = new GameObject("GameControl").AddComponent<GameControl>();
        Assert.Equal(GameModel.MODEL_LEVEL, run.curGameModel);
        Assert.Equal(4, GameDataManager.getVali(G_DataType.CURLEVEL));
    }

    static UIManager NewUIManager()
    {
        return EngineHost.Spawn("UIManager", typeof(UIManager)).GetComponent<UIManager>();
    }

    [Fact]
    public void APanelCanBeShownBeforeTheManagersStart()
    {
        UIManager ui = NewUIManager();
        // The slash path places the panel under UIManager/UIRoot, where the manager looks up
        // panels by name.
        GameObject panel = EngineHost.Spawn("UIManager/UIRoot/PanelA");
        // Hiding first makes ShowPanel start from a hidden panel, so activeSelf afterwards proves
        // that showing switched it on.
        ui.HidePanel("PanelA");
        ui.ShowPanel("PanelA", 2);
        Assert.True(panel.activeSelf);
        Assert.Same(panel, ui.GetTopPanel());
        Assert.Equal(2, ui.GetTopPanelZ());
    }

    [Fact]
    public void TheLastShownPanelIsOnTopUntilHidden()
    {
        UIManager ui = NewUIManager();
        GameObject a = EngineHost.Spawn("UIManager/UIRoot/PanelA"), b = EngineHost.Spawn("UIManager/UIRoot/PanelB");
        ui.HidePanel("PanelA");
        ui.HidePanel("PanelB");
        ui.ShowPanel("PanelA");
        // B is shown after A, so it must be on top; hiding it must hand the top back to A rather
        // than leave none.
        ui.ShowPanel("PanelB");
        Assert.Same(b, ui.GetTopPanel());
        ui.HidePanel("PanelB");
        Assert.False(b.activeSelf);
        Assert.Same(a, ui.GetTopPanel());
    }

    static GameObject NoticePanel()
    {
        NewUIManager();
        // The panel is spawned under NoticeUI.Name with the NoticeUI component, which is where the
        // static Show call is expected to find it.
        return EngineHost.Spawn("UIManager/UIRoot/" + NoticeUI.Name, typeof(NoticeUI));
    }

    [Fact]
    public void ANoticeAnswersItsCallbackOnceWithTheChoice()
    {
        GameObject panel = NoticePanel();
        var answers = new List<bool>();
        NoticeUI.Show(NoticeUIParam.CreateParam("Buy?", "OK", "", 0, b => answers.Add(b)));
        // Uses the manager's registered panel when it has one and otherwise falls back to the
        // spawned object.
        panel = Panel(NoticeUI.Name) ?? panel;
        panel.SendMessage("OnConfirm");
        // The close after a confirm must not answer again: the callback is expected to run once,
        // with true.
        panel.SendMessage("OnClose");
        Assert.Equal(new[] { true }, answers);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void ATimedNoticeClosesAsDeclined()
    {
        NoticePanel();
        var answers = new List<bool>();
        // The fourth argument is 0.5 here, not 0 as in the test above, and after 60 stepped frames
        // the notice must have answered once, with false.
        NoticeUI.Show(NoticeUIParam.CreateParam("Buy?", "OK", "", 0.5f, b => answers.Add(b)));
        Frames(60);
        Assert.Equal(new[] { false }, answers);
    }
}
