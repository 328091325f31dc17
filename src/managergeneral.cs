/*
 * Creates a GameObject named after the given component type, adds that component and parents it
 * under the scene's Managers object, creating Managers if it is absent. The manager instance
 * properties use this when no existing manager is found in the scene.
 */
using System;
using UnityEngine;

public class ManagerGeneral : MonoBehaviour
{
    /// <summary>
    /// 增加新的管理器
    /// </summary>
    /// <param name="compType"></param>
    /// <returns></returns>
    public static Component addNewManager(Type compType)
    {
        Component comp = null;
        GameObject obj = new GameObject();
        obj.name = compType.Name;
        comp = obj.AddComponent(compType);

        GameObject managerObj = GameObject.Find("Managers");

        if (managerObj == null)
        {
            managerObj = new GameObject();
            managerObj.name = "Managers";
        }

        obj.transform.parent = managerObj.transform;
        return comp;
    }
}
