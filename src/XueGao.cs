/*
 * When any collider enters the trigger, the object hides itself, asks the run panel to play an
 * animation with "3_0_0", plays the coin sound, then sends ShowGold50 to that panel.
 */
using UnityEngine;

public class XueGao : MonoBehaviour {

    void OnTriggerEnter(Collider player)
    {
        // Works like HanBao but plays sprite 3. Deactivating first stops a repeat
        // trigger.
        gameObject.SetActiveRecursively(false);

        if (UIManager.instance != null)
            UIManager.instance.CallPanelFunction("BearGameRunPanel", "PlayBingGanAni", "3_0_0");

        // Each manager is optional; if one is missing, only its step is skipped.
        if(MusicManager.instance != null) MusicManager.instance.PlayCoin();
        // DontRequireReceiver keeps SendMessage from raising an error when nothing on the panel
        // handles ShowGold50.
        if(UIManager.instance!=null&&UIManager.instance.GetPanel("BearGameRunPanel")!=null){
            UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50",gameObject,SendMessageOptions.DontRequireReceiver);
        }
		
    }
}
