using UnityEngine;
#if UNITY_EDITOR
#endif


public enum AttackType
{
    
    直射 = BulletType.直射,
    散弹 = BulletType.散弹
}
