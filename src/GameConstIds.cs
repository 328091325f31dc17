// Small id tables read by the 009 screens.
public class ItemConstant {
    public const int ID_DIAMOND = (int)ItemID.Diamond;
    public const int ID_COIN = (int)ItemID.Coin;
    public const int ID_GOLD_LOTTERY = (int)ItemID.SPECIAL_LOTTERY_TIKET;
}

public class CollectItemReason {
    public const int ReasonLottery = 15;
}

/// <summary>Shop entries priced by item id (SpecialItemIDs numbering).</summary>
public enum ShopItemID { Boss复活券x1 = 2020, 一次性红包cb_5 = 2030 }

/// <summary>Event names as GameEventDispatcher keys.</summary>
public class GameEventType {
    public const string ItemCountChangeEvent = "ItemCountChangeEvent";
    public const string ItemUpgradeEvent = "ItemUpgradeEvent";
    public const string OnRoleModelDownloadedEvent = "OnRoleModelDownloadedEvent";
}

public enum GameRunEvnName { 普通 = 0, 竞技赛 = 1 }

/// <summary>Dialogue trigger kinds; the values are TalkShowType's.</summary>
public enum TalkType { Main = 0, Map = 1, Battle = 2 }

public class SceneID {
    public const int SCENE_MENU = 1;
    public const int SCENE_LEVEL = 3;
}

public enum ModelModeStartCondition { NORMAL = 0, ACTIVITY = 1 }

public class GotoGameGuidConfig {
    public const int ORDIDARY_GAME = 0;
    public const int GUID_SHOW = 1;
}
