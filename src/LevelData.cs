/*
 * Serializable level configuration: the total distance, a description, group-spawn settings and
 * the ordered list of enemy spawn entries that LevelManager walks through.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelData : BaseConfigData {
    public int levelTotalDistance = 2000;
    public string description = "";
    public bool isGroupSpawn = false;
    public int groupCount = 30;
    public EnemySpawnData[] enemySpawnList;
    public LevelData clone() {
        // The copy carries id, name, describe and levelTotalDistance; the other fields declared
        // here keep their initializer values.
        LevelData ld = new LevelData();
        ld.id = this.id;
        ld.name = this.name;
        ld.describe = this.describe;
        ld.levelTotalDistance = this.levelTotalDistance;
        return ld;
    }
}

[System.Serializable]
public class EnemySpawnData {
    public int enemyId = 1;
    public int posBlock = 3;//1左,2中,3右,0随机
    public float nextEnemyDis = 50f;
    public float moveSpeed = 1;
    public int curEnemyIndex = 0;
    public float scaleSize = 1;
    public BUFF类型 dropItem = BUFF类型.无;
}
