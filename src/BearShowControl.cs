/*
 * Runs a randomly chosen role model back and forth under this object on the role-select screen: it
 * walks from startPoint to endPoint, then the points swap and a fresh model is spawned for the
 * return run. The show is skipped when quality is low, and it stops when the object is disabled.
 */
using UnityEngine;

/* 选角界面小熊跑动效果的控制类 */
public class BearShowControl : MonoBehaviour
{

    public bool is_ShowBear = true;

    /* 小熊跑动的距离 */
    public Transform startPoint;
    public Transform endPoint;

    private GameObject curBear = null;
    private PlayerModelController bearModelControl = null;

    private bool isStartMove = false;
    private float totalDistance = 0;
    private float curTime = 0;
    private float totalTime = 10;

    void OnEnable()
    {
        if (is_ShowBear && !QualityManager.isLow)
        {
            resetBear();
        }
    }

    void OnDisable()
    {
        stopBearShow();
    }

    private void startBearShow()
    {
        if(curBear) Destroy(curBear); 
        totalDistance = Vector3.Distance(startPoint.localPosition, endPoint.localPosition);

        int index = Random.Range(0, 2);
        if (index == 0 | index == 1)
        {
            // Both rolls give 0 or 1, so index ends as 1 or 2 for the first group, or 4 or 5 for
            // the second.
            index = index * 3 + Random.Range(1, 3);
        }
        else
        {
            index = index * 3 + 1;
        }
        RoleModelItem item = RoleManager.instance.getRoleModel(index, 0, false);
        curBear = item.prefab;
        bearModelControl = curBear.GetComponent<PlayerModelController>();

        NGUITools.SetChildLayer(curBear.transform, LayerMask.NameToLayer("UI1"));
        curBear.transform.parent = this.transform;
        curBear.transform.localEulerAngles = new Vector3(0, 180, 0);
        curBear.transform.localPosition = startPoint.localPosition;
        curBear.transform.localScale = Vector3.one;

        curTime = 0;
        isStartMove = true;
    }

    private void stopBearShow()
    {
        isStartMove = false;
    }

    private void resetBear()
    {
        stopBearShow();
        startBearShow();
    }

    void Update()
    {
        if (!isStartMove) return;

        curBear.transform.LookAt(endPoint);
        // Speed grows from 1x to 2x as curTime nears totalTime; with totalTime 10, a run takes
        // about 10·ln 2 ≈ 6.9 seconds.
        curTime += Time.deltaTime * (curTime / totalTime + 1.0f);
        curBear.transform.localPosition = startPoint.localPosition + curTime * (endPoint.localPosition - startPoint.localPosition) / totalTime;

        if (curTime >= totalTime)
        {
            // Swapping the ends before resetBear makes the next model start where this one
            // stopped.
            Transform temp = startPoint;
            startPoint = endPoint;
            endPoint = temp;
            temp = null;
            resetBear();
        }
    }
}
