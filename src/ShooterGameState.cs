/*
 * Numbers states from -1 upward, with RUNNING an alias of 1.
 */
using UnityEngine;

public enum ShooterGameState
{
    无 = -1,
    游戏外 = 0,
    游戏中 = 1,
    暂停 = 2,
    游戏结束 = 3,
    RUNNING = 游戏中,
}
