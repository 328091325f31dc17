/*
 * Groups references to scene objects, sprites and labels into three serializable classes with no
 * methods, so a component holding them can have each widget assigned in the Unity inspector and
 * change text, sprites or visibility through them.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

#region 升级赛相关数据
[System.Serializable]
public class UpgradeInGamePropertyInfo
{
    public GameObject rlContent;
    /// <summary>
    /// Holds as many sprites as are assigned in the inspector; nothing here fixes the count.
    /// </summary>
    public List<UISprite> spBloods;
    public UILabel labCoin;
    public UILabel labPropTime;
}

[System.Serializable]
public class UpgradeInGamePayInfo
{
    public GameObject rlContent;
    public GameObject rlUpgrade;//正常升级按钮
    public GameObject rlQuick;//快速升级
    public GameObject rlPay1;
    public UILabel labPay1Price;
    public UILabel labPay1Note;
    public UISprite spPay1Logo;
    public UILabel labMoney;
    public UILabel labQuickUpgradeBtn;
    public GameObject rlPay2;
    public UILabel labPay2Price;
    public UISprite spPay2Logo;
    public GameObject rlNormal;
    public UILabel labNormal;
    public GameObject rlNum;
    public UILabel labNum;
    public UILabel labPayAnnotate;
}

[System.Serializable]
public class UpgradeInGameGuid
{
    public GameObject rlContent;
    public UISprite spFinger;
}

#endregion
