using UnityEngine;

public delegate void OnSliderEvent(bool isLeft);

/// <summary>
/// Reports a horizontal swipe (press and release at least MinDistance pixels apart) to
/// mOnSliderListener, true for a swipe to the left. With an owner container registered, only
/// while the panel that holds it is UIManager's top panel.
/// </summary>
public class TouchListener : MonoBehaviour
{
    const float MinDistance = 50;

    public OnSliderEvent mOnSliderListener;
    GameObject owner;
    Vector3 downPos;
    bool down;

    public void RegisterOwnerContainer(GameObject owner)
    {
        this.owner = owner;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            downPos = Input.mousePosition;
            down = true;
        }
        else if (down && Input.GetMouseButtonUp(0))
        {
            down = false;
            float dx = Input.mousePosition.x - downPos.x;
            Transform panel = owner != null ? UIManager.instance.GetContainerPanel(owner.transform) : null;
            if (Mathf.Abs(dx) >= MinDistance && mOnSliderListener != null
                && (owner == null || panel != null && panel.gameObject == UIManager.instance.GetTopPanel()))
                mOnSliderListener(dx < 0);
        }
    }
}
