/// <summary>
/// 20150504活动工具类
/// </summary>
public enum ActType_20150504 {
    /// <summary>
    /// 无 is 0, which no BuffPropType member uses; the others reuse its values.
    /// </summary>
    无,
    红包 = BuffPropType.红包,
    话费 = BuffPropType.话费
}
