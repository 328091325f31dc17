/*
 * Plain holder of public starting values for a shooter: weapon, life, level, three models, skill
 * info and pet weapon settings.
 */
using UnityEngine;
public class InitBearShooterData
{
    public int weaponId = 0;
    public int weaponLevel = 1;

    public int curLife = 1;
    public int curLevel = 1;

    public GameObject driverModel;
    public GameObject playerModel;
    public GameObject petModel;

    public ShooterSkillInfo skillInfo;

    public int petWeaponId = 0;
    /// <summary>
    /// Pet weapon level defaults to 0, unlike the player's weapon level of 1.
    /// </summary>
    public int petWeaponLevel = 0;
    public bool petCanUseSkill = false;
}
