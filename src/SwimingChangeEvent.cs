/// <summary>
/// Switches swimming on or off for the character given, stored with the flag under the name
/// constant passed to GameEvent.
/// </summary>
public class SwimingChangeEvent : GameEvent {
    public const string Name = "SWIM_CHANGE_EVT";
    public bool isSwiming;
    public CharacterControl characterCtrl;

    public SwimingChangeEvent(bool _isSwiming, CharacterControl characterCtrl)
        : base(SwimingChangeEvent.Name) {
        isSwiming = _isSwiming;
        this.characterCtrl = characterCtrl;
    }
}
