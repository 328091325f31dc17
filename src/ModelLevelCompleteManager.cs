/*
 * Tracks level progress, using the count of OpenNextLevelItem as the number of unlocked levels.
 * The singleton is created on first access, and Init should run before use. Init opens level 1 if
 * any item is held, subscribes to item-count changes, and opens levels 1 to min(level count, item
 * count). After a win, UpdateMessage raises the level's best stars and tops up the item count to
 * that level's id. When the item-count event fires, openLevel reruns. GetAllStarNumber sums stars
 * over the same unlocked range.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡完成度管理器
/// </summary>
public class ModelLevelCompleteManager
{
    private const string COMPLETE_MESSAGE = "complete_message";
    private List<ModelLevelCompleteMessage> completeMessages = new List<ModelLevelCompleteMessage>();

    private static ModelLevelCompleteManager _instance;

    #region Function

    /// <summary>
    /// 游戏成功时,更新当前关卡的星数
    /// </summary>
    /// <param name="score">当前分数</param>
    /// <param name="starNum">获得的星数</param>
    /// <param name="isTimeLimit">是否有时间限制</param>
    /// <param name="isOpenNext">是否开启下一关</param>
    public void UpdateMessage(int score, int starNum, bool isTimeLimit, bool isOpenNext)
    {
        ModelLevelMessage levelMessage = ModelLevelManager.instance.getLevelMessage(ModelLevelManager.instance.CurLevelID);
        // 记录最高星星数
        if (levelMessage.star < starNum)
        {
            levelMessage.star = starNum;
        }

        // 获得星星则开启本关
        if (levelMessage.star > 0 && levelMessage.mStatue != LevelStatue.Open)
        {
            levelMessage.mStatue = LevelStatue.Open;
        }
        
        // 下一关开启道具
        Item item = ItemManager.instance.GetItem(ItemID.OpenNextLevelItem);
        // 开启下一关道具和最大通关关卡不同步
        if (levelMessage.star > 0 && item.Count < levelMessage.levelID)
        {
            ItemManager.instance.AddItem(ItemID.OpenNextLevelItem, levelMessage.levelID - item.Count);
        }
    }

    /// <summary>
    /// 获得这一关的星数
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetStarNum(int level)
    {    
        return ModelLevelManager.instance.getLevelMessage(level).star;
    }

    /// <summary>
    /// 获得下一关
    /// </summary>
    /// <returns></returns>
    public int NextChallengeLevel()
    {
        // Returns the index of the first entry that cannot be challenged, or Count if every entry
        // can. An empty list returns 0.
        for (int i = 0; i < completeMessages.Count; i++)
        {
            if (completeMessages[i].CanChallenge == false)
            {
                return i;
            }
        }

        return completeMessages.Count;
    }

    /// <summary>
    /// 获得所有星星数
    /// </summary>
    /// <returns></returns>
    public int GetAllStarNumber()
    {
        int num = 0;
        ModelLevelMessage message;
        // 全部关卡数目
        int allLevelCount = ModelLevelManager.instance.getLevelCount();
        // 通关开启关卡道具数目
        allLevelCount = Mathf.Min(allLevelCount, ItemManager.instance.GetItem(ItemID.OpenNextLevelItem).Count);

        for(int i = 0; i < allLevelCount; i ++)
        {
            message = ModelLevelManager.instance.getLevelMessage(i + 1);
            num += message.star;
        }

        return num;
    }

   
    #endregion

    #region Init Methods  初始化方法

    private ModelLevelCompleteManager()
    {
    }

    public void Init()
    {
        //检查道具开启关卡权限
        Read();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        openLevel();
    }

    /// <summary>
    /// 道具数量变化事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evet"></param>
    public void OnItemCountChangeEvent(object sender, GameEvent evet)
    {
        // The direct cast throws InvalidCastException if an event of another type arrives under
        // this name.
        ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evet;
        // 如果是开启下一关道具
        if(itemCountChangeEvent.itemId == ItemID.OpenNextLevelItem)
        {
            openLevel();
        }
    }


    private void openLevel()
    {
        Item item = ItemManager.instance.GetItem(ItemID.OpenNextLevelItem);
        int allLevelCount = ModelLevelManager.instance.getLevelCount();
        // Levels in range are set to Open, but levels beyond the range are left as they are, so
        // this never closes a level.
        allLevelCount = Mathf.Min(allLevelCount, item.Count);
        ModelLevelMessage message;
        for(int i = 0 ; i < allLevelCount ; i ++)
        {
            message = ModelLevelManager.instance.getLevelMessage(i + 1);
            message.mStatue = LevelStatue.Open;
        }
    }


    /// <summary>
    /// 用于检查道具开启关卡权限,开启免费一关
    /// </summary>
    private void Read()
    {
        if (ItemManager.instance.GetItem(ItemID.OpenNextLevelItem).Count > 0)
        {
            ModelLevelMessage message = ModelLevelManager.instance.getLevelMessage(1);
            if (message.mStatue != LevelStatue.Open)
            {
                message.mStatue = LevelStatue.Open;
            }
        }
    }

    private void Save()
    {
    }
    #endregion

    /// <summary>
    /// The private constructor means this property is the only way to obtain the manager.
    /// </summary>
    public static ModelLevelCompleteManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModelLevelCompleteManager();
            }
            return _instance;
        }
    }

}
