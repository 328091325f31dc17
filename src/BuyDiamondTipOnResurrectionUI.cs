/*
 * Tip panel tied to player resurrection. Closing it hides whichever of two panel variants type
 * selects, then reports to LTUIInterface that the resurrection payment was not made.
 */
using UnityEngine;

public class BuyDiamondTipOnResurrectionUI : MonoBehaviour
{
    public int type = 1;

    public UILabel info;


    public void OnClose()
    {
        // A type of 1 maps to the 6 panel; any other value maps to the 12 panel.
        if (type == 1)
        {
            UIManager.instance.HidePanel("BuyDiamondTipOnResurrection6Panel");
        }
        else
        {
            UIManager.instance.HidePanel("BuyDiamondTipOnResurrection12Panel");
        }
        LTUIInterface.instance.PayPlayerResurrection(PayPos.Resurrection, false);

    }

    public void OnBuy()
    {
    }

}
