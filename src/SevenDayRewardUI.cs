/*
 * Runs a daily login reward panel. Awake loads the reward config into a dictionary keyed by
 * position, sets the static self reference and shows the guide button when isShowGuid allows it.
 * Each time the panel is enabled, getLoginDay reads the stored login state, and Show highlights
 * the current day's item if today is not yet claimed. OnSure records the claim, hides the panel,
 * grants that day's item and then calls InitAd, which skips the ad while guiding. The PlayerPrefs
 * string holds the day of month, the login day and a claimed flag.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class SevenDayRewardUI : MonoBehaviour {
	public GameObject[] items;
	
	private int loginDay = 1;
	private bool isGet = true;
    private string _Name = "DayRewardConfig";
	
	private Dictionary<int,SevenDayReward> m_SevenDayReward = new Dictionary<int, SevenDayReward>();
	public static SevenDayRewardUI self;

    public LUIGuidItemUI mBtnStartGuidStep;
    private bool isGuiding;

	void Awake() {
        LoadConfig();
		self = this;
        isGuiding = isShowGuid();
        if (isGuiding)
        {
            mBtnStartGuidStep.Show();
            mBtnStartGuidStep.spShader.gameObject.SetActive(false);
        }
        GameUtil.SaveEnterPage("SevenDayReward");
	}

    private void LoadConfig()
    {
        List<SevenDayReward> d = new List<SevenDayReward>();
        FileUtil.loadConfig<List<SevenDayReward>>(_Name, ref d, OnCfgLoad, false);

        int length = d.Count;
        for (int i = 0; i < length; i++)
        {
            SevenDayReward data = d[i];
            data.Init();
            // Keys are list positions starting at 0, so day n reads key n-1 in OnSure.
            m_SevenDayReward.Add(i, data);
        }
    }

    private void OnCfgLoad(string _name)
    {
        if (_name == _Name)
        {
            LoadConfig();
        }
    }

	private SevenDayReward GetRewardInfo(int _id) {
		if (m_SevenDayReward.ContainsKey(_id)) {
			return m_SevenDayReward[_id];
		}
		return null;
	}

    private bool isShowGuid()
    {
        return GameUtil.isFirstEnterPage("SevenDayReward") && DataController.instance.ShowGuidProgress();
    }

	void OnEnable() {
		Show();
	}

	public void Show () {
        getLoginDay ();
        if (isGet) {
        }else{
            items[loginDay -1].transform.FindChild("arrow").gameObject.SetActive(true);
            items[loginDay -1].transform.FindChild("background").GetComponent<UISprite>().spriteName = "seven_day_select_bg";
        }
    }

	void OnSure () {
		if(loginDay >5){
			loginDay =5;
		}
		// Stores today's day of month, the capped login day and claimed flag 1, so getLoginDay
		// treats today as claimed.
		PlayerPrefs.SetString ("loginDay",MD5Code.Encode( System.DateTime.Now.Day+"_"+loginDay+"_1"));
		PlayerPrefs.Save ();
		UIManager.instance.HidePanel("SevenDayReward",false);
		SevenDayReward data = GetRewardInfo(loginDay-1);
		Item item = ItemManager.instance.GetItem(data.ItemId);
		ItemManager.instance.AddItem (item.itemId,data.Count);
		UIManager.instance.showAlertTip ("获得" + data.Count + item.name);

        MusicManager.instance.PlayGetReward();
        // Invoke calls InitAd by name after 0.5 seconds.
        Invoke("InitAd", 0.5f);
	}

	private void getLoginDay(){
		// A missing key yields "-1_0_0": day -1 never matches today, so loginDay becomes 0+1=1 and
		// isGet becomes false.
		string stringValue = MD5Code.Decode(PlayerPrefs.GetString ("loginDay",MD5Code.Encode( "-1_0_0")));
		string[] splits = stringValue.Split('_');

        loginDay = int.Parse(splits[1]);
		if (int.Parse (splits [0]) != System.DateTime.Now.Day) {
			isGet =false;
			loginDay ++;
		}else{
            // On the same day, the third field is the claimed flag, which OnSure writes as 1.
            isGet = int.Parse(splits[2]) != 0;
		}
		if(loginDay > 5){
			loginDay =5;
		}
	}

	public void onGotNextModel(string id,GameObject obj){
		Object.Destroy (obj);
	}

    private void InitAd()
    {
        if (!isGuiding)
        {
            AldeniaManager.instance.aldeniaSDK.showInitAd();
        }
    }
}

public class SevenDayReward
{
    public int Id;
    public int ItemId;
    public int Count;

    public void Init()
    {
        
    }
}
