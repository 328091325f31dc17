/*
 * Drives a skin-selection panel that shows one role at a time and inherits its selected slot, info
 * area and pay widgets from BasicSelectItemUI. Show opens the panel, and ShowPage loads the role
 * and its skin list, may pick a random starting slot, and then hands off to the base page logic,
 * while the overrides below supply per-slot data. OnShowItem picks the unlock, equip or upgrade
 * layout from the owned counts of the skin item and the role item, then refreshes the 3D model.
 * Purchase prompts go through NoticeUI, whose confirm callbacks start payments, and item-count and
 * skin-change events re-render the current slot. ShowPage must set mRole and mAttr before any
 * other member runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so the buttons, label and offset can be set in the Unity inspector on SkinUI.mUI;
/// CheckSelectRole toggles the three role buttons.
/// </summary>
[System.Serializable]
public class SkinUIInfo
{
	public UIButton btnEquip;

	public UILabel labEquip;
	public UIButton btnBear1;
	public UIButton btnBear2;
    public UIButton btnGuangtouqiang;
	/// <summary>
	/// Offset used when the equip button and the upgrade pay block are both visible: equip moves to
	/// the negated value and the pay block to this value, so they sit mirrored.
	/// </summary>
	public Vector3 posAtTwoButtonRight;
}

public class SkinUI:BasicSelectItemUI
{
	public const string Name = "SkinUI";
    /// <summary>
    /// Set in Awake. Show dereferences it right after ShowPanel, so the panel object must have
    /// woken by then.
    /// </summary>
    public static SkinUI instance;

    public SkinUIInfo mUI;
    private Item mRole;
    private RoleAttr mAttr;
    /// <summary>
    /// Model returned by sceneCtrl.UpdateRoleSkin. ShowPage destroys it when switching to another
    /// role, and a null value makes RefreshModel rebuild it.
    /// </summary>
    private GameObject roleModel;

    protected override void Awake()
    {
        instance = this;
		// Both handlers compare event role ids with mRole, so they rely on ShowPage having run.
		// They are removed again in OnDestroy.
		GameEventDispatcher.addListener("OnRoleSkinChangeEvent",OnSkinChanged);
		GameEventDispatcher.addListener("OnRoleModelDownloadedEvent",OnRoleModelDownloaded);
        base.Awake();
    }
	
    protected override void OnDestroy()
    {
        base.OnDestroy();
		GameEventDispatcher.removeListener("OnRoleSkinChangeEvent",OnSkinChanged);
        GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent",OnRoleModelDownloaded);
    }

    /// <summary>
    /// With refresh false the panel reopens without reloading and keeps the previous role and slot.
    /// </summary>
    public static void Show(int roleId,bool refresh = true)
    {

        UIManager.instance.ShowPanel(Name);
        if (refresh)
        { 
            instance.ShowPage(roleId);
        }
    }

	public override void ShowPage(int roleId)
	{      
        DebugLog.SendPageLog( PageIDs.Skin );

        // Only a switch to a different role discards the old model. Reopening the same role keeps
        // it, so RefreshModel can reuse it through SendMessage.
        if (mRole != null && mRole.itemId != roleId) {
            Object.Destroy (roleModel);
            roleModel = null;
        }

        // 调用游戏付费推荐界面
        mPayInfo.rlFinger.SetActive( DataController.instance.GetShowFingerInButton( false ) );        
		mRole = ItemManager.instance.GetItem(roleId);
		mAttr = RoleManager.instance.getRoleAttr(mRole.itemId);

        // 随机选择人物
        if ( DataController.instance.GetRandomRole( true ) ) {
            // Slots are split by whether the skin item is owned. For example, four skins with only
            // slot 0 owned give have=[0] and no=[1,2,3].
            int count = mAttr.skinIds.Count;
            List<int> noSkinArr = new List<int>();
            List<int> haveSkinArr = new List<int>();
            
            for ( int i = 0; i < count; ++i ) {
                if ( ItemManager.instance.GetItem( ItemID.Skin0 + mAttr.skinIds[ i ] ).Count <= 0 ) {
                    noSkinArr.Add( i );
                } else {
                    haveSkinArr.Add( i );
                }
            }

            // If nothing is owned, any unowned slot is picked uniformly. If everything is owned,
            // the page stays on the equipped slot.
            if ( haveSkinArr.Count == 0 ) {
                curSelectIndex = noSkinArr[ UnityEngine.Random.Range( 0, noSkinArr.Count ) ];
            } else if ( noSkinArr.Count == 0 ) {
                curSelectIndex = mAttr.SelectedSkin;
            } else {
                // 30%几率选择已有的
                if ( UnityEngine.Random.Range( 0, 100 ) < 30 ) {
                    // The owned branch always lands on the equipped skin rather than on a random
                    // owned one.
                    curSelectIndex = mAttr.SelectedSkin;
                } else {
                    curSelectIndex = noSkinArr[ UnityEngine.Random.Range( 0, noSkinArr.Count ) ];
                }              
            }
        }

        intentToUnlockRole = false;

        // Role buttons are set before base.ShowPage, so the current role's button is already
        // disabled when the page appears.
        CheckSelectRole();
		base.ShowPage(roleId);
    }

	/// <summary>
	/// Fills the name and description from the skin's item, whose id is the skin id offset by
	/// ItemID.Skin0. A null name shows as empty.
	/// </summary>
	public override void OnTitleAnimaEnd()
	{
		int skinId = mAttr.skinIds[curSelectIndex];
		var skin = RoleManager.instance.getSkin(skinId);
        var item = ItemManager.instance.GetItem(skin.id + (int)ItemID.Skin0);
		infoArea.namelabel.text = item.name ?? "";
		infoArea.desLabel.text = item.description;
	}

	/// <summary>
	/// Missing skin or missing role: equip is hidden and the pay block is centred. Both owned:
	/// equip is shown; at max level the pay block is hidden, otherwise it shows the remaining
	/// levels (maxLevel 5 and Level 3 give 2). The equipped slot hides equip again.
	/// </summary>
	public override void OnShowItem(int index)
	{
		int skinId = mAttr.skinIds[index];
		var skin = RoleManager.instance.getSkin(skinId);

		infoArea.spGrade.spriteName = skin.gradeSpriteName;
		infoArea.spEquipFlag.gameObject.SetActive(false);

        // The skin count is tested first, so when both the skin and the role are missing, the
        // skin's unlock price is shown rather than the role's.
        if (ItemManager.instance.GetItem((skin.id + (int)ItemID.Skin0)).Count <= 0 || mRole.Count <= 0)
        {
            PayConfigItem payItem;
            if ( ItemManager.instance.GetItem( ( skin.id + (int)ItemID.Skin0 ) ).Count <= 0 ) {
                payItem = PayConfigManager.getPayConfig( skin.unlockPayItemId );
                RefreshUnlockPayInfo( payItem, UIUtil.getUnlockBtnText() );
            } else {
                // Skin owned but role not: an empty PayConfigItem clears the unlock price, and the
                // role's unlock config supplies the payment note instead.
                RefreshUnlockPayInfo( new PayConfigItem(), UIUtil.getUnlockBtnText() );
                var roleAttr = RoleManager.instance.getRoleAttr( mRole.itemId );
                payItem = PayConfigManager.getPayConfig( roleAttr.unlockPayConfigId );
                DataController.instance.TryShowPaymentNote( mPayInfo.labPayAnnotate, payItem.priceInMoney, payItem.priceInLess, AnnotateType.Money );
            }
			mUI.btnEquip.gameObject.SetActive(false);
			mPayInfo.rlContent.transform.localPosition = Vector3.zero;
			infoArea.spEquipFlag.gameObject.SetActive(false);
        }
        else 
        {
			mUI.btnEquip.gameObject.SetActive(true);
			infoArea.spEquipFlag.gameObject.SetActive(true);

            if ( mRole.Level >= mAttr.maxLevel ) {
                HidePayInfo();
				mUI.btnEquip.transform.localPosition = Vector3.zero;
            } else {
                ShowEquip();
                
                mPayInfo.labUpgrade.text = "升  级";
				mPayInfo.rlNums.SetActive( !DataController.instance.IsPure );
                mPayInfo.labNum.text = ( mAttr.maxLevel - mRole.Level ).ToString();
             
				mUI.btnEquip.transform.localPosition = -mUI.posAtTwoButtonRight;
				mPayInfo.rlContent.transform.localPosition = mUI.posAtTwoButtonRight;
            }

			// For the already-equipped slot, equip is hidden and the remaining pay block is
			// re-centred. Otherwise the equip label is set.
			if( mAttr.SelectedSkin == curSelectIndex)
			{
				mUI.btnEquip.gameObject.SetActive(false);
				mPayInfo.rlContent.transform.localPosition = Vector3.zero;
			}
			else
			{
				mUI.labEquip.text = "变 身";
			}
        }
		// Runs in every branch, so the model follows the slot even when that slot is locked.
		RefreshModel(index);
	}
		
    /// <summary>
    /// Rebuilds the model through sceneCtrl when none exists, when index differs from preIndex, or
    /// when forced. Otherwise it messages the existing model to play the select animation (index +
    /// 1), hide water particles and switch to curSelectIndex.
    /// </summary>
    private void RefreshModel(int index, bool force = false)
    {
        if ( sceneCtrl != null ) {
            if ( roleModel == null || preIndex != index || force ) {
                // The rebuild uses mRole.itemId - 100. For the button role ids 100, 101 and 102
                // this gives 0, 1 and 2.
                roleModel = sceneCtrl.UpdateRoleSkin( mRole.itemId - 100, curSelectIndex );
                PlaySelect();
            } else {
                roleModel.SendMessage( "playSelectRoleAni", index + 1, SendMessageOptions.DontRequireReceiver );
                roleModel.SendMessage( "hideWaterParticle", SendMessageOptions.DontRequireReceiver );
                roleModel.SendMessage( "UpdateSkin", curSelectIndex, SendMessageOptions.DontRequireReceiver );
            }
        }
    }

    public override int GetItemCount()
    {
        return mAttr.skinIds.Count;
    }

    /// <summary>
    /// An upgrade re-renders the current slot so the level count and button layout update.
    /// </summary>
    public override void OnItemUpgrade(Item item)
    {
        OnShowItem(curSelectIndex);
    }

    /// <summary>
    /// Role owned: logs the intent, then either pays the skin's unlock config or, if the skin is
    /// owned, hides this panel and opens UpgradeUI. Role missing: prompts to buy the role, priced
    /// either from the role's unlock config or from a skingift charge for this skin.
    /// </summary>
    public override void OnUpgradeClick()
    {
        DebugLog.SendButtonLog( ButtonID.Buy );
        // 发送请求
        int skinId = mAttr.skinIds[curSelectIndex];
        var skin = RoleManager.instance.getSkin(skinId);
        var item = ItemManager.instance.GetItem(skin.id + (int)ItemID.Skin0);
        
        if (mRole.Count > 0)
        {           
            LogSender.SaveIntentPayInfo( PayReason.RoleSkinUnlock, item.itemId, 1, -1, PayPos.SkinUnlock );
            if (!(item.Count > 0))
            {
                PayConfigItem payItem = PayConfigManager.getPayConfig( skin.unlockPayItemId );
                SkinUpgradeManager.dealPay(payItem, (ItemID)item.itemId, 1, DealSkinReason.Unlock);
            }
            else if (!intentToUnlockRole)
            {
                UIManager.instance.HidePanel( SkinUI.Name, false );
                UpgradeUI.Show(mRole.itemId,EnterUpgradeUIReason.Skin);
            }
        }
        else
        {
            NoticeUIParam param = null;
            // The tag is "skingift_" plus the raw skin id; skin id 3 gives "skingift_3".
            string tag = "skingift_" + mAttr.skinIds[curSelectIndex];

            // The role's plain unlock price is used if the skin is already owned, on channel H01,
            // or when no charge exists for the tag. Only otherwise is the combined role-and-skin
            // offer priced from the charge.
            if ( item.Count > 0 || GameDataManager.getCurrentChannel() == GameChannel.H01 
                || !PaymentManager.instance.HasChargeForTag( tag ) ) {
                var roleAttr = RoleManager.instance.getRoleAttr( mRole.itemId );
                var payItem = PayConfigManager.getPayConfig( roleAttr.unlockPayConfigId );
                param = NoticeUIParam.CreateParam( "您还未购买该人物，是否立即购买?" ,
                                                   UIUtil.getConfirmBtnTextNoSpace (),
                                                  DataController.instance.GetAnnotateText( payItem, false ), 
                                                  -1f, OnConfirmRoleResult );
                NoticeUI.Show( param );
            } else {
                // Any exception during the charge lookup leaves param null, which falls back below
                // to a text-only prompt without a price note.
                try {
                    ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag( tag );
                    if ( chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0 ) {
                        // Only the first content entry's chargeId sets the price, and its money is
                        // cast to int.
                        int chargeId = chargeItem.content[ 0 ].chargeId;
                        chargeConfig config = PaymentManager.instance.getChargeItem( chargeId );
                        if ( config != null ) {
                            PayConfigItem payItem = new PayConfigItem();
                            payItem.priceInMoney = ( int )config.money;
                            param = NoticeUIParam.CreateParam( "当前角色未解锁，是否立刻拥有该人物和皮肤?" ,
                                UIUtil.getConfirmBtnTextNoSpace (),
                                DataController.instance.GetAnnotateText( payItem, false ), 
                                -1f, OnConfirmRoleResult );
                        }
                    }
                } catch ( System.Exception ) {
                    
                }
                if ( param == null ) {
                    NoticeUI.Show( "当前角色未解锁，是否立刻拥有该人物和皮肤?", OnConfirmRoleResult );
                } else {
                    NoticeUI.Show( param );
                }
            } 
        }
    }

    /// <summary>
    /// Recomputes the skin item id and tag as OnUpgradeClick does, stripping Skin0 off again to get
    /// the raw skin id. The same three-way test then picks the payment matching the prompt: a role
    /// unlock at the role's minLevel, or a charge by gift tag.
    /// </summary>
    public void OnConfirmRoleResult(bool result)
    {
        if (result)
        {
            int skinItemId = mAttr.skinIds[curSelectIndex] + (int)ItemID.Skin0;
            string tag = "skingift_" + ( skinItemId - (int)ItemID.Skin0 );
            if (ItemManager.instance.GetItem( skinItemId ).Count > 0 || GameDataManager.getCurrentChannel() == GameChannel.H01
                || !PaymentManager.instance.HasChargeForTag( tag ) ) 
            {
                var roleAttr = RoleManager.instance.getRoleAttr(mRole.itemId);
                var payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
                RoleUpgradeManager.dealPay( payItem, (ItemID)mRole.itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.SkinUnlock );
            } else  {
                LogSender.SaveIntentPayInfo( PayReason.RoleUnlock, skinItemId, 1, 10, PayPos.SkinUnlock );
                PaymentManager.instance.StartPayByTag( -1, tag, 1, null );
            }
        }
    }
	/// <summary>
	/// Used by prompts raised from OnClose, so declining returns to the role page instead of
	/// staying here.
	/// </summary>
	public void OnConfirmRoleResultOnBack(bool result)
	{
		if (result) 
		{
            OnConfirmRoleResult( result );
		} 
		else 
		{
			BackToRolePage ();
		}
	}

    /// <summary>
    /// A change to the current slot's skin item, keyed as 900 plus the skin id, equips and
    /// re-renders. A change to the role item checks its model first; on H01 it then continues
    /// straight into the purchase flow if the skin is still missing.
    /// </summary>
    public override void OnItemCountChanged(Item item)
    {
        if (900 + mAttr.skinIds[curSelectIndex] == item.itemId)
        {
            Equip();
            OnShowItem(curSelectIndex);
        }
        else if (item.itemId == mRole.itemId)
        {
            // A missing model only raises the download prompt. The H01 step below runs either way.
            CheckRoleModel();            
            // 如果当前是H01渠道，解锁直接调用升级界面
            if ( GameDataManager.getCurrentChannel() == GameChannel.H01) {
                int skinId = mAttr.skinIds[curSelectIndex];
                var skin = RoleManager.instance.getSkin(skinId);
                var skinItem = ItemManager.instance.GetItem(skin.id + (int)ItemID.Skin0);
                if (!(skinItem.Count > 0)) {
                    OnUpgradeClick();
                }
            }
        }
    }

    private Dictionary<int, GameObject> modelMap = new Dictionary<int, GameObject>();
    /// <summary>
    /// Starts at -1, which matches no slot, so the first RefreshModel comparison differs.
    /// </summary>
    private int preIndex = -1;

    /// <summary>
    /// Reparents the slot's role model under container, resets its transform, hides water particles
    /// and plays idle. It returns null rather than an UpdateModel.
    /// </summary>
    public override UpdateModel GetItemModelByIndex(int index, Transform container)
    {
        RoleModelItem roleModel = RoleManager.instance.getRoleModel(mRole.itemId, index, false);
        GameObject model = null;
        if (roleModel.isPrefab)
        {
            model = roleModel.prefab;
        }
        else
        {
            model = roleModel.defaultObj.gameObject;
        }
        model.name = "Player_" + index;
        model.transform.parent = container;
        model.transform.localEulerAngles = new Vector3(0, 0, 0);
        model.transform.localScale = Vector3.one;
        model.transform.localPosition = Vector3.zero;
        model.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
        model.SendMessage("playIdleAni", 1, SendMessageOptions.DontRequireReceiver);
        return null;
    }

    /// <summary>
    /// Slots past the skin list fall back to grade_S, as in FillInfo.
    /// </summary>
    protected override string getGradeSpriteNameByIndex(int index)
    {
        if (index >= GetItemCount())
        {
            return "grade_S";
        }
        var skinId = mAttr.skinIds[index];
        var skin = RoleManager.instance.getSkin( skinId ) ;
        return skin.gradeSpriteName;
    }

    protected override bool showGrade()
    {
        return true;
    }

    /// <summary>
    /// Works as a toggle. Picking the equipped slot again resets the selection to slot 0. Picking
    /// another slot equips it, then runs OnClose, which may prompt for a purchase before leaving.
    /// </summary>
    public override void Equip()
    {
        if (mAttr.SelectedSkin == curSelectIndex)
        {
            mAttr.SelectedSkin = 0;
        }
        else
        {
            mAttr.SelectedSkin = curSelectIndex;
            OnClose();
        }
    }

    /// <summary>
    /// Role and skin owned: returns to the role page. Role owned but skin missing: prompts for the
    /// skin, where confirming goes to OnUpgradeClick and declining leaves. Role missing: repeats
    /// OnUpgradeClick's role prompt, but with OnConfirmRoleResultOnBack so that declining also
    /// leaves.
    /// </summary>
    public void OnClose()
    {
        // 解锁人物
        if ( mRole.Count > 0 ) {
            var skinItemId = 900 + mAttr.skinIds[curSelectIndex];
            if ( !( ItemManager.instance.GetItem( skinItemId ).Count > 0 ) ) {
                var skin = RoleManager.instance.getSkin( skinItemId );
                var payItem = PayConfigManager.getPayConfig( skin.unlockPayItemId );
                NoticeUIParam param = NoticeUIParam.CreateParam( "您还未购买该装扮，是否立即购买?" ,
                                              UIUtil.getConfirmBtnTextNoSpace (),
                                              DataController.instance.GetAnnotateText( payItem, false ),
                                              -1f, OnConfirmResult );
                NoticeUI.Show( param );
            } else {
                BackToRolePage();
            }
        } else {
            NoticeUIParam param = null;
            string tag = "skingift_" + mAttr.skinIds[curSelectIndex];

            if ( ItemManager.instance.GetItem( 900 + mAttr.skinIds[curSelectIndex] ).Count > 0 
                || GameDataManager.getCurrentChannel() == GameChannel.H01
                || !PaymentManager.instance.HasChargeForTag( tag ) ) {
                var roleAttr = RoleManager.instance.getRoleAttr( mRole.itemId );
                var payItem = PayConfigManager.getPayConfig( roleAttr.unlockPayConfigId );
                param = NoticeUIParam.CreateParam( "您还未购买该人物，是否立即购买?" ,
                                              UIUtil.getConfirmBtnTextNoSpace (),
                                              DataController.instance.GetAnnotateText( payItem, false ), 
                                              -1f, OnConfirmRoleResultOnBack );
                NoticeUI.Show( param );
            } else {
                try {
                    ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag( tag );
                    if ( chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0 ) {
                        int chargeId = chargeItem.content[ 0 ].chargeId;
                        chargeConfig config = PaymentManager.instance.getChargeItem( chargeId );
                        if ( config != null ) {
                            PayConfigItem payItem = new PayConfigItem();
                            payItem.priceInMoney = ( int )config.money;
                            param = NoticeUIParam.CreateParam( "当前角色未解锁，是否立刻拥有该人物和皮肤?" ,
                                UIUtil.getConfirmBtnTextNoSpace (),
                                DataController.instance.GetAnnotateText( payItem, false ), 
                                -1f, OnConfirmRoleResultOnBack );
                        }
                    }
                } catch ( System.Exception ) {

                }
                if ( param == null ) {
                    NoticeUI.Show( "当前角色未解锁，是否立刻拥有该人物和皮肤?", OnConfirmRoleResultOnBack );
                } else {
                    NoticeUI.Show( param );
                }
            }
        }
    }

    /// <summary>
    /// Hides this panel and sends cameraBackFromRole to the scene object named Start.
    /// </summary>
    private void BackToRolePage()
    {
        UIManager.instance.HidePanel( SkinUI.Name, false );
        GameObject.Find( "Start" ).SendMessage( "cameraBackFromRole" );
    }

    /// <summary>
    /// Confirming the skin prompt re-enters OnUpgradeClick, which starts the skin payment when the
    /// role is owned and the skin is missing.
    /// </summary>
    public void OnConfirmResult(bool result)
    {
        if (result)
        {
            OnUpgradeClick();
        }
        else
        {
			BackToRolePage();
        }
    }
	/// <summary>
	/// Only a decline has an effect: it returns to the role page.
	/// </summary>
	public void OnConfirmBuyRoleResult(bool result)
	{
		if (result) 
		{
		} 
		else 
		{
			BackToRolePage ();
		}
	}

    /// <summary>
    /// The animation message goes to the model regardless, but the role sound plays only while this
    /// panel's GameObject is active.
    /// </summary>
    private void PlaySelect()
    {
        if ( roleModel != null ) {
            roleModel.SendMessage( "PlaySelectAnima", SendMessageOptions.DontRequireReceiver );
        }
        if ( gameObject.activeSelf ) {
            MusicManager.instance.PlayerRoleSound( mRole.itemId - 100, curSelectIndex );
        }
    }

    private void PlayUpgrade()
    {
        if ( roleModel != null ) {
            roleModel.SendMessage( "PlayUpgradeAnima", SendMessageOptions.DontRequireReceiver );
        }
    }

    public void ShowBear1()
    {
        if (mRole.itemId == 100)
            return;
        curSelectIndex = 0;
        ShowPage(100);
    }

    public void ShowBear2()
    {
        // The selection is reset before the same-role check, so clicking the current role still
        // resets the slot. ShowBear1 resets it only when the role changes.
        curSelectIndex = 0;
        if (mRole.itemId == 101)
            return;

        ShowPage(101);
    }

    /// <summary>
    /// Resets the slot to 0 even when role 102 is already shown.
    /// </summary>
    public void ShowGuangtouqiang()
    {
        curSelectIndex = 0;
        if (mRole.itemId == 102)
            return;

        ShowPage(102);
    }

    /// <summary>
    /// Returns false and asks to download when RoleModelManager lacks the role's model; a yes
    /// starts DownRoleModelUI.DownloadRole. A later OnRoleModelDownloadedEvent for this role forces
    /// a rebuild.
    /// </summary>
    private bool CheckRoleModel()
    {
        if (!RoleModelManager.Instance.HasRoleModel(mRole.itemId))
        {
            Debug.Log("提示下载人物");
            NoticeUI.Show(mRole.name + "还未到场，是否通知" + mRole.name + "参加?", OnConfirmDownloadRoleCallBack);
            return false;
        }
        return true;
    }

    protected override bool SlideTop()
    {
        return false;
    }

    void OnConfirmDownloadRoleCallBack(bool result)
    {
        if (result)
        {
            DownRoleModelUI.DownloadRole(mRole.itemId);
        }
    }
    public void OnRoleModelDownloaded(object sender,GameEvent evt)
    {
        OnRoleModelDownloadedEvent e = (OnRoleModelDownloadedEvent)evt;
        if(e.roleId == mRole.itemId && gameObject.activeSelf)
        {
            // Forced because the index is unchanged, so RefreshModel would otherwise only message
            // the existing model.
            RefreshModel(curSelectIndex,true);
        }
    }

    public void OnSkinChanged(object sender,GameEvent evt)
    {
        OnRoleSkinChangeEvent e = (OnRoleSkinChangeEvent)evt;
        // Any skin change for the shown role re-renders the current slot's buttons and model.
        if (e.roleId == mRole.itemId)
        {
            OnShowItem(curSelectIndex);
        }
    }

    protected override bool IsAllUnlocked()
    {
        return true;
    }

    public override void ShowNoteBuyGift(bool force = false)
    {
        
    }

    public override bool IsBuyGift()
    {
        return false;
    }

    protected override bool Use3DNode()
    {
        return false;
    }

    /// <summary>
    /// Reset to false by ShowPage. While it is false, OnUpgradeClick on an owned skin opens
    /// UpgradeUI.
    /// </summary>
    private bool intentToUnlockRole = false;
    /// <summary>
    /// Offsets the skin id by ItemID.Skin0 before getSkin. Slots past the list get grade_S and a
    /// fixed logo, and MakePixelPerfect sizes the logo to its sprite.
    /// </summary>
    protected override void FillInfo(LogoItem item, int index)
    {
        if ( index >= GetItemCount() ) {
            item.spGrade.spriteName = "grade_S";
            item.spLogo.spriteName = "pet_11";
        } else {
            var skinId = mAttr.skinIds[index] + ( int )ItemID.Skin0;
            Skin skin = RoleManager.instance.getSkin( skinId );
            item.spGrade.spriteName = skin.gradeSpriteName;

            item.spLogo.spriteName = skin.smallLogo;
            item.spLogo.MakePixelPerfect();
        }
    }

	/// <summary>
	/// Disables the current role's button and enables the other two. Any id other than 100 or 101
	/// counts as the third role.
	/// </summary>
	private void CheckSelectRole()
	{
		if(mRole.itemId==100)
		{
			mUI.btnBear1.isEnabled = false;
			mUI.btnBear2.isEnabled = true;
            mUI.btnGuangtouqiang.isEnabled = true;
        }
		else  if(mRole.itemId==101)
		{
			mUI.btnBear1.isEnabled = true;
			mUI.btnBear2.isEnabled = false;
            mUI.btnGuangtouqiang.isEnabled = true;
        }
        else
		{
			mUI.btnBear1.isEnabled = true;
			mUI.btnBear2.isEnabled = true;
            mUI.btnGuangtouqiang.isEnabled = false;
        }
    }
}
