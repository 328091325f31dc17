/// <summary>
/// Forwards pet debug logs to AldeniaManager's sender, flagging page views true and button presses
/// false.
/// </summary>
public class PetDebugLog {
    public static void SendButtonLog(PetButtonID btnId, string param = "") {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, param);
    }

    public static void SendPageLog(PetPageID pageId) {
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId, "");
    }
}
