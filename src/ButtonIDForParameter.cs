/*
 * Holds an integer ID that other code can read from a button object.
 */
using UnityEngine;

public class ButtonIDForParameter : MonoBehaviour
{
    public int ID;
}
