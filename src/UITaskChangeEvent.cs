/*
 * Event raised after a gift pack purchase, carrying the bought task id.
 */
using System;

public class UITaskChangeEvent : GameEvent
{

    public const String Evt_Tag = "UITaskChangeEvent";

    public int curTaskId;
    public UITaskChangeEvent(int _curTaskID)
        : base(Evt_Tag)
    {
        curTaskId = _curTaskID;
    }
}
