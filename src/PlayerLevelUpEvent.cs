/*
 * Game event tagged "PlayerLevelUpEvent" that carries the player's level at the time it is
 * created.
 */
using UnityEngine;


public class PlayerLevelUpEvent : GameEvent
{
    public const string EVT_TAG = "PlayerLevelUpEvent";
    public int curLevel;

    public PlayerLevelUpEvent(int curLevel)
        : base(EVT_TAG)
    {
        this.curLevel = curLevel;
    }
}
