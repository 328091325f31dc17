/// <summary>
/// Event with no data that signals resurrection through its Name constant.
/// </summary>
public class CharacterResurrectionEvent : GameEvent {
    public const string Name = "CHARACTER_RESURRECTION_EVT";
    public CharacterResurrectionEvent()
        : base(CharacterResurrectionEvent.Name) {
    }
}
