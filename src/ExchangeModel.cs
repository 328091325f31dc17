/// <summary>
/// Bundles an exchange's target item, debris item, count and repeat flag.
/// </summary>
public class ExchangeModel
{
    public Item exchangeItem;
    public Item debrisItem;
    public int exchangeNum;
    public bool isExchangeAgain;

    public ExchangeModel()
    {
    }
}
