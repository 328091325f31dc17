using System.Collections.Generic;

/// <summary>One pet (item id m_PetId, from 31) as read from the "petCfg" config.</summary>
public class PetConfig
{
    public int m_PetId = 31;
    public int m_InitLevel = 1;          // level the pet gets when unlocked
    public int maxLevel = 5;             // highest upgrade level
    public int unlockPayConfigId;        // pay config to unlock
    public int quickPayItemId;           // pay config of the quick (all levels) upgrade
    public int m_SkillId;                // run skill
    public int flySkillId;               // fly-mode skill
    public int petWeaponId = 1;          // fly-mode weapon
    public string gradeSpriteName = "grade_A";
    public string smallLogo;
    public int food1Id;                  // PetFlyFoodConfig ids
    public int food2Id;
    public int feedMaxLevel = 5;         // highest fly-skill level reached by feeding
    public string feedNums = "";         // feeds needed per fly-skill level, from level 0
    public int upgradeFragmentId;        // fragment item spent on evolving
    public int m_MaxEvoLevel = 5;
    public string m_StrEvolutionLevelPrice = "";   // pay configs that buy the level shortfall, per evo level
    public string m_StrEvolutionPrice = "";        // pay configs that buy the fragment shortfall, per evo level
    public string m_StrEvoRequiredCount = "";      // fragments needed per evo level
    public string m_StrEvoRequiredLevel = "";      // pet level needed per evo level
    public PetBuff m_PetBuff = new PetBuff();

    public int m_MaxLevel { get { return maxLevel; } }
}

public class PetLevelConfig
{
    public int petId;
    public int level;
    public int upgradePayConfigId;   // pay config to reach this level
    public int additionId;           // AdditionManager bonus at this level
    public string gradeSpriteName;
}

public class PetBuff
{
    public int m_InitBonus;
    public int m_BonusIncrement;
    public string m_Description = "";
}

public class PetFood
{
    public int itemId;
}

public class PetFlyFoodConfig
{
    public int id;
    public int itemId;   // the food item
    public int buyNum;   // how many one purchase gives
    public int priceId;  // its pay config
}

/// <summary>What the next evolution needs.</summary>
public class PetEvolutionData
{
    public int m_RequiredCount;
    public int m_RequiredLevel;
}

/// <summary>The "petCfg" config: pets, their levels, foods and the model server.</summary>
public class PetConfigs
{
    public string mServerURL = "";
    public List<PetConfig> m_PetConfigArr = new List<PetConfig>();
    public List<PetLevelConfig> m_PetLevelArr = new List<PetLevelConfig>();
    public PetFood[] m_PetFoodArr = new PetFood[0];
    public List<PetFlyFoodConfig> m_PetFlyFoodArr = new List<PetFlyFoodConfig>();
}
