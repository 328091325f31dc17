using UnityEngine;
/// <summary>
/// 道具类型
/// </summary>
public enum BuffPropType
{
    /// <summary>
    /// 领航导弹
    /// </summary>
    跟踪导弹 = 1,
    /// <summary>
    /// 防护罩
    /// </summary>
    护盾 = 2,
    /// <summary>
    /// 香蕉皮
    /// </summary>
    香蕉皮 = 3,
    /// <summary>
    /// 加速器
    /// </summary>
    加速器 = 4,
    /// <summary>
    /// 护盾 
    /// </summary>
    大水泡 = 5,
    /// <summary>
    /// 飞碟 
    /// </summary>
    飞碟 = 6,
    /// <summary>
    /// 20150504 活动 红包专用
    /// </summary>
    红包 = 7,
    /// <summary>
    /// 20150504 活动 话费专用 出现在一个关底
    /// </summary>
    话费 = 8,
    未知 = 0,
}
