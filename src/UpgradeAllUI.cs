/*
 * Builds the all-in-one upgrade panel with four slots (role, pet, rider and active skill) and
 * sends a purchase request for whichever slot the player taps. Show opens the panel and calls
 * ShowPage. ShowPage registers two item event listeners and picks one id per category: the current
 * one, or a random not-yet-maxed one when the current one is maxed. It stores those ids in the
 * cur*Id fields, and RefrshPage turns them into pay configs that RefreshItem draws, with SetLevel
 * filling the level pips. The OnUpgrade* handlers and both event callbacks reuse the same cur*Id
 * fields, and OnClose removes the listeners that ShowPage added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets for one slot, assigned in the inspector; RefrshPage expects items[0..3] to be role, pet,
/// rider and skill, in that order.
/// </summary>
[Serializable]
public class UpgradeAllPageItem
{
    public GameObject rlContent;
    public UISprite spLogo;
    /// <summary>
    /// One sprite per level pip; SetLevel styles the first Level entries apart from the rest, so
    /// the list length caps how many levels can be drawn.
    /// </summary>
    public List<UISprite> spLevels;
    public UILabel labLevel;
    public UILabel labBtn;
    public UILabel labPrice;
    /// <summary>
    /// Only written for the skill slot (items[3]); the other slots keep whatever text the prefab
    /// has.
    /// </summary>
    public UILabel labDesc;
    /// <summary>
    /// RefreshItem null-checks this only when hiding it at the start; the later pay branches write
    /// to it directly, so any slot whose pay config reaches them needs it assigned.
    /// </summary>
    public UILabel labPayAnnotate;
}

public class UpgradeAllUI : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager for both ShowPanel and HidePanel.
    /// </summary>
    private const string Name = "UpgradeAll";
    /// <summary>
    /// Set in Awake; the static Show dereferences it, so the panel object must have awakened before
    /// Show is first called.
    /// </summary>
    private static UpgradeAllUI instance;
    public  System.Collections.Generic.List<UpgradeAllPageItem> items;

    /// <summary>
    /// Ids picked by ShowPage. The buttons and event callbacks reuse them, so the page keeps the
    /// same four entries until ShowPage runs again.
    /// </summary>
    private int curRoleId;
    private int curPetId;
    private int curRiderId;
    private int curSkillId;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A negative depth places the panel above the current top panel: if the top panel's Z is 1200,
    /// the depth becomes 1700. Zero or a positive depth is passed to ShowPanel unchanged.
    /// </summary>
    public static void Show(int depth = 0)
    {
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage();
    }

    private void ShowPage()
    {
        DebugLog.SendPageLog(PageIDs.UpgradeAll);
        // Listeners are added on every ShowPage call; OnClose is the only place that removes them.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnAddEvent);

        int roleId = GameDataManager.getCurrentRoleId();
        int riderId = GameDataManager.getCurrentRiderId();
        int petId = GameDataManager.getCurrentPetId();

        // The loops below use rider ids from 930 upward, so a smaller value is treated as unset
        // and replaced with the rider manager's current id.
        if (riderId < 930)
        {
            //防止因为升级role和rider顺序导致数据错误，以服务器为准
            riderId = RiderManager.instance.curRiderId;
        }

        // Pet ids start at 31 in the loops below, so a smaller value is replaced with the pet
        // currently on the boat.
        if (petId < 31)
        {
            petId = PetManager.SharedPetManager().m_OnBoatPetId;
        }

        #region 角色
        RoleAttr CurRole = RoleManager.instance.getRoleAttr(roleId);
        Item ToRole = ItemManager.instance.GetItem(roleId);
        // A different role is chosen only when the current role is already at max level; otherwise
        // roleId stays as is.
        if (ToRole.Level >= CurRole.maxLevel)
        {
            int count = RoleManager.instance.getRoleCount();
            List<int> Tags = new List<int>();
            // Roles are scanned as ids 100 to 100+count-1. Each one with Count < 0 or a level
            // below its max joins the candidates.
            for (int i = 0; i < count; i++)
            {
                Item item = ItemManager.instance.GetItem(100 + i);
                RoleAttr role = RoleManager.instance.getRoleAttr(item.itemId);
                if (item.Count < 0 || item.Level < role.maxLevel)
                {
                    Tags.Add(100 + i);
                }
            }
            if (Tags.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so the index falls in
                // 0..Tags.Count-1. With no candidates, the maxed current role stays selected.
                roleId = Tags[UnityEngine.Random.Range(0, Tags.Count)];
            }
        }
        #endregion

        #region 坐骑
        List<int> RiderTags = new List<int>();
        int RiderCount = RiderManager.instance.RiderCount;
        // The search runs when the id is still unset or the current rider is maxed. Because of
        // short-circuiting, the unset check comes first, so GetItem and getRider are not reached
        // with an id below 930.
        if (riderId < 930 || ItemManager.instance.GetItem(riderId).Level >= RiderManager.instance.getRider(riderId).maxLevel)
        {
            for (int i = 0; i < RiderCount; i++)
            {
                Rider rider = RiderManager.instance.getRider(930 + i);
                Item itemRider = ItemManager.instance.GetItem(930 + i);
                if (itemRider.Level < rider.maxLevel)
                {
                    RiderTags.Add(930 + i);
                }
            }
            if (RiderTags.Count > 0)
            {
                riderId = RiderTags[UnityEngine.Random.Range(0, RiderTags.Count)];
            }
        }
        // No candidate was found and the id was still unset, so the first rider id is used; this
        // keeps RefrshPage from looking up an id outside the rider range.
        if (riderId < 930)
        {
            riderId = 930;
        }
        #endregion

        #region 宠物
        List<int> PetTags = new List<int>();
        int PetCount = PetManager.SharedPetManager().PetCount;
        // Same pattern as the rider search: candidates are pets 31 to 31+PetCount-1 below their
        // configured maxLevel, and the unset check comes first.
        if (petId < 31 || ItemManager.instance.GetItem(petId).Level >= PetManager.SharedPetManager().GetPetAttribute(petId).m_Config.maxLevel)
        {
            for (int i = 0; i < PetCount; i++)
            {
                PetAttribute attribute = PetManager.SharedPetManager().GetPetAttribute(31 + i);
                Item itemPet = ItemManager.instance.GetItem(31 + i);
                if (itemPet.Level < attribute.m_Config.maxLevel)
                {
                    PetTags.Add(31 + i);
                }
            }
            if (PetTags.Count > 0)
            {
                petId = PetTags[UnityEngine.Random.Range(0, PetTags.Count)];
            }
        }
        // Fallback to the first pet id when the search left the id unset.
        if (petId < 31)
        {
            petId = 31;
        }
        #endregion

        #region 技能
        int skillId = -1;
        var skillIter = DataController.instance.playerSkills.Keys.GetEnumerator();
        PlayerSkill curSPSkill;
        var tempKey = -1;

        //获取解锁的主动技能的 item的 Id
        var playerSkillItems = new List<Item>();
        // Collects the Item for every entry in playerSkills, using each entry's itemId rather than
        // its dictionary key.
        while (skillIter.MoveNext())
        {
            tempKey = skillIter.Current;
            curSPSkill = DataController.instance.playerSkills[tempKey];
            playerSkillItems.Add(ItemManager.instance.GetItem(curSPSkill.itemId));
        }

        //依次判断是否满级
        var unMaxSkills = new List<int>();
        for (int i = 0, j = playerSkillItems.Count; i < j; ++i)
        {
            var item = playerSkillItems[i];
            // This indexes playerSkills by item id, which relies on each dictionary key equalling
            // that skill's itemId.
            curSPSkill = DataController.instance.playerSkills[item.itemId];
            if (ItemManager.instance.GetItem(item.itemId).Level < curSPSkill.maxLevel)
            {
                unMaxSkills.Add(item.itemId);
            }
        }

        // If every skill is maxed, any skill is picked at random so the slot still shows one;
        // otherwise only a non-maxed skill can be picked.
        if (unMaxSkills.Count == 0)
        {
            skillId = playerSkillItems[UnityEngine.Random.Range(0, playerSkillItems.Count)].itemId;
        }
        else
        {
            skillId = unMaxSkills[UnityEngine.Random.Range(0, unMaxSkills.Count)];
        }
        #endregion

        // Stored before the refresh so the button handlers and event callbacks act on exactly what
        // is drawn.
        curPetId = petId;
        curRiderId = riderId;
        curRoleId = roleId;
        curSkillId = skillId;
        RefrshPage(roleId, curPetId, riderId, skillId);
    }
    /// <summary>
    /// For role, pet and rider, the pay config follows the item state. Count &lt;= 0 gives the
    /// unlock config, a level at the minimum or initial level gives the quick-upgrade config, and a
    /// level below max gives the next level's upgrade config. At max level the config stays null.
    /// For example, a role at level 3 with min 1 and max 5 uses getRoleLevelAttr(id,
    /// 4).upgradePayConfigId.
    /// </summary>
    private void RefrshPage(int roleId, int petId, int riderId, int skillId)
    {
        Item itemRole = ItemManager.instance.GetItem(roleId);
        Item itemPet = ItemManager.instance.GetItem(petId);
        Item itemRider = ItemManager.instance.GetItem(riderId);
        Item itemSkill = ItemManager.instance.GetItem(skillId);

        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
        PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(petId);
        Rider riderAttr = RiderManager.instance.getRider(riderId);
        string roleLogo = "";
        // With skins, the logo comes from skin 900 + skinIds[SelectedSkin]; if that entry is 2,
        // skin 902's smallLogo is shown.
        if (RoleManager.instance.HasSkin())
        {
            int curSkinIndex = roleAttr.SelectedSkin;
            Skin skin = RoleManager.instance.getSkin(900 + roleAttr.skinIds[curSkinIndex]);
            roleLogo = skin.smallLogo;
        }
        else
        {
            roleLogo = itemRole.spriteName;
        }

        PayConfigItem roleConfig = null;
        if (itemRole.Count <= 0)
        {
            roleConfig = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
        }
        else if (itemRole.Level == roleAttr.minLevel)
        {
            roleConfig = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
        }
        else if (itemRole.Level < roleAttr.maxLevel)
        {
            RoleLevelAttr roleLevelAttr
                = RoleManager.instance.getRoleLevelAttr(itemRole.itemId, itemRole.Level + 1);
            roleConfig = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
        }
        // An empty price string clears labPrice on the role, pet and rider slots; only the skill
        // slot shows a price there.
        RefreshItem(items[0], roleConfig, roleLogo, itemRole, "", roleAttr.maxLevel);

        PayConfigItem petConfig = null;
        if (itemPet.Count <= 0)
        {
            petConfig = PayConfigManager.getPayConfig(petAttr.m_Config.unlockPayConfigId);
        }
        else if (itemPet.Level == petAttr.m_Config.m_InitLevel)
        {
            petConfig = PayConfigManager.getPayConfig(petAttr.m_Config.quickPayItemId);
        }
        else if (itemPet.Level < petAttr.m_Config.maxLevel)
        {
            PetLevelConfig petLevelConfig =
                PetManager.SharedPetManager().GetPetLevelConfig(itemPet.itemId, itemPet.Level + 1);
            petConfig = PayConfigManager.getPayConfig(petLevelConfig.upgradePayConfigId);
        }
        RefreshItem(items[1], petConfig, petAttr.m_Config.smallLogo, itemPet, "", petAttr.m_Config.maxLevel);

        PayConfigItem riderConfig = null;
        if (itemRider.Count <= 0)
        {
            riderConfig = PayConfigManager.getPayConfig(riderAttr.unlockPayItemId);
        }
        else if (itemRider.Level == riderAttr.minLevel)
        {
            riderConfig = PayConfigManager.getPayConfig(riderAttr.quickPayItemId);
        }
        else if (itemRider.Level < riderAttr.maxLevel)
        {
            RiderLevelConfig riderLevelAttr
                = RiderManager.instance.getRiderLevelCfg(itemRider.itemId, itemRider.Level + 1);
            riderConfig = PayConfigManager.getPayConfig(riderLevelAttr.upgradePayConfigId);
        }
        RefreshItem(items[2], riderConfig, riderAttr.smallLogo, itemRider, "", riderAttr.maxLevel);

        // The skill slot always passes 5 as the max for the Level/max label and the pips, whatever
        // skillAttr.maxLevel is.
        PlayerSkill skillAttr = DataController.instance.playerSkills[itemSkill.itemId];
        if (itemSkill.Level >= skillAttr.maxLevel)
        {
            RefreshItem(items[3], null, itemSkill.spriteName, itemSkill, "", 5);
            items[3].labDesc.text = "提升技能效果";
        }
        else
        {
            // levelIds is indexed by the current level: a level-2 skill prices its next step with
            // levelIds[2]. OnUpgradeSkill uses the same lookup, so the shown price and the charged
            // config match.
            PlayerSKillLevelCfg cfg = DataController.instance.playerSkillLevels[skillAttr.levelIds[itemSkill.Level]];
            PayConfigItem skillConfig = PayConfigManager.getPayConfig(cfg.upgradePrice);
            RefreshItem(items[3], skillConfig, itemSkill.spriteName, itemSkill, "(" + skillConfig.priceInCoin + "金币)", 5);
            items[3].labDesc.text = "提升技能";
        }
    }

    /// <summary>
    /// Draws one slot. It first hides the annotation and sets the logo and price, then adds a
    /// payment note by price kind: coin before diamond before money. A coin price that also has a
    /// money price gets the full annotate text, while coin-only gets a simple coin note that
    /// includes priceInLess. Diamond and money get simple notes, with -1 in place of priceInLess
    /// for money.
    /// </summary>
    private void RefreshItem(UpgradeAllPageItem ui, PayConfigItem payItem, string logoName, Item item, string price, int max)
    {
        if (ui.labPayAnnotate != null)
            ui.labPayAnnotate.gameObject.SetActive(false);
        ui.spLogo.spriteName = logoName;
        if (ui.labPrice != null)
        {
            ui.labPrice.text = price;
        }
        if (payItem != null)
        {
            if (payItem.priceInCoin > 0)
            {
                if (payItem.priceInMoney > 0)
                {
                    string annotateText = DataController.instance.GetAnnotateText(payItem, true);
                    ui.labPayAnnotate.text = annotateText;
                    ui.labPayAnnotate.gameObject.SetActive(true);
                }
                else
                {
                    DataController.instance.TryShowSimplePaymentNote(ui.labPayAnnotate, payItem.priceInCoin, payItem.priceInLess, AnnotateType.Coin);
                }
            }
            else if (payItem.priceInDiamond > 0)
            {
                DataController.instance.TryShowSimplePaymentNote(ui.labPayAnnotate, payItem.priceInDiamond, payItem.priceInLess, AnnotateType.Diamond);
            }
            else if (payItem.priceInMoney > 0)
            {
                DataController.instance.TryShowSimplePaymentNote(ui.labPayAnnotate, payItem.priceInMoney, -1, AnnotateType.Money);
            }
        }

        // Owned items show Level/max. The button reads full when Level >= max and upgrade when
        // Level > 1. At level 1 or below it offers the discounted one-key-max price in money for
        // role, pet or rider tags. Any other tag leaves the button text unchanged.
        if (item.Count > 0)
        {
            //已经拥有道具
            ui.labLevel.text = item.Level + "/" + max;
            if (item.Level >= max)
            {
                ui.labBtn.text = "满级";
            }
            else
            {
                if (item.Level > 1)
                {
                    ui.labBtn.text = "升级";
                }
                else
                {
                    if (item.tag == "role")
                    {
                        ui.labPayAnnotate.gameObject.SetActive(false);
                        // Reads priceInMoney from payItem, so this branch needs a non-null config;
                        // RefrshPage supplies the quick-upgrade config when the level equals the
                        // minimum.
                        ui.labBtn.text = payItem.priceInMoney + "元 人物一键满级(优惠)";
                    }
                    else if (item.tag == "pet")
                    {
                        ui.labPayAnnotate.gameObject.SetActive(false);
                        ui.labBtn.text = payItem.priceInMoney + "元 宠物一键满级(优惠)";
                    }
                    else if (item.tag == "rider")
                    {
                        ui.labPayAnnotate.gameObject.SetActive(false);
                        ui.labBtn.text = payItem.priceInMoney + "元 坐骑一键满级(优惠)";
                    }
                }
            }
            SetLevel(ui.spLevels, item.Level);
        }
        else
        {
            // Items not yet owned always show 0/max and need a non-null payItem.
            string priceStr = "";
            ui.labLevel.text = "0/" + max;

            // Builds the money prefix for the buy button. If money is 6 and coin is 500, the
            // button reads "或6元 ", then a newline and the buy text, and the coin note is shown as
            // the alternative. If the money price is 0, the button shows only the buy text.
            if (payItem.priceInMoney > 0)
            {
                priceStr = payItem.priceInMoney + "元 ";
                if (payItem.priceInCoin > 0)
                {
                    DataController.instance.TryShowSimplePaymentNote(ui.labPayAnnotate, payItem.priceInCoin, payItem.priceInLess, AnnotateType.Coin);
                    priceStr = "或" + priceStr;
                }
                else
                {
                    ui.labPayAnnotate.gameObject.SetActive(false);
                }
            }
            if (string.IsNullOrEmpty(priceStr))
            {
                ui.labBtn.text = UIUtil.GetBuyBtnTextNoSpace();
            }
            else
            {
                ui.labBtn.text = priceStr + "\n" + UIUtil.GetBuyBtnTextNoSpace();
            }
            SetLevel(ui.spLevels, 0);
        }
    }

    /// <summary>
    /// Pips below the level get "a11" and the rest get "a12"; with level 3 and five sprites,
    /// indices 0 to 2 get "a11" and 3 to 4 get "a12".
    /// </summary>
    private void SetLevel(List<UISprite> levels, int level)
    {
        int count = levels.Count;
        for (int i = 0; i < count; i++)
        {
            if (level <= i)
            {
                levels[i].spriteName = "a12";
            }
            else
            {
                levels[i].spriteName = "a11";
            }
        }
    }

    /// <summary>
    /// The branches test Level against minLevel, which is the same split RefrshPage uses for the
    /// displayed price. Above min, it pays for the next level. At or below min, an owned role
    /// quick-upgrades straight to maxLevel, and an unowned role is unlocked at minLevel. The page
    /// is not redrawn here; the redraw comes from the item events once dealPay completes.
    /// </summary>
    public void OnUpgradeRole()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradeRole);
        Item itemRole = ItemManager.instance.GetItem(curRoleId);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(curRoleId);
        if (itemRole.Level >= roleAttr.maxLevel)
            return;
        if (itemRole.Level > roleAttr.minLevel)
        {
            RoleLevelAttr roleLevelAttr
                = RoleManager.instance.getRoleLevelAttr(itemRole.itemId, itemRole.Level + 1);
            PayConfigItem payItem = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
            RoleUpgradeManager.dealPay(payItem, (ItemID)itemRole.itemId, itemRole.Level + 1, DealRoleReason.Upgrade, PayPos.UpgradeAllUI);
        }
        else
        {
            //完全没有解锁的状态
            if (itemRole.Count > 0)
            {
                //快速解锁
                PayConfigItem payItem = PayConfigManager.getPayConfig(roleAttr.quickUpgradePayConfigId);
                RoleUpgradeManager.dealPay(payItem, (ItemID)itemRole.itemId, roleAttr.maxLevel, DealRoleReason.QuickUpgrade, PayPos.UpgradeAllUI);
            }
            else
            {
                //解锁
                PayConfigItem payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
                RoleUpgradeManager.dealPay(payItem, (ItemID)itemRole.itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.UpgradeAllUI);
            }
        }
    }

    /// <summary>
    /// Mirrors OnUpgradeRole with the pet's m_InitLevel as the dividing level. Only the unlock path
    /// records a pay intent before calling dealPay.
    /// </summary>
    public void OnUpgradePet()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradePet);
        Item itemPet = ItemManager.instance.GetItem(curPetId);
        PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(curPetId);
        if (itemPet.Level >= attr.m_Config.maxLevel)
        {
            //满级
            return;
        }
        if (itemPet.Level > attr.m_Config.m_InitLevel)
        {
            PetLevelConfig levelConfig
                = PetManager.SharedPetManager().GetPetLevelConfig(itemPet.itemId, itemPet.Level + 1);
            PayConfigItem payItem = PayConfigManager.getPayConfig(levelConfig.upgradePayConfigId);
            PetUpgradeManager.dealPay(payItem, (ItemID)itemPet.itemId, itemPet.Level + 1, DealPetReason.Upgrade, PayPos.UpgradeAllUI);
        }
        else
        {
            if (itemPet.Count > 0)
            {
                //快速解锁
                PayConfigItem payItem = PayConfigManager.getPayConfig(attr.m_Config.quickPayItemId);
                PetUpgradeManager.dealPay(payItem, (ItemID)itemPet.itemId, attr.m_Config.maxLevel, DealPetReason.QuickUpgrade, PayPos.UpgradeAllUI);
            }
            else
            {
                //解锁
                LogSender.SaveIntentPayInfo(PayReason.kUnlockPet, itemPet.itemId, 1, -1, PayPos.UpgradeAllUI);
                PayConfigItem payItem = PayConfigManager.getPayConfig(attr.m_Config.unlockPayConfigId);
                PetUpgradeManager.dealPay(payItem, (ItemID)itemPet.itemId, attr.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.UpgradeAllUI);
            }
        }
    }

    /// <summary>
    /// Mirrors OnUpgradeRole for riders, using the rider's minLevel and maxLevel and its quick and
    /// unlock config ids.
    /// </summary>
    public void OnUpgradeRider()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradeRider);
        Item itemRider = ItemManager.instance.GetItem(curRiderId);
        Rider attr = RiderManager.instance.getRider(curRiderId);
        if(itemRider.Level >= attr.maxLevel)
        {
            //满级
            return;
        }
        if (itemRider.Level > attr.minLevel)
        {
            RiderLevelConfig levelConfig
                = RiderManager.instance.getRiderLevelCfg(itemRider.itemId, itemRider.Level + 1);
            PayConfigItem payItem = PayConfigManager.getPayConfig(levelConfig.upgradePayConfigId);
            RiderUpgradeManager.dealPay(payItem, (ItemID)itemRider.itemId, itemRider.Level + 1, DealRiderReason.Upgrade, PayPos.UpgradeAllUI);
        }
        else
        {
            if (itemRider.Count > 0)
            {
                PayConfigItem payItem = PayConfigManager.getPayConfig(attr.quickPayItemId);
                RiderUpgradeManager.dealPay(payItem, (ItemID)itemRider.itemId, attr.maxLevel, DealRiderReason.QuickUpgrade, PayPos.UpgradeAllUI);
            }
            else
            {
                //解锁
                PayConfigItem payItem = PayConfigManager.getPayConfig(attr.unlockPayItemId);
                RiderUpgradeManager.dealPay(payItem, (ItemID)itemRider.itemId, attr.minLevel, DealRiderReason.Unlock, PayPos.UpgradeAllUI);
            }
        }
    }

    /// <summary>
    /// Does nothing at max level; otherwise it records the intent and pays for Level+1 with the
    /// same levelIds[Level] config that RefrshPage displayed.
    /// </summary>
    public void OnUpgradeSkill()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradeSkill);

        Item itemSkill = ItemManager.instance.GetItem(curSkillId);
        PlayerSkill attr = DataController.instance.playerSkills[itemSkill.itemId];
        if (itemSkill.Level < attr.maxLevel)
        {
            LogSender.SaveIntentPayInfo(PayReason.kUpgradeSkill, itemSkill.itemId, itemSkill.Level + 1, -1, PayPos.UpgradeAllUI);
            //升级
            PlayerSKillLevelCfg cfg = DataController.instance.playerSkillLevels[attr.levelIds[itemSkill.Level]];
            PayConfigItem payItem = PayConfigManager.getPayConfig(cfg.upgradePrice);
            SkillUpgradeManager.dealPay(payItem, (ItemID)itemSkill.itemId, itemSkill.Level + 1, attr.maxLevel, DealSkillReason.Upgrade);
        }
    }

    /// <summary>
    /// Must run for the listeners to be removed; hiding the panel any other way leaves both
    /// callbacks registered.
    /// </summary>
    public void OnClose()
    {
        UIManager.instance.HidePanel(Name);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnAddEvent);
    }

    /// <summary>
    /// Redraws with the stored ids only when the changed item is one of the four shown. The ids are
    /// not picked again, so a slot that just reached max keeps the same entry until ShowPage runs
    /// again.
    /// </summary>
    public void OnUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        Item itemSkill = ItemManager.instance.GetItem(e.itemId);
        if (itemSkill.itemId == curRoleId ||
            itemSkill.itemId == curPetId ||
            itemSkill.itemId == curRiderId ||
            itemSkill.itemId == curSkillId)
        {
            RefrshPage(curRoleId, curPetId, curRiderId, curSkillId);
        }
    }

    /// <summary>
    /// Same filter as OnUpgradeEvent, for count changes such as an unlock purchase moving Count
    /// above 0.
    /// </summary>
    public void OnAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item itemSkill = ItemManager.instance.GetItem(e.itemId);
        if (itemSkill.itemId == curRoleId ||
            itemSkill.itemId == curPetId ||
            itemSkill.itemId == curRiderId ||
            itemSkill.itemId == curSkillId)
        {
            RefrshPage(curRoleId, curPetId, curRiderId, curSkillId);
        }
    }

}
