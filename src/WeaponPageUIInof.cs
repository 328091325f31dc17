/*
 * Serializable groups of references for a weapon page, so they can be assigned in the Unity
 * inspector. The groups cover logo navigation, stat progress bars, model display positions, and
 * three sets of payment widgets for unlock, upgrade and quick upgrade. None of these classes holds
 * any logic.
 */
using UnityEngine;

[System.Serializable]
public class WeaponPageUIInof
{
    public WeaponPageLogoInfo mLogo;
    public WeaponPagePropertyInfo mProperty;
    public WeaponPageModelInfo mModel;
    public GameObject rlUnlock;
    public GameObject rlUpgrade;
    public GameObject m_UpgradeBtn;
    public GameObject m_OneKeyUpgradeBtn;
    public WeaponPagePayInfo mPayUpgrade;
    public WeaponPagePayInfo mPayUnLock;
    public WeaponPagePayInfo mPayQuickUpgade;
    public GameObject assetManager;
    public UIButton buttonEquip;
    public UILabel labButtonEquip;
    public UILabel labDesc;
    public UILabel labCoin;
    public UILabel labDiamond;
}

[System.Serializable]
public class WeaponPageLogoInfo
{
    public GameObject rlPre;
    public GameObject rlNext;
    public UITexture textLogo;
}

[System.Serializable]
public class WeaponPagePropertyInfo
{
    public UILTPropgressBar2 spPowers;
    public UILTPropgressBar2 spProjectileLevels;
    public UILTPropgressBar2 spCrits;
    public float secondProgressTime = 1f;
    public bool useFlick = true;
}

[System.Serializable]
public class WeaponPageModelInfo
{
    public GameObject rlContent;
    public GameObject weaponBefore;
    public GameObject weaponAfter;
    public GameObject rlCamera;
    public Vector3 posLeft;
    public Vector3 posCenter;
    public Vector3 posRight;
    public GameObject rlMax;
    public PosInfo mModelPos;
    public PosInfo mDefaultPos;
}

[System.Serializable]
public class WeaponPagePayInfo
{
    public GameObject rlPay1;
    public UILabel labNote;
    public UILabel labPrice;
    public UISprite spCurrencyLogo;
    public GameObject rlPay2;
    public UILabel labPay2Price;
    public UISprite spPay2Logo;
    public GameObject rlPayNormal;
    public UILabel labNormal;
    public GameObject rlFlag;
    public UILabel labNum;
    public UILabel labPayAnnotate;
}

/// <summary>
/// Has the same two fields as WeaponModelItem; with no access modifier, it is internal to the
/// assembly.
/// </summary>
class WeaponPageModelCacheItem
{
    public bool isPrefab;
    public GameObject rlModel;
}
