/*
 * Spawns the enemies listed in the current LevelData as the track distance from GameMoveBoxManager
 * grows. init must run before startGame, which loads levelDatas[curLevelId - 1] and opens
 * spawning. Update then spawns the next entry once its distance gap is covered. Each spawn closes
 * startGenerate, so the next one waits until spawnNextEnemy reopens it. When a list is used up in
 * 无尽模式, levels 1 and 2 move on to the next level, and level 3 replays its own list again and
 * again, counting passes in repeatCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {
    public List<LevelData> levelDatas = null;
    public bool isLoop = false;
    public float totalDistance = 3000;
    public int curLevelId = 1;
    private int totalLevelCount = 1;
    private bool startGenerate = false;
    public int curSpawnCount = 0;
    private GameMoveBoxManager gameMoveManager = null;
    private float lastSpawnDistance = 0;
    private int destroyEnemy = 0;
    private LevelData curLevelData;
    public int repeatCount = 0;

    private Vector3 targetPos = Vector3.zero;
    private static LevelManager _instance;
    public static LevelManager instance {
        get {
            // Reuses a scene instance if one exists; otherwise it asks
            // ManagerGeneral.addNewManager to create one from the resolved type.
            if (_instance == null) {
                LevelManager manager = GameObject.FindObjectOfType<LevelManager>();
                if (manager != null)
                    _instance = manager;
                else {
                    System.Type type1 = System.Type.GetType(typeof(LevelManager).FullName);
                    _instance = ManagerGeneral.addNewManager(type1) as LevelManager;
                }
            }

            return _instance;
        }
    }

    public void init() {
        // Outside the tutorial, endless mode starts at level 2, skipping level 1, the level whose
        // completion enemySpawnOver treats as the end of the tutorial.
        if (ShooterGameManager.instance.gameModel == ShooterGameModel.无尽模式 && !ShooterGameManager.instance.isTurials)
            curLevelId = 2;
        totalLevelCount = levelDatas.Count;
        gameMoveManager = GameMoveBoxManager.instance;
    }

    public void startGame() {
        parseLevelSpwanData();
        startGenerate = true;
        lastSpawnDistance = 0;
        repeatCount = 0;
        this.curSpawnCount = 0;
        this.destroyEnemy = 0;
    }

    void parseLevelSpwanData() {
        // curLevelId is 1-based, so levelDatas must hold at least curLevelId entries.
        curLevelData = levelDatas[curLevelId - 1];
    }

    public void rebackLastSpawn() {
        // Steps the spawn index back one so the previous entry is spawned again; at zero it stays
        // put.
        if (this.curSpawnCount > 0)
            this.curSpawnCount--;
    }

    //等级创建完毕，但不是等级结束
    void enemySpawnOver() {
        Debug.Log("所有怪物都已生成完");
        startGenerate = false;
        if (ShooterGameManager.instance.gameModel == ShooterGameModel.无尽模式) {
            if (curLevelId == 1 || curLevelId == 2) {
                if (curLevelId == 1) {
                    Debug.Log("新手引导结束！");
                    ShooterGameManager.instance.onTurialsOver();
                }
                // For levels 1 and 2 this clears isLoop, so the checkLevelLoop call below returns
                // at once.
                onSpawnPartOver();
            } else if (curLevelId == 3) {
                isLoop = true;
            }
        }

        checkLevelLoop();
    }

    //检测等级在第3关的时候就循环着，直到所有怪物死完，等级才算结束
    void checkLevelLoop() {
        if (!isLoop)
            return;
        Debug.Log("循环");
        // lastSpawnDistance is kept, so the first entry of the next pass is timed from the last
        // spawn of the previous pass.
        this.curSpawnCount = 0;
        this.destroyEnemy = 0;
        startGenerate = true;
        repeatCount++;
    }

    //等级还没结束，3内这一个小部分结束，开始下一个
    void onSpawnPartOver() {
        isLoop = false;
        curLevelId++;
        parseLevelSpwanData();
        this.curSpawnCount = 0;
        this.destroyEnemy = 0;
        startGenerate = true;
    }

    //等级完全结束
    void levelOver() {

    }

    void Update() {
        if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中)
            return;
        if (!startGenerate)
            return;

        if (curSpawnCount >= curLevelData.enemySpawnList.Length) {
            enemySpawnOver();
        } else
            checkEnemySpawn();

    }

    void onWarningStart() {
        GameObject obj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 3);
        ShooterMusicManager.instance.playSound(ShooterSoundType.炸弹警示);
        if (obj != null) {
            obj.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.GetComponent<BombWarningShaing>().init(new Vector3(targetPos.x, obj.transform.localPosition.y, obj.transform.localPosition.z));
            obj.SetActive(true);
        }
    }

    public void onEnemyDestroy() {
        this.destroyEnemy++;
        // The counter restarts at each level change and loop, so this compares kills against one
        // pass of the list.
        if (destroyEnemy >= curLevelData.enemySpawnList.Length) {
            //等级结束
            levelOver();
        }
    }

    void checkEnemySpawn() {
        // Example: with the last spawn at distance 100 and nextEnemyDis 50, the entry spawns once
        // moveDistance reaches 150.
        if (gameMoveManager.data.moveDistance >= (lastSpawnDistance + curLevelData.enemySpawnList[curSpawnCount].nextEnemyDis)) {
            spawnEnemy();
        }
    }

    void spawnEnemy() {
        lastSpawnDistance = gameMoveManager.data.moveDistance;
        if (curSpawnCount >= curLevelData.enemySpawnList.Length) {
            enemySpawnOver();
            return;
        }
        // shiftX is half a column. With width 9 and screenSplitCount 3 a column is 3 wide: block 1
        // gives -4.5 + 3 - 1.5 = -3, block 2 gives 0 and block 3 gives 3, the centres of the three
        // columns.
        float shiftX = ShooterGameManager.instance.width / ShooterGameManager.instance.screenSplitCount * 0.5f;
        float posX = 0;

        // Entries with enemyId 999 skip this and reuse the targetPos set by the look-ahead below
        // during the previous spawn, the same position the warning showed.
        if (curLevelData.enemySpawnList[curSpawnCount].enemyId != 999) {
            if (curLevelData.enemySpawnList[curSpawnCount].posBlock == 0) {
                // Random.Range with int bounds excludes the upper bound, so this picks a block
                // from 1 to screenSplitCount.
                posX = (ShooterGameManager.instance.width / ShooterGameManager.instance.screenSplitCount * (Random.Range(1, ShooterGameManager.instance.screenSplitCount + 1)));
            } else
                posX = (ShooterGameManager.instance.width / ShooterGameManager.instance.screenSplitCount * curLevelData.enemySpawnList[curSpawnCount].posBlock);
            targetPos = new Vector3(-ShooterGameManager.instance.width * 0.5f + posX - shiftX, 0, 11);
        }
        EnemyManager.instance.createEnemy(curLevelData.enemySpawnList[curSpawnCount], targetPos);
        curSpawnCount++;
        startGenerate = false;

        // Look-ahead: if the next entry is a 999, its position is chosen now, with z set to twice
        // its moveSpeed, and the warning effect and sound play before it spawns.
        if (curSpawnCount < curLevelData.enemySpawnList.Length && curLevelData.enemySpawnList[curSpawnCount].enemyId == 999) {
            if (curLevelData.enemySpawnList[curSpawnCount].posBlock == 0) {
                posX = (ShooterGameManager.instance.width / ShooterGameManager.instance.screenSplitCount * (Random.Range(1, ShooterGameManager.instance.screenSplitCount + 1)));
            } else
                posX = (ShooterGameManager.instance.width / ShooterGameManager.instance.screenSplitCount * curLevelData.enemySpawnList[curSpawnCount].posBlock);
            targetPos = new Vector3(-ShooterGameManager.instance.width * 0.5f + posX - shiftX, 0, curLevelData.enemySpawnList[curSpawnCount].moveSpeed * 2);
            onWarningStart();
        }
        if (ShooterGameManager.instance.gameModel == ShooterGameModel.无尽模式 && ShooterGameManager.instance.isTurials) {
            ShooterGameManager.instance.showTurialUI();
        }
    }

    public void dropPropItem(Vector3 pos, int _spawnIndex) {
        if (curLevelData.enemySpawnList[_spawnIndex] != null) {
            if (curLevelData.enemySpawnList[_spawnIndex].dropItem != BUFF类型.无) {
                int itemId = (int)curLevelData.enemySpawnList[_spawnIndex].dropItem;
                // 随机 maps to Random.Range(1, 4), an id from 1 to 3; otherwise the enum's integer
                // value is the 道具 pool id, the same id ShooterPropItem uses when it returns
                // itself.
                if (curLevelData.enemySpawnList[_spawnIndex].dropItem == BUFF类型.随机) {
                    itemId = Random.Range(1, 4);
                }
                GameObject propItem = ShooterAssetManager.instance.getObject(GameObjectPoolType.道具, itemId);
                if (propItem != null) {
                    propItem.transform.position = pos;
                    propItem.transform.parent = gameMoveManager.moveControl.transform;
                }
            }
        }
    }
    public void spawnNextEnemy() {
        // Reopens the spawning that spawnEnemy closed; the next entry still waits for its distance
        // gap.
        startGenerate = true;
    }
}

[System.Serializable]
public class CurrentLevelSpawnData {
    public EnemySpawnData[] spawnDataList = null;
    public int curSpwanEnemyCount = 0;
}
