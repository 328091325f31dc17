/*
 * Event object carrying a role id with its previous and current skin ids, identified to listeners
 * by EVT_TAG.
 */
using UnityEngine;

public class OnRoleSkinChangeEvent : GameEvent {

	public const string EVT_TAG = "OnRoleSkinChangeEvent";

	public int roleId;
	public int preSkinId;
	public int curSkinId;

	public OnRoleSkinChangeEvent(int roleId, int preSkinId, int curSkinId):base(EVT_TAG)
	{
		this.roleId = roleId;
		this.preSkinId = preSkinId;
		this.curSkinId = curSkinId;
	}
}
