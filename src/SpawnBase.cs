/*
 * Shared fields read by PickupSpawn and PropSpawn: spawnID, duration, showRate, type.
 */
using UnityEngine;


public class SpawnBase : MonoBehaviour {
	[HideInInspector]
	public SpawnType type;
	public float duration = 0;
	public int spawnID = 1;
	public float showRate = 1;

}
