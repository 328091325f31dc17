/*
 * When the object named and tagged Player enters this trigger, the inspector values are copied
 * into a new CameraParam and passed to CameraFollow.Instance.replaceCameraParam, so a zone of the
 * level can retune the follow camera. Entry does nothing in level mode once the level is complete,
 * or when no CameraFollow instance exists.
 */
using UnityEngine;

public class CameraParameterRecorder : MonoBehaviour {

    public float distance=8.99f;          
    public float height= 3.45f;
    public float shiftAngle= 0.0f;
    public float distanceDamping= 10f;
    public float heightDamping= 1f;
    public float shiftDamping= 3f;
    public bool isFollowTarget= true;
    public bool isLerpDamping = false;
    public float lerpDamping= 1f;
    public bool isAutoReset=false;
    public float duration=-1f;
    public bool isAutoRotate = true;
    private void OnTriggerEnter(Collider other)
    {
        // Both the tag and the exact name must match, so other objects tagged Player are ignored.
        if (!other.CompareTag("Player")) return;
        if (other.gameObject.name != "Player")
            return;

        if (GameControl.instance != null && GameControl.instance.isLevelMode)
        {
            if (LevelModelManager.Instance != null)
            {
                if (LevelModelManager.Instance.isComplete)
                {
                    return;
                }
            }
        }
         

        if (CameraFollow.Instance != null)
        {
            // Without auto reset, -1 is written into the duration field itself before the call, so
            // the value stays -1 for every later entry too.
            if (!isAutoReset) duration = -1;
			
			CameraParam parameter = new CameraParam();
			parameter.distance = this.distance;
			parameter.height =this.height;
			parameter.shiftAngle =this.shiftAngle;
			parameter.distanceDamping =this.distanceDamping;
			parameter.shiftDamping = this.shiftDamping;
			parameter.isFollowTarget = this.isFollowTarget;
            parameter.heightDamping = this.heightDamping;
            parameter.isLerpDamping = this.isLerpDamping;
            parameter.lerpDamping = this.lerpDamping;
            parameter.isAutoRotate = isAutoRotate;
            CameraFollow.Instance.replaceCameraParam(parameter,true,duration);
        }
        
    }


    
}
