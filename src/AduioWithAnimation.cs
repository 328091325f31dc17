/*
 * Plays the attached audio once each time an animation clip passes the playAudioTime fraction,
 * starting the clip at a random point; Update runs only while the renderer is visible and the game
 * is running.
 */
using UnityEngine;

public class AduioWithAnimation : MonoBehaviour
{
    public Animation animation;

    public AnimationClip ani;

    public float playAudioTime = 0.1f;

    private bool isPlay = false;
    void OnEnable()
    {
        if (MusicManager.instance != null)
            enabled = MusicManager.instance.IsMusicOn;
        // Integer Range(0, 100) gives 0 to 99, so the clip starts between 0 and 0.99 of its
        // length.
        animation[ani.name].time = UnityEngine.Random.Range(0, 100) / 100f * animation[ani.name].length;
        animation.Play(ani.name);
    }

    void Update()
    {
        if (Master.GameState != GameState.Running) return;
        if (!isPlay && animation[ani.name].normalizedTime > playAudioTime)
        {
            isPlay = true;
            audio.Play();
        }

        if (isPlay && animation[ani.name].normalizedTime > 1)
        {
            animation[ani.name].normalizedTime %= 1;
            isPlay = false;
        }
    }

    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
