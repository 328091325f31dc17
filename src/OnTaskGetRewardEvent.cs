/*
 * Game event that carries the task whose reward was just claimed, dispatched under EVT_TAG_GRD.
 */
using UnityEngine;

public class OnTaskGetRewardEvent : GameEvent
{
	public const string EVT_TAG_GRD = "OnTaskGetRewardEvent";
	public MainTaskModel task;
	
	public OnTaskGetRewardEvent (MainTaskModel model ) : base ( EVT_TAG_GRD)
	{
		task = model;
	}
}
