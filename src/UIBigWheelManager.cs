/*
 * Keeps one persistent big-wheel manager that loads the wheel, chance, light-colour, broadcast and
 * competition config lists in Awake, and indexes the wheel and chance entries by id in
 * dictionaries. Callers look up wheel entries by competition type, reward item or id. Player
 * progress lives in PlayerUtils under string keys: the saved wheel config id per competition, a
 * star count per wheel config id, a star level per competition and a hint flag per competition.
 * Awake has to finish before any lookup, because every lookup reads the lists it fills.
 * OnCfgUpdateResult is passed to each FileUtil.loadConfig call and reloads the list named by its
 * argument.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIBigWheelManager : MonoBehaviour
{
    /// <summary>
    /// Set only through RegisterInf; it stays null until a UI registers itself.
    /// </summary>
    public UIBigWheelInf mInf;

    /// <summary>
    /// Assigned in Awake with no check, so the most recently awakened manager is the one returned.
    /// </summary>
    public static UIBigWheelManager instance;

    public bool isMusicOn;

    //转盘配置信息
    [HideInInspector]
    public List<BigWheelConfig> bigWheelConfigList;
    /// <summary>
    /// Keyed by BigWheelConfig.id; it is built with Dictionary.Add, so a duplicate id in the list
    /// throws while loading.
    /// </summary>
    [HideInInspector]
    public Dictionary<int, BigWheelConfig> bigWheelConfigDict;

    //转盘灯颜色配置信息
    [HideInInspector]
    public List<BigWheelDengColorsConfig> bwdColorsConfigList;

    [HideInInspector]
    public int bigWheelCfgId;

    //转盘每颗星时不同的概率配置信息
    [HideInInspector]
    public List<BigWheelChanceConfig> bigWheelChanceConfigList;
    [HideInInspector]
    public Dictionary<int, BigWheelChanceConfig> bigWheelChanceConfigDict;

    //是否播放滚动广播功能是否开启
    public bool isUseBroadCast = false;
    //滚动广播发送时间最大间隔
    public int BroadCast_MaxTime;
    //转盘广播信息
    [HideInInspector]
    public List<BigWheelBroadCastConfig> bwBroadCastConfigList;

    //赛事版本信息
    [HideInInspector]
    public List<CompetitionConfig> competitionConfigList;


    /// <summary>
    /// When true, Awake resets the star count of every wheel config to 0 on each launch.
    /// </summary>
    public bool isClearAllStars = true;

    
    //根据竞赛获取 当前保存的转盘配置ID
    public int GetBWConfigId(UIBigWheelMainPanel.CompetitionType competition_type)
    {
        // The key embeds the enum's integer value, e.g. type 2 reads
        // "BigWheelCompetitionVersion.2"; a stored value that is not an integer makes int.Parse
        // throw.
        int curCompetitionBWConfigId = int.Parse(PlayerUtils.GetString("BigWheelCompetitionVersion." + (int)competition_type, "-1"));
        if (curCompetitionBWConfigId == -1)//如果读不到，重置为该竞赛第一个
        {
            // Falls back to the first matching entry in list order; if the competition has no
            // entries, indexing [0] throws.
            curCompetitionBWConfigId = GetCurCompetitionVersionBigWheelConfigList(competition_type)[0].id;
            // Persisting the fallback means later calls return the same id without searching
            // again.
            PlayerUtils.Save("BigWheelCompetitionVersion." + (int)competition_type, curCompetitionBWConfigId + "");
        }
        return curCompetitionBWConfigId;
    }

    //根据竞赛和奖励物品获取 转盘配置ID
    public int GetBWConfigId(UIBigWheelMainPanel.CompetitionType competition_type, int rewarditemid)
    {
        // A linear scan where the first entry matching both competition and reward item wins; 0 is
        // returned when none match.
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            var cfg = bigWheelConfigList[i];
            if (cfg.competition_version == (int)competition_type && cfg.rewarditem_id == rewarditemid)
            {
                return cfg.id;
            }
        }
        return 0;
    }

    //根据竞赛获取 对应竞赛的所有转盘奖品配置
    public List<BigWheelConfig> GetCurCompetitionVersionBigWheelConfigList(UIBigWheelMainPanel.CompetitionType competition_type)
    {
        // Returns a new list in config-file order, or an empty list if no entry has this
        // competition version.
        List<BigWheelConfig> curCompetitionBigWheelConfigList = new List<BigWheelConfig>();
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            if (bigWheelConfigList[i].competition_version == (int)competition_type)
            {
                curCompetitionBigWheelConfigList.Add(bigWheelConfigList[i]);
            }
        }
        return curCompetitionBigWheelConfigList;
    }



    //根据竞赛和指定的奖励物品号 获取指定奖励物品内容 (-1为当前保存的)
    public BigWheelConfig GetRewardItem(UIBigWheelMainPanel.CompetitionType competition_type, int rewarditemid = -1)
    {
        int bigwheelcfgId = -1;
        // -1 selects the saved config id for the competition; any other value searches by reward
        // item.
        if (rewarditemid == -1)
        {
            bigwheelcfgId = GetBWConfigId(competition_type);
        }
        else
        {
            bigwheelcfgId = GetBWConfigId(competition_type, rewarditemid);
        }

        // The indexer throws KeyNotFoundException when the id is absent, e.g. when the search
        // returned 0 and no config has id 0.
        return bigWheelConfigDict[bigwheelcfgId];
    }

    //创建出新的Xml文件
    [ContextMenu("CreateXml")]
    public void CreateXml()
    {
        // Writes one template file per config list, each holding a single default-constructed
        // entry.
        Debug.Log("转盘配置信息");
        List<BigWheelConfig> configList = new List<BigWheelConfig>();
        BigWheelConfig fc = new BigWheelConfig();
        configList.Add(fc);
        FileUtil.writeConfigToFile("BigWheelConfigList", configList, false);

        Debug.Log("转盘每颗星时不同的概率配置信息");
        List<BigWheelChanceConfig> configList2 = new List<BigWheelChanceConfig>();
        BigWheelChanceConfig fc2 = new BigWheelChanceConfig();
        configList2.Add(fc2);
        FileUtil.writeConfigToFile("BigWheelChanceConfigList", configList2, false);

        Debug.Log("转盘灯颜色配置信息");
        List<BigWheelDengColorsConfig> configList3 = new List<BigWheelDengColorsConfig>();
        BigWheelDengColorsConfig fc3 = new BigWheelDengColorsConfig();
        configList3.Add(fc3);
        FileUtil.writeConfigToFile("BigWheelDengColorsConfigList", configList3, false);

        Debug.Log("转盘广播信息");
        List<BigWheelBroadCastConfig> configList5 = new List<BigWheelBroadCastConfig>();
        BigWheelBroadCastConfig fc5 = new BigWheelBroadCastConfig();
        configList5.Add(fc5);
        FileUtil.writeConfigToFile("BigWheelBroadCastConfigList", configList5, false);
    }

    //创建出新的Xml文件
    [ContextMenu("Create赛事版本信息Xml")]
    public void CreateCompetitionXml()
    {
        Debug.Log("赛事版本配置信息");
        List<CompetitionConfig> configList = new List<CompetitionConfig>();
        CompetitionConfig fc = new CompetitionConfig();
        configList.Add(fc);
        FileUtil.writeConfigToFile("CompetitionConfigList", configList, false);
    }

    /// <summary>
    /// The order matters: clearAllStars iterates bigWheelConfigList, which is only filled by
    /// LoadConfigXml.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        LoadConfigXml();
        isMusicOn = true;

        if (isClearAllStars)
        {
            clearAllStars();
        }
    }

    //*********************************热更新相关
    void LoadConfigXml()
    {
        //转盘配置信息列表
        FileUtil.loadConfig("BigWheelConfigList", ref bigWheelConfigList, OnCfgUpdateResult, false);
        // Rebuilt from scratch after each load, so the dictionary matches the freshly loaded list.
        bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
        foreach (BigWheelConfig cfg in bigWheelConfigList)
        {
            bigWheelConfigDict.Add(cfg.id, cfg);
        }
        //转盘每颗星时不同的概率配置信息
        FileUtil.loadConfig("BigWheelChanceConfigList", ref bigWheelChanceConfigList, OnCfgUpdateResult, false);
        bigWheelChanceConfigDict = new Dictionary<int, BigWheelChanceConfig>();
        foreach (BigWheelChanceConfig cfg in bigWheelChanceConfigList)
        {
            bigWheelChanceConfigDict.Add(cfg.id, cfg);
        }

        //转盘灯颜色配置信息列表
        FileUtil.loadConfig("BigWheelDengColorsConfigList", ref bwdColorsConfigList, OnCfgUpdateResult, false);
        //转盘广播信息
        FileUtil.loadConfig("BigWheelBroadCastConfigList", ref bwBroadCastConfigList, OnCfgUpdateResult, false);
        //赛事版本转盘配置信息
        FileUtil.loadConfig("CompetitionConfigList", ref competitionConfigList, OnCfgUpdateResult, false);
        //读取版本赛事列表，初始化未开始状态
        foreach (CompetitionConfig cfgc in competitionConfigList)
        {
            // Every competition's hint flag is reset to "0" on each load, so it never survives a
            // restart.
            PlayerUtils.Save("BigWheelManager." + cfgc.competition_id + ".Hint", "0");
        }
    }

    /// <summary>
    /// Reloads only the list whose name is given; unknown names are ignored. Wheel and chance
    /// dictionaries are recreated so that ids dropped from the new list disappear.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        switch (cfgName)
        {
            case "BigWheelConfigList":
                FileUtil.loadConfig("BigWheelConfigList", ref bigWheelConfigList, OnCfgUpdateResult, false);
                bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
                foreach (BigWheelConfig cfg in bigWheelConfigList)
                {
                    bigWheelConfigDict.Add(cfg.id, cfg);
                }
                break;
            case "BigWheelChanceConfigList":
                FileUtil.loadConfig("BigWheelChanceConfigList", ref bigWheelChanceConfigList, OnCfgUpdateResult, false);
                bigWheelChanceConfigDict = new Dictionary<int, BigWheelChanceConfig>();
                foreach (BigWheelChanceConfig cfg in bigWheelChanceConfigList)
                {
                    bigWheelChanceConfigDict.Add(cfg.id, cfg);
                }
                break;
            case "BigWheelDengColorsConfigList":
                FileUtil.loadConfig("BigWheelDengColorsConfigList", ref bwdColorsConfigList, OnCfgUpdateResult, false);
                break;
            case "BigWheelBroadCastConfigList":
                FileUtil.loadConfig("BigWheelBroadCastConfigList", ref bwBroadCastConfigList, OnCfgUpdateResult, false);
                break;
            case "CompetitionConfigList":
                FileUtil.loadConfig("CompetitionConfigList", ref competitionConfigList, OnCfgUpdateResult, false);
                break;
            default:
                break;
        }
    }


    //**********************************

    public static UIBigWheelManager SharedUIBigWheelManager()
    {
        return instance;
    }

    void Start()
    {
    }

    /// <summary>
    /// Replaces any previously registered interface; only one is held at a time.
    /// </summary>
    public void RegisterInf(UIBigWheelInf inf)
    {
        mInf = inf;
    }

    //根据给定版本号 和 奖励物品号 得到转盘配置的编号
    int GetBigWheelCfgId(int cv, int rewarditemid)
    {
        // Same matching as the two-argument GetBWConfigId, but it takes the competition version as
        // a raw int.
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            if (bigWheelConfigList[i].competition_version == cv && bigWheelConfigList[i].rewarditem_id == rewarditemid)
            {
                return bigWheelConfigList[i].id;
            }
        }
        return 0;
    }

    public void clearStars(int cv, int rewarditemid)
    {
        int cfgid = GetBigWheelCfgId(cv, rewarditemid);
        // When nothing matches, cfgid is 0 and the key "BigWheelManager.0" is the one cleared.
        PlayerUtils.Save("BigWheelManager." + cfgid, 0);
    }

    public void clearAllStars()
    {
        // Iterates the list, not the dictionary, so this needs LoadConfigXml to have run first.
        foreach (BigWheelConfig cfg in bigWheelConfigList)
        {
            PlayerUtils.Save("BigWheelManager." + cfg.id, 0);
        }
    }

    //按照竞赛类型保存和读取当前星星数等级
    public int GetStarLevel(UIBigWheelMainPanel.CompetitionType type)
    {
        // The ".Free" suffix keeps this per-competition key apart from the per-config star keys,
        // e.g. type 1 reads "BigWheelManager.1.Free"; it returns 0 when nothing is saved.
        return PlayerUtils.GetInt("BigWheelManager." + (int)type + ".Free", 0);
    }

    public void SaveStarLevel(UIBigWheelMainPanel.CompetitionType type, int level)
    {
        PlayerUtils.Save("BigWheelManager." + (int)type + ".Free", level);
    }


}

/// <summary>
/// One wheel prize entry; id links it to bigWheelConfigDict, and competition_version and
/// rewarditem_id are the fields the lookups match on. Strings default to empty and rewardAtlas
/// defaults to -1.
/// </summary>
[Serializable]
public class BigWheelConfig
{
    public int id;
    public int rewarditem_id;
    public int competition_version;
    public string use_payconfigs = "";
    public string results = "";
    public string chancesid = "";
    public string fromserver = "";
    public string ifsingle = "";
    public int rewardAtlas = -1;
}

//新UI接口
public interface UIBigWheelInf
{
    //打开商城
    void OpenShop();
    //保存游戏状态
    void SaveGameState();
    bool IsNeedShowNewUISystem();
    /// <summary>
    /// Receives the item, the amount to add and a callback; the manager only stores the implementer
    /// and calls none of these members itself.
    /// </summary>
    void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback);
}
