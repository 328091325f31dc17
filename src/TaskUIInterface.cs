/// <summary>Counts the task system reads from the game (implemented by TaskUIImp).</summary>
public interface TaskUIInterface
{
    int GetUnLockRoleNum();
    int GetUnLockPetNum();
    int GetUnLockRiderNum();
    int GetUnLockWeaponNum();
}

public class TaskSystemUtils
{
    /// <summary>"0,1,2" to {0,1,2}; entries that do not parse are left out.</summary>
    public static int[] stringToIntList(string str)
    {
        System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
        if (!string.IsNullOrEmpty(str))
        {
            foreach (string s in str.Split(','))
            {
                int v;
                if (int.TryParse(s, out v)) list.Add(v);
            }
        }
        return list.ToArray();
    }

    public static string intListToString(int[] list)
    {
        return string.Join(",", System.Array.ConvertAll(list, v => v.ToString()));
    }
}
