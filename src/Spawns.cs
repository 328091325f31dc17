/*
 * Declares three option enums for end points, orientation and obstacle wrapping.
 */
using UnityEngine;

public enum SpawnEndPointsMode
{
    AUTO = 0,
    AUTOCLOSED = 1,
    EXPLICIT = 2,
}

public enum SpawnOrientationMode
{
    NODE = 0,
    TANGENT = 1,
}

public enum ObstacleWrapMode
{
    ONCE = 0,
    LOOP = 1,
}
