/*
 * Runs the in-game role upgrade panel: it pauses the game, shows one role's current and next-level
 * stats, and offers a step upgrade or a quick upgrade to max. Once the role is maxed, it offers
 * the one-key and gift buttons instead. Show opens the panel at depth 3000. ShowPage saves game
 * state, stores the role id and the guide flags, registers two event listeners and calls
 * RefreshPage. RefreshPage fills the before and after property blocks and then either the pay
 * section, through RefreshPay, or the max-level block, through CheckMaxContentBtn. Purchases go
 * through RoleUpgradeManager, and the panel redraws when the upgrade events arrive; OnClose undoes
 * the pause and the listeners unless the forced guide is still active.
 */
using System;
using UnityEngine;

[Serializable]
public class UpgradeInGameUIInfo
{
    public GameObject rlContent;
    public UpgradeInGamePropertyInfo rlBefore;
    public UpgradeInGamePropertyInfo rlAfter;
    public GameObject rlMax;
    public UpgradeInGamePayInfo rlPay;

    /// <summary>
    /// Button-hint object; RefreshPage shows it only when the guide overlay is inactive and
    /// DataController allows it.
    /// </summary>
    public GameObject rlFinger;
    public Transform traClose;
    /// <summary>
    /// Local position the guide finger takes after OnQuickUpgrade reparents it under traClose.
    /// </summary>
    public Vector3 posForFingerAtClose;
    public UpgradeInGameGuid mGuid;
    public CostObjInfo costInfo;
    public UILabel labPayAnnotateQuick;
}
public class UpgradeInGame : MonoBehaviour
{

    private const string Name = "UpgradeGaming";
    private static UpgradeInGame instance;
    public UpgradeInGameUIInfo mUI;
    public GameObject m_MaxContent;
    public GameObject m_OneKeyBtn;
    public GameObject m_GiftBtn;
    /// <summary>
    /// Role shown by the panel; set on each ShowPage and read by every refresh and purchase path.
    /// </summary>
    private int roleId;
    /// <summary>
    /// True while the forced guide is running. OnClose refuses to close while it is set, and the
    /// first OnUpgrade clears it.
    /// </summary>
    private bool isGuid;

    /// <summary>
    /// Keeps the guide flag given to ShowPage after isGuid is cleared, so OnUpgrade's pricing and
    /// OnQuickUpgrade's finger move still see that the panel was entered under the guide.
    /// </summary>
    private bool isEnterGuid = false;

    /// <summary>
    /// Button positions for the max-level block: with two buttons, the one-key button sits at the
    /// mirrored -TwoBtnPosition; a single button uses OneBtnPosition.
    /// </summary>
    public Vector3 TwoBtnPosition;
    public Vector3 OneBtnPosition;


    /// <summary>
    /// Always uses depth 3000; instance is assigned in Awake, so the panel must exist before this
    /// runs.
    /// </summary>
    public static void Show(int roleId, bool isGuid = false)
    {
        UIManager.instance.ShowPanel(Name, 3000);
        instance.ShowPage(roleId, isGuid);
    }
    private void ShowPage(int roleId, bool isGuid)
    {

        DebugLog.SendPageLog(PageIDs.InGameUpgrade);

        // Pauses gameplay; OnClose calls ReverseGameState to undo it, so both calls must stay
        // paired.
        LTUIInterface.instance.SaveGameStateAndPause();
        this.roleId = roleId;
        this.isGuid = isGuid;

        isEnterGuid = isGuid;

        // Puts the finger back under the guide content, undoing the move OnQuickUpgrade may have
        // made on an earlier visit.
        mUI.mGuid.spFinger.transform.parent = mUI.mGuid.rlContent.transform;
        if (isGuid)
            mUI.mGuid.rlContent.SetActive(true);
        else
            mUI.mGuid.rlContent.SetActive(false);

        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgraded);
        GameEventDispatcher.addListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
        RefreshPage();
    }
    void Awake()
    {
        instance = this;
    }

    private void RefreshPage()
    {
        // Both annotations start hidden; RefreshPay turns them back on only when its branches
        // apply.
        if (mUI.labPayAnnotateQuick != null)
            mUI.labPayAnnotateQuick.gameObject.SetActive(false);
        if (mUI.rlPay.labPayAnnotate != null)
            mUI.rlPay.labPayAnnotate.gameObject.SetActive(false);

        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
        Item item = ItemManager.instance.GetItem(roleId);

        if (!mUI.mGuid.rlContent.activeSelf)
            mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
        else
            mUI.rlFinger.SetActive(false);

        //当前属性
        RoleLevelAttr roleLevelAttr
                = RoleManager.instance.getRoleLevelAttr(roleId, item.Level);
        // Before block uses the current level's attributes.
        RefreshProperty(mUI.rlBefore, roleLevelAttr);

        // At max level, the after block and pay section are hidden and the max-level buttons are
        // laid out, with an early return. Otherwise labNum shows the levels left: max 10 at level
        // 7 shows 3.
        if (item.Level >= attr.maxLevel)
        {
            mUI.rlAfter.rlContent.SetActive(false);
            mUI.rlMax.SetActive(true);

            mUI.rlPay.rlContent.SetActive(false);
            mUI.rlPay.rlNum.SetActive(false);
            m_MaxContent.SetActive(true);
            CheckMaxContentBtn();

            return;
        }
        else
        {
            mUI.rlAfter.rlContent.SetActive(true);
            mUI.rlMax.SetActive(false);
            //升级后属性
            RoleLevelAttr toRoleLevelAttr
                    = RoleManager.instance.getRoleLevelAttr(roleId, item.Level + 1);
            RefreshProperty(mUI.rlAfter, toRoleLevelAttr);

            mUI.rlPay.rlContent.SetActive(true);
            mUI.rlPay.labNum.text = (attr.maxLevel - item.Level).ToString();
            RefreshPay(toRoleLevelAttr.upgradePayConfigId);
            m_MaxContent.SetActive(false);

            return;
        }
    }
    /// <summary>
    /// Fills the first attr.blood pips with "youxizhongshengji_3" and the rest with
    /// "youxizhongshengji_2": blood 2 with five sprites gives two of the first and three of the
    /// second. Coin and prop-time values show "无" for NONE, the plain number for NUMBIC and a
    /// percent suffix for any other type.
    /// </summary>
    private void RefreshProperty(UpgradeInGamePropertyInfo property, RoleLevelAttr attr)
    {
        //血量
        int count = property.spBloods.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < attr.blood)
            {
                property.spBloods[i].spriteName = "youxizhongshengji_3";
            }
            else
            {
                property.spBloods[i].spriteName = "youxizhongshengji_2";
            }
        }

        AdditionItem addModel = AdditionManager.instance.GetAddition(attr.additionId);
        //金币翻倍
        if (addModel.coinAddType == AdditionType.NONE)
        {
            //无
            property.labCoin.text = "无";
        }
        else if (addModel.coinAddType == AdditionType.NUMBIC)
        {
            property.labCoin.text = addModel.coinAddValue.ToString();
        }
        else
        {
            property.labCoin.text = addModel.coinAddValue.ToString() + "%";
        }

        //道具重置时间
        if (addModel.propTimeType == AdditionType.NONE)
        {
            //无
            property.labPropTime.text = "无";
        }
        else if (addModel.propTimeType == AdditionType.NUMBIC)
        {
            property.labPropTime.text = addModel.propTimeValue.ToString();
        }
        else
        {
            property.labPropTime.text = addModel.propTimeValue.ToString() + "%";
        }
    }
    private void RefreshPay(int payConfigItemId)
    {
        Item roleItem = ItemManager.instance.GetItem(roleId);
        // Under the guide, at level 1 or below, the config with id 0 replaces the level's own.
        // OnUpgrade applies the same rule when it pays, so the shown and charged prices agree.
        if (isGuid && roleItem.Level <= 1)
        {
            payConfigItemId = 0;
        }
        else
        {
            // The quick-upgrade note and button price are shown only when a charge config exists
            // for this role.
            chargeConfig controlchargeConfig = PaymentManager.instance.getChargeConfig(ChargeType.ROLE_UPGRADE_QUICK, roleId, 1);
            if (controlchargeConfig != null)
            {
                mUI.labPayAnnotateQuick.text = "人物一键满级(优惠)";
                mUI.labPayAnnotateQuick.gameObject.SetActive(true);
                if (mUI.rlPay.labQuickUpgradeBtn != null)
                    mUI.rlPay.labQuickUpgradeBtn.text = controlchargeConfig.money + "元 购买";
            }
        }

        PayConfigItem payItem = PayConfigManager.getPayConfig(payConfigItemId);
        ItemID payItemType = ItemID.Money;
        float num = 0;
        bool isFree = false;

        // Price kind priority is coin, then diamond, then money; a config with none of them is
        // free.
        if (payItem.priceInCoin > 0)
        {
            payItemType = ItemID.CoinForRoleUpgrade;
            num = payItem.priceInCoin;
        }
        else if (payItem.priceInDiamond > 0)
        {
            payItemType = ItemID.Diamond;
            num = payItem.priceInDiamond;
        }
        else if (payItem.priceInMoney > 0)
        {
            payItemType = ItemID.Money;
            num = payItem.priceInMoney;
            DataController.instance.TryShowPaymentNote(mUI.rlPay.labPayAnnotate, payItem.priceInMoney, -1, AnnotateType.Money);
        }
        else
        {
            isFree = true;
        }

        if (isFree)
        {
            mUI.rlPay.rlPay2.SetActive(false);

            // A free config with a fragment price shows a fragment exchange row; without one it
            // shows the free upgrade label.
            if (payItem.buyInFragmentId > 0 && payItem.priceInFragment > 0)
            {
                mUI.rlPay.rlPay1.SetActive(true);
                mUI.rlPay.rlNormal.SetActive(false);
                mUI.rlPay.spPay1Logo.gameObject.SetActive(true);
                mUI.rlPay.labPay1Price.gameObject.SetActive(true);
                mUI.rlPay.labMoney.gameObject.SetActive(false);

                mUI.rlPay.spPay1Logo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                mUI.rlPay.labPay1Price.text = "x" + payItem.priceInFragment;
                mUI.rlPay.labPay1Note.text = "兑换";
                mUI.rlPay.labMoney.gameObject.SetActive(false);
            }
            else
            {
                mUI.rlPay.rlPay1.SetActive(false);
                mUI.rlPay.rlNormal.SetActive(true);
                mUI.rlPay.labNormal.text = "免费升级";
            }
        }
        else
        {
            mUI.rlPay.rlPay1.SetActive(true);
            mUI.rlPay.rlNormal.SetActive(false);
            // A money price hides the price row and shows a plain upgrade label; the money amount
            // appears only through the payment note set above.
            if (payItemType == ItemID.Money)
            {
                mUI.rlPay.rlPay1.gameObject.SetActive(false);
                mUI.rlPay.rlPay1.SetActive(false);
                mUI.rlPay.rlNormal.SetActive(true);
                // IsCU only picks between two spacings of the same label.
                if (AldeniaManager.instance.aldeniaSDK.IsCU())
                    mUI.rlPay.labNormal.text = "升 级";
                else
                    mUI.rlPay.labNormal.text = "升  级";
            }
            else
            {
                mUI.rlPay.spPay1Logo.gameObject.SetActive(true);
                mUI.rlPay.labPay1Price.gameObject.SetActive(true);
                mUI.rlPay.labMoney.gameObject.SetActive(false);

                mUI.rlPay.spPay1Logo.spriteName = ItemManager.instance.GetItem(payItemType).spriteName;
                mUI.rlPay.labPay1Price.text = "x" + num;
                if (AldeniaManager.instance.aldeniaSDK.IsCU())
                    mUI.rlPay.labPay1Note.text = "购买升级";
                else
                    mUI.rlPay.labPay1Note.text = "购买升级";
            }
            // Fragments are offered as a second payment option next to the coin, diamond or money
            // price.
            if (payItem.buyInFragmentId > 0 && payItem.priceInFragment > 0)
            {
                mUI.rlPay.rlPay2.SetActive(true);
                mUI.rlPay.spPay2Logo.spriteName = ItemManager.instance.GetItem(payItem.buyInFragmentId).spriteName;
                mUI.rlPay.labPay2Price.text = payItem.priceInFragment.ToString();
            }
            else
            {
                mUI.rlPay.rlPay2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ignored while the forced guide is active, so the player must press upgrade first; after that
    /// it hides the panel, resumes the game and removes both listeners.
    /// </summary>
    public void OnClose()
    {
        //关闭
        if (isGuid)
        {
            //强制引导
            return;
        }
        UIManager.instance.HidePanel(Name);
        LTUIInterface.instance.ReverseGameState();
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgraded);
        GameEventDispatcher.removeListener("RoleAttrUpgradeEvent", OnRoleAttrUpgraded);
    }
    public void OnUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradeInGameRoleUpgrade);


        // The first press under the guide clears isGuid and hides the overlay, which lets OnClose
        // work from then on.
        if (isGuid)
        {
            isGuid = false;
            mUI.mGuid.rlContent.SetActive(false);
        }


        Item itemRole = ItemManager.instance.GetItem(roleId);
        RoleLevelAttr toRoleLevelAttr
                    = RoleManager.instance.getRoleLevelAttr(itemRole.itemId, itemRole.Level + 1);
        PayConfigItem payItem = null;
        // Uses isEnterGuid rather than the just-cleared isGuid, so the guided first upgrade still
        // pays with config 0.
        if (isEnterGuid && itemRole.Level <= 1)
        {
            payItem = PayConfigManager.getPayConfig(0);
        }
        else
        {
            payItem = PayConfigManager.getPayConfig(toRoleLevelAttr.upgradePayConfigId);
        }

        RoleUpgradeManager.dealPay(payItem, (ItemID)itemRole.itemId, itemRole.Level + 1, DealRoleReason.Upgrade, PayPos.InGameUpgrade);
    }
    public void OnQuickUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.UpgradeInGameQuickUpgrade);

        // Under the guide, the hint is hidden and the guide finger moves onto the close button to
        // point the player there next.
        if (isEnterGuid)
        {
            mUI.rlFinger.SetActive(false);
            mUI.mGuid.spFinger.transform.parent = mUI.traClose;
            mUI.mGuid.spFinger.transform.localPosition = mUI.posForFingerAtClose;
        }

        Item itemRole = ItemManager.instance.GetItem(roleId);

        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
        PayConfigItem payItem = PayConfigManager.getPayConfig(attr.quickUpgradePayConfigId);
        // The target level is maxLevel whatever the current level is.
        RoleUpgradeManager.dealPay(payItem, (ItemID)itemRole.itemId, attr.maxLevel, DealRoleReason.QuickUpgrade, PayPos.InGameUpgrade);
    }
    #region UpgradeInGameEvent
    /// <summary>
    /// Redraws only for this panel's role, but the upgrade sound plays for every ItemUpgradeEvent
    /// received, with sound index itemId - 100 and a separate sound once the item reaches max.
    /// </summary>
    public void OnRoleUpgraded(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        if (e.itemId == (ItemID)roleId)
        {
            RefreshPage();
        }

        Item itemRole = ItemManager.instance.GetItem(e.itemId);
        if (itemRole.Level < RoleManager.instance.getRoleAttr(itemRole.itemId).maxLevel)
            MusicManager.instance.PlayUpgradeRole(itemRole.itemId - 100);
        else
            MusicManager.instance.PlayUpgradeRoleMax(itemRole.itemId - 100);
    }
    #endregion
    #region Maxpage;
    /// <summary>
    /// Asks for confirmation first, with the annotation taken from pay config 60; the upgrade
    /// itself runs in OneKeyCallBack only if the player confirms.
    /// </summary>
    public void OnClickOneKeyBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "游戏中升级界面", "一键强化按钮", "");
        PayConfigItem config = PayConfigManager.getPayConfig(60);
        string text = DataController.instance.GetAnnotateText(config, false);
        NoticeUIParam param = NoticeUIParam.CreateParam("是否一键强化所有角色", UIUtil.GetBuyBtnTextNoSpace(), text, -1f, OneKeyCallBack);
        NoticeUI.Show(param, 2000);
    }

    private void OneKeyCallBack(bool result)
    {
        if (result)
        {
            RoleUpgradeManager.QuickUpgradeRoleAttr();
        }
    }

    public void OnClickGiftBtn()
    {
        GiftUI.Show(GiftType.人物礼包, BuyCallBack);
    }

    /// <summary>
    /// After a successful gift purchase, re-lays out the buttons, so the gift button hides once the
    /// gift is recorded as bought.
    /// </summary>
    private void BuyCallBack(bool result)
    {
        if (result)
        {
            UIManager.instance.showAlertTip("成功购买超级人物大礼包！");
            CheckMaxContentBtn();
        }
    }

    /// <summary>
    /// Hides the one-key button when the fight level is maxed, and the gift button when all roles
    /// are owned or the gift is bought; whichever stays moves to OneBtnPosition. When both remain,
    /// they sit at -TwoBtnPosition and TwoBtnPosition. This method never re-enables either button.
    /// </summary>
    private void CheckMaxContentBtn()
    {
        if (RolePropertyManager.instance.FightLevel >= RolePropertyManager.instance.MaxLevel)
        {
            m_OneKeyBtn.SetActive(false);

            m_GiftBtn.transform.localPosition = OneBtnPosition;
        }
        if (RoleManager.instance.isAllRoleGot() || DataController.instance.CheckGiftIsBuy("rolegift_all"))
        {
            m_GiftBtn.SetActive(false);
            m_OneKeyBtn.transform.localPosition = OneBtnPosition;
        }
        if (m_OneKeyBtn.activeSelf && m_GiftBtn.activeSelf)
        {
            m_OneKeyBtn.transform.localPosition = TwoBtnPosition * -1;
            m_GiftBtn.transform.localPosition = TwoBtnPosition;
        }
    }
    #endregion
    /// <summary>
    /// Re-runs the button layout after a role attribute upgrade, since reaching the maximum fight
    /// level hides the one-key button.
    /// </summary>
    private void OnRoleAttrUpgraded(object sender, GameEvent evt)
    {
        RoleAttrUpgradeEvent e = (RoleAttrUpgradeEvent)evt;
        CheckMaxContentBtn();
    }
}
