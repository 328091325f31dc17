/*
 * Plays a fly-mode tutorial as numbered steps: step value N shows entry N-1 of guidSteps, with its
 * text, logo, prop node and duration. Show moves to the next step unless one is given, returning
 * that step's duration, or -1 once past the end. Hide plays the current step's outro until no step
 * remains, then reports the tutorial over and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Inspector data for one step: its text, how long it stays, which of the two logos shows, and
/// whether the prop node shows.
/// </summary>
[System.Serializable]
public class FlyGuidStepShown
{
    public string messgae;

    public float time = 5;

    public bool showBear1;

    public bool showProp = false;
}

public class UIFlyTutorialPanel : MonoBehaviour {

    private const string Name = "FlyTutorialUI";
    public static UIFlyTutorialPanel instance;
    FlyTutorialStep mStep = FlyTutorialStep.NONE;
    public LTAnimation mGuidAnima;
    public UITexture textLogoBear1;
    public UITexture textLogoBear2;
    public UILabel labGuid;
    public GameObject rlProp;
    public List<FlyGuidStepShown> guidSteps;

    void Awake()
    {
        instance = this;
    }

    public FlyTutorialStep CurrentStep
    {
        get
        {
            return mStep;
        }
    }

    public bool isEnd()
    {
        // With three entries, step 3 is not yet the end but step 4 is.
        return (int)mStep > guidSteps.Count;
    }

    public bool HasNext()
    {
        // With three entries, only step values below 3 have a next step.
        return (int)mStep < guidSteps.Count;
    }

    public static float Show(FlyTutorialStep step = FlyTutorialStep.NONE)
    {
        if (instance == null)
        {
            UIManager.instance.ShowPanel(Name, 0);
        }
        if (step == FlyTutorialStep.NONE)
        {
            // A NONE request moves to the step after the current one.
            step = instance.mStep + 1;
        }
        // Checks the current step and the requested one, so a step past the last entry never
        // reaches ShowStep.
        if (instance.isEnd() || (int)step > instance.guidSteps.Count)
        {
            return -1;
        }
        return instance.ShowStep(step);
    }

    public void HidePage()
    {
        UIManager.instance.HidePanel(Name, true);
    }

    public static void Hide()
    {
        if (instance != null)
        {
            if (!instance.HasNext())
            {
                LTUIInterface.instance.FlyTutorialOver();
                UIManager.instance.HidePanel(Name, true);
            }
            else
            {
                instance.HideStep(false);
            }
        }
    }

    public void UseSpeedUp()
    {
        float temp = 0;
        LTUIInterface.instance.mInf.UseProp(PropType.FlyMagnet, ref temp);
    }

    public void HideStep(bool isForce)
    {
        if (isForce)
        {
            mGuidAnima.gameObject.SetActive(false);
        }
        else
        {
            mGuidAnima.startOutro();
        }

        // After the End step's outro, the whole tutorial closes through Hide.
        if (mStep == FlyTutorialStep.End)
        {
            Hide();
        }
    }

    public float ShowStep(FlyTutorialStep step)
    {
        mStep = step;

        // Step values start at 1, so step 1 reads guidSteps[0].
        FlyGuidStepShown stepShow = guidSteps[(int)step - 1];
        labGuid.text = stepShow.messgae;
        textLogoBear1.gameObject.SetActive(stepShow.showBear1);
        textLogoBear2.gameObject.SetActive(!stepShow.showBear1);
        rlProp.SetActive(stepShow.showProp);
        // The same duration sets when the animation ends and is returned to Show.
        mGuidAnima.timerToEnd = stepShow.time;
        mGuidAnima.startIntro(false);
        return stepShow.time;
    }
}
