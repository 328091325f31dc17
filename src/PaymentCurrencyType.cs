// Currency of a price note; the values are AnnotateType's (Money 1, Diamond 2, Coin 3).
public enum PaymentCurrencyType { Empty = 0, RMB = 1, Diamond = 2, Coin = 3 }

/// <summary>Analytics action ids sent with pay-intent logs.</summary>
public enum LogConst { Get_wing_or_Pet_Action_1160 = 1160 }
