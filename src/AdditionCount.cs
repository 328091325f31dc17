/*
 * Holds two float values for each of eight bonus kinds (prop time, CD time, score, coin, skill
 * duration, skill CD, drop, boss hurt), a Rate and a Numic.
 */
using UnityEngine;

internal class AdditionCount
{
    /// <summary>
    /// Rate fields, one per bonus kind.
    /// </summary>
    public float propTimeRateValue;
    public float cdTimeRateValue;
    public float scoreAddRateValue;
    public float coinAddRateValue;
    public float skillDurationTimeRateValue;
    public float skillCDTimeRateValue;
    public float dropAddRateValue;
    public float bossHurtRateValue;
    /// <summary>
    /// Numic fields follow the same kinds in the same order as the Rate fields.
    /// </summary>
    public float propTimeNumicValue;
    public float cdTimeNumicValue;
    public float scoreAddNumicValue;
    public float coinAddNumicValue;
    public float skillDurationTimeNumicValue;
    public float skillCDTimeNumicValue;
    public float dropAddNumicValue;
    public float bossHurtNumicValue;
}
