/// <summary>
/// Reports that a character entered a new state, carrying the CharacterStateType and the controller
/// of the character whose state changed.
/// </summary>
public class CharacterStateChangeEvent : GameEvent
{
    public const string Name = "CHARACTER_STATE_CHANGE_EVT";
    public CharacterStateType characterStateType;
    public CharacterControl playerControl;
    public CharacterStateChangeEvent(CharacterStateType type, CharacterControl playerControl)
        : base(CharacterStateChangeEvent.Name)
    {
        characterStateType = type;
        this.playerControl = playerControl;
    }
}
