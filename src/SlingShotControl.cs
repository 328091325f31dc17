/*
 * Captures the player in a sling shot on trigger entry and launches them in two input steps.
 * letPlayerInto disables PlayerControl, parents the player under playerBones and shows a
 * back-swipe tutorial. Update then calls shot on an up-arrow press in the editor, on a touch drag
 * longer than 20% of screen height or its later release, or when waitTime passes without input.
 * The first shot triggers StartPlay and marks ready; the second triggers StartShot. onShotAniOver
 * unparents the player, re-enables PlayerControl and disarms the sling.
 */
using UnityEngine;

public class SlingShotControl : MonoBehaviour
{
    public float waitTime = 3f;
    bool isPlayerInSlingShot = false;
    bool isInSlingShotReady = false;
    public Transform playerBones;
    Transform playerTrans;
    Animator ani;
    /// <summary>
    /// Works as a one-use guard. Only onShotAniOver clears it, and OnEnable re-arms it.
    /// </summary>
    bool isEnable = true;
    private Vector3 orignalPos = Vector3.zero;
    private Vector3 orignalQua = Vector3.zero;
    private Transform orignalParent = null;
    // Use this for initialization
    void Start()
    {
        ani = GetComponent<Animator>();
    }

    void OnEnable()
    {
        curTime = 0;
        isEnable = true;
        isInSlingShotReady = false;
        isInSlingShotReady = false;
        canShot = false;
    }
    public void onShotAniOver()
    {
        Debug.Log("onShotAniOver");
        if (!isEnable)
            return;
        PlayerControl.Instance.characterModelCtrl.playSlingShot(false);
        playerTrans.parent = null;
        PlayerControl.Instance.enabled = true;
        isEnable = false;
        if (TutorialManager.instance)
        {
            TutorialManager.instance.hideCurTutorialTip();
        }
    }

    void shot()
    {
        if (!isEnable)
            return;
        // Resetting curTime restarts the timeout after each step. With waitTime 3, three seconds
        // without input advances to the next step on its own.
        curTime = 0;
        if (!isInSlingShotReady)
        {
            if (TutorialManager.instance)
            {
                TutorialManager.instance.inputGesture = Gesture.backMove;
            }
            slideBehind();
            if (TutorialManager.instance)
            {
                TutorialManager.instance.ShowTutorial(Gesture.touchMove, null);
            }
        }
        else
        {
            ani.SetTrigger("StartShot");
            // Clearing this stops Update from issuing more shots while the launch animation plays.
            isPlayerInSlingShot = false;
            if (TutorialManager.instance)
            {
                TutorialManager.instance.inputGesture = Gesture.touchMove;
            }
        }
    }
    void letPlayerInto()
    {
        // The player transform is fetched only when shipsContrl is set. Otherwise playerTrans
        // keeps its previous value, and the capture is skipped if that is null.
        if (PlayerControl.Instance != null && PlayerControl.Instance && PlayerControl.Instance.shipsContrl)
            playerTrans = PlayerControl.Instance.trans;
        if (playerTrans != null && ani != null)
        {
            PlayerControl.Instance.characterModelCtrl.playSlingShot(true);
            PlayerControl.Instance.enabled = false;
            orignalPos = playerTrans.localPosition;
            orignalQua = playerTrans.localEulerAngles;
            // From here the player follows the animated bone until onShotAniOver sets its parent
            // back to null.
            playerTrans.parent = playerBones;
            playerTrans.localPosition = new Vector3(-1.8187f, -0.51287f, -67.615f);
            isPlayerInSlingShot = true;
        }
        if (TutorialManager.instance)
        {
            TutorialManager.instance.ShowTutorial(Gesture.backMove, null);
        }
    }
    void slideBehind()
    {
        ani.SetTrigger("StartPlay");
        isInSlingShotReady = true;
    }
    void OnTriggerEnter(Collider col)
    {
        if (!isEnable)
            return;
        if (col.CompareTag("Player"))
        {
            if (col.gameObject.name == "Player")
            {
                letPlayerInto();
            }
        }
    }
    Vector2 tPos = Vector2.zero;
    bool canShot = false;
    float curTime = 0;
    void Update()
    {
        if (!isEnable)
            return;
        if (!isPlayerInSlingShot)
            return;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                shot();
            }
        }
        else
        {
            //使用第一个手指控制，如果屏幕上有触摸
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    tPos = touch.position;
                }
                else if (canShot && touch.phase == TouchPhase.Ended)
                {
                    shot();
                }
                // For example, on a 1080-pixel-tall screen the finger must move more than 216
                // pixels from where it began. That sets canShot and fires the first step, and the
                // touch ending then fires the second.
                if (Vector2.Distance(tPos, touch.position) > Screen.height * 0.2f && !canShot)
                {
                    canShot = true;
                    shot();
                }
            }
        }
        // The timeout runs in both the editor and touch branches, so the sequence finishes even
        // with no input.
        curTime += Time.deltaTime;
        if (curTime >= waitTime)
        {
            shot();
        }
    }
}
