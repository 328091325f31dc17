/*
 * Places a set of pooled obstacles under this object from stored per-obstacle layouts, which hold
 * a local transform plus motion settings, and later hands them back to the pool. In play,
 * CreateObject sizes the objects array and starts InitObject, which takes one pooled object per
 * frame, positions it, copies motion settings onto its ObstacleMotorCS if it has one, and
 * activates it. DestroySpawn returns those same entries one per frame, so objects is the state the
 * two coroutines share. In the editor, GetObjectTransform captures the current children into
 * objAttribute and deletes them, and CreateObjectInEdit rebuilds children from that array.
 */
using System.Collections;
using UnityEngine;

public class MoveObjectSpawn : MonoBehaviour 
{
    public SpawnType type;
    //生成物的属性
    public ObstacleMotorAttribute[] objAttribute;
    //生成出来的生成物
    public GameObject[] objects;

    #region OnGame
    //在游戏里生成
    public void CreateObject()
    {
        // Cleared first so that an empty objAttribute leaves objects null, which makes
        // DestroySpawn do nothing.
        objects = null;
        if (objAttribute.Length > 0)
        {
            objects = new GameObject[objAttribute.Length];
            // Started by name, so the string must match the coroutine's method name exactly.
            StartCoroutine("InitObject");
        }
    }
    IEnumerator InitObject()
    {
        int i = 0;

        while (i < objAttribute.Length)
        {
            var tmpObj = SpawnManager.Instance.GetSpawnObject(type);
            // The parent is set before the local values so that position, rotation and scale are
            // relative to this spawner.
            tmpObj.transform.parent = this.transform;
            tmpObj.transform.localPosition = objAttribute[i].localPosition;
            tmpObj.transform.localRotation = objAttribute[i].localRotation;
            tmpObj.transform.localScale = objAttribute[i].localScale;
            objects[i] = tmpObj;
            //设置属性
            ObstacleMotorCS obs = tmpObj.GetComponent<ObstacleMotorCS>();
            // Objects without the motor component keep only the transform settings.
            if (obs != null)
            {
                obs.PointA = objAttribute[i].PointA;
                obs.pointA = objAttribute[i].pointA;
                obs.PointB = objAttribute[i].PointB;
                obs.pointB = objAttribute[i].pointB;
                obs.Speed = objAttribute[i].Speed;
                obs.MinDis = objAttribute[i].MinDis;
                obs.RoationSmooth = objAttribute[i].RoationSmooth;
            }
            // Activation comes last, so the object first appears already placed and configured.
            tmpObj.SetActive(true);
            // Yielding a plain value waits one frame, so five entries take five frames to appear.
            yield return 1;
            ++i;
        }
    }

    public void DestroySpawn()
    {
        // This does nothing if the manager no longer exists or if nothing was ever created.
        if (SpawnManager.Instance != null && objects != null)
            StartCoroutine("DestroySpawnCoroutine");
    }

    IEnumerator DestroySpawnCoroutine() {
        int i = 0;
        while (i < objects.Length)
        {
            SpawnManager.Instance.PutbackSpawnObject(objects[i]);
            yield return 1;
            ++i;
        }
    }
    #endregion
    #region InEdit
    //在编辑器里生成生成物，用于编辑
    public void CreateObjectInEdit() 
    {
        // Any existing child means the layout is already shown, so calling this twice does not
        // duplicate it.
        if (transform.childCount > 0) 
            return;
        for (int i = 0; i < objAttribute.Length; ++i)
        {
            GameObject obj = SpawnManager.Instance.GetSpawnObjectInEdit(type);
            obj.transform.parent = this.transform;
            obj.transform.localPosition = objAttribute[i].localPosition;
            obj.transform.localRotation = objAttribute[i].localRotation;
            obj.transform.localScale = objAttribute[i].localScale;
            //设置属性
            ObstacleMotorCS obs = obj.GetComponent<ObstacleMotorCS>();
            if (obs != null)
            {
                obs.PointA = objAttribute[i].PointA;
                obs.pointA = objAttribute[i].pointA;
                obs.PointB = objAttribute[i].PointB;
                obs.pointB = objAttribute[i].pointB;
                obs.Speed = objAttribute[i].Speed;
                obs.MinDis = objAttribute[i].MinDis;
                obs.RoationSmooth = objAttribute[i].RoationSmooth;
            }
        }
    }
    //为了不想目录太乱,还是放在脚本里生成，方便其他地方调用
    //在编辑器里读对象的transform属性,保存在该类里
    [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform() 
    {
        int num = transform.childCount;
        // With no children, the early return keeps the previous objAttribute instead of wiping it.
        if (num == 0)
            return;
        // Entries follow child order, so index i always describes GetChild(i).
        objAttribute = new ObstacleMotorAttribute[num];

        for (int i = 0; i < num; ++i) 
        {
            Transform tmpTrans = transform.GetChild(i);
            // A new entry starts with the class defaults, such as Speed 3, and keeps them if the
            // child has no motor component.
            objAttribute[i] = new ObstacleMotorAttribute();
            objAttribute[i].localPosition = tmpTrans.localPosition;
            objAttribute[i].localRotation = tmpTrans.localRotation;
            objAttribute[i].localScale = tmpTrans.localScale;

            ObstacleMotorCS obs = tmpTrans.gameObject.GetComponent<ObstacleMotorCS>();
            if(obs != null)
            {
                objAttribute[i].PointA = obs.PointA;
                objAttribute[i].pointA = obs.pointA;
                objAttribute[i].PointB = obs.PointB;
                objAttribute[i].pointB = obs.pointB;
                Debug.Log(obs.Speed);
                objAttribute[i].Speed = obs.Speed;
                objAttribute[i].MinDis = obs.MinDis;
                objAttribute[i].RoationSmooth = obs.RoationSmooth;
            }
            
        }
        // DestroyImmediate removes the child at once, so the next child becomes index 0, and the
        // loop ends when none are left.
        while (transform.childCount > 0)
        {
            //GetObjectTransform会在2个地方调用,一个是编辑器菜单调用,一个用inspector的右键菜单调用
            //用菜单调用会自动卸载没用的东西,用右键菜单调用需要手动卸载
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
    #endregion
}

/// <summary>
/// Serializable record of one obstacle's local transform and motion settings. The field defaults
/// apply to newly added entries, for example unit scale, identity rotation, and points two units
/// ahead and behind on z.
/// </summary>
[System.Serializable]
public class ObstacleMotorAttribute
{
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 PointA = new Vector3(0, 0, 2);
    public Vector3 PointB = new Vector3(0, 0, -2);
    public Vector3 pointA;
    public Vector3 pointB;
    public float Speed = 3;
    public float MinDis = 0.2f;
    public float RoationSmooth = 5;
}
