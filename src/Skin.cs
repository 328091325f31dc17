/*
 * Serializable skin record. For a default skin, Init grants one item whose id is the skin id plus
 * 900 when the player holds none, e.g. skin 3 checks and grants item 903.
 */
using UnityEngine;
using System;

[Serializable]
public class Skin
{
    public int id = 0;
    public string smallLogo;
    public int skinIndexForRole = 0;
    public int additionId;
    public int unlockPayItemId = 0;
    public string gradeSpriteName = "grade_A";
    public int skillId = 0;
    public int isDefault = 0;


    public void Init() {
        if(isDefault > 0) {
            if(ItemManager.instance.GetItem((ItemID)(id + 900)).Count <= 0) {
                ItemManager.instance.AddItem((ItemID)(id + 900),1);
            }
        }
    }
}
