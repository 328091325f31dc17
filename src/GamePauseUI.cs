using UnityEngine;

/// <summary>
/// The pause screen of a run and of a level (GamePausePanel): go on with the game, or leave it for the menu
/// through the leave-the-run confirmation (BackMenuUI), as the boss event's pause screen does.
/// </summary>
public class GamePauseUI : MonoBehaviour
{
    const string Name = "GamePausePanel";

    public void ContinueGame()
    {
        UIManager.instance.HidePanel(Name, false);
        LTUIInterface.instance.ResumeGame();
    }

    public void OnMenu()
    {
        BackMenuUI.Show(delegate(bool result)
        {
            if (result) UIManager.instance.HidePanel(Name, false);
        });
    }

    public void OnClose()
    {
        ContinueGame();
    }
}
