// Scenes 2 (the run) and 4 (the loader between the menu and a run).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // Scene 2: the race track, its managers, the runner and the camera, with the inspector values the run reads.
    static void BuildRun()
    {
        Put("Main Camera", go => go.tag = "MainCamera", "Camera", "CameraFollow", "CameraShakeEffects", "CameraDollyZoomFx");
        GameObject control = Put("Control", null, "GameControl", "Master");
        // The first piece of track, and the templates the managers hand out: road 1 of theme 1, a coin and a block.
        Put("Grounds/Ground_0", go => MakeRoad(go, false), "Ground");
        GameObject assets = Put("Managers/AssetManager", null, "AssetManager");
        GameObject road = Put("Managers/AssetManager/Templates/Road_1_1", go => { MakeRoad(go, true); go.SetActive(false); }, "Ground", "Obstacles");
        GameObject coin = Put("Managers/SpawnManager/Templates/Coin", go => Pickup(go, 1, new PickupData { type = PickUpType.CashCoin, num = 1 }, new PickupData { type = PickUpType.Score, num = 10 }), "PickupSpawn", "BoxCollider");
        GameObject box = Put("Managers/SpawnManager/Templates/Box", go => Pickup(go, 5, new PickupData { type = PickUpType.BOX, num = 1 }, new PickupData { type = PickUpType.Score, num = 100 }), "PickupSpawn", "BoxCollider");
        GameObject block = Put("Managers/SpawnManager/Templates/Block", go => { go.tag = "Obstacle"; go.GetComponent<Collider>().isTrigger = true; SetField(go, "ObstacleComponent", "triggerResult", TriggerResult.角色受伤); go.SetActive(false); }, "ObstacleComponent", "BoxCollider");
        SetField(assets, "AssetManager", "LoadingRoadList", new[] { road });
        Put("Managers/SpawnManager", go =>
        {
            SetField(go, "SpawnManager", "pickups", new[] { coin, null, null, null, box });
            SetField(go, "SpawnManager", "prefabs", new[] { coin, block });
            SetField(go, "SpawnManager", "CoinNum", 10);
        }, "SpawnManager");
        // The phone-charge race's charge NPC, which CharacterManager places ahead of the runner that meets the track's
        // trigger: its template under an inactive holder (so that it stays still and its copies run), slower than the runner.
        Put("Managers/CharacterManager/Templates", go => go.SetActive(false));
        GameObject telNpc = NpcTemplate("TelChargeNPC", go => SetField(go, "NPCControl", "currentSpeed", 10f));
        GameObject drop = Put("Managers/CharacterManager/Templates/DieDropItem", null, "DieDropActivityItem"); // the charge that a death scatters
        Put("Managers/CharacterManager", go =>
        {
            SetField(go, "CharacterManager", "redPaperNPCPrefab", telNpc);
            SetField(go, "CharacterManager", "dieDropItem", drop);
        }, "CharacterManager");
        Put("Player", go =>
        {
            go.tag = "Player";
            go.GetComponent<CharacterController>().center = new Vector3(0, 1, 0); // the feet at the Player's origin
            SetField(go, "Running", "shiftCurve", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1))); // a lane change at full shift speed
            SetField(go, "PlayerControl", "verticalSpeed", 10f); // a jump of about 1.7 high
            SetField(go, "PlayerControl", "gravity", 30f);
            SetField(go, "PlayerControl", "changeCurGround", true); // the runner moves the current piece on (NPCs do not)
            SetField(go, "Character", "healthy", Put("Player/Healthy", null, "Healthy").GetComponent("Healthy"));
        }, "PlayerControl", "Character", "Running", "SplineRun", "SkillControl", "ShipsControl", "CharacterController");
        Put("GroundManager", go => SetField(go, "MapRandom", "mapContentArrList", RoadList()), "GroundManager", "MapRandom");
        Put("TutorialManager", null, "TutorialManager");
        Put("SkillManager", null, "SkillManager");
        Put("PlayerFlags", go => SetField(control, "GameControl", "playerFlags", go.GetComponent("PlayerFlags")), "PlayerFlags");
        Put("RainbowManger", null, "RainbowManger");
        Put("CharacterEventReceiver", null, "CharacterEventReceiver");
        Put("StartCG", go =>
        {
            var clip = new AnimationClip { name = "CG", length = 3f }; // the intro's clip: blank, of a few seconds
            SetField(go, "StartCGCtrl", "CGAnim", clip);
            go.transform.Find("anim").GetComponent<Animation>().clip = clip;
            SetField(control, "GameControl", "startCGCtrl", go.GetComponent("StartCGCtrl"));
        }, "StartCGCtrl");
    }

    // Scene 4: an empty scene that LTUIInterface passes through on its way to the run.
    static void BuildLoader2() { }

    // An NPC runner's template under CharacterManager's inactive holder, its feet at its origin; more sets the rest.
    static GameObject NpcTemplate(string name, System.Action<GameObject> more)
    {
        return Put("Managers/CharacterManager/Templates/" + name, go =>
        {
            go.GetComponent<CharacterController>().center = new Vector3(0, 1, 0);
            SetField(go, "NPCControl", "characterState", go.GetComponent("Running"));
            if (more != null) more(go);
        },
            "NPCControl", "Character", "Running", "SplineRun", "SkillControl", "ShipsControl", "CharacterController");
    }

    static GameObject Put(string path, System.Action<GameObject> set, params string[] types)
    {
        return Spawn(path, go => { Settle(go); if (set != null) set(go); }, types);
    }

    static void Pickup(GameObject go, int spawnID, params PickupData[] data)
    {
        SetField(go, "PickupSpawn", "spawnID", spawnID);
        SetField(go, "PickupSpawn", "pickupDatas", data);
        go.GetComponent<Collider>().isTrigger = true;
        go.SetActive(false);
    }

    // The track list that a MapRandom plays: road 1 of theme 1 over and over, at speed 20.
    static MapContentArr[] RoadList()
    {
        return new[] { new MapContentArr { SceneID = 1, mapContents = new[] { new MapContent(MapType.Common, 1, 1, 20f) } } };
    }

    // A straight piece of track 200 long along z (longer than the 110 ahead at which GroundManager lays the next),
    // its two track nodes as children, its surface a box on the Ground layer with its top at y 0 (three lanes of 3
    // wide); a road also has an obstacle set: a row of coins and a block in the middle lane.
    static void MakeRoad(GameObject go, bool obstacles)
    {
        go.layer = LayerMask.NameToLayer("Ground");
        var box = (BoxCollider)go.AddComponent(typeof(BoxCollider));
        box.center = new Vector3(0, -0.5f, 100); box.size = new Vector3(10, 1, 200);
        Transform a = new GameObject("Point_A").transform, b = new GameObject("Point_B").transform;
        a.SetParent(go.transform, false); b.SetParent(go.transform, false);
        b.localPosition = new Vector3(0, 0, 200);
        SetField(go, "Ground", "trackNode", new[] { a, b });
        if (!obstacles) return;
        Transform set = new GameObject("Obstacle_1").transform;
        set.SetParent(go.transform, false);
        var group = (ObstacleGroup)set.gameObject.AddComponent(typeof(ObstacleGroup));
        group.obstacleInfoList = new[] { new ObstacleComponentFieldInfo { obstacleID = 2, localPosition = new Vector3(0, 0, 60), localRotation = Quaternion.identity, localScale = Vector3.one } };
        var coins = (PickupSpawnGroup)new GameObject("Pickups").AddComponent(typeof(PickupSpawnGroup));
        coins.transform.SetParent(set, false);
        coins.spawnType = SpawnType.收集物; coins.spawnID = 1;
        coins.position = new[] { 10, 15, 20, 25, 30 }.Select(z => new Vector3(0, 1, z)).ToArray();
        group.pickupGroups = new[] { coins };
        SetField(go, "Obstacles", "obstacle", new[] { set.gameObject });
        // The trigger across the three lanes, past the block, that calls the phone-charge race's NPC.
        var npcTrigger = new GameObject("ActNPCTrigger");
        npcTrigger.transform.SetParent(go.transform, false);
        npcTrigger.AddComponent(typeof(ActNPCTrigger));
        var area = (BoxCollider)npcTrigger.AddComponent(typeof(BoxCollider));
        area.isTrigger = true; area.center = new Vector3(0, 1, 100); area.size = new Vector3(10, 2, 1);
    }

    // Plays the scene's own links: a field that the deserializer filled with a blank placeholder of a game type gets the
    // component of that type on the same object (the Player's parts refer to each other), or stays unset as in the scene.
    static void Settle(GameObject go)
    {
        foreach (var c in go.GetComponents<Component>()) Settle(c, go, 0);
        foreach (Transform ch in go.GetComponentsInChildren<Transform>(true)) if (ch.parent == go.transform) Settle(ch.gameObject);
    }
    static void Settle(object o, GameObject go, int depth)
    {
        for (var t = o.GetType(); t != null && t.Assembly == Game; t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                object v = f.GetValue(o);
                if (v is Component p && typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == Game && p.gameObject != null && p.gameObject.name == f.Name && p.transform.parent == go.transform)
                { DropPlaceholder(go, f.Name); f.SetValue(o, go.GetComponent(f.FieldType)); }
                else if (v != null && depth < 2 && f.FieldType.IsClass && f.FieldType.Assembly == Game && !(v is Object)) Settle(v, go, depth + 1);
            }
    }
}
