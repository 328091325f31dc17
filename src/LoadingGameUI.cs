/*
 * Startup loading screen. After a delay it loads scene 1 asynchronously and drives the slider from
 * the load's progress. When the load is done it shows the task notice, model selection and slogan,
 * decides whether to open the seven-day reward panel, and then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LoadingGameUI : MonoBehaviour
{
	public float delay = 1f;
    public UISlider slider;
    public Transform particle;
    private AsyncOperation async;
    float uptime = 0;
    void Start()
    {
        uptime = 0;
        DevieceLogManager.instance.SendEnterGameStep();
        StartCoroutine(loadScene());
    }

   

    IEnumerator loadScene()
    {
        DevieceLogManager.instance.SendLoadingStart();
        // async stays null during the delay, so Update leaves the slider alone until loading
        // starts.
        yield return new WaitForSeconds(delay);
        async = Application.LoadLevelAsync(1);
        yield return async;

        OnGameLoaded();

        Destroy(gameObject);
    }
	
	void OnGameLoaded()
	{
		TaskNoticeUI.Show ();


        DevieceLogManager.instance.SendLoadingFinish();
		SelectModelUI.Show ();
        MusicManager.instance.PlaySlogen();

        if (ShowLoginDay())
        {
            // hasShownInitAD records whether the reward panel took this startup.
            DataController.hasShownInitAD = true;
            UIManager.instance.ShowPanel("SevenDayReward", 0);
        }
        else
        {
            DataController.hasShownInitAD = false;
        }

	}

    //需要展示登录天数否
    bool ShowLoginDay()
    {
        // The stored value splits on underscores; the default "-1_0_0" never matches a day of the
        // month, so a first run shows the panel.
        string s = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
        string[] sArr = s.Split('_');
        // Shows the panel when the stored day differs from today's day of the month, or when the
        // third field is 0; for example "12_3_1" on the 12th returns false.
        if(int.Parse(sArr[0]) != System.DateTime.Now.Day )
        {
            return true;
        }
        if (int.Parse(sArr[2]) == 0) return true;
        return false;
    }

    void Update()
    {
        if (async == null)
        {
            return;
        }
        uptime += Time.deltaTime * 0.1f;
        
        SetProgress(async.progress);
    }

    public void SetProgress(float p)
    {
        slider.value = p;
    }

   
}
