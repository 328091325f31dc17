/*
 * Central access to pet data, created lazily as a singleton whose constructor loads the "petCfg"
 * config. Configs are indexed by pet item id in configMap, and PetAttribute objects are built on
 * first request and cached in attrMap; a config update rebuilds the index and drops that cache.
 * Most methods taking a pet id pass it through ToPetId first, so indexes and item ids are
 * interchangeable.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pets: item ids from 31 (FIRST_PET_ID) in config order. Ids below 31 are taken as indexes.
/// Owning a pet is its item's count, its level the item's level; the equipped pet, evolution levels
/// and fed counts are kept in PlayerUtils.
/// </summary>
public class PetManager
{
    public const int FIRST_PET_ID = 31;
    const string Pet_Config_Name = "petCfg";

    public PetConfigs m_PetConfigs = new PetConfigs();
    public PetInf mPetInf;

    readonly Dictionary<int, PetConfig> configMap = new Dictionary<int, PetConfig>();
    readonly Dictionary<int, PetAttribute> attrMap = new Dictionary<int, PetAttribute>();
    /// <summary>
    /// One event instance is reused for every equip change and overwritten before each dispatch, so
    /// a listener keeping the reference later sees newer ids.
    /// </summary>
    OnPetEquipChangeEvent mOnEquipChangeEvent = new OnPetEquipChangeEvent(-1, -1);

    static PetManager instance;

    public static PetManager SharedPetManager()
    {
        if (instance == null)
        {
            instance = new PetManager();
        }
        return instance;
    }

    private PetManager()
    {
        LoadCfg();
    }

    void LoadCfg()
    {
        // OnCfgUpdate is passed as the update callback, so a later update of petCfg reruns this
        // method.
        FileUtil.loadConfig(Pet_Config_Name, ref m_PetConfigs, OnCfgUpdate, false);
        if (m_PetConfigs == null) m_PetConfigs = new PetConfigs();
        configMap.Clear();
        // Cached attributes were built from the old configs, so they are dropped and rebuilt on
        // demand.
        attrMap.Clear();
        foreach (PetConfig cfg in m_PetConfigs.m_PetConfigArr)
        {
            configMap[cfg.m_PetId] = cfg;
        }
    }

    public void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Pet_Config_Name) LoadCfg();
    }

    public void Initialize(PetInf inf)
    {
        mPetInf = inf;
    }

    public static int ToPetId(int id)
    {
        // Example: 0 maps to 31 and 2 to 33, while 33 stays 33; -1 becomes 30.
        return id < FIRST_PET_ID ? id + FIRST_PET_ID : id;
    }

    public int PetCount
    {
        get { return configMap.Count; }
    }

    /// <summary>The equipped pet's item id, -1 for none: the game's current pet (CUR_PET_ID, which
    /// PropUI sets and the run and its bonuses read).</summary>
    public int m_OnBoatPetId
    {
        get { int id = GameDataManager.getVali(G_DataType.CUR_PET_ID); return id > 0 ? id : -1; }
        set
        {
            // The previous id must be read before setVal, since the getter reads the same stored
            // value.
            int pre = m_OnBoatPetId;
            if (pre == value) return;
            GameDataManager.setVal(G_DataType.CUR_PET_ID, value);
            // Clears the old pet's on-board flag, then sets the new one; SetOnBoat ignores -1 on
            // either side, so unequipping or equipping from none works.
            SetOnBoat(pre, false);
            SetOnBoat(value, true);
            mOnEquipChangeEvent.prePetId = pre;
            mOnEquipChangeEvent.curPetId = value;
            GameEventDispatcher.dispatcherEvent(OnPetEquipChangeEvent.EVT_TAG, mOnEquipChangeEvent);
        }
    }

    void SetOnBoat(int petId, bool onBoat)
    {
        // Unknown pets are skipped, so no attribute is created for them.
        if (petId < 0 || !configMap.ContainsKey(ToPetId(petId))) return;
        PetAttribute attr = GetPetAttribute(petId);
        attr.m_IsOnBoat = onBoat;
        attr.Save();
    }

    public PetConfig GetPetConfig(int petId)
    {
        PetConfig cfg;
        configMap.TryGetValue(ToPetId(petId), out cfg);
        return cfg;
    }

    public PetAttribute GetPetAttribute(int petId)
    {
        petId = ToPetId(petId);
        PetAttribute attr;
        if (!attrMap.TryGetValue(petId, out attr))
        {
            PetConfig cfg = GetPetConfig(petId);
            // An unknown pet returns null and is not cached.
            if (cfg == null) return null;
            attr = new PetAttribute(cfg);
            attr.m_PetBuff = cfg.m_PetBuff;
            // Stored under the normalized item id with a default of 1; SetEvoLevel writes the same
            // key.
            attr.m_EvoLevel = PlayerUtils.GetInt("PetAttribute.m_EvoLevel" + petId, 1);
            attrMap[petId] = attr;
        }
        return attr;
    }

    public PetLevelConfig GetPetLevelConfig(int petId, int level)
    {
        petId = ToPetId(petId);
        foreach (PetLevelConfig cfg in m_PetConfigs.m_PetLevelArr)
        {
            if (cfg.petId == petId && cfg.level == level) return cfg;
        }
        return null;
    }

    public PetFlyFoodConfig GetPetFlyFoodConfig(int foodId)
    {
        foreach (PetFlyFoodConfig cfg in m_PetConfigs.m_PetFlyFoodArr)
        {
            if (cfg.id == foodId) return cfg;
        }
        return null;
    }

    public Item GetItemById(int itemId)
    {
        return ItemManager.instance.GetItem(itemId);
    }

    public Item GetPetItem(int petId)
    {
        return ItemManager.instance.GetItem(ToPetId(petId));
    }

    public Item GetPetFoodItem(PetFood food)
    {
        return ItemManager.instance.GetItem(food.itemId);
    }

    /// <summary>Index (0-based) of the equipped pet, 0 when none is equipped.</summary>
    public int GetSelectedPetId()
    {
        int id = m_OnBoatPetId;
        // Example: equipped 33 gives 2; with nothing equipped the result is 0, the same as the
        // first pet, so callers then act on pet 31.
        return id >= FIRST_PET_ID ? id - FIRST_PET_ID : 0;
    }

    public int GetUnLockPetNum()
    {
        int num = 0;
        foreach (int id in configMap.Keys)
        {
            if (ItemManager.instance.GetItem(id).Count > 0) num++;
        }
        return num;
    }

    public bool HasPet()
    {
        return GetUnLockPetNum() > 0;
    }

    public bool IsAllPetGot()
    {
        return GetUnLockPetNum() >= PetCount;
    }

    static int ListValue(string list, int index)
    {
        // Out-of-range indexes, unparsable entries and an empty list give 0. Example: "10,20,30"
        // at index 1 gives 20.
        string[] strs = string.IsNullOrEmpty(list) ? new string[0] : list.Split(',');
        int v = 0;
        if (index >= 0 && index < strs.Length) int.TryParse(strs[index], out v);
        return v;
    }

    /// <summary>What evolving from evoLevel needs (lists are indexed from evo level 1).</summary>
    public PetEvolutionData GetNextPetEvoData(int petId, int evoLevel)
    {
        PetConfig cfg = GetPetConfig(petId);
        PetEvolutionData data = new PetEvolutionData();
        // Lists are read at evoLevel - 1: at evolution level 2 with "5,10,20" the requirement is
        // 10. petId must name a configured pet.
        data.m_RequiredCount = ListValue(cfg.m_StrEvoRequiredCount, evoLevel - 1);
        data.m_RequiredLevel = ListValue(cfg.m_StrEvoRequiredLevel, evoLevel - 1);
        return data;
    }

    /// <summary>
    /// Normal: needs the pet's level and spends the fragments; Advanced: the shortfall was paid,
    /// so only the level is checked.
    /// </summary>
    public EvoResult PetEvolve(int petId, EvoMode mode)
    {
        PetAttribute attr = GetPetAttribute(petId);
        // Checks run in order: max level, pet level, then fragments; a required level of 0 lets
        // any level pass.
        if (attr.m_EvoLevel >= attr.m_Config.m_MaxEvoLevel) return EvoResult.MaxLevel;
        PetEvolutionData data = GetNextPetEvoData(petId, attr.m_EvoLevel);
        if (GetPetItem(petId).Level < data.m_RequiredLevel) return EvoResult.NonQualified;
        if (mode == EvoMode.Normal && data.m_RequiredCount > 0)
        {
            // Only Normal mode spends fragments; if UseItem fails the evolution level stays
            // unchanged.
            if (!ItemManager.instance.UseItem(attr.m_Config.upgradeFragmentId, data.m_RequiredCount))
                return EvoResult.InsufficientPet;
        }
        SetEvoLevel(attr, attr.m_EvoLevel + 1);
        return EvoResult.Success;
    }

    public EvoResult PetEvolveToMax(int petId)
    {
        PetAttribute attr = GetPetAttribute(petId);
        // Sets m_MaxEvoLevel directly, with no level or fragment check.
        SetEvoLevel(attr, attr.m_Config.m_MaxEvoLevel);
        return EvoResult.Success;
    }

    void SetEvoLevel(PetAttribute attr, int level)
    {
        attr.m_EvoLevel = level;
        PlayerUtils.Save("PetAttribute.m_EvoLevel" + attr.m_Config.m_PetId, level);
    }

    /// <summary>Raises the selected pet to level (the level shortfall was paid for).</summary>
    public void CurPetLevelUpTo(int level)
    {
        Item pet = GetPetItem(GetSelectedPetId());
        // Only raises; a level at or above the target is left alone.
        if (pet.Level < level) ItemManager.instance.UpgradeItemTo(pet.itemId, level);
    }

    /// <summary>Feeds needed to raise the fly skill from level.</summary>
    public int GetNeedFeedNums(int petId, int level)
    {
        // Unlike the evolution lists, feedNums is indexed by the level itself, so level 0 reads
        // the first entry.
        return ListValue(GetPetConfig(petId).feedNums, level);
    }

    public int GetHadFeedNums(int petId, int skillId, int level)
    {
        return PlayerUtils.GetInt("pet_feed_" + ToPetId(petId) + "_" + skillId + "_" + level, 0);
    }

    public void SaveHadFeedNums(int petId, int skillId, int level, int num)
    {
        PlayerUtils.Save("pet_feed_" + ToPetId(petId) + "_" + skillId + "_" + level, num);
    }
}
