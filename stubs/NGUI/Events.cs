// Stands in for NGUI's event side: EventDelegate, UICamera.Notify, UIButton, UIButtonColor, UIButtonMessage, UIEventListener.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    MonoBehaviour mTarget;
    string mMethodName;
    Callback mCallback;
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public MonoBehaviour target { get { return mTarget; } }
    public string methodName { get { return mMethodName; } }
    public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    // Runs the callback, or the target's parameterless method of that name (any access level).
    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
        // Only parameterless methods are looked up here; NGUI's EventDelegate can also call
        // methods that take parameters, filling them from its parameter list.
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m != null) { m.Invoke(mTarget, null); return true; }
        }
        Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName);
        return false;
    }

    public override bool Equals(object obj)
    {
        EventDelegate d = obj as EventDelegate;
        if (d == null) return (obj as Callback) != null && (Callback)obj == mCallback;
        return mCallback != null ? mCallback == d.mCallback : (object)mTarget == d.mTarget && mMethodName == d.mMethodName;
    }

    public override int GetHashCode() { return mCallback != null ? mCallback.GetHashCode() : (mMethodName ?? "").GetHashCode(); }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d == null) continue;
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }

    public static void Set(List<EventDelegate> list, Callback callback) { list.Clear(); list.Add(new EventDelegate(callback)); }
    public static void Set(List<EventDelegate> list, EventDelegate del) { list.Clear(); list.Add(del); }
    public static void Add(List<EventDelegate> list, Callback callback) { Add(list, new EventDelegate(callback), false); }
    public static void Add(List<EventDelegate> list, EventDelegate del) { Add(list, del, false); }
    public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot)
    {
        if (list.Contains(del)) return;
        del.oneShot = oneShot;
        list.Add(del);
    }
    public static bool Remove(List<EventDelegate> list, Callback callback) { return list.Remove(new EventDelegate(callback)); }
    public static bool Remove(List<EventDelegate> list, EventDelegate del) { return list.Remove(del); }
}

public class UICamera : MonoBehaviour
{
    // How NGUI hands a touch event to an object: a message to its components.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public GameObject tweenTarget;
    Color mDefaultColor = Color.white;

    protected UIWidget targetWidget { get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>(); } }

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; UIWidget w = targetWidget; if (w != null) w.color = value; }
    }

    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    string mNormal, mHover, mPressed, mDisabled;
    bool mIsEnabled = true;

    public string normalSprite { get { return mNormal; } set { mNormal = value; if (isEnabled) SetSprite(value); } }
    /// <summary>
    /// Hover and pressed sprites are only stored here; NGUI's button swaps to them on hover and
    /// press, but this stub never shows them.
    /// </summary>
    public string hoverSprite { get { return mHover; } set { mHover = value; } }
    public string pressedSprite { get { return mPressed; } set { mPressed = value; } }
    public string disabledSprite { get { return mDisabled; } set { mDisabled = value; if (!isEnabled) SetSprite(value); } }

    // A disabled button takes no clicks: its collider goes off and it shows its disabled sprite.
    public override bool isEnabled
    {
        // NGUI reads this state from the button's collider, so a button without an enabled 3D or
        // 2D collider counts as disabled; here a flag of its own decides, with or without a
        // collider.
        get { return enabled && mIsEnabled; }
        set
        {
            mIsEnabled = value;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            SetSprite(value ? mNormal : mDisabled);
        }
    }

    void SetSprite(string sprite)
    {
        UISprite sp = targetWidget as UISprite;
        if (sp != null && !string.IsNullOrEmpty(sprite)) sp.spriteName = sprite;
    }

    protected void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = null; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    protected void OnClick()
    {
        if (enabled && !string.IsNullOrEmpty(functionName))
            (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public object parameter;
    public VoidDelegate onClick, onDoubleClick;
    public BoolDelegate onPress, onHover, onSelect;
    public VectorDelegate onDrag;

    protected void OnClick() { if (onClick != null) onClick(gameObject); }
    protected void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    protected void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    protected void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
    protected void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
    protected void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        return l != null ? l : go.AddComponent<UIEventListener>();
    }
}
