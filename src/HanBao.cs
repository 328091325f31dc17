using UnityEngine;

public class HanBao : MonoBehaviour {

    void OnTriggerEnter(Collider player) {
        // Deactivates first so the trigger cannot fire again. The panel then plays sprite 2
        // (nothing credited) through PlayBingGanAni.
        gameObject.SetActiveRecursively(false);

        if (UIManager.instance != null)
            UIManager.instance.CallPanelFunction("BearGameRunPanel", "PlayBingGanAni", "2_0_0");

        if(MusicManager.instance != null) MusicManager.instance.PlayCoin();
        if(UIManager.instance!=null&&UIManager.instance.GetPanel("BearGameRunPanel")!=null){
            UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50",gameObject,SendMessageOptions.DontRequireReceiver);
        }
    }
}
