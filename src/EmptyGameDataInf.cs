/*
 * Fallback UIInf used when no game UI has been registered. showNotePanel only logs an error,
 * alerts and ShowPanel do nothing, and getPanel returns null.
 */
using UnityEngine;

public class EmptyGameDataInf : UIInf {

    public void showNotePanel(NOTE_FROM from, NOTE_REASON reason, string data = "") {
        Debug.LogError("这里需要显示提示框");
    }

    public void ShowAlertTip(string message) {
    }

    public void ShowPanel(string panelName, int depth = 0) {
    }

    public GameObject getPanel(string panelName) {
        return null;
    }
}
