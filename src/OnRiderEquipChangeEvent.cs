/*
 * Event object carrying the previous and current equip ids, stored in preEquipId and curEquipId,
 * identified by EVT_TAG.
 */
using UnityEngine;

public class OnRiderEquipChangeEvent : GameEvent {

	public const string EVT_TAG = "OnRiderEquipChangeEvent";

	public int preEquipId;
	public int curEquipId;

	public OnRiderEquipChangeEvent(int preRiderId, int curRiderId):base(EVT_TAG)
	{
		preEquipId = preRiderId;
		curEquipId = curRiderId;
	}

}
