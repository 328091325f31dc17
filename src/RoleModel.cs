
/// <summary>
/// Plain role data: id, charge config id, name, skill, description, five attribute strings.
/// </summary>
public class RoleModel
{
    public int ID;


    public int payConfigId;//charge表Id
    public string name;
    public string skill;
    public string description;
    public string attr1;
    public string attr2;
    public string attr3;
    public string attr4;
    public string attr5;
}
