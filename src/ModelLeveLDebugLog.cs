/// <summary>
/// Sends debug logs by enum id: the first argument is true for page logs and false for button logs.
/// </summary>
public class ModelLeveLDebugLog {
    public static void SendButtonLog(ModelLevelButtonID btnId, string param = "") {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, param);
    }

    public static void SendPageLog(ModelLevelPageID pageId) {
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId, "");
    }
}
