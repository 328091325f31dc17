/*
 * Survives scene loads and installs a RowingUIGameInterface as the UI interface.
 */
using UnityEngine;

public class ProjectControl : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this.gameObject);
		LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
	}
}
