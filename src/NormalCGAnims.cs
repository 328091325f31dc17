/*
 * Plays two clips in turn, then removes the object: while PlayID is 1 it cross-fades to CG1 each
 * frame, and switches PlayID to 2 once CG1 has passed its end. It then cross-fades to CG2 and
 * destroys the game object when CG2 ends.
 */
using UnityEngine;

public class NormalCGAnims : MonoBehaviour {
	[System.Serializable]
	public class CGAnims2
	{
		public AnimationClip CG1;
		public animValue CG1Value;
		public AnimationClip CG2;
		public animValue CG2Value;
	}
	
	public CGAnims2 CGAnim;
	public int PlayID;
	Animation  Self;
	
	void Start () {
		Self = animation;
		AnimSet();
	}
	
	void AnimSet () {
		if(CGAnim.CG1) {
			Self[CGAnim.CG1.name].speed = CGAnim.CG1Value.speed;
			Self[CGAnim.CG1.name].wrapMode = CGAnim.CG1Value.wrapMode;
		}
		if(CGAnim.CG2) {
			Self[CGAnim.CG2.name].speed = CGAnim.CG2Value.speed;
			Self[CGAnim.CG2.name].wrapMode = CGAnim.CG2Value.wrapMode;
		}
	}
	
	void LateUpdate () {
		if(PlayID == 1 && CGAnim.CG1) {
			Self.CrossFade(CGAnim.CG1.name,0.4f);
			// A normalized time above 1 means the clip has run past its full length, so CG2 starts
			// in this same frame.
			if(Self[CGAnim.CG1.name].normalizedTime > 1f)
				PlayID = 2;
		}
		if(PlayID == 2 && CGAnim.CG2) {
			Self.CrossFade(CGAnim.CG2.name,0.2f);
			if(Self[CGAnim.CG2.name].normalizedTime > 1f)
				Destroy(gameObject);
		}
	}
}
