/*
 * When the player comes within cuterProperty.throwDistance of this object, it spawns one CuterItem
 * as a child and hands it the shared property set. The item reports back through onMelonDied or
 * onHitPlayer. Both run destroyObjs, which restores normal time scale, tears down the item and any
 * line renderer, and sets the tutorial's expected gesture to tap. startDrawLine and stopDrawLine
 * create a ScreenLineRender from linerPrefab on first use and then toggle its trail. Start caches
 * the player transform and dispatches a CUT_MELON special event.
 */
using UnityEngine;

public class CutMelonControl : MonoBehaviour
{

    /// <summary>
    /// Arms the throw. It is set on enable and cleared on disable and at the moment of throwing, so
    /// Update throws at most once per enable.
    /// </summary>
    bool IsCanThrow = false;
    Transform playerTrans;
    Transform mTrans;
    public GameObject CuterPrefab;
    public GameObject linerPrefab;
    public CuterProperty cuterProperty;
    CuterItem curWeapon;
    ScreenLineRender liner;
    void OnEnable()
    {
        IsCanThrow = true;
    }
    void OnDisable()
    {
        IsCanThrow = false;
    }
    void destroyObjs()
    {
        Time.timeScale = 1;
        // Clearing IsCanThrow here stops Update from throwing a second weapon after the current
        // one is torn down.
        OnDisable();
        if (liner != null)
            liner.destroyThis();
        if (curWeapon != null)
            curWeapon.destroyThis();
        if (TutorialManager.instance)
        {
            TutorialManager.instance.inputGesture = Gesture.tap;
        }
    }
    public void onMelonDied()
    {
        destroyObjs();

    }
    public void onHitPlayer()
    {
        destroyObjs();
    }
    void Start()
    {
        playerTrans = PlayerControl.Instance.transform;
        mTrans = transform;
        GameEventDispatcher.dispatcherEvent(this, new SpecialGameEvent(SpecialGameType.CUT_MELON, 0));
    }
    // Update is called once per frame
    void Update()
    {
        if (IsCanThrow)
        {
            // Re-fetches the player transform on later frames if it was not yet available in
            // Start.
            if (playerTrans == null)
                playerTrans = PlayerControl.Instance.transform;
            if (playerTrans != null)
            {
                Debug.Log(Vector3.Distance(playerTrans.position, mTrans.position) + "____" + cuterProperty.throwDistance);
                // With throwDistance 20, for example, the throw happens on the first frame the
                // distance drops below 20, and then IsCanThrow goes false.
                if (Vector3.Distance(playerTrans.position, mTrans.position) < cuterProperty.throwDistance)
                {
                    throwWeapon();
                }
            }
        }
    }

    void throwWeapon()
    {
        Debug.Log("throwWeapon");
        IsCanThrow = false;
        curWeapon = (Instantiate(CuterPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<CuterItem>();
        // Parenting and zeroing the local pose starts the weapon at this object's position and
        // facing before init begins its flight.
        curWeapon.transform.parent = mTrans;
        curWeapon.transform.localPosition = Vector3.zero;
        curWeapon.transform.localEulerAngles = Vector3.zero;
        curWeapon.init(this, cuterProperty);
    }
    public void startDrawLine()
    {
        Debug.Log("startDrawLine");
        // The liner is created only once and reused by later calls; destroyObjs is what removes
        // it.
        if (liner == null && linerPrefab != null)
            liner = (Instantiate(linerPrefab) as GameObject).GetComponent<ScreenLineRender>();
        if (liner != null)
            liner.startTrail();

    }
    public void stopDrawLine()
    {
        Debug.Log("stopDrawLine");
        if (liner != null)
            liner.stopTrail();
    }
}
