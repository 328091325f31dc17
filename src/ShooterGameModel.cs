/*
 * Numbers the two modes, with ModeNormal and ModeLevel as aliases of values 1 and 2.
 */
using UnityEngine;

public enum ShooterGameModel
{
    无尽模式 = 1,
    关卡模式 = 2,
    ModeNormal = 无尽模式,
    ModeLevel = 关卡模式,
}
