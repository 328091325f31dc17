/// <summary>
/// Plain store entry data, defaulting to count 100 and itemId 1.
/// </summary>
public class StoreItemModel
{
    public string iconName = "";
    public string price = "";
    public int count = 100;
    public int itemId = 1;
    public float disount = 0;
    public string desc;
    public string type = "";
}
