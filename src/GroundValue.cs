/*
 * Attaches a Ground reference and its Transform to a GameObject, with no logic of its own.
 */
using UnityEngine;

public class GroundValue : MonoBehaviour {
    public Ground ground;
    public Transform groundObj;
}
