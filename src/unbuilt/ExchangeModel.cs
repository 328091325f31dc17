
/// <summary>
/// Plain data record of two items, an exchange count and a flag.
/// </summary>
public class ExchangeModel
{
    public Item exchangeItem;
    public Item debrisItem;
    public int exchangeNum;
    public bool isExchangeAgain;
}
