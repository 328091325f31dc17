/*
 * Runs the level-up popup: the static Show opens the panel, ShowPage subscribes to item events,
 * and RefreshPage picks one purchase to push at random, then fills the level, experience bar,
 * logo, text and button layout for it. getRandomPushMessage and the getValidate helpers choose the
 * pushed role, pet, rider or skin and store the choice in message and showType, which OnBuy, the
 * Deal methods and both item event handlers read later. OnBuy sends the chosen type to a gift
 * panel, a confirm dialog or a payment call, and when the pushed item is gained or upgraded the
 * event handlers show a tip and call OnClose. OnClose removes the listeners, hides the panel and
 * runs the caller's callback, while Update blinks a hint finger on the continue button as long as
 * the CONSUME_LEVEL item count is below m_FingerLevel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerLevelUPUI :MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager for show and hide, and to the first-entry check in Awake.
    /// </summary>
    private const string Name = "PlayerLevelUPUI";
    /// <summary>
    /// Assigned in Awake; the static Show calls ShowPage through it, so the panel object must have
    /// run Awake before Show reaches that call.
    /// </summary>
    public static PlayerLevelUPUI instance;
    public LevelUpUIInfo mUI;
    /// <summary>
    /// Guide button; while it is showing, OnClose returns at once and the page cannot be closed.
    /// </summary>
    public LUIGuidItemUI mBtnStartGuidStep;
    private float curProgress = 0;
    private float progressTotal = 0;

    //数据
    PushMessage message;    //需要推荐的物品
    /// <summary>
    /// Kept from RefreshPage so OnBuy runs the same branch that was displayed, and so the role gift
    /// code can tell the classic gift from the full one.
    /// </summary>
    PushType showType;

    /// <summary>
    /// Caller's callback, run by OnClose after the panel is hidden.
    /// </summary>
    CallBack_Void onCloseCallback;
    PayConfigItem payItem;
    /// <summary>
    /// Stored before any payment starts, so the confirm delegates and the onPay result callbacks
    /// can still reach the item after the Deal method has returned.
    /// </summary>
    Item mPet;      //要操作的宠物
    Item mRole;
    Item mRider;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        if (mBtnStartGuidStep != null)
        {
            // The guide button appears only on the first entry to this page and only when guide
            // progress is enabled; SaveEnterPage then records the entry whether or not the button
            // was shown.
            if (GameUtil.isFirstEnterPage(Name) && DataController.instance.ShowGuidProgress())
            {
                mBtnStartGuidStep.Show();
            }
            GameUtil.SaveEnterPage(Name);
        }
    }

    public static void Show(CallBack_Void onCloseCallback = null, int depth = -1)
    {
        if (depth < 0)
        {
            // A negative depth means none was given, so the popup goes 500 above the current top
            // panel z; for example, a top z of 200 gives depth 700.
            depth = (int)(UIManager.instance.GetTopPanelZ() + 500);
        }
        UIManager.instance.ShowPanel(PlayerLevelUPUI.Name, depth);
        // Depends on instance having been assigned in Awake by the time the panel is shown.
        instance.ShowPage(onCloseCallback);
    }

    void ShowPage(CallBack_Void onCloseCallback)
    {
        // The effect is hidden, then turned back on after timeForEffect seconds (0.1 by default);
        // Invoke looks the method up by its name, so renaming ShowEffect silently stops the
        // effect.
        mUI.rlEffect.SetActive(false);
        Invoke("ShowEffect", mUI.timeForEffect);
        this.onCloseCallback = onCloseCallback;
        // These listeners stay registered until OnClose removes them; they close the page once the
        // pushed item is gained or upgraded.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountAddEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgraded);
        RefreshPage();
    }

    void SetMessage(string desc, string btn)
    {
        mUI.labDesc.text = desc;
        // The button label keeps its current text when btn is null or empty or labBtn is not
        // assigned; the description is always overwritten.
        if (!string.IsNullOrEmpty(btn) && mUI.labBtn != null)
        {
            mUI.labBtn.text = btn;
        }
    }

    public void ShowEffect()
    {
        // If the panel is deactivated before the delayed call fires, the effect stays hidden.
        if (this.gameObject.activeSelf)
        {
            mUI.rlEffect.SetActive(true);
        }
        
    }

    /// <summary>
    /// Editor context menu entry that rolls a new pushed item and redraws the page without
    /// reopening it.
    /// </summary>
    [ContextMenu("测试")]
    public void Test()
    {
        RefreshPage();
    }

    void RefreshPage()
    {
        // Has to run first, because it fills message, whose ids the RefreshAs methods read.
        PushType type = getRandomPushMessage();
        showType = type;

        //公用部分
        int level = RolePropertyManager.instance.FightLevel;
        mUI.labLevel.text = "" + level;

        // Experience within the current level divided by the experience that level needs, used as
        // the bar target.
        float progressProgress = RolePropertyManager.instance.FightLevelExpVal / RolePropertyManager.instance.FindLevelExp(level);
        // Below MaxLevel a ratio of exactly 0 sends the bar to full rather than leaving it empty;
        // at MaxLevel or above the bar is set full whatever the ratio.
        if (RolePropertyManager.instance.FightLevel < RolePropertyManager.instance.MaxLevel)
        {
            if (progressProgress == 0)
            {
                mUI.proExp.SetTarget(1f);
            }
            else
            {
                mUI.proExp.SetTarget(progressProgress);
            }
        }else
        {
            mUI.proExp.SetFull();
        }

        // The description block is turned on for every type; setButton then decides whether the
        // label and logo inside it are visible.
        mUI.rlDesc.SetActive(true);
        //不同部分
        switch (type)
        {
            case PushType.Pet:
                RefreshAsPet(false);
                break;
            case PushType.PetGift:
                RefreshAsPet(true);
                break;
            case PushType.Rider:
                RefreshAsRider(false);
                break;
            case PushType.RiderGift:
                RefreshAsRider(true);
                break;
            case PushType.Role:
                RefreshAsRole(false);
                break;
            case PushType.RoleGift_Classic:
            // Both role gift types draw the same page; the difference only matters in OnBuy and
            // DealRoleGiftResult, which read showType.
            case PushType.RoleGift_ALL:
                RefreshAsRole(true);
                break;
            case PushType.Skin:
                RefreshAsSkin();
                break;
            case PushType.Prop:
                RefreshAsProp();
                break;
            case PushType.Random:
                // Random means nothing is left to push: the one-button layout centres Continue and
                // hides the text and logo.
                mUI.rlDesc.SetActive(true);
                setButton(1);
                break;
        }
    }

    void RefreshAsPet(bool isGift)
    {
        if (isGift)
        {
            // Gift variants use the fixed "pet_gift" sprite and a buy label instead of looking up
            // an item.
            mUI.spLogo.spriteName = "pet_gift";
            SetMessage("升级啦！来获得更多的宠物吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());
        }
        else
        {
            // Looks the item up by message.petId, which getRandomPushMessage fills only when it
            // picks Pet.
            Item petItem = ItemManager.instance.GetItem(message.petId);
            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(petItem.itemId);
            mUI.spLogo.spriteName = petAttr.m_Config.smallLogo;
            PayConfigItem payItem = null;
            // An owned pet gets the upgrade wording; the next-level config is read only below
            // maxLevel, so a pet at maxLevel never asks for level maxLevel + 1.
            if (petItem.Count > 0)
            {
                SetMessage("升级啦！来升级您的宠物吧！", "升级");

                //设置付费项
                if (petItem.Level < petAttr.m_Config.maxLevel)
                {
                    PetLevelConfig cfg = PetManager.SharedPetManager().GetPetLevelConfig(petItem.itemId, petItem.Level + 1);
                    payItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                }
            }
            else
            {
                // An unowned pet gets the buy wording and its unlock pay config.
                SetMessage("升级啦！来使用新的宠物吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());

                //设置付费项
                payItem = PayConfigManager.getPayConfig(petAttr.m_Config.unlockPayConfigId);
            }
        }

        // Every pet variant uses the two-button layout.
        setButton(2);
    }

    void RefreshAsRole(bool isGift)
    {
        if (isGift)
        {
            // Role gifts reuse the pet gift sprite.
            mUI.spLogo.spriteName = "pet_gift";
            SetMessage("升级啦！来获得更多的角色吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());
        }
        else
        {
            Item roleItem = ItemManager.instance.GetItem(message.roleId);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
            // Roles take their logo from the item's spriteName, while pets, riders and skins take
            // it from their config's smallLogo.
            mUI.spLogo.spriteName = roleItem.spriteName;
            PayConfigItem payItem = null;
            if (roleItem.Count > 0)
            {
                // The same owned/unowned split as the pet branch, with roleAttr.maxLevel guarding
                // the next-level lookup.
                SetMessage("升级啦！来升级您的角色吧！", "升级");

                //设置付费项
                if (roleItem.Level < roleAttr.maxLevel)
                {
                    RoleLevelAttr cfg = RoleManager.instance.getRoleLevelAttr(roleItem.itemId, roleItem.Level + 1);
                    payItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                }
            }
            else
            {
                SetMessage("升级啦！来使用新的角色吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());

                //设置付费项
                payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
            }
        }
         
        setButton(2);
    }

    void RefreshAsProp()
    {
        // Prop needs no item lookup: the sprite, text and layout are all fixed.
        mUI.spLogo.spriteName = "pet_gift";
        SetMessage("升级啦！获取更多的道具吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());
        setButton(2);
    }

    void RefreshAsSkin()
    {
        Item skinItem = ItemManager.instance.GetItem(message.skinId);
        Skin skinAttr = RoleManager.instance.getSkin(skinItem.itemId);
        int ownerId = 0;
        int order = 0;
        // findSkinOwner returns the id of the role that owns the skin and writes the skin's index
        // in that role's skin list into order.
        ownerId = RoleManager.instance.findSkinOwner(skinItem.itemId, ref order);
        Item owner = ItemManager.instance.GetItem(ownerId);
        mUI.spLogo.spriteName = skinAttr.smallLogo; 
        PayConfigItem payItem = null;

        // Example: skin item 905 gives the tag "skingift_5"; DealAsSkin builds the same tag and
        // pays for it.
        string skinTag = "skingift_" + (skinItem.itemId - 900);
        // The plain skin unlock wording is used when the owner role is already owned or
        // HasChargeForTag is false for the tag; otherwise the role-bundle wording is shown and its
        // price is read from the tag's first charge entry.
        if (owner.Count > 0 || !PaymentManager.instance.HasChargeForTag(skinTag))     //如果角色已经获得或者皮肤专属礼包未购买
        {
            SetMessage("升级啦！来使用更炫酷的装扮吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());

            //设置付费项
            payItem = PayConfigManager.getPayConfig(skinAttr.unlockPayItemId);
        }
        else
        {
            SetMessage("升级啦！来使用更炫酷的角色吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());
            // Any exception while looking up the charge is swallowed; the message text set above
            // still shows.
            try
            {
                ChargeItem specialSkinCharge = PaymentManager.instance.FindChargeItemByTag(skinTag);
                if (specialSkinCharge != null && specialSkinCharge.content != null && specialSkinCharge.content.Count > 0)
                {
                    int chargeId = specialSkinCharge.content[0].chargeId;
                    chargeConfig chargeCfg = PaymentManager.instance.getChargeItem(chargeId);
                    if (chargeCfg != null)
                    {
                        payItem = new PayConfigItem();
                        // The money value is cast to int, which drops any fractional part.
                        payItem.priceInMoney = (int)chargeCfg.money;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        setButton(2);
    }

    void RefreshAsRider(bool isGift)
    {
        if (isGift)
        {
            mUI.spLogo.spriteName = "pet_gift";
            SetMessage("升级啦！来获得更多的坐骑吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());
        }
        else
        {
            Item riderItem = ItemManager.instance.GetItem(message.riderId);
            Rider riderAttr = RiderManager.instance.getRider(riderItem.itemId);
            mUI.spLogo.spriteName = riderAttr.smallLogo;
            PayConfigItem payItem = null;
            if (riderItem.Count > 0)
            {
                // The same owned/unowned split as pets, with the rider's maxLevel guarding the
                // next-level lookup.
                SetMessage("升级啦！来升级您的坐骑吧！", "升级");

                //设置付费项
                if (riderItem.Level < riderAttr.maxLevel)
                {
                    RiderLevelConfig cfg = RiderManager.instance.getRiderLevelCfg(riderItem.itemId, riderItem.Level + 1);
                    payItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                }
            }
            else
            {
                SetMessage("升级啦！来使用新的坐骑吧！", "立即" + UIUtil.GetBuyBtnTextNoSpace());

                //设置付费项
                payItem = PayConfigManager.getPayConfig(riderAttr.unlockPayItemId);
            }
        }

        setButton(2);
    }

    /// <summary>
    /// A count of 1 gives a single centred Continue button with no text or logo; any other value
    /// gives the two-button layout with text and logo shown.
    /// </summary>
    void setButton(int count)           //设置按键
    {
        if (count == 1)
        {
            mUI.btnOK.gameObject.SetActive(false);
            mUI.btnContinue.gameObject.transform.localPosition = Vector3.zero;
            mUI.labDesc.gameObject.SetActive(false);
            mUI.spLogo.gameObject.SetActive(false);
        }
        else
        {
            mUI.btnOK.gameObject.SetActive(true);
            // With the default posRight of (160, 0, 0), OK sits at x = -160 and Continue at x =
            // 160.
            mUI.btnOK.gameObject.transform.localPosition = mUI.posRight * -1;
            mUI.btnContinue.gameObject.transform.localPosition = mUI.posRight;
            mUI.labDesc.gameObject.SetActive(true);
            mUI.spLogo.gameObject.SetActive(true);
        }

    }

    void DealAsPet(bool isGift)
    {
        if (isGift)
        {
            // GiftUI handles the purchase; DealAsPetGiftResult closes the page only on success.
            GiftUI.Show(GiftType.宠物大礼包, DealAsPetGiftResult);
        }
        else {
            mPet = ItemManager.instance.GetItem(message.petId);
            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(mPet.itemId);
            // An owned pet pays for the next level straight away, with no confirmation dialog.
            if (mPet.Count > 0)
            {
                PetLevelConfig cfg = PetManager.SharedPetManager().GetPetLevelConfig(mPet.itemId, mPet.Level + 1);
                PayConfigItem upgradePayItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                PetUpgradeManager.dealPay(upgradePayItem, (ItemID)mPet.itemId, mPet.Level + 1, DealPetReason.Upgrade, PayPos.Level_End, false);
                return;
            }

            PayConfigItem payItem = PayConfigManager.getPayConfig(petAttr.m_Config.unlockPayConfigId);
            string tips = DataController.instance.GetAnnotateText(payItem, false);
            // An unowned pet first gets a confirmation dialog; only when it returns true does the
            // unlock payment run at the pet's m_InitLevel, through the payItem and petAttr locals
            // the delegate captures.
            NoticeUIParam param = NoticeUIParam.CreateParam("是否立即购买" + mPet.name, UIUtil.GetBuyBtnTextNoSpace(), tips, -1,
            delegate(bool result)
            {
                if (result)
                {
                    PetUpgradeManager.dealPay(payItem, (ItemID)mPet.itemId, petAttr.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.Level_End, false);
                }
            }
            );

            // Pet item ids start at 31, the same base getValidatePetId enumerates, so the image
            // index is 1-based; for example, item 33 gives "petegg/pet_3".
            string imgName = "petegg/pet_" + (mPet.itemId - 31 + 1).ToString();
            NoticeUI.Show(mPet.name, imgName, param);
        }
    }

    /// <summary>
    /// On success, unlocks mPet at its config's initial level using the payItem field.
    /// </summary>
    void onPayPetResult(bool result, int param1, int param2)
    {
        if (result)
        {
            PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(mPet.itemId);
            PetUpgradeManager.dealPay(payItem, (ItemID)mPet.itemId, petAttr.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.Level_End, false);
        }
    }

    /// <summary>
    /// After a successful gift purchase a tip is shown and the page closes; a failed purchase
    /// leaves it open.
    /// </summary>
    void DealAsPetGiftResult(bool result)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功购买宠物大礼包！");
            OnClose();
        }
    }

    void DealAsRole(bool isGift)
    {
        if (isGift)
        {
            // showType picks the gift panel: RoleGift_Classic opens the classic role gift, and
            // RoleGift_ALL opens the other role gift.
            if (showType == PushType.RoleGift_Classic)
            {
                GiftUI.Show(GiftType.人物经典礼包, DealRoleGiftResult);
            }
            else
            {
                GiftUI.Show(GiftType.人物礼包, DealRoleGiftResult);
            }
            
        }else
        {
            mRole = ItemManager.instance.GetItem(message.roleId);
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mRole.itemId);
            // An owned role pays for level + 1 at once; an unowned role goes through the confirm
            // dialog and unlocks at roleAttr.minLevel.
            if (mRole.Count > 0)
            {
                RoleLevelAttr cfg = RoleManager.instance.getRoleLevelAttr(mRole.itemId, mRole.Level + 1);
                PayConfigItem upgradePayItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                RoleUpgradeManager.dealPay(upgradePayItem, (ItemID)mRole.itemId, mRole.Level + 1, DealRoleReason.Upgrade, PayPos.Level_End, false);
                return;
            }

            PayConfigItem payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
            string tips = DataController.instance.GetAnnotateText(payItem, false);
            NoticeUIParam param = NoticeUIParam.CreateParam("是否立即购买" + mRole.name, UIUtil.GetBuyBtnTextNoSpace(), tips, -1,
            delegate(bool result)
            {
                if (result)
                {
                    RoleUpgradeManager.dealPay(payItem, (ItemID)mRole.itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.Level_End, false);
                }
            }
            );

            // Role ids start at 100, as in getValidateRoleId; for example, role 102 gives
            // "Avatar/bear_3".
            string imgName = "Avatar/bear_" + (message.roleId - 100 + 1);
            NoticeUI.Show(mRole.name, imgName, param);
        }
    }

    void onPayRoleResult(bool result, int param1, int param2)
    {
        if (result)
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mRole.itemId);
            RoleUpgradeManager.dealPay(payItem, (ItemID)mRole.itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.Level_End, false);
        }
    }

    void DealRoleGiftResult(bool result)
    {
        if (result)
        {
            // The tip text follows showType, matching the gift panel DealAsRole opened.
            if (showType == PushType.RoleGift_Classic)
            {
                UIManager.instance.showAlertTip("成功购买经典人物大礼包！");
            }
            else
            {
                UIManager.instance.showAlertTip("成功购买超级人物大礼包！");
            }
        
            OnClose();
        }
    }

    void DealAsProp()
    {
        // A pay intent is logged at Level_End before the payment started by the "propgift" tag;
        // DealPropGiftResult does nothing with the outcome, so the page stays as it is afterwards.
        LogSender.SaveIntentPayInfo(PayReason.Info, -99, -1, -1, PayPos.Level_End, "");
        PaymentManager.instance.StartPayByTag(-1, "propgift", 1, DealPropGiftResult);
    }

    void DealPropGiftResult(bool result, int param1, int param2)
    {
    }

    void DealAsSkin()
    {
        Item skinItem = ItemManager.instance.GetItem(message.skinId);
        Skin skinAttr = RoleManager.instance.getSkin(skinItem.itemId);
        int ownerId = 0;
        int order = 0;
        ownerId = RoleManager.instance.findSkinOwner(skinItem.itemId, ref order);
        Item owner = ItemManager.instance.GetItem(ownerId);
        string skinTag = "skingift_" + (skinItem.itemId - 900);
        // Same condition as RefreshAsSkin, so the action always matches the wording that was
        // shown.
        if (owner.Count > 0 || !PaymentManager.instance.HasChargeForTag(skinTag))     //如果角色已经获得或者皮肤专属礼包未购买
        {
            LogSender.SaveIntentPayInfo(PayReason.Info, skinItem.itemId, 1, -1, PayPos.Level_End, "");
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr(ownerId);
            int skinId = roleAttr.skinIds[order];
           PayConfigItem payItem = PayConfigManager.getPayConfig(skinAttr.unlockPayItemId);
            // Unlocks the skin at level 1 through its unlock pay config.
            SkinUpgradeManager.dealPay(payItem, (ItemID)skinItem.itemId, 1, DealSkinReason.Unlock, false);
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.Info, skinItem.itemId, 1, -2, PayPos.Level_End, "");
            // No result callback is passed; closing depends on OnItemCountAddEvent when the skin's
            // count changes.
            PaymentManager.instance.StartPayByTag(-1, skinTag, 1, null);
        }
    }

    void DealAsRider(bool isGift)
    {
        if (isGift)
        {
            GiftUI.Show(GiftType.坐骑礼包, DealRiderGiftResult);
        }
        else
        {
            mRider = ItemManager.instance.GetItem(message.riderId);
            Rider rider = RiderManager.instance.getRider(mRider.itemId);
            // An owned rider pays for the next level; an unowned rider gets the confirm dialog and
            // unlocks at rider.minLevel.
            if (mRider.Count > 0)
            {
                RiderLevelConfig cfg = RiderManager.instance.getRiderLevelCfg(mRider.itemId, mRider.Level + 1);
                PayConfigItem upgradePayItem = PayConfigManager.getPayConfig(cfg.upgradePayConfigId);
                RiderUpgradeManager.dealPay(upgradePayItem, (ItemID)mRider.itemId, mRider.Level + 1, DealRiderReason.Upgrade, PayPos.Level_End, false);
                return;
            }

            PayConfigItem payItem = PayConfigManager.getPayConfig(rider.unlockPayItemId);
            string tips = DataController.instance.GetAnnotateText(payItem, false);
            NoticeUIParam param = NoticeUIParam.CreateParam("是否立即购买" + mRider.name, UIUtil.GetBuyBtnTextNoSpace(), tips, -1,
            delegate(bool result)
            {
                if (result)
                {
                    RiderUpgradeManager.dealPay(payItem, (ItemID)mRider.itemId, rider.minLevel, DealRiderReason.Unlock, PayPos.Level_End, false);
                }
            }
            );

            // Rider ids start at 930, as in getValidateRiderId; for example, rider 932 gives
            // "petegg/rider_3".
            string imgName = "petegg/rider_" + (rider.itemId - 930 + 1);
            NoticeUI.Show(mRider.name, imgName, param);
        }
    }

    void onPayRiderResult(bool result, int param1, int param2)
    {
        if (result)
        {
            // On success, unlocks mRider at its minLevel using the payItem field.
            Rider rider = RiderManager.instance.getRider(mRider.itemId);
            RiderUpgradeManager.dealPay(payItem, (ItemID)mRider.itemId, rider.minLevel, DealRiderReason.Unlock, PayPos.Level_End, false);
        }
    }

    void DealRiderGiftResult(bool result)
    {
        if (result)
        {
            // A successful rider gift purchase shows a tip and closes the page.
            int riderCount = RiderManager.instance.RiderCount;
            UIManager.instance.showAlertTip("成功购买坐骑大礼包！");
            OnClose();
        }
    }

    public void OnBuy()
    {
        // The button click is logged before the purchase is routed.
        AldeniaManager.instance.logSender.SendPageLog(false, "账号升级界面", "立即购买按钮", "");
        string petName = "";          //标识 购买的物品类型
        // Routes by showType, not by a new roll, so the action matches the content RefreshPage
        // displayed.
        switch (showType)
        {
            case PushType.Pet:              //普通购买
                DealAsPet(false);
                break;
            case PushType.PetGift:          //宠物礼包
                DealAsPet(true);
                break;
            case PushType.Rider:
                DealAsRider(false);
                break;
            case PushType.RiderGift:
                DealAsRider(true);
                break;
            case PushType.Role:            //角色普通购买
                DealAsRole(false);
                break;
            case PushType.RoleGift_Classic:             //经典大礼包
                DealAsRole(true);
                break;
            case PushType.RoleGift_ALL:                 //超级大礼包
                DealAsRole(true);
                break;
            case PushType.Skin:                 //皮肤兑换
                DealAsSkin();             
                break;
            case PushType.Prop:                 //道具购买
                DealAsProp();
                break;
            case PushType.Random:               //没找到要推的内容
                OnClose();
                break;
        }
    }

    public PushType getRandomPushMessage()          //随机选择要推荐的内容，如果都获得了就不推
    {
        // Candidate list: each push type is added at most once and one is then picked at random.
        List<PushType> typeList = new List<PushType>();
        int roleId = getValidateRoleId();
        int petId = getValidatePetId();
        int riderId = getValidateRiderId();
        int skinId = getValidateSkinId();

        bool petAllGot = true;
        bool roleAllGot = true;
        bool riderAllGot = true;

        // Gift types are candidates as long as not every rider, pet or role is owned.
        riderAllGot = RiderManager.instance.isAllRiderGot();
        if(!riderAllGot)
        {
            typeList.Add(PushType.RiderGift);
        }

        petAllGot = PetManager.SharedPetManager().IsAllPetGot();
        if (!petAllGot)
        {
            typeList.Add(PushType.PetGift);
        }

        if (!RoleManager.instance.isAllRoleGot())
        {
            typeList.Add(PushType.RoleGift_ALL);
        }

        // The single-item types are candidates only when the helper returned a positive id and
        // that item is not owned.
        if (roleId > 0)                 //是否有人物可推
        {
            Item roleItem = ItemManager.instance.GetItem(roleId);
            if (!(roleItem.Count > 0))
            {
                typeList.Add(PushType.Role);        //没获得  可以购买 推荐
            }
        }

        if (petId > 0)                 //是否有宠物可推
        {
            Item petItem = ItemManager.instance.GetItem(petId);
            if (!(petItem.Count > 0))
            {
                typeList.Add(PushType.Pet);
            }
        }

        if (riderId > 0)                 //添加坐骑推荐
        {
            Item riderItem = ItemManager.instance.GetItem(riderId);
            if (!(riderItem.Count > 0))
            {
                typeList.Add(PushType.Rider);
            }
        }

        PushType result;
        // With no candidates the result is Random, which shows the one-button page and makes OnBuy
        // just close it.
        if (typeList.Count == 0)
        {
            //无推荐
            result = PushType.Random;
        }
        else
        {
            // Random.Range(0, 100) returns 0 to 99, of which 30 values are 70 or more, so Skin
            // wins 30% of the time when it is a candidate; otherwise each candidate has an equal
            // chance, for example one in three for RiderGift, PetGift and Pet.
            if (typeList.Contains(PushType.Skin) && Random.Range(0, 100) >= 70)           //如果里面存在皮肤推荐的话
            {
                result = PushType.Skin;                  //那么有百分之30的可能性推购买皮肤
            }
            else
            {
                result = typeList[Random.Range(0, typeList.Count)];
            }
        }

        // A fresh message gets only the chosen type's id; gift and Random results leave every id
        // at its default.
        message = new PushMessage();
        switch (result)
        {
            case PushType.Pet:
                message.petId = petId;
                break;
            case PushType.Role:
                message.roleId = roleId;
                break;
            case PushType.Rider:
                message.riderId = riderId;
                break;
            case PushType.Skin:
                message.skinId = skinId;
                break;

        }

        return result;
    }

    //当前角色未满级就推荐当前角色，否则从未满级的角色中随机选一个
    private int getValidateRoleId()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        RoleAttr currentRoleAttr = RoleManager.instance.getRoleAttr(roleId);
        // The current role is kept while it is below max level; otherwise a random role below max
        // level is chosen.
        if (!(ItemManager.instance.GetItem(roleId).Level < currentRoleAttr.maxLevel))
        {
            List<int> validateList = new List<int>();
            int roleCount = RoleManager.instance.getRoleCount();
            for (int i = 0; i < roleCount; ++i)
            {
                // Role indices 9 to 11 (ids 109 to 111) are left out of the random choice.
                if (i >= 9 && i <= 11)  //经典人物排除掉
                {
                    continue;
                }
                currentRoleAttr = RoleManager.instance.getRoleAttr(i + 100);
                if (ItemManager.instance.GetItem((ItemID)(i + 100)).Level < currentRoleAttr.maxLevel)
                {
                    validateList.Add(i + 100);
                }
            }
            // When every remaining role is at max level, the current role is returned anyway, so
            // the caller still gets a positive id and checks ownership itself.
            if (validateList.Count == 0)
            {
                return roleId;
            }
            return validateList[Random.Range(0, validateList.Count)];
        }
        else
        {
            return roleId;
        }
    }

    //从未获得的宠物中随机选一个，如果都获得了，从所有宠物中随机选一个
    private int getValidatePetId()
    {
        int petId = GameDataManager.getCurrentPetId();
        List<int> validateList = new List<int>();
        int petCount = PetManager.SharedPetManager().PetCount;
        for (int i = 0; i < petCount; ++i)
        {
            // Collects unowned pets from ids 31 to 31 + PetCount - 1; for example, with PetCount 4
            // and pets 31 and 33 owned, the result is 32 or 34.
            if (!(ItemManager.instance.GetItem((ItemID)(i + 31)).Count > 0))
            {
                validateList.Add(i + 31);
            }
        }
        // When every pet is owned, any pet may be returned, so a PetCount of at least one is
        // expected.
        if (validateList.Count == 0)
        {
            for (int i = 0; i < petCount; ++i)
            {
                validateList.Add(i + 31);
            }
        }
        return validateList[Random.Range(0, validateList.Count)];
    }

    private int getValidateSkinId()
    {
        // -1 when the game has no skins at all; getRandomPushMessage then has no skin id to store.
        if (!RoleManager.instance.HasSkin())
        {
            //游戏没有皮肤
            return -1;
        }

        int result = -1;
        int roleId = GameDataManager.getCurrentRoleId();
        // Tries the current role's unowned skins first.
        result = FindRoleValidateSkin(roleId);
        //推荐用的角色的皮肤

        int roleCount = RoleManager.instance.getRoleCount();
        if (result < 0)
        {
            for (int i = 0; i < roleCount; ++i)
            {
                // Then checks the other roles in id order and stops at the first role that still
                // has an unowned skin.
                if (100 + i != roleId)
                {
                    result = FindRoleValidateSkin(100 + i);
                    if (result > 0) break;
                }
            }

        }

        // When every skin is owned, picks uniformly from all skins of all roles.
        if (result < 0)
        {
            List<int> validateList = new List<int>();
            for (int i = 0; i < roleCount; ++i)
            {
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(100 + i);
                int count = roleAttr.skinIds.Count;
                for (int j = 0; j < count; ++j)
                {
                    // A skin's item id is 900 plus its entry in the role's skinIds.
                    validateList.Add(900 + roleAttr.skinIds[j]);
                }
            }

            result = validateList[Random.Range(0, validateList.Count)];
        }

        return result;
    }

    private int FindRoleValidateSkin(int roleId)
    {
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
        List<int> validateList = new List<int>();
        int count = roleAttr.skinIds.Count;
        for (int i = 0; i < count; ++i)
        {
            // Only skins whose item count is not positive count as available.
            if (!(ItemManager.instance.GetItem((ItemID)(900 + roleAttr.skinIds[i])).Count > 0))
            {
                validateList.Add(900 + roleAttr.skinIds[i]);
            }
        }
        if (validateList.Count == 0)
        {
            // -1 tells getValidateSkinId that this role has no unowned skin.
            return -1;
        }

        return validateList[Random.Range(0, validateList.Count)];
    }

    private int getValidateRiderId()
    {
        int riderId = GameDataManager.getCurrentRiderId();
        Rider rider = RiderManager.instance.getRider(riderId);
        // The current rider is kept only when its id is strictly above 930 and it is below max
        // level; otherwise an unowned rider from ids 930 to 930 + RiderCount - 1 is picked,
        // falling back to any rider.
        if ((riderId > 930) && ItemManager.instance.GetItem(riderId).Level < rider.maxLevel)
        {

            return riderId;
        }
        else
        {
            List<int> validateList = new List<int>();
            int riderCount = RiderManager.instance.RiderCount;
            for (int i = 0; i < riderCount; ++i)
            {
                if (!(ItemManager.instance.GetItem((ItemID)(i + 930)).Count > 0))
                {
                    validateList.Add(i + 930);
                }
            }
            if (validateList.Count == 0)
            {
                for (int i = 0; i < riderCount; ++i)
                {
                    validateList.Add(i + 930);
                }
            }
            return validateList[Random.Range(0, validateList.Count)];
        }
    }

    public void OnClose()
    {
        //新手引导中
        if (mBtnStartGuidStep != null && mBtnStartGuidStep.isShow())
        {
            return;
        }
        // Removes exactly the two listeners ShowPage added.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountAddEvent);
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgraded);
        UIManager.instance.HidePanel(PlayerLevelUPUI.Name, false);
        if (onCloseCallback != null)
        {
            // The caller's callback runs after the panel is hidden.
            onCloseCallback();
        }

        // Runs on every close that gets past the guide check, after onCloseCallback.
        LevelResultPanelV2 l = UIManager.instance.GetPanel(LevelResultPanelV2.Name).GetComponent<LevelResultPanelV2>();
        l.ShowUICallBackFalse();  //为了完成右下角任务的播放
        // The finger is hidden on close, but i_timeFinger is not reset, so the next showing
        // continues from the stored time.
        m_ContinueBtnFinger.gameObject.SetActive(false);
    }

    private void OnItemCountAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent changeEvent = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(changeEvent.itemId);
        bool success = false;

        // Events are ignored while the panel is inactive.
        if (this.gameObject.activeSelf)
        {
            // An item matches only when its tag and its id both agree with the id stored in
            // message for that kind.
            if (item.tag == "role" && item.itemId == message.roleId)
            {
                success = true;
            }
            else if (item.tag == "pet" && item.itemId == message.petId)
            {
                // The gained pet becomes the on-boat pet only when none is set (id below 0); the
                // rider branch below does the same with curRiderId.
                if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
                {
                    PetManager.SharedPetManager().m_OnBoatPetId = message.petId;
                }
                success = true;
            }
            else if (item.tag == "rider" && item.itemId == message.riderId)
            {
                if (RiderManager.instance.curRiderId < 0)
                {
                    RiderManager.instance.curRiderId = message.riderId;
                }
                success = true;
            }
            else if (item.tag == "skin" && item.itemId == message.skinId)
            {
                int ownerId = -1;
                int order = -1;
                // order starts at -1, so the skin selection below is skipped if findSkinOwner does
                // not write a valid index.
                ownerId = RoleManager.instance.findSkinOwner(message.skinId, ref order);
                Item owner = ItemManager.instance.GetItem(ownerId);
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(owner.itemId);
                if (roleAttr != null && order >= 0)
                {
                    // Selects the newly gained skin on its owning role.
                    roleAttr.SelectedSkin = order;
                }
                success = true;
            }
        }

        if (success)
        {
            //显示获得成功文本
            UIManager.instance.showAlertTip("获得 " + item.name + " x 1");

            OnClose();
        }
    }

    private void OnItemUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent changeEvent = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(changeEvent.itemId);
        bool success = false;
        bool sent = false;

        // Any upgrade of the pushed role, pet or rider sets sent and closes the page, whether or
        // not it reached max level.
        if (this.gameObject.activeSelf)
        {
            if (item.tag == "role" && item.itemId == message.roleId)
            {
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
                if (item.Level >= roleAttr.maxLevel)
                {
                    success = true;
                }
                sent = true;
            }
            else if (item.tag == "pet" && item.itemId == message.petId)
            {
                PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
                if (item.Level >= petAttr.m_Config.maxLevel)
                {
                    success = true;
                }
                sent = true;
            }
            else if (item.tag == "rider" && item.itemId == message.riderId)
            {
                Rider rider = RiderManager.instance.getRider(item.itemId);
                if (item.Level >= rider.maxLevel)
                {
                    success = true;
                }
                sent = true;
            }
        }

        if (sent)
        {
            //显示升级成功消息
            UIManager.instance.showAlertTip("成功升级 " + item.name);

            OnClose();
        }
    }

    /// <summary>
    /// Hint finger on the continue button, blinked by SetStartGameFinger and hidden by OnClose.
    /// </summary>
    public GameObject m_ContinueBtnFinger;
    /// <summary>
    /// The blinking runs only while this is true.
    /// </summary>
    public bool is_ShowStartGameFinger = false;
    public float i_TimeInterval = 2.0f;                 //间隔时间
    /// <summary>
    /// Blinking stops once cur_levelcount reaches this value; with the default 3, counts 0 to 2
    /// still blink.
    /// </summary>
    public int m_FingerLevel = 3;                       //三关之前 

    private float i_timeFinger = 0;     //前面时间

    /// <summary>
    /// Read in OnEnable, so it does not change while the panel stays enabled.
    /// </summary>
    int cur_levelcount = 0;

    void Update()
    {
        SetStartGameFinger();
    }

    void OnEnable()
    {
        // Reads the CONSUME_LEVEL item count once each time the panel is enabled.
        cur_levelcount = ItemManager.instance.GetItem(ItemID.CONSUME_LEVEL).Count;
    }

    void SetStartGameFinger()       //开启手指
    {
        // No blinking once the count reaches m_FingerLevel.
        if (cur_levelcount >= m_FingerLevel)
            return;
        
        if (is_ShowStartGameFinger)
        {
            if (!m_ContinueBtnFinger.gameObject.activeSelf)         //没激活
            {
                // Hidden → shown and shown → hidden both wait i_TimeInterval seconds of
                // accumulated deltaTime; with the default 2.0 the finger is on for about 2
                // seconds, then off for about 2.
                if (i_timeFinger >= i_TimeInterval)
                {
                    m_ContinueBtnFinger.gameObject.SetActive(true);
                    i_timeFinger = 0;
                }
                else
                {
                    i_timeFinger += Time.deltaTime;             
                }
            }
            else                        //如果激活就反转激活状态
            {

                if (i_timeFinger >= i_TimeInterval)
                {
                    m_ContinueBtnFinger.gameObject.SetActive(false);
                    i_timeFinger = 0;
                    
                }
                else
                {
                    i_timeFinger += Time.deltaTime;
                }
            }

        }
     
    }


}
