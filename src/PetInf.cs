/*
 * Contract through which pet code reaches services it does not implement itself: coin and diamond
 * grants, payment requests tagged with a PetPayReason, notices, skill and flying-skill lookups,
 * rider model creation and the new UI system.
 */
using UnityEngine;

public interface PetInf
{
    void AddCoin();
    void AddDiamond();
    void StartPay(PetPayReason reason, int itemId, int num, CallBack_Void callBack);
    void ShowNoticeUI(string message, int itemId,int depth);
    string GetSkillName(int petId);
    float GetSkillCDTime(int petid, int evoLevel);
    bool GetShowFinger();
    void TryShowPaymentNote(UILabel lab, float price, int lessBuy, int type);
    bool GetPetFlySkillIsLock(int _skillId);
    int GetPetFlyLevel(int _petId);
    //创建宠物模型
    void CreateRiderModel(int _itemId, ref GameObject m_TheModel, Transform m_ModelsFather, Transform m_DefaultFather);
    void CheckFragment();
    //是否需要显示新的ui系统
    bool IsNeedShowNewUISystem();
    //显示新的ui系统
    void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback);
    /// <summary>
    /// This overload adds type and reason, and toLevel defaults to 0 when omitted.
    /// </summary>
    void ShowNewUISystem(int type, int reason, ItemID itemID, CallBack_Void_BII callback, int toLevel = 0);
}
