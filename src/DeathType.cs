/// <summary>How a character died: on the road (revive in place) or by falling off it.</summary>
public enum DeathType
{
    普通陆地死亡 = 0,
    掉落死亡 = 1,
}

/// <summary>Which move lets the runner pass an obstacle: none (普通), a jump (上跳) or a roll (下滑).</summary>
public enum TriggerType
{
    普通 = 0,
    上跳 = 1,
    下滑 = 2,
}

/// <summary>What an NPC racer does at an obstacle: steer around it (普通) or pick up items (道具).</summary>
public enum AIType
{
    普通 = 0,
    道具 = 1,
}
