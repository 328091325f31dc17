/*
 * Opens and hides the KefuView panel. Show logs an error line and passes 2000 to ShowPanel, the
 * open button calls the SDK's openKefu, and OnClose delegates to OnClickClose.
 */
using UnityEngine;

public class KefuView : MonoBehaviour
{
    public const string Name = "KefuView";
    public static void Show()
    {
        Debug.LogError("KefuView Show");
        //获取界面层级，加载界面
        UIManager.instance.ShowPanel(KefuView.Name, 2000);
    }

    public void OnClickOpenKefu()
    {
	AldeniaManager.instance.aldeniaSDK.openKefu ();
    }
    public void OnClickClose()
    {
        UIManager.instance.HidePanel(KefuView.Name);
    }
    void OnClose()
    {
        OnClickClose();
    }
}
