/*
 * Configuration for one weapon, read from config data. After Init, Levels maps each weapon level
 * to a level-attribute id parsed from levelAttrStr; until Init runs, Levels is null.
 */
using System.Collections.Generic;

public class WeaponAttr
{
	public int weaponId = 0;
    public int order = 0;
	public int maxLevel = 0;
    public int minLevel = 0;
    public string levelAttrStr = "1";
	public string shownLogo = "";
	public int unlockPayItemId = 0;
    public int quickUpgradePayItemId = 0;

	public string desc;

	List<int> levels;
    public List<int> Levels
    {
        get
        {
            return levels;
        }
    }

    public void Init()
    {
        // levelAttrStr holds underscore-separated ids, one per level starting at level 1; "3_7_9"
        // gives Levels [3, 7, 9]. int.Parse throws on any non-numeric part.
        string[] levelStrs = levelAttrStr.Split('_');
        int lvmax = levelStrs.Length;
        levels = new List<int>();
        foreach (var item in levelStrs)
        {
            levels.Add(int.Parse(item));
        }
    }

    /// <summary>
    /// WeaponManager returns this shared fallback for unknown ids. Its Levels is null unless Init
    /// is called on it, which GetWeaponLevelAttr checks for.
    /// </summary>
    public static WeaponAttr EMPTY = new WeaponAttr();
}
