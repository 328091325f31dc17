/*
 * Turns character acceleration on or off, optionally naming the character and how long the
 * acceleration lasts.
 */
using UnityEngine;
public class CharacterAccEvent : GameEvent {
    public const string Name = "CHARACTER_ACC_EVT";
    public bool isAcc;
    public CharacterControl characterCtrl;
    public float accTime;

    public CharacterAccEvent(bool isAcc, CharacterControl characterCtrl, float accTime)
        : base(CharacterAccEvent.Name) {
        this.isAcc = isAcc;
        this.characterCtrl = characterCtrl;
        this.accTime = accTime;
    }

    /// <summary>
    /// The short form leaves characterCtrl null and accTime at 0, so neither carries data.
    /// </summary>
    public CharacterAccEvent(bool isAcc)
        : base(CharacterAccEvent.Name) {
        this.isAcc = isAcc;
        this.characterCtrl = null;
    }
}
