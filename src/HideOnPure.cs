/*
 * Hides its own GameObject on each enable when DataController.instance.IsPure is true.
 */
using UnityEngine;

public class HideOnPure : MonoBehaviour {
    void OnEnable()
    {
        gameObject.SetActive(!DataController.instance.IsPure);
    }
}
