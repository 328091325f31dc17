/// <summary>
/// Carries an animator event type plus an integer parameter that defaults to zero, sent under its
/// Name constant.
/// </summary>
public class AnimatorEvent : GameEvent
{
    public const string Name = "Player_Animator_Evt";
    public AnimatorEventType eventType;
    public int param = 0;
    public AnimatorEvent(AnimatorEventType type, int _param = 0)
        : base(AnimatorEvent.Name)
    {
        eventType = type;
        param = _param;
    }
}
