/// <summary>
/// Reports a character death along with its DeathType, stored exactly as the caller passed it.
/// </summary>
public class CharacterGetDeathEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_DEATH_EVT";
    public DeathType deathType;
    public CharacterGetDeathEvent(DeathType _deathType)
        : base(CharacterGetDeathEvent.Name)
    {
        deathType = _deathType;
    }
}
