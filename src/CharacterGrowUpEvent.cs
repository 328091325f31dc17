/// <summary>
/// Asks a character to grow for the given duration, stored as passed.
/// </summary>
public class CharacterGrowUpEvent : GameEvent {
    public const string Name = "CHARACTER_GROW_UP_EVT";
    public float duration;
    public CharacterGrowUpEvent(float duration)
        : base(CharacterGrowUpEvent.Name) {
        this.duration = duration;
    }
}
