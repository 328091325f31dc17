/// <summary>
/// Turns on the magnet for duration seconds, which is 10 when the caller omits it.
/// </summary>
public class CharacterUseMagnetEvent : GameEvent {
    public const string Name = "CHARACTER_US_MANET_EVT";
    public float duration;
    public CharacterUseMagnetEvent(float duration = 10)
        : base(CharacterUseMagnetEvent.Name) {
        this.duration = duration;
    }
}
