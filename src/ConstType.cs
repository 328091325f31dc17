public class ConstType {
    public const string WIN_SPRTENAME = "sl_shengli";
    public const string LOSE_SPRITENAME = "sl_shibai";
    public const string PERMANENT_PHYSICAL = "永久体力";
}

/// <summary>Where a dialogue may be triggered; the values are TalkShowType's.</summary>
public enum GameCommonTalkTriggerPointID { 主界面触发点 = 0, 选关界面触发点 = 1, 游戏中触发点 = 2 }
