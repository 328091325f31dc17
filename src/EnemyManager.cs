/*
 * Loads enemy configuration into an id-keyed table, spawns enemies under a container that moves
 * with the play area, and tracks live enemies so they can be cleared or reported to the level
 * manager. init must run first. startGame then creates the live list, which createEnemy fills and
 * the death and far-away callbacks shrink. clearAllEnemy destroys every tracked enemy and drops
 * the list, so startGame must run again before spawning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敌人管理类
/// </summary>
public class EnemyManager : MonoBehaviour
{

    private GameObject enemyParent = null;
    /// <summary>
    /// Order matters: config must load before parsing, and the container must exist before
    /// spawning.
    /// </summary>
    public void init() {
        //初始化敌人配置
        ConfigLoader.loadConfig<List<EnemyData>>(ref configDatas, fileName);
        //敌人容器
        enemyParent = new GameObject();
        enemyParent.name = "Enemys";
        // Parented to the moving area so spawned enemies move with it.
        enemyParent.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
        enemyParent.transform.localPosition = Vector3.zero;
        //解析关卡配置
        parseEnermyDatas();
        //读取资源
        loadEnemyModels();
        clearAllEnemy();
    }
    private static EnemyManager _instance;
    /// <summary>
    /// Lazily finds an EnemyManager in the scene, or else asks ManagerGeneral to add one.
    /// </summary>
    public static EnemyManager instance
    {
        get
        {
            if (_instance == null)
            {
                EnemyManager instance = FindObjectOfType(typeof(EnemyManager)) as EnemyManager;
                if (instance != null)
                    _instance = instance;
                else
                {
                    System.Type type = System.Type.GetType(typeof(EnemyManager).FullName);
                    _instance = ManagerGeneral.addNewManager(type) as EnemyManager;
                }
            }
            return _instance;
        }
    }

    /*===============敌人数据配置======================*/
    public List<EnemyData> configDatas = null;
    public string fileName = "EnemyConfig.xml";
    /// <summary>
    /// Keys are the enemy id as a string, and a duplicate id makes Dictionary.Add throw.
    /// </summary>
    private void parseEnermyDatas() {
        enemyDic = new Dictionary<string, EnemyData>();
        EnemyData edata = null;
        for (int i = 0; i < configDatas.Count; i++)
        {
            edata = configDatas[i];
            edata.init();
            enemyDic.Add(edata.id+"", edata);
        }
    }
    private string enemyPrefabPath = "Enemys/Enemy";
    private GameObject enemyPrefab = null;
    private void loadEnemyModels() {
        enemyPrefab = Resources.Load(ShooterAssetManager.instance.proFolder + enemyPrefabPath) as GameObject;
    }
    /*===============敌人生成======================*/
    private Vector3 spawnPos = Vector3.zero;
    /**加载敌人 */
    public void startGame() {
        // Must be called before createEnemy, which adds to this list.
        enemyList = new List<Enemy>();
    }
    [ContextMenu("清除屏幕怪")]
    public void clearScreenEnemy() {
        // Does nothing before startGame or after clearAllEnemy.
        if (enemyList != null) {
            Enemy enemy = null;
            // Walks backwards so that enemies removed from enemyList during the loop do not cause
            // entries to be skipped.
            for (int i = enemyList.Count - 1; i >= 0; i--)
            {
                enemy = enemyList[i];
                // Only on-screen enemies die: x at most half the width and z within plus or minus
                // half the height. With width 20, enemies at x 10 or less are hit.
                if (enemy.transform.localPosition.x <= ShooterGameManager.instance.width * 0.5f 
                    && enemy.transform.localPosition.z >= -ShooterGameManager.instance.height * 0.5f
                    && enemy.transform.localPosition.z <= ShooterGameManager.instance.height * 0.5f)
                {
                    enemy.onDead();
                }
            }
            // The effect is attached to the player and appears even when no enemy was on screen.
            GameObject effect = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 8);
            if (effect != null) {
                effect.transform.parent = ShooterPlayerControl.instance.transform;
                effect.transform.localPosition = Vector3.zero;
            }
        }
    }
    public void clearAllEnemy() {
        if (enemyList != null) {
            foreach (Enemy enemy in enemyList)
            {
                enemy.destroyThis();
            }
            enemyList.Clear();
            // After this, createEnemy needs startGame again to have a list.
            enemyList = null;
        }
    }
    /// <summary>
    /// Removes the enemy only if tracked, but the level manager is told either way, as in
    /// onEnemyFaraway.
    /// </summary>
    public void onEnemyDead(Enemy enemy)
    {
        if (enemyList.Contains(enemy))
        {
            enemyList.Remove(enemy);
        }
        LevelManager.instance.onEnemyDestroy();
    }
    public void onEnemyFaraway(Enemy enemy)
    {
        if (enemyList.Contains(enemy))
        {
            enemyList.Remove(enemy);
        }
        LevelManager.instance.onEnemyDestroy();
    }
    public void onEnemyArriveEnd() {
        LevelManager.instance.spawnNextEnemy();
    }
    /** 开始生成一个敌人 */
    private Dictionary<string, EnemyData> enemyDic = null;
    private Dictionary<string, GameObject> enemyModelDic = null;
    private List<Enemy> enemyList = null;
    /// <summary>
    /// Clones the configured data, places and turns the enemy by moveDirect, scales it, initializes
    /// it with its pooled model and tracks it.
    /// </summary>
    public void createEnemy(EnemySpawnData spawnData, Vector3 pos) {
        Enemy enemy = null;
        GameObject obj = Instantiate(enemyPrefab) as GameObject;
        EnemyData data = getDatabyId(spawnData);
        // Speed comes from the spawn entry, not from the enemy config.
        data.moveSpeed = spawnData.moveSpeed;
        obj.transform.parent = enemyParent.transform;
        if (data.moveDirect == "y")
        {
            // For "y" the given pos is used as it is.
            obj.transform.localPosition = pos;
            obj.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
        else
        { 
             // "x" spawns at plus width and "-x" at minus width. Any other value leaves the
             // prefab's local position and rotation.
             if (data.moveDirect == "x")
            {
                // Height is split into screenSplitCount lanes, and posBlock picks one counted from
                // 1, centred. With height 10, 5 lanes and posBlock 2: 10/5/2=1, 10/5*2=4, so z =
                // -5+4-1 = -2.
                float height = ShooterGameManager.instance.height / ShooterGameManager.instance.screenSplitCount / 2;
                float height2 = ShooterGameManager.instance.height / ShooterGameManager.instance.screenSplitCount * spawnData.posBlock;
                obj.transform.localPosition = new Vector3(ShooterGameManager.instance.width, 0, -ShooterGameManager.instance.height * 0.5f + height2 - height);
                obj.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
            else if(data.moveDirect == "-x")
            {
                float height = ShooterGameManager.instance.height / ShooterGameManager.instance.screenSplitCount / 2;
                float height2 = ShooterGameManager.instance.height / ShooterGameManager.instance.screenSplitCount * spawnData.posBlock;
                obj.transform.localPosition = new Vector3(-ShooterGameManager.instance.width, 0, -ShooterGameManager.instance.height * 0.5f + height2 - height);
                obj.transform.localEulerAngles = new Vector3(0, 180, 0);
            }

        }
        obj.transform.localScale = Vector3.one * spawnData.scaleSize;
        enemy = obj.GetComponent<Enemy>();
        enemy.init(data, getModelById(spawnData.enemyId), spawnData.curEnemyIndex);
        //设置血量倍数
        if(ShooterGameManager.instance.gameModel == ShooterGameModel.无尽模式)
        {
            // In endless mode life grows with repeats: repeatCount 2 and endlessLifeMult 0.5 give
            // 1 + 2×0.5 = 2.
            enemy.setLifeMult(1 + LevelManager.instance.repeatCount * EndlessManager.instance.endlessLifeMult);
        }
        enemyList.Add(enemy);
        obj = null;
    }
    public Enemy[] getAllEnemy()
    {
        // Returns a new array, so callers can kill enemies while iterating it.
        return enemyList.ToArray();
    }
    private EnemyData getDatabyId(EnemySpawnData data) {
        // An unknown id logs the id and spawn index and yields null.
        if (enemyDic.ContainsKey(data.enemyId + ""))
        {
            return enemyDic[data.enemyId + ""].clone();
        }
        else
        {
            Debug.LogError("Enemy表中没有Id为" + data.enemyId + "的怪物>>出怪编号:"+data.curEnemyIndex);
            return null;
        }
    }
    private GameObject getModelById(int id) {
        // Models come from the enemy pool by enemy id.
        return ShooterAssetManager.instance.getObject(GameObjectPoolType.敌人, id);
    }
}
