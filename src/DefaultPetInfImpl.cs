/*
 * Fallback PetInf that lets the pet screens run without a real platform layer. Many members only
 * log a warning and return a fixed value. ShowNoticeUI and both ShowNewUISystem overloads do
 * nothing, and GetShowFinger and IsNeedShowNewUISystem return constants without logging.
 */
using UnityEngine;
public class DefaultPetInfImpl : PetInf {
    /// <summary>
    /// 添加金币
    /// </summary>
    public void AddCoin()
    {
        Debug.LogWarning("默认实现添加金币");
    }

    /// <summary>
    /// 添加钻石
    /// </summary>
    public void AddDiamond()
    {
        Debug.LogWarning("默认实现添加钻石");
    }

    /// <summary>
    /// The callback is never invoked here, so a caller waiting on it to continue gets no result.
    /// </summary>
    public void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack)
    {
        Debug.LogWarning("默认实现计费");
    }

    //获得当前宠物技能名
    public string GetSkillName(int petId)
    {
        Debug.LogWarning("默认实现");
        // An empty name is returned, so any label built from it shows no skill name.
        return "";
    }

    //获取当前等级技能冷却时间
    public float GetSkillCDTime(int petid, int evoLevel)
    {
        Debug.LogWarning("默认实现");
        return 0.0f;
    }

    public void ShowNoticeUI(string message, int itemId, int depth)
    {

    }

    //显示开启按钮指引
    public bool GetShowFinger()
    {
        // Always true, so the open-button finger hint is always requested.
        return true;
    }

    //尝试显示提钻界面（基础）
    public void TryShowPaymentNote(UILabel lab, float price, int lessBuy, int type)
    {
        Debug.LogWarning("默认实现");
    }

    public bool GetPetFlySkillIsLock(int _skillId)
    {
        Debug.LogWarning("默认实现");
        return false;
    }


    //获得飞行坐骑等级
    public int GetPetFlyLevel(int _petId)
    {
        Debug.LogWarning("默认实现");
        return 0;
    }

    /// <summary>
    /// The ref model is left unchanged, so callers keep whatever object they passed in.
    /// </summary>
    public void CreateRiderModel(int _itemId,ref GameObject m_TheModel,Transform m_ModelsFather, Transform m_DefaultFather)
    {
        Debug.LogWarning("默认实现");
    }

    public void CheckFragment()
    {
        Debug.LogWarning("默认实现");
    }

    public bool IsNeedShowNewUISystem()
    {
        // Returning false sends callers such as EvolveTipUI.OnEvolve to PaymentManager instead of
        // ShowNewUISystem.
        return false;
    }

    public void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback)
    {
    }

    public void ShowNewUISystem(int type, int reason, ItemID itemID, CallBack_Void_BII callback, int toLevel = 0)
    {
        //do nothing...
    }
}
