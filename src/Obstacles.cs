/*
 * Keeps alternative layouts of one section as child objects and shows a single one chosen by a
 * 1-based ID. SetObstacleID validates the ID and starts the SetActive coroutine, which turns off
 * other layouts, waits a frame, activates the chosen one, starts its ObstacleGroup and publishes
 * driver availability. OnDisableObstacle asks the group for its staged putback; its completion
 * message, OnPutbackObstaclesObstacleOver, hides the layout and hands this object to AssetManager.
 * isInDisable ignores repeat disable requests until the next show completes.
 */
using UnityEngine;
using System.Collections;

public class Obstacles : MonoBehaviour {
	public int ID;
	public GameObject[] obstacle;
	
    private ObstacleGroup obstacleGroup;

    /// <summary>
    /// 根据ID显示，只显示一个
    /// 外部通过对象方法调用（spawnObject）
    /// </summary>
    /// <param name="id"></param>
	public void SetObstacleID(int id)
    {
		// Callers pass a 1-based id: 3 selects obstacle[2], and 0 gives -1, which fails the check
		// below.
		ID = id - 1 ;
        //数据合法检查
        if(ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            StartCoroutine("SetActive");
        }
        else
        {
			Debug.LogWarning ("障碍物数据错误： ID = " + ID + " obstacle Length = " + obstacle.Length);
		}
	}

    /// <summary>
    /// 协程 
    /// 显示指定对象，如果数组中有其他激活的对象就关闭掉
    /// </summary>
    /// <returns></returns>
    IEnumerator SetActive()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null
                    && obstacle[i].activeSelf
                    && i != ID)
            {
                obstacle[i].SetActiveRecursively(false);
            }
        }

        // One frame passes between turning off the other layouts and turning on the chosen one.
        yield return null;

        obstacle[ID].SetActiveRecursively(true);

        obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();

        // The group is only shown when a player exists and the level is not complete.
        if (obstacleGroup != null && PlayerControl.Instance != null && Master.GameState != GameState.LevelComplete)
        {
            obstacleGroup.ShowObstacles();

			// In the tutorial or in level 1 the ground driver state is left unchanged.
			if( (TutorialManager.instance != null && TutorialManager.instance.isTutorial) || 
			    (LevelModelManager.Instance != null && LevelModelManager.Instance.levelID == 1))
			{
			}else{
	            GroundManager.instance.groundCanUseDriver = obstacleGroup.canUseDriver;
	            // The event carries true only when the group allows a driver and a rider index of
	            // 0 or more is selected.
	            GameEventDispatcher.dispatcherEvent(this, new GroundDriverEvent(obstacleGroup.canUseDriver && GameDataManager.getCurrentRiderIndex() >= 0));
			}
		}

        // Re-arms OnDisableObstacle for this show.
        isInDisable = false;
        yield break;
    }

    bool isInDisable = false;

    /// <summary>
    /// 外部通过对象调用的方法
    /// </summary>
	public void OnDisableObstacle()
    {
        // Calls arriving while a release is already under way are ignored.
        if (!isInDisable)
        {
            isInDisable = true;

            //非装饰区
            if (obstacleGroup != null)
            {
                obstacleGroup.PutbackObstacles();
            }
            else
            {
                // With no group there is nothing to release, so completion runs at once.
                OnPutbackObstaclesObstacleOver();
            }
        }
    }

    /// <summary>
    /// obstacleGroup(ObstacleGroup)里的协程回收完成后发送的消息
    /// 设置为不可见，并缓存
    /// </summary>
    public void OnPutbackObstaclesObstacleOver()
    {
        if (obstacle != null &&
            ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            obstacle[ID].SetActiveRecursively(false);
        }
        AssetManager.instance.addObject(this.gameObject, true);
    }

	public string GetObstacleName()
	{
		if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null) { return this.gameObject.name + "" +obstacle[ID].name;}
		
		return this.gameObject.name.ToString();
	}
	
    #region 编辑器用的方法

    [ContextMenu("HideObstacles")]
    public void HideObstacles()
    {
        // Editor step: serializes each layout's group and then hides that layout.
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null)
            {
                obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();
                obstacle[i].SetActive(false);
            }
        }
    }

    #endregion
}
