/*
 * Loads prop page configs into a map keyed by id and into lists grouped by type. The configs are
 * reloaded whenever FileUtil reports that the file named by ConfigName has changed. Init must run
 * before getPropConfig or getRandomPropConfig can return anything. getRandomPropConfig sorts every
 * config into four pools by type, by whether it matches the level and by what the player already
 * owns. It then draws uniformly from the first non-empty pool in a fixed priority order.
 */
using System.Collections.Generic;
using UnityEngine;


public class PropPageManager
{
    private const string ConfigName = "prop_page_config";

    /// <summary>
    /// Filled with Dictionary.Add, which throws if two configs share an id.
    /// </summary>
    static Dictionary<int, PropPageConfig> configs = new Dictionary<int, PropPageConfig>();
    /// <summary>
    /// Lists per type, appended in load order.
    /// </summary>
    static Dictionary<PropConfigType, List<PropPageConfig>> configsForType = new Dictionary<PropConfigType,List<PropPageConfig>>();

    public static void Init()
    {
        LoadConfig();
    }

    private static void LoadConfig()
    {
        List<PropPageConfig> lstConfig = new List<PropPageConfig>();
        // OnConfigUpdate is registered here so that later changes to the file trigger LoadConfig
        // again.
        FileUtil.loadConfig(ConfigName, ref lstConfig, OnConfigUpdate, false);

        // A null or empty load leaves both maps as they were.
        if (lstConfig != null && lstConfig.Count > 0)
        {
            configs.Clear();
            int num = lstConfig.Count;
            PropPageConfig config;
            for (int i = 0; i < num; ++i)
            {
                config = lstConfig[i];
                // Each config is initialized before it is indexed.
                config.Init();
                if (!configsForType.ContainsKey((PropConfigType)config.type))
                {
                    configsForType.Add((PropConfigType)config.type, new List<PropPageConfig>());
                }
                configsForType[(PropConfigType)config.type].Add(config);
                configs.Add(config.id, config);
            }
        }
    }

    public static void OnConfigUpdate(string fileName)
    {
        if (fileName == ConfigName)
        {
            LoadConfig();
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public static PropPageConfig getPropConfig(int configId)
    {
        if (configs.ContainsKey(configId))
        {
            return configs[configId];
        }
        else
            return null;
    }

    /// <summary>
    /// lstModel takes Model, PetGift, RiderGift and RoleGift configs for this level that are still
    /// worth offering, and lstAny takes the same kinds for other levels. lstOther takes Normal and
    /// PropGift configs for this level, and lstHandle takes them for other levels. The pick order
    /// is lstModel, lstOther, lstAny, then lstHandle, and the result is null when all four are
    /// empty.
    /// </summary>
    public static PropPageConfig getRandomPropConfig(int levelId)
    {
        List<PropPageConfig> lstModel = new List<PropPageConfig>();
        List<PropPageConfig> lstOther = new List<PropPageConfig>();
        List<PropPageConfig> lstAny = new List<PropPageConfig>();
        List<PropPageConfig> lstHandle = new List<PropPageConfig>();


        // count is overwritten inside the Model case with that config's item count. The foreach
        // loop does not depend on it.
        int count = configs.Count;

        foreach (int id in configs.Keys)
        {
            PropPageConfig config = configs[id];
            switch ((PropConfigType)config.type)
            {
                case PropConfigType.Normal:
                    if (config.levelId == levelId)
                    {
                        lstOther.Add(config);
                    }
                    else
                    {
                        lstHandle.Add(config);
                    }
                    break;
                case PropConfigType.Model:
                    // A Model config is dropped once the player owns any of its items tagged role,
                    // pet, rider or skin. For example, items tagged pet and coin are excluded when
                    // the pet is owned, and items with other tags never exclude a config.
                    count = config.items.Count;
                    bool hasItem = true;
                    for (int j = 0; j < count; j++)
                    {
                        Item item = config.items[j];
                        if (item.tag == "role" || item.tag == "pet" || item.tag == "rider" || item.tag == "skin")
                        {
                            if (ItemManager.instance.GetItem(item.itemId).Count > 0)
                            {
                                hasItem = false;
                                break;
                            }
                        }
                    }
                    if (hasItem)
                    {
                        if (config.levelId == levelId)
                        {
                            lstModel.Add(config);
                        }
                        else
                        {
                            lstAny.Add(config);
                        }
                    }
                    break;
                case PropConfigType.PetGift:
                    // Gift configs are offered only while at least one pet, rider or role is still
                    // missing.
                    bool hasGift = PetManager.SharedPetManager().IsAllPetGot();

                    if (!hasGift)
                    {
                        if (config.levelId == levelId)
                        {
                            lstModel.Add(config);
                        }
                        else
                        {
                            lstAny.Add(config);
                        }
                    }
                    break;
                case PropConfigType.PropGift:
                    if (config.levelId == levelId)
                    {
                        lstOther.Add(config);
                    }
                    else
                    {
                        lstHandle.Add(config);
                    }
                    break;
                case PropConfigType.RiderGift:
                    bool isAllRiderGet = RiderManager.instance.isAllRiderGot();
                    if (!isAllRiderGet)
                    {
                        if (config.levelId == levelId)
                        {
                            lstModel.Add(config);
                        }
                        else
                        {
                            lstAny.Add(config);
                        }
                    }
                    break;
                case PropConfigType.RoleGift:
                    bool isAllRoleGet = RoleManager.instance.isAllRoleGot();
                    if (!isAllRoleGet)
                    {
                        if (config.levelId == levelId)
                        {
                            lstModel.Add(config);
                        }
                        else
                        {
                            lstAny.Add(config);
                        }
                    }
                    break;
            }
        }

        PropPageConfig ret = null;
        if(lstModel.Count > 0)
        {
            // Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count
            // minus 1.
            ret = lstModel[Random.Range(0, lstModel.Count)];
        }

        if(ret == null && lstOther.Count > 0)
        {
            ret = lstOther[Random.Range(0, lstOther.Count)];
        }

        if (ret == null && lstAny.Count > 0)
        {
            ret = lstAny[Random.Range(0, lstAny.Count)];
        }

        if(ret == null && lstHandle.Count > 0)
        {
            ret = lstHandle[Random.Range(0, lstHandle.Count)];
        }
        lstModel.Clear();
        lstModel = null;
        lstOther.Clear();
        lstOther = null;
        lstAny.Clear();
        lstAny = null;
        lstHandle.Clear();
        lstHandle = null;
        return ret;
    }
}
