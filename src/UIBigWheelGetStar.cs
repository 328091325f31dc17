/*
 * Asks the big wheel main panel to shake the screen, if that panel exists.
 */
using UnityEngine;
public class UIBigWheelGetStar : MonoBehaviour
{
	private void CallShakeScreen()
	{
		if (UIBigWheelMainPanel.instance != null)
		{
			UIBigWheelMainPanel.SharedBigWheelMain().ShakeScreen();
		}
	}
}
