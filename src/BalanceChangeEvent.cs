/// <summary>
/// Reports whether a character is in balance mode, passing the name constant to GameEvent and
/// naming the affected character.
/// </summary>
public class BalanceChangeEvent : GameEvent {
    public const string Name = "BALANCE_CHANGE_EVT";
    public bool isBalance;
    public CharacterControl characterCtrl;

    public BalanceChangeEvent(bool _isBalance, CharacterControl characterCtrl)
        : base(BalanceChangeEvent.Name) {
        isBalance = _isBalance;
        this.characterCtrl = characterCtrl;
    }
}
