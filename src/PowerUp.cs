/*
 * Hides this object once a Player-tagged collider enters its trigger.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
		
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
            this.gameObject.SetActive(false);
		}
	}
}
