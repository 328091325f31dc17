// Scenes 3 (level mode) and 5 (fly mode).
using UnityEngine;

public static partial class Scenes
{
    // Scene 3: the run scene, with the level driver that GameControl starts in level mode.
    static void BuildLevelMode()
    {
        BuildRun();
        Spawn("LevelModelManager", "LevelModelManager");
    }

    // Scene 5: the shooter (notes/467.md B5) under Managers/GameManager with its preload pool, the moving box with
    // the player and its gun, the camera, and the host bridge that GameControl drives (no run AssetManager here).
    static void BuildFly()
    {
        Put("Main Camera", go => go.tag = "MainCamera", "Camera");
        GameObject enemy = Put("Managers/GameManager/Templates/Enemy_1", go => { go.tag = "Enemy"; go.SetActive(false); }, "Enemy", "BoxCollider");
        GameObject bullet = Put("Managers/GameManager/Templates/Bullet_1", go => go.SetActive(false), "BaseBullet", "BoxCollider");
        GameObject coin = Put("Managers/GameManager/Templates/Coin", go => go.SetActive(false), "CoinItem", "BoxCollider");
        GameObject effect = Put("Managers/GameManager/Templates/Effect", go => go.SetActive(false));
        var pool = new System.Collections.Generic.List<InitLoadAsset>
        {
            new InitLoadAsset { prefab = enemy, type = GameObjectPoolType.敌人, id = 1, count = 3 },
            new InitLoadAsset { prefab = bullet, type = GameObjectPoolType.子弹, id = 1, count = 5 },
            new InitLoadAsset { prefab = coin, type = GameObjectPoolType.收集物, id = 1, count = 5 },
        };
        for (int i = 1; i <= 9; i++) pool.Add(new InitLoadAsset { prefab = effect, type = GameObjectPoolType.特效, id = i, count = 1 });
        Put("Managers/GameManager", go => SetField(go, "ShooterAssetManager", "initLoadAssets", pool.ToArray()), "ShooterGameManager", "ShooterAssetManager", "CoinDroper");
        foreach (string m in new[] { "BulletManager", "EnemyManager", "LevelManager", "EndlessManager", "ShooterMusicManager", "SpawnManager" }) Put("Managers/" + m, null, m);
        Put("GameMoveBox", null, "GameMoveBoxControl");
        Put("GameMoveBox/Player", go => go.tag = "Player", "ShooterPlayerControl", "AttackControl", "BoxCollider");
        Put("TutorialManager", null, "TutorialManager");
        Put("LevelModelManager", go => SetField(go, "LevelModelManager", "levelData", new ModelLevelMessage()), "LevelModelManager");
        Put("Control", null, "BearShooterInterface", "GameControl", "Master");
    }
}
