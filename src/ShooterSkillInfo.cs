/// <summary>
/// Maps an integer pet skill code onto a BUFF类型 while keeping the raw code for getOldSkillType.
/// ClearObstacle and ObstacleToGold both give 清除障碍物, and a code matching no case leaves skillType
/// unchanged but still replaces the stored code.
/// </summary>
[System.Serializable]
public class ShooterSkillInfo
{
    public BUFF类型 skillType;
    public float skilDuration = 0f;
    public float skillCD = 0f;

    //旧的技能编号
    private int oldSkillType = 0;
    public void setPetSkillType(int _skillType)
    {
        oldSkillType = _skillType;
        switch ((TempPetSKillType)_skillType)
        {
            case TempPetSKillType.ClearObstacle:
                skillType = BUFF类型.清除障碍物;
                break;
            case TempPetSKillType.ObstacleToGold:
                skillType = BUFF类型.清除障碍物;
                break;
            case TempPetSKillType.Shield:
                skillType = BUFF类型.护盾;
                break;
            case TempPetSKillType.Magnet:
                skillType = BUFF类型.吸铁石;
                break;
        }
    }
    public int getOldSkillType()
    {
        return oldSkillType;
    }

}
