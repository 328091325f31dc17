/*
 * A singleton that holds rider definitions and per-level configs loaded from three config files.
 * It keeps the equipped rider id through PlayerUtils under the key equip_rider, and queries or
 * grants rider ownership through ItemManager. Initialize creates the instance once and initializes
 * RiderModelManager, and instance stays null until then. Rider ids are treated as 930 plus an
 * index from 0 to RiderCount minus 1, and getRider and getRiderLevelCfg also accept the bare
 * index. Changing curRiderId saves the value and dispatches OnRiderEquipChangeEvent with the
 * previous and new ids.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RiderManager {
    /// <summary>
    /// Keyed by rider itemId, and its count sets the index range that every ownership scan walks.
    /// </summary>
    private readonly Dictionary<int, Rider> riderMap = new Dictionary<int, Rider>();
    private readonly Dictionary<int, RiderLevelConfig> riderLevelCfgMap = new Dictionary<int, RiderLevelConfig>();

    private const string Rider_Attr_Config_Name = "riderAttrCfg";
    private const string Rider_Level_Config_Name = "riderLevelCfg";
    private const string Rider_Config_Name = "rideUrlrCfg";
    /// <summary>
    /// 当前装备的坐骑Id
    /// </summary>
    [HideInInspector]
    public int curRiderId {
        get {
            // Returns -1 when nothing has been saved.
            return PlayerUtils.GetInt("equip_rider", -1);
        }
        set {
            // Setting the same id saves nothing and fires no event.
            if (curRiderId == value) {
                return;
            }
            mOnEquipChangeEvent.curEquipId = value;
            // This reads the getter before Save, so it still returns the old id.
            mOnEquipChangeEvent.preEquipId = curRiderId;
            PlayerUtils.Save("equip_rider", value);
            GameEventDispatcher.dispatcherEvent("OnRiderEquipChangeEvent", mOnEquipChangeEvent);
        }
    }
    /// <summary>
    /// A single event object is reused for every dispatch, so listeners receive the same instance
    /// each time.
    /// </summary>
    OnRiderEquipChangeEvent mOnEquipChangeEvent = new OnRiderEquipChangeEvent (-1,-1);

    public RiderConfig mConfig = new RiderConfig();

    public static RiderManager instance;

    public int RiderCount
    {
        get
        {
            return riderMap.Count;
        }
    }

    private RiderManager()
    {
        // The configs are loaded once here, and OnCfgUpdate reloads each one individually.
        LoadRiderCfg();
        LoadAttrRiderCfg();
        LoadRiderLevelCfg();
    }

    public static void Initialize()
    {
        if (instance == null)
        {
            instance = new RiderManager();
			RiderModelManager.Instance.Initialize();
        }
    }

    private void LoadAttrRiderCfg()
    {
        // Clearing first lets a reload replace the entries. Dictionary.Add throws on a duplicate
        // itemId.
        riderMap.Clear();
        List<Rider> lstConfig = new List<Rider>();
        FileUtil.loadConfig(Rider_Attr_Config_Name, ref lstConfig, OnCfgUpdate, false);

        int num = lstConfig.Count;
        Rider rider;
        for (int i = 0; i < num; ++i)
        {
            rider = lstConfig[i];
            rider.Init();
            riderMap.Add(rider.itemId, rider);
        }
    }

    private void LoadRiderLevelCfg()
    {
        riderLevelCfgMap.Clear();
        List<RiderLevelConfig> lstConfig = new List<RiderLevelConfig>();
        FileUtil.loadConfig(Rider_Level_Config_Name, ref lstConfig, OnCfgUpdate, false);

        int num = lstConfig.Count;
        RiderLevelConfig config;
        for (int i = 0; i < num; ++i)
        {
            config = lstConfig[i];
            config.Init();
            riderLevelCfgMap.Add(config.id, config);
        }
    }

    private void LoadRiderCfg()
    {
        // mConfig is filled in place through ref.
        FileUtil.loadConfig(Rider_Config_Name, ref mConfig, OnCfgUpdate, false);
    }

    /// <summary>
    /// Dispatches by config name and ignores other names.
    /// </summary>
    public void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Rider_Attr_Config_Name)
        {
            LoadAttrRiderCfg();
        }
        else if (cfgName == Rider_Level_Config_Name)
        {
            LoadRiderLevelCfg();
        }
        else if (cfgName == Rider_Config_Name)
        {
            LoadRiderCfg();
        }
    }

    public Rider getRider(int riderId)
    {
        // For example, getRider(5) looks up 935, while ids of 930 and above are used as they are.
        if (riderId < 930) {
            riderId += 930;
        }

        if (riderMap.ContainsKey(riderId))
		{
			return riderMap[riderId];
		}
		return null;
	}

    public RiderLevelConfig getRiderLevelCfg(int riderId, int level)
    {
        if (riderId < 930) {
            riderId += 930;
        }

        Rider rider = getRider(riderId);
        // Levels are 1-based, so level n reads riderLevelIds[n - 1]. With three entries, level 3
        // reads index 2 and level 4 returns null.
        if (level > rider.riderLevelIds.Count) return null;

        int cfgId = rider.riderLevelIds[level - 1];
        if (riderLevelCfgMap.ContainsKey(cfgId))
        {
            return riderLevelCfgMap[cfgId];
        }
        return null;
    }

    // 当使用的坐骑模型丢失后，启用一个可用的
    public void UseValidateRider()
    {
        // Picks the lowest id that has a model and is owned. If none qualifies, the equipped id
        // becomes -1, which also fires the change event when it differs.
        int count = RiderCount;

        int useId = -1;
        int tempId = 0;
        for (int i = 0; i < count; ++i)
        {
            tempId = 930 + i;
            if (RiderModelManager.Instance.HasRiderModel(tempId) && ItemManager.instance.GetItem(tempId).Count > 0)
            {
                useId = i + 930;
                break;
            }
        }
        this.curRiderId = useId;
        Debug.Log("坐骑模型丢失，更改携带宠物为："+ useId);
    }

    public bool HasRider()
    {
        int count = RiderCount;

        for (int i = 0; i < count; ++i)
        {
            if (ItemManager.instance.GetItem((ItemID)(930 + i)).Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public bool isAllRiderGot()
    {
        int count = RiderCount;

        for (int i = 0; i < count; ++i)
        {
            // Returns false at the first rider not owned, and returns true when there are no
            // riders.
            if (ItemManager.instance.GetItem((ItemID)(930 + i)).Count <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Grants one copy of each unowned rider and raises each level to the rider's minLevel, never
    /// lowering it.
    /// </summary>
    public void UnLockAllRider()
    {
        int count = this.RiderCount;
        Item item;
        for (int i = 0; i < count; ++i)
        {
            item = ItemManager.instance.GetItem((ItemID)(930 + i));
            if (item.Count <= 0)
            {
                ItemManager.instance.AddItem(item.itemId, 1);
            }

            Rider rider = this.getRider(item.itemId);
            if (item.Level < rider.minLevel)
            {
                ItemManager.instance.UpgradeItemTo(item.itemId, rider.minLevel);
            }
        }
    }

    /// <summary>
    /// Counts owned riders across the same 930-based id range.
    /// </summary>
    public int GetUnLockRiderNum()
    {
        int count = this.RiderCount;
        int ret = 0;
        for (int i = 0; i < count; ++i)
        {
            if (ItemManager.instance.GetItem((ItemID)(930 + i)).Count > 0)
            {
                ret++;
            }
        }
        return ret;
    }
}
