/*
 * Event object carrying one chosen role id, identified by EVT_TAG.
 */
using UnityEngine;

public class OnChooseRoleEvent : GameEvent 
{
	public const string EVT_TAG = "OnChooseRoleEvent";

	public int roleId;

	public OnChooseRoleEvent(int roleId):base(EVT_TAG)
	{
		this.roleId = roleId;
	}
}
