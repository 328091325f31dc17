/*
 * Deactivates its own GameObject when OnPlayEnd is invoked.
 */
using UnityEngine;

public class UIBroadCastPanel : MonoBehaviour {

	private void OnPlayEnd()
    {
        gameObject.SetActive(false);
	}

}
