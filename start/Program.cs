// The start program: it plays the engine's part. It holds the scene table (the root objects of each
// scene that the game loads, with their real components) and runs the frame loop.
// Usage: dotnet run --project start [frames]   (ends when the game quits, or after that many frames)
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
        Scenes.Register();
        EngineHost.LoadScene(0);
        int ran = EngineHost.Run(frames);
        Console.WriteLine("[start] " + ran + " frames, scene " + Application.loadedLevel + " (" + Application.loadedLevelName + ")"
            + (EngineHost.QuitRequested ? ", the game quit" : ""));
        return 0;
    }
}

/// <summary>The scene table: what each scene index holds, built when the game loads it.</summary>
public static partial class Scenes
{
    public static readonly List<string> NotBuilt = new List<string>();

    public static void Register()
    {
        EngineHost.RegisterScene(0, "Loading", BuildLoader);
        EngineHost.RegisterScene(1, "Menu", BuildMenu);
        EngineHost.RegisterScene(2, "Game", BuildRun);
        EngineHost.RegisterScene(3, "LevelModel", BuildLevelMode);
        EngineHost.RegisterScene(4, "Loading2", BuildLoader2);
        EngineHost.RegisterScene(5, "Fly", BuildFly);
    }

    // Scene 0: the managers that live for the whole game, in the order their Awakes rely on.
    static void BuildLoader()
    {
        Spawn("SDKManager", "SDKManager");
        Spawn("DevieceLogManager", "DevieceLogManager");
        // UIManager lives on "UI Root" (kept across scenes with the panels under its camera).
        Spawn("UI Root/Camera", "Camera", "UICamera");
        Spawn("UI Root", go => { SetField(go, "UIManager", "UIRoot", go.transform.Find("Camera")); SetField(go, "UIManager", "AlertTip", Resources.Load("UI/AlertTip")); },
            "UIRoot", "UIPanel", "UIManager", "AudioSource", "LTUIInterface");
        Spawn("JavaInterface", "JavaInterface");
        Spawn("AldeniaManager", go => { SetField(go, "AldeniaManager", "aldeniaSDK", go.GetComponent("AldeniaSDK")); SetField(go, "AldeniaManager", "logSender", go.GetComponent("LogSender")); },
            "AldeniaManager"); // AldeniaSDK and LogSender come with it (RequireComponent)
        Spawn("PaymentManager", go => SetField(go, "PaymentManager", "paymentSdk", go.GetComponent("PaymentSDK")), "PaymentManager"); // with its PaymentSDK
        Spawn("RankManager", go => SetField(go, "RankManager", "aldeniaManger", GameObject.Find("AldeniaManager").GetComponent("AldeniaManager")), "RankManager");
        Spawn("UIBigWheelManager", "UIBigWheelManager");
        Spawn("GameConfig", "GameConfig");
        Spawn("RolePropertyManager", "RolePropertyManager");
        Spawn("TaskManager", "TaskManager");
        Spawn("RandomMissionManager", "RandomMissionManager"); // kept across scenes; the run starts and feeds its mission
        Spawn("RoleModelManager", "RoleModelManager");
        Spawn("RiderModelManager", "RiderModelManager");
        Spawn("PetModelManager", "PetModelManager");
        Spawn("WeaponManager", "WeaponManager");
        Spawn("UIMapManager", go => { go.GetComponent<UIMapManager>().maps.Add(new MapInfo { Name = "LevelMap1", fromLevel = 0 }); SetField(go, "UIMapManager", "curMap", null); },
            "UIMapManager"); // no map page is up until ShowMap
        Spawn("DataController", go => { SetField(go, "DataController", "bossActvitityLevelId", 101); SetField(go, "DataController", "redPaperLevelId", 102); },
            "DataController", "TalkSystemManager"); // the boss race's and the red-packet race's own levels
        Spawn("ProjectControl", "ProjectControl");
        Spawn("MusicManager", go => BlankClips(go.GetComponent("MusicManager"), Roles), "MusicManager", "AudioSource");
        Spawn("LoadingGameUI", go => UnityEngine.Object.DontDestroyOnLoad(go), "LoadingGameUI");
    }

    static GameObject Spawn(string path, params string[] types) { return Spawn(path, null, types); }

    static GameObject Spawn(string path, Action<GameObject> beforeAwake, params string[] types)
    {
        var found = new List<Type>();
        foreach (var name in types)
        {
            var t = FindType(name);
            if (t != null) found.Add(t);
            else NotBuilt.Add(name);
        }
        return beforeAwake == null ? EngineHost.Spawn(path, found.ToArray()) : EngineHost.Spawn(path, beforeAwake, found.ToArray());
    }

    static readonly System.Reflection.Assembly Game = System.Reflection.Assembly.Load("Game");
    static Type FindType(string name)
    {
        return Game.GetType(name, false) ?? typeof(GameObject).Assembly.GetType(name, false)
            ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name, false);
    }

    const int Roles = 11; // role ids 100..110: the per-role sound lists hold one clip each

    // The scene's sound lists: blank clips (the art is missing).
    static void BlankClips(Component c, int n)
    {
        foreach (var f in c.GetType().GetFields())
            if (f.FieldType == typeof(AudioClip[]) && ((AudioClip[])f.GetValue(c)).Length == 0)
            {
                var clips = new AudioClip[n];
                for (int i = 0; i < n; i++) clips[i] = new AudioClip { name = f.Name + i };
                f.SetValue(c, clips);
            }
    }

    // Sets a field as the scene does; the blank placeholder that stood in for it goes.
    static void SetField(GameObject go, string type, string field, object value)
    {
        var c = go.GetComponent(type);
        if (c != null) c.GetType().GetField(field).SetValue(c, value);
        DropPlaceholder(go, field);
    }

    static void DropPlaceholder(GameObject go, string field)
    {
        var placeholder = go.transform.Find(field);
        if (placeholder != null) UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
    }
}
