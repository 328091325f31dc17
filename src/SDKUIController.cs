/*
 * Decides the price text and visibility of payment labels. It uses a config loaded from
 * "uicontrollerCfg" plus channels registered in code. Initialize loads the config through FileUtil
 * with OnUpdated as the reload hook. The price helpers query PaymentManager and return -1 when
 * nothing is found. TryShowPayAnnotate builds the label text, then uses isLegalButton,
 * aldeniaSDK.isOperators and server flags to decide whether to show it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UIControllerConfig
{
    /// <summary>
    /// Channel strings compared with CURRENT_SDK_CHANNEL; a non-empty list overrides every other
    /// check in isLegalButton.
    /// </summary>
    public List<string> legalButtonChannls = new List<string>();
}

public class SDKUIController
{
    static UIControllerConfig config = new UIControllerConfig();
    /// <summary>
    /// Consulted only when the config list is empty.
    /// </summary>
    public static List<GameChannel> mLegalButtonChannels = new List<GameChannel>(); 

    private const string CFG_NAME = "uicontrollerCfg";
    public static void Initialize()
    {
        LoadConfig();
    }

    public static void AddLegalButtonChannels(GameChannel channel)
    {
        mLegalButtonChannels.Add(channel);
    }

    private static void LoadConfig()
    {
        // Passing config by ref lets the loader replace the object with the loaded one.
        FileUtil.loadConfig(CFG_NAME, ref config, new CallBack_Void_S(OnUpdated), false);
    }

    private static void OnUpdated(string cfgName)
    {
        // Only updates for this config's name trigger a reload; other names are ignored.
        if (CFG_NAME == cfgName)
        {
            LoadConfig();
        }
    }

    public static float FindItemBuyMoney(int itemId, int count)
    {
        return PaymentManager.FindItemBuyMoney(itemId, count);
    }

    public static float FindItemUpgradeMoney(int itemId, int count)
    {
        // Returns -1 when PaymentManager has no matching upgrade charge.
        chargeConfig payconfig = PaymentManager.instance.getChargeConfig(ChargeType.upGrade, itemId, count);
        if (payconfig != null)
        {
            return payconfig.money;
        }
        return -1;
    }

    public static float FindItemQuickUpgradeMoney(int itemId)
    {
        chargeConfig payconfig = PaymentManager.instance.getChargeConfig(ChargeType.quickUpGrade, itemId, 1);
        if (payconfig != null)
        {
            return payconfig.money;
        }
        return -1;
    }

    public static float FindGiftMoney(string giftTag)
    {
        try
        {
            // Uses the chargeId of the first content entry. Any exception, such as a null charge
            // item, falls through to -1.
            var chargeItem = PaymentManager.instance.FindChargeItemByTag(giftTag);
            if (chargeItem != null && chargeItem.content != null && chargeItem.content.Count > 0)
            {
                int chargeId = chargeItem.content[0].chargeId;
                chargeConfig payconfig = PaymentManager.instance.getChargeItem(chargeId);
                return payconfig.money;
            }
        }
        catch (Exception) { }
        return -1;
    }

    public static bool NeedShowPayAnnotate
    {
        get
        {
            // Shown for operator builds or when the server sets showPayAnnotate.
            return AldeniaManager.instance.aldeniaSDK.isOperators()
                || ServerData.GetBoolParam("showPayAnnotate", false);
        }
    }

    public static void TryShowPayAnnotate(UILabel label, PayConfigItem payConfig, Color32 obviousCls, bool showCurrency)
    {
        if (label != null)
        {
            string text = "";
            ItemID currency = ItemID.Unknown;
            int currencyAmount = -1;
            bool showFragment = false;
            // Picks one price in order: coin (shown as Gem), then diamond, then money. A
            // money-only price leaves the currency Unknown.
            if (payConfig.priceInCoin > 0)
            {
                currency = ItemID.Gem;
                currencyAmount = payConfig.priceInCoin;
            }
            else if (payConfig.priceInDiamond > 0)
            {
                currency = ItemID.Diamond;
                currencyAmount = payConfig.priceInDiamond;
            }
            else if (payConfig.priceInMoney > 0)
            {

            }
            else if (payConfig.priceInFragment > 0 && payConfig.buyInFragmentId > 0)
            {
                showFragment = true;
            }


            //资源不足则改为显示人民币
            if (currency != ItemID.Unknown)
            {
                if (payConfig.priceInMoney > 0)
                {
                    if (currency != ItemID.Unknown)
                    {
                        if (ItemManager.instance.GetItem(currency).Count < currencyAmount)
                        {
                            currency = ItemID.Unknown;
                        }
                    }
                }
            }

            if (currency != ItemID.Unknown)
            {
                // With showCurrency false, the text stays empty and the label is hidden below.
                if (showCurrency && currencyAmount > 0)
                {
                    text = "花费" + currencyAmount + ItemManager.instance.GetItem(currency).name;
                }
            }
            else if (payConfig.priceInMoney > 0)
            {
                text = "花费" + payConfig.priceInMoney + "元";
            }
            label.text = text;



            // Hidden unless one of these holds: an operator build, the showPayAnnotate server
            // flag, a legal-button channel, or the Pure channel.
            if (!AldeniaManager.instance.aldeniaSDK.isOperators()
                && !ServerData.GetBoolParam("showPayAnnotate", false)
                && !isLegalButton()
				&& GameDataManager.getCurrentChannel() != GameChannel.Pure)
            {
                label.gameObject.SetActive(false);
            }
            else
            {
                if (!string.IsNullOrEmpty(text))
                {
                    label.gameObject.SetActive(true);
                    // The obvious colour is used only on non-operator builds with useObvious on
                    // (default true); otherwise the label keeps its colour.
                    bool isObvious = (!AldeniaManager.instance.aldeniaSDK.isOperators()
                        && ServerData.GetBoolParam("useObvious", true));
                    if (isObvious)
                    {
                        label.color = obviousCls;
                    }
                }
                else
                {
                    label.gameObject.SetActive(false);
                }
            }
        }
    }

    //是否合法支付按钮机型
    public static bool isLegalButton()
    {
        // Precedence: a non-empty config list decides alone; otherwise channels registered in code
        // return true; otherwise the operator check decides.
        if (config != null && config.legalButtonChannls != null && config.legalButtonChannls.Count > 0)
        {
            return config.legalButtonChannls.Contains(GameDataManager.getValstr(G_DataType.CURRENT_SDK_CHANNEL));
        }
        else if (mLegalButtonChannels.Contains(GameDataManager.getCurrentChannel())) {
            return true;
        }
        else
        {
            return AldeniaManager.instance.aldeniaSDK.isOperators();
        }
    }

    /// <summary>
    /// True on operator builds; otherwise follows the server flag showConfigDialog, default false.
    /// </summary>
    public static bool IsShowConfimDialog
    {
        get
        {
            if (AldeniaManager.instance.aldeniaSDK.isOperators())
            {
                return true;
            }
            return ServerData.GetBoolParam("showConfigDialog", false);
        }
    }
}
