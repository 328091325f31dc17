/*
 * Serializable groups of Inspector references for the main screen's UI widgets: MainUITopInfo
 * covers the top bar, and MainUIButtonInfo covers the button and payment area. The top bar holds
 * blood sprites, coin and diamond labels, a gift area and a nested MainUIDesc name/description
 * block. None of these classes has behaviour; other scripts read their fields to update the
 * widgets.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
[Serializable]
public class MainUITopInfo
{
    public GameObject rlContent;
    public UISprite spBloodLogo;
    public GameObject rlGift;
    public UILabel labGfitType;
    public UISprite GiftTypeSp;
    public List<UISprite> spBloods;
    public UILabel labCoin;
    public UILabel labDiamond;
    public GameObject objBack;
    public List<Animator> randomAnims;
    public GameObject rlFlagRider;

    /// <summary>
    /// Nested serializable object, so its fields are edited inline under the top-bar entry rather
    /// than as a separate component.
    /// </summary>
    public MainUIDesc mDesc;
    public GameObject rlPropertyFlag;
}
[Serializable]
public class MainUIDesc
{
    public GameObject rlContent;
    public UILabel labName;
    public UILabel labDesc;

}
[Serializable]
public class MainUIButtonInfo
{
    public GameObject rlContent;
    public GameObject rlDownload;
    public UIButton btnUpgrade;
    public UIButton btnRider;
    public UIButton btnQuickUpgrade;

    public GameObject rlPay1;
    public UILabel labPrice;
    public UISprite spCurrencyLogo;
    public UILabel labNote;
    public UILabel labMoney;

    public GameObject rlNums;
    public UILabel labNum;

    public GameObject rlPay2;
    public UILabel labPay2Price;
    public UISprite spPay2Logo;

    public GameObject rlPayUpgrade;
    public UILabel labUpgrade;
    public Transform nodesContainer;

    public UILabel labPayAnnotate;
    public UILabel labPayChargeName;

    /// <summary>
    /// Default finger offsets; values set in the Inspector replace these initialisers.
    /// </summary>
    public Vector3 fingerPosAtRider = new Vector3(43, -3, 0);
    public Vector3 fingerPosAtPet = new Vector3(90, -30, 0);
    /// <summary>
    /// Hidden from the Inspector and starts empty; nothing in this class fills it.
    /// </summary>
    [HideInInspector]
    public List<UISprite> nodes = new List<UISprite>();
    public UILabel labPayAnnotateQuick;
    public UILabel labQuickUpgrade;
    public UILabel labQuickUpgradeDesc;

    public UIButton btnStartGame;
}
