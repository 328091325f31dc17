/*
 * Shows gesture prompts during a tutorial and hides each one once the matching gesture is made.
 * ShowTutorial plays a swipe sound, stores the expected gesture in curGesture, clears inputGesture
 * and opens the prompt; inputGesture is public, and Update closes the prompt once it equals
 * curGesture. EndTutorial clears the tutorial state, records it in PlayerPrefs and game data, and
 * starts missions and level mode.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public bool isEnableInput;
    public bool isTutorial;
    public float slowTime = 1;
    public bool isTutorial_new = false;
    
    bool isShowUI;

    TutorialUI tutorialUI;
    public Gesture curGesture;

    [HideInInspector]
    public Gesture inputGesture;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        Debug.Log("TotoriaManager is Init.");
        if (UIManager.instance != null)
        {
            // The getter returns false, so isTutorial is false after Init whenever a UIManager
            // exists.
            isTutorial = IsTutorial;
        }
        if (UIManager.instance != null)
        {
            UIManager.instance.ShowPanel("TutorialPanel", 0);
        }
        GameDataManager.setVal(G_DataType.IS_TUTORIAL, isTutorial ? 1 : 0);
    }

    public bool IsTutorial
    {
        get
        {
            return false;
		}

        // Saves 1 or 0 under the IsTutorial key and flushes PlayerPrefs at once.
        set
        {
            PlayerPrefs.SetInt("IsTutorial", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void Update()
    {
        if (isShowUI)
        {
            // Matching resets inputGesture to NULL so the same gesture cannot close the next
            // prompt.
            if (inputGesture == curGesture)
            {
                inputGesture = Gesture.NULL;
                isShowUI = false;
                tutorialUI.Hide();
                isEnableInput = false;
            }
        }
    }

    public void ShowTutorial(Gesture gesture, GameObject target) {
    	if(UIManager.instance == null) return;
    	if(tutorialUI == null) {
    		// The panel component is looked up once and cached; the TutorialPanel must exist, as
    		// Init shows it.
    		tutorialUI=UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>();
    	}
    	
		if (gesture == Gesture.LEFT)
				MusicManager.instance.PlayerScrollLeft();
			else if (gesture == Gesture.RIGHT)
				MusicManager.instance.PlayerScrollRight();
			else if (gesture == Gesture.UP)
				MusicManager.instance.PlayerScrollUp();
			else if (gesture == Gesture.DOWN)
				MusicManager.instance.PlayerScrollDown();

    	curGesture = gesture;
    	// Clearing before showing means only a gesture made after this call counts.
    	inputGesture = Gesture.NULL;
    	tutorialUI.ShowWithDuration(curGesture, target, 2f);
		isShowUI = true;
        isEnableInput = true;
    }
    
    public void hideCurTutorialTip() {
    	Debug.Log("hideCurTutorialTip");
    	isShowUI = false;
    	if(tutorialUI) tutorialUI.Hide();
        isEnableInput = false;
    }

    public void ShowTutorialTip(string tipString, float time = 2.0f)
    {
        if (UIManager.instance == null) return;
        if (tutorialUI == null) tutorialUI = UIManager.instance.GetPanel("TutorialPanel").GetComponent<TutorialUI>();
		tutorialUI.ShowTip(tipString, time);
    }

    public void NewEndutorial()
    {
        isTutorial_new = false;
        if (tutorialUI) tutorialUI.Hide();
    }

    public void EndTutorial()
    {
        isTutorial = false;
        // Input stays enabled after the tutorial, unlike hideCurTutorialTip, which disables it.
        isEnableInput = true;
        IsTutorial = false;
        if (tutorialUI) tutorialUI.Hide();
        GameDataManager.setVal(G_DataType.IS_TUTORIAL, 0);
        MusicManager.instance.PlayEndTutorial();

        if (RandomMissionManager.instance != null)
        {
            RandomMissionManager.instance.Initialize();
        }

        if(UIManager.instance != null && UIManager.instance.GetPanel("BearGameRunPanel") != null) UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UpdateTargetPet", SendMessageOptions.DontRequireReceiver);

        if (GameControl.instance.isLevelMode && LevelModelManager.Instance != null)
            LevelModelManager.Instance.StartLevelAfterTutorial();
    }
}
