/*
 * Destroys this object on Awake whenever low quality mode is set.
 */
using UnityEngine;

public class HideModelForLow : MonoBehaviour {

    void Awake () {
        if(QualityManager.isLow)
            Destroy(gameObject);
    }
}
