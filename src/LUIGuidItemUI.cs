using UnityEngine;

/// <summary>A guide overlay: a shade (spShader) and a finger (spFinger) pointing at a button.</summary>
public class LUIGuidItemUI : MonoBehaviour
{
    public GameObject rlContent;
    public UISprite spShader;
    public UISprite spFinger;
    public bool forceShow;
    bool shown;

    GameObject Content()
    {
        return rlContent != null ? rlContent : gameObject;
    }

    public void Show()
    {
        shown = true;
        Content().SetActive(true);
        if (spShader != null) spShader.gameObject.SetActive(true);
        if (spFinger != null) spFinger.gameObject.SetActive(true);
    }

    /// <summary>Shows the finger at offset under target.</summary>
    public void Show(Transform target, Vector3 offset)
    {
        Show();
        if (spFinger == null) return;
        spFinger.transform.parent = target;
        spFinger.transform.localPosition = offset;
    }

    public void Hide()
    {
        shown = false;
        if (spFinger != null && rlContent != null) spFinger.transform.parent = rlContent.transform;
        Content().SetActive(false);
    }

    public bool isShow()
    {
        return shown && Content().activeSelf;
    }

    /// <summary>A forced guide stays until its step is done.</summary>
    public bool isForceShow()
    {
        return forceShow && isShow();
    }
}
