/*
 * Exposes a switchable flag that reports the payment SDK's isCTCard result; it is forced false on
 * GameChannel.UC or when the flag is off.
 */
using UnityEngine;

public class UIGameConfig {

    static bool _checkCTCard = true;
    public static bool isCTCard {
        get {
            if (GameDataManager.getCurrentChannel() == GameChannel.UC)
                return false;

            return _checkCTCard && PaymentManager.instance.paymentSdk.isCTCard();
        }
        set
        {
            _checkCTCard = value;
        }
    }
}
