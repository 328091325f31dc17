/// <summary>
///   面板类型
/// </summary>
public class PanelType
{
    //排行榜界面
    public const string Rank_UI = "RankUI";
}
