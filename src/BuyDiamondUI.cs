/*
 * Singleton "not enough diamonds" panel that offers diamonds for a pending in-run item purchase.
 * Show opens the panel and stores an optional listener; ShowPage then pauses a running game and
 * has Refresh compute nums, the diamond amount to buy. Confirming either defers to the listener or
 * starts a payment through NewPaySystemUI or PaymentManager, with PayResult as the callback. On
 * success PayResult spends nums diamonds, grants ten of the chosen item and tells the game-run
 * panel to use it. Closing calls the listener's OnCancel, or resumes the game if ShowPage paused
 * it.
 */
using UnityEngine;
using System;


public class BuyDiamondUI : MonoBehaviour {


	const string Name = "BuyDiamondAlertView";
	public static BuyDiamondUI instance;
	OnConfirmPaymentListener mListener;

    public BuyDiamondType type = BuyDiamondType.Type_d20_magnet4;

    public int requestCode;
    /// <summary>
    /// Diamond count for the current type. Refresh sets it, and OKButtonClick and PayResult reuse
    /// it; it keeps its old value for types that Refresh does not price.
    /// </summary>
    int nums = 0;

    bool flag = false;

    public UILabel labPayAnnotate,labBtn;

    public UILabel info;

	void Awake()
	{
		instance = this;
	}

	public static void Show(int requestCode, BuyDiamondType type, OnConfirmPaymentListener listener = null, int depth = 500)
	{
		UIManager.instance.ShowPanel(Name,depth);
        instance.mListener = listener;
		instance.ShowPage(requestCode, type);
	}
	
	public static void Hide()
	{
		if (instance != null  && instance.gameObject.activeSelf) {
			UIManager.instance.HidePanel(Name);
		}
	}

    void ShowPage(int requestCode, BuyDiamondType type)
    {
        // flag records whether the game was running so OnClose can undo the pause.
        if (flag = LTUIInterface.instance.IsGameRunState())
            LTUIInterface.instance.SaveGameStateAndPause();

        this.requestCode = requestCode;
        this.type = type;

        Refresh();
    }

    void Refresh()
    {
        if (labPayAnnotate != null)
        {
            labPayAnnotate.gameObject.SetActive(false);
        }
        switch (type)
        {
            case BuyDiamondType.Type_d20_magnet4:
                info.text = "钻石不足，是否立即购买？";
                // The price is ten times the item's per-unit diamond price from its pay config,
                // matching the ten items PayResult grants. For example, a unit price of 4 diamonds
                // gives nums = 40.
                nums = PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.强力磁铁).price).priceInDiamond * 10;
                break;
            case BuyDiamondType.Type_d20_shield4:
                info.text = "钻石不足，是否立即购买？";
                nums = PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.盾牌).price).priceInDiamond * 10;
                break;
            case BuyDiamondType.Type_DoubleCoin:
                info.text = "钻石不足，是否立即购买？";
                nums = PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.双倍金币).price).priceInDiamond * 10;
                break;
            // Unpriced types, such as Type_Fly_magnet, keep the previous nums.
            default:
                info.text = "钻石不足，是否立即购买？";
                break;
        }
        // The note label, hidden above, is shown again only when a charge config for nums diamonds
        // exists. Any exception from the lookup is caught and ignored, so the label then stays
        // hidden.
        if (nums > 0)
        {
            try
            {
                chargeConfig item = PaymentManager.instance.getChargeConfig(ChargeType.Diamond, 1, nums);
                if (item != null)
                {
                    DataController.instance.TryShowPaymentNote(labPayAnnotate, nums, item.count, AnnotateType.Diamond);
                }
            }
            catch (Exception)
            {
               
            }
        }
        labBtn.text = UIUtil.getConfirmBtnText();
    }

	public void OnClose()
	{
		// This guard makes a repeated close, or a close while hidden, do nothing, so OnCancel
		// fires at most once per showing.
		if (instance != null  && instance.gameObject.activeSelf) {
			UIManager.instance.HidePanel(Name);

			if( instance.mListener != null )
			{
				instance.mListener.OnCancel();
			}else{
				if( flag )
					LTUIInterface.instance.ReverseGameState();
			}
		}
	}
	
	
	public void OKButtonClick()
	{
		if (null != mListener) 
        {
            mListener.OnConfirm();
        }
		else
		{
            // Both payment paths buy nums diamonds and report back to PayResult.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show(ItemID.钻石, nums, PayResult);
            }
            else PaymentManager.instance.StartBuyItem(requestCode, (int)ItemID.钻石, nums, PayResult);
		}
	}

	
	public void PayResult(bool isPayOk, int cid, int param2)
	{
		if (isPayOk) {

            // The bought diamonds are spent on the item at once; if UseItem fails, nothing is
            // granted and the panel stays open.
            if(ItemManager.instance.UseItem(ItemID.钻石,nums))
            {
			switch (type)
			{
                case BuyDiamondType.Type_d20_magnet4:
                    ItemManager.instance.AddItem(ItemID.强力磁铁, 10);
                    UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UseProp", PropType.Magnet);
					break;
                case BuyDiamondType.Type_d20_shield4:
                    ItemManager.instance.AddItem(ItemID.盾牌, 10);
                    UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UseProp", PropType.Shield);
					break;
                case BuyDiamondType.Type_DoubleCoin:
                    ItemManager.instance.AddItem(ItemID.双倍金币, 10);
                    UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UseProp", PropType.DoubleCoin);
                    break;
                case BuyDiamondType.Type_Fly_magnet:
                    // This case casts the type enum value itself to an item id, unlike the other
                    // cases, which use named ItemIDs.
                    ItemManager.instance.AddItem((int)type, 10);
                    UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UseProp", PropType.FlyMagnet);
                    break;

			}
			UIManager.instance.HidePanel(Name);
		}
        }
    }

}
