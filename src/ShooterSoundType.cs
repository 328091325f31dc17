/*
 * Numbers seven sound kinds, from 1 through 7.
 */
using UnityEngine;

public enum ShooterSoundType
{
    子弹声音 = 1,
    爆炸声音 = 2,
    拾取道具 = 3,
    被攻击 = 4,
    拾取金币 = 5,
    炸弹警示 = 6,
    炸弹爆炸 = 7,
}
