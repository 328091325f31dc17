/*
 * Groups three player position objects in an inspector-serialized field on a component.
 */
using UnityEngine;


[System.Serializable]
public class BoatPoses{
	public GameObject Pos_Player_I;
	public GameObject Pos_Player_II;
	public GameObject Pos_Player_III;
}
public class BoatDates : MonoBehaviour {
	public BoatPoses boatPoses;
}
