/*
 * Keeps a short chain of road segments ahead of the moving box. Prefabs are loaded from Resources,
 * instances are pooled by name, and after a start road the segments are laid end to end in
 * testRoadList order. Update appends a segment when the box nears the current road's middle. Past
 * maxRoadCount segments, the oldest is cleared and pooled. The accessor finds an existing manager
 * or asks ManagerGeneral to add one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadManager : MonoBehaviour {
	
	private static RoadManager _instance;
	
	public Dictionary<string,GameObject> roadPrefabDic=null;
	public Dictionary<string,List<GameObject>> roadPoolDic=null;
	
	public int maxRoadCount=3;
	List<Road> sceneRoads=null;
	
	private Road curRoad=null;
	
	private string roadReourcePathName="Roads";
	
	private string initRoadName="Road_Start";
	private string[] testRoadList=new string[]{"Road_1","Road_2","Road_3","Road_4"};
	/// <summary>
	/// Index of the next testRoadList entry; init sets it to 0 and it wraps to 0 after the last
	/// entry.
	/// </summary>
	private int curRoadIndex=-1;
	
	private Transform mTrans=null;
	private GameMoveBoxControl moveControl=null;
	
	#region 单例
	public static RoadManager instance
	{
		get
		{
			if (_instance==null)
			{
				RoadManager manager=FindObjectOfType<RoadManager>() as RoadManager;
				if(manager!=null)
					_instance=manager;
				else
				{
					System.Type t = System.Type.GetType(typeof(RoadManager).FullName);
					_instance=ManagerGeneral.addNewManager(t)as RoadManager;
				}
			}
			return _instance;
		}
	}
	#endregion
	
	void Awake()
	{
		roadPrefabDic=new Dictionary<string, GameObject>();
		roadPoolDic=new Dictionary<string, List<GameObject>>();
		mTrans=transform;
	}
	
	void Start()
	{
		init();
	}
	
	public void init()
	{
		clearOldRoads();
		
		curRoad=null;
		curRoadIndex=0;
		
		sceneRoads=new List<Road>();
		
		moveControl=GameMoveBoxManager.instance.moveControl;
		Debug.Log("moveControl:"+moveControl);
		
		loadRoadPrefabs();	
	}
	
	private void loadRoadPrefabs()
	{
		StartCoroutine("doLoadRoadPrefabs");
	}
	IEnumerator doLoadRoadPrefabs()
	{
		string proFolder=ShooterAssetManager.instance.proFolder;
		GameObject [] roadPrefabs=Resources.LoadAll<GameObject>(proFolder+roadReourcePathName);
		foreach (GameObject prefab in roadPrefabs) 
		{
			if (!roadPrefabDic.ContainsKey(prefab.name))
				roadPrefabDic.Add(prefab.name,prefab);
		}
		foreach (string roadName in testRoadList) 
		{
			if (roadPoolDic.ContainsKey(roadName))
				continue;
			
			addRoadToPool(getRoadByName(roadName));
		}
		yield return 1;
		createInitRoad();
	}
	
	private void createInitRoad()
	{
		addNextRoad(true);
	}
	
	private GameObject getRoadByName(string roadName)
	{
		GameObject roadInstance=null;
		// Pooled instances are reused first; an emptied list is removed from the dictionary, so a
		// later request for that name instantiates a fresh prefab copy.
		if (roadPoolDic.ContainsKey(roadName)) 
		{
			if (roadPoolDic[roadName].Count>0) 
			{
				roadInstance=roadPoolDic[roadName][0];
				roadPoolDic[roadName].RemoveAt(0);
				if(roadPoolDic[roadName].Count==0)
				{
					roadPoolDic.Remove(roadName);
				}
			}
		}
		else
		{
			if (roadPrefabDic.ContainsKey(roadName))
			{
				roadInstance=Instantiate(roadPrefabDic[roadName]) as GameObject;
			}
			else
			{
				Debug.LogError("Resources/Roads/下没有该道路预制体:"+roadName);
			}
		}
		if (!roadInstance.activeSelf)
			roadInstance.SetActive(true);
		
		return roadInstance;
	}
	
	public void addNextRoad(bool isInit=false)
	{
		GameObject roadInstance=getRoadByName(isInit?initRoadName:testRoadList[curRoadIndex]);
		Road newRoad=null;
		Road lastRoad=null;
		
		if (roadInstance!=null) 
		{			
			newRoad=roadInstance.GetComponent<Road>();
			
			if(isInit)
			{
				roadInstance.transform.position=Vector3.zero;
				newRoad.init();
			}
			else
			{
				lastRoad=sceneRoads[sceneRoads.Count-1];
				// Puts the new road's start point on the previous road's end point by subtracting
				// the start point's local offset from the previous end's world position.
				roadInstance.transform.position=lastRoad.endPoint.position-newRoad.startPoint.localPosition;
				newRoad.init();
				(sceneRoads[sceneRoads.Count-1] as Road).nextRoad=newRoad;
			}
			
			sceneRoads.Add(newRoad);
		}
		
		curRoadIndex++;
		if(curRoadIndex>=testRoadList.Length)
			curRoadIndex=0;
		
		if(!isInit)
		{
			curRoad=curRoad.nextRoad;
		}
		else
		{
			curRoad=newRoad.GetComponent<Road>();
		}
		
		// Only one segment is recycled per call, so with the default 3 adding a fourth returns the
		// oldest to the pool.
		if (sceneRoads.Count>maxRoadCount) 
		{
			sceneRoads[0].clear();
			addRoadToPool(sceneRoads[0].gameObject);
			sceneRoads.RemoveAt(0);
		}
	}
	
	private void addRoadToPool(GameObject road)
	{
		// Stripping the clone suffix makes the pool key equal the prefab name that getRoadByName
		// looks up.
		road.name=road.name.Replace("(Clone)","");
		road.name=road.name.Replace("(clone)","");
		road.transform.parent=mTrans;
		road.transform.localPosition=Vector3.up*1000;
		road.SetActive(false);
		if (roadPoolDic.ContainsKey(road.name)) 
		{
			roadPoolDic[road.name].Add(road);
		}
		else
		{
			List<GameObject> list=new List<GameObject>();
			list.Add(road);
			roadPoolDic.Add(road.name, list);
		}
	}
	
	void Update () 
	{
		if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中)
			return;
		
		if (moveControl==null) 
		{
			moveControl=GameMoveBoxManager.instance.moveControl;
		}
		if(moveControl==null)
			return;
		
		float dif=(moveControl.transform.position.z-curRoad.middlePos.z);
		
		// Triggers once the box is within one moveSpeed of the middle along z or past it; with the
		// middle at z=50 and speed 2 this starts at z=48.
		if (dif>=-moveControl.moveSpeed) 
		{
			addNextRoad();
		}
	}
	
	void clearOldRoads()
	{
		if (sceneRoads!=null) 
		{
			foreach (Road r in sceneRoads)
			{
				if (r!=null)
				{
					r.clear();
					addRoadToPool(r.gameObject);
				}
			}
		}
		
	}
}
