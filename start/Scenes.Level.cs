// Scenes 3 (level mode) and 5 (fly mode).
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    // Scene 3: the run scene, with the level driver that GameControl starts in level mode.
    static void BuildLevelMode()
    {
        BuildRun();
        // Level 3 (catch the NPC): its road and NPC settings under the GroundManager, with the runner that CharacterManager
        // spawns (its template under the run's inactive holder, so that the template stays still and its copies run).
        GameObject npc = NpcTemplate("NPC", null);
        Put("GroundManager/Level3", go =>
        {
            SetField(go, "NpcLevelInfo", "prefab", npc);
            SetField(go, "MapRandom", "mapContentArrList", RoadList());
        }, "NpcLevelInfo", "MapRandom");
        // The red-packet race's level (DataController.redPaperLevelId): three racers that CharacterManager lines up ahead of
        // the runner, each with a role model (in the model container, as the runner's) and the NPCs' starting speed.
        GameObject racer = NpcTemplate("Racer", go =>
        {
            SetField(go, "NPCControl", "currentSpeed", 30f);
            var model = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Players/Prefab/PlayerPrefab"));
            ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Players/Model/Player_1"))).transform.SetParent(model.transform, false);
            model.transform.SetParent(go.transform, false);
            SetField(go, "NPCControl", "npcModel", model);
        });
        Put("GroundManager/Level102", go => { foreach (var info in go.GetComponents<NpcLevelInfo>()) info.prefab = racer; }, "NpcLevelInfo", "NpcLevelInfo", "NpcLevelInfo");
        // The event races play here outside level mode as the scene's prop match: the red-packet race as its level says,
        // the boss challenge as the scene is (level mode gives each level its own type). The runner is the challenge's
        // racer; each racer is handed its red packets as the race starts under its rank label, with the bomb that the
        // red-packet button fires at the racer ahead, its mark and its hit. The camera's show of the racers lasts until
        // they are lined up.
        Spawn("LevelModelManager", go =>
        {
            SetField(go, "LevelModelManager", "treaturePrefab", Resources.Load<GameObject>("Players/LevelTreasure"));
            SetField(go, "LevelModelManager", "type", LevelType.BuffPropMatch);
        }, "LevelModelManager");
        Put("Managers/CharacterManager", go =>
        {
            SetField(go, "CharacterManager", "characters", new CharacterControl[] { GameObject.Find("Player").GetComponent<PlayerControl>() });
            SetField(go, "CharacterManager", "buffPropBombPrefab", Put("Managers/CharacterManager/Templates/SeekerBomb", null, "SeekerBombObj"));
            SetField(go, "CharacterManager", "buffPropHitMarkPrefab", Put("Managers/CharacterManager/Templates/HitMark", null));
            SetField(go, "CharacterManager", "buffPropSeekHitedBombPrefab", Put("Managers/CharacterManager/Templates/SeekerBombHit", null));
        });
        Put("Main Camera", go => go.GetComponent<Animation>().clip = new AnimationClip { name = "propMatchShow", length = 3f });
        Put("Managers/AssetManager", go => SetField(go, "AssetManager", "rankLablePreafab", Put("Managers/AssetManager/Templates/RankLabel", label => label.SetActive(false), "TextMesh")));
    }

    // Scene 5: the shooter (notes/467.md B5) under Managers/GameManager with its preload pool, the moving box with
    // the player and its gun, the camera, and the host bridge that GameControl drives (no run AssetManager here).
    static void BuildFly()
    {
        Put("Main Camera", go => go.tag = "MainCamera", "Camera");
        GameObject enemy = Put("Managers/GameManager/Templates/Enemy_1", go => go.SetActive(false), "ModelControl");
        // A bullet is a moving trigger (its Rigidbody): it meets the enemies and the player by the engine's triggers.
        GameObject bullet = Put("Managers/GameManager/Templates/Bullet_1", go => { go.GetComponent<BoxCollider>().isTrigger = true; go.SetActive(false); }, "BaseBullet", "BoxCollider", "Rigidbody");
        GameObject coin = Put("Managers/GameManager/Templates/Coin", go => go.SetActive(false), "CoinItem", "BoxCollider");
        GameObject effect = Put("Managers/GameManager/Templates/Effect", go => go.SetActive(false));
        var pool = new System.Collections.Generic.List<InitLoadAsset>
        {
            new InitLoadAsset { prefab = enemy, type = GameObjectPoolType.敌人, id = 1, count = 8 },
            new InitLoadAsset { prefab = bullet, type = GameObjectPoolType.子弹, id = 1, count = 5 },
            new InitLoadAsset { prefab = bullet, type = GameObjectPoolType.子弹, id = 2, count = 20 },
            new InitLoadAsset { prefab = coin, type = GameObjectPoolType.收集物, id = 1, count = 5 },
        };
        for (int i = 1; i <= 9; i++) pool.Add(new InitLoadAsset { prefab = effect, type = GameObjectPoolType.特效, id = i, count = 1 });
        Put("Managers/GameManager", go =>
        {
            SetField(go, "ShooterAssetManager", "initLoadAssets", pool.ToArray());
            SetField(go, "ShooterGameManager", "gameModel", ShooterGameModel.无尽模式);
        }, "ShooterGameManager", "ShooterAssetManager", "CoinDroper");
        foreach (string m in new[] { "BulletManager", "EnemyManager", "LevelManager", "ShooterMusicManager", "SpawnManager" }) Put("Managers/" + m, null, m);
        // The endless levels 1..3: a few enemies, one lane after another; level 1 is the tutorial, whose
        // spawns 1..4 show the fly hint steps and the 5th hides them.
        var levels = new System.Collections.Generic.List<LevelData>();
        for (int l = 1; l <= 3; l++)
            levels.Add(new LevelData { id = l, enemySpawnList = (l == 1 ? new[] { 1, 2, 3, 1, 2 } : new[] { 1, 2, 3 }).Select(b => new EnemySpawnData { enemyId = 1, posBlock = b, nextEnemyDis = 10 }).ToArray() });
        Put("Managers/EndlessManager", go => SetField(go, "EndlessManager", "levelDatas", levels), "EndlessManager");
        Put("GameMoveBox", null, "GameMoveBoxControl");
        Put("GameMoveBox/Player", go => go.tag = "Player", "ShooterPlayerControl", "AttackControl", "BoxCollider");
        Put("TutorialManager", null, "TutorialManager");
        Put("LevelModelManager", go => SetField(go, "LevelModelManager", "levelData", new ModelLevelMessage()), "LevelModelManager");
        Put("Control", null, "BearShooterInterface", "GameControl", "Master");
    }
}
