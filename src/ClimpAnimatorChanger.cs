/*
 * Trigger volume that, once per enable, sets the player's climb flag to isClimp and dispatches a
 * ClimbChangeEvent when the collider tagged Player and named Player enters.
 */
using UnityEngine;

public class ClimpAnimatorChanger : MonoBehaviour
{
    public bool isClimp = true;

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
        if (!isEnable) return;
        if (col.CompareTag("Player"))
        {
            if (col.gameObject.name == "Player")
            {
                Debug.Log("balanceChangerTrigger:" + isClimp);
                // Cleared so that repeated contacts do nothing until OnEnable runs again.
                isEnable = false;
                PlayerControl.Instance.character.isClimp = isClimp;
                GameEventDispatcher.dispatcherEvent(this, new ClimbChangeEvent(isClimp, PlayerControl.Instance));
            }
        }
    }
}
