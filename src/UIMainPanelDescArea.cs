/*
 * Groups the scene references of a main panel into plain serializable classes, one per screen
 * region, that a hosting component fills in through the Inspector; none of these classes has
 * behaviour of its own. Description, upgrade comparison, property, bottom selector and top
 * currency areas are each kept as separate field groups so that panel code can reach them through
 * a single field.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;

/// <summary>
/// Unity serializes this class inline in the owner's Inspector, so every field here is assigned in
/// the editor rather than created in code.
/// </summary>
[System.Serializable]
public class UIMainPanelDescArea
{
    public GameObject rlDesc;
    public UISprite spBg1;
    public UISprite spBg2;
    public GameObject rlForeground;
    public UIProgressBar pbLevel;
    public UILabel labLevel;
    public GameObject rlPbLevelInUpgrade;
    public UIProgressBar pbLevelInUpgrade;
    public UILabel labLevelInUpgrade;
    public UILabel labName;
    public UISprite spFlag;
    public UILabel labNameInUpgrade;
    public UISprite spFlagInUpgrade;
    public GameObject rlBuyButton;
    public PushUIPayInfo mBuyPay;
    public GameObject rlBuyButtonFlag;
    public GameObject rlOpenEggButton;
    public UILabel labDesc;
    public GameObject rlSkill;
    public UILabel labSkill;
    public GameObject rlBlood;
    public List<UISprite> spBloods;
    public GameObject rlLocked;
    public GameObject rlUpgrade;
    public UIMainPanelUpgradeItem mBefore;
    public UIMainPanelUpgradeItem mAfter;
    public GameObject rlMaxLevel;
    public UIButton btnStartGame;

    //动画效果
    public PosInfo roleModelPos;
    public PosInfo roleDefaultPos;
    public PosInfo petModelPos;
    public PosInfo petDefaultPos;
    public PosInfo riderModelPos;
    public PosInfo riderDefaultPos;
    public GameObject rlButtons;
    public UIButton btnUpgrade;
    public UIButton btnQuickUpgrade;
    public UILabel mLabUpgradePay;
    public UILabel mLabQuickUpgradePay;
    public UILabel labQuickUpgradeBtn;
    public UIMainPanelRoleProperty mProperty;

    /// <summary>
    /// The InScene variants mirror the positions above for models placed under this container in
    /// the scene instead of in the UI.
    /// </summary>
    public Transform tranModelContainer;
    public PosInfo roleModelPosInScene;
    public PosInfo roleDefaultPosInScene;
    public PosInfo roleGiftPosInScene;
    public PosInfo petModelPosInScenes;
    public PosInfo petDefaultPosInScene;
    public PosInfo riderModelPosInScene;
    public PosInfo riderDefaultPosInScene;
    public GameObject rlEquip;
    public UILabel labEquipStatue;
    public UISprite spEquipStatue;

    /// <summary>
    /// Two alternative background heights for the description area, one for the upgrade layout and
    /// one for the locked layout.
    /// </summary>
    public int upgradeAreaBgHeight;
    public int lockAreaBgHeight;
}

/// <summary>
/// One side of a before/after upgrade comparison; mBefore and mAfter in the description area are
/// two instances of it.
/// </summary>
[System.Serializable]
public class UIMainPanelUpgradeItem
{
    public GameObject rlRole;
    public List<UISprite> spBloods;
    public UILabel labAttName;
    public UILabel labAttrValue;
    public GameObject rlOther;
    public Transform modelContainer;
    public UISprite spFlag;
}
/// <summary>
/// Content of the property upgrade area: the per-property rows, a quick button, and the price and
/// fight labels.
/// </summary>
[System.Serializable]
public class UIMainPanelRoleProperty { 
    public GameObject rlContent;
    public List<RolePropertyUpgradeItem> items;
    public UIButton btnQuick;
    public UILabel labTotalPrice;
    public UILabel labFinalPrice;
    public UILabel labFight;
    public UISmoothTextView labSmoothFight;
}
/// <summary>
/// Only the public serializable fields are set in the Inspector; the two dictionaries are not
/// serialized by Unity and start empty at runtime, to be filled in code.
/// </summary>
[System.Serializable]
public class UIMainPanelBottomArea
{
    public GameObject rlLeft;
    public GameObject rlRight;
    public Transform tranContainer;
    public UIButton btnRole;
    public UIButton btnPet;
    public UIButton btnWeapon;
    public UIButton btnRider;
    public UILabel labRole;
    public UILabel labPet;
    public UILabel labWeapon;
    public UILabel labRider;
    public GameObject rlAvatarBg;
    /// <summary>
    /// Keyed by selection type, so each tab holds its own list of avatar items and at most one
    /// button entry per type.
    /// </summary>
    public Dictionary<UIMainPanelSelectType, List<SelectAvatarItem>> avatars = new Dictionary<UIMainPanelSelectType, List<SelectAvatarItem>>();
    public Dictionary<UIMainPanelSelectType, UIMainPanelAvatarButtonItem> buttons = new Dictionary<UIMainPanelSelectType, UIMainPanelAvatarButtonItem>();
    /// <summary>
    /// Both colours start as opaque white (255,255,255,255) through the implicit Color-to-Color32
    /// conversion until set in the Inspector.
    /// </summary>
    public Color32 clsNormal = Color.white;
    public Color32 clsSelect = Color.white;
}

/// <summary>
/// Not marked serializable, so instances exist only when created in code.
/// </summary>
public class UIMainPanelAvatarButtonItem { 
    public GameObject rlContent;
    public UILabel labName;
}
[System.Serializable]
public class UIMainPanelTopArea
{
    public GameObject rlBloods;
    public List<UISprite> spBloods;
    public UILabel labCoin;
    public UILabel labDiamond;
    public GameObject rlDiamond;
    public GameObject rlHoney;

    /// <summary>
    /// The two widths let the background switch between a short and a long layout.
    /// </summary>
    public UISprite spBg;
    public int bgShortWidth;
    public int bgLongWidth;
}

/// <summary>
/// Runtime-only record of the before and after models built for one level; isPrefab records how
/// those objects were obtained.
/// </summary>
public class UIMainPanelModelCache { 
    public int level;
    public GameObject objBefore;
    public GameObject objAfter;
    public bool isPrefab;
}
