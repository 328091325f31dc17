/// <summary>
/// Stat levels for one weapon level, stored under the id that WeaponAttr.Levels refers to. EMPTY is
/// the all-zero fallback for missing entries, and Init does nothing.
/// </summary>
public class WeaponLevelAttr
{
	public int id = 0;
    public int powerLevel = 0;
    public int projectileLevel = 0;
    public int critLevel = 0;
	public int upgradePayItemId = 0;

    public void Init()
    {
    }

    public static WeaponLevelAttr EMPTY = new WeaponLevelAttr()
    {
        id = 0,
        powerLevel = 0,
        projectileLevel = 0,
        critLevel = 0,
    };
}
