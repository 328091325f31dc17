/// <summary>
/// SDK kinds as fixed integer codes, with None as zero.
/// </summary>
public enum SDKType
{
    None = 0,
    Qihoo = 1,
    Baidu = 2,
    WanDouJia = 3,
    QQ = 4,
    PPS = 5,
}
