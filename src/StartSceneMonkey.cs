/*
 * Each time the object is enabled, waits two seconds, then shows the animation's object and plays
 * "fly" once.
 */
using UnityEngine;
using System.Collections;

public class StartSceneMonkey : MonoBehaviour {
    public Animation ani;
    void OnEnable() {
        StartCoroutine("playAnim");
    }
    void Start() {

    }
    void Update() {

    }

    IEnumerator playAnim() {
        yield return new WaitForSeconds(2f);

        ani.gameObject.SetActive(true);
        ani.Play("fly");
        ani.wrapMode = WrapMode.Once;
    }
}
