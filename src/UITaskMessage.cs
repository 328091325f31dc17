/*
 * One gift pack entry as stored in the config, plus a runtime completion flag that is not
 * serialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UITaskMessage
{
    public int taskId;
    public int levelId;
    public int priceId;
    public bool canBuyMore;
    public string spriteName;
    public String giftPackage;
    public String desMessage;
    public String giftPanelMessage;

    public List<Item> packages=new List<Item>();
    [NonSerialized]
    public bool isComplete = false;

    /// <summary>
    /// Replaces packages with the parsed giftPackage text; call before reading packages.
    /// </summary>
    public void BindData()
    {
        packages = ModelLevelUtil.ChangeStringToItems(giftPackage);
    }
}
