/*
 * Holds Inspector-assigned audio clips for a model's events and runs no code itself.
 */
using UnityEngine;

public class ModelSoundControl : MonoBehaviour
{
	public AudioClip selectSnd;
	public AudioClip upgradeSnd;
	public AudioClip maxLevelSnd;
	public AudioClip jumpSnd;
	public AudioClip hurtSnd;
	public AudioClip flySnd;
	public AudioClip resurrectSnd;
}
