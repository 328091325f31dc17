/*
 * Captures an ObstacleComponent's settings in a serializable plain data object.
 * CreateObstacleComponentInfo builds a fresh instance and fills it in four passes: transform and
 * animation settings, then movement data chosen by the obstacle type, then trigger data chosen by
 * the trigger result, then NPC control flags. Fields that no pass touches keep their initializer
 * defaults, such as colliderRadius 1 or colliderSize (3,3,1). The static pass runs first, so
 * obstacleID is already set when the spline pass logs a missing guide point.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ObstacleComponentFieldInfo
{
	public bool isSpawned;
	public bool isHide;
	public int obstacleID;
	public float moveSpeed;
	public float activeDistance;
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	public Vector3 moveStart;
	public Vector3 moveEnd;
	public Vector3 PointB;
	public float rotationSmooth;
	public float colliderRadius = 1f;
	public Vector3 colliderCenter = Vector3.zero;
	public Vector3 colliderSize = new Vector3(3f, 3f, 1f);
	public Vector3[] splineNodePos;
	public Quaternion[] splineNodeRot;
	public bool isLoop = false;
	public bool AutoClose = true;
	public float upSpeed = 15f;
	public Vector3 bounceTarget;
	public Vector3 bounceStart;
	public float flySpeed = 15f;
	public float gravity = 15f;
	public bool up;
	public bool down;
	public bool left;
	public bool right;
	public AIType aiType;
	public float accTime = 0.7f;
	public int totemsAniID = 1;
	public float activeAnimDis = 1f;
	public bool isFowardPlay = true;
	public bool random;
	public float randomRate;
	public ObstacleAnimType animType;
	public ObstacleAnimClip animClip;
	public ObstacleAnimClip activeAnimClip;
	public AnimationClip[] idleAnimClips;
	public string[] idleAnimNames;
	public bool isActiveTargetEffect = true;
	public float minRandomTime;
	public float maxRandomTime;
	public bool isDisableOnLow = false;
	public bool isRender = true;

	public static ObstacleComponentFieldInfo CreateObstacleComponentInfo(ObstacleComponent obstacleComponent)
	{
		ObstacleComponentFieldInfo obstacleComponentFieldInfo = new ObstacleComponentFieldInfo();
		obstacleComponentFieldInfo.SetStaticObstacleInfo(obstacleComponent);
		obstacleComponentFieldInfo.SetObstacleAttribute(obstacleComponent);
		obstacleComponentFieldInfo.SetTriggerResultData(obstacleComponent.triggerResult, obstacleComponent.triggerData);
		obstacleComponentFieldInfo.SetNPCControlData(obstacleComponent);
		return obstacleComponentFieldInfo;
	}

	/// <summary>
	/// Takes the pose from the transform's local values, so it is relative to the parent.
	/// idleAnimNames and idleAnimClips are arrays, so assigning them shares the component's array
	/// objects rather than copying their elements.
	/// </summary>
	public void SetStaticObstacleInfo(ObstacleComponent obstacleComp)
	{
		Transform transform = obstacleComp.transform;
		this.obstacleID = obstacleComp.obstacleID;
		this.localPosition = transform.localPosition;
		this.localRotation = transform.localRotation;
		this.localScale = transform.localScale;
		this.random = obstacleComp.random;
		this.randomRate = obstacleComp.randomRate;
		this.isRender = obstacleComp.isRender;
		this.totemsAniID = obstacleComp.totemsAniID;
		this.activeAnimDis = obstacleComp.activeAnimDis;
		this.isFowardPlay = obstacleComp.isFowardPlay;
		this.animType = obstacleComp.animType;
		this.animClip = obstacleComp.animClip;
		this.activeAnimClip = obstacleComp.activeAnimClip;
		this.idleAnimNames = obstacleComp.idleAnimNames;
		this.idleAnimClips = obstacleComp.idleAnimClips;
		this.isActiveTargetEffect = obstacleComp.isActiveTargetEffect;
		this.minRandomTime = obstacleComp.minRandomTime;
		this.maxRandomTime = obstacleComp.maxRandomTime;
		this.isDisableOnLow = obstacleComp.isDisableOnLow;
	}

	/// <summary>
	/// Only two ObstacleType values lead to movement data: 曲线移动 fills the spline fields and 两点移动
	/// fills the two-point fields. Any other type leaves moveSpeed, activeDistance and the move
	/// points at their defaults.
	/// </summary>
	public void SetObstacleAttribute(ObstacleComponent obstacleComponent)
	{
		ObstacleType type = obstacleComponent.type;
		if (type != ObstacleType.曲线移动)
		{
			if (type == ObstacleType.两点移动)
			{
				this.SetMoveObstacleInfo(obstacleComponent.moveObstacleAttribute);
			}
		}
		else
		{
			this.SetSplineObstacleInfo(obstacleComponent.splineObstacleAttribute);
		}
	}

	/// <summary>
	/// pointA and pointB become moveStart and moveEnd. The attribute's separate capitalised PointB
	/// is kept in its own field.
	/// </summary>
	public void SetMoveObstacleInfo(MoveObstacleAttribute attribute)
	{
		this.moveStart = attribute.pointA;
		this.moveEnd = attribute.pointB;
		this.PointB = attribute.PointB;
		this.moveSpeed = attribute.Speed;
		this.rotationSmooth = attribute.RoationSmooth;
		this.activeDistance = attribute.ActiveDistance;
		this.isLoop = attribute.isLoop;
	}

	public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
	{
		this.isLoop = attribute.isLoop;
		this.AutoClose = attribute.AutoClose;
		this.moveSpeed = attribute.speed;
		this.activeDistance = attribute.ActiveDistance;
		// With null or empty guide transforms it only logs the obstacleID, and splineNodePos and
		// splineNodeRot keep their current values, which are null on a fresh instance.
		if (attribute.mTransforms == null || attribute.mTransforms.Length == 0)
		{
			UnityEngine.Debug.Log("移动障碍没有设置引导点，obstacleID = " + this.obstacleID);
		}
		else
		{
			// The two arrays are index-aligned: node i's parent-relative pose is splineNodePos[i]
			// with splineNodeRot[i].
			this.splineNodePos = new Vector3[attribute.mTransforms.Length];
			for (int i = 0; i < this.splineNodePos.Length; i++)
			{
				this.splineNodePos[i] = attribute.mTransforms[i].localPosition;
			}
			this.splineNodeRot = new Quaternion[attribute.mTransforms.Length];
			for (int j = 0; j < this.splineNodeRot.Length; j++)
			{
				this.splineNodeRot[j] = attribute.mTransforms[j].localRotation;
			}
		}
	}

	/// <summary>
	/// 弹跳 copies bounce data, 加速 copies accTime, and 碰撞击飞 or any other result changes nothing, so
	/// flySpeed 15, gravity 15 and accTime 0.7 stay at their defaults.
	/// </summary>
	public void SetTriggerResultData(TriggerResult result, TriggerResultData data)
	{
		switch (result)
		{
		case TriggerResult.弹跳:
			// bounceTarget and bounceStart are Transforms here, and only their localPosition is
			// stored.
			this.bounceTarget = data.bounceTarget.localPosition;
			this.bounceStart = data.bounceStart.localPosition;
			this.flySpeed = data.flySpeed;
			this.gravity = data.gravity;
			break;
		case TriggerResult.碰撞击飞:
			break;
		case TriggerResult.加速:
			this.accTime = data.accTime;
			break;
		default:
			return;
		}
	}

	/// <summary>
	/// Runs for every obstacle type and copies the four direction flags and aiType as they are.
	/// </summary>
	public void SetNPCControlData(ObstacleComponent obstacleComp)
	{
		this.up = obstacleComp.up;
		this.down = obstacleComp.down;
		this.left = obstacleComp.left;
		this.right = obstacleComp.right;
		this.aiType = obstacleComp.aiType;
	}
}
