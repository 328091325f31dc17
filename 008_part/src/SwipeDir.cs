/// <summary>Direction of a swipe read by CharacterControl.AnalyzeSwipe.</summary>
public enum SwipeDir
{
    None = 0,
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4,
}

/// <summary>The lane the runner stands in.</summary>
public enum Position
{
    Left = -1,
    Middle = 0,
    Right = 1,
}
