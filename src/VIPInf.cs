/*
 * Lists the calls the VIP code makes into the game. VIPManager holds the implementation in mInf,
 * set by Init, and VIPUI and VIPPayManager check it for null before each call they make.
 */
using UnityEngine;

/// <summary>What the VIP module needs from the game (implemented by VIPInfImp).</summary>
public interface VIPInf
{
    string GetAdditionDesc(int additionId);
    bool GetCloseAllColliderInVIPUI();
    bool GetShowFingerInButton();
    GameObject RefreshModel(int itemId, int level, bool isNew, out string levelFlag, out bool isDefault);
    void TryShowPaymentNote(UILabel lab, int price, int priceInLess, int type);
    bool showGuidProgress();
    void RefreshUIVipInfo();
    bool IsUseValidateUI();
    string GetBuyBtnTextNoSpace();
    string GetBuyBtnText();
    bool IsNeedShowNewUISystem();
    void ShowNewUISystem(ItemID itemID, int addNum, CallBack_Void_BII callback);
}
