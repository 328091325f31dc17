/*
 * Settings that replaceCameraParam applies and snapshots. By default it follows and auto-rotates,
 * without eased damping.
 */
using UnityEngine;

public class CameraParam
{
	public float distance;
	public float height;
	public float shiftAngle;
	public float distanceDamping;
	public float shiftDamping;
	public float heightDamping;
	public float lerpDamping;
	public bool isFollowTarget=true;
	public bool isLerpDamping=false;
	public bool isAutoRotate=true;
}
