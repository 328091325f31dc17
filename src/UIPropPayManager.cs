/// <summary>
/// Sells a batch of buyCount (five) props of one type: it pauses the game, asks the player to
/// confirm a cost of five times the configured coin price, or the diamond price when the coin price
/// is zero (a coin price of 20 shows 100), then spends that through UseItem and adds the props. If
/// the balance is short, a top-up screen opens for priceInLess, and a successful top-up reruns
/// dealPay from the stored static fields. Game state is restored before the caller's callback gets
/// the final result. All state is static, so a second purchase started meanwhile overwrites the
/// first's.
/// </summary>
public class UIPropPayManager
{
    static CallBack_Void_B _onPayResult;
    static PropType _type;

    private static int buyCount = 5;
    
    public static void StartBuy(PropType mType, PayPos pos, CallBack_Void_B onPayResult)
    {
        DealPushProp(mType, pos, onPayResult);
    }


    static void DealPushProp(PropType type, PayPos pos, CallBack_Void_B onPayResult)
    {
        LTUIInterface.instance.SaveGameStateAndPause();
        _type = type;
        _onPayResult = onPayResult;

        Item pushItem = ItemManager.instance.GetItem((int)type);

        PayConfigItem payConfig = PayConfigManager.getPayConfig(pushItem.price);

        string text = "是否确定花费";

        int costPrice = 0;
        ItemID costItemID = ItemID.None;

        if (payConfig.priceInCoin > 0)
        {
            costPrice = payConfig.priceInCoin * buyCount;
            text += costPrice + "金币";
            costItemID = ItemID.Coin;
        }
        else
        {
            costPrice = payConfig.priceInDiamond * buyCount;
            text += costPrice + "钻石";
            costItemID = ItemID.Diamond;
        }

        Item openItem = ItemManager.instance.GetItem(costItemID);

        string btnText = "";

        NoticeUI.Show(NoticeUIParam.CreateParam(text + "购买5个" + pushItem.name + "?", UIUtil.getConfirmBtnTextNoSpace(), btnText, -1f, new CallBack_Void_B(onPayItemResult)));
    }

    private static void onPayItemResult(bool result)
    {
        if (result)
        {
            dealPay(_type, buyCount, PayPos.BuyProp, new CallBack_Void_B(onDealPayResult));
        }
        else
        {
            LTUIInterface.instance.ReverseGameState();
            if (_onPayResult != null)
            {
                _onPayResult(result);
            }
        }
    }

    private static void onDealPayResult(bool result)
    {
        LTUIInterface.instance.ReverseGameState();
        if (result)
        {

            Item openItem = ItemManager.instance.GetItem((int)_type);

            UIManager.instance.showAlertTip("成功购买" + openItem.name + "x" + buyCount);
        }

        if (_onPayResult != null)
        {
            _onPayResult(result);
        }
    }


    //处理点击开启某道具的操作
    static void dealPay(PropType type, int count, PayPos pos, CallBack_Void_B onPayResult)
    {
        mType = type;
        mCount = count;
        mPos = pos;
        mOnPayResult = onPayResult;

        LogSender.SaveIntentPayInfo(PayReason.Consume, (int)type, 1, -1, pos);

        Item openItem = ItemManager.instance.GetItem((int)type);
        PayConfigItem payConfig = PayConfigManager.getPayConfig(openItem.price);

        ItemID payItemID = ItemID.None;
        int price = 0;

        if (payConfig.priceInCoin > 0)
        {
            payItemID = ItemID.Coin;
            price = payConfig.priceInCoin;
        }
        else
        {
            payItemID = ItemID.Diamond;
            price = payConfig.priceInDiamond;
        }

        price *= count;
        if (ItemManager.instance.UseItem(payItemID, price))
        {
            ItemManager.instance.AddItem((int)type, count);

            if (onPayResult != null)
            {
                onPayResult(true);
            }
        }
        else
        {
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show(payItemID, payConfig.priceInLess, OnResult);
            }
            else
                PaymentManager.instance.StartBuyItem(-1, (int)payItemID, payConfig.priceInLess, OnResult);
        }
    }

    static PropType mType;
    static int mCount;
    static PayPos mPos;
    static CallBack_Void_B mOnPayResult;

    static void OnResult(bool result, int param1, int param2)
    {
        if (result)
        {
            dealPay(mType, mCount, mPos, mOnPayResult);
        }
        else
        {
            if (mOnPayResult != null)
            {
                mOnPayResult(false);
            }
        }
    }
}
