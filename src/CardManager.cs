/*
 * Holds the static list of reward cards loaded from the cardCfg config and draws random cards from
 * it. Initilize loads only while the list is empty, and the loader's upgrade callback reloads it.
 * Parse builds each entry's item from ItemManager, so item is filled before CardUI binds a card.
 * GetRandomCard draws one card weighted by rate, or several distinct cards uniformly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager{
	/// <summary>
	/// LoadCfg replaces the contents only when the loaded list is non-empty, so an empty load keeps
	/// the cards already held.
	/// </summary>
	static List<CardItem> items = new List<CardItem>();

    private const string CFG_NAME = "cardCfg";

    public static void Initilize()
    {
		if(items == null || items.Count == 0)
		{
			LoadCfg();
		}
    }

    static void LoadCfg()
    {
		List<CardItem> temps = new List<CardItem>();
        // OnCfgUpgradeResult is passed so that a later update of this config reloads the list.
        FileUtil.loadConfig<List<CardItem>>(CFG_NAME, ref temps, OnCfgUpgradeResult, false);

        if (temps.Count > 0)
        {
			int count = temps.Count;
			items.Clear();
			for(int i = 0; i < count; i++)
			{
				CardItem card = temps[i];
				card.Parse();
				items.Add(card);
			}
        }
    }

	public static CardItem GetCard(int _id)
	{
		foreach(CardItem card in items)
		{
			if(card.itemId == _id)
			{
				return card;
			}
		}

		return null;
	}

    public static CardItem GetRandomCard(int notshowFragment = -1)
    {
        
        int count = items.Count;

        CardItem temp;
        // Rates act as percentages on a 0–100 roll, added up in list order. With rates 30, 50 and
        // 20 and a roll of 65, the running total goes 30, then 80, so the second card wins. If the
        // rates add up to less than the roll, the result is null.
        float randValue = Random.Range(0.0f, 100.0f);
        float factorTotal = 0.0f;
        for(int i = 0; i < count; i++)
        {
            temp = items[i];
            factorTotal += temp.rate;
            if(factorTotal >= randValue)
            {
                // A hit on the excluded fragment returns the entry before it (the last for the first).
                if (notshowFragment == temp.itemId)
                {
                    return items[(i + count - 1) % count];
                }
                return temp;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Draws uniformly from a shrinking copy of the list until nums cards are chosen. A rejected
    /// entry is removed so it is not drawn again, and an accepted one stays in the copy, so a
    /// repeat draw of it is rejected by the reuslts check.
    /// </summary>
    public static List<CardItem> GetRandomCard(int nums, List<int> exceptIds, int notshowFragment = -1)
    {
        List<CardItem> reuslts = new List<CardItem>();
		List<CardItem> temps = new List<CardItem>();
		temps.AddRange(items);
		int count = temps.Count;

        while (reuslts.Count < nums)
        {
			CardItem temp = temps[Random.Range(0, temps.Count)];
            // exceptIds is compared with the card id, but the fragment exclusion is compared with
            // itemId.
            if (exceptIds.Contains(temp.id) || reuslts.Contains(temp) || temp.itemId == notshowFragment)
            {
                temps.Remove(temp);
            }
            else
            {
                reuslts.Add(temp);
            }
        }

        return reuslts;
    }

    static void OnCfgUpgradeResult(string cfgName)
    {
        if (cfgName == CFG_NAME)
        {
            LoadCfg();
        }
    }

    /// <summary>
    /// Writes three all-zero entries as a starting config file.
    /// </summary>
    public static void CreateDefaultCfg()
    {
        List<CardItem> cfgs = new List<CardItem>();
        cfgs.Add(new CardItem());
        cfgs.Add(new CardItem());
        cfgs.Add(new CardItem());

        FileUtil.writeConfigToFile<List<CardItem>>(CFG_NAME, cfgs, false);
    }
}

[System.Serializable]
public class CardItem
{
    public int id = 0;
    public int itemId = 0;
    public int count = 0;

	public Item item = null;

	public float rate = 0.0f;

	/// <summary>
	/// Builds item from itemId and count through ItemManager; draws and bindings later read this
	/// item for display and rewards.
	/// </summary>
	public void Parse()
	{
		item = ItemManager.instance.CloneItem(itemId, count);
	}

	public CardItem(int _id, int _item, int _count, float _rate)
	{
		id = _id;
		itemId = _item;
		count = _count;
		rate = _rate;
	}

	public CardItem()
	{
	}
}
