/// <summary>
/// Maps an SDKType to the matching SDKInstance subclass; any value without a case gets the base
/// SDKInstance with its default behaviour.
/// </summary>
public class SDKFactory
{
    public SDKInstance CreateSDKInstance(SDKType type)
    {
        switch (type)
        {
            case SDKType.Qihoo:
                return new QihooSDKInstance();
            case SDKType.Baidu:
                return new BaiduSDKInstance();
            case SDKType.WanDouJia:
                return new WandoujiaSDKInstance();
            case SDKType.QQ:
                return new QQSDKInstance();
            case SDKType.PPS:
                return new PPSSDKInstance();
            default:
                return new SDKInstance();
        }
    }
}
