/*
 * Asks AssetManager to load ground groundId whenever any collider enters, with no tag check.
 */
using UnityEngine;

public class LoadingGroundTrigger : MonoBehaviour
{
    //确认加载Ground1
    public int groundId = 1;

    void OnTriggerEnter()
    {
        AssetManager.instance.LoadNewGround(groundId);
    }
}
