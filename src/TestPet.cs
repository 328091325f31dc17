/*
 * Skill tutorial overlay. Each time it is enabled it shows a tip for 10 seconds, shows the click
 * hint panel and starts slowing global time. Update then lowers Time.timeScale each frame while
 * the slowdown flag is on. OnClose turns the flag off, restores timeScale to 1 and hides the
 * panel.
 */
using UnityEngine;

public class TestPet : MonoBehaviour {
    
    public static string Name = "TestPetPanel";
    public UILabel contentLabel;
    public GameObject textPanel;
    private Camera mainCamera;
	public GameObject clickTarget;
	public GameObject clickPanel;
    private bool isTimeSlow = false;
    private bool showClick; 
    private bool showTip;
    private float showTipTime;

    public static TestPet instance;
    public void Show()
    {
        UnityEngine.Debug.Log("Show");
        UIManager.instance.ShowPanel(Name);
    }

    void OnEnable() {
		instance=this;
        mainCamera = Camera.main;
	    ShowTip("点击小手指，可以释放技能，穿越障碍！",10);
        ShowClick();
        isTimeSlow = true;
	} 


    public bool IsTimeSlow
    {
        get
        {
            return isTimeSlow;
        }
        set
        {
            isTimeSlow = value;
        }
    }
	void Update () {
        // Time.deltaTime is scaled by timeScale, so each decrease gets smaller as the game slows.
        if (isTimeSlow && Time.timeScale > 0)
        {
            Time.timeScale -= Time.deltaTime / 3f;
        }

        if (showClick)
        {
			if (!clickPanel.activeSelf)clickPanel.SetActive (true);
        }

        // Counts the tip time down and hides the text panel once it drops below zero.
        if (showTip) {
            showTipTime -= Time.deltaTime;
            if (showTipTime < 0)
            {
                showTip = false;
                textPanel.SetActive(false);
            }
        }
	}
	
	
	/// <summary>
	/// Resets the global time scale before hiding, because the slowdown changed it for the whole
	/// game.
	/// </summary>
	public void OnClose() {
        isTimeSlow = false;
        Time.timeScale = 1;
        UIManager.instance.HidePanel(Name);
	}

	
	

	public void ShowClick() {
	   showClick=true;
       textPanel.SetActive(true);
	}
	
    public void ShowTip(string tipString,float time)
    {
        textPanel.SetActive(true);
        showTip = true;
        contentLabel.text = tipString;
        showTipTime = time;
    }

}
