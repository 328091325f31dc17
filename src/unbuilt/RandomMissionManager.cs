/*
 * Tracks one distance-based mission at a time through a singleton that survives scene loads.
 * Initialize or GetRandomMission picks a type and sets the target to the current run distance plus
 * an offset. UpdateDistance completes the mission once the run reaches that target, first granting
 * the Xiaobai item and a pet when the mission is Xiaobai. The Xiaobai mission is forced until that
 * item is owned.
 */
using UnityEngine;

// 随机任务类型
public enum RandomMissionType : byte {
    None		= 0,
    Xiaobai     = 1,  // 去游乐区捕捉小白
    FindFlyBear = 2,  // 找到古鲁涅伊
    FindAllBear = 3,  // 搜集数量赛过达克斯狼
    SaveBabyBear	    = 4,  // 拯救受困小熊
    CatchChongchong	= 5,  // 捕捉虫虫
    MAX
}

// 随机任务管理
public class RandomMissionManager : MonoBehaviour {
    public static RandomMissionManager instance;

    // 目标距离
    public int targetDistance = 0;

    public RandomMissionType curMissionType = RandomMissionType.None;

    public int xiaobaiDistance = 3000;

    void Awake() {
        // instance points to whichever copy ran Awake most recently.
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // 刷新任务目标距离
    public void UpdateDistance(float distance) {
        if (curMissionType == RandomMissionType.Xiaobai) {
            if (distance >= targetDistance) {
                // 增加一个小白
                ItemManager.instance.AddItem(ItemID.XiaoBai, 1);

                GameControl.instance.rowingBoatControl.shipControl.createPet();
                // 完成任务
                UIManager.instance.showAlertTip("获得小白");
                CompleteMission();
            }
        }
        else if (curMissionType != RandomMissionType.None) {
            if (distance >= targetDistance) {
                // 完成任务
                CompleteMission();
            }
        }
    }

    // 初始化任务状态
    public void Initialize() {
        if (!IsCompletedXiaobai()) {
            curMissionType = RandomMissionType.Xiaobai;
            // For example, a run distance of 1200 gives a target of 1200 + 3000 = 4200.
            targetDistance = (int)DynamicData.RunDistance + xiaobaiDistance;
        }
        else {
            curMissionType = RandomMissionType.None;
        }
    }

    // 随机获得一个任务
    public void GetRandomMission() {
        // A new mission is drawn only when none is active or the current one is CatchChongchong.
        // Any other mission is kept until it is completed.
        if (curMissionType == RandomMissionType.None ||
            curMissionType == RandomMissionType.CatchChongchong) {
            if (!IsCompletedXiaobai()) {
                // 未捕捉到小白，强制做该任务
                curMissionType = RandomMissionType.Xiaobai;
                // Like Initialize, this target is added to the current run distance.
                targetDistance = (int)DynamicData.RunDistance + xiaobaiDistance;
            }
            else {
                // The integer Random.Range excludes its upper bound, so the result is FindFlyBear
                // through CatchChongchong, never None or Xiaobai.
                curMissionType = (RandomMissionType)Random.Range((int)RandomMissionType.FindFlyBear, (int)RandomMissionType.MAX);
                // This adds 200 to 499, so a run at 1000 gets a target between 1200 and 1499.
                targetDistance = (int)DynamicData.RunDistance + Random.Range(200, 500);
            }
        }
    }

    // 完成任务
    public void CompleteMission() {
        GameObject obj = UIManager.instance.GetPanel("BearGameRunPanel");
        if (obj != null) {
            obj.GetComponent<GameRunUI>().ShowRandomMissionAward(curMissionType);
        }
        // Resetting to None lets GetRandomMission pick the next mission.
        curMissionType = RandomMissionType.None;
    }

    // 是否完成捕捉小白
    public bool IsCompletedXiaobai() {
        // Xiaobai counts as caught once at least one of the item is owned.
        return ItemManager.instance.GetItem(ItemID.XiaoBai).Count > 0;
    }
}
