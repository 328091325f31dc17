/// <summary>Direction of a swipe read by CharacterControl.AnalyzeSwipe; NPCRoadChecker casts
/// ObstacleComponent.GetMoveDir() (0 up, 1 down, 2 left, 3 right, 4 none) to it.</summary>
public enum SwipeDir
{
    Up = 0,
    Down = 1,
    Left = 2,
    Right = 3,
    None = 4,
}

/// <summary>The lane the runner stands in.</summary>
public enum Position
{
    Left = -1,
    Middle = 0,
    Right = 1,
}
