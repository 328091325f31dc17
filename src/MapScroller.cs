/*
 * Scrolls the map vertically inside an NGUI panel, keeping the local y position between minY and
 * 0. generalCollider sizes a BoxCollider from the map's extent and sets minY; scrolling runs only
 * when the content is taller than the panel. OnDrag moves the target, and Update either snaps to
 * the clamped target or eases toward it.
 */
using UnityEngine;
using System.Collections;

public class MapScroller : MonoBehaviour
{
    public static MapScroller instance;
    public Vector3 targetPos = new Vector3(0, 0, 0);
    public float minY = 0;
    public float panelHeight = 680f;
    public bool isDragLocked = false;
    float maxHeight = 800f;
    bool isRegisterHeight = false;

    bool minFix = false;

    public float rate = 0.1f;
    bool isFixed = false;


    public void LockDrag(bool locked)
    {
        isDragLocked = locked;
    }
    bool scroller = false;
    public Transform _trans;
    void Awake()
    {
        instance = this;
        _trans = transform;
    }
    /// <summary>
    /// Does all of its work before its single yield, so the collider and bounds are ready after the
    /// coroutine's first step.
    /// </summary>
    public IEnumerator generalCollider(float minY, float maxY)
    {
        if (_trans == null)
        {
            _trans = this.transform;
        }
        maxHeight = maxY - minY;
        // Lower bound equals 1300 minus the content height: with minY 0 and maxY 3000, maxHeight
        // is 3000 and the field becomes -1700.
        this.minY = -maxHeight + 1300f;
        panelHeight = _trans.parent.GetComponent<UIPanel>().height;
            BoxCollider collider = gameObject.AddComponent<BoxCollider>();
            // Fixed 720 width; height covers the content plus 200, centred halfway up to maxY
            // minus 200.
            collider.size = new Vector3(720,maxHeight + 200,1);
            collider.center = new Vector3(0, (maxY - 200) / 2, 0);
            if (maxHeight <= panelHeight)
            {
                // minY here is the method's argument, which hides the field of the same name.
                _trans.localPosition = new Vector3(0, minY, 0);
                isRegisterHeight = false;
            }
            else
            {
                isRegisterHeight = true;

            }
            yield return null;
    }
    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            if (_trans.localPosition.y < minY)
            {
                targetPos.y = minY;
            }
            else if (_trans.localPosition.y > 0)
            {
                targetPos.y = 0;
            }

        }
    }
    void Validate()
    {
        if (_trans.localPosition.y < minY)
        {
            targetPos.y = minY;
        }
        else if (_trans.localPosition.y > 0)
        {
            targetPos.y = 0;
        }
    }
    void Update()
    {
        if (isRegisterHeight)
        {
            ///最低限度纠正
            if (Mathf.Abs(_trans.localPosition.y - minY) <= 20 || Mathf.Abs(_trans.localPosition.y) <= 20)
            {
                minFix = true;
            }
            else
            {
                minFix = false;
            }
            if (scroller || minFix)
            {
                // Moves a rate share of the remaining gap each frame: with rate 0.1 and a gap of
                // 100, the gap drops to 90 after one frame.
                _trans.localPosition += (targetPos - _trans.localPosition) * (rate);
                // Re-clamps the target every frame while easing, so the position settles inside
                // [minY, 0].
                this.OnPress(false);
            }
            else
            {
                Validate();
                // Drag path: the target is clamped, then applied directly.
                _trans.localPosition = targetPos;
            }
        }

    }

    public void ScrollTo(Vector3 pos)
    {
        scroller = true;
        targetPos = pos;
    }

    public void Reset(Vector3 pos)
    {
        targetPos = _trans.localPosition = pos;
    }

    public virtual void OnDrag(Vector2 delta)
    {
        if (isDragLocked)
        {
            return;
        }
        // Dragging cancels a pending ScrollTo, so Update goes back to snapping.
        scroller = false;
        targetPos.y += delta.y;
    }


}
