/*
 * Packs the data for a character bounce: start and target positions, horizontal speed, gravity and
 * the controller being moved.
 */
using UnityEngine;
public class CharacterBounceEvent : GameEvent
{
    public const string Name = "CHARACTER_BOUNCE_EVT";
    public Vector3 target;
    public Vector3 startPos;
    public float gravity;
    public float speedX;
    public CharacterControl playerControl;
    /// <summary>
    /// speedX comes before gravity here, unlike the field order, so swapped arguments compile but
    /// give wrong values.
    /// </summary>
    public CharacterBounceEvent(Vector3 target, Vector3 startPos, float speedX, float gravity, CharacterControl playerControl)
        : base(CharacterBounceEvent.Name)
    {
        this.target = target;
        this.startPos = startPos;
        this.speedX = speedX;
        this.gravity = gravity;
        this.playerControl = playerControl;
    }

}
