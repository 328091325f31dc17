/// <summary>
/// Starts pet-driven flight for duration seconds, which is 5 when the caller omits it.
/// </summary>
public class CharacterFlyByPetEvent : GameEvent {
    public const string Name = "CHARACTER_FLY_BY_PET_EVT";
    public float duration;

    public CharacterFlyByPetEvent(float duration = 5.0f)
        : base(CharacterFlyByPetEvent.Name) {
        this.duration = duration;
    }
}
