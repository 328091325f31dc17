/*
 * Implements UIInterface with fixed answers. Distance and score are read from DynamicData, the
 * end-of-level cutscene skip sends a message to the "Control" object, and most action methods do
 * nothing. The property backing the card distance is the only stored state.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestUIInterface : UIInterface {

    //合成卡片距离
    private int cardDistance = 100;
    /// <summary>
    /// Reads and writes cardDistance, which starts at 100.
    /// </summary>
    public int acquiredToyCardDistance
    {
        get{ return cardDistance;}
        set{cardDistance = value;}
    }

    public int getResurrectCount()
    {
        // Always reports one resurrection.
        return 1;
    }
    /*
   *  额外宝箱掉落数量
   */
    public int getPlayerItemDropAdd()
    {
        return 0;
    }
   

    //获取启动的游戏模式
    public bool getIsRowing()
    {
        return true;
    }

    public void setXiaobaiDistance(int distance)
    {
    }

    public Dictionary<int, Item> costItem()
    {
        // Returns null rather than an empty dictionary, so callers get no cost items.
        return null;
    }

    public string getStartTime()
    {
        return "0";
    }

    public bool isTutorial()
    {
        return false;
    }

    public void addPet()
    {

    }


    /// <summary>
    /// 当前距离 for UIInterface
    /// </summary>
    /// <returns></returns>
    public int getDistance()
    {
        // Truncates the float run distance to an int.
        return (int)DynamicData.RunDistance;
    }

    //是否拥有双倍金币
    public bool isDoubleCoin()
    {
        return false;
    }
    //是否开启鲨鱼助跑
    public bool isPowerUpShark()
    {
        return false;
    }
    //是否开启海豚助跑
    public bool isPowerUpDophin()
    {
        return false;
    }

    //装备磁铁
    public void equipMagnet()
    {

    }
    //装备护盾
    public void equipShield() {}
    //骑鲨鱼
    public void rideShark()
    {

    }

    //剩余道具数量 for UIInterface
    public int getPowerUpItemNum()
    {
        return 0;
    }
    //背包内驯服道具数量 for UIInterface
    public int getRideSharkPropNum()
    {
        return 0;
    }
    public int getRideDolphinPropNum()
    {
        return 0;
    }
    /// <summary>
    /// 跳过关卡结尾过场动画
    /// </summary>
    public void overCg()
    {
        // DontRequireReceiver means no error is raised if the Control object has no OverCG method.
        // Find still has to locate an object named "Control".
        GameObject.Find("Control").SendMessage("OverCG", SendMessageOptions.DontRequireReceiver);
    }
    public string getObstacleName()
    {
        return "ObstacleName";
    }
    public void ReverseGameState()
    {

    }
    public void ResumeGame()
    {

    }
    public void ConsumeGame()
    {

    }
    public bool IsGameRunState()
    {
        return true;
    }
    public void SaveGameStateAndPause()
    {

    }
    public bool PauseGame()
    {
        return true;
    }
    public string getPlayerRunTime()
    {
        return "";
    }
    public int getPlayerScore()
    {
        // Truncates the float run score to an int.
        return (int)DynamicData.RunScore;
    }



    
    /// <summary>
    /// Ons the ride.
    /// </summary>
    public void OnRide()
    {
        
    }
    /// <summary>
    /// 更新当前边界距离(老游戏就不用考虑边界的问题) for UIInterface
    /// </summary>
    /// <param name="bl"></param>
    public void createRoadAndRole(bool bl) 
    {
        
    }
    /// <summary>
    /// 玩家复活(去下一个出口) for UIInterface
    /// </summary>
    public void Resurrection() 
    {
        
    }

    public float getLoadAssetPercent()
    {
        // Reports a fixed 0.6 load fraction, while isAssetLoading below always reports true.
        return 0.6f;
    }
    public bool isAssetLoading()
    {
        return true;
    }
    /// <summary>
    /// for UIInterface
    /// </summary>
    /// <param name="player"></param>
    public void PlayHumanAnima(GameObject player)
    {
        
    }

    public void playHumanHello(GameObject player)
    {
    }

    /// <summary>
    /// 本次获取的金币数量 for UIInterface
    /// </summary>
    /// <returns></returns>
    public int getSingleRoundCoin()
    {
        // Both per-round coin queries report 100.
        return 100;
    }
    public int getPlayerSingleRoundCurrencyWithoutEncode()
    {
        return 100;
    }
    /// <summary>
    /// 添加金币数量  for UIInterface
    /// </summary>
    /// <param name="num"></param>
    public void addCoin(int num)
    {
        
    }
    public void setDoubleCoin(bool bl)
    {
        
    }

    /// <summary>
    /// The getter always returns 1000, and assigned values are ignored.
    /// </summary>
    public int disCheck
    {
        get
        {
            return 1000;
        }
        set
        {
           
        }
    }

    /// <summary>
    /// Always reads false, and assignments are ignored.
    /// </summary>
    public bool isPre1000
    {
        get
        {
            return false;
        }
        set {
        }
    }


    public bool PlayerIsBounce() { return false; }
    public void FlyTutorialOver() { }
    public bool DeviceIsLow() { return false; }
    public void ChangeRiderInGame() { }
    public void FlyModelChangePet(int petId) { }
    public void CostRedPaper(int count) { }
    /// <summary>
    /// Returns null, not an empty list.
    /// </summary>
    public List<UIRankInfo> GetRankInfo() { return null; }
    public Item acquiredToyCard
    {
        get
        {
            return null;
        }
        set {
                
        }
    }

    /// <summary>
    /// Always succeeds and sets the prop duration to 10 seconds.
    /// </summary>
    public bool UseProp(PropType type, ref float duration) {
        duration = 10f;
        return true;
    }
    public void PlayChoiceAnima(int petId)
    {
        Debug.Log(" call local PlayChoiceAnima");
    }
    public void PlayRoleChoiceAnima(int aniId) 
    {
        Debug.Log(" call local PlayRoleChoiceAnima");
    }
    public void PlayNeedPetAni() { }
    public string GetSkillName(int petId) { return null; }
    public float GetSkillCDTime(int petid,int evoLevel) { return 0f; }
    /// <summary>
    /// Uses the skill.
    /// </summary>
    /// <returns><c>true</c>, if skill was used, <c>false</c> otherwise.</returns>
    /// <param name="skillId">Skill identifier.</param>
    /// <param name="level">Level.</param>
    /// <param name="duration">Duration time.</param>
    public bool UseSkill(int skillId, int level, ref float duration)
    {
        duration = 20f;
        return true;
    }
    /// <summary>
    /// Every skill maps to item id 11.
    /// </summary>
    public int getSkillItemId(int skillId) { return 11; }
    public void PlayRoleFailAnim(){ }
    public void UseBufferProp()
    {
        Debug.Log ("Use default bufferprop");
    }

    /// <summary>
    /// Always fails and sets the duration to 0, unlike UseProp and UseSkill.
    /// </summary>
    public bool UseDriverSkill(int petId, int skillLevel, ref float duration)
    {
        duration = 0f;
        return false;
    }

    public void UseRedPaperSkill(int count)
    {
    }
}
