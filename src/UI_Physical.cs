/*
 * Shows physical points and the recovery countdown, polling ModelLevelManager every 0.2 seconds
 * from a coroutine started on enable. Once the manager reports permanent status, the display
 * switches to the maximum count and a fixed label, hides the buy button and stops polling.
 */
using System.Collections;
using UnityEngine;

public class UI_Physical : MonoBehaviour
{
	public UILabel physicalPoint;
	public UILabel remainTime;
    public UILabel physicalLabel;
    public Transform button;

	void OnEnable()
	{
		// The coroutine is started by name so StopCoroutine can stop it by the same string.
		StartCoroutine("showPhysicalMessage");
		if (ModelLevelManager.instance.isPermanent())
		{
			stopUpdatePhysicalMessage();
		}
	}

	public void OnClickBuyPhysicalButton()
	{
        UIManager.instance.ShowPanel("ModelLeveBuyPhysicalPanel", 0);
	}

	private void stopUpdatePhysicalMessage()
	{
		physicalPoint.text = "x" + ModelLevelManager.instance.getMaxPhysicalNumber();
		remainTime.text = ConstType.PERMANENT_PHYSICAL;
        button.gameObject.SetActive(false);
		StopCoroutine("showPhysicalMessage");
	}

	private IEnumerator showPhysicalMessage()
	{
		while (true)
		{

            physicalPoint.text = "x" + ModelLevelManager.instance.getPhysicalNumber();

			// At full points the countdown is blanked.
			if (ModelLevelManager.instance.getPhysicalNumber() == ModelLevelManager.instance.getMaxPhysicalNumber())
			{
				remainTime.text = "";
			}
			else
			{
				remainTime.text = ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString();
			}

            if (ModelLevelManager.instance.isPermanent())
                stopUpdatePhysicalMessage();
            yield return new WaitForSeconds(0.2f);
		}
	}

}
