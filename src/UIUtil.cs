/*
 * Static UI helpers. Most text getters choose between two button wordings. The first wording is
 * used when the game is a special channel or DataController asks for normal button text; the
 * second otherwise. The two getters at the end switch on IsUseValidateUI instead. Variants differ
 * only in whether a space separates the two characters.
 */
using UnityEngine;

/**
*这个类中放UI特有的工具方法，Game，System里也有一个同名的工具类
*/
public class UIUtil {

    /// <summary>
    /// Gives all four button states and the shown sprite the same name, so the button keeps one
    /// look when hovered, pressed or disabled.
    /// </summary>
    public static void SetButtonSprite(UIButton button, UISprite sprite, string spriteName)
    {
         button.normalSprite = spriteName;
         button.disabledSprite = spriteName;
         button.hoverSprite = spriteName;
         button.pressedSprite = spriteName;
         sprite.spriteName = spriteName;
    }
    
    /// <summary>
    /// Returns "buy now" wording under the normal-text condition, and "own now" wording otherwise.
    /// </summary>
    public static string getPushBuyBtnText()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "立即购买";
        }
        return "立即拥有";
    }

    public static string getUnlockBtnText()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "解 锁";
        }
        return "拥 有";
    }

    public static string getUnlockBtnTextNoSpace()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "解锁";
        }
        return "拥有";
    }

    public static string getActivityPushButtonText()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购买并开始";
        }
        return "获得并开始";
    }


    public static string getBuyBtnText()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购 买";
        }
        return "拥 有";
    }

    public static string getBuyBtnTextNoSpace()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购买";
        }
        return "拥有";
    }

    public static string getBuyBtnTextNew()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购买";
        }
        return "拥有";
    }

    /// <summary>
    /// Under the normal-text condition the confirm button reads "buy"; otherwise it reads "OK".
    /// </summary>
    public static string getConfirmBtnText()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购 买";
        }
        return "好 的";
    }

    public static string getConfirmBtnTextNoSpace()
    {
        if (GameConfig.isSpecialChannel() || DataController.instance.GetIsShowNormalBtnText())
        {
            return "购买";
        }
        return "好的";
    }

    /// <summary>
    /// The activity gift shows only when neither the CT card flag nor the SDK's IsCX is set.
    /// </summary>
    public static bool ShowActivityGift()
    {
        return !UIGameConfig.isCTCard && !AldeniaManager.instance.aldeniaSDK.IsCX();
    }


    /// <summary>
    /// Passes the position enum to the SDK as its int value.
    /// </summary>
    public static void ShowInitAdByPosition(UIPositionAdID id)
    {
        AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition((int)id);


    }
    

    /// <summary>
    /// Chooses between "buy" and "get" wording by IsUseValidateUI, not by the channel check used
    /// above.
    /// </summary>
    public static string GetBuyBtnTextNoSpace()
    {
        if (DataController.instance.IsUseValidateUI())
        {
            return "购买";
        }
        else
        {
            return "获取";
        }
    }
    public static string GetBuyBtnText()
    {
        if (DataController.instance.IsUseValidateUI())
        {
            return "购 买";
        }
        else
        {
            return "获 取";
        }
    }
}
