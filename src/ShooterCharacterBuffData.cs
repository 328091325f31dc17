/*
 * Describes one character buff: its kind, its total duration (3 by default) and its elapsed time.
 * setPropType turns a pickup type into the matching buff kind.
 */
using UnityEngine;

//角色BUFF
[System.Serializable]
public class ShooterCharacterBuffData
{
    //初始化角色BUFF类型
    public void setPropType(TempPropType type)
    {
        // Any other prop type leaves buffType unchanged.
        if (type == TempPropType.Magnet)
        {
            buffType = BUFF类型.吸铁石;
        }
        else if (type == TempPropType.Shield)
        {
            buffType = BUFF类型.护盾;
        }
        else if (type == TempPropType.FlyMagnet)
        {
            buffType = BUFF类型.无敌冲刺;
        }

    }

    public BUFF类型 buffType = BUFF类型.无;
    public float buffTotalDuration = 3;
    [HideInInspector]
    public float buffcurDuration = 0;
}
