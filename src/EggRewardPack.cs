/*
 * Holds one serializable egg reward: Parse turns the comma-separated content string into cloned
 * items, and getItems returns them shuffled. Parse adds to the list without clearing it, so each
 * call adds its entries again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
[Serializable]
public class EggRewardPack {
    public int itemId;
    public string content;

    public List<Item> items = new List<Item>();

    public List<Item> getItems()
    {
        // The list is shuffled in place with ten random swaps, and the same list object is
        // returned, not a copy.
        int num = items.Count;
        for (int i = 0; i < 10; i++)
        {
            int a = UnityEngine.Random.Range(0, num);
            int b = UnityEngine.Random.Range(0, num);
            Item t = items[a];
            Item c = items[b];
            items[a] = c;
            items[b] = t;
        }
        return items;
    }

    public void Parse()
    {
        string[] terms = content.Split(',');
        int len = terms.Length;
        string term = "";
        int id = -1;
        int i = 0;
        for (i = 0; i < len; i++)
        {
            term = terms[i];
            string[] sp = term.Split('_');
            // Each term is "id_count_level". For example "5_10_2" clones item 5 with count 10 and
            // level 2. A term whose id does not parse or is zero or less is skipped.
            if (int.TryParse(sp[0], out id) && id > 0)
            {
                int count = 0;
                // A count or level that fails to parse is left at 0 by TryParse.
                int.TryParse(sp[1], out count);
                Item item = ItemManager.instance.CloneItem(id, count);
                int level = 0;
                int.TryParse(sp[2], out level);
                item.Level = level;
                this.items.Add(item);
            }
        }
    }
}
