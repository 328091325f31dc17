using System.Collections.Generic;

/// <summary>Price (pay config id) of one egg kind opened from one place.</summary>
public class EggPriceConfig
{
    public OpenEggFrom from;
    public EggType eggType;
    public int payConfigId;
}

/// <summary>The "petRewardCfg" config: egg prices, the single-egg pool and the ten-egg packs.</summary>
public class PetRewardConfig
{
    public List<EggPriceConfig> prices = new List<EggPriceConfig>();
    /// <summary>Single-egg pool: "id_count_level_weight" terms separated by commas.</summary>
    public string normalItems = "";
    /// <summary>Ten-egg packs; the one whose itemId is the wanted item, else the first.</summary>
    public List<EggRewardPack> packs = new List<EggRewardPack>();
}

/// <summary>
/// Egg prices and rewards. A price set for the opening place wins over the one for Normal;
/// a single egg draws one item by weight; a ten-egg pack guarantees the wanted item.
/// </summary>
public class PetRewardManager
{
    const string Config_Name = "petRewardCfg";
    static PetRewardManager instance;
    PetRewardConfig mConfig = new PetRewardConfig();

    public static PetRewardManager SharedPetRewardManager()
    {
        if (instance == null)
        {
            instance = new PetRewardManager();
        }
        return instance;
    }

    private PetRewardManager()
    {
        Load();
    }

    void Load()
    {
        FileUtil.loadConfig(Config_Name, ref mConfig, OnCfgUpdate, false);
        if (mConfig == null) mConfig = new PetRewardConfig();
        foreach (EggRewardPack pack in mConfig.packs)
        {
            pack.items.Clear();
            pack.Parse();
        }
    }

    void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Config_Name) Load();
    }

    public int GetEggPrice(OpenEggFrom from, EggType type)
    {
        int price = 0;
        foreach (EggPriceConfig p in mConfig.prices)
        {
            if (p.eggType != type) continue;
            if (p.from == from) return p.payConfigId;
            if (p.from == OpenEggFrom.Normal) price = p.payConfigId;
        }
        return price;
    }

    public Item GetNormalItems(OpenEggFrom from)
    {
        string[] terms = mConfig.normalItems.Split(',');
        int total = 0;
        foreach (string t in terms) total += Weight(t);
        int roll = UnityEngine.Random.Range(0, total);
        foreach (string t in terms)
        {
            int w = Weight(t);
            if (roll < w)
            {
                string[] sp = t.Split('_');
                Item item = ItemManager.instance.CloneItem(int.Parse(sp[0]), int.Parse(sp[1]));
                item.Level = int.Parse(sp[2]);
                return item;
            }
            roll -= w;
        }
        return null;
    }

    static int Weight(string term)
    {
        string[] sp = term.Split('_');
        int w = 0;
        if (sp.Length > 3) int.TryParse(sp[3], out w);
        return w;
    }

    public EggRewardPack getEggPackage(OpenEggFrom from, int itemId)
    {
        foreach (EggRewardPack pack in mConfig.packs)
        {
            if (pack.itemId == itemId) return pack;
        }
        return mConfig.packs.Count > 0 ? mConfig.packs[0] : new EggRewardPack();
    }
}
