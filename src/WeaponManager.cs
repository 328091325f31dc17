/*
 * Persistent singleton that loads the weapon and weapon-level tables in Awake and answers lookups
 * on them. OnCfgUpdated receives config reloads and reloads only the named table; each weapon row
 * is initialized before it is stored. The manager also keeps the equipped weapon id through
 * PlayerUtils and broadcasts an equip event when that id changes. Weapon counts and ownership
 * checks assume weapon item ids run consecutively from ItemID.金甲喷火枪, with pet weapons left out of
 * the count.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(WeaponModelManager))]
public class WeaponManager : MonoBehaviour
{
    private const string WeaponCfgName = "weaponCfg";
    private const string WeaponLevelCfgName = "weaponLevelCfg";

    // 单例
    public static WeaponManager instance;

    // cfgs
    Dictionary<int, WeaponAttr> mWeapons = new Dictionary<int, WeaponAttr>();
    Dictionary<int, WeaponLevelAttr> mWeaponLevels = new Dictionary<int, WeaponLevelAttr>();

    /// <summary>
    /// One event object is reused for every equip change; only its curEquipWeaponId is updated
    /// before each dispatch.
    /// </summary>
    OnWeaponEquipEvent mEquipEvt = new OnWeaponEquipEvent(-1);

    // 生命周期
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;

        LoadCfg();
    }

    // 以下是业务相关

    void LoadCfg()
    {
        LoadWeaponCfg();
        LoadWeaponLevelCfg();
    }
	
	void LoadWeaponCfg()
	{
        var cfgs = new List<WeaponAttr>();
        // OnCfgUpdated is passed in so the table reloads when loadConfig reports an update.
        // Entries are overwritten by id: with a duplicate id the last row wins, and ids dropped
        // from a new config remain in the dictionary.
        FileUtil.loadConfig(WeaponCfgName, ref cfgs, OnCfgUpdated, false);
        cfgs.ForEach(item =>
        {
            item.Init();
            mWeapons[item.weaponId] = item;
        });
	}

	void LoadWeaponLevelCfg()
	{
        var cfgs = new List<WeaponLevelAttr>();
        FileUtil.loadConfig(WeaponLevelCfgName, ref cfgs, OnCfgUpdated, false);
        cfgs.ForEach(item =>
        {
            item.Init();
            mWeaponLevels[item.id] = item;
        });
	}
	
	void OnCfgUpdated(string name)
	{
        if (name == WeaponCfgName)
        {
            LoadWeaponCfg();
        }
        else if (name == WeaponLevelCfgName)
        {
            LoadWeaponLevelCfg();
        }
	}
    
    public void Initialize()
    {
        // 开启协程，初始化模型(update)
        WeaponModelManager.instance.Initialize();
    }

    public WeaponAttr GetWeaponAttr(int weaponId)
    {
        if (mWeapons.ContainsKey(weaponId))
        {
            return mWeapons[weaponId];
        }
        else
        {
            Debug.LogError("没有找打武器ID=" + weaponId + "的数据");
            return WeaponAttr.EMPTY;
        }
    }
    /// <summary>
    /// weaponLevel defaults to the owned item's level, and levels of 0 or less count as level 1.
    /// Level n reads Levels[n - 1]: with Levels [3, 7, 9] and level 2, the level-attribute id is 7.
    /// A level above the list length throws.
    /// </summary>
    public WeaponLevelAttr GetWeaponLevelAttr(int weaponId, int? weaponLevel = null)
    {
        int level = weaponLevel ?? ItemManager.instance.GetItem(weaponId).Level;
        if (level <= 0)
            level = 1;
        var weaponAttr = GetWeaponAttr(weaponId);
        if (weaponAttr.Levels == null)
            return WeaponLevelAttr.EMPTY;
        var levelAttrId = weaponAttr.Levels[level - 1];
        if (mWeaponLevels.ContainsKey(levelAttrId))
        {
            return mWeaponLevels[levelAttrId];
        }
        else
        {
            Debug.LogError("没有找打武器ID=" + weaponId + "的等级数据(" + levelAttrId + ")");
            return WeaponLevelAttr.EMPTY;
        }
    }

    public int WeaponCount
    {
        get
        {
            // All loaded weapons minus those in the pet id range.
            return mWeapons.Count - PetWeaponCount; // 其实这里应该用武器数量配置表加载出所有武器，这里为了方便直接排除宠武器
        }
    }

    public int PetWeaponCount
    {
        get
        {
            int count = 0;
            // known: weaponid=1121-1130
            for (int i = 0; i < 10; i++)
            {
                if (mWeapons.ContainsKey(1121 + i))
                {
                    ++count;
                }
            }
        	return count;
        }
    }

    public bool IsAllWeaponGot
    {
        get
        {
            int count = WeaponCount;
            // Weapon item ids are taken as consecutive from 金甲喷火枪, one per counted weapon.
            for (int i = 0; i < count; i++)
            {
                if (ItemManager.instance.GetItem((ItemID)((int)ItemID.金甲喷火枪 + i)).Count <= 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public int CurrentWeaponId
    {
        get
        {
            // Defaults to 金甲喷火枪 when nothing has been saved.
            return PlayerUtils.GetInt("user_currency_weapon_id_____", (int)ItemID.金甲喷火枪);
        }
        set
        {
            // The old id is read before saving so the event fires only on a real change.
            var oldWeaponId = CurrentWeaponId;
            PlayerUtils.Save("user_currency_weapon_id_____", value);
            if (oldWeaponId != value)
            {
                mEquipEvt.curEquipWeaponId = value;
                GameEventDispatcher.dispatcherEvent("OnWeaponEquipEvent", mEquipEvt);
            }
        }
    }

    public int GetUnLockWeaponNum()
    {
        int count = WeaponCount;
        int num = 0;
        for (int i = 0; i < count; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)((int)ItemID.金甲喷火枪 + i)).Count > 0)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// Editor context-menu action that writes both config files, each with three default rows.
    /// </summary>
    [ContextMenu("默认配置文件")]
    public void CreateDefault()
    {
        // 武器配置
        var cfgs = new List<WeaponAttr>();
        cfgs.Add(new WeaponAttr());
        cfgs.Add(new WeaponAttr());
        cfgs.Add(new WeaponAttr());
        FileUtil.writeConfigToFile(WeaponCfgName, cfgs, false);
        // 武器等级配置
        var levelCfgs = new List<WeaponLevelAttr>();
        levelCfgs.Add(new WeaponLevelAttr());
        levelCfgs.Add(new WeaponLevelAttr());
        levelCfgs.Add(new WeaponLevelAttr());
        FileUtil.writeConfigToFile(WeaponLevelCfgName, levelCfgs, false);
    }
}
