/*
 * Fills a label with text from the payment SDK each time the panel is enabled, and hides
 * "AboutPanel" on close.
 */
using UnityEngine;

public class AboutUI : MonoBehaviour {

    public UILabel other;
    public UILabel gameName;
    void OnEnable()
    {
		other.text = PaymentManager.instance.paymentSdk.getAbout();
    }
	
    // Update is called once per frame 
	void Update () {

    }


	public void OnClose()
	{
		UIManager.instance.HidePanel("AboutPanel", false);
	}
}
