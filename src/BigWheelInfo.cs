/*
 * Plain serializable holders for the wheel screen's widget references and config rows, plus two
 * enums; they carry no behaviour, so each is only filled and read elsewhere.
 */
using UnityEngine;

/// <summary>
/// Marking a plain class serializable lets Unity save its fields when the class is a field of a
/// component, and the same holds for every serializable class below.
/// </summary>
[System.Serializable]
public class RewardInfo
{
    public GameObject RewardItem;
    public UILabel RewardName;
    public UILabel NumLabel;
    public GameObject Effects;
}

[System.Serializable]
public class CostInfo
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;
    public UILabel FreeLabel;
}

[System.Serializable]
public class TopInfo
{
    public DaiBiInfo daibiInfo_1;
    public DaiBiInfo daibiInfo_2;
}


[System.Serializable]
public class DaiBiInfo
{
    public UILabel daibi_num;
    public UISprite daibi_sprite;    
}


[System.Serializable]
public class PlayerInfo
{
    public GameObject PlayInfoObj;
    public UILabel playerId;
}

[System.Serializable]
public class RefreshLine
{
    public GameObject RefreshLineObj;
    public UILabel refreshNum;    
}

[System.Serializable]
public class BroadCastPanel
{
    public GameObject BroadCastPanelObj;
    public UILabel showInfo;
}



[System.Serializable]
public class Wheel 
{
    public UISprite starsprite;
    public UISprite signsprite;
    public UISprite numsprite;

}

[System.Serializable]
public class BigWheelChanceConfig  
{
    /// <summary>
    /// Defaults mean a row with missing values reads as zero or an empty string, not null.
    /// </summary>
    public int id = 0;
    /// <summary>
    /// Kept as one raw string; nothing here parses or checks it.
    /// </summary>
    public string chances = "";
}



[System.Serializable]
public class BigWheelDengColorsConfig  
{

    public int colorid = 0;
    /// <summary>
    /// Channels are plain ints with no range check in this class.
    /// </summary>
    public int r = 0;
    public int g = 0;
    public int b = 0;
    public int a = 0;

}


[System.Serializable]
public class BigWheelBroadCastConfig
{
    public int id = 0;
    public string desc = "";
    public int itemnum = 0;
    public string itemname = "";
    public int chance = 0;
    public int competition_version = 0;

}


/// <summary>
/// Explicit numbers keep each state's integer value fixed even if members are reordered.
/// </summary>
public enum BigWheelState
{
    Wheelstart = 0,
    Wheeling = 1,
    Wheelend = 2,
    Refreshing = 3

}

public enum FivestarsDir
{
    Horizontally = 0, // 水平方向
    Vertically = 1 // 垂直方向
}
