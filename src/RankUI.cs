using UnityEngine;

/// <summary>The rank screen ("RankPanel"): the player's best score and the rank list from RankManager.</summary>
public class RankUI : MonoBehaviour
{
    public const string Name = "RankPanel";
    public static RankUI instance;
    public UILabel labBestScore;
    public UILabel labRankList;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GetGameRank();
        if (PlayerPrefs.GetInt("firstOpenRank", 0) == 0) Invoke("AskNickname", 0f);
    }

    // Until a nickname is given (UpdateNicknameUI sets firstOpenRank), the page asks for one on top of itself.
    void AskNickname()
    {
        UIManager.instance.ShowPanel("UpdateNicknamePanel", (int)-transform.localPosition.z + 1);
    }

    public void GetGameRank()
    {
        if (labBestScore != null) labBestScore.text = ((int)RankManager.instance.MaxScore).ToString();
        RankManager.instance.GetGameRank(ShowRank);
    }

    void ShowRank()
    {
        if (labRankList == null || RankManager.instance.rankUsersInfo == null) return;
        string text = "";
        AldeniaUserInfo[] users = RankManager.instance.rankUsersInfo;
        for (int i = 0; i < users.Length; i++)
        {
            if (users[i] != null) text += (i + 1) + ". " + users[i].nickName + "  " + users[i].score + "\n";
        }
        labRankList.text = text;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(Name, false);
    }
}
