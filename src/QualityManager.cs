/// <summary>Graphics quality: low on a low device (SDKManager.lowDevice), read by the run to cut effects and pools.</summary>
public class QualityManager
{
    public static bool isLow
    {
        get { return SDKManager.instance != null && SDKManager.instance.lowDevice; }
    }
}
