/// <summary>Skills that run on a character. Values 1-9 follow SkillTypeV2 (a pet's skill is petId+1).</summary>
public enum SkillType
{
    SPEEDUP = 1,
    FLY_BY_PET = 2,
    MAGNET = 3,
    GrowUp = 4,
    CLEANOBSTACLE = 5,
    OBSTACLE_TO_GOLD = 8,
    SHIELD = 9,
    RIDE_DRIVER = 10,
    FLY_BY_ITEM = 11,
    RIDE_TIGER = 12,
}

/// <summary>Who started the skill now running.</summary>
public enum SkillLauncher
{
    NONE = 0,
    PLAYER = 1,
    PET = 2,
    Driver = 3,
}

/// <summary>Power-ups placed on the road.</summary>
public enum PropSpawnType
{
    Magnet = 0,
    Flyer = 1,
    Shield = 2,
    PetItem = 3,
    GrowUp = 4,
    DriverTiger = 5,
}

/// <summary>Ride power-ups of the old rowing version.</summary>
public enum PowerUpItemType
{
    None = 0,
    Shark = 1,
    Dolphin = 2,
}

/// <summary>Mini-games inside a run.</summary>
public enum SpecialGameType
{
    CUT_MELON = 0,
}

/// <summary>A skill running on a character.</summary>
public class UsingSkillInfo
{
}
