/*
 * Fills one leaderboard row from an AldeniaUserInfo, showing a null name or score as empty text.
 * Ranks 1 to 3 show a ph_ sprite with the number label hidden, and other ranks show only the
 * number.
 */
using UnityEngine;

public class CompetitionItem : MonoBehaviour {
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel scoreLabel;
    public UISprite rankSP;
    public void setData(AldeniaUserInfo data)
    {
        rankLabel.text = "" + data.rank;
        nameLabel.text = data.nickName?? "";
        scoreLabel.text = data.score?? "";
        // For rank 5, say, getRankSprite turns the label back on and returns TNMlittleRound, but
        // the else branch below then hides the sprite, so only the number shows.
        rankSP.spriteName = getRankSprite(data.rank);

        if (data.rank==1)
        {
            rankLabel.gameObject.SetActive(false);
            rankSP.spriteName = "ph_1";
        }
        else if (data.rank == 2)
        {
            rankLabel.gameObject.SetActive(false);
            rankSP.spriteName = "ph_2";
        }
        else if (data.rank ==3)
        {
            rankLabel.gameObject.SetActive(false);
            rankSP.spriteName = "ph_3";

        }
        else
        {
            rankSP.gameObject.SetActive(false);
        }

    }
    string getRankSprite(int rank)
    {
        rankLabel.gameObject.SetActive(false);
        if (rank == 1) return "gold";
        else if (rank == 2) return "silver";
        else if (rank == 3) return "bronze"; 
        else
        { rankLabel.gameObject.SetActive(true); return "TNMlittleRound"; }
    }
}
