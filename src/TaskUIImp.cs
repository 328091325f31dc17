/// <summary>
/// Implements TaskUIInterface by forwarding each unlock-count query to the role, pet, rider or
/// weapon manager unchanged.
/// </summary>
public class TaskUIImp : TaskUIInterface
{
    public int GetUnLockRoleNum()
    {
        return RoleManager.instance.GetUnLockRoleNum();
    }
    public int GetUnLockPetNum()
    {
        return PetManager.SharedPetManager().GetUnLockPetNum();
    }
    public int GetUnLockRiderNum()
    {
        return RiderManager.instance.GetUnLockRiderNum();
    }
    public int GetUnLockWeaponNum()
    {
        return WeaponManager.instance.GetUnLockWeaponNum();
    }
}
