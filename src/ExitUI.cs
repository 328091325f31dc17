/*
 * A quit prompt: confirm exits the application, and cancel or close hides the panel.
 */
using UnityEngine;

public class ExitUI : MonoBehaviour
{
    public void OnSure()
    {
        Application.Quit();
    }


    public void OnCancel()
    {
        UIManager.instance.HidePanel("ExitGamePanel");
    }

    public void OnClose()
    {
        OnCancel();
    }
}
