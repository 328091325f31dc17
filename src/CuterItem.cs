/*
 * A projectile flies at the player and slows game time as it closes in, so the player can cut it
 * by holding a press or touch while the pointer enters its collider. init takes player control
 * away and starts doThrow. That coroutine steers toward the player each frame, scales
 * Time.timeScale by the remaining distance, and opens the cut window once the time scale is at or
 * below 0.5. Each cut in onCut spawns coins that tween outward and are tracked in coinList. Too
 * many cuts, or reaching the player, notifies the owning CutMelonControl. destroyThis is the
 * single teardown path: it returns control, magnetises the tracked coins and resets time scale.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CuterItem : MonoBehaviour
{
    private CutMelonControl target;
    private Transform mTrans;
    private Transform playerTrans;
    private CuterProperty cuterProperty;
    /// <summary>
    /// Keys 0→0, 0.8→1.5 and 1→1 make each coin overshoot to 150% of its path at 80% of the tween,
    /// then settle on its end point.
    /// </summary>
    public AnimationCurve aniCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.8f, 1.5f), new Keyframe(1, 1));
    int curCutCount = 0;
    bool isPress = false;
    bool isCanMove = false;
    bool isCanCut = false;
    /// <summary>
    /// Guards re-entry. Destroy later triggers OnDisable and OnDestroy, both of which call
    /// destroyThis again, and this flag makes those calls return early. OnEnable resets it.
    /// </summary>
    bool isDestroyed = false;
    List<GameObject> coinList = null;
    bool isShowToturial = false;
    float fixTime = 0;
    Vector2 startPos = Vector2.zero;
    public void init(CutMelonControl target, CuterProperty cuterProperty)
    {

        mTrans = transform;
        playerTrans = PlayerControl.Instance.transform;
        this.target = target;
        this.cuterProperty = cuterProperty;
        coinList = new List<GameObject>();
        isShowToturial = false;
        isCanMove = true;
        isCanCut = false;
        // Player input stays disabled for the whole flight. destroyThis is the place that gives it
        // back.
        PlayerControl.Instance.characterState.canControl = false;
        PlayerControl.Instance.character.isCanControl = false;
        StartCoroutine("doThrow");
    }
    public void destroyThis()
    {
        if (isDestroyed)
            return;
        PlayerControl.Instance.characterState.canControl = true;
        PlayerControl.Instance.character.isCanControl = true;
        collectAllCoin();
        // The coroutine is stopped by name to match the string form used in init.
        StopCoroutine("doThrow");
        isCanMove = true;
        isCanCut = false;
        playerTrans = null;
        target = null;
        if (coinList != null)
            coinList.Clear();
        coinList = null;
        // doThrow can leave the time scale as low as 0.03, so teardown forces it back to 1.
        Time.timeScale = 1;
        if (gameObject)
            Destroy(gameObject);
        isDestroyed = true;
    }
    void OnDestroy()
    {
        destroyThis();
    }
    void OnDisable()
    {
        destroyThis();
    }
    void OnEnable()
    {
        isDestroyed = false;

    }
    void onCut()
    {
        curCutCount++;
        if (cuterProperty.cutSound && MusicManager.instance)
            MusicManager.instance.Play(cuterProperty.cutSound);
        // The comparison is strict, so with cutCount 3 the fourth cut ends it. onMelonDied tears
        // this item down and nulls coinList, so the coin loop below breaks at once for that cut.
        if (curCutCount > cuterProperty.cutCount)
        {
            Time.timeScale = 1;
            if (target)
                target.onMelonDied();
        }
        GameObject go = null;
        TweenPosition tween = null;
        Vector3 endPos = Vector3.zero;
        // The radius and base angle are drawn once per cut, so all coins from one cut share a
        // radius around a common heading.
        float dis = UnityEngine.Random.Range(2f, 4f);
        float ang = UnityEngine.Random.Range(0, 360);
        for (int i = 0; i < cuterProperty.dropCoinPerCut; i++)
        {
            if (coinList == null)
                break;
            go = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, 1);
            if (go != null)
            {
                go.GetComponent<PickupSpawn>().Init();
                Obstacles obs = GroundManager.instance.curGround.GetComponent<Obstacles>();
                // Each coin is placed dis units to the item's right and rotated around the item by
                // the base angle plus jitter of ±360/dropCoinPerCut degrees, using integer
                // division (4 coins give ±90). That spot is saved as endPos, and the coin is moved
                // back to the centre so the tween flies outward.
                go.transform.position = mTrans.position + mTrans.right * dis;
                go.transform.rotation = Quaternion.Euler(90, 0, 0);
                go.transform.RotateAround(mTrans.position, go.transform.up * 10, ang + UnityEngine.Random.Range(-(360 / cuterProperty.dropCoinPerCut), (360 / cuterProperty.dropCoinPerCut)));
                endPos = go.transform.position;
                go.transform.position = mTrans.position;
                go.SetActive(true);
                // Registers the coin with the current ground's active obstacle group.
                if (obs != null && obs.obstacle[obs.ID] != null)
                {
                    obs.obstacle[obs.ID].GetComponent<ObstacleGroup>().addPickupSpawnToList(go, false);

                }
                coinList.Add(go);
                tween = go.AddComponent<TweenPosition>();
                tween.animationCurve = aniCurve;
                tween.duration = 0.2f;
                // Coins tween at normal speed even while the game runs in slow motion.
                tween.ignoreTimeScale = true;
                tween.from = mTrans.position;
                tween.to = endPos;
                tween.Play();
            }

        }
    }
    public void collectAllCoin()
    {

        // coinList is null after teardown, so repeated calls do nothing.
        if (coinList == null || coinList.Count == 0)
            return;
        foreach (GameObject go in coinList)
        {

            go.GetComponent<PickupSpawn>().startMagnet = true;
        }
        coinList.Clear();
        // With the list nulled, any later onCut breaks out of its spawn loop instead of adding
        // coins.
        coinList = null;
    }

    /// <summary>
    /// Unity calls this when the pointer moves onto the collider. A cut counts only while isPress
    /// is held, and isPress is updated only inside the cut window, so each entry during a held
    /// press is one cut.
    /// </summary>
    void OnMouseEnter()
    {
        if (isPress)
        {
            if (cuterProperty == null)
                return;
            onCut();
        }
    }
    void Update()
    {
        if (!isCanCut)
            return;
        fixTime += Time.deltaTime;
        // Time.deltaTime is scaled, so during slow motion this 10-unit limit takes longer than 10
        // real seconds.
        if (fixTime >= 10)
        {
            destroyThis();
            return;
        }
        // The editor reads the mouse button. Elsewhere, any touch on screen counts as pressed.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                isPress = true;
                Debug.Log("MouseDown:" + startPos);
            }

            if (Input.GetMouseButtonUp(0))
            {
                isPress = false;
                Debug.Log("MouseUp");
            }
        }
        else
        {
            //使用第一个手指控制，如果屏幕上有触摸
            if (Input.touchCount > 0)
            {
                isPress = true;
                Debug.Log("MouseDown:" + startPos);
            }
            if (Input.touchCount == 0)
            {
                isPress = false;
                Debug.Log("MouseUp");
            }
        }
       
    }

    IEnumerator doThrow()
    {
        // The starting distance is the reference for both the pitch angle and the slow-motion
        // factor below.
        float dis = Vector3.Distance(mTrans.position, playerTrans.position);
        float speed, angle;
        Vector3 eForward;
        float curDis;
        while (isCanMove)
        {
            if (playerTrans == null)
                break;
            speed = PlayerControl.Instance.currentSpeed;
            eForward = playerTrans.position;
            mTrans.LookAt(eForward);
            // Because the item only gets closer, the ratio is usually at most 1, so the angle is
            // 45. The pitch is then clamped to throwHeight; for example, throwHeight 30 tilts the
            // nose up by 30 degrees, which gives the flight an arc.
            angle = Mathf.Max(1, Vector3.Distance(mTrans.position, eForward) / dis) * 45;
            mTrans.rotation = mTrans.rotation * Quaternion.Euler(Mathf.Clamp(-angle, -cuterProperty.throwHeight, cuterProperty.throwHeight), 0, 0);
            curDis = Vector3.Distance(mTrans.position, playerTrans.position);
            // Checked nearest first: inside slowEndDistance time runs normally, and between
            // slowEndDistance and slowStartDistance it slows.
            if (curDis < cuterProperty.slowEndDistance)
                Time.timeScale = 1;
            else if (curDis < cuterProperty.slowStartDistance)
            {
                if (!isShowToturial)
                {
                    isShowToturial = true;
                    if (TutorialManager.instance)
                    {
                        TutorialManager.instance.ShowTutorial(Gesture.tap, null);
                    }
                }
                // For example, with dis 20 and curDis 10 this gives 1 - 10/20*1.2 = 0.4. The value
                // never goes below 0.03.
                Time.timeScale = Mathf.Max((1 - (dis - curDis) / dis * 1.2f), 0.03f);
            }

            // The cut window follows the time scale, so it closes again once time returns to 1
            // near the player.
            isCanCut = Time.timeScale <= 0.5f;
            // Within 2 units counts as a hit. onHitPlayer tears this item down, which also stops
            // the coroutine.
            if (curDis < 2)

            {
                Time.timeScale = 1;
                target.onHitPlayer();

            }
            else
                mTrans.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, curDis));
            yield return null;
        }

    }

}
