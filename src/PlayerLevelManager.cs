/*
 * A lazily created singleton keeps the player's level and experience in PlayerUtils under two
 * keys. It loads per-level experience thresholds from the "playerLevelExperienceCfg" config, which
 * lists them as underscore-separated integers. ExpUp adds experience and compares it with the
 * current level's threshold. It levels up at most once per call, dispatches a reused
 * PlayerLevelUpEvent and reports the outcome to a callback. OnCfgUpgradeResult reloads the
 * thresholds when it receives that config's name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PlayerLevelManager{

    private PlayerAttribute mAttribute;
    /// <summary>
    /// 静态单例
    /// </summary>
    private static PlayerLevelManager instance;

    private string PlayerLevelExperience = "playerLevelExperienceCfg";

    private PlayerLevelUpEvent mEvent = new PlayerLevelUpEvent(-1);

    #region 场景外数据
    /// <summary>
    /// 私有构造函数,初始化内存
    /// </summary>
    private PlayerLevelManager() {
        // mAttribute is always null here, so each construction loads the saved values and writes
        // them straight back.
        if(mAttribute == null) {
            mAttribute = new PlayerAttribute();
            mAttribute.level = PlayerUtils.GetInt("player_level____", 0);
            mAttribute.experience = PlayerUtils.GetInt("player_experence____", 0);
            Save();
        }

        LoadCfg();
    }

    /// <summary>
    /// 获取单一实例
    /// </summary>
    public static PlayerLevelManager Instance {
        get {
            if(instance == null)
                instance = new PlayerLevelManager();
            return instance;
        }
    }
    #endregion

    private void LoadCfg() {
        PlayerLevelExpsCfg cfg = new PlayerLevelExpsCfg();
        // cfg starts with PlayerLevelExpsCfg defaults and is passed by ref, so the loader can
        // replace it.
        FileUtil.loadConfig(PlayerLevelExperience, ref cfg, OnCfgUpgradeResult);

        // Thresholds are rebuilt only for a non-empty string, e.g. "60_100_200" gives
        // [60,100,200]; int.Parse throws on any non-numeric piece.
        if(cfg != null&&!string.IsNullOrEmpty(cfg.exps)) {
            mAttribute.levelExps.Clear();
            mAttribute.maxLevel = cfg.maxLevel;
            string exps = cfg.exps;
            string[] cfgs = exps.Split('_');
            int cfglen = cfgs.Length;
            string temp;
            int tempvalue;
            for(int i = 0; i < cfglen; i++) {
                temp = cfgs[i];
                tempvalue = int.Parse(temp);
                mAttribute.levelExps.Add(tempvalue);
            }
        }
    }

    private void OnCfgUpgradeResult(string cfgName) {
        if(cfgName == PlayerLevelExperience) {
            LoadCfg();
        }
    }

    public int Level {
        get {
            return mAttribute.level;
        }
        set {
            mAttribute.level = value;
            Save();
        }
    }

    public bool isMaxLevel {
        // Compares against the configured maxLevel, not the number of loaded thresholds.
        get { return Level >= mAttribute.maxLevel; }
    }

    public int Exp {
        get {
            return mAttribute.experience;
        }
        set {
            mAttribute.experience = value;
            Save();
        }
    }

    private void Save() {
        PlayerUtils.Save("player_level____", mAttribute.level);
        PlayerUtils.Save("player_experence____", mAttribute.experience);
    }



    public float ExpProgress {
        get {
            // Float division; a zero threshold yields infinity, or NaN when Exp is also zero.
            return (this.Exp * 1.0f) / (getLevelExp(Level));
        }
    }

    public void ExpUp(int value,CallBack_Void_B onLevelUp) {
        Exp += value;
        int curLevel = Level;
        int curExp = getLevelExp(curLevel);

        // Only one level per call: at level 0 with 50 exp, adding 120 gives 170 ≥ 60, so the level
        // becomes 1 with 110 exp. Level 1's threshold of 100 is not checked until the next call.
        if(Exp >= curExp) {
            Level += 1;
            Exp -= curExp;
            // The same event object is reused for every level-up, so listeners see its values
            // overwritten later.
            mEvent.curLevel = mAttribute.level;
            GameEventDispatcher.dispatcherEvent(mEvent);
            // Level and Exp setters already saved; this writes the same values again.
            Save();
            if(onLevelUp != null)
                onLevelUp(true);
        }else {
            if(onLevelUp != null)
                onLevelUp(false);
        }

        Debug.Log("玩家当期等级 ： " + Level);
        Debug.Log("玩家当前经验：" + Exp);
    }

    public int getLevelExp(int level) {
        // Levels past the list reuse the last threshold (level 5 with [60,100,200] gives 200); an
        // empty list makes the index -1 and throws.
        if(level >= mAttribute.levelExps.Count)
            return mAttribute.levelExps[mAttribute.levelExps.Count - 1];

        return mAttribute.levelExps[level];
    }
}

public class PlayerAttribute {
    public int experience;
    public int level;
    public int maxLevel;
    public List<int> levelExps = new List<int>();
}

public class PlayerLevelExpsCfg {
    public int maxLevel = 100;
    public string exps = "60_100_200";
}
