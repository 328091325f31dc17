using UnityEngine;

/// <summary>
/// The buy-stamina screen that the stamina button opens (UI_Physical.OnClickBuyPhysicalButton): permanent
/// stamina for diamonds. Short of diamonds, they are bought first through the level screens' service
/// (BuyPermanentPhysical), and a purchase that succeeds completes the buy.
/// </summary>
public class UI_ModelLevelBuyPhysicalPanel : MonoBehaviour
{
    public const string Name = "ModelLeveBuyPhysicalPanel";
    public int priceInDiamond = 60;
    public UILabel labPrice;

    void OnEnable()
    {
        labPrice.text = "x" + priceInDiamond;
    }

    public void OnBuy()
    {
        if (ItemManager.instance.UseItem(ItemID.Diamond, priceInDiamond))
        {
            ModelLevelManager.instance.setPermanent();
            UIManager.instance.showAlertTip("获得" + ConstType.PERMANENT_PHYSICAL);
            OnClose();
        }
        else
        {
            int lack = priceInDiamond - ItemManager.instance.GetItem(ItemID.Diamond).Count;
            ModelLevelUIController.ModelLevelImpl.BuyPermanentPhysical(ItemID.Diamond, lack, OnBuyResult);
        }
    }

    void OnBuyResult(bool ok, int itemId, int num)
    {
        if (ok) OnBuy();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
