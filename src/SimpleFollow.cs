/*
 * Eases this object's z toward the target's z each frame, during 游戏中 only, while keeping its own x
 * and y.
 */
using UnityEngine;

public class SimpleFollow : MonoBehaviour {
	public Transform target;
	public float distance=10;
	public float followSpeed=10;

	private Transform mTrans;
	// Use this for initialization
	void Start () {
		mTrans=transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(ShooterGameManager.instance.gameState!=ShooterGameState.游戏中)
			return;
		if(target==null)
			return;
		Vector3 dis=new Vector3(mTrans.position.x,mTrans.position.y,target.position.z);
		// Each frame closes followSpeed·deltaTime of the gap, for example 10 × 0.02 = 20%.
		mTrans.position+=(dis-mTrans.position)*followSpeed*Time.deltaTime;
	}
}
