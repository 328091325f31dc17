public enum OpenEggFrom
{
    /// <summary>
    /// Normal is 0, the default when no source is given.
    /// </summary>
    Normal,
    Exchange_Pet,//宠物兑换
    Evolue_Pet,//宠物进化
    Lottery,//转盘

    LevelMap,
}
