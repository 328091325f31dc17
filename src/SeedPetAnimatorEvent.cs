/*
 * Forwards four animation event callbacks to the parent object by message name. The two
 * skill-start messages require a receiver, while the two skill-end ones do not.
 */
using UnityEngine;

public class SeedPetAnimatorEvent : MonoBehaviour {

	public void onSkillStartAniStart()
	{
		// Needs a parent; with none, transform.parent is null and the call throws.
		transform.parent.SendMessage("onSkillStartAniStart");
	}
	
	public void onSkillStartAniOver()
	{
		transform.parent.SendMessage("onSkillStartAniOver");
	}
	
	public void onSkillEndAniStart()
	{
		transform.parent.SendMessage("onSkillEndAniStart", SendMessageOptions.DontRequireReceiver);
	}
	
	public void onSkillEndAniOver()
	{
		transform.parent.SendMessage("onSkillEndAniOver", SendMessageOptions.DontRequireReceiver);
	}
}
