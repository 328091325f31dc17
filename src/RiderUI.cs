/*
 * Drives the rider selection screen. Show opens the panel and calls ShowPage, which picks the
 * rider to display (sometimes at random), sets curSelectIndex and hands over to the base class.
 * OnShowItem lays out buttons and pay info for either a rider or the gift node that follows the
 * last rider, and UpdateRiderModel places the matching model under tranModelContainer. Purchases
 * go through RiderUpgradeManager, and their results return through OnItemCountChanged,
 * OnItemUpgrade and the gift callbacks, each of which re-runs OnShowItem. Rider item ids are the
 * index plus ItemID.灰风 throughout.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Widgets for the rider screen, assigned in the inspector; OnShowItem toggles and moves them
/// depending on ownership and level.
/// </summary>
[System.Serializable]
public class RiderUIInfo
{
    public UIButton btnQuickUpgrade;
    /// <summary>
    /// 一键满级的价格
    /// </summary>
    public UILabel labPayAnnotateQuick;
    public UILabel labQuickUpgradeDesc;
    public GameObject rlMax;
    public GameObject rlOpenEgg;
    public GameObject rlGift;
    public GameObject rlFinger;
    public GameObject rlFingerMax;
	/// <summary>
	/// Local offset used when two buttons share the bottom row: the quick-upgrade button goes here
	/// and the pay content goes to its negation, so the two sit mirrored about the centre.
	/// </summary>
	public Vector3 btnPositionAtTwo;
	public GameObject btnEquip;
    public UILabel labStatue;
    public UISprite spStatue;
    public UILabel labDesc;
}

public class RiderUI : BasicSelectItemUI
{
    public const string Name = "RiderUI";

    /// <summary>
    /// Assigned in Awake; the static Show calls ShowPage through it, so the panel must have been
    /// awoken before Show can refresh it.
    /// </summary>
    public static RiderUI instance;

    /// <summary>
    /// Model currently shown for the selected node; UpdateRiderModel and ShowPage destroy and
    /// replace it.
    /// </summary>
    [HideInInspector]
    public GameObject riderModel;

    public RiderUIInfo mRiderUI;

    /// <summary>
    /// Item record of the selected rider, filled by OnShowItem and read by most handlers, so it
    /// must be set before a click or event reaches them.
    /// </summary>
    private Item mRiderItem;

    private Rider mRider;

    public Transform tranModelContainer;

    /// <summary>
    /// Placement for the gift model, for a prefab rider model, and for the fallback object used
    /// when the model is not a prefab; UpdateRiderModel applies the matching one.
    /// </summary>
    public PosInfo riderGiftPosInScene;

    public PosInfo riderModelPosInScene;

    public PosInfo riderDefaultPosInScene;

    private Dictionary<int, GameObject> modelMap = new Dictionary<int, GameObject>();

    public GameObject m_ShowGiftBtn;

    /// <summary>
    /// Local positions for the quick-upgrade price and button text, with one pair for the
    /// validate-UI layout and one for the other layout.
    /// </summary>
    public Vector2 posValidatePrice;

    public Vector2 posValidateBtInfo;

    public Vector2 posGetPrice;

    public Vector2 posGetBtInfo;

    private bool touchFlag = false;

    private RaycastHit hitt;

    private Vector3 touchPos;

    public UIButton   m_RiderGiftModel;

    /// <summary>
    /// Index last shown by OnShowItem. UpdateRiderModel rebuilds the model only when the new index
    /// differs from it, so setting it to -1 forces a rebuild.
    /// </summary>
    int preSelectIndex = -1;

    /// <summary>
    /// Listeners are added here and removed in OnDestroy, so equip and download events stop
    /// reaching the panel once it is destroyed.
    /// </summary>
    protected override void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("OnRiderEquipChangeEvent", OnRiderEquipChanged);
        GameEventDispatcher.addListener("OnRiderModelDownloadedEvent", OnRiderModelDownloaded);
        base.Awake();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        GameEventDispatcher.removeListener("OnRiderEquipChangeEvent", OnRiderEquipChanged);
        GameEventDispatcher.removeListener("OnRiderModelDownloadedEvent", OnRiderModelDownloaded);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        //detect gift box showing
        ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.坐骑选择界面);
    }

    /// <summary>
    /// With refresh false, the panel is shown with whatever page it last displayed.
    /// </summary>
    public static void Show(int roleId, bool refresh = true)
    {
        //先显示，选项的内容会在ShowPage中刷新
        UIManager.instance.ShowPanel(Name);
        if (refresh)
            instance.ShowPage(roleId);
    }

    /// <summary>
    /// Set while a gift dialog is pending through Invoke. OnUpgradeClick and ShowOpenEgg return
    /// early while it is true, and ShowDialog or OnClickShowGift clear it.
    /// </summary>
    bool    lockButton = false;
    /// <summary>
    /// Hides every finger hint and stops the open-egg animator. Only when the selected rider is not
    /// yet owned does it restart that animator and show a finger hint, depending on the setting.
    /// </summary>
    private void ShowBreath()
    {
        mRiderUI.rlFinger.SetActive(false);
        mRiderUI.rlFingerMax.SetActive(false);

        mPayInfo.rlFinger.SetActive(false);

        //-------------------各种动画依次排序 
        Animator animator = mRiderUI.rlOpenEgg.GetComponent<Animator>();
        if (animator != null)
        {
            animator.enabled = false;
        }

        if (mRiderItem.Count > 0)
        {
            //get rider

        }
        else
        {
            if (animator != null)
            {
                mRiderUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton());
                animator.enabled = true;
            }
        }
    }


    /// <summary>
    /// riderId may arrive either as an item id (ItemID.灰风 or above) or as a zero-based index; both
    /// are turned into curSelectIndex before base.ShowPage runs.
    /// </summary>
    public override void ShowPage(int riderId)
    {
        DebugLog.SendPageLog(PageIDs.pageRider);

        // A different rider discards the old model, so UpdateRiderModel builds a fresh one.
        if (mRider != null && mRider.itemId != riderId)
        {
            Destroy(riderModel);
            riderModel = null;
        }

        //chance to show a rider not yet got
        if (DataController.instance.GetRandomRole())
        {
            // Splits rider indexes into owned and not-owned lists; the random branch below picks
            // only from these lists or from the equipped rider id.
            int _ridernum = RiderManager.instance.RiderCount;
            List<int> riderIdDontGet = new List<int>();
            List<int> riderIdGet = new List<int>();
            for (int i = 0; i < _ridernum; i++)
            {
                if (ItemManager.instance.GetItem((int)ItemID.灰风 + i).Count <= 0)
                {
                    riderIdDontGet.Add(i);
                }
                else
                {
                    riderIdGet.Add(i);
                }
            }
            if (riderIdGet.Count == 0)
            {//can't show all riders
                riderId = riderIdDontGet[UnityEngine.Random.Range(0, riderIdDontGet.Count)];
            }
            else if (riderIdDontGet.Count == 0)
            {//all riders have been get
                riderId = RiderManager.instance.curRiderId;
            }
            else
            {//hit percent
                // Random.Range(0, 100) yields 0 to 99, so the values 30 to 99 (70 of 100) pick a
                // random unowned rider and 0 to 29 keep the equipped one.
                if (UnityEngine.Random.Range(0, 100) >= 30)
                {
                    riderId = riderIdDontGet[UnityEngine.Random.Range(0, riderIdDontGet.Count)];
                }
                else
                {
                    riderId = RiderManager.instance.curRiderId;
                }
            }
        }
        else
        {//not random get
            // A zero or negative id keeps the current selection.
            if (riderId <= 0)
            {
                riderId = (int)curSelectIndex;
            }
        }

        // Example: ItemID.灰风 + 2 gives curSelectIndex 2, and a plain 2 also gives 2.
        if (riderId >= (int)(ItemID.灰风))
        {
            curSelectIndex = (int)(riderId - (int)ItemID.灰风);
        }
        else
        {
            curSelectIndex = (int)riderId;
        }

        CheckGift();
        base.ShowPage(riderId);

        //显示坐骑界面的广告
        UIUtil.ShowInitAdByPosition(UIPositionAdID.坐骑界面);
    }

    void Update()
    {
    }

    /// <summary>
    /// 动画结束回调
    /// </summary>
    public override void OnTitleAnimaEnd()
	{
        // A null name falls back to an empty label; the description is assigned as it is.
        infoArea.namelabel.text = mRiderItem.name ?? "";
        infoArea.desLabel.text = mRiderItem.description;
	}
    /// <summary>
    /// The sound depends on the node: the gift node plays the gift sound, and a rider plays its own
    /// select sound, found through mRiderItem.
    /// </summary>
    protected override void SetChoiceRole(int selectIndex, bool forClick = true)
    {
        base.SetChoiceRole(selectIndex, forClick);
        if (!isCurPackageNode)
        {
            MusicManager.instance.PlaySelectRider(mRiderItem.itemId);
        }
        else
        {
            MusicManager.instance.PlayRiderGift();
        }
    }

    /// <summary>
    /// Lays out the selected node in one of four states: gift node, rider not owned, owned at max
    /// level, or owned below max. It then refreshes the model and the hints and stores index in
    /// preSelectIndex.
    /// </summary>
    public override void OnShowItem(int index)
    {

        // The quick-upgrade price is hidden first and shown again only in the below-max branch.
        if (mRiderUI.labPayAnnotateQuick != null)
        {
            mRiderUI.labPayAnnotateQuick.gameObject.SetActive(false);
        }
        
        //先判断是否是大礼包的节点
        if (isCurPackageNode)
        {
            mBottomInfo.rlDownload.SetActive(false);
            mRiderUI.rlMax.SetActive(false);
            mRiderUI.labDesc.gameObject.SetActive(false);

            mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
			mRiderUI.btnEquip.gameObject.SetActive(false);

            mPayInfo.rlContent.SetActive(true);
            mPayInfo.rlContent.transform.localPosition = Vector3.zero;

            // Both gift labels go through ShowAsLabel; the validate-UI form puts the payment note
            // for the ridergift key in front.
            if (DataController.instance.IsUseValidateUI())
            {
                ShowAsLabel(DataController.instance.GetGiftPaymentNote("ridergift") + " 购买");
            }
            else
            {
                ShowAsLabel( "获取");
            }
        }
        else
        {
            // The selected index becomes an item id by adding ItemID.灰风.
            mRiderItem = ItemManager.instance.GetItem((int)ItemID.灰风 + index);
            // The download marker shows while the rider's model is not present locally.
            if (RiderModelManager.Instance.HasRiderModel(mRiderItem.itemId))
            {
                mBottomInfo.rlDownload.SetActive(false);
            }
            else
            {
                mBottomInfo.rlDownload.SetActive(true);
            }
            mRider = RiderManager.instance.getRider(mRiderItem.itemId);
            //信息
            RiderLevelConfig riderLevelCfg = RiderManager.instance.getRiderLevelCfg(mRiderItem.itemId, mRiderItem.Level);
            AdditionItem additionItem = AdditionManager.instance.GetAddition(riderLevelCfg.additionId);
            mRiderUI.labDesc.gameObject.SetActive(true);
            //线面描述方式是在desc里自己写的，根据desc里的内容在正常等级后面添加了技能描述
            string descStr = additionItem.desc.Replace(',', '\n');
            if (mRider.skillId > 0)
            {
                SkillV2 skill = SkillConfigManager.getSkill(mRider.skillId);
                Item item = ItemManager.instance.GetItem(skill.itemID);
                descStr += "\n技能:" + item.name;
            }
            mRiderUI.labDesc.text = descStr;
            infoArea.spGrade.spriteName = mRider.gradeSpriteName;
            
            infoArea.sliderGroup.SetActive (true);

            // Not owned: only the unlock pay info is shown, centred, with no equip, quick-upgrade,
            // max or open-egg widgets.
            if (ItemManager.instance.GetItem(mRiderItem.itemId).Count <= 0)
            {
                PayConfigItem payConfig = PayConfigManager.getPayConfig(mRider.unlockPayItemId);
                RefreshUnlockPayInfo(payConfig, "拥 有");
                mPayInfo.rlContent.SetActive(true);
                mRiderUI.btnEquip.gameObject.SetActive(false);
                mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
                mRiderUI.rlMax.SetActive(false);
                mRiderUI.rlOpenEgg.SetActive(false);
                mPayInfo.rlContent.transform.localPosition = Vector3.zero;
            }
            else
            {
                mRiderUI.rlOpenEgg.gameObject.SetActive(false);

                mPayInfo.rlContent.transform.localPosition = mRiderUI.btnPositionAtTwo;
                // At or above maxLevel there is nothing left to buy, so the pay info is hidden and
                // the max badge and equip button are shown.
                if (mRiderItem.Level >= mRider.maxLevel)
                {
                    HidePayInfo();
                    mRiderUI.btnEquip.gameObject.SetActive(true);
                    mRiderUI.btnQuickUpgrade.gameObject.SetActive(false);
                    mRiderUI.rlMax.SetActive(true);
                }
                else
                {
                    // The pay config comes from the next level's config. The number of remaining
                    // levels is passed along with it; for example, max level 10 at level 7 gives
                    // 3.
                    RiderLevelConfig nextCfg = RiderManager.instance.getRiderLevelCfg(mRiderItem.itemId, mRiderItem.Level + 1);
                    PayConfigItem payConfig = PayConfigManager.getPayConfig(nextCfg.upgradePayConfigId);
                    // Its money value is what the quick-upgrade price label shows below.
                    chargeConfig chargeConfig = PaymentManager.instance.getChargeConfig(ChargeType.UpgradeRider, mRiderItem.itemId, 1);
                    string priceInCoinStr = "";
                    RefreshUpgradePayInfo(payConfig, mRider.maxLevel - mRiderItem.Level, priceInCoinStr);

                    mRiderUI.labPayAnnotateQuick.gameObject.SetActive(true);

                    mRiderUI.labQuickUpgradeDesc.text = "坐骑一键满级(优惠)";
                    mRiderUI.labQuickUpgradeDesc.gameObject.SetActive(true);

                    //一键满级价格
                    if (DataController.instance.IsUseValidateUI())
                    {
                        mRiderUI.labPayAnnotateQuick.text = string.Format("{0}元", chargeConfig.money);
                        mPayInfo.labQuickUpgradeBtn.text = "购买";
                        mPayInfo.labQuickUpgradeBtn.transform.localPosition = posValidateBtInfo;
                        mRiderUI.labPayAnnotateQuick.transform.parent = mRiderUI.btnQuickUpgrade.transform;
                        mRiderUI.labPayAnnotateQuick.transform.localPosition = posValidatePrice;
                    }
                    else
                    {
                        mRiderUI.labPayAnnotateQuick.text = string.Format("{0}元一键满级", chargeConfig.money);
                        mPayInfo.labQuickUpgradeBtn.text = "获取";
                        mPayInfo.labQuickUpgradeBtn.transform.localPosition = posGetBtInfo;
                        mRiderUI.labPayAnnotateQuick.transform.parent = infoArea.infoGroup.transform;
                        mRiderUI.labPayAnnotateQuick.transform.localRotation = Quaternion.identity;
                        mRiderUI.labPayAnnotateQuick.transform.localPosition = posGetPrice;
                    }
                    // Places the quick-upgrade button and the pay content mirrored about the
                    // centre, replacing the pay position set earlier in this branch.
                    mRiderUI.btnQuickUpgrade.transform.localPosition = mRiderUI.btnPositionAtTwo;
                    mPayInfo.rlContent.transform.localPosition = -mRiderUI.btnPositionAtTwo;
                    mRiderUI.btnEquip.gameObject.SetActive(true);
                    mRiderUI.btnQuickUpgrade.gameObject.SetActive(true);
                    mRiderUI.rlMax.SetActive(false);

                }
            }
            CheckEquipStatue();
        }
        // Runs before preSelectIndex is updated, so UpdateRiderModel can compare the new selection
        // with the previous one.
        UpdateRiderModel((int)curSelectIndex);

        ShowBreath();
        this.preSelectIndex = index;
    }

    /// <summary>
    /// 检测装备状态
    /// </summary>
    private void CheckEquipStatue()
    {
        if (IsEquiped(mRiderItem.itemId))
        {
            mRiderUI.labStatue.text = "已召唤";
            mRiderUI.spStatue.spriteName = "equiped";
        }
        else
        {
            mRiderUI.labStatue.text = "未召唤";
            mRiderUI.spStatue.spriteName = "not_equip";
        }
    }

    /// <summary>
    /// 更新模型
    /// </summary>
    /// <param name="index"></param>
    private void UpdateRiderModel(int index)
    {
        if (sceneCtrl != null)
        {
            PosInfo posInfo = null;
            if (isCurPackageNode)
            {
                Destroy(riderModel);
                riderModel = RoleManager.instance.getRoleGiftModel();
                posInfo = riderGiftPosInScene;
                m_RiderGiftModel.isEnabled = true; 
                riderGiftPlayAllAni();
            }
            else
            {
				m_RiderGiftModel.isEnabled    = false ; 
                if (riderModel == null || preSelectIndex != index)
                {
                    Destroy(riderModel);
                    RiderModelItem item = RiderModelManager.Instance.loadRiderModel(mRiderItem.itemId);
                    // Prefab models take the level skin and stop their particles; otherwise the
                    // fallback object is switched to its texture display.
                    if (item.isPrefab)
                    {
                        riderModel = item.prefab;
                        riderModel.SendMessage("UpdateSkin", mRiderItem.Level, SendMessageOptions.DontRequireReceiver);
                        riderModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
                        posInfo = riderModelPosInScene;
                    }
                    else
                    {
                        riderModel = item.defaultObj.gameObject;
                        item.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
                        posInfo = riderDefaultPosInScene;
                    }

                    PlaySelect();
                }
                else
                {
                    riderModel.SendMessage("UpdateSkin", mRiderItem.Level, SendMessageOptions.DontRequireReceiver);
                }
            }
            if (posInfo != null)
            {
                // New models are moved to the UI1 layer and placed under tranModelContainer, then
                // scaled by posInfo.size; a size of 0.8 gives (0.8, 0.8, 0.8).
                NGUITools.SetLayer(riderModel, LayerMask.NameToLayer("UI1"));
                riderModel.transform.parent = tranModelContainer;
                riderModel.transform.localScale = Vector3.one * posInfo.size;
                riderModel.transform.localPosition = posInfo.pos;
                riderModel.transform.localEulerAngles = posInfo.rotate;
            }

        }
    }

    /// <summary>
    /// Acts only on the gift node and expects the gift model to carry an Animator.
    /// </summary>
    void riderGiftPlayAllAni()
    {
        if (isCurPackageNode)
        {
            Animator animator = riderModel.GetComponent<Animator>();
            animator.Play("ALL");
        }
    }

    /// <summary>
    /// Called after the gift dialog returns, whatever the result; it plays Rock2 on the gift model
    /// while the gift node is still selected.
    /// </summary>
    void RiderGiftCallBack(bool result)
    {
        if (isCurPackageNode)
        {
            Animator animator = riderModel.GetComponent<Animator>();
            animator.Play("Rock2");
        }
    }

    /// <summary>
    /// Locks the buttons, plays the opening animation and shows the gift dialog 0.5 s later;
    /// cancelling first keeps only one ShowDialog pending.
    /// </summary>
    public void OnClickRiderGift()
    {
        CancelInvoke("ShowDialog");
        lockButton = true;
        Animator animator = riderModel.GetComponent<Animator>();
        animator.Play("OpenAni");
        Invoke("ShowDialog", 0.5f);
    }



    /// <summary>
    /// Counts riders only; when the gift node is present, it sits at index GetItemCount().
    /// </summary>
    public override int GetItemCount()
    {
        return RiderManager.instance.RiderCount;
    }

    /// <summary>
    /// 是否已经召出
    /// </summary>
    private bool IsEquiped(int riderId)
    {
        return riderId == RiderManager.instance.curRiderId;
    }
    /// <summary>
    /// 召唤角色
    /// </summary>
    public override void Equip()
    {
        // detect equiped
        if (IsEquiped(mRider.itemId))
        {
            return;
        }

        if(!RiderModelManager.Instance.HasRiderModel(mRider.itemId))
        {
			DownloadRider ();
        }
        else
            RiderManager.instance.curRiderId = mRider.itemId;
    }
	/// <summary>
	/// Stops with an alert when there is no connection. Otherwise the download gets the UI1 layer
	/// and a callback, and the page refresh comes from the OnRiderModelDownloadedEvent listener.
	/// </summary>
	public void DownloadRider()
	{
		if(!PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            UIManager.instance.showAlertTip("网络异常，请检查网络");
            return;
        }
        DownRiderModelUI.DownloadRider(mRider.itemId,LayerMask.NameToLayer("UI1"), BackFromDownload);
	}

	void BackFromDownload(bool result)
	{//donot need to do somwthing, wait until riderModelDownloaded event
		
	}

    /// <summary>
    /// 升级后
    /// </summary>
    /// <param name="item"></param>
    public override void OnItemUpgrade(Item item)
    {
        if (mRiderItem != null && item.itemId == mRiderItem.itemId)
        {
            if (this.gameObject.activeSelf)
            {
                MusicManager.instance.PlayUpgradeRider(item.itemId);
            }
            PlayUpgrade();
            OnShowItem((int)curSelectIndex);
        }
    }

    /// <summary>
    /// 确认升级
    /// </summary>
    public override void OnUpgradeClick()
    {
        if (lockButton)
        {
            return;
        }
        DebugLog.SendButtonLog(ButtonID.坐骑升级, "");

        //是否是大礼包
        if (isCurPackageNode)
        {
            CancelInvoke("ShowDialog");
            GiftUI.Show(GiftType.坐骑礼包, OnNoteBuyGiftResult);
            return;
        }
        if (mRiderItem.Count <= 0)
        {
            PayConfigItem payConfig = PayConfigManager.getPayConfig(mRider.unlockPayItemId);
            RiderUpgradeManager.dealPay(payConfig, (ItemID)mRiderItem.itemId, mRider.minLevel, DealRiderReason.Unlock, PayPos.RiderUI);
        }
        else
        {
            RiderLevelConfig nextCfg = RiderManager.instance.getRiderLevelCfg(mRiderItem.itemId, mRiderItem.Level + 1);
            PayConfigItem payConfig = PayConfigManager.getPayConfig(nextCfg.upgradePayConfigId);
            RiderUpgradeManager.dealPay(payConfig, (ItemID)mRiderItem.itemId, mRiderItem.Level + 1, DealRiderReason.Upgrade, PayPos.RiderUI);
        }
    }

    /// <summary>
    /// Uses the rider's quick-pay config with maxLevel as the target, so all remaining levels are
    /// bought in one call.
    /// </summary>
    public void QuickUpgrade()
    {
        //直接拿最后一级就好了
        PayConfigItem payConfig = PayConfigManager.getPayConfig(mRider.quickPayItemId);
        RiderUpgradeManager.dealPay(payConfig, (ItemID)mRiderItem.itemId, mRider.maxLevel, DealRiderReason.QuickUpgrade, PayPos.RiderUI);
    }

    /// <summary>
    /// 一元购买坐骑礼包
    /// </summary>
    public void BuyGift()
    {
		AldeniaManager.instance.logSender.SendPageLog (false,"坐骑界面","坐骑大礼包购买按钮","");
        RiderUpgradeManager.dealPayGift(PayPos.RiderUI, (bool result) =>
        {
            OnBuyGiftResult(result, -1, -1);
        });
    }
    /// <summary>
    /// 物品数量发生变化
    /// </summary>
    /// <param name="item"></param>
    public override void OnItemCountChanged(Item item)
    {
        try
        {
            if (item.itemId == (int)ItemID.灰风 + curSelectIndex)
            {
                if (this.gameObject.activeSelf)
                {
                    MusicManager.instance.PlayUpgradeRider(item.itemId);
                }
                OnShowItem((int)curSelectIndex);
                mRiderUI.rlOpenEgg.SetActive(false);

                if (RiderModelManager.Instance.HasRiderModel(mRider.itemId))
                {
                    Equip();
                }
                else
                {//download
                    // The download starts here only when this panel is the top panel; the flag
                    // records that the owned rider still has no local model.
                    needEnterUpgradePageAfterDownloaded = true;
                    if (UIManager.instance.GetTopPanel() == this.FindRootGameObject())
                    {
                        DownloadRider();
                    }
                }
            }
            else if (item.tag == "fragment")
            {
                if (mRiderItem.Count <= 0)
                {
                    mRiderItem = ItemManager.instance.GetItem((int)ItemID.灰风 + curSelectIndex);
                    mRider = RiderManager.instance.getRider(mRiderItem.itemId);
                    PayConfigItem payConfig = PayConfigManager.getPayConfig(mRider.unlockPayItemId);
                    RefreshUnlockPayInfo(payConfig, "拥 有");
                }
            }
            if (item.tag == "rider")
            {
                CheckGift();
            }
        }

        catch (System.Exception)
        {
        }
    }
    /// <summary>
    /// Only hides the gift entry points, once every rider is owned or the ridergift gift is bought;
    /// nothing here shows them again.
    /// </summary>
    void CheckGift()
    {
        if (RiderManager.instance.isAllRiderGot()
            || DataController.instance.CheckGiftIsBuy("ridergift"))
        {
            if (mRiderUI.rlGift != null)
            {
                mRiderUI.rlGift.SetActive(false);
            }
            if (m_ShowGiftBtn != null)
            {
                m_ShowGiftBtn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 购买坐骑礼包后
    /// </summary>
    /// <param name="result"></param>
    /// <param name="param1"></param>
    /// <param name="param2"></param>
    public void OnBuyGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            MusicManager.instance.PlayGetReward();
            isDirty = true;
            if (UIAvatarChooseController.Instance.GetCurSelectIndex() >= GetItemCount())
            {
                curSelectIndex = 0;
                isCurPackageNode = false;
            }
            UpdateNodes();
            SetChoiceRole(0);
        }
    }

    /// <summary>
    /// 按序号加载选项模型
    /// </summary>
    /// <param name="index"></param>
    /// <param name="container"></param>
    /// <returns></returns>

    public override UpdateModel GetItemModelByIndex(int index, Transform container)
    {

        RiderModelItem riderModelItem;

        GameObject model = null;
        if (!IsAllUnlocked() && index == GetItemCount())
        {//load rider gift
            riderModelItem =
            RiderModelManager.Instance.loadRiderModel(-1);
        }
        else
        {//load normal rider
            riderModelItem =
            RiderModelManager.Instance.loadRiderModel((int)(index + ItemID.灰风));
        }

        if (riderModelItem.isPrefab)
        {
            model = riderModelItem.prefab;
            model.transform.parent = container;
            model.transform.localScale = Vector3.one * 0.8f;
            model.transform.localPosition = new Vector3(0, 0f, 0f);
            model.transform.localEulerAngles = new Vector3(0, 45.0f, 0);
            model.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
            //must add "playIdleAni" method to all riders
            model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3), SendMessageOptions.DontRequireReceiver);
            model.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            model = riderModelItem.defaultObj.gameObject;
            model.transform.parent = container;
            model.transform.localScale = Vector3.one * 0.5f;
            model.transform.localPosition = new Vector3(0, 1.31f, 0f);
            model.transform.localEulerAngles = Vector3.one;
        }
        return new UpdateModel((animator) =>
        {
            // Random.Range with int bounds excludes the upper bound, so the idle variant is 1 or
            // 2; the callback ignores its animator argument.
            model.SendMessage("playIdleAni", UnityEngine.Random.Range(1, 3), SendMessageOptions.DontRequireReceiver);
        });
    }


    /// <summary>
    /// Indexes at or past the rider count belong to the gift node, which always shows grade_S.
    /// </summary>
    protected override string getGradeSpriteNameByIndex(int index)
    {
        if (index >= GetItemCount()) return "grade_S";
        Rider rider = RiderManager.instance.getRider((int)(index + ItemID.灰风));
        return rider.gradeSpriteName;
    }
    protected override bool showGrade()
    {
        return true;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide()
    {
        UIManager.instance.HidePanel(Name);
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void OnClose()
    {
        Hide();
        UIChoosePanel.instance.OnClose();
    }

    /// <summary>
    /// 坐骑召唤发生改变
    /// </summary>
    public void OnRiderEquipChanged(object sender, GameEvent evt)
    {
        CheckEquipStatue();
            GameDataManager.setVal (G_DataType.Selected_RiderId,RiderManager.instance.curRiderId);
        Debug.LogError ("ride" + GameDataManager.getCurrentRiderId ());
    }

    /// <summary>
    /// 坐骑资源下载状态发生改变
    /// </summary>
    public void OnRiderModelDownloaded(object sender, GameEvent evt)
    {
        OnRiderModelDownloadedEvent riderModelStateChangeEvt = (OnRiderModelDownloadedEvent)evt;
        if (riderModelStateChangeEvt.riderId == mRider.itemId)
        {//if this rider model just got downloaded
            preSelectIndex = -1;
            isDirty = true;
            UpdateNodes();

            if (ItemManager.instance.GetItem((int)ItemID.灰风 + curSelectIndex).Count > 0)
            {
                Equip();
            }
            OnShowItem((int)curSelectIndex);
        }
    }

    /// <summary>
    /// DontRequireReceiver means no error is raised when no component on the model handles the
    /// message.
    /// </summary>
    void PlaySelect()
    {
        if (riderModel != null)
        {
            riderModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayUpgrade()
    {

        if (riderModel != null)
        {
            riderModel.SendMessage("PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// True only when every rider item has a positive count; an empty rider list also gives true.
    /// </summary>
    protected override bool IsAllUnlocked()
    {
        int count = GetItemCount();
        for (int i = 0; i < count; ++i)
        {
            if (ItemManager.instance.GetItem((int)ItemID.灰风 + i).Count <= 0)
            { return false; }
        }
        return true;
    }


    //是否强制显示当前礼包，当大冒险，坐骑进阶，搭配之后可以强制显示礼包提示，抽奖之后打开，由于动画需要时间，主动弹礼包提示，需要延迟，如果不延迟，玩家会晕掉
    public override void ShowNoteBuyGift(bool force = false)
    {
        CancelInvoke("ShowDialog");
        lockButton = true;
        float delay = 1.3f;
        if (force)
        {
            delay = 0;
        }
        Invoke("ShowDialog", delay);
    }
    /// <summary>
    /// Always unlocks the buttons, but opens the gift dialog only if the gift node is still
    /// selected and the panel is active, since the selection may have changed during the delay.
    /// </summary>
    protected void ShowDialog()
    {
        lockButton = false;

        if (isCurPackageNode && this.gameObject.activeSelf)
        {
            GiftUI.Show(GiftType.坐骑礼包, OnNoteBuyGiftResult);
        }
    }
    /// <summary>
    /// Opens the gift dialog at once, drops any delayed one and unlocks the buttons.
    /// </summary>
    public void OnClickShowGift()
    {
		AldeniaManager.instance.logSender.SendPageLog (false,"坐骑界面","坐骑礼包按钮","");
        CancelInvoke("ShowDialog");
        lockButton = false;
        GiftUI.Show(GiftType.坐骑礼包, OnNoteBuyGiftResult);
    }
    /// <summary>
    /// On success, runs the full purchase layout; the gift model animation plays for either result.
    /// </summary>
    private void OnNoteBuyGiftResult(bool result)
    {
        if (result)
        {
            OnBuyGiftResult(true, -1, -1);
        }
        RiderGiftCallBack(result);
    }
    /// <summary>
    /// The gift node gets the grade_S and pet_gift sprites; riders get their grade sprite and small
    /// logo, with the logo resized to the sprite's pixel size.
    /// </summary>
    protected override void FillInfo(LogoItem item, int index)
    {
        if (index >= GetItemCount())
        {
            item.spGrade.spriteName = "grade_S";
            item.spLogo.spriteName = "pet_gift";
        }
        else
        {
            Rider rider = RiderManager.instance.getRider((int)(index + ItemID.灰风));
            item.spGrade.spriteName = rider.gradeSpriteName;
            item.spLogo.spriteName = rider.smallLogo;
            item.spLogo.MakePixelPerfect();
        }
    }
    /// <summary>
    /// On the gift node, mRiderItem is replaced with the ItemID.坐骑和风 rider. The count passed on is
    /// the number of fragments still needed: a price of 30 with 12 owned gives 18. Without a
    /// fragment id, the owned count stays 0 and the full price is passed.
    /// </summary>
    public void ShowOpenEgg()
    {
        if (lockButton)
        {
            return;
        }
        AldeniaManager.instance.logSender.SendPageLog(false, "坐骑界面", "大冒险按钮", "");
        DebugLog.SendButtonLog(ButtonID.坐骑大冒险, "");
        if (isCurPackageNode)
        {
            mRiderItem = ItemManager.instance.GetItem((int)ItemID.坐骑和风);
        }
        Rider _rider = RiderManager.instance.getRider(mRiderItem.itemId);
        PayConfigItem payConfigItem = PayConfigManager.getPayConfig(_rider.unlockPayItemId);
        int fragmentnum = 0;
        if (payConfigItem.buyInFragmentId > 0)
        {
            fragmentnum = ItemManager.instance.GetItem(payConfigItem.buyInFragmentId).Count;
        }
        CancelInvoke("ShowDialog");
        OpenEggUI.Show(OpenEggFrom.坐骑界面, mRiderItem.itemId, payConfigItem.buyInFragmentId, payConfigItem.priceInFragment - fragmentnum);
    }

    /// <summary>
    /// Returns whether the ridergift gift has been bought.
    /// </summary>
    public override bool IsBuyGift()
    {
        if (!DataController.instance.CheckGiftIsBuy("ridergift"))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Set by OnItemCountChanged when a newly owned rider has no local model yet.
    /// </summary>
    bool needEnterUpgradePageAfterDownloaded = false;

}
