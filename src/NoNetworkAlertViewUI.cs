/*
 * Registers itself as the static instance in Awake and hides the "NoNetworkAlertView" panel on
 * close.
 */
using UnityEngine;

public class NoNetworkAlertViewUI : MonoBehaviour {

    public static NoNetworkAlertViewUI instance;

	void Awake () {
        instance = this;
    }

    public void OnClose() {

        UIManager.instance.HidePanel("NoNetworkAlertView");

    }
}
