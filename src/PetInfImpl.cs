/*
 * Fulfils PetInf by forwarding the pet module's requests to the game's shared managers and UI
 * screens. Purchases go through StartPay, which subscribes OnPayResult to PaymentManager and
 * stores the caller's callback. OnPayResult then runs that callback on a matching success and
 * unsubscribes. The other methods are thin lookups or UI calls, and CreateRiderModel swaps a rider
 * model into a reference the caller owns.
 */
using System;
using UnityEngine;

public class PetInfImpl : PetInf
{

    /// <summary>
    /// Holds the callback from the latest StartPay. OnPayResult invokes it at most once and then
    /// clears it.
    /// </summary>
    private CallBack_Void callback;

    public void AddCoin()
    {
        StoreUI.Show(null);
    }
    
    public void AddDiamond()
    {
        StoreUI.Show(null);
    }

    
    public void StartPay(PetPayReason reason, int itemId, int num ,CallBack_Void callBack)
    {
        // Subscribes before the purchase starts so the result event reaches OnPayResult, which
        // removes this handler again.
        PaymentManager.instance.onPayResult += OnPayResult;
        callback = callBack;
        // Stays -1 for any reason not listed below. Such a reason also matches no case in the next
        // switch, so nothing is started.
        int requestCode = -1;
        switch (reason)
        {
            case PetPayReason.一键满级:
                requestCode = 175;
                break;
            case PetPayReason.宠物升级:
                requestCode = 170;
                break;
            case PetPayReason.骑士升级:
                requestCode = 176;
                break;
            case PetPayReason.宠物骨头升级:
                requestCode = 171;
                break;
            case PetPayReason.宠物斧头升级:
                requestCode = 172;
                break;
            case PetPayReason.宠物羽毛升级:
                requestCode = 174;
                break;
            case PetPayReason.宠物喇叭升级:
                requestCode = 173;
                break;
        }
        // When the new UI system is on, the pay screen is shown instead of calling PaymentManager,
        // and requestCode goes unused.
        switch (reason)
        {
            case PetPayReason.宠物骨头升级:
            case PetPayReason.宠物斧头升级:
            case PetPayReason.宠物喇叭升级:
            case PetPayReason.宠物羽毛升级:
            case PetPayReason.宠物升级:
            case PetPayReason.骑士升级:
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show(DealType.宠物, DealReason.升级, (ItemID)itemId, null, num);
                }
                else
                    PaymentManager.instance.StartBuyItem(requestCode, (ItemID)itemId, num);
                break;
            case PetPayReason.一键满级:
                if (DataController.instance.IsUseNewUISystem())
                {
                    // Passes 0 as the last argument, where the upgrade cases pass num.
                    NewPaySystemUI.Show(DealType.宠物, DealReason.一键满级, (ItemID)itemId, null, 0);
                }
                else PaymentManager.instance.StartOneUpgrade(requestCode, itemId);
                break;
        }
    }

    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        // The callback fires only when resultCode is 1 and requestCode is within 170–220. For
        // example, a successful 175 from the 一键满级 path fires it, but a failed one does not.
        if (resultCode == 1)
        {
            if (requestCode >= 170 && requestCode <= 220)
            {
                if(callback != null)
                   callback();
                BuyDiamondUI.Hide();
                BuyCoinUI.Hide();
            }
        }
        // Runs for every result, so any single result event ends this subscription and drops the
        // stored callback.
        callback = null;
        PaymentManager.instance.onPayResult -= OnPayResult;
    }
    
    public string GetSkillName(int skillId)
    {
        // An id of zero or less gives an empty name.
        int id = LTUIInterface.instance.mInf.getSkillItemId(skillId);
        if (id > 0)
        {
            Item item = ItemManager.instance.GetItem(id);
            return item.name;
        }
        return "";
    }
    
    /// <summary>
    /// 得到宠物当前等级和进阶等级对应的技能cd
    /// </summary>
    /// <param name="petid"></param>
    /// <param name="evoLevel"></param>
    /// <returns></returns>
    public float GetSkillCDTime(int petid, int evoLevel)
    {
        return LTUIInterface.instance.mInf.GetSkillCDTime(petid, evoLevel);
    }
    
    public void ShowNoticeUI(string message,int itemId,int depth)
    {
        // Ids of zero or less get the plain notice. Positive ids show the notice with that item's
        // logo.
        if (itemId <= 0)
        {
            NoticeUI.Show(message, null, depth);
        }
        else
        {
            NoticeLogoUI.Show(message, itemId, null, depth);
        }
    }
    
    public bool GetShowFinger()
    {
        return DataController.instance.GetShowFingerInButton();
    }
    
    public void TryShowPaymentNote(UILabel lab, float price, int lessBuy, int type = 1)
    {
        DataController.instance.TryShowPaymentNote(lab, price, lessBuy, (AnnotateType)type);
    }
    
    public bool GetPetFlySkillIsLock(int _petId)
    {
        // Returns true exactly when GetPetFlyLevel reports a level above zero.
        int currentLv = GetPetFlyLevel(_petId);
        if (currentLv > 0)
        {
            return true;
        }
        return false;
    }
    
    public int GetPetFlyLevel(int _petId)
    {
        // Follows the pet config to its fly skill, then to that skill's item. An item count of
        // zero or less yields level 0, whatever its stored Level.
        PetConfig petConfig = PetManager.SharedPetManager().GetPetConfig(_petId);
        SkillV2 skill = SkillConfigManager.getSkill(petConfig.flySkillId);
        Item item = ItemManager.instance.GetItem(skill.itemID);
        if (item.Count <= 0)
        {
            return 0;
        }
        return item.Level;
    }

    public void CreateRiderModel(int _itemId, ref GameObject m_TheModel, Transform m_ModelsFather, Transform m_DefaultFather)
    {
        // Fetched before the old model is destroyed. On the prefab path, its Level selects the
        // skin.
        Item item = ItemManager.instance.GetItem(_itemId);
        // m_TheModel is passed by ref, so the caller's reference is replaced with the new model
        // below.
        if (m_TheModel != null)
        {
            GameObject.Destroy(m_TheModel);
        }
        RiderModelItem riderM = RiderModelManager.Instance.loadRiderModel(_itemId);
        if (riderM.isPrefab)
        {
            m_TheModel = riderM.prefab;

            // DontRequireReceiver lets these calls pass silently when the model has no matching
            // method.
            m_TheModel.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
            m_TheModel.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
            m_TheModel.SendMessage("PlaySelectAnima", SendMessageOptions.DontRequireReceiver);

            // NGUITools.SetLayer applies the layer to the model and all its children.
            NGUITools.SetLayer(m_TheModel, LayerMask.NameToLayer("Water"));

            m_TheModel.transform.parent = m_ModelsFather;

        }
        else
        {
            m_TheModel = riderM.defaultObj.gameObject;

            riderM.defaultObj.SendMessage("ShowAsTexture", SendMessageOptions.DontRequireReceiver);
            m_TheModel.transform.parent = m_DefaultFather;
        }

        // Resets the local transform under whichever parent was chosen, so both paths place the
        // model at that parent's origin.
        m_TheModel.transform.localScale = Vector3.one;
        m_TheModel.transform.localPosition = Vector3.zero;
        m_TheModel.transform.localEulerAngles = Vector3.zero;
    }


    /// <summary>
    /// 执行骑士碎片检查。
    /// </summary>
    public void CheckFragment()
    {
        // Does nothing when no UIChoosePanel instance exists.
        if (UIChoosePanel.instance != null)
        {
            UIChoosePanel.instance.CheckFragment();
        }
    }
    
    public bool IsNeedShowNewUISystem()
    {
        return DataController.instance.IsUseNewUISystem();
    }
    
    public void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback)
    {
        NewPaySystemUI.Show(itemID, addNum, callback);
    }
    
    public void ShowNewUISystem(int type, int reason, ItemID itemID, CallBack_Void_BII callback, int toLevel = 0)
    {
        // The raw ints are cast to DealType and DealReason without range checks.
        NewPaySystemUI.Show((DealType)type, (DealReason)reason, itemID, callback, toLevel);
    }
}
