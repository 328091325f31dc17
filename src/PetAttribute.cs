/*
 * Holds one pet's config-based stats: buff bonus, evolution costs and skill data. It passes skill
 * and fly queries on to the shared pet info, and stores only the on-boat flag.
 */
using UnityEngine;

public class PetAttribute {
    public PetConfig m_Config;
    public PetBuff m_PetBuff;
    public bool m_IsOnBoat;
    public int m_Age = 0;
    public int m_EvoLevel;
    public int m_Exp;

    public PetAttribute(PetConfig config) {
        this.m_Config = config;
        // The on-boat flag is stored per pet id as 1 or 0; Save writes it back.
        this.m_IsOnBoat = PlayerUtils.GetInt("PetAttribute.m_IsOnBoat" + config.m_PetId, 0) == 1;
    }
    
    public float GetBuffBonus(int evoLevel) {
        // Linear in level: with init 5 and increment 2, level 3 gives 5 + 2 * 2 = 9. m_PetBuff
        // must be assigned first.
        return (float)(m_PetBuff.m_InitBonus + (evoLevel - 1) * m_PetBuff.m_BonusIncrement);
    }

    public string GetBuffDescription() {
        return m_PetBuff.m_Description;
    }

    public float GetSkillCD(int evoLevel) {
        return PetManager.SharedPetManager().mPetInf.GetSkillCDTime(m_Config.m_SkillId, evoLevel);
    }

    public string GetSkillDescription() {
        return PetManager.SharedPetManager().mPetInf.GetSkillName(m_Config.m_SkillId);
    }

    /// <summary>
    /// 得到进化所需等级
    /// </summary>
    public int GetEvoLevelPrice(int evoleve) {
        // Level 5 and above costs 0; otherwise entry evoleve - 1 of the comma list is used, e.g.
        // "3,6,9,12" at level 2 gives 6.
        if (evoleve >= 5) {
            return 0;
        }
        string[] strs = m_Config.m_StrEvolutionLevelPrice.Split(',');
        return int.Parse(strs[evoleve - 1]);
    }

    /// <summary>
    /// 进化需要的信念积分
    /// </summary>
    public int GetEvoPrice(int evoleve) {
        if (evoleve >= 5) {
            return 0;
        }
        string[] strs = m_Config.m_StrEvolutionPrice.Split(',');
        return int.Parse(strs[evoleve - 1]);
    }

    public void Save() {
        PlayerUtils.Save("PetAttribute.m_IsOnBoat" + m_Config.m_PetId, m_IsOnBoat ? 1 : 0);
        PlayerPrefs.Save();
    }

    public bool PetFlySkillIsLock(int _petId) {
        return PetManager.SharedPetManager().mPetInf.GetPetFlySkillIsLock(_petId);
    }

    public int GetPetFlyLevel(int _petId) {
        return PetManager.SharedPetManager().mPetInf.GetPetFlyLevel(_petId);
    }
}
