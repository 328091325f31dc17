/*
 * Shows a floating tip on this object's label. The tip rises while fading in, holds, rises and
 * fades out, and then the object destroys itself.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour {

	private UILabel tipLabel;

	void Awake () {
		tipLabel = this.gameObject.GetComponent<UILabel>();
	}

	public void showTip(string tips)
    {
		tipStr = tips;
		// The text is stored in a field first because the coroutine reads it from there.
		StartCoroutine ("startAnim");
	}

	IEnumerator startAnim()
    {
        tipLabel.text = tipStr;
		tipLabel.alpha = 0;
        tipLabel.transform.localPosition = new Vector3(0, 100, -500);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 250, -500));
		TweenAlpha.Begin (this.gameObject, 0.3f, 1);
		// The 1.5 second wait includes the 0.3 second fade-in, so the whole tip lasts about 1.8
		// seconds before destruction.
		yield return new WaitForSeconds(1.5f);
		TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 400, -500));
		TweenAlpha.Begin (this.gameObject, 0.3f, 0);
		yield return new WaitForSeconds(0.3f);
		GameObject.Destroy (this.gameObject);
    }

	private string tipStr = "";
}
