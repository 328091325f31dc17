/*
 * Loads role, role-level and skin tables from config files into dictionaries keyed by id, and
 * answers lookups, role bonuses and unlock checks from them. Initialize must run before any
 * lookup, because every query reads those dictionaries. Role ids run from 100 up, and the unlock
 * checks walk them in order, so they assume the ids are contiguous and that there are as many as
 * there are loaded roles. Skin ids may come with 900 added; lookups strip that offset first. The
 * bonus methods refresh the shared curRoleId and curRoleLevel fields from the UI or game data
 * before reading them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleManager
{
    const string Role_Att_File_Name = "roleAttrs";
    const string Role_Level_Attr_File_Name = "roleLevelAttrs";
    const string Role_Skin_File_Name = "skinAttrs";
    
    private static RoleManager _instance;

    #region 同放于RoleAttr.xml中

    /// <summary>
    /// Shared state that some bonus methods overwrite before use. PlayerSingleRoundCoinAdd indexes
    /// CoinAdd with curRoleLevel, so the level must stay between 1 and 5.
    /// </summary>
    public int curRoleId = 0;
    public int curRoleLevel = 1;

    #endregion 同放于RoleAttr.xml中
    
    //人物对应的属性信息
    Dictionary<int, RoleAttr> mRoleAttrs = new Dictionary<int, RoleAttr>();
    //人物对应等级的属性信息
    Dictionary<int, RoleLevelAttr> mRoleLevelAttrs = new Dictionary<int, RoleLevelAttr>();

    //皮肤配置
    Dictionary<int, Skin> skinMap = new Dictionary<int, Skin>();

    /// <summary>
    /// The three tables load first, then the model manager is started, so any model lookup made
    /// during its startup finds role data already present.
    /// </summary>
    public void Initialize()
    {
        LoadRoleAttrCfg();
        LoadRoleLevelAttCfg();
        LoadRoleSkinCfg();
        RoleModelManager.Instance.Initialize();
    }

    #region 加载人物配置

    void LoadRoleAttrCfg()
    {
        List <RoleAttr> list = new List<RoleAttr>();
        // OnCfgUpdateResult is handed to the loader so that a later update can reload just this
        // table by its name.
        FileUtil.loadConfig<List<RoleAttr>>(Role_Att_File_Name, ref list, OnCfgUpdateResult);
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            // The map is cleared only after a non-empty list arrives, so a reload replaces the
            // table wholesale. An empty or null result keeps the old entries and only logs. A
            // duplicate roleId in the file makes Dictionary.Add throw.
            mRoleAttrs.Clear();
            for (int i = 0; i < count; i++)
            {
                RoleAttr att = list[i];
                att.Init();
                mRoleAttrs.Add(att.roleId, att);
            }
        }
        else
        {
            Debug.Log("加载人物配置文件出错");
        }

    }
    void LoadRoleSkinCfg()
    {

        List<Skin> list = new List<Skin>();
        FileUtil.loadConfig<List<Skin>>(Role_Skin_File_Name, ref list, OnCfgUpdateResult);
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            skinMap.Clear();
            for (int i = 0; i < count; i++)
            {
                Skin att = list[i];
                att.Init();
                // Each skin stores its position in the file's list. That position is how skins are
                // later identified as skinIndexForRole.
                att.skinIndexForRole = i;
                skinMap.Add(att.id, att);
            }
        }
        else
        {
            Debug.Log("加载皮肤配置文件出错");
        }

    }
    void LoadRoleLevelAttCfg()
    {
        List<RoleLevelAttr> list = new List<RoleLevelAttr>();
        FileUtil.loadConfig<List<RoleLevelAttr>>(Role_Level_Attr_File_Name, ref list, OnCfgUpdateResult);
        if (list != null && list.Count > 0)
        {
            int count = list.Count;
            mRoleLevelAttrs.Clear();
            for (int i = 0; i < count; i++)
            {
                RoleLevelAttr att = list[i];
                att.Init();
                mRoleLevelAttrs.Add(att.id, att);
            }
        }
        else
        {
            Debug.Log("加载人物等级配置文件出错");

        }
    }



    /// <summary>
    /// Routes an update notice to the loader whose file-name constant matches. Any other name is
    /// ignored.
    /// </summary>
    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == Role_Att_File_Name)
        {
            LoadRoleAttrCfg();
        }
        else if (cfgName == Role_Level_Attr_File_Name)
        {
            LoadRoleLevelAttCfg();
        }
        else if (cfgName == Role_Skin_File_Name)
        {
            LoadRoleSkinCfg();
        }
    }

    public int getRoleCount()
    {
        return mRoleAttrs.Count;
    }

    /// <summary>
    /// The single instance is created on first access and then kept for the whole run.
    /// </summary>
    public static RoleManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RoleManager();
            }
            return _instance;
        }

    }

    #endregion 加载人物配置

    #region 人物属性

    /// <summary>
    /// Indexed by role level minus one. For example, level 1 gives 0 and level 3 gives 0.5f. A
    /// level above 5 or below 1 throws.
    /// </summary>
    float[] CoinAdd = new float[]{0
        ,0.3f
        ,0.5f
        ,0.5f
        ,0.5f
    };
    /// <summary>
    /// Indexed by role id minus 100. For example, role 103 gives 0.3f.
    /// </summary>
    float[] PropAdd = new float[]{0
        ,0          
        ,0
        ,0.3f
        ,0.5f
    };
    #region
    //香蕉鲨
    public float PlayerRideSharkTimeAdd()
    {
        // Gives 0 whenever the item manager is absent, before any role check is made.
        if (ItemManager.instance == null)
            return 0;
        if (LTUIInterface.instance != null)
        { 
            // Overwrites the shared curRoleId with the UI selection. Without a UI instance, the
            // last stored value is used.
            curRoleId = LTUIInterface.instance.GetSelectedRoleId();
        }

        if (curRoleId == 101)
        {
            return 0.3f;
        }
        return 0;
    }
        //骨头鱼
    public float PlayerScoreAdd()
    {
        // This local shadows the field and is read from game data rather than the UI, so the
        // stored curRoleId is left unchanged.
        int curRoleId = GameDataManager.getCurrentRoleId();

        if (curRoleId == 102)
        {
            return 0.3f;
        }
        return 0;
    }

    public float PlayerItemDropAdd()
    {
        int curRoleId = GameDataManager.getCurrentRoleId();

        if (curRoleId == 103)
        {
            return 0.3f;
        }
        return 0;
    }

    //龢龢
    public bool PlayerResurrectAdd(int resurrectCount)
    {
        if (ItemManager.instance == null)
            return false;
        if (LTUIInterface.instance != null)
        {
            curRoleId = GameDataManager.getCurrentRoleId();
        }
        RoleAttr att = RoleManager.instance.getRoleAttr(curRoleId);

        // Only roles 107 and 108 get this, and only while resurrectCount is still 0. Every later
        // call returns false.
        if (resurrectCount == 0 && curRoleId == 107)
        {
            return true;
        }
        else if (resurrectCount == 0 && curRoleId == 108)
        {
            return true;
        }
        return false;
    }
    public float PlayerSingleRoundCoinAdd()
    {
        if (ItemManager.instance == null)
            return 0;
        if (LTUIInterface.instance != null)
        {
            curRoleId = LTUIInterface.instance.GetSelectedRoleId();
            curRoleLevel = LTUIInterface.instance.GetRoleLevel(curRoleId);
        }
         
        // With a UI present, the level comes from the UI for the selected role. For example, level
        // 2 gives 0.3f.
        return CoinAdd[curRoleLevel - 1];
    }
    public float PlayerUserPropTimeAdd()
    {
        if (ItemManager.instance == null)
            return 0;

        int curRoleId = GameDataManager.getCurrentRoleId();

        int propIndex = curRoleId - 100;
        // Ids outside 100 to 104 give 0 instead of indexing out of range.
        if (propIndex < 0 || propIndex >= PropAdd.Length)
            return 0;
        return PropAdd[propIndex];
    }
    #endregion
    #endregion 人物属性


    #region 获取人物信息

    /// <summary>
    /// 是否有皮肤
    /// </summary>
    /// <returns></returns>
    public bool HasSkin()
    {
        return skinMap.Count > 0;
    }

    //ID为实际ID,等于物品ID
    public RoleAttr getRoleAttr(int roleId)
    {
        // Ids below 100 are treated as offsets and shifted, so 2 and 102 find the same role.
        if (roleId < 100)
        {
            roleId += 100;
        }
        if (mRoleAttrs.ContainsKey(roleId))
        {
            return mRoleAttrs[roleId];
        }
        else
        {
            Debug.Log("没有找到ID为 ： " + roleId + " 的人物属性");
            return null;
        }
    }

    /// <summary>
    /// 获取等级属性
    /// </summary>
    /// <param name="roleId">ID为实际ID 可能是D_Begin D_XiaoYu等 等于物品ID</param>
    /// <param name="level"></param>
    /// <returns></returns>
    public RoleLevelAttr getRoleLevelAttr(int roleId, int level)
    {
        if (roleId < 100)
        {
           roleId += 100;
        }
        RoleAttr attr = getRoleAttr(roleId);
        if (attr != null)
        {
            // Levels are 1-based. Level n reads the nth entry of levelInfoIds and uses it as the
            // key into the level table. A level past that list's length throws instead of
            // returning null.
            int tempIndex = attr.levelInfoIds[level - 1];
            if (mRoleLevelAttrs.ContainsKey(tempIndex))
            {
                return mRoleLevelAttrs[tempIndex];
            }
            else
            {
                Debug.Log("没有找到角色ID为 ： " + roleId + ",等级 " + level + " 的等级属性");
            }
        }
        return null;
    }
    
    /// <summary>
    /// 获取人物模型
    /// </summary>
    /// <param name="roleId">ID为实际ID 可能是D_Begin D_XiaoYu等 等于物品ID</param>
    /// <param name="skinIndexForRole">皮肤id</param>
    /// <returns></returns>
    public RoleModelItem getRoleModel(int roleId,int skinIndexForRole = -1, bool isGame = false)
    {
        if (roleId < 100)
        {
            roleId += 100;
        }
        // A negative index means the role's currently selected skin is used.
        if (skinIndexForRole < 0)
        {
            skinIndexForRole = getRoleAttr(roleId).SelectedSkin;
        }
        // Accepts an index that still carries the 900 offset, so 905 becomes 5.
        if (skinIndexForRole >= 900)
            skinIndexForRole -= 900;
        RoleAttr att = getRoleAttr(roleId);
        RoleModelItem roleModelItem = RoleModelManager.Instance.loadRoleModel(roleId, skinIndexForRole,isGame);
        GameObject roleObj = null;
        if (roleModelItem.isPrefab)
        {
            roleObj = roleModelItem.prefab;
        }
        else
        {
            roleObj = roleModelItem.defaultObj.gameObject;
        }
        return roleModelItem;
    }

    /// <summary>
    /// 获取宝箱模型
    /// </summary>
    /// <returns></returns>
    public GameObject getRoleGiftModel()
    {
        return Object.Instantiate(Resources.Load("Players/Treasure")) as GameObject;
    }

    /// <summary>
    /// 获取皮肤属性
    /// </summary>
    /// <param name="skinId">实际ID为物品ID</param>
    /// <returns></returns>
    public Skin getSkin(int skinId)
    {
        // Removes the 900 offset so that both forms of the id reach the same map key.
        if (skinId >= 900)
            skinId -= 900;
        if (skinMap.ContainsKey(skinId))
        {
            return skinMap[skinId];
        }
        else
        {
            Debug.Log("没有找到ID为 ： " + skinId + " 的皮肤属性");
            return null;
        }
    }
    /// <summary>
    /// 根据皮肤ID查找人物ID
    /// </summary>
    /// <param name="skinId"></param>
    /// <returns></returns>
    public int findSkinOwner(int skinId,ref int index )
    {
        int count = getRoleCount();
        for (int i = 0; i < count; ++i)
        {
            RoleAttr attr = getRoleAttr(100 + i);
            int skinCount = attr.skinIds.Count;
            for (int j = 0; j < skinCount; ++j)
            {
                if (900 + attr.skinIds[j] == skinId)
                {
                    index = j;
                    return 100 + i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// 是否全部人物解锁
    /// </summary>
    /// <returns></returns>
    public bool isAllRoleGot()
    {
        int count = getRoleCount();
        for (int i = 0; i < count; ++i)
        {
            // A role counts as owned when its item count, at id 100 plus i, is above zero.
            if (!(ItemManager.instance.GetItem((ItemID)(100 + i)).Count > 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 是否全部人物皮肤解锁
    /// </summary>
    /// <returns></returns>
    public bool isAllSkinGot(int roleId)
    {
        RoleAttr attr = getRoleAttr(roleId);
        int skinCount = attr.skinIds.Count;
        for (int j = 0; j < skinCount; ++j)
        {
			//在道具中找是否有该皮肤
            if (!(ItemManager.instance.GetItem((ItemID)(900 + attr.skinIds[j])).Count > 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 解锁全部人物
    /// </summary>
    /// <returns></returns>
    public void UnlockAllRole()
    {
        int count = getRoleCount();
        for (int i = 0; i < count; ++i)
        {
            Item role = ItemManager.instance.GetItem((ItemID)(100 + i));
            // The item is added only when it is missing, so roles that are already owned keep
            // their count.
            if (!(role.Count > 0))
            {
                ItemManager.instance.AddItem(role.itemId, 1);
            }
            RoleAttr attr = getRoleAttr(role.itemId);

            //level从1开始
            if (role.Level < attr.minLevel)
            {
                // Raises each role to its configured minimum level. Roles already at or above that
                // level are left alone.
                ItemManager.instance.UpgradeItemTo(role.itemId, attr.minLevel);
            }
        }
    }

    /// <summary>
    /// 是否全部经典角色都解锁
    /// </summary>
    /// <returns></returns>
    public bool isAllClassicRoleGot()
    {
        int count = getRoleCount();
        for (int i = 0; i < count; ++i)
        {
            RoleAttr attr = getRoleAttr(100 + i);
            // Roles that are not classic are skipped, so if there are no classic roles the result
            // is true.
            if (attr.isClassic)
            {
                if (!(ItemManager.instance.GetItem((ItemID)(100 + i)).Count > 0))
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Counts owned roles among ids 100 to 100 plus the role count minus one, using the same
    /// ownership test as isAllRoleGot.
    /// </summary>
    public int GetUnLockRoleNum()
    {
        int count = getRoleCount();
        int num = 0;
        for (int i = 0; i < count; ++i)
        {
            if (ItemManager.instance.GetItem((ItemID)(100 + i)).Count > 0)
            {
                ++num;
            }
        }
        return num;
    }

    #endregion 获取人物信息
}
