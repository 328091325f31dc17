/*
 * Event with no data, known only by the Name constant it passes to GameEvent.
 */
using UnityEngine;
public class CharacterCleanObstacleEvent : GameEvent {
    public const string Name = "CHARACTER_INVINCIBLE_EVT";

    public CharacterCleanObstacleEvent()
        : base(CharacterCleanObstacleEvent.Name) {
    }
}
