using UnityEngine;

/// <summary>
/// Event with no data that signals level completion through its Name constant.
/// </summary>
public class ModelLevelCompleteEvent : GameEvent
{
    public const string Name = "MODEL_LEVEL_COMPLETE_EVT";

    public ModelLevelCompleteEvent()
        : base(ModelLevelCompleteEvent.Name)
    {

    }
}
