/*
 * Arms itself by chance on each enable, then fires one ActNPCEvent when an object both tagged and
 * named Player enters the trigger.
 */
using UnityEngine;

/// <summary>
/// 主动道具NPC触发器
/// </summary>
public class ActNPCTrigger : MonoBehaviour {

    public int prob = 100;
    private bool isEnable = false;

    void OnEnable()
    {
        int prob_ = Random.Range(0, 101);
        // Integer Random.Range excludes 101, so the roll is 0 to 100: prob 100 always arms, and
        // prob 0 arms once in 101 tries.
        isEnable = prob_ <= prob;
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
            var player = col.gameObject;
            if (player.name == "Player")
            {
                Debug.Log("ActNPCTrigger");
                isEnable = false;
                GameEventDispatcher.dispatcherEvent(this, new ActNPCEvent());
            }
        }
    }
}
