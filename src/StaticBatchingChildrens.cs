/*
 * On Awake, statically batches this object's children, skipping this when both the quality and
 * device low flags are set.
 */
using UnityEngine;

public class StaticBatchingChildrens : MonoBehaviour
{
    private bool isBatched = false;

    void Awake()
    {
        if (isBatched)
            return;

        if (QualityManager.isLow && SDKManager.instance.lowDevice)
        {
        }
        else
            StaticBatchingUtility.Combine(gameObject);
    }
}
