/*
 * Animation event handler that halts the player by zeroing its speed.
 */
using UnityEngine;

public class CameraOnLevelFinish : MonoBehaviour {


    #region Animation Events

    public void StopPlayer()
    {
        PlayerControl.Instance.currentSpeed = 0;
    }
    #endregion

}
