/// <summary>
/// Log category codes as integers from 1 to 8, with 4 not used.
/// </summary>
enum SDKLogType
{
    死亡日志 = 1,
    消费日志 = 2,
    计费日志 = 3,
    产出日志 = 5,
    临时日志 = 6,
    点击日志 = 7,
    页面跳转日志 = 8
}
