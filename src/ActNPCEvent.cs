/*
 * Game event named by Name that carries a CharacterControl for listeners to read.
 */
using UnityEngine;

public class ActNPCEvent : GameEvent
{    
    public const string Name = "ACT_NPC_EVT";
    public CharacterControl characterCtrl;

    public ActNPCEvent():base(Name)
    {

    }

    public ActNPCEvent(bool isAcc)
        :base(Name)
    {

    }
}
