/*
 * Keeps the player's fight experience, fight level and five attribute levels in PlayerUtils
 * storage. It derives values, prices and unlock levels from comma-separated key_value strings read
 * through ServerData, with the fields below as defaults. Raising FightExp rolls surplus experience
 * into FightLevel. Attribute purchases are counted per level in
 * SetRoleAttrLevelAlreadyUpgradeTimes, which calls UpgradeRoleAttrLevel once the count reaches
 * GetRoleAttrLevelUpgradeTimes. Both paths announce changes through GameEventDispatcher by
 * refilling one shared event object of each kind.
 */
using UnityEngine;

public class RolePropertyManager:MonoBehaviour {

    public static RolePropertyManager instance;

    void Awake() {
        // The most recent Awake becomes instance, and DontDestroyOnLoad keeps the object across
        // scene loads.
        GameObject.DontDestroyOnLoad(gameObject);
        instance = this;
    }

    /// <summary>
    /// One event object of each kind is refilled and redispatched on every change, so a listener
    /// that keeps the reference sees its fields change on the next dispatch.
    /// </summary>
    RoleAttrUpgradeEvent mRoleAttrUpgradedEvt = new RoleAttrUpgradeEvent(RolePropType.金币加成, -1, -1,false);
    FightExpUpgradeEvent mFightExpUpgradeEvt = new FightExpUpgradeEvent(0f, 0f,false);

    #region ServerValue
    /// <summary>
    /// These strings are passed as the default argument of ServerData lookups. FightLevelCfg maps
    /// the last fight level of a band to the experience each level in that band needs. The honey
    /// entries use the order id_price_count.
    /// </summary>
    public string FightLevelCfg = "9_50,20_100,30_150";
    public string FightExpCfg = "1_100,2_5,3_10,4_0";
    public string RoleAttrUnlockFightLevel = "1_1,2_2,3_5,4_10,5_20";
    public string RoleAttrInitVal = "1_0,2_0.5,3_0.1,4_5,5_0.05";
    public string RoleAttrUpgradeVal = "1_0.5,2_0.5,3_0.1,4_1,5_0.05";
    public string RoleAttrLevelUpgradeTimes = "1_1,2_2,11_3,21_4";
    public string RoleLevelUpgradePriceMul = "10_100,25_150,30_400";
    public string SingleHoneyCfg = "1_2_1";
    public string MulHoneCfg = "1_25_15";
    public int RoleAttrQuickUpgradeDiscountRate = 70;

    #endregion

    #region CombatCount
    public int Fight {
        get {
            // Sums (level - 1) times a weight for each attribute, so all attributes at level 1
            // give 0; for example, 金币加成 at 3 with the rest at 1 gives 2 * 51 = 102.
            return (GetRoleAttrLevel(RolePropType.金币加成) - 1) * 51 + 
            (GetRoleAttrLevel(RolePropType.道具加成) - 1) * 101 + 
                (GetRoleAttrLevel(RolePropType.速度加成) - 1) * 151 + 
                (GetRoleAttrLevel(RolePropType.攻击加成) - 1) * 301 + 
                (GetRoleAttrLevel(RolePropType.暴击加成)-1)* 501;
        }
    }
    #endregion

    #region Fight_exp
    /// <summary>
    /// 战斗经验
    /// </summary>
    public float FightExp {
        get { 
            return PlayerUtils.GetFloat("fight_exp_",0f);
        }
        set {
			// Once FightLevel reaches MaxLevel the write is dropped entirely, and that includes
			// the stored total.
			bool hasUpgraded = FightLevel >= MaxLevel;
			if(hasUpgraded) {
				Debug.Log("战斗等级已满级！");
				return;
			}
			float tmpPre = FightExp;
            PlayerUtils.Save("fight_exp_",value);

            // 计算is角色等级提升
            float levelexp = FindLevelExp(FightLevel);
            float levelneablexp = FightLevelExpVal+(value-tmpPre);
            bool upgrade = false;
            while (levelneablexp >= levelexp) {
                FightLevel++;
                levelneablexp -= levelexp;
                upgrade = true;
            }
            FightLevelExpVal = levelneablexp;

            // Only an increase is announced; a lower value still updates storage and the remainder
            // but dispatches nothing.
            if (tmpPre < value) {
                mFightExpUpgradeEvt.curExp = value;
                mFightExpUpgradeEvt.preExp = tmpPre;
                mFightExpUpgradeEvt.isLevelUp = upgrade;
                GameEventDispatcher.dispatcherEvent(FightExpUpgradeEvent.EVT_TAG, mFightExpUpgradeEvt);
            }
            Debug.Log("战斗等级增加 " + tmpPre + "==>" + value);
        }
    }

    /// <summary>
    /// 等级剩余经验
    /// </summary>
    public float FightLevelExpVal {
        get { 
            // Holds the experience earned toward the next level, stored apart from the lifetime
            // total kept in FightExp.
            return PlayerUtils.GetFloat("fight_level_exp_",0f);
        }set { 
            PlayerUtils.Save("fight_level_exp_",value);
        }
    }

    /// <summary>
    /// 战斗等级
    /// </summary>
    public int FightLevel {
        get {
            return PlayerUtils.GetInt("fight_level_", 1);
        }
        set {
            PlayerUtils.Save("fight_level_",value);
        }
    }

    /// <summary>
    /// 最大等级
    /// </summary>
    public int MaxLevel {
        get {
            try {
                // The max level is the key of the last FightLevelCfg entry, which is 30 for the
                // default; an empty or malformed string also gives 30.
                string config = ServerData.GetStringParam( "FightLevelCfg", FightLevelCfg );
                string[] arr = config.Split( ',' );
                return int.Parse( arr[arr.Length-1].Split('_')[0] );
            } catch {
                return 30;
            }
        }
    }
  
    /// <summary>
    /// 根据当前关卡计算
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float CalcExp(int level,bool isWin,bool isFirstWinOrLose) {
        Debug.Log(level+"__"+isWin+"__"+isFirstWinOrLose);
		string config = ServerData.GetStringParam( "FightExpCfg", FightExpCfg );

        // The level argument is only logged, and the two flags pick the LevelExpType key looked up
        // in FightExpCfg. The defaults are 100 for a first win, 5 for a first loss, 10 for a
        // repeat win and 0 for a repeat loss. A missing key gives 0, and a malformed entry throws
        // because nothing here catches it.
        LevelExpType levelExpType = LevelExpType.首次过关;
        if (isFirstWinOrLose) {
            if (isWin) {
                levelExpType = LevelExpType.首次过关;
            } else {
                levelExpType = LevelExpType.首次失败;
            }
        } else {
            if (isWin) {
                levelExpType = LevelExpType.重复过关;
            } else {
                levelExpType = LevelExpType.重复失败;
            }
        }
        string[] arr = config.Split( ',' );
        int lenth = arr.Length;
        int cur = 0;
        for (int i = 0; i < lenth; i++) {
            cur = int.Parse( arr[i].Split( '_' )[0] );
            if (cur == (int)levelExpType) {
                 return int.Parse( arr[i].Split( '_' )[1] );
            }
        }
        return 0;
    }

    /// <summary>
    /// 获取指定等级相应额战斗等级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public float FindLevelExp(int level) {
        try {
            string config = ServerData.GetStringParam( "FightLevelCfg", FightLevelCfg );
            string[] arr = config.Split( ',' );
            int lenth = arr.Length;
            int cur = -1;
            float exp = 0;
            string curS;
            // Returns the experience of the first entry whose key is at or above level, so keys
            // must ascend; past the last key the loop ends on the last entry. With the defaults,
            // level 15 gives 100, level 35 gives 150, and a parse failure gives 150.
            for (int i = 0; i < lenth; i++) {
                curS = arr[i];
                cur = int.Parse( curS.Split( '_' )[0] );
                exp = int.Parse( curS.Split( '_' )[1] );
                if (cur >= level) {	
                    break;
                }
            }
            return exp;
        } catch {
            return 150;
        }
    }

	/// <summary>
	/// 获取指定等级的战斗经验值
	/// </summary>
	/// <returns>The level total exp.</returns>
	/// <param name="level">Level.</param>
	public float FindLevelTotalExp(int level) {
        // Adds each band's per-level experience over that band's levels up to level, with tmp
        // holding the previous band's last level. Level 25 with the defaults gives 50*9 + 100*11 +
        // 150*5 = 2300. Nothing is added beyond the last key, so level 35 gives 3050, and a parse
        // failure gives 3000.
        try {
            string config = ServerData.GetStringParam( "FightLevelCfg", FightLevelCfg );
            string[] arr = config.Split( ',' );
            int lenth = arr.Length;
            float exp = 0;
            int cur = -1;
            int tmp = 0;
            string curS;
            for (int i = 0; i < lenth; i++) {
                curS = arr[i];
                cur = int.Parse( curS.Split( '_' )[0] );
                if (cur <= level) {
                    exp += int.Parse( curS.Split( '_' )[1] )*( cur-tmp );
                    if (level == cur) {
                        break;
                    }
                }else {
                    exp += int.Parse( curS.Split( '_' )[1] )*( level-tmp );
                    break;
                }
                tmp = cur;
            }
            return exp;
        } catch {
            return 3000;
        }
    }

    #endregion

    #region RoleAttr
    public int GetRoleAttrLevel(RolePropType type) {
        int level = 0;
        // 总计 returns the sum of the levels of types 1 to END - 1; each of those defaults to 1, so
        // the total starts at 5.
        if (type == RolePropType.总计) {
            for (int i = 1; i < (int)RolePropType.END; ++i) {
                level += GetRoleAttrLevel((RolePropType)i);
            }
            return level;
        } else {
            level = PlayerUtils.GetInt("player_attr_level_"+(int)type,1);
            return level;
        }
    }

    /// <summary>
    /// 根据等级获取升级次数
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetRoleAttrLevelUpgradeTimes(RolePropType type,int level) {
        // type is not read. times starts with the first entry whatever its key, then takes each
        // later entry whose key is at most level, so keys must ascend. With the defaults, level 1
        // gives 1, level 5 gives 2, level 15 gives 3 and level 25 gives 4.
        string config = ServerData.GetStringParam( "RoleAttrLevelUpgradeTimes" , RoleAttrLevelUpgradeTimes );
        string[] arr = config.Split(',');
        int times = int.Parse(arr[0].Split('_')[1]);
        for (int i = 1; i < arr.Length && int.Parse(arr[i].Split('_')[0]) <= level; i++) {
            times = int.Parse(arr[i].Split('_')[1]);
        }
        return times;
    }

    public int GetRoleAttrLevelAlreadyUpgradeTimes(RolePropType type,int level) {
        // This key text must match the one written by SetRoleAttrLevelAlreadyUpgradeTimes and
        // QuickUpgradeRoleAttrNew, or saved counts are not found.
        return PlayerUtils.GetInt("player_attr_level_upgrade_tiems_"+(int)type+"_"+level,0); 
    }

    public void SetRoleAttrLevelAlreadyUpgradeTimes(RolePropType type, int level, int times, bool isFull = false) {
        // When the new count reaches the requirement, that level is stored as full and the surplus
        // carries one level up. The stored attribute level, not the level argument, is then raised
        // by one. With the defaults, level 2 needs 2, so times 3 stores 2 at level 2 and 1 at
        // level 3. isFull is not read.
        int times_ = GetRoleAttrLevelUpgradeTimes(type,level);
        bool levelup = false;
        if (times >= times_) {
            // 达到升级次数
            // 增加等级
            PlayerUtils.Save("player_attr_level_upgrade_tiems_"+(int)type+"_"+level,times_);
            level++;
            times -= times_;
            levelup = true;
        }
        PlayerUtils.Save("player_attr_level_upgrade_tiems_"+(int)type+"_"+level, times);
        if (levelup) {
            UpgradeRoleAttrLevel(type,GetRoleAttrLevel(type)+1 );
        } else {
            // Below the requirement, the event is sent with isLevelUp false and the same level as
            // both before and after.
            mRoleAttrUpgradedEvt.mType = type;
            mRoleAttrUpgradedEvt.preLevel = level;
            mRoleAttrUpgradedEvt.curLevel = level;
            mRoleAttrUpgradedEvt.isLevelUp = false;
            GameEventDispatcher.dispatcherEvent(RoleAttrUpgradeEvent.EVT_TAG, mRoleAttrUpgradedEvt);
        }
    }

    /// <summary>
    /// 角色属性升级
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    public void UpgradeRoleAttrLevel(RolePropType type,int level) {
        // Stores level as given, with no range check, and reports the previously stored level as
        // preLevel.
        int tmpPreLevel = GetRoleAttrLevel(type);
        PlayerUtils.Save("player_attr_level_" + (int)type, level);
        mRoleAttrUpgradedEvt.mType = type;
        mRoleAttrUpgradedEvt.preLevel = tmpPreLevel;
        mRoleAttrUpgradedEvt.curLevel = level;
        mRoleAttrUpgradedEvt.isLevelUp = true;
        GameEventDispatcher.dispatcherEvent(RoleAttrUpgradeEvent.EVT_TAG, mRoleAttrUpgradedEvt);
    }

    /// <summary>
    /// 快速升级能力属性
    /// </summary>
    public void QuickUpgradeRoleAttr() {
        // Raises each unlocked attribute below maxLevel to the current fight level by filling the
        // count for every level from its current one up to fightLevel - 1, stopping short of
        // maxLevel. Each fill causes one level-up and one event. At fight level 5, an attribute at
        // 2 fills levels 2, 3 and 4 and ends at 5.
        int fightLevel = FightLevel;
        int maxLevel = MaxLevel;
        int curLevel = 0;
        for(RolePropType type = RolePropType.金币加成;type <RolePropType.END; type++) {
            curLevel = GetRoleAttrLevel(type);
            if (fightLevel >= GetRoleAttrUnlockFightLevel(type) && curLevel < maxLevel && curLevel <= fightLevel) {
                for (int i = curLevel; i < fightLevel && i < maxLevel;i++ ) {
                    SetRoleAttrLevelAlreadyUpgradeTimes(type,i,GetRoleAttrLevelUpgradeTimes(type,i),false);
                }
            }
        }
    }

    public void QuickUpgradeRoleAttrNew() {
        // Sets the fight level and each type from 总计 to 暴击加成 to MaxLevel, and marks their counts
        // full at that level before FightExp is written.
        FightLevel = MaxLevel;
        for (RolePropType i = RolePropType.总计; i < RolePropType.END; ++i) {
            UpgradeRoleAttrLevel( i, MaxLevel );
            PlayerUtils.Save( "player_attr_level_upgrade_tiems_" + (int)i + "_" + MaxLevel, GetRoleAttrLevelUpgradeTimes( i, MaxLevel ) );
        }
		this.FightExp = 100000;
    }

    public int GetRoleAttrUnlockFightLevel(RolePropType type) {
        // The defaults unlock 金币加成 at fight level 1 up to 暴击加成 at 20; a type missing from the
        // config gets the last entry's value.
        string config = ServerData.GetStringParam( "RoleAttrUnlockFightLevel", RoleAttrUnlockFightLevel );
        return int.Parse(AnalyseConfig(config,(int)type));
    }

    /// <summary>
    /// 角色初始值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetRoleAttrInitVal(RolePropType type) {
        string config = ServerData.GetStringParam( "RoleAttrInitVal", RoleAttrInitVal );
        // InvariantCulture makes values such as 0.5 parse the same way under any device locale.
        return float.Parse(AnalyseConfig(config,(int)type), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 角色属性提升一级的作用
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetRoleAttrUpgradeVal(RolePropType type) {
        string config = ServerData.GetStringParam( "RoleAttrUpgradeVal", RoleAttrUpgradeVal );
        return float.Parse(AnalyseConfig(config,(int)type), System.Globalization.CultureInfo.InvariantCulture);
    }

    public float GetRoleAttrVal(RolePropType type,bool isShown,int level = -1) {
        // A negative level means the stored one. Types other than 攻击加成 give init + step * level,
        // so level 1 already includes one step; for example, 金币加成 at 3 with the defaults is 0 +
        // 0.5 * 3 = 1.5.
        if (level < 0) {
            level = GetRoleAttrLevel(type);
        }

        // Attack gains 0.5 per level up to 20 and 1 per level after that, and isShown multiplies
        // only this bonus by 10. At level 25 the bonus is 15, or 150 when shown, and adding the
        // default init of 5 gives 20 or 155.
        if (type == RolePropType.攻击加成) {
            float num = 0;
            if (level <= 20) {
                num = 0.5f * level;
            } else {
                num = 10 + (level - 20);
            }
            if (isShown) {
                num *= 10;
            }
            return GetRoleAttrInitVal(type) + num;
        } else
            return GetRoleAttrInitVal(type) + GetRoleAttrUpgradeVal(type)*level;
    }

    public Item GetRoleAttrUpgradePrice(RolePropType type,int level = -1) {
        if (level <= 0) {
            level = GetRoleAttrLevel(type);
        }

        // If the count for level is already full, the price is for the next level. The price is
        // level times GetUpgradeLevelMul, charged as item 2. Level 12 with the defaults has
        // multiplier 150, giving 1800.
        if (GetRoleAttrLevelAlreadyUpgradeTimes(type,level) >= GetRoleAttrLevelUpgradeTimes(type,level)) {
            level++;
        }
		int price = level*GetUpgradeLevelMul(level);
		return ItemManager.instance.CloneItem( 2 ,price );
	}

	/// <summary>
	/// 根据 等级 获取升级倍数
	/// </summary>
	/// <returns>The upgrade level mul.</returns>
	/// <param name="level">Level.</param>
	public int GetUpgradeLevelMul(int level) {
        string config = ServerData.GetStringParam( "RoleLevelUpgradePriceMul", RoleLevelUpgradePriceMul );
        // AnalyseConfigSort takes the exact key's value, else the first larger key's value, else
        // the last entry's value; with the defaults, level 10 gives 100, level 12 gives 150 and
        // level 35 gives 400.
        return int.Parse(AnalyseConfigSort(config,level));
	}

    /// <summary>
    /// 快速升级能力
    /// </summary>
    /// <returns></returns>
    public Item GetRoleAttrQuickUpgradePrice() {
        int price = 0;

        int fightLevel = FightLevel;
        int maxLevel = MaxLevel;
        int curLevel = 0;
        for(RolePropType type = RolePropType.金币加成;type <RolePropType.END; type++) {
            curLevel = GetRoleAttrLevel(type);
            // Uses the same unlock and level tests as QuickUpgradeRoleAttr and adds
            // GetRoleAttrUpgradePrice for each level whose count is not yet full; the discount
            // rate is not applied here.
            if (fightLevel >= GetRoleAttrUnlockFightLevel(type) && curLevel < maxLevel && curLevel <= fightLevel) {
                for (int i = curLevel; i < fightLevel && i <= maxLevel;i++ ) {
                    if (GetRoleAttrLevelAlreadyUpgradeTimes(type,i) < GetRoleAttrLevelUpgradeTimes(type,i)) {
                        price += GetRoleAttrUpgradePrice(type,i).Count;
                    }
                }
            }
        }
        return ItemManager.instance.CloneItem(2,price);
    }

    public bool HasUpgradeAttr() {
        for (RolePropType type = RolePropType.金币加成; type < RolePropType.END; type++) {
            // Returns true as soon as any of the five attributes is below MaxLevel.
            if (GetRoleAttrLevel(type) < MaxLevel) {
                return true;
            }
        }
        return false; ;
    }

    /// <summary>
    /// 快速升级消耗折扣 百分比 0-100
    /// </summary>
    /// <returns></returns>
    public int GetRoleAttrQuickUpgradeDiscountRate() {
        // A percentage from 0 to 100 with a default of 70; this method only returns it.
        return ServerData.GetIntParam( "RoleAttrQuickUpgradeDiscountRate", RoleAttrQuickUpgradeDiscountRate );
    }

    #endregion

    #region Tools

    /// <summary>
    /// 获取key=val中val
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string AnalyseConfig(string config,int matchVal) {
        // Returns the value part of the first entry whose key equals matchVal; with no match it
        // returns the last entry's value. An empty or malformed config throws, because nothing
        // here catches it.
        string[] arr = config.Split(',');
        int num = arr.Length;
        int index = 0;
        string val = "";
        string temp_val;
        for(int i= 0;i<num;i++) {
            temp_val = arr[i];
            index = int.Parse(temp_val.Split('_')[0]);
            val = temp_val.Split('_')[1];// goldAdd_count, itemAdd_count, speedAdd_count, attrAdd_count, critAdd_count
            if (index == matchVal) {
                return temp_val.Split('_')[1];
            }
        }
        return val;
    }

    private string AnalyseConfigSort(string config,int matchVal) {
        string[] arr = config.Split(',');
        int num = arr.Length;
        int index = 0;
        string val = "";
        string[] levels;
        // Keys must ascend: an exact key wins, a larger key ends the search with its own value,
        // and smaller keys only set the fallback used when every key is smaller.
        for (int i = 0; i < num; i++) {
            levels = arr[i].Split('_');
            index = int.Parse(levels[0]);
            if (index == matchVal) {
                return levels[1];
            }else if (index <= matchVal) {
                val = levels[1];
            } else {
                return levels[1];
            }
        }
        return val;
    }

	/// <summary>
	/// 获取蜂蜜配置
	/// </summary>
	/// <returns>The honey cfg.</returns>
	/// <param name="isMul">If set to <c>true</c> is mul.</param>
	public Item GetHoneyCfg(bool isMul) {
        string config;
        if (isMul) {
            config = ServerData.GetStringParam("MulHoneCfg", MulHoneCfg);
        } else {
            config = ServerData.GetStringParam("SingleHoneyCfg", SingleHoneyCfg);
        }
        int id = 0;
        int count = 0;
        int price = 0;
		// The config order is id_price_count, so with the defaults a single buy gives 1 of item 1
		// for 2 and the bulk buy gives 15 for 25; any parse failure falls back to those same
		// values.
		try{
			string[] arr = config.Split( '_' );
			id = int.Parse( arr[0] );
			price = int.Parse( arr[1] );
			count = int.Parse( arr[2] );
		}catch {
			id =  1;
            if (isMul) {
                count = 15;
                price = 25;
            }else {
                count = 1;
                price = 2;
            }
		}
		Item item = ItemManager.instance.CloneItem( id, count );
		item.price = price;
		return item;
	}
    #endregion
}
