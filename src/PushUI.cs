/*
 * Shows a popup that offers one purchase: a role, pet, rider or skin, a gift bundle, or a prop
 * gift. It appears either on a resurrect page after the player dies or on a normal page. The
 * static Show and ShowPageAsPayDialog open the panel through UIManager and pass control to
 * ShowPage on the single stored instance. ShowPage pauses the game, subscribes to item events,
 * picks the push type and item, and then calls RefreshPage to fill in prices, the model or
 * texture, and the button layout. OnContinue and OnBuy start a resurrection, a payment or a close,
 * and item count and upgrade events redraw the page. OnClose unsubscribes and then resumes the
 * game, runs the game-over flow or returns to the menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PushUI : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager.ShowPanel and HidePanel; it must match the name the panel is
    /// registered under.
    /// </summary>
    public const string Name = "PushPanel";
    #region common
    public Camera cam;
    public PushUIInfo mUI;
    /// <summary>
    /// Fetched from the same GameObject in Awake. While it reports guiding, finger hints and button
    /// animations stay off, and OnClose leaves a resurrect page open.
    /// </summary>
    GuidManager mGuidManager;
    /// <summary>
    /// The push type actually displayed. ShowPage sets it and CheckCanPushRole can overwrite it.
    /// RefreshPage, OnBuy, OnGiftResult and OnItemCountEvent all branch on it.
    /// </summary>
    PushType mType = PushType.None;
    PushPageType mPageType;
    /// <summary>
    /// True only when the page is opened through ShowPageAsPayDialog. It skips the level
    /// push-message lookup, and OnClose then resumes the game instead of going to the game-over
    /// flow or the menu.
    /// </summary>
    bool isPayDialog = false;
    /// <summary>
    /// The item being offered. ShowPage clears it and then sets it from the chosen id, or to an
    /// empty Item when no id was found. The event handlers compare incoming item ids against it.
    /// </summary>
    Item mCurItem;
    /// <summary>
    /// When true, OnClose returns at once and the panel stays open.
    /// </summary>
    public bool test = false;
    /// <summary>
    /// Payment position handed to the dealPay calls in OnBuy. It is PushUI for normal pages and
    /// PushUIAfterDead for every other page type.
    /// </summary>
    PayPos mPagePos = PayPos.PushUI;
    /// <summary>
    /// Assigned in Awake. Show and ShowPageAsPayDialog dereference it right after
    /// UIManager.ShowPanel, so Awake must have run by then.
    /// </summary>
    static PushUI instance;
    /// <summary>
    /// Push data for the current page, either from PushManager.getPushItem or built by
    /// getRandomPushMessage. Its roleId, petId, riderId or skinId supplies the item id when the
    /// caller gives none. ShowPage resets it to null.
    /// </summary>
    PushMessage message;
    PetModelItem petModel;
    RiderModelItem riderModel;
    Dictionary<int, PetModelItem> petModels = new Dictionary<int, PetModelItem>();
    Dictionary<int, RiderModelItem> riderModels = new Dictionary<int, RiderModelItem>();
    Dictionary<int, GameObject> roleModels = new Dictionary<int, GameObject>();
    public int distance = 1000;
    /// <summary>
    /// The model GameObject currently parented under the model container. SetModelInfo and
    /// SetSprite destroy it before showing something else.
    /// </summary>
    GameObject model;
    /// <summary>
    /// testType, textPageType, testItemId and isWin are the inputs Test passes to Show. ShowPage
    /// also overwrites isWin, and OnClose passes it to GotoMenuScene.
    /// </summary>
    public PushType testType;
    public PushPageType textPageType;
    public int testItemId;
    public bool isWin;
    //复活购买道具 ，从普通购买道具处获取额外奖励
    bool isResurrectPropGift = false;
    /// <summary>
    /// Set by RefreshSkin (skinIndex also by RefreshPage) from RoleManager.findSkinOwner. OnBuy and
    /// OnGiftResult use them to find the owning role and the skin's slot in that role's skinIds.
    /// </summary>
    int skinRoleId = -1;
    int skinIndex = -1;

    /// <summary>
    /// Editor context-menu entry that opens the panel with the inspector test values.
    /// </summary>
    [ContextMenu("测试")]
    public void Test()
    {
        Show(textPageType, testType, testItemId, isWin);
    }
    void Awake()
    {
        instance = this;
        mGuidManager = GetComponent<GuidManager>();
        if (cam == null)
        {
            // Falls back to the camera found by hierarchy path when none is assigned in the
            // inspector.
            cam = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
        }
    }
    #endregion

    #region init ui
    /// <summary>
    /// Opens the panel. In activity game mode, a resurrect request for the TelCharge or RedPaper
    /// activity goes to that activity's own resurrect panel and returns without opening this one.
    /// For RedPaper the boss variant is used when ActivityManager reports a boss activity. Every
    /// other case falls through to the normal open.
    /// </summary>
    public static void Show(PushPageType pageType, PushType type = PushType.None, int itemId = -1, bool isWin=false, int depth=-1 )
    {
        // The coin and diamond purchase panels are closed first so they do not sit over the push
        // page.
        BuyDiamondUI.Hide();
        BuyCoinUI.Hide();
        GameModel curModel = (GameModel)GameDataManager.getVali(G_DataType.curGameModel);
        if (curModel == GameModel.Activity && pageType == PushPageType.Resurrect)
        {
            ActivityType aType = (ActivityType)GameDataManager.getVali(G_DataType.CurGameActivityType);
            switch (aType)
            {
                case ActivityType.TelCharge:
                    UITelChargeNewResurrectPanel.Show();
                    return;
                case ActivityType.RedPaper:
                    //特殊处理Boss红包活动
                    if(ActivityManager.Instance.IsBossActivity)
                    {
                        UIBossActivityResurrectionPanel.Show();
                    }
                    else
                    {
                        UIRedPaperResurrectPanel.Show();
                    }
                    return;
            }
        }
        // A negative depth means "place above the current top panel". For example, a top panel z
        // of 1200 gives a depth of 1700.
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(pageType, type, itemId, isWin);
    }

    public static void Hide(bool destroy = false)
    {
        UIManager.instance.HidePanel(Name, destroy);
    }

    void ShowCloseBtn()
    {
        mUI.rlClose.SetActive(true);
    }

    /// <summary>
    /// Opens a normal page in pay-dialog mode with isWin false. If the instance exists and is
    /// already active, the call does nothing, so an open push page is never replaced by it.
    /// </summary>
    public static void ShowPageAsPayDialog(PushType type, int itemId, int depth= -1)
    {
        if(instance != null && instance.gameObject.activeSelf)
        {
            return;
        }
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(PushPageType.Normal, type, itemId, false, true);
    }

    /// <summary>
    /// Sets up one page: pay position, pause, event listeners, and the choice of push type and
    /// item. It then renders through RefreshPage and finally writes the PushManager notice text.
    /// The choice runs in three stages: forced resurrect offers, push-message or random fallback,
    /// and a last validation.
    /// </summary>
    void ShowPage(PushPageType pageType, PushType type, int itemId, bool isWin= false,bool isPayDialog=false)
    {
        #region 初始化
        if (pageType == PushPageType.Normal)
        {
            mPagePos = PayPos.PushUI;
        }
        else
        {
            mPagePos = PayPos.PushUIAfterDead;
        }

        this.isWin = isWin;

        // Game state is saved and paused here. OnClose resumes it only in pay-dialog mode; the
        // other close paths go to the game-over flow or the menu.
        LTUIInterface.instance.SaveGameStateAndPause();
        this.isPayDialog = isPayDialog;
        isResurrectPropGift = false;
        // Listeners are added on every call and removed only by OnClose's non-guided branch, so
        // each ShowPage needs a matching OnClose.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountEvent);
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        mCurItem = null;
        message = null;

        mPageType = pageType;

        int gameLevelType = GameDataManager.getVali(G_DataType.GameLevelType);
        bool validGameLevel = false;
        // The resurrect page also hides the pause panel, stores the run score with bonuses in
        // G_DATA_SCORE and reports it to RankManager before choosing an offer.
        if (mPageType == PushPageType.Resurrect)
        {
            DebugLog.SendPageLog(PageIDs.Relive);
            UIManager.instance.HidePanel("GamePausePanel");
            GameDataManager.setVal(G_DataType.G_DATA_SCORE, LTUIInterface.instance.GetPlayerRunScoreWithAdd());
            RankManager.instance.HandlePlayerScoreOnDie(null);
            BuyDiamondUI.Hide();
            BuyCoinUI.Hide();
            int roleId = GameDataManager.getCurrentRoleId();
            Item roleItem = ItemManager.instance.GetItem(roleId);
            // When the current role's item is id 100 at level 1, the offer is forced to role 100
            // and the guide advances a step. This branch skips OnPlayerDie and the resurrect ad.
            if (roleItem.itemId == 100 && roleItem.Level == 1)
            {
                type = PushType.Role;
                itemId = 100;
                validGameLevel = true;
                mGuidManager.ShowNextStep();
            }
            else
            {
                LTUIInterface.instance.OnPlayerDie();
                // In a challenge level (non-negative level type) whose model level type is 10,
                // holding none of items 806 or 807 forces a prop gift. isResurrectPropGift makes a
                // successful purchase grant a free resurrect in OnGiftResult.
                if (gameLevelType >= 0)
                {
                    ModelLevelMessage msg = ModelLevelManager.instance.getModelLevelMessage();
                    if (msg.levelType == 10
                        && ItemManager.instance.GetItem(ItemID.Item_806).Count <= 0
                        && ItemManager.instance.GetItem(ItemID.Item_807).Count <= 0)
                    {
                        type = PushType.Prop;
                        validGameLevel = true;
                        isResurrectPropGift = true;
                    }
                }

                // Without the prop gift, a current role below max level forces its upgrade offer.
                // validGameLevel then makes the push-message lookup below be skipped.
                if (!isResurrectPropGift)
                {
                    RoleAttr curRoleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
                    if (roleItem.Level < curRoleAttr.maxLevel)
                    {
                        type = PushType.Role;
                        itemId = roleItem.itemId;
                        validGameLevel = true;
                    }
                }
                if (!mGuidManager.isGuiding())
                {
                    UIUtil.ShowInitAdByPosition(UIPositionAdID.死亡复活界面);
                }
            }
        }
        else
        {
            DebugLog.SendPageLog(PageIDs.NoRelive);
        }


        // The fallback runs only when nothing was forced and the caller's type is None, the id is
        // not positive, or ValidateTypeAndItem rejects the pair. ValidateTypeAndItem accepts gift
        // and prop types with any id.
        if (!validGameLevel && (type == PushType.None || itemId <= 0 || !ValidateTypeAndItem(type, itemId)))
        {
            // A push message is looked up only in challenge levels and never for pay dialogs.
            // Otherwise message stays null and the caller's type is used.
            if (gameLevelType >= 0 && !isPayDialog)
            {
                message = PushManager.getPushItem(gameLevelType, isWin, pageType == PushPageType.Resurrect);
            }

            // When the message's offered pet, role or rider is already owned, the offer moves to
            // the player's current one of that kind, but only if that one can still level up.
            if (message != null)
            {
                type = message.calcType();

                switch (type)
                {
                    case PushType.Pet:
                        if (ItemManager.instance.GetItem(message.petId).Count > 0)
                        {
                            int curPetId = GameDataManager.getCurrentPetId();
                            PetAttribute curPetAttr = PetManager.SharedPetManager().GetPetAttribute(curPetId);
                            if (ItemManager.instance.GetItem(curPetId).Level < curPetAttr.m_Config.maxLevel)
                            {
                                message.petId = curPetId;
                            }
                        }
                        break;
                    case PushType.Role:
                        if (ItemManager.instance.GetItem(message.roleId).Count > 0)
                        {
                            int curRoleId = GameDataManager.getCurrentRoleId();
                            RoleAttr curRoleAttr = RoleManager.instance.getRoleAttr(curRoleId);
                            if (ItemManager.instance.GetItem(curRoleId).Level < curRoleAttr.maxLevel)
                            {
                                message.roleId = curRoleId;
                            }
                        }
                        break;
                    case PushType.Rider:
                        if (ItemManager.instance.GetItem(message.riderId).Count > 0)
                        {
                            int curRiderId = GameDataManager.getCurrentRiderId();
                            Rider curRider = RiderManager.instance.getRider(curRiderId);
                            if (ItemManager.instance.GetItem(curRiderId).Level < curRider.maxLevel)
                            {
                                message.riderId = curRiderId;
                            }
                        }
                        break;
                }
            }
            else
            {
                // Without a message, a Random request is resolved here. getRandomPushMessage also
                // builds the message that the id lookup below reads.
                if (type == PushType.Random)
                {
                    type = getRandomPushMessage();
                }

            }

            // For each item kind the id comes from three sources in turn: the caller's id if
            // positive, then the message's id, then a random candidate when the tag does not
            // match. Example: Pet with itemId -1 and no message gives -1, and getValidatePetId
            // then picks one.
            mType = type;
            switch (mType)
            {
                case PushType.Role:
                    if (itemId <= 0) itemId = message != null ? message.roleId : -1;
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "role")
                    {
                        itemId = getValidateRoleId();
                    }
                    break;
                case PushType.Pet:
                    if (itemId <= 0) itemId = message != null ? message.petId : -1;
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "pet")
                    {
                        itemId = getValidatePetId();
                    }
                    break;
                case PushType.Rider:
                    if (itemId <= 0) itemId = message != null ? message.riderId : -1;
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "rider")
                    {
                        itemId = getValidateRiderId();
                    }
                    break;
                case PushType.Skin:
                    if (itemId <= 0) itemId = message != null ? message.skinId : -1;
                    if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "skin")
                    {
                        itemId = getValidateSkinId();
                    }
                    break;
            }
        }
        else
        {
            // Forced choices and valid caller choices are used unchanged.
            mType = type;
        }

        #endregion
        // Last safety net. If the pair still fails validation, a fresh random type is drawn, and
        // its id is read from the message that getRandomPushMessage just replaced.
        if (!ValidateTypeAndItem(type, itemId))
        {
            mType = getRandomPushMessage();
            itemId = getValidateItemId();
        }
        if (itemId > 0)
        {
            mCurItem = ItemManager.instance.GetItem(itemId);
        }
        // Gift bundles have no single item. Their id is cleared, so the role-swap check below sees
        // a negative id.
        if (mType == PushType.PetGift || mType == PushType.RiderGift
            || mType == PushType.RoleGift_ALL || mType == PushType.RoleGift_Classic)
        {
            itemId = -1;
        }


        //检测是否可以更换角色升级
        if (ValidateTypeAndItem(mType, itemId))
        {
            //当常规升级角色时，允许自动推荐角色
            bool popRole = false;
            // For an owned pet, rider or skin, CheckCanPushRole replaces the offer with the
            // current role's upgrade when that role is below max level. It changes mType and
            // mCurItem as a side effect.
            switch (mType)
            {
                case PushType.Role:
                    RoleAttr roleAttr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
                    if (mCurItem.Level >= roleAttr.maxLevel)
                    {
                        popRole = true;
                    }
                    break;
                case PushType.Pet:
                    if (mCurItem.Count > 0)
                    {
                        popRole = !CheckCanPushRole();
                    }
                    break;
                case PushType.Rider:
                    if (mCurItem.Count > 0)
                    {
                        popRole = !CheckCanPushRole();
                    }
                    break;
                case PushType.Skin:
                    if (mCurItem.Count > 0)
                    {
                        popRole = !CheckCanPushRole();
                    }
                    break;
                case PushType.Random:
                    popRole = !CheckCanPushRole();
                    break;
            }
        }
        if (mCurItem == null)
        {
            mCurItem = new Item();//防止curItem为空，导致刷新出错
        }
        // RefreshPage must run before SetMessage. SetButton, called inside it, decides which note
        // container is active, and SetMessage writes into whichever one is active.
        RefreshPage();
        SetMessage(PushManager.getPushNotice(mType, mCurItem.itemId, mCurItem == null ? -1 : mCurItem.Level).message);
    }

    /// <summary>
    /// When the current role can still level up, this switches the page to that role's upgrade by
    /// rewriting mType and mCurItem, and returns true. Otherwise it leaves both unchanged.
    /// </summary>
    bool CheckCanPushRole()
    {
        if (CheckRoleLevel())
        {
            mType = PushType.Role;
            mCurItem = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the current role's item level is below the maxLevel in its RoleAttr.
    /// </summary>
    bool CheckRoleLevel()
    {
        int curRoleId = GameDataManager.getCurrentRoleId();
        Item item = ItemManager.instance.GetItem(curRoleId);
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(curRoleId);
        return item.Level < roleAttr.maxLevel;
    }

    /// <summary>
    /// Returns the message id for mType, or -1 for gift, prop and other types. It reads message
    /// without a null check, so it is called only after getRandomPushMessage has set one.
    /// </summary>
    int getValidateItemId()
    {
        int curItemId = -1;
        switch (mType)
        {
            case PushType.Role:
                curItemId = message.roleId;
                break;
            case PushType.Pet:
                curItemId = message.petId;
                break;
            case PushType.Rider:
                curItemId = message.riderId;
                break;
            case PushType.Skin:
                curItemId = message.skinId;
                break;
        }
        return curItemId;
    }

    /// <summary>
    /// Role, Pet, Rider and Skin need a non-negative id whose item tag matches the kind; for
    /// example (Pet, 40) passes only if item 40 is tagged "pet". Random always fails, and every
    /// other type passes whatever the id.
    /// </summary>
    bool ValidateTypeAndItem(PushType type, int itemId)
    {
        switch (type)
        {
            case PushType.Role:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "role")
                {
                    return false;
                }
                break;
            case PushType.Pet:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "pet")
                {
                    return false;
                }
                break;
            case PushType.Rider:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "rider")
                {
                    return false;
                }
                break;
            case PushType.Skin:
                if (itemId < 0 || ItemManager.instance.GetItem(itemId).tag != "skin")
                {
                    return false;
                }
                break;
            case PushType.Random:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Renders the page in three passes. It sets finger hints, derives curPayItem from mType, and
    /// fills the two pay buttons for the page type. It then shows the model or gift texture, which
    /// sets the button count.
    /// </summary>
    void RefreshPage()
    {
        if (!mGuidManager.isGuiding())
        {
            // Outside guidance, both finger hints follow the DataController setting. During
            // guidance, the button animations and hints are switched off.
            mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
            mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
        }
        else
        {
            //如果正在引导，则应禁用其他动画及引导指示
            Animator btnContinueAnima = mUI.mBottom.btnContinue.GetComponent<Animator>();
            Animator btnBuyAnima = mUI.mBottom.btnBuy.GetComponent<Animator>();
            if (btnContinueAnima != null)
            {
                btnContinueAnima.enabled = false;
            }
            if (btnBuyAnima != null)
            {
                btnBuyAnima.enabled = false;
            }
            mUI.rlFinger.SetActive(false);
            mUI.rlFinger2.SetActive(false);
        }
        // The upgrade-count badge is hidden on every refresh; RefreshRole shows it again for an
        // owned role that can level up.
        mUI.mBottom.rlNum.SetActive(false);//默认不显示升级数量
        mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
        // curPayItem stays null for the gift and prop types, so the second pay button shows plain
        // text; SetSprite later overwrites that text.
        PayConfigItem curPayItem = null;
        switch (mType)
        {
            case PushType.Pet:
                PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(mCurItem.itemId);
                curPayItem = PayConfigManager.getPayConfig(petAttr.m_Config.unlockPayConfigId);
                break;
            case PushType.Rider:
                Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
                curPayItem = PayConfigManager.getPayConfig(rider.unlockPayItemId);
                break;
            // The role price depends on ownership. An unowned role uses its unlock config, and an
            // owned role below max uses the upgrade config of the next level; for example level 3
            // of 5 reads level 4's config. A maxed role leaves the price null.
            case PushType.Role:
                Item roleItem = ItemManager.instance.GetItem(mCurItem.itemId);
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleItem.itemId);
                if (roleItem.Count <= 0)
                {
                    curPayItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
                }
                else
                {
                    if (roleItem.Level < roleAttr.maxLevel)
                    {
                        RoleLevelAttr roleLevelAttr = RoleManager.instance.getRoleLevelAttr(roleItem.itemId, roleItem.Level + 1);
                        curPayItem = PayConfigManager.getPayConfig(roleLevelAttr.upgradePayConfigId);
                    }
                }
                break;
            // The skin price normally comes from the skin's unlock config. When the owning role is
            // not owned and a charge exists for the tag "skingift_" plus the skin id, the price
            // becomes a bare item carrying only the money of the first charge entry.
            case PushType.Skin:
                Skin skin = RoleManager.instance.getSkin(mCurItem.itemId);
                curPayItem = PayConfigManager.getPayConfig(skin.unlockPayItemId);
                int roleId = RoleManager.instance.findSkinOwner(mCurItem.itemId, ref skinIndex);
                Item roleItem2 = ItemManager.instance.GetItem(roleId);


                string skinGiftTag = "skingift_" + skin.id;
                if (roleItem2.Count <= 0
                    && PaymentManager.instance.HasChargeForTag(skinGiftTag))
                {
                    curPayItem = null;
                    // If the charge lookup throws, curPayItem stays null and the button shows its
                    // message without a price.
                    try
                    {
                        ChargeItem skinGiftChargeItem = PaymentManager.instance.FindChargeItemByTag(skinGiftTag);
                        if (skinGiftChargeItem != null
                            && skinGiftChargeItem.content != null
                            && skinGiftChargeItem.content.Count > 0)
                        {
                            int chargeId = skinGiftChargeItem.content[0].chargeId;
                            chargeConfig cfg = PaymentManager.instance.getChargeItem(chargeId);
                            if(cfg != null)
                            {
                                curPayItem = new PayConfigItem();
                                curPayItem.priceInMoney = (int)cfg.money;
                            }
                        }
                    }
                    catch(Exception e)
                    {

                    }
                }
                else
                {
                    curPayItem = PayConfigManager.getPayConfig(skin.unlockPayItemId);
                }

                break;
        }

        // The resurrect button price comes from getResurrectCost, in diamonds or coins. It becomes
        // free when CanFreeResurrect is true, a free-resurrect item is held or the price is zero.
        // Otherwise VIPManager.canResurrect makes it free with the VIP label.
        if (mPageType == PushPageType.Resurrect)
        {
            PayConfigItem resurrectItem = new PayConfigItem();

            // If the cost currency is neither diamond nor coin, the item carries no price and the
            // button shows just its label.
            ItemID resurrectItemId;
            int price = LTUIInterface.instance.getResurrectCost(out resurrectItemId);
            if (resurrectItemId == ItemID.Diamond)
            {
                resurrectItem.priceInDiamond = price;
            }
            else if (resurrectItemId == ItemID.Coin)
            {
                resurrectItem.priceInCoin = price;
            }
            string message = "立即复活";
            if (LTUIInterface.instance.CanFreeResurrect()
                || ItemManager.instance.GetItem(ItemID.FreeResurrectItem).Count > 0
                || price == 0)
            {
                // An empty PayConfigItem has no coin, diamond, money or fragment price, so
                // RefreshPayInfof falls through to SetPayNormal and shows only the label.
                resurrectItem = new PayConfigItem();
                message = "免费复活";
            }
            else if(VIPManager.canResurrect())
            {
                resurrectItem = new PayConfigItem();
                message = "VIP免费复活";
            }


            RefreshPayInfof(resurrectItem,
                message,
                "继续游戏",
                mUI.mBottom.mPay, true, true);
 
            // On the resurrect page, an owned role's upgrade button shows no price. Other offers
            // go through RefreshPayInfof2 with showPrice false, which can still write the price
            // into the label.
            if (mType == PushType.Role && mCurItem.Count > 0)
            {
                RefreshPayInfof(curPayItem, 
                    "升  级", "", mUI.mBottom.mPay2, false, false);
            }
            else
            {
                RefreshPayInfof2(curPayItem,
                    UIUtil.getPushBuyBtnText(),
                    "", mUI.mBottom.mPay2, false, true);
            }
        }
        else
        {
            // On a normal page the first button is always plain continue text. The second shows
            // prices for the upgrade or purchase.
            RefreshPayInfof(null, "继续游戏", "继续游戏", mUI.mBottom.mPay, false, true);
            if (mType == PushType.Role && mCurItem.Count > 0)
            {
                RefreshPayInfof(curPayItem,
                    "前往升级", "升级", mUI.mBottom.mPay2, true, false);
            }
            else
            {
                RefreshPayInfof2(curPayItem,
                    UIUtil.getPushBuyBtnText(),
                    "拥有", mUI.mBottom.mPay2, true, true);
            }
        }


        // The visual step runs after the pay buttons. Single items load a model, while bundles
        // load a texture through SetSprite with one button when everything is owned and two
        // otherwise.
        switch (mType)
        {
            case PushType.Pet:
                RefreshPet();
                break;
            case PushType.Rider:
                RefreshRider();
                break;
            case PushType.Role:
            
                RefreshRole();
                break;
            case PushType.Skin:
                RefreshSkin();
                break;
            case PushType.PetGift:
                mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
                if (PetManager.SharedPetManager().IsAllPetGot())
                {
                    SetSprite("petgift", 1);
                }
                else
                {
                    SetSprite("petgift", 2);
                }
                break;
            case PushType.RiderGift:
                mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
                if (RiderManager.instance.isAllRiderGot())
                {
                    SetSprite("ridergift", 1);
                }
                else
                {
                    SetSprite("ridergift", 2);
                }
                break;
            case PushType.RoleGift_Classic:
                mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
                if (RoleManager.instance.isAllClassicRoleGot())
                {
                    SetSprite("rolegift", 1);
                }
                else
                {
                    SetSprite("rolegift", 2);
                }
                break;
            case PushType.RoleGift_ALL:
                mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
                if (RoleManager.instance.isAllRoleGot())
                {
                    SetSprite("rolegift_all", 1);
                }
                else
                {
                    SetSprite("rolegift_all", 2);
                }
                break;
            case PushType.Prop:
                mUI.mBottom.labBuyTitle.text = UIUtil.getPushBuyBtnText();
                SetSprite("propgift", 2);
                break;
        }


    }

    /// <summary>
    /// Persisted counter. OnContinue increments it on a normal page and OnBuy resets it to 0 on a
    /// normal page. CheckButton compares it with the swap threshold.
    /// </summary>
    int ClickChanllageTimes
    {
        get
        {
            return PlayerUtils.GetInt("ClickChanllageTimes_pushUI", 0);
        }
        set
        {
            PlayerUtils.Save("ClickChanllageTimes_pushUI", value);
        }
    }

    /// <summary>
    /// Picks the button layout. The buy and continue sprites and positions are swapped when
    /// DataController allows a position change, the counter reaches ChangeButtonAfterTimes (default
    /// 5), the page is normal and change is true. For example, 5 continues with a threshold of 5
    /// gives the swapped layout.
    /// </summary>
    void CheckButton(bool change, int showButtonCount)
    {
        if (DataController.instance.ChangeButtonPosition(true)
            && ClickChanllageTimes >= DataController.instance.ChangeButtonAfterTimes(5)
            && mPageType == PushPageType.Normal
            && change
            )
        {
            UIUtil.SetButtonSprite(mUI.mBottom.btnBuy, mUI.mBottom.spBtnBuy, "btn_tran");
            UIUtil.SetButtonSprite(mUI.mBottom.btnContinue, mUI.mBottom.spBtnContinue, "tongyong_huangseanniu");
            mUI.mBottom.btnBuy.transform.localPosition = mUI.mBottom.rightPos;
            // rightPos times -1 mirrors the right-hand position across the bar's centre.
            mUI.mBottom.btnContinue.transform.localPosition = mUI.mBottom.rightPos * -1;
        }
        else
        {
            UIUtil.SetButtonSprite(mUI.mBottom.btnBuy, mUI.mBottom.spBtnBuy, "tongyong_huangseanniu");
            UIUtil.SetButtonSprite(mUI.mBottom.btnContinue, mUI.mBottom.spBtnContinue, "btn_tran");
            mUI.mBottom.btnBuy.transform.localPosition = mUI.mBottom.rightPos * -1;
            mUI.mBottom.btnContinue.transform.localPosition = mUI.mBottom.rightPos;
        }

    }

    /// <summary>
    /// For role bundles the button count follows ownership of all or all classic roles, and the
    /// gift model is shown. For a single role, a maxed role gets only continue; otherwise two
    /// buttons, and an owned role's buy label and badge become an upgrade.
    /// </summary>
    void RefreshRole()
    {

        if (mType == PushType.RoleGift_Classic || mType == PushType.RoleGift_ALL)
        {
            bool isAllRoleGot = true;
            if (mType == PushType.RoleGift_ALL)
            {
                isAllRoleGot = RoleManager.instance.isAllRoleGot();
            }
            else
            {
                isAllRoleGot = RoleManager.instance.isAllClassicRoleGot();
            }

            if (isAllRoleGot)
            {
                SetButton(1);
            }
            else
            {
                SetButton(2);
            }
            SetRoleModel(-1, -1);
        }
        else
        {
            RoleAttr curRoleAttr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
            SetRoleModel(mCurItem.itemId, -1);
            if (mCurItem.Level >= curRoleAttr.maxLevel)
            {
                SetButton(1);
            }
            else
            {
                if (mCurItem.Count > 0)
                {
                    mUI.mBottom.labBuyTitle.text = "升  级";
                    mUI.mBottom.rlNum.SetActive(true);
                    // The badge shows how many levels remain. For example, maxLevel 10 at level 7
                    // shows 3.
                    mUI.mBottom.labNum.text = (curRoleAttr.maxLevel - mCurItem.Level).ToString();
                    ChannelUIController.CheckCanShowDot(mUI.mBottom.rlNum);	
                }
                SetButton(2);
            }
        }
    }

    /// <summary>
    /// A negative roleId loads the role gift model. Otherwise the role model for that skin index is
    /// used, placed at rolePos when it is a prefab, or at defaultRolePos as a default object
    /// switched to texture display.
    /// </summary>
    void SetRoleModel(int roleId, int skinId)
    {
        GameObject tempModel = null;
        PosInfo tempPos=null;
        if (roleId < 0)
        {
            tempModel = RoleManager.instance.getRoleGiftModel();
            tempPos = mUI.rolePos;
        }
        else
        {
            RoleModelItem roleModel = RoleManager.instance.getRoleModel(roleId, skinId, false);
            if (roleModel.isPrefab)
            {
                tempModel = roleModel.prefab;
                tempPos = mUI.rolePos;
            }
            else
            {
                tempModel = roleModel.defaultObj.gameObject;
                tempPos = mUI.defaultRolePos;
                roleModel.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
            }
        }
        // The hidePhoneAndGun message is sent with DontRequireReceiver, so models without that
        // handler are left unchanged.
        tempModel.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);
        SetModelInfo(tempModel, tempPos);
    }

    /// <summary>
    /// PetGift counts as owned only when every pet item from id 31 up to 31+PetCount-1 has a count
    /// above zero. A single pet shows continue only when it is already owned.
    /// </summary>
    void RefreshPet()
    {
        if (mType == PushType.PetGift)
        {
            int count = PetManager.SharedPetManager().PetCount;
            bool isGot = true;
            for (int i = 0; i < count; i++)
            {
                if (ItemManager.instance.GetItem((ItemID)31 + i).Count <= 0)
                {
                    isGot = false;
                    break;
                }
            }
            if (isGot)
            {
                SetButton(1);
            }
            else
            {
                SetButton(2);
            }
            SetPetModel(-1);
        }
        else
        {
            SetPetModel(mCurItem.itemId);
            if (mCurItem.Count > 0)
            {
                SetButton(1);
            }
            else
            {
                SetButton(2);
            }
        }
    }

    /// <summary>
    /// loadPetModel2 is called with -1 for the bundle. Prefabs go to petModelPos; default objects
    /// go to defaultPetPos and are asked to show as texture before the idle animation.
    /// </summary>
    void SetPetModel(int petId)
    {
        petModel = PetModelManager.SharedPetModelManager().loadPetModel2(petId);

        GameObject tempModel = null;
        PosInfo tempPos = null;
        if (petModel.isPrefab)
        {
            tempModel = petModel.prefab;
            tempPos = mUI.petModelPos;
        }
        else
        {
            tempModel = petModel.defaultObj.gameObject;
            tempPos = mUI.defaultPetPos;
            petModel.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
        }

        if (tempModel != null)
        {
            tempModel.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
        }
        SetModelInfo(tempModel, tempPos);
    }

    /// <summary>
    /// Same as the pet case with rider item ids starting at 930 and RiderCount of them. An owned
    /// single rider gets only the continue button.
    /// </summary>
    void RefreshRider()
    {
        if (mType == PushType.RiderGift)
        {
            int count = RiderManager.instance.RiderCount;
            bool isGot = true;
            for (int i = 0; i < count; i++)
            {
                if (ItemManager.instance.GetItem((ItemID)930 + i).Count <= 0)
                {
                    isGot = false;
                    break;
                }
            }
            if (isGot)
            {
                SetButton(1);
            }
            else
            {
                SetButton(2);
            }
            SetRiderModel(-1);
        }
        else
        {
            Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
            SetRiderModel(mCurItem.itemId);
            if (mCurItem.Count > 0)
            {
                SetButton(1);
            }
            else
            {
                SetButton(2);
            }
        }
    }

    /// <summary>
    /// Prefab riders use riderModelPos and default objects use defaultRiderPos. PlaySelectAnima is
    /// sent to the model before it is placed.
    /// </summary>
    void SetRiderModel(int riderId)
    {
        riderModel = RiderModelManager.Instance.loadRiderModel(riderId);

        GameObject tempModel = null;
        PosInfo tempPos=null;
        if (riderModel.isPrefab)
        {
            tempModel = riderModel.prefab;
            tempPos = mUI.riderModelPos;
        }
        else
        {
            tempModel = riderModel.defaultObj.gameObject;
            tempPos = mUI.defaultRiderPos;
            riderModel.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
        }
        if (tempModel != null)
        {
            tempModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }

        SetModelInfo(tempModel, tempPos);
    }

    /// <summary>
    /// Resets and then refills skinIndex and skinRoleId from the skin's owner. The model is that
    /// role wearing the skin, and owning the skin leaves only the continue button.
    /// </summary>
    void RefreshSkin()
    {
        skinIndex = -1;
        skinRoleId = -1;
        int roleId = RoleManager.instance.findSkinOwner(mCurItem.itemId, ref skinIndex);
        skinRoleId = roleId;
        SetRoleModel(roleId, skinIndex);
        if (mCurItem.Count >= 1)
        {
            SetButton(1);
        }
        else
        {
            SetButton(2);
        }
    }

    void BackFromResurrect()
    {
        CallBack_Void call = null;
        // The run panels are hidden before any result screen. The model-level panel is hidden with
        // the flags true and false.
        UIManager.instance.HidePanel("BearGameRunPanel");
        UI_ModelLevelGamePanel.Hide(true, false);
        GameModel curModel = (GameModel)GameDataManager.getVali(G_DataType.curGameModel);
        // In fly mode the weapon panel is shown first, and the results flow runs when it calls
        // back.
        if (curModel == GameModel.Fly)
        {
            WeaponFrom from = WeaponFrom.ENDLESS;
            int id = GameDataManager.getVali(G_DataType.endlessModelId);
            // call is always null at this point, so the callback is always created. It runs
            // DealClose only when the weapon panel calls back.
            if (call == null) call = () =>
            {
                DealClose();
            };
            UIWeaponPanel.Show(from, id, call);
        }
        else
        {
            DealClose();
        }
    }

    void DealClose()
    {
        // A non-negative level type means a challenge level: record the failure and show its
        // result. Otherwise the fly or normal game-over screen is shown and the score saved.
        if (GameDataManager.getVali(G_DataType.GameLevelType) >= 0)
        {
            int curModelLevel = GameDataManager.getVali(G_DataType.LevelModelChallengeId);
            // The failure result's targetPoint feeds gameOverAndGetReward, and the panel values
            // are reset before TryShowResult shows the reward.
            ChallengeFailedResultMessage resultMsg = ModelLevelManager.instance.challengeFailed(curModelLevel);
            GameOverMessage gameOverMsg = ModelLevelManager.instance.gameOverAndGetReward(resultMsg.targetPoint, true);
            UI_ModelLevelGamePanel.instance.ResetValue();
            ModelLevelManager.instance.TryShowResult(gameOverMsg, false);
        }
        else
        {
            GameModel curModel = (GameModel)GameDataManager.getVali(G_DataType.curGameModel);
            if (curModel == GameModel.Fly)
            {
                FlyModelGameOver.Show();
                // Both non-challenge branches report the run score with bonuses and save the run
                // distance truncated to an int.
                RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
                RankManager.instance.SaveDistance((int)DynamicData.RunDistance);
            }
            else
            {
                UIManager.instance.ShowPanel("GameOverPanel", 0);
                RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
                RankManager.instance.SaveDistance((int)DynamicData.RunDistance);
            }
        }
    }

    /// <summary>
    /// True while the gift texture is shown and false while a 3D model is shown; SetSprite and
    /// SetModelInfo set it.
    /// </summary>
    bool isSprite = false;
    /// <summary>
    /// Replaces the displayed model. The previous one is destroyed, and the new one is moved to the
    /// UI1 layer, parented under the container and given PosInfo's position, rotation and uniform
    /// scale. It is then destroyed on the next SetModelInfo or SetSprite.
    /// </summary>
    void SetModelInfo(GameObject model, PosInfo posInfo)
    {
        isSprite = false;
        mUI.spLogo.gameObject.SetActive(false);
        if (this.model != null)
        {
            Destroy(this.model);
        }
        this.model = model;
        NGUITools.SetLayer(model, LayerMask.NameToLayer("UI1"));
        model.transform.parent = mUI.tranModelContainer;
        model.transform.localPosition = posInfo.pos;
        model.transform.localEulerAngles = posInfo.rotate;
        model.transform.localScale = Vector3.one * posInfo.size;

    }

    /// <summary>
    /// Shows a bundle texture instead of a model. It destroys any model, loads "petegg/" plus the
    /// name from Resources, sizes it pixel-perfect and then scales and places it from texturePos.
    /// It also sets the buy label from the gift payment note before applying the button count.
    /// </summary>
    void SetSprite(string spriteName, int button)
    {
        isSprite = true;
        mUI.spLogo.gameObject.SetActive(true);
        if (this.model != null)
        {
            Destroy(this.model);
        }

        mUI.spLogo.mainTexture = Resources.Load("petegg/" + spriteName, typeof(Texture2D)) as Texture2D;
        mUI.spLogo.MakePixelPerfect();
        mUI.spLogo.transform.localScale = mUI.texturePos.size * Vector3.one;
        mUI.spLogo.transform.localPosition = mUI.texturePos.pos;
        mUI.spLogo.transform.localEulerAngles = mUI.texturePos.rotate;

        // This runs after the pay info in RefreshPage, so it replaces any label RefreshPayInfof2
        // wrote into the second pay button.
        mUI.mBottom.mPay2.labNormal.text = DataController.instance.GetGiftPaymentNote(spriteName) + " 购买";
        SetButton(button);
    }

    /// <summary>
    /// Fills one pay button. A null item or showPrice false gives plain text. Otherwise coin takes
    /// priority over diamond as the displayed currency, an optional fragment cost appears in the
    /// second row, and an annotation may be shown underneath.
    /// </summary>
    void RefreshPayInfof(PayConfigItem payItem, string message, string note, PushUIPayInfo payUI, bool showPrice, bool showPayAnnotate)
    {
        payUI.labNote1.text = note;
        payUI.labNormal.text = message;
        if (payItem == null)
        {
            SetPayNormal(payUI, message);
        }
        else
        {
            bool isMoney = false;
            bool isFragment = false;

            string payAnnotateText = "";
            // ItemID.able marks "no coin or diamond price". Later branches test for it to pick the
            // money or fragment layouts.
            ItemID targetItemId = ItemID.able;
            int pay = 0;
            if (payItem.priceInCoin > 0)
            {
                targetItemId = ItemID.Coin;
                pay = payItem.priceInCoin;
                payAnnotateText += payItem.priceInCoin + "金币";
            }
            else if (payItem.priceInDiamond > 0)
            {
                targetItemId = ItemID.Diamond;
                pay = payItem.priceInDiamond;
                payAnnotateText += payItem.priceInDiamond + "钻石";
            }
            // The annotation joins currency and money. For example, 500 coins and 6 in money build
            // "500金币或6元", which then gets the "花费" prefix.
            if (payItem.priceInMoney > 0)
            {
                if (!string.IsNullOrEmpty(payAnnotateText))
                {
                    payAnnotateText += "或";
                }
                payAnnotateText += payItem.priceInMoney + "元";
            }
            if (!string.IsNullOrEmpty(payAnnotateText))
            {
                payAnnotateText = "花费" + payAnnotateText;
            }

            isMoney = payItem.priceInMoney > 0;
            // A fragment price counts only when it is positive and the fragment item id is above
            // ItemID.able.
            isFragment = payItem.priceInFragment > 0 && payItem.buyInFragmentId > (int)ItemID.able;

            if (!showPrice)
            {
                SetPayNormal(payUI, message);
            }
            else
            {
                // Without coin or diamond, a money price keeps the normal text with an optional
                // fragment row, and a fragment-only price shows the fragment icon and amount in
                // the first row. With neither, the button shows plain text.
                if (targetItemId == ItemID.able)
                {
                    if (isMoney)
                    {
                        payUI.rlNormal.SetActive(true);
                        payUI.rlPay1.SetActive(false);
                        if (isFragment)
                        {
                            payUI.rlPay2.SetActive(true);
                            payUI.spCurrencyLogo2.gameObject.SetActive(true);
                            payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                            // The fragment row shows owned over needed; for example, 3 held of 10
                            // reads "3 / 10".
                            payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
                        }
                        else
                        {
                            payUI.rlPay2.SetActive(false);
                        }
                    }
                    else if (isFragment)
                    {
                        payUI.rlNormal.SetActive(false);
                        payUI.rlPay1.SetActive(true);
                        payUI.rlPay2.SetActive(false);
                        payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                        payUI.labPrice1.text = payItem.priceInFragment.ToString();
                    }
                    else
                    {
                        SetPayNormal(payUI, message);
                    }
                }
                else
                {
                    // With a coin or diamond price the first row shows that currency's icon and
                    // "x" plus the amount. The second row shows fragment progress, or the money
                    // alternative when DataController enables two price types.
                    payUI.rlNormal.SetActive(false);
                    payUI.rlPay1.SetActive(true);
                    payUI.rlPay2.SetActive(false);
                    payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(targetItemId).spriteName;
                    payUI.labPrice1.text = "x" + pay.ToString();
                    if (isFragment)
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(true);
                        payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                        payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
                    }
                    else if (isMoney && DataController.instance.ShowMoneyInTwoPriceType())
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(false);
                        payUI.labPrice2.text = "或" + payItem.priceInMoney + "元";
                    }
                }
            }
            // The annotation is hidden first. It is shown again only when the second row is hidden
            // and showPayAnnotate is set, and the full multi-payment note is used when the first
            // row is hidden too.
            if (payUI.labPayAnnotate != null)
            {
                payUI.labPayAnnotate.gameObject.SetActive(false);
            }
            if (!(payUI.rlPay2.gameObject.activeSelf)
                && showPayAnnotate)
            {
                if (!(payUI.rlPay1.gameObject.activeSelf))
                {
                    DataController.instance.TryShowMulPaymentNote(payUI.labPayAnnotate, payAnnotateText);
                }
                else
                {
                    if (targetItemId == ItemID.able)
                    {
                        if (isMoney)
                        {
                            DataController.instance.TryShowPaymentNote(payUI.labPayAnnotate, payItem.priceInMoney, -1, AnnotateType.Money);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same layout as RefreshPayInfof, but without the "花费" prefix and without the annotation
    /// label. When neither price row is visible, the price text plus the buy suffix replaces the
    /// button label. For example, money 6 alone gives "6元 购买".
    /// </summary>
    void RefreshPayInfof2(PayConfigItem payItem, string message, string note, PushUIPayInfo payUI, bool showPrice, bool showPayAnnotate)
    {
        payUI.labNote1.text = note;
        payUI.labNormal.text = message;
        if (payItem == null)
        {
            SetPayNormal(payUI, message);
        }
        else
        {
            bool isMoney = false;
            bool isFragment = false;

            string payAnnotateText = "";
            ItemID targetItemId = ItemID.able;
            int pay = 0;
            if (payItem.priceInCoin > 0)
            {
                targetItemId = ItemID.Coin;
                pay = payItem.priceInCoin;
                payAnnotateText += payItem.priceInCoin + "金币";
            }
            else if (payItem.priceInDiamond > 0)
            {
                targetItemId = ItemID.Diamond;
                pay = payItem.priceInDiamond;
                payAnnotateText += payItem.priceInDiamond + "钻石";
            }
            if (payItem.priceInMoney > 0)
            {
                if (!string.IsNullOrEmpty(payAnnotateText))
                {
                    payAnnotateText += "或";
                }
                payAnnotateText += payItem.priceInMoney + "元";
            }

            isMoney = payItem.priceInMoney > 0;
            isFragment = payItem.priceInFragment > 0 && payItem.buyInFragmentId > (int)ItemID.able;

            if (!showPrice)
            {
                SetPayNormal(payUI, message);
            }
            else
            {
                if (targetItemId == ItemID.able)
                {
                    if (isMoney)
                    {
                        payUI.rlNormal.SetActive(true);
                        payUI.rlPay1.SetActive(false);
                        if (isFragment)
                        {
                            payUI.rlPay2.SetActive(true);
                            payUI.spCurrencyLogo2.gameObject.SetActive(true);
                            payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                            payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
                        }
                        else
                        {
                            payUI.rlPay2.SetActive(false);
                        }
                    }
                    else if (isFragment)
                    {
                        payUI.rlNormal.SetActive(false);
                        payUI.rlPay1.SetActive(true);
                        payUI.rlPay2.SetActive(false);
                        payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                        payUI.labPrice1.text = payItem.priceInFragment.ToString();
                    }
                    else
                    {
                        SetPayNormal(payUI, message);
                    }
                }
                else
                {
                    payUI.rlNormal.SetActive(false);
                    payUI.rlPay1.SetActive(true);
                    payUI.rlPay2.SetActive(false);
                    payUI.spCurrencyLogo1.spriteName = ItemManager.instance.GetItem(targetItemId).spriteName;
                    payUI.labPrice1.text = "x" + pay.ToString();
                    if (isFragment)
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(true);
                        payUI.spCurrencyLogo2.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                        payUI.labPrice2.text = ItemManager.instance.GetItem(payItem.buyInFragmentId).Count + " / " + payItem.priceInFragment;
                    }
                    else if (isMoney && DataController.instance.ShowMoneyInTwoPriceType())
                    {
                        payUI.rlPay2.SetActive(true);
                        payUI.spCurrencyLogo2.gameObject.SetActive(false);
                        payUI.labPrice2.text = "或" + payItem.priceInMoney + "元";
                    }
                }
            }
            if (payUI.labPayAnnotate != null)
            {
                payUI.labPayAnnotate.gameObject.SetActive(false);
            }
            if (!(payUI.rlPay2.gameObject.activeSelf)
                && showPayAnnotate)
            {
                // This also runs after SetPayNormal when showPrice is false, which is how the
                // resurrect page's second button still shows its price in its label.
                if (!(payUI.rlPay1.gameObject.activeSelf))
                {
                    payUI.labNormal.text = payAnnotateText+" 购买";
                }
                else
                {
                    if (targetItemId == ItemID.able)
                    {
                        if (isMoney)
                        {
                            Debug.LogError("1");
                            mUI.mBottom.labBuyTitle.text = payItem.priceInMoney+"元 购买";

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plain-text layout: only the normal row is visible, showing message.
    /// </summary>
    void SetPayNormal(PushUIPayInfo payUI, string message)
    {
        payUI.rlNormal.SetActive(true);
        payUI.rlPay1.SetActive(false);
        payUI.rlPay2.SetActive(false);
        payUI.labNormal.text = message;
    }
    /// <summary>
    /// Writes into whichever note label is active. SetButton decides that from useShortResurrectUI,
    /// so this must follow RefreshPage.
    /// </summary>
    void SetMessage(string message)
    {
        if (mUI.rlNormalNote.activeSelf)
        {
            mUI.labMessage.text = message;
        }
        else
        {
            mUI.labMessageSpecial.text = message;
        }
    }

    /// <summary>
    /// Lays out the bottom buttons for the page type. buttonCount 1 means continue only; any other
    /// value means the two-button layout on a resurrect page and buy only on a normal page. It also
    /// picks the note container and background heights.
    /// </summary>
    void SetButton(int buttonCount)
    {
        if (mPageType == PushPageType.Resurrect)
        {
            if (buttonCount == 1)
            {
                //continue
                mUI.mBottom.btnBuy.gameObject.SetActive(false);
                mUI.mBottom.btnContinue.gameObject.SetActive(true);
                // A single button is centred at the local origin.
                mUI.mBottom.btnContinue.gameObject.transform.localPosition = Vector3.zero;
                if (!mGuidManager.isGuiding())
                {
                    Animator btnContinueAnima = mUI.mBottom.btnContinue.GetComponent<Animator>();
                    if (btnContinueAnima != null)
                    {
                        btnContinueAnima.enabled = true;
                    }
                    mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
                    mUI.rlFinger.SetActive(false);
                }

            }
            else
            {
                mUI.mBottom.btnContinue.gameObject.SetActive(true);
                mUI.mBottom.btnBuy.gameObject.SetActive(true);
                mUI.mBottom.btnContinue.gameObject.transform.localPosition = mUI.mBottom.rightPos;
                mUI.mBottom.btnBuy.gameObject.transform.localPosition = mUI.mBottom.rightPos * -1;

                // The bar's y position toggles between 104 and 105 on each two-button call.
                if (mUI.rlBottom.transform.localPosition.y == 105)
                {
                    mUI.rlBottom.transform.localPosition = new Vector3(0, 104f, 0);
                }
                else
                {
                    mUI.rlBottom.transform.localPosition = new Vector3(0, 105f, 0);
                }
                if (!mGuidManager.isGuiding())
                {
                    Animator btnContinueAnima = mUI.mBottom.btnContinue.GetComponent<Animator>();
                    Animator btnBuyAnima = mUI.mBottom.btnBuy.GetComponent<Animator>();
                    // Range(0, 100) on ints returns 0 to 99, so the buy-side finger and the
                    // continue animation are chosen in 50 of 100 cases. Otherwise the finger goes
                    // to buy's side and buy is animated.
                    bool showFingerInBuyButton = UnityEngine.Random.Range(0, 100) >= 50;
                    if (showFingerInBuyButton)
                    {
                        mUI.rlFinger2.SetActive(DataController.instance.GetShowFingerInButton(false));
                        mUI.rlFinger.SetActive(false);
                        if (btnContinueAnima != null)
                        {
                            btnContinueAnima.enabled = true;
                        }
                        if (btnBuyAnima != null)
                        {
                            btnBuyAnima.enabled = false;
                        }
                    }
                    else
                    {
                        mUI.rlFinger2.SetActive(false);
                        mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
                        if (btnContinueAnima != null)
                        {
                            btnContinueAnima.enabled = false;
                        }
                        if (btnBuyAnima != null)
                        {
                            btnBuyAnima.enabled = true;
                        }
                    }
                }

            }

            // The short resurrect layout uses the special note and specialBgHeight, with the inner
            // background 10 smaller. Normal pages switch back to the normal note and heights.
            if (DataController.instance.useShortResurrectUI)
            {
                mUI.rlSpecialNote.SetActive(true);
                mUI.rlNormalNote.SetActive(false);
                mUI.spBg1.height = mUI.specialBgHeight;
                mUI.spBg2.height = mUI.specialBgHeight - 10;
            }
            else
            {
                mUI.rlSpecialNote.SetActive(false);
                mUI.rlNormalNote.SetActive(true);
            }
        }
        else
        {
            // A normal page shows exactly one centred button: continue for 1, buy for any other
            // count.
            if (buttonCount == 1)
            {
                //continue
                mUI.mBottom.btnContinue.gameObject.SetActive(true);
                mUI.mBottom.btnBuy.gameObject.SetActive(false);
                mUI.mBottom.btnContinue.gameObject.transform.localPosition = Vector3.zero;
                Animator btnContinueAnima = mUI.mBottom.btnContinue.GetComponent<Animator>();
                if (btnContinueAnima != null)
                {
                    btnContinueAnima.enabled = true;
                }
            }
            else
            {
                mUI.mBottom.btnBuy.gameObject.SetActive(true);
                mUI.mBottom.btnContinue.gameObject.SetActive(false);
                mUI.mBottom.btnBuy.gameObject.transform.localPosition = Vector3.zero;
                Animator btnBuyAnima = mUI.mBottom.btnBuy.GetComponent<Animator>();
                if (btnBuyAnima != null)
                {
                    btnBuyAnima.enabled = true;
                }
            }
            if (DataController.instance.useShortResurrectUI)
            {
                mUI.rlSpecialNote.SetActive(false);
                mUI.rlNormalNote.SetActive(true);
                mUI.spBg1.height = mUI.normalBgHeight;
                mUI.spBg2.height = mUI.normalBgHeight - 10;
            }
            else
            {
                mUI.rlSpecialNote.SetActive(false);
                mUI.rlNormalNote.SetActive(true);
            }
        }
    }

    void BreathContinue()
    {
    }

    /// <summary>
    /// Counts gift displays reported through OnShowGift and is passed to CheckGiftControl on each
    /// enable. It is kept per component and not saved.
    /// </summary>
    int ShowGiftPushTimes = 0;

    #endregion
    #region button
    /// <summary>
    /// Ends any guidance first. On a resurrect page, an expired run timer in GameRunUI only shows
    /// an alert and leaves the page open; otherwise resurrection is paid from the after-death
    /// position. Normal pages close.
    /// </summary>
    public void OnContinue()
    {
        if (mPageType == PushPageType.Normal)
        {
            ClickChanllageTimes += 1;
        }
        if (mGuidManager.isGuiding())
        {
            mGuidManager.SetEnd();
        }
        if (mPageType == PushPageType.Resurrect)
        {
            if (GameRunUI.instance!=null && GameRunUI.instance.is_TimeOver == true)
                UIManager.instance.showAlertTip("争霸赛限时已到，死亡后无法复活！");
            else
            {
                DebugLog.SendButtonLog(ButtonID.RelivePage_Cancel_3);
                LTUIInterface.instance.PayPlayerResurrection(PayPos.PushUIAfterDead, false);
            }
        }
        else
        {
            OnClose();
        }
    }

    /// <summary>
    /// Starts the purchase for mType. An owned role opens UpgradeInGame, passing the guide state
    /// only on resurrect pages. Unowned roles, pets and riders unlock at their minimum level, and
    /// owned pets or riders do nothing. Bundles and the prop gift start a payment whose result goes
    /// to OnGiftResult.
    /// </summary>
    public void OnBuy()
    {
        if (mPageType == PushPageType.Normal)
        {
            ClickChanllageTimes = 0;
        }
        if (mPageType == PushPageType.Resurrect)
        {
            DebugLog.SendButtonLog(ButtonID.RelivePage_OK_2);
        }
        else
        {
            DebugLog.SendButtonLog(ButtonID.NoRelivePage_OK_2);
        }
        switch (mType)
        {
            case PushType.Role:
                if (mCurItem.Count > 0)
                {
                    bool isGuiding = false;
                    if (mPageType == PushPageType.Resurrect)
                    {
                        isGuiding = mGuidManager.isGuiding();
                    }
                    UpgradeInGame.Show(mCurItem.itemId, isGuiding);
                }
                else
                {
                    RoleAttr attr = RoleManager.instance.getRoleAttr(mCurItem.itemId);
                    PayConfigItem curPayItem = PayConfigManager.getPayConfig(attr.unlockPayConfigId);
                    RoleUpgradeManager.dealPay(curPayItem, (ItemID)mCurItem.itemId, attr.minLevel, DealRoleReason.Unlock, mPagePos);
                }
                break;
            case PushType.Pet:
                if (mCurItem.Count > 0)
                {
                }
                else
                {
                    PetConfig petConfig = PetManager.SharedPetManager().GetPetConfig(mCurItem.itemId);
                    PayConfigItem payItem = PayConfigManager.getPayConfig(petConfig.unlockPayConfigId);
                    PetUpgradeManager.dealPay(payItem, (ItemID)mCurItem.itemId, petConfig.m_InitLevel, DealPetReason.Unlock, mPagePos);
                }
                break;
            case PushType.Rider:
                if (mCurItem.Count > 0)
                {
                }
                else
                {
                    Rider rider = RiderManager.instance.getRider(mCurItem.itemId);
                    PayConfigItem payItem = PayConfigManager.getPayConfig(rider.unlockPayItemId);
                    RiderUpgradeManager.dealPay(payItem, (ItemID)mCurItem.itemId, rider.minLevel, DealRiderReason.Unlock, mPagePos);
                }
                break;
            case PushType.Skin:
                {
                    // The gift tag is built from the item id minus 900, the offset
                    // getValidateSkinId adds to skin ids.
                    string skinGiftTag = "skingift_"+ (mCurItem.itemId - 900);

                   
                    // A regular skin unlock is used when the owner role is owned, the channel
                    // differs from the listed one, or no charge exists for the tag. Otherwise the
                    // skin gift is paid by tag.
                    if( ItemManager.instance.GetItem(skinRoleId).Count > 0
                        || GameDataManager.getCurrentChannel() != GameChannel.YsdkChannel
                        || !PaymentManager.instance.HasChargeForTag(skinGiftTag))
                    {
                        LogSender.SaveIntentPayInfo(PayReason.GameCenter, mCurItem.itemId, -1, -1, mPagePos);
                        RoleAttr attr = RoleManager.instance.getRoleAttr(skinRoleId);
                        // The skin id is taken from the owner role's skinIds at skinIndex, both
                        // filled in by RefreshSkin or RefreshPage.
                        int skinId = attr.skinIds[skinIndex];
                        Skin skin = RoleManager.instance.getSkin(skinId);
                        PayConfigItem payItem = PayConfigManager.getPayConfig(skin.unlockPayItemId);
                        SkinUpgradeManager.dealPay(payItem, (ItemID)mCurItem.itemId, 1, DealSkinReason.Unlock);

                    }
                    else
                    {
                        LogSender.SaveIntentPayInfo(PayReason.GameCenter, mCurItem.itemId, 1, -2, mPagePos);
                        PaymentManager.instance.StartPayByTag(-1, skinGiftTag, 1, OnGiftResult);
                    }
                }
                break;
            case PushType.PetGift:
                // Each bundle first checks full ownership and shows an alert instead of paying
                // when there is nothing left to unlock.
                if (PetManager.SharedPetManager().IsAllPetGot())
                {
                    UIManager.instance.showAlertTip("你已解锁了所有的宠物，无需重复购买！");
                }
                else
                {
                    PayPos deFiredPos = mPagePos;

                    CallBack_Void_B call = (bool result) =>
                    {
                        OnGiftResult(result, -1, -1);
                    };
                    PetUpgradeManager.dealPayGift(deFiredPos, call);
                }
                break;
            case PushType.RiderGift:
                if (RiderManager.instance.isAllRiderGot())
                {
                    UIManager.instance.showAlertTip("你已解锁了所有的坐骑，无需重复购买！");
                }
                else
                {
                    PayPos deFiredPos = mPagePos;
                    CallBack_Void_B call = (bool result) =>
                    {
                        OnGiftResult(result, -1, -1);
                    };
                    RiderUpgradeManager.dealPayGift(deFiredPos, call);
                }
                break;
            case PushType.RoleGift_Classic:
                if (RoleManager.instance.isAllClassicRoleGot())
                {
                    UIManager.instance.showAlertTip("你已解锁了所有的经典角色，无需重复购买！");
                }
                else
                {
                    PayPos deFiredPos = mPagePos;
                    CallBack_Void_B call = (bool result) =>
                    {
                        OnGiftResult(result, -1, -1);
                    };
                    RoleUpgradeManager.dealClassicRoleGift(deFiredPos, call);
                }
                break;
            case PushType.RoleGift_ALL:
                if (RoleManager.instance.isAllRoleGot())
                {
                    UIManager.instance.showAlertTip("你已解锁了所有的角色，无需重复购买！");
                }
                else
                {
                    PayPos deFiredPos = mPagePos;
                    CallBack_Void_B call = (bool result) =>
                    {
                        OnGiftResult(result, -1, -1);
                    };
                    RoleUpgradeManager.dealBuySuperRoleGift(deFiredPos, call);
                }
                break;
            case PushType.Prop:
                LogSender.SaveIntentPayInfo(PayReason.GameCenter, -99, 1, -1, mPagePos);
                PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnGiftResult);
                break;
        }
    }

    void OnPayForPropResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnBuy();
        }
    }

    /// <summary>
    /// Acts only on success. It alerts for bundles and selects the bought skin on its role when
    /// none is selected. A resurrect prop gift adds one free-resurrect item and resurrects the
    /// player, returning without refreshing or closing. Otherwise a resurrect page refreshes and a
    /// normal page closes.
    /// </summary>
    void OnGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            switch (mType)
            {
                case PushType.PetGift:
                    UIManager.instance.showAlertTip("恭喜你解锁了所有的宠物！");
                    break;
                case PushType.RoleGift_Classic:
                    UIManager.instance.showAlertTip("恭喜你解锁了所有的经典角色！");
                    break;
                case PushType.RoleGift_ALL:
                    UIManager.instance.showAlertTip("恭喜你解锁了所有的角色！");
                    break;
                case PushType.RiderGift:
                    UIManager.instance.showAlertTip("恭喜你解锁了所有的坐骑！");
                    break;
                case PushType.Prop:
                    if (isResurrectPropGift)
                    {
                        ItemManager.instance.AddItem(ItemID.FreeResurrectItem, 1);
                        LTUIInterface.instance.PlayerResurrection();
                        return;
                    }
                    break;
                case PushType.Skin:
                    RoleAttr attr = RoleManager.instance.getRoleAttr(skinRoleId);
                    if (attr.SelectedSkin < 0)
                    {
                        attr.SelectedSkin = skinIndex;
                    }
                    break;
            }
            if (mPageType == PushPageType.Resurrect)
            {
                RefreshPage();
            }
            else
            {
                OnClose();
            }
        }
    }



    /// <summary>
    /// Runs only when the changed item is the current one. It redraws the page and then equips the
    /// new item for its kind. A normal page then closes, while a resurrect page stays open for the
    /// resurrect choice.
    /// </summary>
    public void OnItemCountEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        if (mCurItem != null && (int)e.itemId == mCurItem.itemId)
        {
            RefreshPage();
            switch (mType)
            {
                case PushType.Pet:
                    // A pet is always put on board when none is (id below 0). It replaces an
                    // existing one only on a normal page.
                    if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
                    {
                        PetManager.SharedPetManager().m_OnBoatPetId = mCurItem.itemId;
                    }
                    else
                    {
                        if (mPageType != PushPageType.Resurrect)
                        {
                            PetManager.SharedPetManager().m_OnBoatPetId = mCurItem.itemId;
                        }
                    }
                    break;
                case PushType.Rider:
                    // curRiderId is set whenever it is positive, and otherwise only on a normal
                    // page.
                    if (RiderManager.instance.curRiderId > 0)
                    {
                        RiderManager.instance.curRiderId = mCurItem.itemId;
                    }
                    else
                    {
                        if (mPageType != PushPageType.Resurrect)
                        {
                            RiderManager.instance.curRiderId = mCurItem.itemId;
                        }
                    }
                    break;
                case PushType.Role:
                    break;
                case PushType.Skin:
                    int skinIndex = -1;
                    // The skin owner is found from message.skinId, and the skin is selected only
                    // when that role is owned.
                    int roleId = RoleManager.instance.findSkinOwner(message.skinId, ref skinIndex);
                    RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
                    if (ItemManager.instance.GetItem(roleId).Count > 0)
                    {
                        roleAttr.SelectedSkin = skinIndex;
                    }
                    break;
                case PushType.PetGift:
                    if (PetManager.SharedPetManager().m_OnBoatPetId < 0)
                    {
                        PetManager.SharedPetManager().m_OnBoatPetId = (int)ItemID.Item_Pet_1;
                    }
                    else
                    {
                        if (mPageType != PushPageType.Resurrect)
                        {
                            PetManager.SharedPetManager().m_OnBoatPetId = (int)ItemID.Item_Pet_1;
                        }
                    }
                    break;
                case PushType.RoleGift_Classic:
                case PushType.RoleGift_ALL:
                    break;
                case PushType.RiderGift:
                    if (RiderManager.instance.curRiderId > 0)
                    {
                        RiderManager.instance.curRiderId = (int)ItemID.Item_Rider_1;
                    }
                    else
                    {
                        if (mPageType != PushPageType.Resurrect)
                        {
                            RiderManager.instance.curRiderId = (int)ItemID.Item_Rider_1;
                        }
                    }
                    break;
            }
            if (mPageType != PushPageType.Resurrect)
            {
                OnClose();
            }
        }
    }

    /// <summary>
    /// On a resurrect page during guidance, upgrading Item_Male_1 at guide step 1 advances the
    /// guide. Any upgrade of the current item redraws the page.
    /// </summary>
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        if (mPageType == PushPageType.Resurrect)
        {
            if (e.itemId == ItemID.Item_Male_1 && mGuidManager.isGuiding())
            {
                if (mGuidManager.curStep == 1)
                {
                    mGuidManager.ShowNextStep();
                }
            }
        }
        if (mCurItem != null && (int)e.itemId == mCurItem.itemId)
        {
            RefreshPage();
        }
    }
    #endregion
    #region close
    /// <summary>
    /// On a resurrect page during guidance nothing happens, so the guide cannot be skipped by
    /// closing. Otherwise it cancels the pending ShowCloseBtn invoke, removes the listeners
    /// ShowPage added and hides the panel. It then resumes the game, runs BackFromResurrect or
    /// returns to the menu.
    /// </summary>
    public void OnClose()
    {
        if (test)
        {
            return;
        }
        if (mPageType == PushPageType.Resurrect && mGuidManager.isGuiding())
        {

        }
        else
        {
            CancelInvoke("ShowCloseBtn");
            GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountEvent);
            GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
            UIManager.instance.HidePanel(Name);
            if (isPayDialog)
            {
                LTUIInterface.instance.ResumeGame();
            }
            else
            {
                if (mPageType == PushPageType.Resurrect)
                {
                    BackFromResurrect();
                }
                else
                {
                    LTUIInterface.instance.GotoMenuScene(isWin);
                }
            }
        }
    }

    #endregion
    #region pet role

    /// <summary>
    /// Keeps the current role while it is below max level. Otherwise it picks at random among roles
    /// Item_Male_1+i, for getRoleCount of them, that are still below max, and returns the current
    /// role when none are. Example: with the current role maxed and only roles +2 and +4 below max,
    /// one of those two is returned.
    /// </summary>
    int getValidateRoleId()
    {
        int roleId = GameDataManager.getCurrentRoleId();
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);
        if (ItemManager.instance.GetItem(roleId).Level >= roleAttr.maxLevel)
        {
            //list other validate
            List<int> roleList = new List<int>();
            int count = RoleManager.instance.getRoleCount();
            for (int i = 0; i < count; i++)
            {
                roleAttr = RoleManager.instance.getRoleAttr((int)ItemID.Item_Male_1 + i);
                if (ItemManager.instance.GetItem((ItemID)ItemID.Item_Male_1 + i).Level < roleAttr.maxLevel)
                {
                    roleList.Add((int)ItemID.Item_Male_1 + i);
                }
            }
            if (roleList.Count == 0)
            {
                return roleId;
            }
            else
            {
                return roleList[UnityEngine.Random.Range(0, roleList.Count)];
            }
        }
        else
        {
            return roleId;
        }
    }

    /// <summary>
    /// Picks at random among unowned pet ids from 31 to 31+PetCount-1, and among all of them when
    /// every pet is owned. Example: PetCount 4 with 31 and 33 owned returns 32 or 34.
    /// </summary>
    int getValidatePetId()
    {
        int petId = GameDataManager.getCurrentPetId();
        List<int> petIds = new List<int> ();
        int count = PetManager.SharedPetManager().PetCount;
        for(int i=0;i<count;i++)
        {
            if(ItemManager.instance.GetItem((ItemID)31+i).Count <= 0)
            {
                petIds.Add(31+i);
            }
        }
        if(petIds.Count == 0)
        {
            for(int i=0;i<count;i++)
            {
                petIds.Add(31+i);
            }
        }
        return petIds[UnityEngine.Random.Range(0, petIds.Count)];
    }

    /// <summary>
    /// Returns -1 when RoleManager has no skins. It first tries an unowned skin of the current
    /// role, then of roles 100+i in order, stopping at the first id above 0. Failing that it picks
    /// at random from every role's skins.
    /// </summary>
    int getValidateSkinId()
    {
        if (!RoleManager.instance.HasSkin())
            return -1;
        int skinId = -1;
        int curRoleId = GameDataManager.getCurrentRoleId();
        skinId = FindRoleValidateSkin(curRoleId);
        int count = RoleManager.instance.getRoleCount();

        if (skinId < 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (100 + i != curRoleId)
                {
                    skinId = FindRoleValidateSkin(100 + i);
                    if (skinId > 0)
                    {
                        break;
                    }
                }
            }
        }
        if (skinId < 0)
        {
            List<int> skinIds = new List<int>();
            for (int i = 0; i < count; i++)
            {
                RoleAttr roleAttr = RoleManager.instance.getRoleAttr(100 + i);
                int skinCount = roleAttr.skinIds.Count;
                for (int j = 0; j < skinCount; j++)
                {
                    // Skin item ids are 900 plus the id stored in the role's skinIds list.
                    skinIds.Add(900 + roleAttr.skinIds[j]);
                }
            }
            skinId = skinIds[UnityEngine.Random.Range(0, skinIds.Count)];
        }
        return skinId;
    }

    /// <summary>
    /// Returns a random unowned skin item id (900 plus the skin id) for the role, or -1 when the
    /// role owns all its skins or has none.
    /// </summary>
    int FindRoleValidateSkin(int roleId)
    {
        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(roleId);

        List<int> skinIds = new List<int>();
        int count = roleAttr.skinIds.Count;
        for (int i = 0; i < count; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)900 + roleAttr.skinIds[i]).Count <= 0)
            {
                skinIds.Add(900 + roleAttr.skinIds[i]);
            }
        }
        if (skinIds.Count == 0)
        {
            return -1;
        }

        return skinIds[UnityEngine.Random.Range(0, skinIds.Count)];
    }

    /// <summary>
    /// Keeps the current rider when its id is above 930 and below max level. Otherwise it picks at
    /// random among unowned riders 930+i, and among all RiderCount riders when every one is owned.
    /// </summary>
    int getValidateRiderId()
    {
        int id = GameDataManager.getCurrentRiderId();
        Rider rider = RiderManager.instance.getRider(id);

        if (id > 930 && ItemManager.instance.GetItem(id).Level < rider.maxLevel)
        {
            return id;
        }
        else
        {
            List<int> temp = new List<int>();
            int count = RiderManager.instance.RiderCount;
            for (int i = 0; i < count; i++)
            {
                if (ItemManager.instance.GetItem((ItemID)930 + i).Count <= 0)
                {
                    temp.Add(930 + i);
                }
            }
            if (temp.Count == 0)
            {
                for (int i = 0; i < count; i++)
                {

                    temp.Add(930 + i);

                }
            }
            return temp[UnityEngine.Random.Range(0, temp.Count)];
        }
    }

    /// <summary>
    /// Builds the candidate types. Each bundle is added while something in it is unowned, and Role,
    /// Pet, Skin or Rider is added when its candidate item is unowned. With no candidates it falls
    /// back to Role. One type is picked uniformly, and message is replaced by a new PushMessage
    /// carrying only that type's id.
    /// </summary>
    public PushType getRandomPushMessage()
    {
        List<PushType> types = new List<PushType>();
        int roleId = getValidateRoleId();
        int petId = getValidatePetId();
        int riderId = getValidateRiderId();
        int skinId = getValidateSkinId();
        bool isPetGiftGot = true;
        bool isRiderGiftGot = true;
        int riderCount = RiderManager.instance.RiderCount;
        for (int i = 0; i < riderCount; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)930 + i).Count <= 0)
            {
                isRiderGiftGot = false;
                break;
            }
        }
        if (!isRiderGiftGot)
        {
            types.Add(PushType.RiderGift);
        }
        int count = PetManager.SharedPetManager().PetCount;
        for (int i = 0; i < count; i++)
        {
            if (ItemManager.instance.GetItem((ItemID)31 + i).Count <= 0)
            {
                isPetGiftGot = false;
                break;
            }
        }
        if (!isPetGiftGot)
        {
            types.Add(PushType.PetGift);
        }
        if (!RoleManager.instance.isAllClassicRoleGot())
        {
            types.Add(PushType.RoleGift_Classic);
        }
        if (roleId > 0)
        {
            if (ItemManager.instance.GetItem(roleId).Count <= 0)
            {
                types.Add(PushType.Role);
            }
        }
        if (petId > 0)
        {
            if (ItemManager.instance.GetItem(petId).Count <= 0)
            {
                types.Add(PushType.Pet);
            }
        }
        if (skinId > 0 && RoleManager.instance.HasSkin())
        {
            if (ItemManager.instance.GetItem(skinId).Count <= 0)
            {
                types.Add(PushType.Skin);
            }
        }
        if (riderId > 0)
        {
            if (ItemManager.instance.GetItem(riderId).Count <= 0)
            {
                types.Add(PushType.Rider);
            }
        }
        if (types.Count == 0)
        {
            types.Add(PushType.Role);
        }
        PushType type = types[UnityEngine.Random.Range(0, types.Count)];
        message = new PushMessage();
        switch (type)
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
        if (type == PushType.Random)
        {
            type = PushType.Role;
        }
        return type;
    }


    #endregion
    /// <summary>
    /// Runs the gift server control and gift-bar check, passing the display counter, on every
    /// enable. It also tries the double and regular gift boxes for the resurrect page id, whatever
    /// page type is later shown.
    /// </summary>
    private void OnEnable()
    {
        DataController.instance.GiftServerControl();

        DataController.instance.CheckGiftControl(PageIDs.GiftBar, "SelectModelUI", ShowGiftPushTimes, OnShowGift);

        DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.复活界面);
        ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.复活界面);
    }

    /// <summary>
    /// Counts a gift display only when the check reports success.
    /// </summary>
    private void OnShowGift(bool result)
    {
        if (result)
        {
            ShowGiftPushTimes++;
        }
    }
}
