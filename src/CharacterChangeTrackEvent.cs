/*
 * Game event keyed by Name that tells listeners which track a character is moving to, carrying the
 * target track id and the character.
 */
using UnityEngine;

public class CharacterChangeTrackEvent : GameEvent
{    
    public const string Name = "CHARACTER_CHNAGE_TRACK_EVT";
    public int targetTrackId;
    public CharacterControl characterCtrl;

    public CharacterChangeTrackEvent(int targetTrackId , CharacterControl characterCtrl):base(Name)
    {
        this.targetTrackId = targetTrackId;
        this.characterCtrl = characterCtrl;
    }
}
