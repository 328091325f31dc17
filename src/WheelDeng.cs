/*
 * Serializable pair that links a marquee light object to a sprite, used in UIBigWheelDengsBegin's
 * light list.
 */
using UnityEngine;
[System.Serializable]
public class WheelDeng
{
	public GameObject BigWheelDengObj;

	public UISprite dengSprite;
}
