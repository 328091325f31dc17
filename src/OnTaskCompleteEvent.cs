/*
 * Game event that carries the task which just finished, dispatched under EVT_TAG.
 */
using UnityEngine;

public class OnTaskCompleteEvent : GameEvent
{
	public const string EVT_TAG = "OnTaskCompleteEvent";
	public MainTaskModel task;

	public OnTaskCompleteEvent (MainTaskModel model ) : base ( EVT_TAG)
	{
		task = model;
	}
}
