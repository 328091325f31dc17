/*
 * Checks the road ahead of an NPC with three forward rays, one per lane, and steers it. Each
 * lane's result is kept in a CheckObstacleInfo. An obstacle in the NPC's own lane can trigger, by
 * a random roll, a swipe in the obstacle's move direction. Otherwise, a prop that was seen can
 * make the NPC step one lane toward it. Init must run before checkRoadObstacle, and each swipe
 * blocks further checks for 0.1 seconds.
 */
using UnityEngine;
using System.Collections;

#region 障碍物类
[System.Serializable]
/// <summary>
/// 信息类
/// </summary>
public class CheckObstacleInfo
{
	// 障碍物脚本
	public ObstacleComponent roadObjInfo = null;
	
	// 是否存在障碍物
	public bool isHaveObstacle = false;

	// AI方向
	public SwipeDir dir = SwipeDir.None;

	// 该障碍物的赛道Id
	public int trackId = 0;

	// 是否是道具
	public bool isProp = false;
}
#endregion

/// <summary>
/// NPC路况检测
/// </summary>
public class NPCRoadChecker : MonoBehaviour
{
	// NPC等级、障碍物等主要信息类
	[HideInInspector]
	public NPCControl npcCtrl = null;

	// AI观察距离
	public float AIWatchDistance = 0.7f;

	// AI躲避障碍物概率
	public int AIHideObsProbably = 80;

	// AI通道转换寻找道具
	public bool autoFindProp = true;

	// AI寻找道具概率
	public int AIFindPropProbably = 80;

	// 调试显示线条
	public bool showRayLine = false;

	// 当前赛道障碍物
	CheckObstacleInfo curRoadObsInfo;

	// 赛道信息
	public CheckObstacleInfo[] roadObsInfo = null;
	
	// 开始
	private bool isStart = false;

	// NPC是否正在进行路径偏移
	private bool isMoving = false;

	// 目标路径
	int  targetPath = 0;
	 
	// 下一路径
	int nextPath = 0;

	// 额外属性（优化相关）
	Transform mTrans;	

    int obstacleLayerMask;	//障碍物层
	
	// 初始化路况信息
	private void initRoadInfos()
	{
		// Index i holds lane trackId i-1, so the lanes are -1, 0 and 1 along the NPC's right axis.
		roadObsInfo = new CheckObstacleInfo[3];
		
		CheckObstacleInfo obsInfo = null;
		for(int i = 0; i<3; i++)
		{
			obsInfo = new CheckObstacleInfo();
			obsInfo.trackId = i-1;
			roadObsInfo[i] = obsInfo;
		}
	}

    /// <summary>
    /// With isStart cleared, checkRoadObstacle returns at once.
    /// </summary>
    public void destroyThis()
    {
        isStart = false;
        npcCtrl = null;
        mTrans = null;
        roadObsInfo = null;
    }

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		// 块坐标
		mTrans = transform;
		
		//检测物体层
		obstacleLayerMask = (1<<LayerMask.NameToLayer("Obstacle"));
		
		//赛道障碍信息
		initRoadInfos();

		isStart = true;
	}
	
	/// <summary>
	/// 检测当前地形
	/// </summary>
	public void checkRoadObstacle()
	{
		if(!isStart)
			return ;
		
		// No checks run while a swipe lockout is active.
		if(isMoving)
			return;
		
		bool isHaveObstacle = false;
		bool isHaveProp = false;

		// 3条地面射线
		for(int i = 0; i< roadObsInfo.Length; i++)
		{
			// Each ray starts 0.5 units up in lane i-1, whatever lane the NPC is in. Subtracting
			// trackId × roadWidth recentres the rays on the middle lane. For example, an NPC in
			// lane 1 with road width 3 casts ray 0 from 6 units to its left.
			CheckObstacleInfo roadInfo = new CheckObstacleInfo();
			
			// 射线起始位置
			Ray ray = new Ray(
				mTrans.position - mTrans.right * npcCtrl.character.trackId * npcCtrl.roadWidth + (i-1)* npcCtrl.roadWidth * mTrans.right + mTrans.up*0.5f, 
				mTrans.forward);
			
			RaycastHit hit;

			// 速度 * 0.5s
			float distance = Mathf.Max(1, npcCtrl.currentSpeed * AIWatchDistance);

			if(showRayLine)
				Debug.DrawRay(
					mTrans.position - mTrans.right * npcCtrl.character.trackId * npcCtrl.roadWidth + (i-1)* npcCtrl.roadWidth * mTrans.right + mTrans.up*0.5f, 
					mTrans.forward * distance, Color.yellow);
			
			// The ray length is speed × AIWatchDistance, at least 1: 30 × 0.7 gives 21 units.
			if(Physics.Raycast(ray, out hit, distance, obstacleLayerMask))
			{
				// 障碍物信息储存
				if(hit.collider.gameObject.GetComponent<ObstacleComponent>()!=null || 
					hit.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>()!=null || 
					hit.collider.gameObject.transform.parent.parent.GetComponent<ObstacleComponent>()!=null 
					)
				{
					// The ObstacleComponent may sit on the hit collider, its parent or its
					// grandparent. The nearest one is used.
					ObstacleComponent info = null;
					if(hit.collider.gameObject.GetComponent<ObstacleComponent>()!=null)
						info = hit.collider.gameObject.GetComponent<ObstacleComponent>();
					else if(hit.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>()!=null)
						info = hit.collider.gameObject.transform.parent.GetComponent<ObstacleComponent>();
					else if(hit.collider.gameObject.transform.parent.parent.GetComponent<ObstacleComponent>()!=null)
						info = hit.collider.gameObject.transform.parent.parent.GetComponent<ObstacleComponent>();


					if(info == null)
						continue;

					// The same obstacle seen again in this lane is skipped for this lane,
					// so one obstacle causes one reaction.
					if(roadObsInfo[i].roadObjInfo!=null && roadObsInfo[i].roadObjInfo == info)
						continue;

					roadObsInfo[i].roadObjInfo = info;


					// Only AIType.普通 obstacles store a dodge direction, which is the obstacle's
					// move direction cast to a swipe.
					if(roadObsInfo[i].roadObjInfo.GetAIType() == AIType.普通)
						{
						// 方向
							roadObsInfo[i].dir = (SwipeDir)roadObsInfo[i].roadObjInfo.GetMoveDir();
						roadObsInfo[i].isHaveObstacle = true;
	
					
						// Only an obstacle in the NPC's own lane keeps its record. Obstacles in
						// other lanes fall through and are cleared below.
						if(i-1 == npcCtrl.character.trackId)
						{
							isHaveObstacle = true;
							curRoadObsInfo = roadObsInfo[i];
							curRoadObsInfo.trackId = i-1;
						curRoadObsInfo.isHaveObstacle = true;
							continue;
						}
				}else 
				{
					// Otherwise, an AIType.道具 object counts as a prop when autoFindProp is on.
					if(autoFindProp && roadObsInfo[i].roadObjInfo.GetAIType() == AIType.道具)
					{
						isHaveProp = true;
						continue;
					}
				}
				// 直接找
				} else if(hit.collider.gameObject.GetComponent<BaseBuffProp>()!=null)
				{
					// A BaseBuffProp hit marks the lane as holding a prop until that prop is
					// chosen.
					isHaveProp = true;

					roadObsInfo[i].isProp = true;
					roadObsInfo[i].trackId = i-1;
					continue;

				} 
			}

			// Every lane that did not continue above ends up here, including misses and hits that
			// are neither an obstacle nor a prop.
			roadObsInfo[i].dir = SwipeDir.None;
			roadObsInfo[i].isHaveObstacle = false;
			roadObsInfo[i].roadObjInfo = null;
		}
		
		// 判断是否躲障碍物
		if(isHaveObstacle)
		{
			// If this roll fails, the obstacle stays recorded, so the duplicate check ignores it
			// on later frames and it gets no second roll.
			if(!isPassThisObs())
			{
				return;
			}
			
			// 路线转换
			handleControl(curRoadObsInfo.dir);
		}else
		{
			if(isHaveProp)
			{
				// Props are chased only when there is no obstacle and this roll passes.
				if(!isFindThisProp())
					return;

				// 找到道具
				CheckObstacleInfo tempRoadInfo = null;
				// Picks the first lane holding a prop, in index order.
				for(int i = 0; i< roadObsInfo.Length; i++)
				{
					if(roadObsInfo[i].isProp || (roadObsInfo[i].roadObjInfo != null && roadObsInfo[i].roadObjInfo.GetAIType() == AIType.道具))
					{
						tempRoadInfo = roadObsInfo[i];
						break;
					}
				}

				if(tempRoadInfo!=null)
				{
					targetPath = tempRoadInfo.trackId;
					// isProp is cleared so that the same pick is not repeated.
					tempRoadInfo.isProp = false;
					getNextPath();
				}
			}
		}
	}

	/// <summary>
	/// 角色动作
	/// </summary>
	/// <param name="swipeType">Swipe type.</param>
	private void handleControl(SwipeDir swipeType)
	{
		// Restarting the coroutine resets the 0.1 second lockout.
		StopCoroutine("startAction");
		StartCoroutine("startAction");
		
		// 角色动作
		npcCtrl.HandleControl(swipeType);
	}

	/// <summary>
	/// 视角转移
	/// </summary>
	private void getNextPath()
	{
		// Moves one lane per call toward targetPath. For example, lane -1 with target 1 steps to 0
		// with a right swipe. If the NPC is already on the target, nothing happens.
		if(Mathf.FloorToInt(npcCtrl.character.trackId) == targetPath)
			return ;
		
		nextPath = targetPath > Mathf.FloorToInt(npcCtrl.character.trackId) ? Mathf.FloorToInt(npcCtrl.character.trackId) +1 : Mathf.FloorToInt(npcCtrl.character.trackId) -1;
		
		// 转换方向
		if(nextPath > npcCtrl.character.trackId)
		{
			// 右一路径
			handleControl(SwipeDir.Right);	
		}else
		{
			// 左一路径
			handleControl(SwipeDir.Left);	
		}
	}

	/// <summary>
	/// 开始动作
	/// </summary>
	/// <returns>The action.</returns>
	IEnumerator startAction()
	{
		// checkRoadObstacle skips while this is true.
		isMoving = true;
		yield return new WaitForSeconds(0.1f);
		isMoving = false;
	}

	/// <summary>
	/// 是否找到道具
	/// </summary>
	/// <returns><c>true</c>, if find this prop was eged, <c>false</c> otherwise.</returns>
	private bool isFindThisProp()
	{
		// 随机范围
		int ran = Random.Range(0,100);
		
		// 1 找到 或者 2 概率小于100有可能会去到
		if(ran <= AIFindPropProbably)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 是否躲避障碍物
	/// </summary>
	/// <returns><c>true</c>, if this oble is right, <c>false</c> otherwise.</returns>
	private bool isPassThisObs()
	{
		// The same roll as isFindThisProp, compared against AIHideObsProbably.
		int ran = Random.Range(0,100);
		
		// 1 找到 或者 2 概率小于100有可能会去到
		if(ran <= AIHideObsProbably)
		{
			return true;
		}
		
		return false;
	}
}
