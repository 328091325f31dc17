/// <summary>VIP button ids; the values share the ButtonID numbering.</summary>
public enum VIPButtonID { VIP_PANEL_BUY = 52 }

/// <summary>The VIP pets shown on the pet board: the first is the first pet (31).</summary>
public enum VIPBoadID { VIP_BOAD_PET_LISHANSHAO = 31, VIP_BOAD_PET_CELINA = 32 }

public class VIPDebugLog {
    public static void SendButtonLog(VIPButtonID btnId, string param = "") {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, param);
    }
}
