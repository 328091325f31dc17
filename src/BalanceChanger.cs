/*
 * Once per enable, reacts when the collider tagged and named "Player" enters: sets the player's
 * isBalanceShift, dispatches a BalanceChangeEvent and, when isBalance is false, calls
 * MoveToTargetTrack(0, 60).
 */
using UnityEngine;

public class BalanceChanger : MonoBehaviour 
{
	public bool isBalance = true;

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
		if(!isEnable)
			return; 

		if (col.CompareTag("Player"))
		{
            if (col.gameObject.name == "Player")
            {
                //调整Player在赛道线的位置

                Debug.Log("balanceChangerTrigger:" + isBalance);
                // Disarms the trigger first, so only an OnDisable/OnEnable cycle re-arms it.
                isEnable = false;
                PlayerControl.Instance.isBalanceShift = isBalance;
                GameEventDispatcher.dispatcherEvent(this, new BalanceChangeEvent(isBalance, PlayerControl.Instance));

                if (!isBalance)
                {
                    PlayerControl.Instance.MoveToTargetTrack(0, 60);
                }
            }

        }
	}
}
