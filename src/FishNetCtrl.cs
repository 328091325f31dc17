/*
 * Holds a fishing-net animation on its first frame until the boat comes within gap units, then
 * plays it once. Re-enabling the object rewinds it. Update runs only while the object is visible,
 * and it needs boat to be set in Start.
 */
using UnityEngine;
using System.Collections;
//捕鱼网鱼群
public class FishNetCtrl : MonoBehaviour
{
    public Transform Self;
    private Transform boat;
    public Animation ani;
    public float gap;
    private float dis;
    private string AnimName = "Take 001";

    void Start()
    {
        if (GameControl.instance != null)
            boat = GameControl.instance.rowingBoatControl.transform;
    }

    void OnEnable()
    {
        // Sampling at time 0 and then stopping poses the first frame without playing it. Setting
        // isPlay to false arms the trigger again.
        ani[AnimName].time = 0f;
        ani.Play(AnimName);
        ani.Sample();
        ani.Stop();
        isPlay = false;
    }

    private bool isPlay = true;
    void Update()
    {
        dis = (boat.position - transform.position).sqrMagnitude;
        // Compares squared distances, so no square root is needed.
        if (dis < gap * gap&&!isPlay)
        {
            isPlay = true;
            ani.Play(AnimName);
        }
    }


    IEnumerator playAnim()
    {
        ani.Play(AnimName);
        yield return new WaitForSeconds(ani[AnimName].length);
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
