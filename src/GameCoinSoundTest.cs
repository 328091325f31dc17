/*
 * Empty behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class GameCoinSoundTest : MonoBehaviour
{
    public void Start()
    {
    }

    void Update()
    {

    }
}
