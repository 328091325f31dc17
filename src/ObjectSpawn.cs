/*
 * Transform-only version of the same spawner pattern, with no motion settings. Three parallel
 * arrays hold position, rotation and scale by index. At runtime, CreateObject and InitObject take
 * one pooled object per frame, place it under this object and record it in objects. DestroySpawn
 * returns those entries one per frame. In the editor, GetObjectTransform saves the children into
 * the arrays and removes them, and CreateObjectInEdit rebuilds them.
 */
using System.Collections;
using UnityEngine;

public class ObjectSpawn : MonoBehaviour 
{
    public SpawnType type;
    //生成物的属性
    public Vector3[] objPosition;
    public Quaternion[] objRotation;
    public Vector3[] objScale;
    //生成出来的生成物
    public GameObject[] objects;

    #region OnGame
    //游戏里生成对象
    public void CreateObject()
    {
        objects = null;
        // objPosition sets the count, so objRotation must be at least as long.
        if (objPosition.Length > 0)
        {
            objects = new GameObject[objPosition.Length];
            StartCoroutine("InitObject");
        }
    }
    IEnumerator InitObject()
    {
        int i = 0;

        while (i < objPosition.Length)
        {
            GameObject tmpObj = SpawnManager.Instance.GetSpawnObject(type);
            // If the pool returns nothing, that slot in objects stays null, but the loop still
            // waits a frame and moves on.
            if (tmpObj != null)
            {
                tmpObj.transform.parent = this.transform;
                tmpObj.transform.localPosition = objPosition[i];
                tmpObj.transform.localRotation = objRotation[i];

                // A missing or empty scale array falls back to unit scale.
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                    tmpObj.transform.localScale = objScale[i];
                else
                    tmpObj.transform.localScale = Vector3.one;
                objects[i] = tmpObj;

                tmpObj.SetActive(true);
            }
            yield return 1;
            ++i;
        }
    }

    public void DestroySpawn()
    {
        if (SpawnManager.Instance != null && objects != null)
            StartCoroutine("DestroySpawnCoroutine");
    }
    IEnumerator DestroySpawnCoroutine() 
    {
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
    //为了不想目录太乱,还是放在脚本里生成，方便其他地方调用
    //在编辑器里读对象的transform属性,保存在该类里
    [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform() {
        int num = transform.childCount;
        if (num == 0)
            return;
        objPosition = new Vector3[num];
        objRotation = new Quaternion[num];
        // All three arrays get the same length so that one index describes one child.
        objScale = new Vector3[num];

        for (int i = 0; i < num; ++i)
        {
            Transform tmpTrans = transform.GetChild(i);
            objPosition[i] = tmpTrans.localPosition;
            objRotation[i] = tmpTrans.localRotation;
            objScale[i] = tmpTrans.localScale;
        }
        while (transform.childCount > 0)
        {
            //GetObjectTransform会在2个地方调用,一个是编辑器菜单调用,一个用inspector的右键菜单调用
            //用菜单调用会自动卸载没用的东西,用右键菜单调用需要手动卸载
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
    //在编辑器里生成生成物，用于编辑
    public void CreateObjectInEdit() 
    {
        if (transform.childCount > 0) 
            return;
        // Unlike the runtime path, these objects are not recorded in objects.
        if (objPosition.Length > 0)
        {
            for (int i = 0; i < objPosition.Length; ++i)
            {
                GameObject tmpObj = SpawnManager.Instance.GetSpawnObjectInEdit(type);
                tmpObj.transform.parent = this.transform;
                tmpObj.transform.localPosition = objPosition[i];
                tmpObj.transform.localRotation = objRotation[i];
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                    tmpObj.transform.localScale = objScale[i];
                else
                    tmpObj.transform.localScale = Vector3.one;
                tmpObj.SetActive(true);
            }
        }
    }
    #endregion
}
