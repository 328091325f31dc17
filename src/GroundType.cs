/// <summary>Which roads GroundManager chains next.</summary>
public enum GroundType
{
    Normal = 0,
    Tutorial = 1,
    Boss = 2,
    Rainbow = 3,
}

/// <summary>
/// Spawn categories for SpawnManager.GetSpawnObject(type, id): 收集物 pickups, 障碍物 prefabs, 道具 props,
/// 道具赛道具 buffProps. The one-argument GetSpawnObject(type) uses the value as a prefabs index:
/// prefabs[0] is the gold coin (Gold, also 收集物), prefabs[1] the first stone block (Shikuai1).
/// </summary>
public enum SpawnType
{
    收集物 = 0,
    Gold = 0,
    障碍物 = 1,
    Shikuai1 = 1,
    道具 = 2,
    道具赛道具 = 3,
}
