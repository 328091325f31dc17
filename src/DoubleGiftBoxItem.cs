/// <summary>
/// Plain record of a gift box's page id, type, show rate and show time.
/// </summary>
internal class DoubleGiftBoxItem
{
    public int pageId;
    public int giftType;
    public int showRate;
    public int showTime;

    public DoubleGiftBoxItem()
    {
    }
}
