/*
 * Describes a camera change as an event: a shift angle plus either a positional delta or height,
 * distance and look-height values.
 */
using UnityEngine;

public class ChangeCameraAttriEvent : GameEvent
{
    public const string Name = "CHANGE_CAMERA_ATTRI_EVT";
    public float shiftAngle;
    public Vector3 delta;
    public float heightMulti;
    public float distanceMulti;
    public float lookHeight;
    /// <summary>
    /// Sets only shiftAngle and delta, so heightMulti, distanceMulti and lookHeight stay at their
    /// default zero.
    /// </summary>
    public ChangeCameraAttriEvent(float shiftAngle, Vector3 delta)
        : base(ChangeCameraAttriEvent.Name)
    {
        this.shiftAngle = shiftAngle;
        this.delta = delta;
    }
    /// <summary>
    /// Leaves delta at Vector3 zero, and lookHeight is 0 when omitted.
    /// </summary>
    public ChangeCameraAttriEvent(float shiftAngle, float heightMulti, float distanceMulti, float lookHeight = 0f)
        : base(ChangeCameraAttriEvent.Name)
    {
        this.shiftAngle = shiftAngle;
        this.heightMulti = heightMulti;
        this.distanceMulti = distanceMulti;
        this.lookHeight = lookHeight;
    }
}
