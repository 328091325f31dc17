/*
 * Applies the speed and wrap mode set for each clip to the object's Animation at start, then
 * cross-fades to swim or eat when PlayAnims runs, chosen by PlayID.
 */
using UnityEngine;

public class EnemyAnimSc : MonoBehaviour {
	[System.Serializable]
	public class enemyAnim
	{
		public AnimationClip Swim;
		public animValue SwimValue;
		public AnimationClip Eat;
		public animValue EatValue;
	}
	public enemyAnim EnemyAnim;
	public int PlayID;
	Animation  Self;

	void Start () {
		Self = animation;
		AnimSet();
	}

	void AnimSet () {
		// Unassigned clips are skipped, since their name can't be read.
		if(EnemyAnim.Swim) {
			Self[EnemyAnim.Swim.name].speed = EnemyAnim.SwimValue.speed;
			Self[EnemyAnim.Swim.name].wrapMode = EnemyAnim.SwimValue.wrapMode;
		}
		if(EnemyAnim.Eat) {
			Self[EnemyAnim.Eat.name].speed = EnemyAnim.EatValue.speed;
			Self[EnemyAnim.Eat.name].wrapMode = EnemyAnim.EatValue.wrapMode;
		}
	}

	/// <summary>
	/// Any PlayID other than 1 or 2 leaves the current animation playing.
	/// </summary>
	public void PlayAnims () {
		if(PlayID == 1 && EnemyAnim.Swim)
			Self.CrossFade(EnemyAnim.Swim.name,0.4f);
		if(PlayID == 2 && EnemyAnim.Eat) 
			Self.CrossFade(EnemyAnim.Eat.name,0.2f);
	}
}
