/// <summary>Billing channel category of pay-intent logs.</summary>
public enum PayChannelCategory { 游戏内部计费 = 1, 运营商计费 = 2 }
