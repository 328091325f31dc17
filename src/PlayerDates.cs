/*
 * Attaches a serializable PlayerDate to a GameObject and defines a serializable player record.
 */
using UnityEngine;
using System;

public class PlayerDates : MonoBehaviour {

	public PlayerDate playerDate;

}

[Serializable]
public class PlayerGameDates
{
	public int Integration;	//积分
	public int Glod;	//金币
	public int PlayerID;//玩家模型ID;
	public int[] Levels;//ID消耗记录(分层)
}
