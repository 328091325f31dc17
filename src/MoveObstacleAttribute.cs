/*
 * Moves a child transform back and forth between its owner's position and an offset point. Init
 * ties it to an ObstacleComponent. This class is not a component, so its Update has to be called
 * each frame by whoever holds it. The child travels to pointB, then either loops back to pointA or
 * stops and notifies the obstacle. It turns smoothly toward its current target.
 */
using UnityEngine;

#region 障碍物动画类
[System.Serializable]
public class MoveObstacleAttribute
{
	// 当前
	public	Transform Self;
	
	// 移动物体
	public Transform child;

	// 实际移动点
	public Vector3 pointA;

	public Vector3 pointB;
	
	// 移动参数
	public Vector3 PointA = new Vector3(0, 0, 2);
	
	public Vector3 PointB = new Vector3(0, 0, -2);
	
	public float Speed = 3;
	
	public float MinDis = 0.2f;

	public bool isLoop = true;
	
	public float RoationSmooth = 5;
	
	public float ActiveDistance = 50;
	
	// 属性
	private bool A_B;

	// 移动状态
	private bool enableMove = true;

	// 目标距离
	[HideInInspector]
	private float dis;

	// 值暂存
	[HideInInspector]
	private Vector3 TempPos;

	[HideInInspector]	
	private Quaternion QTemp;
	
	// 目标障碍物
	ObstacleComponent targetObs;

	public void DrawGizmos()
	{	
		if(child)
		{
			Debug.DrawLine(pointA, pointB, Color.yellow);
		}
	}

	// 初始化
	public void Init(ObstacleComponent obs, Transform child)
	{
		// ObstacleComponent
		targetObs = obs;
		Self = obs.transform;
		this.child = child;
		if(child)
		{
			// Starts the child at the owner's origin, which is also pointA.
			child.position = Self.position;
		}
	}
	
	/// <summary>
	/// 重置
	/// </summary>
	public void Reset()
	{
		A_B = false;

		enableMove = true;
	}
	
	public void Update()
	{
		// EnableMove
		if(!enableMove)
			return ;
		
		if(child)
		{
			// AB点转换
			pointA = Self.position;

			// Both ends are recomputed every frame from the owner's transform, so the path follows
			// a moving obstacle. For example, an unrotated owner at the origin with PointB
			// (0,0,-2) gives pointB (0,0,-2), which is reached in about 0.6 s at Speed 3.
			pointB = Self.rotation * PointB + Self.position;
			
			// 移动效果
			if(!A_B)
			{		
				// 判断是否移动到位
				child.Translate((pointB - child.position).normalized * Speed * Time.deltaTime, Space.World);

				dis = (pointB - child.position).sqrMagnitude;
				// Arrival means being within MinDis, compared squared: 0.2 gives 0.04.
				if(dis < MinDis * MinDis)
				{
					// loop循环
					if(isLoop)
					{
						A_B = true;
					}else
					{
						// Without looping, motion stays stopped until Reset, and the obstacle is
						// told once.
						enableMove = false;

						targetObs.onGetTargetPos();
					}
				}
				
			}else
			{	
				// 判断是否移动到位
				child.Translate((pointA - child.position).normalized * Speed * Time.deltaTime, Space.World);
				
				dis = (pointA - child.position).sqrMagnitude;
				if(dis < MinDis * MinDis)
				{
					A_B = false;
					
				}
				
			}
			
			// 设置旋转方向
			TempPos = (A_B ? pointB : pointA) - child.position;
				
			// LookRotation needs a non-zero vector, so when the child sits exactly on its target
			// the previous facing is kept.
			if(TempPos != Vector3.zero)
				QTemp = Quaternion.LookRotation(TempPos.normalized);

			// A RoationSmooth of 0 or less leaves the rotation untouched.
			if(RoationSmooth > 0)
			{
				// 转弯
				child.rotation = Quaternion.Lerp(child.rotation, QTemp, Time.deltaTime * RoationSmooth);
			}
		}
	}
	
	public void OnBecameVisible()
	{
		// 复位
		child.position = Self.position;
	}

	/// <summary>
	/// 反序列化
	/// </summary>
    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
	{
		// 移动参数
		pointA = obsInfo.moveStart;
		
		pointB = obsInfo.moveEnd;

        // PointA is not read here. While a child exists, Update overwrites pointA and pointB every
        // frame anyway.
        PointB = obsInfo.PointB;
		
		Speed = obsInfo.moveSpeed;
		
		RoationSmooth = obsInfo.rotationSmooth;
		
		ActiveDistance = obsInfo.activeDistance;

		isLoop = obsInfo.isLoop;
	}
}
#endregion
