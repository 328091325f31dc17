/*
 * Serializable guide entry pairing an id with a target Transform and a finger position.
 */
using System;
using UnityEngine;
[Serializable]
public class TalkEndGuideMode {

    public int Id;//0终点前的引导
    public Transform Trans;
    public Vector3 FingerPos;
}
