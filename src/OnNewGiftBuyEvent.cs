/*
 * Game event created under the EVT_TAG tag that carries the PayPos value passed to its
 * constructor.
 */
using UnityEngine;

public class OnNewGiftBuyEvent : GameEvent {
	public const string EVT_TAG = "OnNewGiftBuyEvent";
	public PayPos mPos;
	public OnNewGiftBuyEvent(PayPos pos) : base(EVT_TAG)
	{
		mPos = pos;
	}
}
