/*
 * Drops a banana onto the ground beneath it and lets one character other than its caster trip it,
 * passing the buff info to CharacterManager and then destroying itself; an untouched banana is
 * destroyed after seven seconds.
 */
using UnityEngine;
using System.Collections;

public class BananaObj : MonoBehaviour {

    private BuffPropInfo info;
    public void setBuffInfo(BuffPropInfo info)
    {
        isTriggerd = false;
        this.info = info;

        Vector3 pos = transform.position;
        RaycastHit hit;
        // Casting straight down from 100 units above, against the Ground layer only, snaps the
        // banana onto the terrain; if nothing is hit it keeps its spawn position.
        if (Physics.Raycast(pos + Vector3.up * 100, -Vector3.up, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
        {
            pos = hit.point;
            transform.position = pos;
        }

        StartCoroutine("doCollect");
    }

    IEnumerator doCollect()
    {
        yield return new WaitForSeconds(7);
        GameObject.Destroy(gameObject);
    }
    //别的角色碰撞上香蕉
    void OnTriggerEnter(Collider other)
    {
        if (isTriggerd)
            return;

        // && binds tighter than ||, so this accepts an object tagged Player and named exactly
        // Player, or anything tagged Npc.
        if (other.CompareTag("Player") && other.gameObject.name == "Player" || other.CompareTag("Npc"))
        {
            if (info.buffCatser == other.GetComponent<CharacterControl>())
                return;

            Debug.Log("OnCharacterTriggerBanana:" + other.name);
            info.buffReciever = other.GetComponent<CharacterControl>();
            CharacterManager.Instance.bananaTriggerCharacter(info);
            // The flag blocks a second character entering in the same frame, since Destroy takes
            // effect only at the end of the frame.
            isTriggerd = true;


            GameObject.Destroy(gameObject);
        }
    }

    private bool isTriggerd = false;
}
