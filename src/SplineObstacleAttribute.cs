/*
 * Holds a spline path for an obstacle and drives Child along it through the
 * SplineObstacleInterpolator on Self. Init or Reset must run before Update, because they build the
 * interpolator's keys from mTransforms and start it. Update then samples position and rotation at
 * updateTime and advances updateTime. DrawGizmos previews the curve with an interpolator on a
 * given transform. Context-menu helpers rename, sort or reverse the guides, and Deserialize
 * rebuilds the guide transforms from saved field info.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SplineObstacleAttribute
{
	public float speed = 1f;

	public Transform Self;

	public Transform Child;

	public float Duration = 10f;

	public ObstacleWrapMode WrapMode = ObstacleWrapMode.ONCE;

	public bool isLoop = false;

	public bool AutoClose = true;

	[HideInInspector]
	public bool HideOnExecute = true;

	[HideInInspector]
	public bool drawGizmos = true;

	public float ActiveDistance = 50f;

	private SplineObstacleInterpolator mSplineInterp;

	public Transform[] mTransforms;

	public float updateTime;

	public void Init(Transform tr, Transform child)
	{
		this.Self = tr;
		this.Child = child;
		this.mSplineInterp = (this.Self.GetComponent(typeof(SplineObstacleInterpolator)) as SplineObstacleInterpolator);
		this.SetupSplineInterpolator(this.mSplineInterp, this.mTransforms);
		this.mSplineInterp.StartInterpolation(true, this.WrapMode);
		this.drawGizmos = true;
		this.updateTime = 0f;
	}

	public void Reset()
	{
		if (this.Self != null)
		{
			this.updateTime = 0f;
			this.SetupSplineInterpolator(this.mSplineInterp, this.mTransforms);
			this.mSplineInterp.StartInterpolation(true, this.WrapMode);
		}
	}

	public void Update()
	{
		this.Child.position = this.getPointAtTime(this.updateTime);
		this.Child.rotation = this.GetQuaternionAtTime(this.updateTime);
		// updateTime is in interpolator time, so with Duration 10 and speed 1 one pass takes 10
		// seconds. Without isLoop, updateTime keeps growing past Duration.
		this.updateTime += Time.deltaTime * this.speed;
		if (this.isLoop)
		{
			if (this.updateTime >= this.Duration)
			{
				// Subtracting instead of zeroing keeps the overshoot, so 10.03 becomes 0.03.
				this.updateTime -= this.Duration;
			}
		}
	}

	public void SetupSplineController(Transform[] tans)
	{
		this.mTransforms = tans;
	}

	public void Clear()
	{
		this.mTransforms = null;
	}

	public void DrawGizmos(Transform tr)
	{
		// Sampling needs at least two guide points, and all of them must be non-null.
		if (!this.drawGizmos || this.mTransforms == null || this.mTransforms.Length < 2)
		{
			return;
		}
		for (int i = 0; i < this.mTransforms.Length; i++)
		{
			if (this.mTransforms[i] == null)
			{
				return;
			}
		}
		SplineObstacleInterpolator splineObstacleInterpolator = tr.GetComponent(typeof(SplineObstacleInterpolator)) as SplineObstacleInterpolator;
		this.SetupSplineInterpolator(splineObstacleInterpolator, this.mTransforms);
		// Samples every 0.01 time units from the first guide's position and joins the samples with
		// green lines, giving about 1000 segments for Duration 10.
		splineObstacleInterpolator.StartInterpolation(false, this.WrapMode);
		Vector3 position = this.mTransforms[0].position;
		float num = 0f;
		while (num < this.Duration)
		{
			num += 0.01f;
			Vector3 hermiteAtTime = splineObstacleInterpolator.GetHermiteAtTime(num);
			Gizmos.color = Color.green;
			Gizmos.DrawLine(position, hermiteAtTime);
			position = hermiteAtTime;
		}
	}

	private void SetupSplineInterpolator(SplineObstacleInterpolator interp, Transform[] trans)
	{
		interp.Reset();
		// Key spacing: with AutoClose, Duration is split over Length segments, which includes the
		// closing one back to the first point; otherwise it is split over Length-1. With 5 points
		// and Duration 10, the spacing is 2 (keys 0 to 8, closing at 10) or 2.5 (keys 0 to 10).
		float time = (!this.AutoClose) ? (this.Duration / (float)(trans.Length - 1)) : (this.Duration / (float)trans.Length);
		int i;
		for (i = 0; i < trans.Length; i++)
		{
			Quaternion q;
			// Each key faces the next point, using its own up vector. The last key faces the first
			// point when the path is closed; otherwise it keeps its own rotation.
			if (i != trans.Length - 1)
			{
				q = Quaternion.LookRotation(trans[i + 1].position - trans[i].position, trans[i].up);
			}
			else if (this.AutoClose)
			{
				q = Quaternion.LookRotation(trans[0].position - trans[i].position, trans[i].up);
			}
			else
			{
				q = trans[i].rotation;
			}
			interp.AddPoint(trans[i].position, q, time * (float)i, new Vector2(0f, 1f));
		}
		if (this.AutoClose)
		{
			// After the loop, i equals trans.Length, so the closing time is time*Length, which
			// equals Duration.
			interp.SetAutoCloseMode(time * (float)i);
		}
	}

	/// <summary>
	/// getPoint and getQuaternion take a 0–1 fraction scaled by Duration, while the AtTime variants
	/// take raw interpolator time.
	/// </summary>
	public Vector3 getPoint(float percent)
	{
		return this.mSplineInterp.GetHermiteAtTime(percent * this.Duration);
	}

	public Vector3 getPointAtTime(float time)
	{
		return this.mSplineInterp.GetHermiteAtTime(time);
	}

	public Quaternion getQuaternion(float percent)
	{
		return this.mSplineInterp.GetQuaternionAtTime(percent * this.Duration);
	}

	public Quaternion GetQuaternionAtTime(float time)
	{
		return this.mSplineInterp.GetQuaternionAtTime(time);
	}

	[ContextMenu("rename children")]
	private void RenameChildren()
	{
		for (int i = 0; i < this.mTransforms.Length; i++)
		{
			// The D2 format gives names pivot01, pivot02, and so on.
			this.mTransforms[i].name = "pivot" + string.Format("{0:D2}", i + 1);
		}
	}

	[ContextMenu("Sort children")]
	private void Sort()
	{
		string[] array = new string[this.mTransforms.Length];
		int[] array2 = new int[this.mTransforms.Length];
		for (int i = 0; i < this.mTransforms.Length; i++)
		{
			string name = this.mTransforms[i].name;
			int num = 0;
			for (int j = 0; j < this.mTransforms.Length; j++)
			{
				if (this.CompareString(name, this.mTransforms[j].name) > 0)
				{
					num++;
				}
			}
			array2[i] = num;
			UnityEngine.Debug.Log("id:" + num);
		}
		Transform[] array3 = new Transform[this.mTransforms.Length];
		for (int k = 0; k < this.mTransforms.Length; k++)
		{
			array3[array2[k]] = this.mTransforms[k];
		}
		this.mTransforms = null;
		this.mTransforms = array3;
	}

	private int CompareString(string strA, string strB)
	{
		// Returns -1 when A's number is less than or equal to B's, and 1 otherwise, never 0.
		return (int.Parse(strA.Substring("ScenePoint__".Length)) <= int.Parse(strB.Substring("ScenePoint__".Length))) ? -1 : 1;
	}

	[ContextMenu("Inverse")]
	private void Inverse()
	{
		Transform[] array = new Transform[this.mTransforms.Length];
		for (int i = 0; i < this.mTransforms.Length; i++)
		{
			// Reversing the guide order reverses the direction of travel along the spline.
			array[this.mTransforms.Length - i - 1] = this.mTransforms[i];
		}
		this.mTransforms = null;
		this.mTransforms = array;
	}

	/// <summary>
	/// Destroys the current guide objects at once with DestroyImmediate. It then creates one empty
	/// GameObject per saved node under trans, restoring its local pose and a pivotNN name. The
	/// interpolator is not rebuilt here; Init or Reset reads the new mTransforms.
	/// </summary>
	public void Deserialize(ObstacleComponentFieldInfo obsInfo, Transform trans)
	{
		this.isLoop = obsInfo.isLoop;
		this.AutoClose = obsInfo.AutoClose;
		this.speed = obsInfo.moveSpeed;
		this.ActiveDistance = obsInfo.activeDistance;
		for (int i = 0; i < this.mTransforms.Length; i++)
		{
			UnityEngine.Object.DestroyImmediate(this.mTransforms[i].gameObject);
		}
		this.mTransforms = new Transform[obsInfo.splineNodePos.Length];
		for (int j = 0; j < this.mTransforms.Length; j++)
		{
			GameObject gameObject = new GameObject();
			this.mTransforms[j] = gameObject.transform;
			this.mTransforms[j].parent = trans;
			this.mTransforms[j].localPosition = obsInfo.splineNodePos[j];
			this.mTransforms[j].localRotation = obsInfo.splineNodeRot[j];
			this.mTransforms[j].name = "pivot" + string.Format("{0:D2}", j + 1);
		}
	}
}
