/*
 * Serializable per-level role stats: grade sprite, upgrade payment config, blood, attack, addition
 * id and description. Its Init does nothing.
 */
using UnityEngine;
using System;

#region 角色附属属性类
[Serializable]
public class RoleLevelAttr
{
    public int id = -1;
    public string gradeSpriteName = "grade_A";
    public int upgradePayConfigId = 0;
    public int blood = 1;
    public int boombAttack = 5;
    public int additionId;
    public string desc;

    public void Init() {
    }
}
#endregion 
