/*
 * Controls a TrailRenderer on the same object. startTrail parents the object to the main camera
 * 3.3 units in front and enables the trail, stopTrail disables it, and destroyThis removes the
 * component and the object.
 */
using UnityEngine;

public class ScreenLineRender : MonoBehaviour
{
    Transform mTrans;
    TrailRenderer liner;
    Transform cameraTrans;
    bool isStart = false;
    public void startTrail()
    {
        mTrans = transform;
        cameraTrans = Camera.mainCamera.transform;
        if (Camera.mainCamera)
            mTrans.parent = cameraTrans;
        // Sitting at a fixed local depth in front of the camera keeps the trail in view as the
        // camera moves.
        mTrans.localPosition = new Vector3(0, 0, 3.3f);
        liner = gameObject.GetComponent<TrailRenderer>();
        liner.enabled = true;
        isStart = true;
    }
    public void stopTrail()
    {
        liner.enabled = false;
    }
    public void destroyThis()
    {
        isStart = false;
        Destroy(liner);
        liner = null;
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
        
        }
    }
}
