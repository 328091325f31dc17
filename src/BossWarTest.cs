/*
 * Publishes itself as a static instance. Init invokes the given callback at once, and the pause,
 * resume, red-paper and resurrection hooks do nothing.
 */
using UnityEngine;

public class BossWarTest : MonoBehaviour {

    private bool isStart = false;
    public static BossWarTest instance = null;

    void Awake() {
        instance = this;
    }

    public void Init(ShipsControl.OnPlayerInitCallback callBack) {
        callBack();
    }


    public void onGamePause() {
    }


    public void onGameResume() {
    }


    public void onGotRedPaper(int count) {
    }


    public void onResurrection() {
    }
}
