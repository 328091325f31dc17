/*
 * Runs one distance-based mission at a time from a persistent singleton. Initialize and
 * GetRandomMission set targetDistance to the current FinalDist plus an offset. While the
 * petXiaobai item is unowned, the offset is xiaobaiDistance. Otherwise GetRandomMission rolls a
 * type and a 200–499 offset. UpdateDistance is fed run distances; on reaching the target it calls
 * CompleteMission, which shows the award on the run panel and resets the type to None. The Xiaobai
 * mission also grants the pet.
 */
using UnityEngine;



public class RandomMissionManager : MonoBehaviour
{
    public static RandomMissionManager instance;
    public RandomMissionType curMissionType = RandomMissionType.None;
    public int xiaobaiDistance = 3000;
    public int targetDistance = 0;

    void Awake()
    {
        instance = this;
        UnityEngine.Object.DontDestroyOnLoad(gameObject);
    }

    public void UpdateDistance(float distance)
    {
        if (curMissionType == RandomMissionType.Xiaobai)
        {
            if (distance >= targetDistance)
            {
                // Granting the item also makes IsCompletedXiaobai true, so later missions are
                // random ones.
                ItemManager.instance.AddItem(ItemID.petXiaobai, 1);
                LTUIInterface.instance.mInf.addPet();
                UIManager.instance.showAlertTip("获得小白");
                CompleteMission();
            }
        }
        else if (curMissionType != RandomMissionType.None)
        {
            if (distance >= targetDistance)
            {
                CompleteMission();
            }
        }
    }

    public void Initialize()
    {
        if (!IsCompletedXiaobai())
        {
            curMissionType = RandomMissionType.Xiaobai;
            // Initialize measures the target from the current final distance, as
            // GetRandomMission does.
            targetDistance = (int)GameDataManager.getValf(G_DataType.FinalDist) + this.xiaobaiDistance;
        }
        else
        {
            this.curMissionType = RandomMissionType.None;
        }
    }

    public void GetRandomMission()
    {
        // An active mission of any other type is kept until it completes; only None or PlayerRank
        // is replaced.
        if (curMissionType == RandomMissionType.None || curMissionType == RandomMissionType.PlayerRank)
        {
            if (!IsCompletedXiaobai())
            {
                curMissionType = RandomMissionType.Xiaobai;
                targetDistance = (int)GameDataManager.getValf(G_DataType.FinalDist) + xiaobaiDistance;
            }
            else
            {
                // The integer Range excludes 6, so types 2 through 5 are picked.
                curMissionType = (RandomMissionType)UnityEngine.Random.Range(2, 6);
                targetDistance = (int)GameDataManager.getValf(G_DataType.FinalDist) + UnityEngine.Random.Range(200, 500);
            }

        }
    }

    public void CompleteMission()
    {
        // The award only shows when the run panel exists, but the mission is cleared either way.
        var obj = UIManager.instance.GetPanel("BearGameRunPanel");
        if (obj != null)
        {
            obj.GetComponent<GameRunUI>().ShowRandomMissionAward(curMissionType);
        }
        curMissionType = RandomMissionType.None;
    }

    /// <summary>
    /// Owning at least one petXiaobai counts as done.
    /// </summary>
    public bool IsCompletedXiaobai()
    {
        return ItemManager.instance.GetItem(ItemID.petXiaobai).Count > 0;
    }
}
