/*
 * Serializable holders for NGUI widget references and layout numbers of a push panel, filled in
 * the Unity inspector. PushUIInfo nests a PushUIBottom, and that nests two PushUIPayInfo groups,
 * so one field exposes the whole panel. PosInfo is the placement record that RiderUI also uses to
 * position models.
 */
using UnityEngine;
using System;
using Spine.Unity;

[Serializable]
public class PushUIInfo
{
    public UILabel labTitle;
    public UISprite spTitle;
    public GameObject rlNormalNote;
    public GameObject rlSpecialNote;
    public GameObject rlBottom;

    public UISprite spBg1;
    public UISprite spBg2;
    public GameObject rlClose;
    public GameObject rlFinger;
    public GameObject rlFinger2;
    public Transform tranModelContainer;
    public UITexture spLogo;
    public UILabel labMessage;
    public UILabel labMessageSpecial;
    /// <summary>
    /// Default background heights for the normal and the special note layouts, unless the inspector
    /// overrides them.
    /// </summary>
    public int normalBgHeight = 1000;
    public int specialBgHeight = 900;

    public PushUIBottom mBottom;

    public PosInfo rolePos;
    public PosInfo defaultRolePos;
    public PosInfo defaultPetPos;
    public PosInfo petModelPos;
    public PosInfo defaultRiderPos;
    public PosInfo riderModelPos;
    public PosInfo texturePos;
    
}
/// <summary>
/// size is a uniform scale factor, so 0.8 becomes a local scale of (0.8, 0.8, 0.8). pos is a local
/// position and rotate is a set of local Euler angles in degrees, as RiderUI applies them.
/// </summary>
[Serializable]
public class PosInfo
{
    public float size;
    public Vector3 pos;
    public Vector3 rotate;
}

[Serializable]
public class PushUIBottom
{
    public GameObject rlContent;
    public UIButton btnContinue;
    public UISprite spBtnContinue;
    public UIButton btnBuy;
    public UISprite spBtnBuy;
    public PushUIPayInfo mPay;
    public PushUIPayInfo mPay2;
    public UILabel labBuyTitle;
    /// <summary>
    /// Defaults to 160 units up on the y axis unless set in the inspector.
    /// </summary>
    public Vector3 rightPos = new Vector3(0, 160, 0);

    public GameObject rlNum;
    public UILabel labNum;
}

[Serializable]
public class PushUIPayInfo
{
    public GameObject rlNormal;
    public UILabel labNormal;
    public GameObject rlPay1;
    public UISprite spCurrencyLogo1;
    public UILabel labPrice1;
    public UILabel labNote1;
    public GameObject rlPay2;

    public UISprite spCurrencyLogo2;
    public UILabel labPrice2;

	public UILabel labPayAnnotate;
}
