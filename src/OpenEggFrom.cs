/// <summary>
/// Where an egg opening starts from; implicit members take 0 to 4, explicit ones 5 to 10.
/// </summary>
public enum OpenEggFrom
{
    Normal,
    Exchange_Pet,//宠物兑换
    Evolue_Pet,//宠物进化
    Lottery,//转盘

    LevelMap,
    NoEnergyAndOpenEggInGift = 5,
    LevelResultV2 = 6,
    ACITIVITY = 7,
    PetBag = 8,
    坐骑界面 = 9,
    UIMainPanel = 10,
}
