/*
 * Sets up the activity panel when it is enabled. It shows or hides the reward centre from the
 * SDK's IsCM flag and shows the player's uid if there is one. Its button handlers each open a
 * panel or an SDK view.
 */
using UnityEngine;

public class ActivityUI : MonoBehaviour {

    public GameObject rewardCenter;
    public UILabel uidLabel;

	// Use this for initialization
	void Start () {
	
	}
    void OnEnable()
    {
        // The reward centre is visible only when IsCM returns false.
        rewardCenter.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
        string uid = AldeniaManager.instance.aldeniaSDK.getUid();
        // A null or empty uid clears the label instead of showing only the prefix.
        if (uid!=null && uid != "")
            uidLabel.text = "游戏编号:" + uid;
        else
            uidLabel.text = "";
    }

    // Update is called once per frame
    void Update () {
	
	}


    public void ShowWheelPanel()
    {
        OpenEggUI.Show(OpenEggFrom.ACITIVITY);
    }
    public void ShowExchangeCodePanel()
    {
        UIManager.instance.ShowPanel("InputCodeView");
    }

    public void ShowExchangeCenter() 
    {
        UIManager.instance.ShowPanel("ToyExchangePanel");
    }

    public void ShowAwardRankPanel() 
    {
        SDKManager.instance.sdkInstance.ShowRank("RankPanel");
    }
	
	public void ShowAcceptAwardCenter()
	{
        AldeniaManager.instance.aldeniaSDK.openOldRank("", "reward");
	}
	public void OnClose()
	{
		UIManager.instance.HidePanel("ActivityPanel", false);
	}
	
}
