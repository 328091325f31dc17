/*
 * Enum of numeric constants for item IDs and a weapon-display offset.
 */
using UnityEngine;

//用于表示新增加道具相关ID

public enum NewItemID {
    WeaponShowInUIAdd = 100,//表示显示武器时附加的100
    PetWeaponStart = 1121,//炸弹宠物开始ID
    Pet_FlyDragon = 930,
}
