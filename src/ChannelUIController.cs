/*
 * Hides the given object when the current channel is GameChannel.FBMM and shows it otherwise; a
 * null object is ignored.
 */
using UnityEngine;

public class ChannelUIController {

    //FBMM -- 朋友墙红点
    public static void CheckCanShowDot(GameObject obj) {
        if (obj != null) {
            if (GameDataManager.getCurrentChannel() == GameChannel.FBMM) {
                obj.SetActive(false);
            } else {
                obj.SetActive(true);
            }
        }
    }
}
