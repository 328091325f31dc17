/*
 * Plays clips back to back, choosing each one at random with odds weighted by p.
 */
using UnityEngine;

public class RandomAnimation : MonoBehaviour {
	
	public AnimationClip[] anims;
	public int[] p;
	private float upTime;
	private AnimationClip curAnim;
	private int totalP;
	void  Start () {
		for (int i=0;i<p.Length;i++){
			totalP += p[i];
		}
		curAnim = anims[GetNextAnimId()];
		animation.Play(curAnim.name);
	}

	void Update(){
		upTime += Time.deltaTime;
		if(upTime > animation[curAnim.name].length){
			upTime = 0;
			curAnim = anims[GetNextAnimId()];
			animation.PlayQueued(curAnim.name);
		}
	}
	
	int GetNextAnimId(){
		// For example, with weights {30,70} a roll of 50 gives pr 50, which falls past the band
		// [0,30), so index 1 is returned.
		float pr = Random.Range(0,100) * 0.01f * totalP;
		float tt = 0;
		for(int i=0;i<p.Length;i++){
			if(pr>=tt && pr<tt+p[i]){
				return i;
			}
			tt+=p[i];
		}
		return 0;
	}
}
