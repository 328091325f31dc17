/*
 * Moves and scales its object with iTween when it is enabled, and destroys the object once the
 * move ends. SetParams must be called before the object is enabled, because OnEnable reads the
 * stored values.
 */
using System.Collections;
using UnityEngine;
public class UIBigWheelFlyStar : MonoBehaviour
{
	private float delay;

	private Vector3 targetposition;

	private float movetime;

	private iTween.EaseType moveType;

	private Vector3 changescale;

	public void SetParams(Vector3 postion, iTween.EaseType type, float time, float delay, Vector3 Scale)
	{
		targetposition = postion;
		moveType = type;
		movetime = time;
		this.delay = delay;
		changescale = Scale;
	}

	private void OnEnable()
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("easeType", moveType);
		hashtable.Add("time", movetime);
		hashtable.Add("delay", delay);
		// iTween calls AnimationEnd by name on this object after the move, including its delay,
		// completes.
		hashtable.Add("oncomplete", "AnimationEnd");
		hashtable.Add("position", targetposition);
		iTween.MoveTo(base.gameObject, hashtable);
		// The scale tween gets no delay, so it starts at once even while the move is still
		// waiting.
		iTween.ScaleTo(base.gameObject, changescale, movetime);
	}

	private void AnimationEnd()
	{
		Object.Destroy(base.gameObject);
	}
}
