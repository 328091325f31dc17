/*
 * Game event, tagged with EVT_TAG, that carries the mail count passed to its constructor.
 */
using UnityEngine;

public class OnMailCountChangeEvent : GameEvent{

	public const string EVT_TAG = "OnMailCountChangeEvent";
	
	public int curCount = -1;
	
	public OnMailCountChangeEvent(int count ) : base (EVT_TAG){
		curCount = count;
	}
}
