/// <summary>Names of the run's character events, equal to each event class's Name.</summary>
public class GameEvents
{
    /// <summary>
    /// Each name is read from the event class's own Name, which has to be a compile-time const
    /// there, hiding GameEvent's instance field. A listener added under one of these names
    /// therefore matches the Name that dispatcherEvent delivers that class's events by.
    /// </summary>
    public const string CHARACTER_ACC_EVT = CharacterAccEvent.Name;
    public const string CHARACTER_BOUNCE_EVT = CharacterBounceEvent.Name;
    public const string CHARACTER_CHNAGE_TRACK_EVT = CharacterChangeTrackEvent.Name;
    public const string CHARACTER_DIE_EVT = CharacterDieEvent.Name;
    public const string CHARACTER_GET_DEATH_EVT = CharacterGetDeathEvent.Name;
    public const string CHARACTER_GET_HURT_EVT = CharacterGetHurtEvent.Name;
    public const string CHARACTER_GET_OBSTACLE_EVT = CharacterGetObstacleEvent.Name;
    public const string CHARACTER_RESURRECTION_EVT = CharacterResurrectionEvent.Name;
    public const string CHARACTER_STATE_CHANGE_EVT = CharacterStateChangeEvent.Name;
    public const string GROUND_DRIVER_EVNET = GroundDriverEvent.Name;
    public const string MODEL_LEVEL_COMPLETE_EVT = ModelLevelCompleteEvent.Name;
}
