/*
 * Serializable guide state. Show puts the skill manager into guide mode for the current rider and
 * starts slow-time tracking.
 */
using UnityEngine;


[System.Serializable]
public class GuidUI {

    private int countOfShowTime = 0; 
    public void InitShowCount()
    {
        countOfShowTime = 0;
    }

    public GameObject rlContent;
	
    public string []ShowMessage;
    public UILabel labMsg;
    public bool isTimeSlow = false;

    //使用天赐坐骑
    public GameObject rlSkill;
    public UISprite spLogo;
    public float startTime;

    public void InitHasGuid()
    {
    }

    public void Show(bool show = true)
    {
        if(show)
        {
            GameRunUI.instance.mUISkillManager.Reset(true, 0);
            isTimeSlow = true;
            // startTime comes from time since level load, so it restarts with each level.
            startTime = Time.timeSinceLevelLoad;
        }
    }
}
