using UnityEngine;

/// <summary>
/// Holds one static player Transform, null until some code assigns it.
/// </summary>
public class GameData
{
    public static Transform playerTrans;
}
