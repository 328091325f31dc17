using UnityEngine;

/// <summary>
/// Any collider entering this trigger tells RainbowManger.instance to exit the rainbow road.
/// </summary>
public class ExitRainbowRoad : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        RainbowManger.instance.ExitRainbowRoad();
    }
}
