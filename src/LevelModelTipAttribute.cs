/// <summary>
/// Plain data record of per-level tip settings: success and fail tip models and text, pet, role and
/// item ids, and a role send rate.
/// </summary>
public class LevelModelTipAttribute
{
    public int m_LevelId;
    public int IsRandom;
    public int m_SuccessTipModel;
    public int m_FailTipModel;
	public int m_PetId;
    public int m_RoleId;
    public string m_SuccessTipInfo;
    public string m_FailTipInfo;
    public int m_ItemId;
    public float m_sendRoleRate;
}
