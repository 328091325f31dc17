/*
 * Pet animation states numbered 0 to 16 without gaps, so inserting a member shifts every later
 * value.
 */
using UnityEngine;

public enum PetAnimState
{
    UIIdle = 0,
    UIIdle1,
    UIIdle2,

    Idle1,
    Idle2,
    BeTap1,
    BeTap2,
    Feed1,
    Feed2,
    Born,
    OnBoat,
    OutBoat,
    LevelUp,
    Hungry,

    Jump,
    Down,
    Die,
}
