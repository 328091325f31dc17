/// <summary>
/// Sent by ItemManager when a count changes; nums is the change (negative when items are used).
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
    public const string name = "ItemCountChangeEvent";
    public const string EventName = name;
    public ItemID itemId;
    public int nums;
    public bool isConsume;
    public bool needSendLog = true;

    public ItemCountChangeEvent(int itemId, int nums) : base(name)
    {
        this.itemId = (ItemID)itemId;
        this.nums = nums;
        isConsume = nums < 0;
    }
}
