/*
 * Each GUI pass shows the current ground's obstacle name and move speed in a large label, fetching
 * GroundManager lazily.
 */
using UnityEngine;

public class DebugLog : MonoBehaviour
{
	GroundManager groundManager;


	void Start()
	{

    }

	void OnGUI()
	{
		if (groundManager == null)
			groundManager = GroundManager.instance;
		
		if (groundManager.curGround != null)
		{
			var obs = groundManager.curGround.GetComponent<Obstacles>();
			if (obs != null)
			{
				GUI.skin.label.fontSize = 35;
				var str = obs.GetObstacleName ();
				str += "_" + GroundManager.instance.curGround.GetComponent<Ground>().moveSpeed;
				GUI.Label(new Rect(0, 0, 800, 100), str);
			}
		}
	}
}
