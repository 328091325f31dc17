/// <summary>
/// Values count from 0 in declaration order, so inserting a member shifts later ones.
/// </summary>
public enum ArmorAnimatorState
{
    /// <summary>
    /// 待机
    /// </summary>
    Idle,

    /// <summary>
    /// 抚摸
    /// </summary>
    Tap,

    /// <summary>
    /// 喂食
    /// </summary>
    Feed,

    Boat,

    /// <summary>
    /// 出生
    /// </summary>
    Born,

    /// <summary>
    /// 饥饿
    /// </summary>
    Hungry,

    /// <summary>
    /// 升级
    /// </summary>
    Upgrade
}
