/*
 * Game event keyed by Name that carries whether the driver may be used; the constructor sets only
 * that flag.
 */
using UnityEngine;

public class GroundDriverEvent : GameEvent
{
    public const string Name = "GROUND_DRIVER_EVNET";
    public CharacterControl playerControl;

    public bool isCanUseDriver = false;

    public GroundDriverEvent(bool _isCanUseDriver):base(Name)
    {
        isCanUseDriver = _isCanUseDriver;
    }
}
