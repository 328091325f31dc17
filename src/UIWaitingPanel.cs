/*
 * Waiting indicator reached through static Show and Hide. Awake stores the instance, so Show opens
 * the panel first and then sets the message and cancel callback on it. OnClose hides the panel,
 * then runs the cancel callback if there is one.
 */
using UnityEngine;

public class UIWaitingPanel : MonoBehaviour {

	
	public UILabel labMessage;

    private const string Name = "WaitingPanel";

    private static UIWaitingPanel instance;

    private CallBack_Void OnCancelEvent;

    private void Awake()
    {
        instance = this;
    }

    public static void Show(string message, CallBack_Void onCancel)
    {
        UIManager.instance.ShowPanel(Name);
        instance.ShowPage(message, onCancel);
    }

    private void ShowPage(string message, CallBack_Void onCancel)
    {
        // The message label may be unassigned.
        if (labMessage != null)
        {
            labMessage.text = message;
        }

        OnCancelEvent = onCancel;
    }
	
	public static void Hide() {
		UIManager.instance.HidePanel(Name);
	}
	
	/// <summary>
	/// Compares the top panel's object name with the prefab name plus the "(Clone)" suffix Unity
	/// adds to instantiated copies.
	/// </summary>
	public static bool isShown() {
		
		return UIManager.instance.GetTopPanel().name == "WaitingPanel(Clone)";
	}

    public void OnClose()
    {
        Hide();

        if (OnCancelEvent != null)
        {
            OnCancelEvent();
        }
    }
}
