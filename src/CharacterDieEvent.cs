/// <summary>
/// Event with no data that signals character death through its Name constant.
/// </summary>
public class CharacterDieEvent : GameEvent
{
    public const string Name = "CHARACTER_DIE_EVT";
    public CharacterDieEvent()
        : base(CharacterDieEvent.Name)
    {
    }
}
