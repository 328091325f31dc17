/*
 * Holds one pet's settings. Init turns the comma-separated petLevelIdStrs into integers and
 * appends them to petLevelIds.
 */
using System;
using System.Collections.Generic;

public class Pet
{
    public int itemId = 31;

    public int unlockPayItemId = 20;
    public int quickPayItemId = 21;

    public List<int> petLevelIds;
    public int skillItemId;

    public string prefabName = "Players/Driver/Driver_1";

    public string petLevelIdStrs = "";
    public int maxLevel = 5;

    public void Init()
    {
        int pid = 0;
        int cnt = 0;
        var strs = petLevelIdStrs.Split(',');
        cnt = strs.Length;

        for (int i = 0; i < cnt; i++)
        {
            // Entries that do not parse are skipped. For example, "3,x,5" adds 3 and 5, and an
            // empty string adds nothing.
            if (int.TryParse(strs[i], out pid))
            {
                petLevelIds.Add(pid);
            }
        }
    }

    public void Save()
    {

    }
}
