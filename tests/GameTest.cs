using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as a fresh process would: a new engine, the game's static
/// state as at load, the start program's scene table and an empty save folder.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
        Restart();
    }

    static List<Tuple<FieldInfo, object, bool>> initial;

    /// <summary>Quits and starts again on the same save folder: engine, the game's statics as at load, scene table.</summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        if (initial == null)
        {
            initial = new List<Tuple<FieldInfo, object, bool>>();
            foreach (Type t in typeof(DataController).Assembly.GetTypes())
            {
                if (t.IsEnum || t.ContainsGenericParameters || t.Name.Contains("<")) continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral) { object v = f.GetValue(null); initial.Add(Tuple.Create(f, v, v is ICollection c && c.Count == 0)); }
            }
        }
        foreach (var s in initial)
        {
            object v = s.Item2;
            bool empty = s.Item3; // an empty collection at load starts empty again
            if (s.Item1.IsInitOnly) { if (empty && v is IList l) l.Clear(); else if (empty && v is IDictionary d) d.Clear(); }
            else s.Item1.SetValue(null, empty && v.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(v.GetType()) : v);
        }
        Scenes.Register();
    }

    /// <summary>Starts the game as the start program does: scene 0, then frames until the menu (scene 1) is up.</summary>
    protected static void Boot()
    {
        EngineHost.LoadScene(0);
        FramesUntil(() => Application.loadedLevel == 1, 300);
        Frames(5);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) EngineHost.Step();
    }

    /// <summary>Steps frames until done holds, at most n.</summary>
    protected static void FramesUntil(Func<bool> done, int n)
    {
        for (int i = 0; i < n && !done(); i++) EngineHost.Step();
    }

    /// <summary>Steps through a run's start and its intro cut-scene until the run's HUD is up.</summary>
    protected static void UntilHud()
    {
        FramesUntil(() => Shown("BearGameRunPanel"), 300);
    }

    protected static GameObject Panel(string name) { return UIManager.instance.GetPanel(name); }
    protected static bool Shown(string name) { return Panel(name) != null && Panel(name).activeSelf; }
    protected static int Count(ItemID id) { return ItemManager.instance.GetItem(id).Count; }
    protected static int Count(int id) { return ItemManager.instance.GetItem(id).Count; }
    protected static int Level(int id) { return ItemManager.instance.GetItem(id).Level; }

    /// <summary>From the menu: the start screen's start button, the role page's start (a new save is offered the starter
    /// role free), the level map, and its endless button once the save holds the levels that endless needs (input).</summary>
    protected static void ToEndless()
    {
        if (Shown("SevenDayReward")) Panel("SevenDayReward").SendMessage("OnSure");
        Panel("SelectModelUI").SendMessage("StartAdvance");
        Frames(5);
        Panel("ChooseUI").SendMessage("StartGame");
        Frames(2);
        if (Shown("NoticeUI")) { Panel("NoticeUI").SendMessage("OnConfirm"); Frames(2); Panel("ChooseUI").SendMessage("StartGame"); }
        FramesUntil(() => Shown(UI_ModelLevelShowPanel.Name), 300);
        Panel(UI_ModelLevelShowPanel.Name).SendMessage("ClosePanel");
        Frames(2);
        ItemManager.instance.SetItemCount((int)ItemID.CURLEVELID, 5);
        Panel("LevelMap1").SendMessage("EnterEndless");
    }

    /// <summary>Runs on down the middle lane, into the blocks that the track lays there, until the runner dies and the game waits.</summary>
    protected static void HitUntilDead()
    {
        FramesUntil(() => Master.GameState == GameState.Pause, 3000);
    }
}
