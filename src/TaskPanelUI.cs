/*
 * Runs the task panel's three tabs: daily, main and achievement. Each tab logs the page, restyles
 * the tab buttons, sorts its task list and builds one row per task under itemParent. The
 * achievement tab builds rows in batches of AchieveItemsOnce; AchievementList.OnDrag calls
 * CreateForAchieve to add the next batch as the list scrolls. itemList, CreateTimes, achieveTasks,
 * is_Achieve and taskType are shared across these calls. OnGetReward rebuilds whichever tab is
 * current.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
public class TaskPanelUI : MonoBehaviour {

    public static TaskPanelUI instance;

    public LUIGuidItemUI m_TaskGuid;
    public Vector3 m_FingerPosAtTask;

    /// <summary>
    /// The numeric order MAIN=0, ACHIEVE=1, DAILY=2 indexes curTaskPoints, and it matches how
    /// SetTaskBtns uses taskBtns.
    /// </summary>
    private enum TASKTYPE{
        MAIN,
        ACHIEVE,
        DAILY
    }

    TASKTYPE taskType = TASKTYPE.DAILY;

    public Transform[] taskBtns;
    public float largerCoefficient = 1.2f;

    public Vector3[] posesBig;
    public Vector3[] posesSmall;
    public string[] spritesName = new string[2]{"beartask_6","beartask_7"};
    public int baseDepth = 5;

    public Transform curTaskPoint;
    public Vector3[] curTaskPoints;

    /// <summary>
    /// Holds the rows currently built. For the achievement tab it is sized to the full list, and
    /// later slots stay null until their batch is created.
    /// </summary>
    private GameObject[] itemList;
    /// <summary>
    /// The first row sits at y = -108, and each later row is itemHeight lower.
    /// </summary>
    private float startY = -108;
    /// <summary>
    /// 物体的高度
    /// </summary>
    public float itemHeight = 170;

    /// <summary>
    /// 预置体
    /// </summary>
    public GameObject item;
    /// <summary>
    /// item的加载位置
    /// </summary>
    public AchievementList itemParent;

    private bool is_Achieve = false;
    /// <summary>
    /// //单次生成个数
    /// </summary>
    public int AchieveItemsOnce = 15;
    /// <summary>
    /// Counts the achievement batches already built. OnAchieve resets it to 0.
    /// </summary>
    public int CreateTimes = 0;

	private MainTaskModel[] achieveTasks;
	void Awake()
	{
		instance = this;
    }

    public void OnEnable()
    {
        // Opening the panel always starts on the daily tab.
        OnDaily();


        GuidTask();




        is_Achieve = false;
    }


    public void OnGetReward()
    {
        switch (taskType)
        {
            case TASKTYPE.DAILY:
                OnDaily();
                break;

            case TASKTYPE.MAIN:
                OnMain();
                break;

            case TASKTYPE.ACHIEVE:
                OnAchieve();
                break;
        }
    }    

    private void CreateItems(MainTaskModel[] taskModels)
	{
		
		// Rows from the previous tab are destroyed before the new list is built.
		if (itemList != null) 
		{
			for (int i = 0; i < itemList.Length; i++) 
			{
				if (itemList [i] == null) {
					continue;
				}
				if (itemList [i].gameObject == null) {
					continue;
				}
				Destroy (itemList [i].gameObject);
			}
		}
		
		var length = taskModels.Length;
		if (itemParent != null) {
			// Resetting both the position and the scroll target stops the list from easing back to
			// an old offset.
			itemParent.transform.localPosition = Vector3.zero;
			itemParent.targetPos = Vector3.zero;
		}
		StartCoroutine (itemParent.generalCollider (length * itemHeight));
		
		itemList = new GameObject[length];
		for (int j = 0; j < length; j++) 
		{	
			var obj = Instantiate (item) as GameObject;
			obj.transform.parent = itemParent.transform;
			// With itemHeight 170, row j sits at -170j - 108; row 2, for example, sits at -448.
			obj.transform.localPosition = new Vector3(0, -itemHeight * j + startY, 0);
			obj.transform.localScale = Vector3.one;
			itemList [j] = obj;
			itemList [j].GetComponent<AchievementListItem> ().Refresh (taskModels [j]);
		}

	}



    /// <summary>
    /// 排序：先放已完成未领取的任务，
    /// 再放未完成的任务，
    /// 最后放已领取的任务
    /// </summary>
    /// <param name="models"></param>
    /// <returns></returns>
    private MainTaskModel[] SortTasks(MainTaskModel[] models)
    {
        List<MainTaskModel> taskOne = new List<MainTaskModel>();//未完成
        List<MainTaskModel> taskTwo = new List<MainTaskModel>();//已完成
        List<MainTaskModel> taskThree = new List<MainTaskModel>();//已领取
        foreach (MainTaskModel task in models)
        {
            // isGotAward is checked first, so a claimed task goes to the last group even if it is
            // also complete.
            if (task.isGotAward)
            {
                taskThree.Add(task);
            }
            else if (task.isComplete)
            {
                taskTwo.Add(task);
            }
            else
            {
                taskOne.Add(task);
            }
        }
        // The final order is complete-but-unclaimed, then incomplete, then claimed, and each group
        // keeps the order of the input array. For example, [claimed A, incomplete B, complete C]
        // becomes [C, B, A].
        taskTwo.AddRange(taskOne);
        taskTwo.AddRange(taskThree);
        
        return taskTwo.ToArray();
    }
    public void OnDaily()
    {
        is_Achieve = false;
        m_TaskGuid.Hide();

        AldeniaManager.instance.logSender.SendPageLog(false, "任务界面", "每日任务按钮", "");
        taskType = TASKTYPE.DAILY; 
        SetTaskBtns();

        MainTaskModel[] mainTaskModels = TaskManager.instance.curDailyTaskList;
        mainTaskModels = SortTasks(mainTaskModels);
        CreateItems(mainTaskModels);
    }
    public void OnMain()
    {
        is_Achieve = false;
        m_TaskGuid.Hide();

        AldeniaManager.instance.logSender.SendPageLog(false, "任务界面", "主线任务按钮", "");
        taskType = TASKTYPE.MAIN; 
        SetTaskBtns();

        MainTaskModel[] mainTaskModels = TaskManager.instance.CheckCurMainTaskList().ToArray();
        mainTaskModels = SortTasks(mainTaskModels);
        CreateItems(mainTaskModels);
    } 
    public void OnAchieve()
    {
        is_Achieve = true;
        // Resetting the batch count makes the next CreateItemsForAchieve call clear the old rows
        // and start from the first task.
        CreateTimes = 0;

        m_TaskGuid.Hide();

        AldeniaManager.instance.logSender.SendPageLog(false, "任务界面", "成就任务按钮", "");
        taskType = TASKTYPE.ACHIEVE; 
        SetTaskBtns();       


        // The sorted array is kept so that later scroll-triggered batches continue from the same
        // order.
        achieveTasks = TaskManager.instance.achivieTaskList.ToArray();
        achieveTasks = SortTasks(achieveTasks);
        CreateItemsForAchieve(achieveTasks);

        
    }

    /// <summary>
    /// The selected tab's button gets posesBig, a scale of largerCoefficient, sprite index 1 and
    /// the highest depth. The other two get posesSmall, sprite index 0 and lower depths. taskBtns
    /// 0, 1 and 2 are the main, achievement and daily buttons.
    /// </summary>
    private void SetTaskBtns()
    {

        switch (taskType)
        {
            case TASKTYPE.MAIN :
                taskBtns[0].localPosition = posesBig[0];
                taskBtns[0].localScale = largerCoefficient * Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;

                taskBtns[1].localPosition = posesSmall[1];
                taskBtns[1].localScale = 1f * Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[2].localPosition = posesSmall[2];
                taskBtns[2].localScale = 1f * Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth;

                break;

            case TASKTYPE.ACHIEVE:
                taskBtns[1].localPosition = posesBig[1];
                taskBtns[1].localScale = largerCoefficient * Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;

                taskBtns[0].localPosition = posesSmall[0];
                taskBtns[0].localScale = 1f * Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[2].localPosition = posesSmall[2];
                taskBtns[2].localScale = 1f * Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth;

                break;
            case TASKTYPE.DAILY:
                taskBtns[2].localPosition = posesBig[2];
                taskBtns[2].localScale = largerCoefficient * Vector3.one;
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[1];
                taskBtns[2].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 2;

                
                taskBtns[1].localPosition = posesSmall[1];
                taskBtns[1].localScale = 1f * Vector3.one;
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[1].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth + 1;

                taskBtns[0].localPosition = posesSmall[0];
                taskBtns[0].localScale = 1f * Vector3.one;
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().spriteName = spritesName[0];
                taskBtns[0].FindChild("bgsprite").GetComponent<UISprite>().depth = baseDepth;


                break;
        }

        // Moves the tab marker to the point that matches the current tab's enum value.
        curTaskPoint.localPosition = curTaskPoints[(int)taskType];
    }

    public void OnClose()
    {
        if (UIChoosePanel.instance != null)
        {
            UIChoosePanel.instance.CheckFragment();
        }

        m_TaskGuid.Hide();
        UIManager.instance.HidePanel("BearTaskPanel", false);	
    }

    #region 任务红点提示
    public void GuidTask()
    {
        // The finger guide appears only while the saved flag is 1 or less and the task manager
        // reports tips. Saving 2 stops it from showing again on later openings.
        if ( PlayerUtils.GetInt("Is_Guid_Task", 0) <= 1 && TaskManager.instance.m_TaskTips > 0)
        {
            if( !m_TaskGuid.isShow() )
            {
                m_TaskGuid.Show(taskBtns[0], m_FingerPosAtTask);
                m_TaskGuid.spShader.gameObject.SetActive(false);
                PlayerUtils.Save("Is_Guid_Task", 2);				
				
                UIChoosePanel.instance.is_ShowStartGameFinger = true;

            }
        }
    }
    #endregion

    //初始创建15个
    /// <summary>
    /// 生成成就item
    /// </summary>
    /// <param name="taskModels"></param>
    public void CreateItemsForAchieve(MainTaskModel[] taskModels)
    {
        GameObject obj;
        int length = taskModels.Length;
        // The first index of this batch. With 15 per batch and 40 tasks, calls build rows 0–14,
        // then 15–29, then 30–39. A fourth call starts at 45, which is not below 40, so it returns
        // without incrementing CreateTimes.
        int creatBeginNum = AchieveItemsOnce * CreateTimes;
        if (CreateTimes == 0)
        {
            if (itemList != null)
            {
                for (int i = 0; i < itemList.Length; i++)
                {
                    if (itemList[i] == null)
                    {
                        continue;
                    }
                    if (itemList[i].gameObject == null)
                    {
                        continue;
                    }
                    Destroy(itemList[i].gameObject);
                }
            }

            if (itemParent != null)
            {
                itemParent.transform.localPosition = Vector3.zero;
                itemParent.targetPos = Vector3.zero;
            }
            // The collider is sized for the whole list on the first batch, so the scroll range
            // covers every task before all rows exist.
            StartCoroutine(itemParent.generalCollider(length * itemHeight));

            itemList = new GameObject[taskModels.Length];

        }

        // An empty list clears the old rows and then returns here, because 0 is not below 0.
        if (creatBeginNum < length)
        {
            if (AchieveItemsOnce * (CreateTimes + 1) > length)
            {
                length -= creatBeginNum;
            }
            else
            {
                length = AchieveItemsOnce;
            }
        }
        else
        {
            return;
        }


        for (int j = 0; j < length; j++)
        {

            obj = Instantiate(item) as GameObject;
            obj.transform.parent = itemParent.transform;
            obj.transform.localPosition = new Vector3(0, -itemHeight * (j + creatBeginNum) + startY, 0);
            obj.transform.localScale = Vector3.one;
            itemList[j + creatBeginNum] = obj;
            itemList[j + creatBeginNum].GetComponent<AchievementListItem>().Refresh(taskModels[j + creatBeginNum]);
        }

        CreateTimes++;
    }



    //滚动列表继续添加item
    /// <summary>
    /// 生成更多item
    /// </summary>
    /// <param name="pos">index * ItemHeight</param>
    public void CreateForAchieve(float pos)
    {
        if (is_Achieve)
        {
            // The threshold grows with each batch. With 15 per batch and itemHeight 170, it is 15
            // × 1 × 0.5 × 170 + 108 = 1383 after one batch and 2658 after two, so the next batch
            // loads when the list has scrolled about halfway through the rows built so far.
            if (pos > AchieveItemsOnce * CreateTimes * 0.5f * itemHeight - startY)
            {
                CreateItemsForAchieve(achieveTasks);
            }
        }
    }
}
