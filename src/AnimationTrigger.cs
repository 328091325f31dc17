/*
 * On enable, rewinds the target's default clip and holds it at its first frame. It replays the
 * clip from the start whenever an object tagged and named Player enters the trigger.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

    public GameObject target;

    private bool isTriggerd = false;

    void OnTriggerEnter(Collider other)
    {
        if (isTriggerd)
            return;

        if (other.CompareTag("Player"))
        {
            var player = other.gameObject;
            if (player.name == "Player")
            {
                if (target != null && target.animation != null)
                {
                    target.animation[target.animation.clip.name].time = 0f;
                    target.animation.Play(target.animation.clip.name);
                }
            }
        }
    }

    void OnEnable()
    {
        if (target != null && target.animation != null)
        {
            Debug.Log("resetAnimation!!!!!!!!!!!!!!!!!!!");

            target.animation[target.animation.clip.name].time = 0f;
            target.animation.Play(target.animation.clip.name);
            // Sample applies the frame-zero pose before Stop, so the target rests in the clip's
            // opening pose instead of wherever it last stopped.
            target.animation.Sample();
            target.animation.Stop();
        }
    }

}
