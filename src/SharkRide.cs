/*
 * Calls PowerupManager.GetRideSharkProp on any trigger contact, then deactivates itself.
 */
using UnityEngine;

public class SharkRide : MonoBehaviour {

	void OnTriggerEnter(Collider other) {

        PowerupManager.instance.GetRideSharkProp();
		this.gameObject.SetActive(false);
		
	}
}
