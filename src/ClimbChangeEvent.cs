/*
 * Game event keyed by Name that reports whether a character is climbing, with the CharacterControl
 * it concerns.
 */
using UnityEngine;

public class ClimbChangeEvent : GameEvent
{    
    public const string Name = "CLIMB_CHANGE_EVT";
    public bool isClimb;
    public CharacterControl characterCtrl;

    public ClimbChangeEvent(bool _isClimb, CharacterControl characterCtrl) : base(Name)
    {
        isClimb = _isClimb;
        this.characterCtrl = characterCtrl;
    }
}
