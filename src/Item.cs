/// <summary>
/// One kind of item of the player: its id, how many are owned and at which level, and how it is
/// shown. Public fields and a plain constructor, so configs can carry it.
/// </summary>
public class Item
{
    public int itemId;
    public int Count;
    public int Level;
    public string name;
    public string spriteName;
    public string tag;
    public string description;
    /// <summary>Pay-config id of the item's price.</summary>
    public int price;

    internal Item Clone()
    {
        return (Item)MemberwiseClone();
    }
}
