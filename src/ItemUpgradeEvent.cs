/// <summary>Sent by ItemManager when an item's level is set.</summary>
public class ItemUpgradeEvent : GameEvent
{
    public const string name = "ItemUpgradeEvent";
    public const string EventName = name;
    public ItemID itemId;

    public ItemUpgradeEvent(int itemId) : base(name)
    {
        this.itemId = (ItemID)itemId;
    }
}
