/*
 * Moves an obstacle forward for LifeTime seconds and then destroys it, while counting hits against
 * a health value. init must run first, because it caches the Animation component and starts the
 * timer. Each accepted hit plays the "受伤" clip until health reaches zero. Then the "死亡" clip
 * plays, the obstacle is destroyed once that clip's length has passed, and further hits are
 * refused.
 */
using UnityEngine;
using System.Collections;

public class UIObstacleCtr : MonoBehaviour {
    [HowinInspectorLabel("存在时长")]
    public float LifeTime = 4f;
    [HowinInspectorLabel("移动速度")]
    public float MoveSpeed = 2f;
    [HowinInspectorLabel("血量")]
    public int Blood = 5;

    private bool startFlag = false;
    private bool canHit = true;//是否可以被击中
    private Animation aniCtr;
    private Transform tr;
    private Vector3 moveDir;
    private float time;

    private int tempBlood;

    [ContextMenu("初始化")]
    public void init(int _blood = -1)
    {
        aniCtr = GetComponent<Animation>();
        tr = transform;
        time = 0f;
        startFlag = true;
        moveDir = transform.forward;
        tr.position += moveDir;
        // Passing -1, which is the default, keeps the Inspector Blood value. For example, init(3)
        // makes the obstacle die on its third hit.
        tempBlood = (_blood == -1 ? Blood : _blood);
        canHit = true;
    }

    // Update is called once per frame
    void Update () {
        if (startFlag)
        {
            time += Time.deltaTime;
            if (time > LifeTime)
            {
                Destroy(gameObject);
            }
            else
            {
                tr.Translate(moveDir*Time.deltaTime*MoveSpeed, Space.World);
            }
        }
	}

    /// <summary>
    /// 障碍物受伤
    /// </summary>
    public int OnObstacleHurt()
    {
        // Returns remaining health. With Blood 5, hits return 4, 3, 2, 1 and 0, and any later call
        // returns -1.
        int returnHealth = -1;
        if (canHit)
        {
            tempBlood -= 1;
            returnHealth = tempBlood;
            if (tempBlood > 0)
            {
                aniCtr.Play("受伤");
            }
            else
            {
                StartCoroutine("showDisappear");
                canHit = false;
            }
        }

        return returnHealth;
    }

    IEnumerator showDisappear()
    {
        aniCtr.Play("死亡");
        // The wait matches the death clip's length, so the clip finishes before the object is
        // destroyed.
        yield return new WaitForSeconds(aniCtr.GetClip("死亡").length);
        Destroy(gameObject);
    }


    /// <summary>
    /// 被销毁
    /// </summary>
    public void OnDie()
    {
        // Unlike a fatal hit, this leaves canHit untouched.
        StartCoroutine("showDisappear");
    }
}
