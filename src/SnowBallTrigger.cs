/*
 * Acts as a one-shot trigger that switches the player into or out of snowball mode by dispatching
 * a SnowBallChangeEvent carrying scaleSize and rollSpeed. On enable it shows or hides every
 * MeshRenderer and SkinnedMeshRenderer in its hierarchy to match isSnowBall. The first time such a
 * trigger fires, as recorded in PlayerPrefs, it shows a balance tutorial. Update hides that
 * tutorial after the tilt reading has changed by more than 0.2 three times.
 */
using UnityEngine;

public class SnowBallTrigger : MonoBehaviour
{
    public bool isSnowBall = true;
    public float scaleSize = 2f;
    public float rollSpeed = 1f;
    private bool isEnable = false;
    private bool isTutorial = false;
    void OnEnable()
    {
        isEnable = true;
        activeChildRender(transform, isSnowBall);
    }
    /// <summary>
    /// Walks the whole hierarchy depth-first, so every descendant renderer matches isShow.
    /// </summary>
    void activeChildRender(Transform tr,bool isShow)
    {
        if (tr.GetComponent<MeshRenderer>() != null) {
            tr.GetComponent<MeshRenderer>().enabled = isShow;
			tr.GetComponent<MeshRenderer>().active = isShow;
		}
        if (tr.GetComponent<SkinnedMeshRenderer>() != null) {
            tr.GetComponent<SkinnedMeshRenderer>().enabled = isShow;
			tr.GetComponent<SkinnedMeshRenderer>().active = isShow;
		}
		for (int i = 0; i < tr.childCount; i++) {
			activeChildRender(tr.GetChild(i),isShow);
		}
	}
    void OnDisable()
    {
        isEnable = false;
    }
    /// <summary>
    /// A stored 0 means "first time" and the setter writes 1 for false, so the tutorial shows once
    /// and that persists across sessions.
    /// </summary>
    bool isFirstBalance
    {
        get { return PlayerPrefs.GetInt("isFirstSnowBall", 0) == 0; }
        set { PlayerPrefs.SetInt("isFirstSnowBall", value ? 0 : 1); }
    }
    void OnTriggerEnter(Collider col)
    {
        if (!isEnable)
            return;
        if (col.CompareTag("Player"))
        {
            if (col.gameObject.name == "Player")
            {
                Debug.Log("SnowBallTrigger:" + isSnowBall);
                isEnable = false;
                GameEventDispatcher.dispatcherEvent(this, new SnowBallChangeEvent(isSnowBall, scaleSize, rollSpeed, PlayerControl.Instance));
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
                // Leaving snowball mode hides whatever tutorial tip is showing.
                if (!isSnowBall && TutorialManager.instance)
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
        // For example, readings of 0, 0.3, 0, 0.3 make three changes, so shakeCount reaches 3,
        // passes 2, and the tip is hidden.
        if (Mathf.Abs(tHoriz - curHoriz) > 0.2f)
        {
            shakeCount++;
            curHoriz = tHoriz;
            if (shakeCount > 2)
            {
                if (TutorialManager.instance)
                {
                    TutorialManager.instance.hideCurTutorialTip();
                    // isTutorial is cleared only when a TutorialManager exists; otherwise counting
                    // continues.
                    isTutorial = false;
                }
            }
        }
    }
}
