/*
 * Serializable role record. Init turns the comma-separated levelInfoIdsStr and skinInfosStr into
 * integer lists. SelectedSkin persists the chosen skin per role in PlayerUtils under
 * "select_skin_" plus roleId. Changing it dispatches an "OnRoleSkinChangeEvent" carrying the old
 * and new skin ids.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
[Serializable]
public class RoleAttr
{
    public int roleId = 100;
    public int unlockPayConfigId = 0;
    public string levelInfoIdsStr = "";
    public string skinInfosStr = "";
    public int quickUpgradePayConfigId = 0;
    public string prefabName = "";
    public bool isClassic = false;
    public List<int> levelInfoIds = new List<int>();
    public List<int> skinIds = new List<int>();
    public int minLevel = 1;
    public int maxLevel = 5;

    public string gradeSpriteName;
    public string roleDesc;
    public int roleType;

    /// <summary>
    /// One static event object shared by all roles and overwritten before each dispatch.
    /// </summary>
    static OnRoleSkinChangeEvent mOnSkinChangeEvent = new OnRoleSkinChangeEvent(-1,-1,-1);
    public int SelectedSkin {
        get {
        // Returns 0 while RoleManager reports no skin, whatever is saved; the setter then treats a
        // value of 0 as no change.
        if (!RoleManager.instance.HasSkin())
        {
            return 0;
        }

            return PlayerUtils.GetInt("select_skin_" + roleId, 0);
        }
        set {
            if (SelectedSkin != value) {
                mOnSkinChangeEvent.roleId = roleId;
                // Read before saving, so this holds the old skin id.
                mOnSkinChangeEvent.preSkinId = SelectedSkin;
                mOnSkinChangeEvent.curSkinId = value;
                PlayerUtils.Save("select_skin_" + roleId, value);
                GameEventDispatcher.dispatcherEvent("OnRoleSkinChangeEvent", mOnSkinChangeEvent);
            }
        }
    }

    /// <summary>
    /// Appends without clearing, so a second call duplicates ids; unparsable pieces are logged and
    /// skipped, e.g. "1,x,3" adds 1 and 3.
    /// </summary>
    public void Init() {
        if(!string.IsNullOrEmpty(levelInfoIdsStr)) {
            string[] temps = levelInfoIdsStr.Split(',');
            int len = temps.Length;
            int id;
            for(int i = 0; i < len; i++) {
                if(int.TryParse(temps[i],out id)) {
                    levelInfoIds.Add(id);
                }else {
                    Debug.Log("解析人物等级信息出错");
                }
            }
        }
        if(!string.IsNullOrEmpty(skinInfosStr)) {
            string[] temps = skinInfosStr.Split(',');
            int len = temps.Length;
            int id;
            for(int i = 0; i < len; i++) {
                if(int.TryParse(temps[i],out id)) {
                    skinIds.Add(id);
                }else {
                    Debug.Log("解析装扮信息出错");
                }
            }
        }
    }
}
