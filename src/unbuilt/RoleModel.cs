/// <summary>
/// Character store entry; numeric attributes are kept as strings.
/// </summary>
public class RoleModel
{
    public int ID;              //编号
    public string name;         //名字
    public string price;        //价格
    public string skill;        //技能
    public string description;  //描述
    public string attr1; //续航
    public string attr2; //速度
    public string attr3; //攀爬
    public string attr4; //技能
    public string attr5; //体力
}
