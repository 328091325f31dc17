/*
 * Turns the Effect object on and off through two private methods.
 */
using UnityEngine;

public class TreasureEffect : MonoBehaviour
{
    public GameObject Effect;

    private void ShowTreasureEffect()
    {
        Effect.SetActive(true);
    }

    private void HideTreasureEffect()
    {
        Effect.SetActive(false);
    }
}
