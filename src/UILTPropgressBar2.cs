/*
 * Drives a two-layer fill bar. The main value lives directly in the foreground sprite's
 * fillAmount, and a second sprite previews a target value. ShowSencondPregress either sets the
 * second fill at once and blinks it with an LTAlphaAnima (flick mode), or leaves the fill for
 * Update to sweep back and forth between Progress and SecondProgress at speed fill units per
 * second. HideSecondProgress turns the preview off and stops the sweep.
 */
using UnityEngine;

public class UILTPropgressBar2 : MonoBehaviour {

    public UISprite spForeground;
    public UISprite spSencondForeground;
    public GameObject rlBackground;

    /// <summary>
    /// There is no backing field, so reading this returns whatever the foreground sprite currently
    /// shows.
    /// </summary>
    public float Progress
    {
        get { return spForeground.fillAmount; }
        set { spForeground.fillAmount = value; }
    }

    private float fl;

    public float SecondProgress
    {
        get { return fl; }
        set { fl = value; }
    }

    bool isShowSecondProgress = false;
    /// <summary>
    /// Fill units per second for the sweep. Only a positive speed argument to ShowSencondPregress
    /// replaces it.
    /// </summary>
    float speed = 0.1f;
    bool useFlickEffect = true;


    public void HideSecondProgress()
    {
        if (spSencondForeground != null)
        {
            spSencondForeground.gameObject.SetActive(false);
        }
        isShowSecondProgress = false;
    }

    /// <summary>
    /// Does nothing, not even setting the flag, when spSencondForeground is null. A speed of zero
    /// or less keeps the previous this.speed, but a newly added LTAlphaAnima receives the raw
    /// argument as its startSpeed.
    /// </summary>
    public void ShowSencondPregress(float progress, float speed, bool useFlick)
    {
        if (spSencondForeground != null)
        {
            if (speed > 0)
            {
                this.speed = speed;
            }
            spSencondForeground.gameObject.SetActive(true);
            SecondProgress = progress;
            LTAlphaAnima anima = spSencondForeground.GetComponent<LTAlphaAnima>();
            useFlickEffect = useFlick;
            if(useFlickEffect)
            {
                spSencondForeground.fillAmount = progress;
                if(anima != null)
                {
                    anima.startIntro();
                }
                else
                {
                    anima = spSencondForeground.gameObject.AddComponent<LTAlphaAnima>();
                    anima.startSpeed = speed;
                    anima.accelerate = 0;
                    anima.revert = true;
                    anima.startAlpha = 1;
                    anima.endAlpha = 0.1f;
                    anima.startIntro();
                }
            }
            else
            {
                // In sweep mode any existing blink component is destroyed, so only the fill moves.
                if(anima != null)
                {
                    Destroy(anima);
                }
            }
            isShowSecondProgress = true;
        }
    }

    float tempFillAmount = 0;
    bool isReduce = false;

    void Update()
    {
        if(isShowSecondProgress)
        {
            if(!useFlickEffect)
            {
                // Each frame starts from the sprite's current fill, so the sweep resumes where the
                // last frame left off.
                tempFillAmount = spSencondForeground.fillAmount;
                if(isReduce)
                {
                    Reduce();
                }
                else
                {
                    Add();
                }
                spSencondForeground.fillAmount = tempFillAmount;
            }
        }
    }

    /// <summary>
    /// Moves down towards Progress. Example: Progress 0.3, speed 0.5, deltaTime 0.1 lowers the fill
    /// by 0.05 per frame until it clamps at 0.3 and switches to Add.
    /// </summary>
    void Reduce()
    {
        tempFillAmount -= speed * Time.deltaTime;
        if (tempFillAmount <= Progress)
        {
            tempFillAmount = Progress;
            isReduce = false;
        }
    }

    /// <summary>
    /// Climbs to SecondProgress, then switches back to Reduce, so the preview keeps bouncing while
    /// it is shown.
    /// </summary>
    void Add()
    {
        tempFillAmount += speed * Time.deltaTime;
        if (tempFillAmount >= SecondProgress)
        {
            tempFillAmount = SecondProgress;
            isReduce = true;
        }
    }
}
