// Stands in for NGUI's layout and control scripts (UIGrid, UITable, UIScrollView, UIProgressBar, UISlider, UIInput, SpringPanel, SpringPosition, UIStretch, UIAnchor, UIWrapContent, UICenterOnChild).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public delegate void OnReposition();

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool hideInactive = true;
    public OnReposition onReposition;
    bool mReposition;

    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    protected void Start() { Reposition(); }
    protected void Update() { if (mReposition) Reposition(); }

    // Lays the (active) children out in child order: cellWidth apart along the line, cellHeight down per line.
    public void Reposition()
    {
        mReposition = false;
        int x = 0, y = 0;
        foreach (Transform t in transform)
        {
            if (hideInactive && !t.gameObject.activeSelf) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z) : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
        if (onReposition != null) onReposition();
    }
}

public class UITable : UIWidgetContainer
{
    public int columns;
    public Vector2 padding;
    public float cellHeight = 100f;

    // Rows of `columns` children (one column when 0), cellHeight plus padding apart.
    public void Reposition()
    {
        int i = 0;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            // NGUI's table sizes each column and row from its children's bounds; this stub steps
            // by the fixed cellHeight both across and down.
            int c = columns > 0 ? i % columns : 0, r = columns > 0 ? i / columns : i;
            t.localPosition = new Vector3(c * (cellHeight + padding.x), -r * (cellHeight + padding.y), t.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 mStart;
    protected void Awake() { mStart = transform.localPosition; }

    // Back to where the view started, unscrolled.
    public void ResetPosition()
    {
        // NGUI moves the content to the edge set by its content pivot, working from the content's
        // bounds; this stub only restores the Awake position and zeroes the clip offset.
        transform.localPosition = mStart;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset = Vector2.zero;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    [SerializeField] UIWidget mFG, mBG;
    [SerializeField] Transform mThumb;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected float mValue = 1f;

    // Parts that no view sets come as blank children, as the scene's own would be.
    public UIWidget foregroundWidget { get { return mFG != null ? mFG : (mFG = Part("Foreground").AddComponent<UISprite>()); } set { mFG = value; } }
    public UIWidget backgroundWidget { get { return mBG != null ? mBG : (mBG = Part("Background").AddComponent<UISprite>()); } set { mBG = value; } }
    public Transform thumb { get { return mThumb != null ? mThumb : (mThumb = Part("Thumb").transform); } set { mThumb = value; } }

    GameObject Part(string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = transform;
        go.layer = gameObject.layer;
        return go;
    }

    // The foreground shows the value as its fill.
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            // Only the fill amount follows the value here; NGUI also moves the thumb and resizes a
            // foreground that isn't a filled sprite.
            UIBasicSprite fg = mFG as UIBasicSprite;
            if (fg != null) fg.fillAmount = v;
            UIProgressBar before = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public string value = "";
}

// Springs its panel's position to target, moving the clip offset with it.
public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    protected void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.0001f) { after = target; enabled = false; }
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    protected void Update()
    {
        Vector3 after = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
        if ((after - target).sqrMagnitude < 0.0001f) { after = target; enabled = false; }
        transform.localPosition = after;
    }
}

public class UIStretch : MonoBehaviour { }
public class UIAnchor : MonoBehaviour { }
public class UIWrapContent : MonoBehaviour { }
public class UICenterOnChild : MonoBehaviour { }
