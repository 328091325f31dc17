/*
 * Acts as a one-shot trigger. When the object named "Player" with the Player tag enters, it copies
 * isRowing onto PlayerControl and dispatches a RowingChangeEvent, then stays disarmed until it is
 * re-enabled.
 */
using UnityEngine;

public class RowingChanger : MonoBehaviour
{
    public bool isRowing = true;
    private bool isEnable = false;
    void OnEnable()
    {
        isEnable = true;
    }
    void OnDisable()
    {
        isEnable = false;
    }
    void OnTriggerEnter(Collider col)
    {
        if (!isEnable)
            return;
        if (col.CompareTag("Player"))
        {
            if (col.gameObject.name == "Player")
            {
                Debug.Log("RowingChangerTrigger:" + isRowing);
                isEnable = false;
				PlayerControl.Instance.isRowing = isRowing;
                GameEventDispatcher.dispatcherEvent(this, new RowingChangeEvent(isRowing, PlayerControl.Instance));
            }
        }
    }
}
