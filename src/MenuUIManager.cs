/*
 * Keeps references to menu panels and shows or hides them by toggling SetActive. The static self
 * is only assigned in Start, so it stays null until this component's first frame.
 */
using UnityEngine;
using LitJson;

public class MenuUIManager : MonoBehaviour
{
    public static MenuUIManager self;

    public GameObject MenuUI;
    public GameObject SelectRoleUI;
    public GameObject UpgradeUI;
    public GameObject UpgradeMaxUI;
    public GameObject ExitUI;
    private void Start() 
    {
        self = this;
    }

    private void Update() 
    { 
    
    }

    public void ShowPanel(GameObject obj) {
        obj.SetActive(true);
    }
    public void HidePanel(GameObject obj) {
        obj.SetActive(false);
    }

    void ShowUpgradeMaxUI()
    {
        ShowPanel(UpgradeMaxUI);
        // Calls any method named Flush on the panel's scripts after showing it; SendMessage logs
        // an error if no script has one.
        UpgradeMaxUI.SendMessage("Flush");
    }

    void CloseUpgradeMaxUI()
    {
        HidePanel(UpgradeMaxUI);
    }
}
