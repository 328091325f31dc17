/*
 * Shows the red-paper or phone-charge model that matches the current activity, but only in normal
 * mode. It then moves by coroutine: setTargetPos arcs the item toward a drop point, and
 * collectToPlayer homes it onto the player and destroys it. The shared isMove flag keeps either
 * coroutine looping. During collection, Update's timer also destroys the item once collectTime
 * runs out, even if it has not reached the player.
 */
using UnityEngine;
using System.Collections;

public class DieDropActivityItem : MonoBehaviour {

    public GameObject redPaper;
    public GameObject telCharge;

    private bool isMove = false;
    private Vector3 targetPos = Vector3.zero;
    private bool isCollect = false;
    private float collectTime = 1.5f;

	// Use this for initialization
	void Start () {
        // Both models start hidden, so neither shows outside normal mode or for other activity
        // types.
        redPaper.SetActive(false);
        telCharge.SetActive(false);
        
        if (GameControl.instance != null)
        {
            if (GameControl.instance.curGameModel == GameModel.NORMAL_MODE)
            {
                if (GameControl.instance.curActType == ActivityType.LOCK_RED_PAPER)
                {
                    redPaper.SetActive(true);
                }
                else if (GameControl.instance.curActType == ActivityType.PHONE_CHARGE)
                {
                    telCharge.SetActive(true);
                }
            }
        }
	}

    void Update()
    {
        if (isCollect)
        {
            // collectToPlayer sets collectTime to 0.5, so a collected item is destroyed no later
            // than half a second after collection starts.
            collectTime -= Time.deltaTime;
            if (collectTime <= 0f)
            {
                isCollect = false;
                isMove = false;
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 被主动道具吸取的东西自动靠近并消失
    /// </summary>
    public void collectToPlayer()
    {
        isMove = true;
        isCollect = true;
        collectTime = 0.5f;
        StartCoroutine("doCollectAni");
    }

    IEnumerator doCollectAni()
    {
        while (isMove)
        {
            targetPos = PlayerControl.Instance.trans.position;
            transform.LookAt(targetPos);
            float dis = Vector3.Distance(transform.position, targetPos);
            // Destroy takes effect at the end of the frame, so the Translate below still runs this
            // frame.
            if (dis < 1f)
            {
                isMove = false;
                Destroy(transform.gameObject);
            }

            // Speed is twice the player's current speed, capped at the remaining distance so the
            // item never overshoots. At player speed 20 and deltaTime 0.02, it moves 0.8 units.
            float moveSpeed = Mathf.Min(PlayerControl.Instance.GetCurrentSpeed() * 2f * Time.deltaTime, dis);
            transform.Translate(Vector3.forward * moveSpeed);
            yield return null;
        }
    }

    /// <summary>
    /// 死亡后道具下落
    /// </summary>
    public void setTargetPos(Vector3 pos)
    {
        targetPos = pos;
        isMove = true;
        StartCoroutine("doDropAni");
    }

    IEnumerator doDropAni()
    {
        float totalDis = Vector3.Distance(transform.position, targetPos);
        float upSpeed = 15f;
        while (isMove)
        {
            transform.LookAt(targetPos);
            // curPercent falls from 45 toward 0 as the item nears the target. Halfway it is 22.5,
            // giving a -22.5 degree pitch about local X after LookAt, which bends the path into an
            // arc. At the start, 45 is clamped to 42.
            float curPercent = Mathf.Min(1f, (Vector3.Distance(transform.position, targetPos) / totalDis)) * 45f;
            transform.rotation = transform.rotation * Quaternion.Euler(Mathf.Clamp(-curPercent, -42f, 42f), 0, 0);
            float dis = Vector3.Distance(transform.position, targetPos);
            if (dis < 0.5f)
                isMove = false;

            // Moves at a fixed 15 units per second, capped at the remaining distance.
            float moveSpeed = Mathf.Min(upSpeed * Time.deltaTime, dis);
            transform.Translate(Vector3.forward * moveSpeed);
            yield return null;
        }
    }
}
