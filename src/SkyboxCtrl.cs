/*
 * Each LateUpdate moves this object to the player's position; Awake registers it as the static
 * instance.
 */
using UnityEngine;

public class SkyboxCtrl : MonoBehaviour {
    public static SkyboxCtrl instance = null;
    public Transform tr;
	// Use this for initialization
	void Awake () {
        instance = this;
        tr = transform;
	}
	
    void LateUpdate()
    {
        tr.position=PlayerControl.Instance.trans.position;
    }
}
