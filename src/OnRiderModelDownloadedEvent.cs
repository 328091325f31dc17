/*
 * Event object carrying one rider id, identified to listeners by its EVT_TAG string.
 */
using UnityEngine;

public class OnRiderModelDownloadedEvent : GameEvent {

	public const string EVT_TAG = "OnRiderModelDownloadedEvent";

	public int riderId;

	public OnRiderModelDownloadedEvent(int riderId):base(EVT_TAG)
	{
		this.riderId = riderId;
	}
}
