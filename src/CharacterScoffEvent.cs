/*
 * Game event keyed by Name that hands listeners the CharacterControl given to its constructor.
 */
using UnityEngine;

public class CharacterScoffEvent : GameEvent
{    
    public const string Name = "CHARACTER_SCOFF_EVT";
    public CharacterControl characterCtrl;

    public CharacterScoffEvent(CharacterControl _characterCtrl):base(Name)
    {
        characterCtrl = _characterCtrl;
    }
}
