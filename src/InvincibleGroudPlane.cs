/*
 * Shows the plane and enables its collider only while the player's character is invincible,
 * checked every frame while enabled.
 */
using UnityEngine;

public class InvincibleGroudPlane : MonoBehaviour
{
    bool isAct = false;

    MeshRenderer render = null;
    BoxCollider collider = null;

    void Awake()
    {
        // Both components must be on this GameObject; otherwise Update dereferences null.
        render = GetComponent<MeshRenderer>();
        collider = GetComponent<BoxCollider>();
    }

    void OnEnable()
    {
        isAct = true;
    }

    void OnDisable()
    {
        isAct = false;
    }

    void Update()
    {
        if (!isAct) return;
        if (PlayerControl.Instance.character.isInvicinble)
        {
            render.enabled = true;
            collider.enabled = true;
        }
        else
        {
            render.enabled = false;
            collider.enabled = false;
        }
    }
}
