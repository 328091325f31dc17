/*
 * Holds one skill's ids, cooldown, duration, owner type and skill type with default values; Clone
 * returns a new SkillV2 with all six fields copied.
 */
using UnityEngine;

public class SkillV2
{
    public int skillID = 1;
    public int itemID = 150;
    public float cdTime = 10;
    public float duration = 1;

    public int ownerType = 0;
    public int skillType = 0;

    public void Init()
    {
    }

    public SkillV2 Clone()
    {
        return new SkillV2
        {
            skillID = this.skillID,
            itemID = this.itemID,
            cdTime = this.cdTime,
            duration = this.duration,
            ownerType = this.ownerType,
            skillType = this.skillType,
        };
    }
}
