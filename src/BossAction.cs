/// <summary>
/// Holds one boss attack step parsed from an underscore-separated string; the boss cycles through
/// these and reads attackCD and recoverTime.
/// </summary>
public class BossAction
{
    public int attackNum;
    public float attackCD;
    public float recoverTime;

    /// <summary>
    /// Expects "attackNum_attackCD_recoverTime", e.g. "3_1.5_2" gives 3, 1.5 and 2.
    /// </summary>
    public BossAction(string action)
    {
        // Fewer than three parts throws IndexOutOfRangeException, and any parts past the third are
        // ignored.
        string[] values = action.Split('_');
        attackNum = int.Parse(values[0]);
        attackCD = float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture);
        recoverTime = float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture);
    }
}
