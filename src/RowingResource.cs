using System;
using UnityEngine;

/************************************************************************************************************************/
[Serializable]
public class PropUIInfo
{
    /// <summary>
    /// Marked Serializable, so Unity can store these widget references from the Inspector of any
    /// component that holds a PropUIInfo field.
    /// </summary>
    public UILabel  labCoin;
    public UILabel  labDiamond;
    public UILabel  labTitle;
    public GameObject rlFinger;
    public Transform propContainer;
    public UILabel  labPayAnnotate;
}

/************************************************************************************************************************/
public class PropItemModel
{
    /// <summary>
    /// Keeps an item object beside its PropItemUI script; nothing here links the two, so code that
    /// fills one must fill the other.
    /// </summary>
    public GameObject   obj;
    public PropItemUI   script;
}

/************************************************************************************************************************/
[Serializable]
public class ExchangePropInfo
{
    /// <summary>
    /// The three ids start at 0 explicitly; count has no initializer but C# still defaults it to 0.
    /// </summary>
    public int id = 0;
    public int payItemId = 0;
    public int itemId = 0;
    public int count;
}
/************************************************************************************************************************/
[Serializable]
public class ItemLogoInfo
{
    public GameObject   rlContent;
    public UISprite     spLogo;
    public UILabel      labNum;
}
