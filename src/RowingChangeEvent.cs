/// <summary>
/// Switches rowing mode on or off for the character given, stored with the flag under the name
/// constant passed to GameEvent.
/// </summary>
public class RowingChangeEvent : GameEvent {
    public const string Name = "ROWING_CHANGE_EVT";
    public bool isRowing;
    public CharacterControl characterCtrl;

    public RowingChangeEvent(bool _isRowing, CharacterControl characterCtrl)
        : base(RowingChangeEvent.Name) {
        isRowing = _isRowing;
        this.characterCtrl = characterCtrl;
    }
}
