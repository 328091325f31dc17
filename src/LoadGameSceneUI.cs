/*
 * Loading-screen script. On enable it resets the bar, hides the map and shows one random tip.
 * Unless the load returns to the menu, it also resets the ride for the first counted run, sets up
 * the next boss red-packet award and sends an entry log for modes 4 and 5. Each frame the bar
 * shows the larger of a slow fake timer and the real level-load progress, clamped to 0–1.
 */
using UnityEngine;

public class LoadGameSceneUI : MonoBehaviour
{
    public UISlider progressBar;
    public Transform particle;
    public UILabel[] tipLabels;
    float uptime = 0;
    float targetProgress;
    float progress;
    void OnEnable()
    {
        SetProgress(0);
        if(UIMapManager.instance != null)
        {
            UIMapManager.instance.Hide();
        }
        uptime = 0;
        progress = targetProgress = 0f;

        int n = tipLabels.Length;
        for(int i=0; i<n; i++)
        {
            tipLabels[i].gameObject.SetActive(false);
        }
        // Random.Range with int arguments excludes the upper bound, so index is 0, 1 or 2, and
        // tipLabels needs at least three entries.
        int index = Random.Range(0, 3);
        tipLabels[index].gameObject.SetActive(true);
		if (!LTUIInterface.instance.isGotoMenuScene)
        {
            if (GameDataManager.getVali(DataController.dataKey_gameModelTimes) == 1)
            {   
                //新手教学
                GameDataManager.setVal(DataController.dataKey_internal_rideIndex_Id, -1);
            }
            //设置下一个boss红包有没有
            ActivityManager.Instance.nextBossRPAward(true);
            //进入场景打点
            int modelId = GameDataManager.getVali(DataController.dataKey_gamemodel_id);
            if(modelId == 4)
            {
                int level = GameDataManager.getVali((G_DataType)125);
                AldeniaManager.instance.logSender.SendTmpLog(101, level, ActivityManager.Instance.IsBossActivity?1:0, null);
            }
            else if (modelId == 5)
            {               
                AldeniaManager.instance.logSender.SendPageLog(false, "飞行模式", "飞行模式", "");
            }
        }
		// The menu flag is cleared after use, so it affects only the one load that follows it.
		LTUIInterface.instance.isGotoMenuScene = false;
    }

    void Start()
    {
        uptime = 0;
    }

    
    void Update()
    {
        // Real progress wins whenever it is ahead of the fake timer.
        targetProgress = Mathf.Clamp01(Mathf.Max(uptime, LTUIInterface.instance.GetLevelLoadProgress()));
        if (uptime < 0.8f)
        {
            // uptime rises by 0.1 per second and stops once it reaches 0.8, so the bar creeps to
            // about 80% within about eight seconds even if real loading lags.
            uptime += Time.deltaTime * 0.1f;
        }
        
        progress = targetProgress;
        SetProgress(progress);
    }
    void OnDisable()
    {
        // Leaves the bar full when the screen is disabled.
        progressBar.value = 1f;
    }
	
	public void SetProgress(float p){
		progressBar.value = p;
		// Moves the particle a fraction p of its remaining distance to x = 305, so it approaches
		// that bound but never passes it; for example x 105 with p 0.5 gives 205.
		if (particle.localPosition.x < 305) {
			particle.localPosition = new Vector3(particle.localPosition.x + p * (305 - particle.localPosition.x), particle.localPosition.y, particle.localPosition.z);
		}
    }


}
