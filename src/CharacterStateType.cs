/// <summary>Movement state of a character: lane running or following a spline road.</summary>
public enum CharacterStateType
{
    Running = 0,
    SplineRun = 1,
}
