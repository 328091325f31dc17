/// <summary>
/// Event with no data that starts flight from an item, known by its Name.
/// </summary>
public class CharacterFlyByItemEvent : GameEvent {
    public const string Name = "CHARACTER_USE_FLY_EVT";
    public CharacterFlyByItemEvent()
        : base(CharacterFlyByItemEvent.Name) {
    }
}
