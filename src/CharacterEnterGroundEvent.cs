/// <summary>
/// Names the ground a character entered; the constructor leaves playerControl null until someone
/// assigns it.
/// </summary>
public class CharacterEnterGroundEvent : GameEvent
{
    public const string Name = "CHARACTER_ENTER_GROUND_EVT";
    public Ground ground;
    public CharacterControl playerControl;
    public CharacterEnterGroundEvent(Ground ground)
        : base(CharacterEnterGroundEvent.Name)
    {
        this.ground = ground;
    }
}
