/*
 * Reasons passed to PetInf.StartPay; None is 0, the implicit members take 3 to 7, and the explicit
 * ones take 8 to 14.
 */
using UnityEngine;

public enum PetPayReason
{
    None = 0,
    Buy_Food_1 = 1,
    Buy_Food_2 = 2,
    Buy_Pet_Net,
    Evolue_Pet,
    Evolue_Pet_Super,
    Buy_Egg_Normal,
    Buy_Egg_Super,
    一键满级 = 8,
    宠物升级 = 9,
    骑士升级 = 10,
    宠物骨头升级 = 11,
    宠物斧头升级 = 12,
    宠物羽毛升级 = 13,
    宠物喇叭升级 = 14,
}
