/*
 * Button component whose OpenShop handler shows StoreUI.
 */
using UnityEngine;

public class UIOpenShop : MonoBehaviour {
	public void OpenShop()
	{
		StoreUI.Show();
	}
}
