/*
 * Event object carrying a guide id; UITalkPanel reuses one instance and sets GuideID before each
 * dispatch.
 */
using UnityEngine;

public class OnTalkEndGuideEvent : GameEvent 
{
	public const string EVT_TAG = "OnTalkEndGuideEvent";
	
	public int GuideID;
	
	public OnTalkEndGuideEvent(int _guideId):base(OnTalkEndGuideEvent.EVT_TAG)
	{
		GuideID = _guideId;
	}
}
