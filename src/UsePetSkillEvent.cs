/// <summary>
/// Requests a pet skill of the given SkillType, with duration 0 when the caller omits it.
/// </summary>
public class UsePetSkillEvent : GameEvent {
    public const string Name = "USE_PET_SKILL_EVT";
    public SkillType skillType;
    public float duration;
    public UsePetSkillEvent(SkillType skillType, float duration = 0f)
        : base(UsePetSkillEvent.Name) {
        this.skillType = skillType;
        this.duration = duration;
    }
}
