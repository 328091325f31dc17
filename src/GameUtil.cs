/// <summary>Small game-wide helpers.</summary>
public class GameUtil
{
    private const string EnterPageKey = "EnterPage_";

    /// <summary>True until SaveEnterPage has been called for that page.</summary>
    public static bool isFirstEnterPage(string page)
    {
        return !PlayerUtils.HasKey(EnterPageKey + page);
    }

    public static void SaveEnterPage(string page)
    {
        PlayerUtils.Save(EnterPageKey + page, 1);
    }
}
