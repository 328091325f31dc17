/// <summary>
/// The payment layer's questions to the player: confirm a charge, or buy the missing currency.
/// Both are answered through a notice dialog.
/// </summary>
public class OnPaymentCallBackImpl : OnPaymentCallBack, OnCostCurrencyListener
{
    public void ShowConfirm(int requestCode, int chargeId, OnConfirmPaymentListener listener, string msg = null)
    {
        NoticeUI.Show(string.IsNullOrEmpty(msg) ? "是否确认购买？" : msg, (bool ok) =>
        {
            if (ok) listener.OnConfirm(); else listener.OnCancel();
        });
    }

    public void OnCost(int reqCode, ItemID itemId, int requestCount, string message, CallBack_Void_B onResult)
    {
        NoticeUI.Show(message, onResult);
    }
}
