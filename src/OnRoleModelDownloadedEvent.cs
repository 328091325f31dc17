/*
 * Event object carrying one role id, identified to listeners by EVT_TAG.
 */
using UnityEngine;

public class OnRoleModelDownloadedEvent : GameEvent {

	public const string EVT_TAG = "OnRoleModelDownloadedEvent";

	public int roleId;

	public OnRoleModelDownloadedEvent(int riderId):base(EVT_TAG)
	{
		this.roleId = riderId;
	}
}
