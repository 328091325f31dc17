/*
 * Plays JumpFromWater once on Start and switches to a looping AwaitLocal after the clip's length.
 * OnDisable puts the child back at a fixed offset.
 */
using UnityEngine;
using System.Collections;

public class StartSceneFlog : MonoBehaviour
{
	public Animation ani;

	bool isJump;
	public Transform child;
	void Start ()
	{
		StartCoroutine ("playAnim");
		// Slerp clamps its factor to 1, so a clip of one second or longer puts the child at zero
		// and sets isJump.
		child.localPosition = Vector3.Slerp (child.localPosition, Vector3.zero, ani ["JumpFromWater"].length);
		if (child.localPosition == Vector3.zero) {
			isJump = true;
		}
	}


	void OnEnable ()
	{
		isJump = false;
	}

	void OnDisable ()
	{
		child.localPosition = new Vector3(1.831609f,-1.529627f,-1.661295f);
	}

	IEnumerator playAnim ()
	{
		ani.Play ("JumpFromWater");
		yield return new WaitForSeconds (ani ["JumpFromWater"].length);
		ani.Play ("AwaitLocal");
		ani.wrapMode = WrapMode.Loop;
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
