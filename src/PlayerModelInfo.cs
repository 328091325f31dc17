/*
 * Holds a player model's animator controllers and materials. Init hands both controllers to the
 * parent object by message, then sets every bear renderer to the game or UI material.
 */
using UnityEngine;

public class PlayerModelInfo : MonoBehaviour {

	public RuntimeAnimatorController normalControl;
	public RuntimeAnimatorController rideControl;
	public SkinnedMeshRenderer[] bearRenders;
	public Material gameMat;
	public Material uiMat;
	public ModelSoundControl soundControl;

	public void Init (bool isGame = true) {
		// With no parent, only the materials are set.
		if (transform.parent != null) {
			// These calls use the default SendMessage options, so a parent with no matching method
			// gets an error logged.
			transform.parent.SendMessage("setNormalAniControl", normalControl);
			transform.parent.SendMessage("setRideAniControl", rideControl);
		}

		setBearMat (isGame);
	}

	private void setBearMat(bool isGame)
	{
		for(int i = 0; i < bearRenders.Length; ++i)
		{
			// Null renderer slots are skipped.
			if(bearRenders[i] != null)
				bearRenders[i].sharedMaterial = isGame ? gameMat : uiMat;
		}
	}
}
