/*
 * Reports that a character picked up a prop, with the prop's spawn type and an optional duration.
 */
using UnityEngine;
public class CharacterGetPropEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_PROP_EVT";
    public CharacterControl characterCtrl;
    public PropSpawnType propType;
    public float duration;
    /// <summary>
    /// duration is 0 when the caller omits it.
    /// </summary>
    public CharacterGetPropEvent(CharacterControl characterCtrl, PropSpawnType propType, float duration = 0) : base(CharacterGetPropEvent.Name)
    {
        this.characterCtrl = characterCtrl;
        this.propType = propType;
        this.duration = duration;
    }
}
