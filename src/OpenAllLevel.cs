using UnityEngine;

/// <summary>
/// Holds a level count for other code to read; Start does nothing.
/// </summary>
public class OpenAllLevel : MonoBehaviour {
	public int OpenLevel = 30;
	// Use this for initialization
	void Start () {
	
	}
}
