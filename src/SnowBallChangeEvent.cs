/// <summary>
/// Switches snowball mode on or off for a character, with a scale size and roll speed; the only
/// constructor always overwrites the 2 and 1 initial values.
/// </summary>
public class SnowBallChangeEvent : GameEvent {
    public const string Name = "SNOW_CHANGE_EVT";
    public bool isSnowBall;
    public CharacterControl characterCtrl;
    public float scaleSize = 2f;
    public float rollSpeed = 1f;

    public SnowBallChangeEvent(bool _isSnowBall, float _scaleSize ,float _rollSpeed, CharacterControl characterCtrl)
        : base(SnowBallChangeEvent.Name) {
        isSnowBall = _isSnowBall;
        scaleSize = _scaleSize;
        rollSpeed = _rollSpeed;
        this.characterCtrl = characterCtrl;
    }
}
