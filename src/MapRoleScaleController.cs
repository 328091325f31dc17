/*
 * Hides or shows an object by scale alone: zero scale hides it, uniform scale 25 enlarges it.
 */
using UnityEngine;

public class MapRoleScaleController : MonoBehaviour {

    public void StartScaleTweenSmall()
    {
        this.gameObject.transform.localScale = Vector3.zero;
    }

    public void StartScaleTweenBig()
    {
        this.gameObject.transform.localScale = Vector3.one*25;
    }
}
