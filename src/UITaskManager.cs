/*
 * Serves gift packs from the UITaskConfig list to the task UI and keeps the player's progress
 * through the free packs in a saved value, CurLevelId. Initialize must run first: it loads the
 * list and splits out the paid packs, which have levelId -1. Lookups return the shared list
 * entries after BindData re-parses their items. A lookup that finds no free pack for a level falls
 * back to a random paid pack. GetTask and BuyTask advance the progress, and each completed
 * purchase dispatches a UITaskChangeEvent with the task id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITaskManager:MonoBehaviour{
    public static UITaskManager instance;

    /// <summary>
    /// Every config entry, free and paid; null until Initialize runs.
    /// </summary>
    private List<UITaskMessage> tasks;

    /// <summary>
    /// Task being bought, kept so LackOfCurrency can retry it once the missing currency is bought.
    /// </summary>
    private int buyTaskId = 0;

    /// <summary>
    /// Entries with levelId -1; these are the same objects as in tasks, so a flag set through
    /// either list is shared.
    /// </summary>
    private List<UITaskMessage> payTask;
	void Awake()
	{
        instance = this;
		
	}
    public void Initialize()
    {
        // The callback re-runs this method when UITaskConfig is updated, which rebuilds payTask
        // from scratch.
        FileUtil.loadConfig<List<UITaskMessage>>("UITaskConfig", ref tasks, OnCfgUpdateResult,false);
        payTask = new List<UITaskMessage>();
        for (int i = 0; i < tasks.Count;i++ )
        {
            if (tasks[i].levelId == -1)
            {
                payTask.Add(tasks[i]);
            }
        }
    }
    private void OnCfgUpdateResult(String cfgName)
    {
        if (cfgName == "UITaskConfig")
        {
            Initialize();
        }
    }

    /// <summary>
    /// 得到任务
    /// </summary>
    /// <param name="levelId">当前的关卡Id</param>
    /// <returns></returns>
    public UITaskMessage GetTask(int levelId)
    {
        // Lookups use the saved progress; levelId only decides below whether the player has
        // reached the found pack.
        UITaskMessage want = GetFreeTaskMessage(CurLevelId);
        if (want == null)
        {
            // Reached only when no pack matches CurLevelId and payTask is empty, so only a free
            // pack one level back can be found here.
            want = GetFreeTaskMessage(CurLevelId - 1);
            if (want == null)
            {
                return null;
            }
            want.isComplete = true;
        }
        // The pack is ahead of the player, so the previous step is shown as done; at CurLevelId 0
        // this looks up -1 and gets the first paid entry in config order, if any.
        if (want.levelId > levelId)
        {
            want = GetFreeTaskMessage(CurLevelId - 1);
            if (want == null)
            {
                return null;
            }
            want.isComplete = true;
        }
        else
        {
            // Once every item of a reached pack is owned, the pack counts as complete.
            if (IsTaskComplete(want))
            {
                want.isComplete = true;
                // Progress only advances past the free pack of its own level; a paid pack reached
                // as a fallback leaves it.
                if (CurLevelId == want.levelId)
                {
                    CurLevelId++;
                }
            }
            
        }
        // isComplete is set on the shared list entry, so it stays set for later calls.
        return want;
    }
    /// <summary>
    /// 得到当前任务
    /// </summary>
    /// <param name="levelId">当前的关卡ID</param>
    /// <returns></returns>
    public UITaskMessage GetCurTaskMessage(int levelId)
    {
        // Players below the saved progress get a random paid pack instead of the free one.
        if (levelId >= CurLevelId)
        {
            return  GetFreeTaskMessage(CurLevelId);//免费的
        }
        else
        {
            return  GetPayTaskMessage();//付费的
        }
    }
    /// <summary>
    /// 得到收费礼包
    /// </summary>
    /// <returns></returns>
    public UITaskMessage GetPayTaskMessage()
    {
        if (payTask.Count == 0)
        {
            return null;
        }
        int random = UnityEngine.Random.Range(0, payTask.Count);
        UITaskMessage tm = payTask[random];
        tm.BindData();
        // Tries the other paid packs in turn when the pick is complete; if every paid pack is
        // owned, the pick is returned as is.
        if (IsTaskComplete(tm))
        {
            for (int i = 1; i < payTask.Count; i++)
            {
                // Wraps around the list: with 3 paid packs and a start of 2, this checks index 0
                // and then index 1.
                UITaskMessage other = payTask[(random + i) % payTask.Count];
                other.BindData();
                if (!IsTaskComplete(other))
                {
                    return other;
                }
            }
        }
        return tm;
    }
    /// <summary>
    /// 获取免费的世界礼包
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public UITaskMessage GetFreeTaskMessage(int levelId)
    {
        foreach (UITaskMessage tm in tasks)
        {
            if (tm.levelId == levelId)
            {
                tm.BindData();
                return tm;
            }
        }
        // When no pack exists for this level, the caller gets a random paid pack, or null if there
        // are none.
        return GetPayTaskMessage();
    }
    /// <summary>
    /// 根据任务id得到任务内容
    /// </summary>
    /// <param name="taskId"></param>
    /// <returns></returns>
    public UITaskMessage GetTaskMessageById(int taskId)
    {
        foreach (UITaskMessage tm in tasks)
        {
            if (tm.taskId == taskId)
            {
                tm.BindData();
                return tm;
            }
        }
        return null;
    }
    /// <summary>
    /// 物品是否收集完毕
    /// </summary>
    /// <param name="tm"></param>
    /// <returns></returns>
    public bool IsTaskComplete(UITaskMessage tm)
    {
        // Packs that allow repeat purchase are never complete.
        if (tm.canBuyMore)
        {
            return false;
        }
        // Uses packages as last bound, so callers run BindData first; an empty list counts as
        // complete.
        foreach (Item item in tm.packages)
        {
            if (ItemManager.instance.GetItem(item.itemId).Count <= 0)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 购买任务
    /// </summary>
    /// <param name="taskId"></param>
    public void BuyTask(int taskId)
    {
        buyTaskId = taskId;
        UITaskMessage tm = GetTaskMessageById(taskId);
        PayPrice price = PayTools.GetPrice(tm.priceId);
        if (price.payType == PayType.YUANBAO)
        {
            // A zero price grants the items outright; this is the only branch here that advances
            // CurLevelId.
            if (price.payNum == 0)
            {
                PayTools.AddItems(tm.packages);
                CurLevelId++;
                UITaskChangeEvent e1 = new UITaskChangeEvent(taskId);
                GameEventDispatcher.dispatcherEvent(UITaskChangeEvent.Evt_Tag, e1);
                return;
            }
            // If this fails, the shortfall is bought through PaymentManager, and LackOfCurrency
            // repeats this whole purchase.
            if (ItemManager.instance.UseItem(price.itemId, price.payNum))
            {
                PayTools.AddItems(tm.packages);
                UITaskChangeEvent e1 = new UITaskChangeEvent(taskId);
                GameEventDispatcher.dispatcherEvent(UITaskChangeEvent.Evt_Tag, e1);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, price.itemId, price.payNum, LackOfCurrency);
            }
        }
        else
        {
            // Other pay types buy the first package entry's item and count, and the event fires
            // only on a successful result.
            PaymentManager.instance.StartBuyItem(-1, tm.packages[0].itemId, tm.packages[0].Count,
            (result,par1,par2)=>
            {
                if (result)
                {
                    UIManager.instance.showAlertTip(tm.packages[0].name + "+" + tm.packages[0].Count);

                    UITaskChangeEvent e1 = new UITaskChangeEvent(taskId);
                    GameEventDispatcher.dispatcherEvent(UITaskChangeEvent.Evt_Tag, e1);
                }
            });
        }
    }
    /// <summary>
    /// 货币不足时的购买回调
    /// </summary>
    /// <param name="result">true|false    可购买|不可购买</param>
    /// <param name="cid">缺少货币的Id</param>
    /// <param name="num">缺少货币的数量</param>
    private void LackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            BuyTask(buyTaskId);
        }
    }
    /// <summary>
    /// 当前完成任务索引
    /// </summary>
    public int CurLevelId
    {
        get
        {
            // Saved under a fixed key; a new player starts at 0.
            return PlayerUtils.GetInt("UICompletedTaskId", 0);
        }
        private set
        {
            if(CurLevelId==value)
            {
                return;
            }
            PlayerUtils.Save("UICompletedTaskId", value);
        }
    }
    /// <summary>
    /// 生成推送消息的配置文件 
    /// </summary>
    [ContextMenu("创造小推送配置文件")]
    public void CreateTaskConfig()
    {
        // Editor action that writes five entries with taskId 1 to 5 and levelId 1, 3, 5, 7, 9;
        // none has levelId -1, so the written config has no paid packs.
        List<UITaskMessage> list = new List<UITaskMessage>();
        for (int i = 0; i < 5; i++)
        {
            UITaskMessage tm = new UITaskMessage();
            tm.taskId = i + 1;
            tm.levelId = i * 2 + 1;
            tm.desMessage = "点击购买";
            tm.canBuyMore = false;
            tm.priceId = 1;
            tm.spriteName = "xr_zuanshitubiao";
            tm.giftPackage = (101+i) + "_" + 1;
            list.Add(tm);
        }
        FileUtil.writeConfigToFile<List<UITaskMessage>>("UITaskConfig", list, false);
    }
    [ContextMenu("修改小推送")]
    public void ChangeTaskConfig() 
    {
        // Rewrites the panel text of every loaded entry and saves the list back; tasks must
        // already be loaded by Initialize.
        List<UITaskMessage> tas = tasks;
        for (int i = 0; i < tas.Count; i++)
        {
            tas[i].giftPanelMessage = "这是礼包界面信息";
        }
        FileUtil.writeConfigToFile<List<UITaskMessage>>("UITaskConfig", tas, false);
    }
}
