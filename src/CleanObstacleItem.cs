/*
 * Moves a projectile in a straight line for a fixed lifetime and hides obstacles it touches.
 * OnEnable resets the timer and fixes the direction, and Update moves the object in world space
 * until lifeTime passes. OnTriggerEnter looks for an ObstacleComponent on the hit collider and its
 * ancestors. Only obstacles marked 角色受伤 are hidden, and in level mode a matching obstacle adds one
 * to progress.
 */
using UnityEngine;

public class CleanObstacleItem:MonoBehaviour
{
	public float speed = 20;
	public float lifeTime = 1;
	private Transform tr;
	private Vector3 moveDir;
	private float time;

	void OnEnable ()
	{
		tr = transform;
		// The direction is taken once, so turning the object later does not change its path.
		moveDir = tr.forward.normalized;
		time = 0;
	}

	void Update ()
	{
		time += Time.deltaTime;
		if (time > lifeTime) {
			Destroy(gameObject);
			return;
		}
		tr.Translate(moveDir*Time.deltaTime*speed, Space.World);
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.CompareTag ("Obstacle")) {
			ObstacleComponent obs = col.GetComponent<ObstacleComponent>();
			// Checks the parent, then the grandparent, then the great-grandparent, and keeps the
			// first component found.
			if(obs == null && col.transform.parent != null)
				obs = col.transform.parent.GetComponent<ObstacleComponent>();
			if(obs == null && col.transform.parent != null && col.transform.parent.parent != null)
				obs = col.transform.parent.parent.GetComponent<ObstacleComponent>();
			if(obs == null && col.transform.parent != null && col.transform.parent.parent != null && col.transform.parent.parent.parent != null)
				obs = col.transform.parent.parent.parent.GetComponent<ObstacleComponent>();
			
			if(obs != null && obs.triggerResult == TriggerResult.角色受伤){
				// Only the collider's own object is hidden, even when the component came from an
				// ancestor.
				col.transform.gameObject.SetActive(false);
				
				// if in level mode, add clean obstacle progress
				if(GameControl.instance.isLevelMode && LevelModelManager.Instance.CompareTarget(LevelType.GetObstacle, obs.obstacleID))
				{
					LevelModelManager.Instance.AddLevelTargetProgress(1);
				}
			}
		}
	}
}
