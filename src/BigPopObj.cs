/*
 * Throws a projectile from its caster toward a point beside the caster's lane, explodes it into a
 * trigger area near that point, and reports each other character that enters the area to
 * CharacterManager. setBuffInfo must be called with a BuffPropInfo whose buffCatser is set. It
 * picks the target, then starts the doThrow flight and the doCollect timer, which destroys the
 * object after 3 seconds. Characters are reported only after the explosion, because
 * isActiveCollider gates OnTriggerEnter.
 */
using UnityEngine;
using System.Collections;

public class BigPopObj : MonoBehaviour {

    private Transform mTrans;
    private BuffPropInfo info;
    private bool isStart = false;
    private bool isCanMove = false;

    public float targetDis = 100;
    public float throwHeight = 17;
    public float speedMultiple = 3f;

    public GameObject popPrefab;

    void Awake()
    {
        mTrans = transform;
    }

    //别的角色碰撞上
    void OnTriggerEnter(Collider other)
    {
        if (!isActiveCollider)
            return;

        if (other.CompareTag("Player") && other.gameObject.name == "Player" || other.CompareTag("Npc"))
        {
            if (info.buffCatser == other.GetComponent<CharacterControl>())
                return;

            Debug.Log("popPrefab: " + other.name);
            info.buffReciever = other.GetComponent<CharacterControl>();
            CharacterManager.Instance.bigPopHitCharacter(info);
        }
    }

    //创建轨道2上的随机局部点
    Vector3 targetPos = Vector3.zero;

    private bool isActiveCollider = false;

    public void setBuffInfo(BuffPropInfo info)
    {
        this.info = info;

        isStart = true;
        isCanMove = true;
        isActiveCollider = false;
        //随意在追踪者的左右边求一条轨道线

        RaycastHit hit;
        // Subtracting trackId road widths moves the caster's position back onto the middle lane's
        // line, for trackId -1, 0 or 1.
        Vector3 trackPos = info.buffCatser.trans.position - info.buffCatser.trans.right * info.buffCatser.roadWidth * (float)info.buffCatser.character.trackId;
        int index = 0;
        // Index 0 aims half a road width left of the middle line and index 1 half a width right. A
        // caster in lane -1 always gets the left line, lane 1 the right, and any other lane a
        // random one, since Range(0, 2) returns 0 or 1.
        if (info.buffCatser.character.trackId == -1)
            index = 0;
        else if (info.buffCatser.character.trackId == 1)
            index = 1;
        else
            index = Random.Range(0, 2);

        if (index == 0)
        {
            targetPos = trackPos - info.buffCatser.trans.right * info.buffCatser.roadWidth * 0.5f;
        }
        else if (index == 1)
        {
            targetPos = trackPos + info.buffCatser.trans.right * info.buffCatser.roadWidth * 0.5f;
        }
        // The target is pushed targetDis ahead and dropped 1.5 below the ground hit; without
        // ground it is just the flat offset.
        if (Physics.Raycast(targetPos + mTrans.forward * targetDis + Vector3.up * 100f, -Vector3.up, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
        {
            targetPos = hit.point - Vector3.up * 1.5f;
        }
        else
            targetPos += mTrans.forward * targetDis;


        StartCoroutine("doThrow");
        StartCoroutine("doCollect");
    }
    void obomb()
    {
        isCanMove = false;
        isActiveCollider = true;

        //爆炸
        GameObject obj = Instantiate(popPrefab, mTrans.position, mTrans.rotation) as GameObject;
        obj.transform.localEulerAngles = new Vector3(0, 0, -180f);
        obj.transform.parent = mTrans;

        if (obj.GetComponent<SphereCollider>() != null)
        {
            // The explosion's sphere is copied onto this object as a trigger, so this script's
            // OnTriggerEnter receives the hits; the child's own collider is then removed.
            SphereCollider popCollider = gameObject.AddComponent<SphereCollider>();
            popCollider.center = obj.GetComponent<SphereCollider>().center;
            popCollider.radius = obj.GetComponent<SphereCollider>().radius;
            popCollider.isTrigger = true;
            GameObject.Destroy(obj.GetComponent<SphereCollider>());
        }
    }

    IEnumerator doCollect()
    {
        yield return new WaitForSeconds(3);

        isActiveCollider = false;
        isCanMove = false;
        GameObject.Destroy(gameObject);
    }


    IEnumerator doThrow()
    {
        float speed = 0f;
        float rad = 0f;
        float dis;

        while (isCanMove)
        {
            // Speed follows the caster's current speed each frame, so the projectile keeps pace
            // with it.
            speed = info.buffCatser.currentSpeed * speedMultiple;
            mTrans.LookAt(targetPos);//朝向目标点
            // rad is at least 45, so with throwHeight at 45 or less the pitch is always
            // -throwHeight. With the default of 17 the projectile is re-aimed each frame and then
            // tilted 17 degrees upward, giving an arc.
            rad = Mathf.Max(1, (Vector3.Distance(mTrans.position, targetPos) / targetDis)) * 45;//根据距离差距确定角度
            mTrans.rotation = mTrans.rotation * Quaternion.Euler(Mathf.Clamp(-rad, -throwHeight, throwHeight), 0, 0);
            dis = Vector3.Distance(mTrans.position, targetPos);

            // obomb clears isCanMove, so the loop ends after this frame's yield.
            if (dis < 2)
            {
                Debug.Log("爆炸");
                obomb();
            }
            else
                mTrans.Translate(Vector3.forward * Mathf.Min(speed * Time.deltaTime, dis));

            yield return null;
        }
    }
}
