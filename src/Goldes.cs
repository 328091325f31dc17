/*
 * Declares three option enums for how end points, orientation and wrapping are chosen.
 */
using UnityEngine;

public enum GoldeEndPointsMode
{
    AUTO = 0,
    AUTOCLOSED = 1,
    EXPLICIT = 2,
}

public enum GoldeOrientationMode
{
    NODE = 0,
    TANGENT = 1,
}

public enum GoldeWrapMode
{
    ONCE = 0,
    LOOP = 1,
}
