/*
 * Two model categories: UI is 1 and GAME implicitly becomes 2, so no named member equals 0.
 */
using UnityEngine;

public enum ModelType
{
    UI = 1,
    GAME,
}
