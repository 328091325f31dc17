/*
 * Keeps skills from the skillConfig file in a static dictionary keyed by skillID, calling Init on
 * each as it loads. Initialize loads it, and a config-update callback reloads it when that config
 * changes. Unknown IDs get a shared default skill.
 */
using System.Collections.Generic;

public class SkillConfigManager
{
    private static Dictionary<int, SkillV2> skills = new Dictionary<int, SkillV2>();
    private const string CFG_NAME = "skillConfig";
    public static void Initialize()
    {
        LoadCfg();
    }

    private static void LoadCfg()
    {
        List<SkillV2> skillList = new List<SkillV2>();
        FileUtil.loadConfig(CFG_NAME, ref skillList, OnCfgUpdateResult);
        // An empty or null result leaves the previously loaded skills in place.
        if (skillList != null && skillList.Count > 0)
        {
            int len = skillList.Count;
            skills.Clear();
            SkillV2 skill;
            for (int i = 0; i < len; i++)
            {
                skill = skillList[i];
                skill.Init();
                // A repeated skillID makes Add throw.
                skills.Add(skill.skillID, skill);
            }
        }
    }

    private static void OnCfgUpdateResult(string cfgName)
    {
        if(cfgName == CFG_NAME)
        {
            LoadCfg();
        }
    }

    private static SkillV2 DefaultSkill = new SkillV2() { skillType = 0, ownerType = 0 };
    public static SkillV2 getSkill(int skillId)
    {
        if(skills.ContainsKey(skillId))
        {
            return skills[skillId];
        }else
        {
            return DefaultSkill;
        }
    }
}
