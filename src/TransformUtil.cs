/*
 * Searches a Transform and its descendants depth-first for the first node with the given name,
 * returning null when none matches.
 */
using UnityEngine;

/// <summary>
/// 对Transform的一些常用设置,因为对Transform设置了属性以后不马上生效,程序会保留设置以前的值
/// 使得 xx.prop.x = 1f,类似这样设置也不生效
/// 所以这里定义了一些工具方法
/// </summary>
public class TransformUtil : MonoBehaviour 
{
    /// <summary>
    /// 根据名字查找Transform
    /// </summary>
    public static Transform FindChildByName(Transform tr, string childName)
    {
        // The node itself is checked before its children, so a root carrying the name is returned
        // at once.
        if (tr.name == childName)
            return tr;

        Transform childTr;
        for(int i = 0; i < tr.childCount; i++)
        {
            // A match deep under child 0 wins over a direct child 1 with the same name.
            childTr = FindChildByName(tr.GetChild(i), childName);
            if (childTr != null)
                return childTr;
        }

        // Reached only when no node in this subtree matches.
        return null;
    }


}
