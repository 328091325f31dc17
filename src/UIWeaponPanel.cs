/*
 * Weapon detail and upgrade page. Show opens the panel through UIManager, then ShowPage stores the
 * origin, weapon id, close callback and fly-game flag, may swap in a weapon that can still level
 * up, redraws everything and subscribes to three events. RefreshPage rebuilds the logo, stat bars,
 * before/after previews, currency, description and button layout from curShowWeaponId, which
 * NextWeapon and PreWeapon cycle through consecutive ids from 1100. Purchases go to
 * UIWeaponUpgradeManager.dealPay, and the page then updates from item-count, upgrade and equip
 * events. OnClose and OnCloseToFlyGame both destroy cached models, drop the listeners and hide the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIWeaponPanel : MonoBehaviour {
    /// <summary>
    /// The weapon on screen. CheckWeaponLevel, NextWeapon, PreWeapon and SetWeaponLevel all treat
    /// weapon ids as the run 1100 to 1100 + WeaponCount - 1.
    /// </summary>
    int curShowWeaponId = 0;

    public const string Name = "WeaponUI";

    static UIWeaponPanel instance;

    public WeaponPageUIInof mUI;

    public Vector3 m_ButtonPos1;
    public Vector3 m_ButtonPos2;
    public Vector3 m_ButtonPos3;
    public GameObject m_StartFlyGameBtn;

    WeaponFrom mFrom;

    CallBack_Void onClose;

    /// <summary>
    /// When true, RefreshBtnPos shows the start-fly button and uses the fly-game layout, and
    /// OnClose restores the previously chosen mode.
    /// </summary>
    bool is_GotoFlyGame;

    void Awake()
    {
        instance = this;
    }

    public static void Show(WeaponFrom from, int weaponId, CallBack_Void onCloseEvt = null, int depth = 0, bool is_gotoFlyGame = false)
    {
        UIManager.instance.ShowPanel(Name, depth);
        instance.ShowPage(from, weaponId, onCloseEvt, is_gotoFlyGame);
    }

    void ShowPage(WeaponFrom from, int weaponId, CallBack_Void onCloseEvt, bool is_gotoFlyGame)
    {
        is_GotoFlyGame = is_gotoFlyGame;
        mFrom = from;
        curShowWeaponId = weaponId;
        onClose = onCloseEvt;
        // Runs before the refresh so the page draws the substituted weapon, if any.
        CheckWeaponLevel();
        RefreshPage();
        RefreshCurrency();

        // When opened from the revive flow, the assetManager component on the page is destroyed.
        if (mFrom == WeaponFrom.死亡复活)
        {
            Destroy(mUI.assetManager);
        }
        // Added on every ShowPage. They are removed on both close paths.
        GameEventDispatcher.addListener(ItemCountChangeEvent.name, OnItemCountChnaged);
        GameEventDispatcher.addListener(ItemUpgradeEvent.name, OnItemUpgraded);
        GameEventDispatcher.addListener(OnWeaponEquipEvent.name, OnWeaponEquiped);
    }

    /// <summary>
    /// If the requested weapon is at max level, scans ids from 1100 upward for the first other
    /// weapon below its max. If every weapon is maxed, the requested id stays. Example: WeaponCount
    /// 3, request 1101 already maxed, 1100 not maxed, so the page shows 1100.
    /// </summary>
    void CheckWeaponLevel()
    {
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        int weaponCount = WeaponManager.instance.WeaponCount;
        if (ItemManager.instance.GetItem(curShowWeaponId).Level >= attr.maxLevel)
        {
            for (int i = 1100; i < weaponCount + 1100; i++)
            {
                if (i != curShowWeaponId)
                {
                    WeaponAttr al = WeaponManager.instance.GetWeaponAttr(i);
                    if (ItemManager.instance.GetItem(i).Level < al.maxLevel)
                    {
                        curShowWeaponId = i;
                        break;
                    }
                }
            }
        }
    }

    void RefreshPage()
    {
        RefreshLogo();
        RefreshProperty();
        RefreshModel();
        RefreshCurrency();
        RefreshInfo();
        RefreshBtnPos(m_ButtonPos1, m_ButtonPos2, m_ButtonPos3);
    }

    void RefreshInfo()
    {
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        Item item = ItemManager.instance.GetItem(curShowWeaponId);
        // The three leading spaces indent the description text.
        mUI.labDesc.text = "   " + attr.desc;
        if (item.Count > 0)
        {
            // The button reads "equipped" only for an owned weapon that is the current one.
            // Unowned and owned-but-not-current weapons both get the equip text.
            if (WeaponManager.instance.CurrentWeaponId == curShowWeaponId)
            {
                mUI.labButtonEquip.text = "已装备";
            }
            else
            {
                mUI.labButtonEquip.text = "装 备";
            }
        }
        else
        {
            mUI.labButtonEquip.text = "装 备";
        }
    }

    void RefreshLogo()
    {
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        string logoName = "";
        // logoName is the last path segment and is used for the FileUtil lookup, while the full
        // path is used for Resources. Example: "Weapons/gun_a" gives "gun_a".
        if (attr.shownLogo.Contains("/"))
        {
            logoName = attr.shownLogo.Substring(attr.shownLogo.LastIndexOf("/") + 1);
        }
        else
        {
            logoName = attr.shownLogo;
        }
        // The local Resources texture is shown immediately. The FileUtil result may replace it
        // later.
        mUI.mLogo.textLogo.mainTexture = Resources.Load(attr.shownLogo, typeof(Texture2D)) as Texture2D;
        SetTexSize();

        // Captures the id so that a texture arriving after the user has switched weapons is
        // dropped instead of overwriting the new logo.
        int requestedWeaponId = curShowWeaponId;
        FileUtil.getImg(logoName, (Texture ret, bool flag) =>
        {
            if (ret != null)
            { 
                if (requestedWeaponId == curShowWeaponId)
                {
                    mUI.mLogo.textLogo.mainTexture = ret;
                    SetTexSize();
                }
            }
        });
    }


    void SetTexSize()
    {
        mUI.mLogo.textLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        mUI.mLogo.textLogo.MakePixelPerfect();
        mUI.mLogo.textLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        // Same sizing trick as the item slot: native size first, then a fixed height of 440 with
        // proportional width.
        mUI.mLogo.textLogo.height = 440;
    }

    void RefreshProperty()
    {
        WeaponLevelAttr attr = WeaponManager.instance.GetWeaponLevelAttr(curShowWeaponId);
        WeaponAttr wattr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        Item item = ItemManager.instance.GetItem(curShowWeaponId);

        // Levels are divided by 100 to give a fill fraction. For example, powerLevel 45 gives
        // 0.45.
        mUI.mProperty.spPowers.Progress = attr.powerLevel * 1.0f / 100;
        mUI.mProperty.spProjectileLevels.Progress = attr.projectileLevel * 1.0f / 100;
        mUI.mProperty.spCrits.Progress = attr.critLevel * 1.0f / 100;

        // The next-level preview appears only when another level exists and secondProgressTime is
        // positive, which also keeps the speed division below from dividing by zero.
        if (wattr.maxLevel > item.Level && mUI.mProperty.secondProgressTime > 0)
        {
            WeaponLevelAttr nextAttr = WeaponManager.instance.GetWeaponLevelAttr(curShowWeaponId, item.Level + 1);
            float time = mUI.mProperty.secondProgressTime;
            bool useFlick = mUI.mProperty.useFlick;
            // Speed is the level gap / time / 100, so the sweep covers the gap in
            // secondProgressTime seconds. Example: power 40 to 60 with time 2 gives 20/2/100 = 0.1
            // per second across a 0.2 gap. A zero gap gives speed 0, and the bar then keeps its
            // previous speed.
            mUI.mProperty.spPowers.ShowSencondPregress(nextAttr.powerLevel * 1.0f / 100, (nextAttr.powerLevel - attr.powerLevel) / time / 100, useFlick);
            mUI.mProperty.spProjectileLevels.ShowSencondPregress(nextAttr.projectileLevel * 1.0f / 100, (nextAttr.projectileLevel - attr.projectileLevel) / time / 100, useFlick);
            mUI.mProperty.spCrits.ShowSencondPregress(nextAttr.critLevel * 1.0f / 100, (nextAttr.critLevel - attr.critLevel) / time / 100, useFlick);
        }
        else
        {
            mUI.mProperty.spPowers.HideSecondProgress();
            mUI.mProperty.spProjectileLevels.HideSecondProgress();
            mUI.mProperty.spCrits.HideSecondProgress();
        }
    }

    /// <summary>
    /// Shows the first level sprites and hides the rest. For example, level 3 of 5 leaves indices 0
    /// to 2 visible.
    /// </summary>
    void FillProperty(List<UISprite> spLogos, int level)
    {
        int count = spLogos.Count;
        for (int i = 0; i < count; i++)
        {
            spLogos[i].gameObject.SetActive(i < level);
        }
    }

    /// <summary>
    /// Reads activeSelf set by RefreshModel, so RefreshModel must run first, as it does in
    /// RefreshPage. In fly-game mode the unlock or max marker and the one-key upgrade sit at
    /// position 1 and the single upgrade button is hidden. Otherwise they use positions 2 and 3.
    /// </summary>
    void RefreshBtnPos(Vector3 _position1, Vector3 _positon2, Vector3 _positon3)
    {
        if (is_GotoFlyGame)
        {
            CheckBtnPos(mUI.rlUnlock, _position1);
            CheckBtnPos(mUI.mModel.rlMax, _position1);
            if (mUI.rlUpgrade.activeSelf)
            {
                mUI.m_OneKeyUpgradeBtn.transform.localPosition = _position1;
                mUI.m_UpgradeBtn.SetActive(false); 
            }
            m_StartFlyGameBtn.SetActive(true);
        }
        else
        {
            CheckBtnPos(mUI.rlUnlock, _positon2);
            CheckBtnPos(mUI.mModel.rlMax, _positon2);
            if (mUI.rlUpgrade.activeSelf)
            {
                mUI.m_OneKeyUpgradeBtn.transform.localPosition = _positon3;
                mUI.m_UpgradeBtn.SetActive(true);
            }
            m_StartFlyGameBtn.SetActive(false);
        }
    }

    void CheckBtnPos(GameObject _button, Vector3 _position)
    {
        // Inactive buttons keep their old position.
        if (_button.activeSelf)
        {
            _button.transform.localPosition = _position;
        }
    }

    public void OnClickStartFlyGame()
    {
        // Tears the page down without running onClose or restoring the mode, then stores the
        // flying mode as the choice and loads the game scene.
        OnCloseToFlyGame();
        GameDataManager.setVal(G_DataType.MODEL_CHOOSE, (int)ModelChoose.飞行模式);
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "炫飞模式", "");
        LTUIInterface.instance.GotoGameScene();
        ModelChoosePanel.SetRecord(ModelChoose.飞行模式, 0);
    }

    public bool usePos = true;

    void RefreshModel()
    {
        Item item = ItemManager.instance.GetItem(curShowWeaponId);
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        WeaponLevelAttr attrLevel = WeaponManager.instance.GetWeaponLevelAttr(curShowWeaponId);
        int tempLevel = item.Level > 0 ? item.Level : 1;   //为购买前等级显示LV1

        if (item.Count <= 0)  //未解锁
        {
            mUI.mModel.rlMax.SetActive(false);
            mUI.rlUnlock.SetActive(true);
            mUI.rlUpgrade.SetActive(false);
            // A flag number of -1 keeps the badge hidden for the unlock button.
            RefreshPayInfo(PayConfigManager.getPayConfig(attr.unlockPayItemId), mUI.mPayUnLock, UIUtil.GetBuyBtnText(), -1);
        }
        else  //已解锁
        {
            mUI.rlUnlock.SetActive(false);
            string oneKMaxLab = "";
            string upgradeLab = "";
            if (AldeniaManager.instance.aldeniaSDK.IsCU())
            {
                oneKMaxLab = "武器一键满级";
                upgradeLab = "升级";
            }
            else
            {
                oneKMaxLab = "一键满级";
                upgradeLab = "升级";
            }
            // The badge shows the levels left. For example, max 10 at level 7 shows 3. At max
            // level it is 0, so the badge is hidden.
            RefreshPayInfo(PayConfigManager.getPayConfig(attrLevel.upgradePayItemId), mUI.mPayUpgrade, upgradeLab, attr.maxLevel - item.Level);
            // The quick-upgrade badge always shows 1.
            RefreshPayInfo(PayConfigManager.getPayConfig(attr.quickUpgradePayItemId), mUI.mPayQuickUpgade, oneKMaxLab, 1);

            if (item.Level >= attr.maxLevel)  //满级
            {
                mUI.mModel.rlMax.SetActive(true);
                mUI.rlUpgrade.SetActive(false);
            }
            else  //未满级
            {
                mUI.mModel.rlMax.SetActive(false);
                mUI.rlUpgrade.SetActive(true);
            }
        }

        // At max level only the current-level model is shown, centred. Otherwise the current level
        // sits on the left and the level+1 model appears beside it.
        if (item.Level >= attr.maxLevel)
        {
            mUI.mModel.weaponAfter.SetActive(false);
            mUI.mModel.weaponBefore.transform.parent.transform.localPosition = mUI.mModel.posCenter;
            SetWeaponLevel(mUI.mModel.weaponBefore, tempLevel);
        }
        else
        {
            mUI.mModel.weaponAfter.SetActive(true);
            mUI.mModel.weaponBefore.transform.parent.transform.localPosition = mUI.mModel.posLeft;
            SetWeaponLevel(mUI.mModel.weaponBefore, tempLevel);
            SetWeaponLevel(mUI.mModel.weaponAfter, tempLevel + 1);
        }
    }

    void SetWeaponLevel(GameObject objWeapon, int level)
    {
        objWeapon.SendMessage("setAutoBulletLevel", level, SendMessageOptions.DontRequireReceiver);
        // Maps an id to its 1-based index plus 100. For example, 1100 gives 101 and 1102 gives
        // 103.
        objWeapon.SendMessage("initAutoBullet", curShowWeaponId - 1100 + 1+100, SendMessageOptions.DontRequireReceiver);
    }

    void RefreshCurrency()
    {
        mUI.labCoin.text = "" + ItemManager.instance.GetItem(ItemID.Coin).Count;
        mUI.labDiamond.text = "" + ItemManager.instance.GetItem(ItemID.Diamond).Count;
    }

    void RefreshPayInfo(PayConfigItem payItem, WeaponPagePayInfo uiInfo, string buttonText, int flagNum)
    {
        // Builds a flag set. The else-if chain adds at most one of coin, diamond or money, checked
        // in that order. Fragments are added when both price and item id are positive, and an
        // empty set becomes free. Example: coin 0, diamond 50, fragment 10 with an id gives 虚拟货币 |
        // 碎片. Every combination this chain can produce has a case in the switch.
        PayButtonType type = PayButtonType.None;
        ItemID costId = ItemID.Coin;
        int price = 0;
        if (payItem.priceInCoin > 0)
        {
            costId = ItemID.Coin;
            price = payItem.priceInCoin;
            type |= PayButtonType.虚拟货币;
        }
        else if (payItem.priceInDiamond > 0)
        {
            costId = ItemID.Diamond;
            price = payItem.priceInDiamond;
            type |= PayButtonType.虚拟货币;
        }
        else if (payItem.priceInMoney > 0)
        {
            type |= PayButtonType.计费点;
        }
        if (payItem.priceInFragment > 0 && payItem.buyInFragmentId > 0)
        {
            type |= PayButtonType.碎片;
        }
        else
        {
            if (type == PayButtonType.None)
            {
                type = PayButtonType.免费;
            }
        }

        // All layouts are reset to hidden first, so at most the ones chosen by the switch end up
        // visible.
        if (uiInfo.rlPay1 != null)
        {
            uiInfo.rlPay1.SetActive(false);
        }
        if (uiInfo.rlPay2 != null)
        {
            uiInfo.rlPay2.SetActive(false);
        }
        if (uiInfo.rlPayNormal != null)
        {
            uiInfo.rlPayNormal.SetActive(false);
        }

        if (uiInfo.rlFlag != null)
        {
            if (flagNum > 0)
            {
                // The badge appears only for a positive flagNum and when IsPure is false.
                uiInfo.rlFlag.SetActive(!DataController.instance.IsPure);
                if (uiInfo.labNum != null)
                {
                    uiInfo.labNum.text = "" + flagNum;
                }
            }
            else
            {
                uiInfo.rlFlag.SetActive(false);
            }
        }

        if (uiInfo.labPayAnnotate != null)
        {
            uiInfo.labPayAnnotate.gameObject.SetActive(false);
        }

        switch (type)
        {
            case PayButtonType.免费:
                if (uiInfo.rlPayNormal != null)
                {
                    uiInfo.rlPayNormal.SetActive(true);
                    uiInfo.labNormal.text = buttonText;
                }
                break;
            case PayButtonType.计费点:
                if (uiInfo.rlPayNormal != null)
                {
                    uiInfo.rlPayNormal.SetActive(true);
                    uiInfo.labNormal.text = buttonText;
                }
                // Only the money-only layout may show the payment annotation. It is hidden above
                // for every other case.
                DataController.instance.TryShowMulPaymentNote(uiInfo.labPayAnnotate, DataController.instance.GetAnnotateText(payItem));
                break;
            case PayButtonType.碎片:
                if (uiInfo.rlPay1 != null)
                {
                    uiInfo.rlPay1.SetActive(true);
                    uiInfo.labNote.text = buttonText;
                    uiInfo.labPrice.text = "x" + payItem.priceInFragment;
                    uiInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                }
                break;
            case PayButtonType.虚拟货币:
                if (uiInfo.rlPay1 != null)
                {
                    uiInfo.rlPay1.SetActive(true);
                    uiInfo.labNote.text = buttonText;
                    uiInfo.labPrice.text = "x" + price;
                    uiInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(costId).spriteName;
                }
                break;
            case PayButtonType.碎片 | PayButtonType.计费点:
                if (uiInfo.rlPay1 != null)
                {
                    uiInfo.rlPay1.SetActive(true);
                    uiInfo.labNote.text = buttonText;
                    uiInfo.labPrice.text = "x" + payItem.priceInFragment;
                    uiInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                }
                if (uiInfo.rlPay2 != null)
                {
                    uiInfo.rlPay2.SetActive(true);
                    // The second row offers the money price as an alternative, so its currency
                    // icon is hidden.
                    uiInfo.spPay2Logo.gameObject.SetActive(false);
                    uiInfo.labPay2Price.text = "或" + payItem.priceInMoney + "元";
                }
                break;
            case PayButtonType.虚拟货币 | PayButtonType.计费点:
                if (uiInfo.rlPay1 != null)
                {
                    uiInfo.rlPay1.SetActive(true);
                    uiInfo.labNote.text = buttonText;
                    uiInfo.labPrice.text = "x" + price;
                    uiInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(costId).spriteName;
                }
                if (uiInfo.rlPay2 != null)
                {
                    uiInfo.rlPay2.SetActive(true);
                    uiInfo.spPay2Logo.gameObject.SetActive(false);
                    uiInfo.labPay2Price.text = "或" + payItem.priceInMoney + "元";
                }
                break;
            case PayButtonType.虚拟货币 | PayButtonType.碎片:
                if (uiInfo.rlPay1 != null)
                {
                    uiInfo.rlPay1.SetActive(true);
                    uiInfo.labNote.text = buttonText;
                    uiInfo.labPrice.text = "x" + price;
                    uiInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(costId).spriteName;
                }
                if (uiInfo.rlPay2 != null)
                {
                    uiInfo.rlPay2.SetActive(true);
                    uiInfo.spPay2Logo.gameObject.SetActive(true);
                    // With both currency and fragments, row one shows the coin or diamond cost and
                    // row two shows the fragment cost with its icon.
                    uiInfo.labPay2Price.text = "x" + payItem.priceInFragment;
                    uiInfo.spPay2Logo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                }
                break;
        }
    }

    public void OnClose()
    {
        // If the page was opened for the fly game, the mode chosen before the fly-mode click is
        // put back.
        if (is_GotoFlyGame)
        {
            GameDataManager.setVal(G_DataType.MODEL_CHOOSE, (int)UIChoosePanel.instance.modelBeforeFlyModeClick);
        }
        WeaponPageModelCacheItem item = null;
        // Destroys every cached model object and empties both caches. OnCloseToFlyGame repeats the
        // same teardown.
        foreach (int id in mBeforeModelCaches.Keys)
        {
            item = mBeforeModelCaches[id];
            Destroy(item.rlModel);
        }
        mBeforeModelCaches.Clear();

        foreach (int id in mAfterModelCaches.Keys)
        {
            item = mAfterModelCaches[id];
            Destroy(item.rlModel);
        }
        mAfterModelCaches.Clear();

        GameEventDispatcher.removeListener(ItemCountChangeEvent.name, OnItemCountChnaged);
        GameEventDispatcher.removeListener(ItemUpgradeEvent.name, OnItemUpgraded);
        GameEventDispatcher.removeListener(OnWeaponEquipEvent.name, OnWeaponEquiped);
       
        // The panel is hidden before onClose runs. Reopening the choose screen comes last, and
        // only when the page was opened from it.
        UIManager.instance.HidePanel(Name);
        if (onClose != null)
        {
            onClose();
        }

        if (mFrom == WeaponFrom.选人界面)
        {
            UIChoosePanel.Show(false);
        }
    }

    void OnCloseToFlyGame()
    {
        WeaponPageModelCacheItem item = null;
        foreach (int id in mBeforeModelCaches.Keys)
        {
            item = mBeforeModelCaches[id];
            Destroy(item.rlModel);
        }
        mBeforeModelCaches.Clear();

        foreach (int id in mAfterModelCaches.Keys)
        {
            item = mAfterModelCaches[id];
            Destroy(item.rlModel);
        }
        mAfterModelCaches.Clear();

        GameEventDispatcher.removeListener(ItemCountChangeEvent.name, OnItemCountChnaged);
        GameEventDispatcher.removeListener(ItemUpgradeEvent.name, OnItemUpgraded);
        GameEventDispatcher.removeListener(OnWeaponEquipEvent.name, OnWeaponEquiped);

        UIManager.instance.HidePanel(Name);
    }

    public void OnUnlock()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "购买武器", "" + curShowWeaponId + "_" + RankManager.instance.MaxDistance);
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        PayConfigItem pitem = PayConfigManager.getPayConfig(attr.unlockPayItemId);

        // The page does not refresh itself here. Changes arrive through the item-count and upgrade
        // listeners.
        UIWeaponUpgradeManager.dealPay(pitem, curShowWeaponId, 1, DealWeaponReason.购买, PayPos.武器界面);
    }

    public void OnUpgrade()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "升级武器", "" + curShowWeaponId + "_" + RankManager.instance.MaxDistance);
        Item item = ItemManager.instance.GetItem(curShowWeaponId);
        WeaponLevelAttr attr = WeaponManager.instance.GetWeaponLevelAttr(curShowWeaponId, null);
        PayConfigItem pitem = PayConfigManager.getPayConfig(attr.upgradePayItemId);

        // Asks for exactly one level above the current one.
        UIWeaponUpgradeManager.dealPay(pitem, curShowWeaponId, item.Level + 1, DealWeaponReason.升级, PayPos.武器界面);
    }

    public void OnQuickUpgrade()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "武器界面", "一键升级武器", "" + curShowWeaponId + "_" + RankManager.instance.MaxDistance);
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        PayConfigItem pitem = PayConfigManager.getPayConfig(attr.quickUpgradePayItemId);

        // Asks to go straight to maxLevel.
        UIWeaponUpgradeManager.dealPay(pitem, curShowWeaponId, attr.maxLevel, DealWeaponReason.一键满级, PayPos.武器界面);
    }

    public void NextWeapon()
    {
        // Wraps past the last id. Example: WeaponCount 5 turns 1104 into (5 % 5) + 1100 = 1100.
        curShowWeaponId = ((curShowWeaponId + 1 - 1100)
            % WeaponManager.instance.WeaponCount) + 1100;
        RefreshPage();
    }

    public void PreWeapon()
    {
        // Adding WeaponCount keeps the operand non-negative, because C# % keeps the sign of the
        // dividend. Example: 1100 gives (-1 + 5) % 5 = 4, so 1104.
        curShowWeaponId = ((curShowWeaponId - 1 - 1100 + WeaponManager.instance.WeaponCount)
            % WeaponManager.instance.WeaponCount) + 1100;
        RefreshPage();
    }

    public void ShowShop()
    {
        // The model camera is off while the store is open. The store's close callback turns it
        // back on.
        mUI.mModel.rlCamera.SetActive(false);
        StoreUI.Show(() =>
        {
            mUI.mModel.rlCamera.SetActive(true);
        });
    }

    /// <summary>
    /// An owned weapon that is not current becomes the current weapon, an already current one is
    /// left alone, and an unowned one goes to the unlock purchase.
    /// </summary>
    public void Equip()
    {
        WeaponAttr attr = WeaponManager.instance.GetWeaponAttr(curShowWeaponId);
        Item item = ItemManager.instance.GetItem(curShowWeaponId);
        mUI.labDesc.text = "   " + attr.desc;
        if (item.Count > 0)
        {
            if (WeaponManager.instance.CurrentWeaponId == curShowWeaponId)
            {
            }
            else
            {
                WeaponManager.instance.CurrentWeaponId = curShowWeaponId;
            }
        }
        else
        {
            OnUnlock();
        }
    }

    void OnItemCountChnaged(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = evt as ItemCountChangeEvent;
        // When the shown weapon's count changes, it is equipped (or sent to purchase if still
        // unowned) before the page is redrawn. Coin or diamond changes redraw only the currency
        // labels.
        if ((int)e.itemId == curShowWeaponId)
        {
            Equip();
            RefreshPage();
        }
        else if (e.itemId == ItemID.Diamond || e.itemId == ItemID.Coin)
        {
            RefreshCurrency();
        }
    }

    void OnItemUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = evt as ItemUpgradeEvent;
        if ((int)e.itemId == curShowWeaponId)
        {
            RefreshPage();
        }
    }

    /// <summary>
    /// Any equip event updates the button text and saves the current weapon id.
    /// </summary>
    void OnWeaponEquiped(object sender, GameEvent evt)
    {
        RefreshInfo();
        GameDataManager.setVal(G_DataType.CURRENT_WEAPON_ID, WeaponManager.instance.CurrentWeaponId);
    }

    /// <summary>
    /// Keyed by weapon id. Both close paths destroy each cached rlModel and clear the dictionaries.
    /// </summary>
    Dictionary<int, WeaponPageModelCacheItem> mBeforeModelCaches = new Dictionary<int, WeaponPageModelCacheItem>();
    Dictionary<int, WeaponPageModelCacheItem> mAfterModelCaches = new Dictionary<int, WeaponPageModelCacheItem>();
}
