/*
 * Holds a start and an end position, each with its time.
 */
using UnityEngine;

public class Swipe {
	public Vector3 end;
	public float endTime;
	public Vector3 start;
	public float startTime;
}
