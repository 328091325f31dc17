/*
 * Moves a skill projectile straight along its facing for a set lifetime and spawns a hit effect
 * when it damages an obstacle. Init must be called to launch it. It picks which visual child and
 * which start distance to use from an index, then lets Update advance it. When its time runs out,
 * Update either destroys the object or deactivates it and raises isAvailable so it can be launched
 * again with Init. Trigger contacts with objects tagged Obstacle are passed to
 * UIObstacleCtr.OnObstacleHurt.
 */
using UnityEngine;

public class ShowSkillMoveCtr : MonoBehaviour {
    public GameObject[] skillObjs;

    [HowinInspectorLabel("击中物体特效")]
    public GameObject HitEffect;

    [HowinInspectorLabel("击中特效位置偏移量(X轴)")]
    public int HitPosOffsetX;
    [HowinInspectorLabel("击中特效位置偏移量(Y轴)")]
    public int HitPosOffsetY;
    [HowinInspectorLabel("击中特效位置偏移量(Z轴)")]
    public int HitPosOffsetZ;


    [HowinInspectorLabel("不移动")]
    public bool dnotMove = false;
    [HowinInspectorLabel("移动前延迟时间")]
    public float MoveDelay = 0f;
    [HowinInspectorLabel("预制体移速")]
    public float speed = 20f;
    [HowinInspectorLabel("击中特效位置修正")]
    public Vector3 FixHitPos = Vector3.zero;
    [HideInInspector]
    public bool isAvailable = true;

    private float lifeTime = 1;
    private bool startFlag = false;
    public float[] trackStartDistances;
    private Transform tr;
    private Vector3 moveDir;
    private float time;



    /// <summary>
    /// When true, the projectile is destroyed at the end of its lifetime instead of being
    /// deactivated for reuse.
    /// </summary>
    private bool isDestroyPref;

    void Awake()
    {
        // Keeps Update from running until Init sets up the timer and direction.
        enabled = false;
    }


    public void Init(int index = 0, float duration = 2.5f, bool isDestroy = false)
    {
        enabled = true;//激活
        gameObject.SetActive(true);
        isDestroyPref = isDestroy;

        isAvailable = false;
        // Any component on this object with a DisableScript method is notified, and with no
        // receiver nothing happens.
        gameObject.SendMessage("DisableScript", SendMessageOptions.DontRequireReceiver);
        tr = transform;
        time = 0f;
        lifeTime = duration;
        startFlag = true;
        // The direction is captured once, so rotating the object later does not bend its path.
        moveDir = transform.forward;
        tr.position += moveDir;

        int showIndex;
        if (skillObjs != null && skillObjs.Length > 0)
        {
            // Indexes wrap around. For example, index 5 with three skill objects shows element 2.
            showIndex = index % skillObjs.Length;
            ShowSkillObjs(showIndex);
        }
        if (trackStartDistances != null && trackStartDistances.Length > 0)
        {
            int distanceIndex = index % trackStartDistances.Length;
            // Added to the one-unit step above, so a distance of 2 starts the projectile 3 units
            // ahead along its facing.
            tr.position += moveDir * trackStartDistances[distanceIndex];
        }

    }
	// Update is called once per frame
	void Update () {
        if (startFlag)
        {
            time += Time.deltaTime;
            if (time > lifeTime)
            {
                if (isDestroyPref)
                {
                    Destroy(gameObject);
                }
                else
                {
                    enabled = false;//不激活
                    gameObject.SetActive(false);
                    isAvailable = true;
                    startFlag = false;
                }
            }
            else
            {
                if(!dnotMove)
                {
                    // Movement waits for MoveDelay seconds but counts against the same lifetime.
                    // For example, a delay of 1 and a duration of 2.5 leave 1.5 seconds of travel
                    // at speed units per second.
                    if(time > MoveDelay)
                        tr.Translate(moveDir*Time.deltaTime*speed, Space.World);
                }
            }
        }
	}

    public void ShowSkillObjs(int ShowIndex)
    {
        if (skillObjs != null)
        {
            for (int i = 0; i < skillObjs.Length; i++)
            {
                // Exactly one child stays active. An index outside the array hides them all.
                if (i == ShowIndex)
                {
                    skillObjs[i].SetActive(true);
                }
                else
                {
                    skillObjs[i].SetActive(false);
                }
            }
        }
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Obstacle"))
        {
            UIObstacleCtr obstacle = col.GetComponent<UIObstacleCtr>();
            // Zero counts as a hit, so the killing blow also spawns an effect. Only the -1
            // returned once the obstacle can no longer be hit skips it.
            if (obstacle.OnObstacleHurt() >= 0)
            {
                GameObject hitEffect = (GameObject)Instantiate(HitEffect);
                hitEffect.transform.position = transform.position + FixHitPos;

                // Unity's integer Random.Range excludes its maximum, so an offset of 3 gives
                // values from -3 to 2, and an offset of 0 gives 0.
                int offsetX = Random.Range(-HitPosOffsetX, HitPosOffsetX);
                int offsetY = Random.Range(-HitPosOffsetY, HitPosOffsetY);
                int offsetZ = Random.Range(-HitPosOffsetZ, HitPosOffsetZ);

                Vector3 hitPos = hitEffect.transform.position;
                Vector3 resultPos = new Vector3(hitPos.x+offsetX,hitPos.y+offsetY,hitPos.z+offsetZ);
                hitEffect.transform.position = resultPos;
            }
        }
    }
}
