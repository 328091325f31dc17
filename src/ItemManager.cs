using System.Collections.Generic;
using System.Text;

/// <summary>
/// The player's items. Kinds come from the "items" config (Resources/Configs/items, a list of Item:
/// name, sprite, tag, price, and a start Count and Level). Counts and levels are saved through
/// PlayerUtils under "itemNum&lt;id&gt;" and "itemLevel&lt;id&gt;", MD5Code-encoded: the keys that
/// DataController reads for old saves and checks ("itemNum106") to tell a current save.
/// Every change of a count dispatches an ItemCountChangeEvent, every change of a level an
/// ItemUpgradeEvent.
/// </summary>
public class ItemManager
{
    private const string CountKey = "itemNum";
    private const string LevelKey = "itemLevel";
    private static ItemManager mInstance;
    private readonly Dictionary<int, Item> items = new Dictionary<int, Item>();

    public static ItemManager instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ItemManager();
            }
            return mInstance;
        }
    }

    private ItemManager()
    {
        List<Item> kinds = null;
        FileUtil.loadConfig("items", ref kinds, null, false);
        if (kinds != null)
        {
            foreach (Item kind in kinds)
            {
                items[kind.itemId] = kind;
            }
        }
        foreach (Item kind in items.Values)
        {
            Load(kind);
        }
    }

    /// <summary>The live item of that id; an id without a config entry starts empty.</summary>
    public Item GetItem(int itemId)
    {
        Item item;
        if (!items.TryGetValue(itemId, out item))
        {
            item = new Item();
            item.itemId = itemId;
            item.name = "";
            item.spriteName = "";
            item.tag = "";
            item.description = "";
            items[itemId] = item;
            Load(item);
        }
        return item;
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int)itemId);
    }

    /// <summary>A copy of the item holding count instead of what the player owns.</summary>
    public Item CloneItem(int itemId, int count = 0)
    {
        Item item = GetItem(itemId).Clone();
        item.Count = count;
        return item;
    }

    /// <summary>Adds count (a negative count takes away).</summary>
    public void AddItem(int itemId, int count = 1)
    {
        ChangeCount(itemId, count);
    }

    public void AddItem(ItemID itemId, int count = 1)
    {
        ChangeCount((int)itemId, count);
    }

    /// <summary>Takes count away; refused (false, nothing taken) when fewer are owned.</summary>
    public bool UseItem(int itemId, int count)
    {
        if (GetItem(itemId).Count < count)
        {
            return false;
        }
        ChangeCount(itemId, -count);
        return true;
    }

    public bool UseItem(ItemID itemId, int count)
    {
        return UseItem((int)itemId, count);
    }

    public void SetItemCount(int itemId, int count)
    {
        ChangeCount(itemId, count - GetItem(itemId).Count);
    }

    /// <summary>Raises the level by levels.</summary>
    public void UpgradeItem(int itemId, int levels)
    {
        UpgradeItemTo(itemId, GetItem(itemId).Level + levels);
    }

    public void UpgradeItemTo(int itemId, int level)
    {
        Item item = GetItem(itemId);
        item.Level = level;
        Save(item);
        GameEventDispatcher.dispatcherEvent(this, new ItemUpgradeEvent(itemId));
    }

    public void UpgradeItemTo(ItemID itemId, int level)
    {
        UpgradeItemTo((int)itemId, level);
    }

    public List<Item> getItemsByTag(string tag)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in items.Values)
        {
            if (item.tag == tag)
            {
                list.Add(item);
            }
        }
        list.Sort((a, b) => a.itemId.CompareTo(b.itemId));
        return list;
    }

    /// <summary>Every known item owned or levelled, as "id_count_level" joined by ','.</summary>
    public string GetItemDataString()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Item item in items.Values)
        {
            if (item.Count == 0 && item.Level == 0)
            {
                continue;
            }
            if (sb.Length > 0)
            {
                sb.Append(',');
            }
            sb.Append(item.itemId).Append('_').Append(item.Count).Append('_').Append(item.Level);
        }
        return sb.ToString();
    }

    private void ChangeCount(int itemId, int delta)
    {
        Item item = GetItem(itemId);
        item.Count += delta;
        Save(item);
        GameEventDispatcher.dispatcherEvent(this, new ItemCountChangeEvent(itemId, delta));
    }

    // A saved count or level replaces the start value of the config.
    private static void Load(Item item)
    {
        item.Count = int.Parse(MD5Code.Decode(PlayerUtils.GetString(CountKey + item.itemId, MD5Code.Encode(item.Count.ToString()))));
        item.Level = int.Parse(MD5Code.Decode(PlayerUtils.GetString(LevelKey + item.itemId, MD5Code.Encode(item.Level.ToString()))));
    }

    private static void Save(Item item)
    {
        PlayerUtils.Save(CountKey + item.itemId, MD5Code.Encode(item.Count.ToString()));
        PlayerUtils.Save(LevelKey + item.itemId, MD5Code.Encode(item.Level.ToString()));
    }
}
