/*
 * Internal event pairing a special game type with an integer parameter that defaults to zero.
 */
using UnityEngine;
internal class SpecialGameEvent : GameEvent {
    public const string Name = "SPECIAL_GAME_EVT";
    public SpecialGameType eventType;
    public int param = 0;
    public SpecialGameEvent(SpecialGameType type, int _param = 0)
        : base(SpecialGameEvent.Name)
    {
        eventType = type;
        param = _param;
    }
}
