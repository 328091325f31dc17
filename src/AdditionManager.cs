/*
 * Sums the bonuses of what the player currently uses into coin, score, prop-time, speed and skill
 * values. On creation the "additionCfg" entries are loaded by id from the shipped or run-time
 * config, and a later write of that config reloads them. Each result is worked out fresh from the
 * current role level, skin, pet and rider levels and VIP level, so it follows the player's latest
 * choices. Apply sums the chosen field of each matching entry and applies it to the base value.
 */
using System.Collections.Generic;

/// <summary>
/// One bonus from the "additionCfg" config. Each kind has a type (NUMBIC adds the value, Rate adds
/// value percent) and a value.
/// </summary>
public class AdditionItem
{
    public int id;
    public string desc = "";
    public AdditionType coinAddType;
    public float coinAddValue;
    /// <summary>
    /// When the config omits it, the score bonus defaults to Rate, while the other types take the
    /// enum's default value.
    /// </summary>
    public AdditionType scoreAddType = AdditionType.Rate;
    public float scoreAddValue;
    public AdditionType propTimeType;
    public float propTimeValue;
    public AdditionType speedAddType;
    public float speedAddValue;
    public AdditionType skillCDType;
    public float skillCDValue;
    public AdditionType skillDurationType;
    public float skillDurationValue;
}

/// <summary>
/// Bonuses of what the player uses: the role's level, its skin, the pet's and the rider's level and
/// the VIP level. A result is (base + numbers) * (1 + rates / 100).
/// </summary>
public class AdditionManager
{
    const string Config_Name = "additionCfg";
    static AdditionManager _instance;
    readonly Dictionary<int, AdditionItem> additions = new Dictionary<int, AdditionItem>();

    public static AdditionManager instance
    {
        get
        {
            if (_instance == null) _instance = new AdditionManager();
            return _instance;
        }
    }

    private AdditionManager()
    {
        Load();
    }

    void Load()
    {
        List<AdditionItem> list = new List<AdditionItem>();
        // Passing false reads the run-time or shipped config rather than a user file. OnCfgUpdate
        // is registered so that a later write of this config reloads it.
        FileUtil.loadConfig(Config_Name, ref list, OnCfgUpdate, false);
        additions.Clear();
        if (list == null) return;
        // On a duplicate id, the later entry replaces the earlier one.
        foreach (AdditionItem item in list) additions[item.id] = item;
    }

    void OnCfgUpdate(string cfgName)
    {
        if (cfgName == Config_Name) Load();
    }

    public AdditionItem GetAddition(int id)
    {
        AdditionItem item;
        additions.TryGetValue(id, out item);
        return item;
    }

    int RoleAddition()
    {
        Item role = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
        RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(role.itemId, role.Level);
        return attr == null ? 0 : attr.additionId;
    }

    int SkinAddition()
    {
        // Returns 0 when no skin is held, no role data is found, or SelectedSkin falls outside
        // skinIds.
        if (!RoleManager.instance.HasSkin()) return 0;
        RoleAttr ra = RoleManager.instance.getRoleAttr(GameDataManager.getCurrentRoleId());
        if (ra == null || ra.SelectedSkin < 0 || ra.SelectedSkin >= ra.skinIds.Count) return 0;
        Skin skin = RoleManager.instance.getSkin(900 + ra.skinIds[ra.SelectedSkin]);
        return skin == null ? 0 : skin.additionId;
    }

    int PetAddition()
    {
        int petId = GameDataManager.getCurrentPetId();
        if (petId <= 0) return 0;
        PetLevelConfig cfg = PetManager.SharedPetManager().GetPetLevelConfig(petId, ItemManager.instance.GetItem(petId).Level);
        return cfg == null ? 0 : cfg.additionId;
    }

    int RiderAddition()
    {
        int riderId = GameDataManager.getCurrentRiderId();
        if (riderId <= 0) return 0;
        RiderLevelConfig cfg = RiderManager.instance.getRiderLevelCfg(riderId, ItemManager.instance.GetItem(riderId).Level);
        return cfg == null ? 0 : cfg.additionId;
    }

    int VipAddition()
    {
        // VIP level -1 is passed to getMessage when the player has VIP.
        VipMessage vm = VIPManager.HasVip() ? VIPManager.getMessage(-1) : null;
        return vm == null ? 0 : vm.additionId;
    }

    List<AdditionItem> Current(params int[] ids)
    {
        List<AdditionItem> list = new List<AdditionItem>();
        foreach (int id in ids)
        {
            AdditionItem item = GetAddition(id);
            // Ids with no config entry add nothing, so the 0 returned when a source gives no bonus
            // is dropped unless the config has an entry 0.
            if (item != null) list.Add(item);
        }
        return list;
    }

    List<AdditionItem> All()
    {
        // All five sources count toward coin, score, prop-time and speed.
        return Current(RoleAddition(), SkinAddition(), PetAddition(), RiderAddition(), VipAddition());
    }

    /// <summary>
    /// Chooses which type/value pair of an entry Apply sums.
    /// </summary>
    delegate void Pick(AdditionItem item, out AdditionType type, out float value);

    static float Apply(float baseValue, List<AdditionItem> items, Pick pick, int sign)
    {
        float num = 0, rate = 0;
        foreach (AdditionItem item in items)
        {
            AdditionType type; float value;
            pick(item, out type, out value);
            if (type == AdditionType.NUMBIC) num += value;
            else if (type == AdditionType.Rate) rate += value;
        }
        // Types other than NUMBIC and Rate are ignored. With sign 1, base 100, numbers 10 and
        // rates 20, the result is (100+10)*1.2 = 132. With sign -1, cool-down 10, numbers 2 and
        // rates 20, the result is (10-2)*0.8 = 6.4.
        float result = (baseValue + sign * num) * (1 + sign * rate / 100f);
        // Results below 0 are clamped to 0, for example when large negative bonuses apply.
        return result < 0 ? 0 : result;
    }

    public float CalcCoinResult(float baseValue)
    {
        return Apply(baseValue, All(), (AdditionItem a, out AdditionType t, out float v) => { t = a.coinAddType; v = a.coinAddValue; }, 1);
    }

    public float CalcScoreResult(float baseValue)
    {
        return Apply(baseValue, All(), (AdditionItem a, out AdditionType t, out float v) => { t = a.scoreAddType; v = a.scoreAddValue; }, 1);
    }

    public float CalcPropTimeResult(float baseValue)
    {
        return Apply(baseValue, All(), (AdditionItem a, out AdditionType t, out float v) => { t = a.propTimeType; v = a.propTimeValue; }, 1);
    }

    public float CalcSpeedAddResult(float baseValue)
    {
        return Apply(baseValue, All(), (AdditionItem a, out AdditionType t, out float v) => { t = a.speedAddType; v = a.speedAddValue; }, 1);
    }

    /// <summary>A copy of the skill with its owner's bonus: shorter cool-down, longer duration.</summary>
    public SkillV2 CalcSKillAddition(int skillId, OwnerType owner)
    {
        SkillV2 skill = SkillConfigManager.getSkill(skillId).Clone();
        // Only the owner's source and VIP count here. Rider and PLAYER pick their own source, any
        // other owner takes the pet's, and the skin is never included.
        int id = owner == OwnerType.Rider ? RiderAddition() : owner == OwnerType.PLAYER ? RoleAddition() : PetAddition();
        List<AdditionItem> items = Current(id, VipAddition());
        // A sign of -1 makes the bonuses shorten the cool-down, while the duration grows with a
        // sign of 1.
        skill.cdTime = Apply(skill.cdTime, items, (AdditionItem a, out AdditionType t, out float v) => { t = a.skillCDType; v = a.skillCDValue; }, -1);
        skill.duration = Apply(skill.duration, items, (AdditionItem a, out AdditionType t, out float v) => { t = a.skillDurationType; v = a.skillDurationValue; }, 1);
        return skill;
    }
}
