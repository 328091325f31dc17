/*
 * Holds an array of role audio clips; Start and Update are empty.
 */
using UnityEngine;

public class MenuSounds : MonoBehaviour
{
    public AudioClip[] roles;

    void Start()
    {

    }

    void Update()
    {

    }
}
