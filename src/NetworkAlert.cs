/*
 * Both confirm and close hide the "NoNetworkAlertView" panel through UIManager.
 */
using UnityEngine;

public class NetworkAlert : MonoBehaviour {

    public void OnConfirm() {
        UIManager.instance.HidePanel("NoNetworkAlertView");
    }

    public void OnClose() {
        OnConfirm();
    }
}
