/*
 * Popup for buying honey as a single pack or a multi pack. Show opens the panel through UIManager,
 * then fills it through the static instance that Awake stored, so the panel must have woken before
 * ShowPage runs. ShowPage sets the notice for the reason, loads both pack configs into the labels
 * and selects the multi pack. OnBuy logs the intent, then DealBuy spends the pack's price. If that
 * spend fails, it opens a payment screen whose success callback tries again.
 */
using System;
using UnityEngine;

public class UIBuyHoneyPanel : MonoBehaviour 
{

	private const string Name = "BuyHoneyPanel";

    /// <summary>
    /// Assigned in Awake; Show depends on it.
    /// </summary>
    private static UIBuyHoneyPanel instance;

    private PayPos mPos;

	private void Awake()
	{
        instance = this;
    }

    bool isCurrentMul = true;
    public UILabel labSingleCount;
    public UILabel labMulCount;
    public UISprite spSingleCurrencyLogo;
    public UILabel labSinglePrice;
    public UISprite spMulCurrencyLogo;
    public UILabel labMulPirce;

    public UISprite spSingleBg;
    public UISprite spMulBg;

    private Item singleHoneyCfg;
    private Item mulHoneCfg;
    public UILabel labNotice;

    BuyHoneyReason reason;
    public static void Show(PayPos pos,BuyHoneyReason reason)
	{
        UIManager.instance.ShowPanel(Name, 2000);
        instance.ShowPage(pos,reason);
    }

    private void ShowPage(PayPos pos,BuyHoneyReason reason)
    {
        mPos = pos;
        this.reason = reason;
        string tip = "";
        // Reasons not listed leave the notice empty.
        switch (reason)
        {
            case BuyHoneyReason.战斗等级不足:
                tip = "该技能尚未解锁，\n购买蜂蜜升级可以解锁新技能!";
                break;
            case BuyHoneyReason.战斗等级限制:
                tip = "技能等级不能超过玩家等级，\n购买蜂蜜来升级吧!";
                break;
            case BuyHoneyReason.主动购买:
                tip = "购买蜂蜜升级可以解锁新技能！";
                break;
        }
        labNotice.text = tip;
        // The argument false gives the single pack's config and true the multi pack's.
        singleHoneyCfg = RolePropertyManager.instance.GetHoneyCfg(false);
        mulHoneCfg = RolePropertyManager.instance.GetHoneyCfg(true);

        labSingleCount.text = "x" + singleHoneyCfg.Count;
        labMulCount.text = "x" + mulHoneCfg.Count;

        spSingleCurrencyLogo.spriteName = singleHoneyCfg.spriteName;
        spMulCurrencyLogo.spriteName = mulHoneCfg.spriteName;

        labSinglePrice.text = "x" + singleHoneyCfg.price;
        labMulPirce.text = "x" + mulHoneCfg.price;

        SetChoiceMul(true);
    }

    public void ChoiceSingle()
    {
        SetChoiceMul(false);
    }

    public void ChoiceMul()
    {
        SetChoiceMul(true);
    }

    /// <summary>
    /// Highlights the chosen pack's background and darkens the other.
    /// </summary>
    private void SetChoiceMul(bool isMul)
    {
        isCurrentMul = isMul;
        if (isMul)
        {
            spMulBg.spriteName = "star_bg_light";
            spSingleBg.spriteName = "star_bg_dark";
        }
        else
        {
            spMulBg.spriteName = "star_bg_dark";
            spSingleBg.spriteName = "star_bg_light";
        }
        spMulBg.MakePixelPerfect();
        spSingleBg.MakePixelPerfect();
    }

    public void OnBuy()
    {

        LogSender.SaveIntentPayInfo(PayReason.EBuyHoney, 2050, isCurrentMul? mulHoneCfg.Count : singleHoneyCfg.Count, -1,mPos);
        DealBuy(false);
    }

    private void DealBuy(bool force)
    {
        Item buyCfg;
        if (isCurrentMul)
        {
            buyCfg = mulHoneCfg;
        }
        else
        {
            buyCfg = singleHoneyCfg;
        }
        // The price is paid in the pack's itemId. On success, Count units of item 2050 are added;
        // for example, a pack with price 60 and Count 10 removes 60 and adds 10.
        if (ItemManager.instance.UseItem(buyCfg.itemId, buyCfg.price))
        {           
            ItemManager.instance.AddItem(2050,buyCfg.Count);
            UIManager.instance.showAlertTip("成功购买" + buyCfg.Count + "个" + ItemManager.instance.GetItem(2050).name);
        }
        else
        {
            int buyPrice = buyCfg.price;
            // The amount requested from payment is raised to at least 70; a price of 30 asks for
            // 70.
            if (buyPrice < 70)
            {
                buyPrice = 70;
            }

            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show((ItemID)buyCfg.itemId, buyPrice, OnBuyResult);
            }
            else
                PaymentManager.instance.StartBuyItem(-1, buyCfg.itemId, buyPrice, OnBuyResult);

        }
    }

    /// <summary>
    /// A successful purchase runs DealBuy again with the same selected pack.
    /// </summary>
    void OnBuyResult(bool result, int param1, int param2)
    {
        if (result)
        {
            DealBuy(false);
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
