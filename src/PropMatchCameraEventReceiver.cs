/*
 * Flashes the screen by making the main camera clear to solid black for 0.3 seconds, then
 * restoring its earlier clear flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropMatchCameraEventReceiver : MonoBehaviour
{
	CameraClearFlags camFlags = CameraClearFlags.Color;
	
	public void playScreenFlash()
	{
		StartCoroutine("doScreenFlash");
	}
	
	IEnumerator doScreenFlash()
	{
		// Saved before overwriting so they can be restored after the wait; the background colour
		// is not saved.
		camFlags = Camera.mainCamera.clearFlags;
		Camera.mainCamera.clearFlags = CameraClearFlags.Color;
		Camera.mainCamera.backgroundColor = Color.black;
		yield return new WaitForSeconds(0.3f);
		Camera.mainCamera.clearFlags = camFlags;
	}
}
