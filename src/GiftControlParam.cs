/// <summary>
/// Holds four integer gift display settings as public fields.
/// </summary>
public class GiftControlParam
{
    public int page;
    public int showtimes;
    public int probability;
    public int type;
}
