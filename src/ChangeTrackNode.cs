/*
 * Trigger volume that, when a Player-tagged collider enters, switches the current ground to this
 * node's route and has GroundManager rebuild the following map.
 */
using UnityEngine;

public class ChangeTrackNode : MonoBehaviour
{
    public int roadID = 1;
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (GroundManager.instance.curGround.roadID == roadID)
                return;

            GroundManager.instance.curGround.SetTrackNode(roadID);

            GroundManager.instance.ResetNextMapByChangeTrack();

        }
    }
}
