/*
 * Acts as a one-shot trigger that writes isSwiming into PlayerControl.isRowing and dispatches a
 * SwimingChangeEvent. The first time it fires, as recorded under its own PlayerPrefs key, it shows
 * a balance tutorial. Update hides that tutorial after three tilt changes larger than 0.2.
 */
using UnityEngine;

public class SwimingTrigger : MonoBehaviour
{
    public bool isSwiming = true;
    private bool isEnable = false;
    private bool isTutorial = false;
    void OnEnable()
    {
        isEnable = true;
    }
    void OnDisable()
    {
        isEnable = false;
    }
    /// <summary>
    /// Uses its own key, so this tutorial is tracked apart from the snowball one; 0 means it has
    /// not been shown yet.
    /// </summary>
    bool isFirstBalance
    {
        get { return PlayerPrefs.GetInt("isFirstSwim", 0) == 0; }
        set { PlayerPrefs.SetInt("isFirstSwim", value ? 0 : 1); }
    }
    void OnTriggerEnter(Collider col)
    {
        if (!isEnable)
            return;
        if (col.CompareTag("Player"))
        {
            if (col.gameObject.name == "Player")
            {
                Debug.Log("SwimingTrigger:" + isSwiming);
                isEnable = false;
                // This is the same flag RowingChanger writes, so the most recent trigger of either
                // kind decides its value.
                PlayerControl.Instance.isRowing = isSwiming;
                GameEventDispatcher.dispatcherEvent(this, new SwimingChangeEvent(isSwiming, PlayerControl.Instance));
                if (isFirstBalance)
                {
                    if (TutorialManager.instance)
                    {
                        TutorialManager.instance.ShowTutorial(Gesture.balance, null);
                        // Takes a baseline tilt reading: accelerometer x doubled, or the
                        // Horizontal axis when that reads exactly zero.
                        curHoriz = Input.acceleration.x * 2;
                        if (curHoriz == 0)
                            curHoriz = Input.GetAxis("Horizontal");
                        isFirstBalance = false;
                        isTutorial = true;
                    }
                }
                if (!isSwiming && TutorialManager.instance)
                {
                    TutorialManager.instance.hideCurTutorialTip();
                }

            }
        }
    }
    float curHoriz = 0;
    int shakeCount = 0;
    void Update()
    {
        if (!isTutorial)
            return;
        float tHoriz = Input.acceleration.x * 2;
        if (tHoriz == 0)
            tHoriz = Input.GetAxis("Horizontal");
        // Each jump of more than 0.2 from the last counted reading adds one and becomes the new
        // baseline. The third jump hides the tip.
        if (Mathf.Abs(tHoriz - curHoriz) > 0.2f)
        {
            shakeCount++;
            curHoriz = tHoriz;
            if (shakeCount > 2)
            {
                if (TutorialManager.instance)
                {
                    TutorialManager.instance.hideCurTutorialTip();
                    isTutorial = false;
                }
            }
        }
    }
}
