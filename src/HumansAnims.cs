using UnityEngine;

/// <summary>State of a person in the old rowing version: in the game or riding the shark.</summary>
public enum humansState
{
    Game = 0,
    RideShark = 1,
}

/// <summary>Plays the animation named after the current state ("Game", "RideShark") when the state changes.</summary>
public class HumansAnims : MonoBehaviour
{
    private humansState state;

    public humansState HumansState
    {
        get { return state; }
        set
        {
            state = value;
            if (GetComponent<Animation>() != null)
                GetComponent<Animation>().CrossFade(value.ToString());
        }
    }
}
