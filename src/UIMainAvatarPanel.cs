/*
 * Wires horizontal swipes on this panel to the main panel's avatar switching. A swipe goes forward
 * when isLeft is true and back otherwise, and only while the main panel reports the avatar area as
 * current.
 */
using UnityEngine;

public class UIMainAvatarPanel : MonoBehaviour
{
    private TouchListener mTouchListner;

    private void Awake()
    {
        mTouchListner = GetComponent<TouchListener>();
        mTouchListner.RegisterOwnerContainer(UIMainPanel.instance.gameObject);
        mTouchListner.mOnSliderListener += (isLeft) =>
        {
            if (UIMainPanel.instance.isCurrentAvatarArea)
            {
                if (isLeft)
                {
                    UIMainPanel.instance.OnNext();
                }
                else
                {
                    UIMainPanel.instance.OnPre();
                }
            }
        };
    }
}
