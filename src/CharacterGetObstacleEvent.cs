/// <summary>
/// Reports that a character touched an obstacle, carrying that obstacle's component and the
/// controller of the character involved, both stored as passed.
/// </summary>
public class CharacterGetObstacleEvent : GameEvent {
    public const string Name = "CHARACTER_GET_OBSTACLE_EVT";
    public ObstacleComponent obstacleComp;
    public CharacterControl playerControl;

    public CharacterGetObstacleEvent(ObstacleComponent obstacleComp, CharacterControl playerControl)
        : base(CharacterGetObstacleEvent.Name) {
        this.obstacleComp = obstacleComp;
        this.playerControl = playerControl;
    }
}
