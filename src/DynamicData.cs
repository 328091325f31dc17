/// <summary>The live values of the current run; the run adds to them each frame and resets them.</summary>
public static class DynamicData
{
    public static float RunDistance;
    public static float RunScore;
    public static float RunTime;
    public static float UsePropTime;
}
