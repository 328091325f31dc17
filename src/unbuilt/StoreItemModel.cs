/// <summary>
/// Store item record; price is text, sprite fields are names.
/// </summary>
public class StoreItemModel {
    public int ID;              //编号
    public string bigspriteName;    //大查看贴图名字
    public string smallspriteName;    //小商店贴图名字
    public string price;        //价格
    public string title;        //标题
    public string description;  //描述
    public string buttonspriteName; //按钮贴图
}
