/*
 * Numbers each buff kind, from 0 through 7.
 */
using UnityEngine;

public enum BUFF类型 
{
    无 = 0,
    吸铁石 = 1,
    护盾 = 2,
    无敌冲刺 = 3,
    无敌 = 4,
    活力强化 = 5,
    随机 = 6,
    清除障碍物 = 7,
}
