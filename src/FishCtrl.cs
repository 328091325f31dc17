/*
 * While the object is visible, picks a random group of three fish every needTime seconds and plays
 * each one's jump clip once. Each Config entry names three indices into fishes, separated by
 * underscores. Each chosen fish is active only for the length of its clip.
 */
using UnityEngine;
using System.Collections;

public class FishCtrl : MonoBehaviour
{
    public GameObject[] fishes;
    private string AnimName = "Take 001";

    public Transform Self;
    private Transform boat;

    //协同游动
    [HideInInspector]
    public int oneId;
    [HideInInspector]
    public int twoId;
    [HideInInspector]
    public int threeId;

    //配置表格
    private string[] Config = new string[9]{"0_1_2","0_1_3", "0_1_4",
                                            "0_2_3","0_3_4",
                                            "1_2_3","1_2_4",
                                            "1_2_4","1_3_4"};

    private string[] strs;
    public float gap;
    public int preId;

    private float waitTime = 0;
    public float needTime = 1f;

    void Awake()
    {
        //默认40米开始
        gap = 40;
        //物品栏
        ItemManager.instance.GetItem(ItemID.气泡宝箱1);
    }

    void Start()
    {
        if (GameControl.instance != null)
            boat = GameControl.instance.rowingBoatControl.transform;
    }

    void Update()
    {

        waitTime += Time.deltaTime;
        

        // waitTime resets after each group, so groups start about needTime apart: one per second
        // with the default of 1.
        if (waitTime > needTime)
        {
            SetJumpFishes();
            waitTime = 0;
        }

    }

    /// <summary>
    /// Calls itself again until the pick differs from preId, so the same group never plays twice in
    /// a row.
    /// </summary>
    void SetJumpFishes()
    {
        int a = GetNum();

        //不可以跳以前跳过的那几条
        if (a == preId)
        {
            SetJumpFishes();
            return;
        }

        preId = a;

        // For example, a pick of 1 reads "0_1_3" and starts fishes 0, 1 and 3.
        strs = Config[a].Split('_');
        oneId = int.Parse(strs[0]);
        twoId = int.Parse(strs[1]);
        threeId = int.Parse(strs[2]);
        StartCoroutine("PlayAnim", fishes[oneId]);
        StartCoroutine("PlayAnim", fishes[twoId]);
        StartCoroutine("PlayAnim", fishes[threeId]);
    }

    IEnumerator PlayAnim(GameObject fish)
    {

        fish.SetActive(true);
        fish.animation.Play(AnimName);

        // The fish stays active for exactly one clip length and is then hidden again.
        yield return new WaitForSeconds(fish.animation[AnimName].length);

        fish.SetActive(false);
    }


    int GetNum()
    {
        // The int overload excludes the upper bound, so this returns 0 to 7.
        return Random.Range(0, 8);
    }

    /// <summary>
    /// Update, and with it the jump timer, runs only while a renderer on this object is in view.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
