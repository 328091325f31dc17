/*
 * Shows one slot of an avatar selection screen (a character, pet, mount or weapon, chosen by the
 * `type` field) and keeps it current by listening to game events. Awake subscribes to one equip or
 * selection event for the slot type, plus the upgrade event, and OnDestroy removes exactly the
 * same pair. Init runs on every enable and every relevant event. It picks the bound item id, loads
 * its icon, sets the background and lock overlay from the resulting statue, and starts a flag
 * animation when something is affordable. CheckCanBuy and CheckCanUpgrade refresh the cached coin
 * and diamond counts before JudgePrice compares prices against them. OnChoose logs the tap and
 * then opens the weapon panel or the avatar module for this slot.
 */
using UnityEngine;
using Spine;

public class SelectModuleItem : MonoBehaviour
{
    public UISprite spBg;
    public UITexture texLogo;
    public UISprite spLogo;
    public UISprite spFlag;
    public GameObject rlLock;
    public UILabel labName;
    /// <summary>
    /// Read in Awake and again in OnDestroy to choose which listeners to add and remove, so it must
    /// not change while the object lives, or a listener would be left registered.
    /// </summary>
    public SelectAvatarItemType type;
    /// <summary>
    /// Display state that Init recomputes on every run. OnChoose reads it to refuse slots marked
    /// 未开启.
    /// </summary>
    private SelectAatarStatue statue;
    public SkeletonAnimation mAnima;
    /// <summary>
    /// Item id this slot currently represents. Init overwrites it for every type except 人物, which
    /// keeps any positive value so that a selection made through OnSelectChanged survives the
    /// refresh. Starts at 0, so the first 人物 Init falls back to the current role.
    /// </summary>
    int bindItemId;

    private void Awake()
    {
        if (type == SelectAvatarItemType.坐骑) {
            GameEventDispatcher.addListener("OnRiderEquipChangeEvent", OnEquipChanged);
        } else if (type == SelectAvatarItemType.宠物) {
            GameEventDispatcher.addListener("OnPetEquipChangeEvent", OnEquipChanged);
        } else if (type == SelectAvatarItemType.飞机) {
            GameEventDispatcher.addListener("OnWeaponEquipEvent", OnEquipChanged);
        } else {
            // 人物 and 未定义 slots have no equip event, so they follow the chooser's selection event
            // instead.
            GameEventDispatcher.addListener(ChooseItemChanagedEvent.EVT_TAG, OnSelectChanged);
        }
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnUpgraded);
    }

    private void OnDestroy()
    {
        if (type == SelectAvatarItemType.坐骑) {
            GameEventDispatcher.removeListener("OnRiderEquipChangeEvent", OnEquipChanged);
        } else if (type == SelectAvatarItemType.宠物) {
            GameEventDispatcher.removeListener("OnPetEquipChangeEvent", OnEquipChanged);
        } else if (type == SelectAvatarItemType.飞机) {
            GameEventDispatcher.removeListener("OnWeaponEquipEvent", OnEquipChanged);
        } else {
            GameEventDispatcher.removeListener(ChooseItemChanagedEvent.EVT_TAG, OnSelectChanged);
        }
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnUpgraded);
    }

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        // Default state. The 人物 case never changes it, so a character slot always renders as 选中.
        statue = SelectAatarStatue.选中;
        string spriteName = "";
        bool canUpgrd = false;
        bool canBuy = false;
        string iconPath = "";        
        switch (type) {
            case SelectAvatarItemType.宠物:
                bindItemId = -1;
                spriteName = "NewUIPet";
                // An equipped pet marks the slot 选中 directly. Otherwise the next check may still
                // promote it.
                statue = PetManager.SharedPetManager().m_OnBoatPetId > 0 ? SelectAatarStatue.选中 : SelectAatarStatue.未选择;

                canBuy = CheckCanBuy(SelectAvatarItemType.宠物);
                // With nothing equipped but at least one pet owned, the slot is still shown as 选中.
                // The loop keeps overwriting bindItemId, so the owned pet with the highest index
                // is shown. If no pet is owned at all, bindItemId stays -1 and the slot shows the
                // purchase background.
                if (!(statue == SelectAatarStatue.选中)
                    && PetManager.SharedPetManager().HasPet()) {
                    statue = SelectAatarStatue.选中;
                    int petCnt = PetManager.SharedPetManager().PetCount;
                    for (int i = 0; i < petCnt; i++) {
                        if (ItemManager.instance.GetItem(ItemID.宠物1 + i).Count > 0) {
                            bindItemId = (int)ItemID.宠物1 + i;
                        }
                    }
                } else if (statue == SelectAatarStatue.选中) {
                    bindItemId = PetManager.SharedPetManager().m_OnBoatPetId;
                }
                if (statue == SelectAatarStatue.选中) {
                    iconPath = "petegg/pet_" + (bindItemId - 31 + 1);
                    texLogo.mainTexture = Resources.Load(iconPath, typeof(Texture2D)) as Texture2D;
                    // The aspect lock is freed so MakePixelPerfect can set both sides to the
                    // texture's native size. It is then locked to height so that setting the
                    // height to 130 also scales the width in proportion.
                    texLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                    texLogo.MakePixelPerfect();
                    texLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    texLogo.height = 130;
                }
                // Upgrade availability is only checked when nothing can be bought, because the buy
                // animation takes precedence in the animation block below anyway.
                if (!canBuy) {
                    //判断能否升级 
                    canUpgrd = CheckCanUpgrade(SelectAvatarItemType.宠物);
                }

                spLogo.gameObject.SetActive(false);
                texLogo.gameObject.SetActive(statue == SelectAatarStatue.选中);
                labName.text = "宠物";
                break;
            case SelectAvatarItemType.人物:
                spriteName = "";
                canBuy = false;
                if (bindItemId <= 0) {
                    //当前装备
                    bindItemId = GameDataManager.getCurrentRoleId();
                }
                // Icon files are numbered from 1 relative to ItemID.角色1. For example, bindItemId =
                // 角色1 + 2 gives "Avatar/bear_3".
                iconPath = "Avatar/bear_" + (bindItemId - (int)ItemID.角色1 + 1).ToString();
                spLogo.gameObject.SetActive(false);
                texLogo.gameObject.SetActive(true);

                texLogo.mainTexture = Resources.Load(iconPath, typeof(Texture2D)) as Texture2D;

                texLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                texLogo.MakePixelPerfect();
                texLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                texLogo.height = 130;
                labName.text = "角色";

                //判断能否升级 
                canUpgrd = ItemManager.instance.GetItem(bindItemId).Level < 5;
                break;
            case SelectAvatarItemType.坐骑:
                bindItemId = -1;
                spriteName = "NewUIRide";
                statue = RiderManager.instance.curRiderId > 0 ? SelectAatarStatue.选中 : SelectAatarStatue.未选择;
                canBuy = CheckCanBuy(SelectAvatarItemType.坐骑);
                // Same fallback as the pet case: with no current rider but some rider owned, the
                // owned rider with the highest index is bound.
                if (!(statue == SelectAatarStatue.选中) && 
                    RiderManager.instance.HasRider()) {
                    statue = SelectAatarStatue.选中;
                    int riderCnt = RiderManager.instance.RiderCount;
                    for (int i = 0; i < riderCnt; i++) {
                        if (ItemManager.instance.GetItem(ItemID.坐骑1 + i).Count > 0) {
                            bindItemId = (int)ItemID.坐骑1 + i;
                        }
                    }
                } else if (statue == SelectAatarStatue.选中) {
                    bindItemId = RiderManager.instance.curRiderId;
                }
                
                spLogo.gameObject.SetActive(statue==SelectAatarStatue.选中);
                texLogo.gameObject.SetActive(false);
                // The mount logo is not a mount picture. It is the sprite of the item tied to the
                // rider's skill, which requires the bound rider to resolve to a skill.
                if (statue == SelectAatarStatue.选中) {
                    Item item = ItemManager.instance.GetItem(bindItemId);
                    Rider rider = RiderManager.instance.getRider(bindItemId);
                    SkillV2 skill = SkillConfigManager.getSkill(rider.skillId);
                    spLogo.spriteName = ItemManager.instance.GetItem(skill.itemID).spriteName; 
                    spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                    spLogo.MakePixelPerfect();
                    spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    spLogo.height = 130;
                }
                
                if (!canBuy) {
                    //判断能否升级                     
                    canUpgrd = CheckCanUpgrade(SelectAvatarItemType.坐骑);
                }
                labName.text = "坐骑";
                break;
            case SelectAvatarItemType.飞机:
                // Always the currently equipped weapon, and the slot is always 选中. Only the buy
                // and upgrade flags vary for weapons.
                bindItemId = WeaponManager.instance.CurrentWeaponId; 
                spriteName = "";
                canBuy = CheckCanBuy(SelectAvatarItemType.飞机);

                WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(bindItemId);
                Item weaponItem = ItemManager.instance.GetItem(bindItemId);
                if (!canBuy) {
                    //判断能否升级                     
                    canUpgrd = CheckCanUpgrade(SelectAvatarItemType.飞机);
                }
                statue = SelectAatarStatue.选中;
                spLogo.gameObject.SetActive(false);
                texLogo.gameObject.SetActive(true);
                // Numbered from 1 like the character icons. For example, 飞机1 + 0 gives
                // "weapon/Weapon_1".
                iconPath = "weapon/Weapon_" + (bindItemId - (int)ItemID.飞机1+1).ToString();
                texLogo.mainTexture = Resources.Load(iconPath, typeof(Texture2D)) as Texture2D;

                texLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                texLogo.MakePixelPerfect();
                labName.text = "武器";
                break;
        }
      
        // 选中 hides the lock overlay. 未选择 shows it together with the type's flag sprite chosen
        // above. For 人物 and 飞机 that sprite name is empty.
        switch(statue) {
            case SelectAatarStatue.选中:
                rlLock.SetActive(false);
                spBg.spriteName = "NewUISelected";
                break;
            case SelectAatarStatue.未开启:
                rlLock.SetActive(false);
                spBg.spriteName = "NewUILock";
                break;
            case SelectAatarStatue.未选择:
                rlLock.SetActive(true);
                spFlag.spriteName = spriteName;
                spFlag.MakePixelPerfect();
                spBg.spriteName = "NewUIPurchase";
                break;
        }

        // Buying wins over upgrading. A buy plays "qizhi2" looping on track 0, an upgrade only
        // sets the animation name to "qizhi", and otherwise the flag object is hidden. Reset runs
        // first so the previous animation does not carry over between refreshes.
        if (mAnima != null) {
            mAnima.Reset();
            if (canBuy) {
                mAnima.gameObject.SetActive(true);
                mAnima.state.SetAnimation(0, "qizhi2", true);
                mAnima.AnimationName = "qizhi2";
            } else if (canUpgrd) {
                mAnima.gameObject.SetActive(true);
                mAnima.AnimationName = "qizhi";
            } else {
                mAnima.gameObject.SetActive(false);
            }
            var state = mAnima.state;
        }        
    }

    /// <summary>
    /// Handles a tap on the slot. The analytics page log is sent first, for every type, before any
    /// branching or early return.
    /// </summary>
    public void OnChoose()
    {
        string evetName = "";
        switch (type) {
            case SelectAvatarItemType.宠物:
                evetName = "宠物按钮";
                break;
            case SelectAvatarItemType.飞机:
                evetName = "武器按钮";
                break;
            case SelectAvatarItemType.人物:
                evetName = "人物按钮";
                break;
            case SelectAvatarItemType.坐骑:
                evetName = "坐骑按钮";
                break;
            case SelectAvatarItemType.未定义:
                evetName = "未知按钮";
                break;
        }

        AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", evetName, "");

        // The weapon slot always leaves this screen for the weapon panel, regardless of statue.
        if (type == SelectAvatarItemType.飞机) {
            UIChoosePanel.Hide(true);
            UIWeaponPanel.Show(WeaponFrom.选人界面, WeaponManager.instance.CurrentWeaponId);
        } else if (statue == SelectAatarStatue.未开启) {
            UIManager.instance.showAlertTip("该功能尚未开放！");
        } else {
            // Tapping the type that is already being shown does nothing, so the module is not
            // rebuilt.
            if (UIAvatarChooseController.Instance.GetCurrentShownType() == type && 
                UIAvatarChooseController.Instance.isCurrentAvatarShowing()) {
                return;
            }
            UIAvatarChooseController.Instance.OnShowModule(type);                                                                                 
        }
    }

    /// <summary>
    /// Rebinds this slot to the chooser's current item, but only for a matching type, a positive id
    /// and an item the player owns (Count &gt; 0). Unowned previews leave the slot unchanged.
    /// </summary>
    private void OnSelectChanged(object sender, GameEvent evt)
    {
        ChooseItemChanagedEvent ee = (ChooseItemChanagedEvent)evt;
        if (ee.mType == type && ee.curItemId > 0) {
            if (ItemManager.instance.GetItem(ee.curItemId).Count > 0) {
                bindItemId = ee.curItemId;
                Init();
            }
        }
    }

    /// <summary>
    /// Any equip change for this slot's type triggers a full refresh, because Init re-reads the
    /// equipped id itself.
    /// </summary>
    private void OnEquipChanged(object sender, GameEvent evt)
    {
        Init();
    }

    /// <summary>
    /// Refreshes only when the upgraded item is the one this slot shows. While bindItemId is -1, no
    /// upgrade matches.
    /// </summary>
    private void OnUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent ee = (ItemUpgradeEvent)evt;
        if (ee.itemId == (ItemID)bindItemId) {
            Init();
        }
    }

    /// <summary>
    /// Wallet snapshot shared with JudgePrice. Each Check method reloads it before pricing, so
    /// JudgePrice must not be called without one of them first.
    /// </summary>
    private int m_Coin = 0;
    private int m_Diamond = 0;
    /// <summary>
    /// Returns true as soon as some item of the type that is not yet owned has an affordable unlock
    /// price. Owned items (Count &gt; 0) are skipped, and an empty catalogue returns false.
    /// </summary>
    private bool CheckCanBuy(SelectAvatarItemType _type)
    {
        int cnt = 0;
        m_Coin = ItemManager.instance.GetItem(ItemID.金币).Count;
        m_Diamond = ItemManager.instance.GetItem(ItemID.钻石).Count;
        Item item;
        PayConfigItem payCfgitem;

        switch (_type) {
            case SelectAvatarItemType.宠物:
                cnt = PetManager.SharedPetManager().PetCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.宠物1 + i);
                    if (item.Count > 0) {
                        continue;
                    }
                    PetConfig config = PetManager.SharedPetManager().GetPetConfig(item.itemId);
                    payCfgitem = PayConfigManager.getPayConfig(config.unlockPayConfigId);
                    if (JudgePrice (payCfgitem)) {
                        return true;
                    }
                }
                break;
            case SelectAvatarItemType.坐骑:
                cnt = RiderManager.instance.RiderCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.坐骑1 + i);
                    if (item.Count > 0) {
                        continue;
                    }
                    Rider config = RiderManager.instance.getRider(item.itemId);
                    payCfgitem = PayConfigManager.getPayConfig(config.unlockPayItemId);
                    if (JudgePrice(payCfgitem)) {
                        return true;
                    }
                }
                break;
            case SelectAvatarItemType.飞机:
                cnt = WeaponManager.instance.WeaponCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.飞机1 + i);
                    if (item.Count > 0) {
                        continue;
                    }
                    WeaponAttr config = WeaponManager.instance.GetWeaponAttr(item.itemId);
                    payCfgitem = PayConfigManager.getPayConfig(config.unlockPayItemId);
                    if (JudgePrice(payCfgitem)) {
                        return true;
                    }
                }
                break;
        }       
        return false;
    }

    /// <summary>
    /// Returns true when any owned item below its max level can afford its next upgrade. Pets and
    /// riders look up the config for Level + 1, while weapons look it up at the current Level. The
    /// first affordable match ends the scan.
    /// </summary>
    private bool CheckCanUpgrade(SelectAvatarItemType _type)
    {
        int cnt = 0;
        m_Coin = ItemManager.instance.GetItem(ItemID.金币).Count;
        m_Diamond = ItemManager.instance.GetItem(ItemID.钻石).Count;
        Item item;
        int maxLevel;
        PayConfigItem payCfgitem;
        PetLevelConfig config;
        PetConfig petConfig;

        switch (_type) {
            case SelectAvatarItemType.宠物:
                cnt = PetManager.SharedPetManager().PetCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.宠物1 + i);
                    petConfig = PetManager.SharedPetManager().GetPetConfig(item.itemId);
                    maxLevel = petConfig.maxLevel;
                    if (item.Count > 0 && item.Level < maxLevel) {
                        config = PetManager.SharedPetManager().GetPetLevelConfig(item.itemId, item.Level + 1);
                        payCfgitem = PayConfigManager.getPayConfig(config.upgradePayConfigId);
                        if (JudgePrice(payCfgitem)) {
                            return true;
                        }
                    }
                }
                break;
            case SelectAvatarItemType.坐骑:
                cnt = RiderManager.instance.RiderCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.坐骑1 + i);
                    Rider petConfigS = RiderManager.instance.getRider(item.itemId);
                    maxLevel = petConfigS.maxLevel;
                    if (item.Count > 0 && item.Level < maxLevel) {
                        RiderLevelConfig levelCfg = RiderManager.instance.getRiderLevelCfg(item.itemId, item.Level + 1);
                        payCfgitem = PayConfigManager.getPayConfig(levelCfg.upgradePayConfigId);
                        if (JudgePrice(payCfgitem)) {
                            return true;
                        }
                    }
                }
                break;
            case SelectAvatarItemType.飞机:
                cnt = WeaponManager.instance.WeaponCount;
                for (int i = 0; i < cnt; ++i) {
                    item = ItemManager.instance.GetItem((int)ItemID.飞机1 + i);
                    WeaponLevelAttr levelAttr;
                    WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(item.itemId);
                    maxLevel = attr.maxLevel;
                    if (item.Count > 0 && item.Level < maxLevel) {
                        // The upgrade price id for weapons comes from the attribute entry of the
                        // current level.
                        levelAttr = WeaponManager.instance.GetWeaponLevelAttr(item.itemId, item.Level);
                        payCfgitem = PayConfigManager.getPayConfig(levelAttr.upgradePayItemId);
                        if (JudgePrice(payCfgitem)) {
                            return true;
                        }
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Coin price takes priority. Diamonds are checked only when the coin price is 0 or less. For
    /// example, with priceInCoin 100, 80 coins, priceInDiamond 5 and 10 diamonds, the result is
    /// false. When both prices are 0 or less, the item counts as unaffordable.
    /// </summary>
    private bool JudgePrice (PayConfigItem _payCfgitem)
    {
        if (_payCfgitem.priceInCoin > 0) {
            if (m_Coin >= _payCfgitem.priceInCoin) {
                return true;
            }
        } else if (_payCfgitem.priceInDiamond > 0) {
            if (m_Diamond >= _payCfgitem.priceInDiamond) {
                return true;
            }
        }
        return false;
    }
}

/// <summary>
/// Event that carries the chooser's current type and item id. Only slots listening on EVT_TAG (人物
/// and 未定义) receive it, through OnSelectChanged.
/// </summary>
public class ChooseItemChanagedEvent : GameEvent
{
    /// <summary>
    /// The same tag names the event in the base constructor and is the key the slots subscribe
    /// with, so the two always match.
    /// </summary>
    public const string EVT_TAG = "ChooseItemChanagedEvent";
    public SelectAvatarItemType mType;
    public int curItemId;

    public ChooseItemChanagedEvent(SelectAvatarItemType type, int curItemId)
        : base(EVT_TAG)
    {
        this.mType = type;
        this.curItemId = curItemId;
    }
}
