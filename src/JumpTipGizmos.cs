/*
 * Draws a sampled jump arc in the editor, stepping time by 0.01 up to MaxJumpTime, in red from the
 * object and in yellow 2.5 units higher.
 */
using UnityEngine;

public class JumpTipGizmos : MonoBehaviour 
{
	public AnimationCurve JumpCurve;
	[HideInInspector]
	public float MaxJumpTime = 1f;
	public float JumpHeight;
	public float speed_Move = 25f;
	public float speedY = 10f;
	public float gravity = 20f;
	public float JumpSpeed;
	
	private Vector3 currPos;
	private Vector3 prevPos;

	private float JumpTime;
	
	void OnDrawGizmos(){
		JumpTime = 0;
		prevPos = transform.position;
		while(JumpTime < MaxJumpTime){
			JumpTime += 0.01f;
			// With the default values, t=1 gives 25 units forward and 10-10=0 height, so the arc
			// lands level with its start.
			currPos = transform.position + transform.forward.normalized * JumpTime * speed_Move + (speedY * JumpTime - 0.5f * gravity * JumpTime * JumpTime) * Vector3.up;
			Gizmos.color = Color.red;
			Gizmos.DrawLine(prevPos,currPos);
			Gizmos.color = Color.yellow;
			Gizmos.DrawLine(prevPos + new Vector3(0,2.5f,0),currPos + new Vector3(0,2.5f,0));
			prevPos = currPos;
		}
	}
	
}
