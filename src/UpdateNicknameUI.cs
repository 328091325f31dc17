/*
 * Nickname entry dialog for the rank screen. The first edit clears the input and marks it as
 * edited. Confirm sends the text to the SDK only if it was edited and is non-empty; otherwise it
 * shows an alert. On a successful result the dialog hides and the rank panel is told by message to
 * reload the rank.
 */
using UnityEngine;

public class UpdateNicknameUI : MonoBehaviour {

	private bool isEditor = false;
    private bool closeable = false;
    public UILabel inputText;
	
	public void OnEditor() {
        if (!isEditor)
        {
            isEditor = true;
            inputText.text = "";
        }
    }
	

    public void OnClose()
    {
        UIManager.instance.HidePanel("UpdateNicknamePanel");
        RankUI.instance.OnClose();
    }

    public void OnConfirm()
    {
        string nickname = "";
        // Input that was never edited counts as empty, so the prefilled text is never submitted.
        if (isEditor)
        {
            nickname = inputText.text;
        }
        if (!string.IsNullOrEmpty(nickname))
        {

            // The flag is set before the SDK answers, so it stays set even if the update fails.
            PlayerPrefs.SetInt("firstOpenRank", 1);
            AldeniaManager.instance.aldeniaSDK.UpdateNickName(nickname, "", UpdateResult);
        }
        else
        {
            UIManager.instance.showAlertTip("昵称不能为空");
        }
    }


    /// <summary>
    /// On false nothing happens and the dialog stays open.
    /// </summary>
    public void UpdateResult(bool param)
    {
        if (param)
        {
            UIManager.instance.HidePanel("UpdateNicknamePanel");
            UIManager.instance.GetPanel("RankPanel").SendMessage("GetGameRank");
        }
    }
}
