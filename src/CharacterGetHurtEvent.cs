/// <summary>
/// Reports that the character was hurt, carrying the damage amount unchanged from the caller.
/// </summary>
public class CharacterGetHurtEvent : GameEvent {
    public const string Name = "CHARACTER_GET_HURT_EVT";
    public float damage;
    public CharacterGetHurtEvent(float damage)
        : base(CharacterGetHurtEvent.Name) {
        this.damage = damage;
    }
}
