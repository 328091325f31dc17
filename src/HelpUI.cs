/*
 * Fills the help label from the payment SDK each time the panel is enabled; closing hides
 * HelpPanel.
 */
using UnityEngine;

public class HelpUI : MonoBehaviour {

	public UILabel help;


    void OnEnable()
    {
        help.text = PaymentManager.instance.paymentSdk.getHelp();
    }

	public void OnClose(){
		UIManager.instance.HidePanel("HelpPanel",false);
	}


}
