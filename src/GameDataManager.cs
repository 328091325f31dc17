using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Game-wide values by G_DataType key, kept through PlayerUtils (key "G_DATA_" + number) so the
/// menus, the run and the next start see the same value. A value set as a number may be read as
/// a string and the other way round. Also the run's spent items and the current channel.
/// </summary>
public class GameDataManager
{
    private const string KeyPrefix = "G_DATA_";
    // Values of the run that ResetInGame clears.
    private static readonly G_DataType[] RunKeys =
    {
        G_DataType.SingleCoin, G_DataType.S_SCORE, G_DataType.D_DISTANCE, G_DataType.CurResurrectionCount,
        G_DataType.RED_PAPER, (G_DataType)PickUpType.BOX, (G_DataType)PickUpType.HuiShou,
        G_DataType.PickObstcleData, G_DataType.DistanceBehind, G_DataType.GameLevelProgress,
        G_DataType.FishMonsterChaseScore, G_DataType.UserKillBossNumber, G_DataType.TelChargeActivity,
    };
    // Keys whose readers take a negative value for "none" (a normal run and not a level, no last game code,
    // no pop-up queued, no pet egg held, no rider chosen): unset, they read -1.
    private static readonly G_DataType[] NoneKeys =
    {
        G_DataType.CURLEVEL, G_DataType.KEY_MODEL_LEVEL_NEXT, G_DataType.LAST_GAME_CODE,
        G_DataType.FrontPopupPanel, G_DataType.PetEggIndex, G_DataType.CUR_RIDER_ID,
    };
    private static readonly Dictionary<int, Item> costItems = new Dictionary<int, Item>();
    private static GameChannel currentChannel = GameChannel.Pure;

    public static bool CurrentGaming;
    public static bool HasEnterLevelMode;

    /// <summary>Values live in PlayerUtils: nothing to load.</summary>
    public static void Initialize()
    {
    }

    /// <summary>Clears the values of one run and the items it spent.</summary>
    public static void ResetInGame()
    {
        foreach (G_DataType key in RunKeys)
        {
            setVal(key, 0);
        }
        costItems.Clear();
        DynamicData.RunDistance = 0;
        DynamicData.RunScore = 0;
        DynamicData.RunTime = 0;
        DynamicData.UsePropTime = 0;
    }

    private static string Key(G_DataType key)
    {
        return KeyPrefix + (int)key;
    }

    public static void setVal(G_DataType key, int value)
    {
        PlayerUtils.Save(Key(key), value);
        // The run's collected coins: the run screen refreshes its coin label on this event.
        if (key == G_DataType.SingleCoin) GameEventDispatcher.dispatcherEvent(new GameEvent("G_CollectionCoinEvent"));
    }

    public static void setVal(G_DataType key, double value)
    {
        PlayerUtils.Save(Key(key), value.ToString(CultureInfo.InvariantCulture));
    }

    public static void setVal(G_DataType key, string value)
    {
        PlayerUtils.Save(Key(key), value);
    }

    /// <summary>The value as int (a fraction cut off; unset, 0, or -1 for a key whose "none" is negative).
    /// fromSave is kept for callers: there is one store, the save.</summary>
    public static int getVali(G_DataType key, bool fromSave = true)
    {
        return (int)getVal(key);
    }

    public static int getVali(PickUpType key)
    {
        return getVali((G_DataType)key);
    }

    public static float getValf(G_DataType key)
    {
        return (float)getVal(key);
    }

    private static double getVal(G_DataType key)
    {
        double d;
        string s = PlayerUtils.GetString(Key(key), System.Array.IndexOf(NoneKeys, key) >= 0 ? "-1" : "0");
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
    }

    public static string getValstr(G_DataType key, bool fromSave = true)
    {
        return PlayerUtils.GetString(Key(key), "");
    }

    public static void addVal(G_DataType key, int value)
    {
        setVal(key, getVali(key) + value);
    }

    public static void addVal(PickUpType key, int value)
    {
        addVal((G_DataType)key, value);
    }

    public static int getCurrentRoleId()
    {
        int id = getVali(G_DataType.CUR_ROLE_ID);
        return id >= (int)ItemID.Role1 ? id : (int)ItemID.Role1;
    }

    public static int getCurrentRoleIndex()
    {
        return getCurrentRoleId() - (int)ItemID.Role1;
    }

    /// <summary>Pet item id; 0 or less when no pet is chosen.</summary>
    public static int getCurrentPetId()
    {
        return getVali(G_DataType.CUR_PET_ID);
    }

    /// <summary>0 for the first pet (item 31), -1 for none.</summary>
    public static int getCurrentPetIndex()
    {
        int id = getCurrentPetId();
        return id >= (int)ItemID.Pet_Min ? id - (int)ItemID.Pet_Min : -1;
    }

    public static int getCurrentRiderId()
    {
        return getVali(G_DataType.CUR_RIDER_ID);
    }

    /// <summary>0 for the first rider (item 930), -1 for none.</summary>
    public static int getCurrentRiderIndex()
    {
        int id = getCurrentRiderId();
        return id >= (int)ItemID.Rider_Min ? id - (int)ItemID.Rider_Min : -1;
    }

    /// <summary>No code of the game sets a snowboard any more: none (-1).</summary>
    public static int getCurrentSnowboardId()
    {
        return -1;
    }

    public static GameChannel getCurrentChannel()
    {
        return currentChannel;
    }

    public static void setCurrentChannel(GameChannel channel)
    {
        currentChannel = channel;
    }

    /// <summary>Counts an item spent in this run (merged per id).</summary>
    public static void addCostItem(ItemID itemId, int count)
    {
        Item item;
        if (costItems.TryGetValue((int)itemId, out item))
        {
            item.Count += count;
        }
        else
        {
            costItems[(int)itemId] = ItemManager.instance.CloneItem((int)itemId, count);
        }
    }

    public static Dictionary<int, Item> getCostItems()
    {
        return costItems;
    }
}
