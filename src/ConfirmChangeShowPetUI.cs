/*
 * Confirmation panel whose confirm button hides it and tells the CheckPetUI panel to
 * ChangeShowPet, and whose close button only hides it.
 */
using UnityEngine;

public class ConfirmChangeShowPetUI : MonoBehaviour {
    public static string Name = "ConfirmChangeShowPetPanel";

    public void OnConfirm()
    {
        UIManager.instance.HidePanel(Name,false);
        UIManager.instance.GetPanel(CheckPetUI.Name).SendMessage("ChangeShowPet");
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name,false);
    }
}
