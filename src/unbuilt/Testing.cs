/*
 * Inspector context-menu actions read the serialized itemId and value1 to value3 fields and pass
 * them to game managers to change items, game data, time scale, level progress or saved prefs, or
 * to search UI prefabs for a sprite. Test runs List delegates, LINQ joins and groupings over the
 * items tagged "role", nullable defaults and compiled expression trees, and logs each result with
 * PrintLine between sections. The lifecycle callbacks only log the object's name.
 */
using System;
using System.Runtime;
using System.Reflection;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Random = System.Random;
public class Testing : MonoBehaviour
{
    /// <summary>
    /// Inputs for the menu actions: value1 and value2 serve as ids, enum values, counts or time
    /// scale depending on the action, and value3 is a pref key or the sprite name to search for.
    /// </summary>
    public ItemID itemId;
    public int value1;
    public int value2;
    public string value3;
	/// <summary>
	/// Unity calls Awake, then OnEnable, then Start, so these error-level logs show that order
	/// along with the object name.
	/// </summary>
	void Awake(){
        Debug.LogError("Testing  Awake....."+ this.gameObject.name);
    }

    /// <summary>
    /// Mathf.Sqrt works in float, and the result is widened to double so it fits the Converter used
    /// in Test.
    /// </summary>
    double TakeSequareRoot(int x)
    {
        return Mathf.Sqrt(x);
    }
    void Test()
    {
        List<int> list = new List<int>();
        list.Add(1);
        list.Add(2);
        list.Add(3);
        list.Add(4);
        Converter<int, double> converter = TakeSequareRoot;
        // With the list 1, 2, 3, 4, only 4 passes the filter, so the loop logs "__4" and
        // ConvertAll yields the single value 2.
        list = list.FindAll(delegate(int item) { return item > 3; });
        list.Sort(delegate(int value1, int value2) { return value1 - value2; });
        list.ForEach(delegate(int item) { Debug.Log("__" + item); });
        List<double> l = list.ConvertAll(converter);
        foreach (double d in l)
        {
            Debug.Log("d == " + d);
        }
       IEnumerable<int> arrs= Enumerable.Range(0, 10).Reverse().Where(x => x % 2 == 0);


       PrintLine();


       Debug.Log(Comp("ad"));

       int? a = null;
       // a has no value, so the logs show 0 and 3.
       Debug.Log(a.GetValueOrDefault()+"__ "+a.GetValueOrDefault(3));
       Console.Write("{0} , {1}", a.GetValueOrDefault(), a.GetValueOrDefault(10));

       PrintLine();

       Expression a1 = Expression.Constant(2);
       Expression b = Expression.Constant(5);
       // This builds 2 + 5 as a tree, and compiling the parameterless lambda gives a delegate that
       // returns 7.
       Expression add = Expression.Add(a1,b);
       //一个可执行语句块
       
       Func<int> func=Expression.Lambda<Func<int>>(add).Compile();
       Debug.Log(func());
       //委托,可执行语句块,表达式树
       Expression<Func<int>> exprFunc = () => 5;
       Func<int> func2=exprFunc.Compile();
       Debug.Log(func2());
       // Reflection picks the IndexOf(string) overload so the call can be built as x.IndexOf(key),
       // and the delegate's arguments follow that order; it finds "ng" at index 3.
       MethodInfo method = typeof(string).GetMethod("IndexOf",new Type[]{typeof(string)});
       ParameterExpression paramExprleft = Expression.Parameter(typeof(string), "x");
       ParameterExpression paramExprRight = Expression.Parameter(typeof(string), "key");
       //MethodCallExpression
       var concas = Expression.Call(paramExprleft, method, paramExprRight);
       var exprLambda2=Expression.Lambda<Func<string,string,int>>(concas, paramExprleft, paramExprRight);
       var exprDele2=exprLambda2.Compile();
       Debug.Log(exprLambda2+"__"+ exprDele2);
       Debug.Log(exprDele2("along__(ivo" , "ng"));

        PrintLine();



       /* select(扩展方法) 针对给定数据集的每个成员执行一个指定的表达式.然后对其中的成员进行重新计算后,返回一个新的数据集结果 */
       List<Item> roles = ItemManager.instance.getItemsByTag("role");
       // Each role is paired with its name length and sorted by that length, and OrderBy is
       // stable, so roles with equal lengths keep their list order.
       IEnumerable<dc<Item,int>> result2 = roles.Select(role => new dc<Item,int>( role, role.name.Length));
       IOrderedEnumerable<dc<Item,int>> resultLen = result2.OrderBy(role => role.Length);
       IEnumerable<dd<string,int>> result3 = resultLen.Select(role => new dd<string,int>(role.role.name, role.Length));
       foreach (dd<string,int> r in result3)
       {
           Debug.Log(r.Name + "__" + r.Length);
       }

       PrintLine();

       List<int> keys = new List<int>();
       keys.Add(1);
       keys.Add(5);
       /* join(扩展方法) 将数据源中的每个元素与另一个数据源中的元素相匹配,并基于匹配项选择结果元素 */
       IEnumerable<de<string,bool>> result = roles.Join(keys,
           item => item.Level,//outer 
           key => key,//inner  
           (item, key) => new de<string,bool>( item.name, item.Level == key)//result
       ).Select(item => item);

       // Join yields only matched pairs, so Level == key is true on every row, and a role at level
       // 3 is not logged at all.
       foreach (de<string,bool> r in result)
       {
           Debug.Log(r.Name + "__" + r.result);
       }

       PrintLine();
       /**
        * GroupJoin
        */
       IEnumerable<de<string,int>> d2 = roles.GroupJoin(keys, item => item.Level,//outer 
           level => level,//inner  
           (item, joined) => new de<string,int>(item.name,joined.Count()));
       // Unlike Join, every role appears here; because the keys are distinct, the count is 1 when
       // its Level is 1 or 5 and 0 otherwise.
       foreach (de<string,int> r in d2)
       {
           Debug.Log(r.Name + "__" + r.result);
       }
       PrintLine();

       // With the keys as the outer side, each key appears once in key order, even when no role
       // has that level, and is paired with a possibly empty sequence.
       IEnumerable<df<int,IEnumerable<Item>>> d3 = keys.GroupJoin(roles, key => key, item => item.Level,
               (level, item) =>   new df<int,IEnumerable<Item>>(level, item));
       foreach (df<int,IEnumerable<Item>> r in d3)
       {
           Debug.Log(r.Level+":");
           
           foreach (Item item in r.items)
           {
               Debug.Log("___"+item.name);
           }
       }
       PrintLine();
       /* group by (扩展方式) 针对指定数据集进行分组 */
       List<Item> items = roles;
       // Groups appear in the order each level is first seen, and the names inside a group keep
       // their list order.
       IEnumerable<IGrouping<int, string>> gp1 = items.GroupBy(item=>item.Level,item=>item.name);
       foreach (IGrouping<int, string> ig in gp1)
       {
           Debug.Log(ig.Key);
           foreach (String key in ig)
           {
               Debug.Log(key);
           }
               
       }

       PrintLine();
       IEnumerable<dg<string>> result1 = items.Select(item => new dg<string>(item.name));
       foreach (dg<string> r in result1)
       {
           Debug.Log(r);
       }

       PrintLine();
       ItemManager.instance.UseItem(1, 3);

       XmlDocument xDoc = new XmlDocument();
       xDoc.LoadXml("");
    }

    void PrintLine()
    {
        Debug.Log("==========这是一条华丽的分割线=============");
    }

    int Comp<T>(T value1) where T:IComparable<T>
    {
        return value1.CompareTo(default(T));
    }

    void Start()
    {
        Debug.LogError("Testing....." + this.gameObject.name);
    }
    void OnEnable()
    {
        Debug.LogError("Testing.....OnEnable " + this.gameObject.name);
    }
    void OnDisable()
    {
        Debug.LogError("Testing.....OnDisable "+ this.gameObject.name);
    }

    [ContextMenu("清除数据key====values")]
    public void ClearPlayers()
    {
        PlayerUtils.Save(value3, "");
    }

    [ContextMenu("清除所有人物信息")]
    public void ClearRoleData()
    {
        // Id 100 is only set back to level 1, while ids 101 up to 100 + count - 1 also get their
        // count zeroed by adding its negative; with a count of 3, ids 100, 101 and 102 are
        // touched.
        List<Item> items = ItemManager.instance.getItemsByTag("role");
        int count = RoleManager.instance.getRoleCount();

        int id = 100;
        ItemManager.instance.UpgradeItemTo((ItemID)id, 1);
        for (int i = 1; i < count; i++)
        {
            id = 100 + i;
            ItemManager.instance.AddItem((ItemID)id, -ItemManager.instance.GetItem((ItemID)id).Count);
            ItemManager.instance.UpgradeItemTo((ItemID)id, 1);
        }

    }

    [ContextMenu("声音开关")]
    public void Slient()
    {
        MusicManager.instance.Toogle();
    }


    [ContextMenu("设置TimeScale（Value1）")]
    public void setTimeScale()
    {
        // Because value1 is an int, only whole scales are possible: 0 stops scaled time and 1
        // restores normal speed.
        Time.timeScale = value1;
    }
    [ContextMenu("设置GameData数据-value1-value2")]
    public void SetGameData()
    {
        // value1 is cast to G_DataType to choose the entry.
        GameDataManager.setVal((G_DataType)value1, value2);
    }
    [ContextMenu("显示GameData数据")]
    public void GetGameData()
    {
        Debug.Log("value is : " + GameDataManager.getVali((G_DataType)value1, false));
    }

    [ContextMenu("显示Item数量")]
    public void ShowItemData()
    {
        Item item = ItemManager.instance.GetItem(itemId);
        Debug.Log(itemId +"__"+ item.Count + "__" + item.Level);
    }


    [ContextMenu("添加Item")]
    public void AddItem()
    {
        ItemManager.instance.AddItem(itemId, value2);
    }

    [ContextMenu("添加Item value1--value2")]
    public void AddItem2()
    {
        ItemManager.instance.AddItem(value1, value2);
    }

    [ContextMenu("跳过新手教学")]
    public void SetGuidFinish()
    {
        PlayerPrefs.SetInt("IsTutorial", 1); 
    }
    [ContextMenu("设置关卡完成")]
    public void GiveStar()
    {
        ModelLevelMessage currentMsg = ModelLevelManager.instance.getLevelMessage(value1);
        currentMsg.mStatue = LevelStatue.Completed;
        currentMsg.star = value2;
    }


    [ContextMenu("生成默认价格配置文件")]
    public void CreateDefaultPayConfig()
    {
        // The instance is not kept, so any effect comes from the constructor itself.
        var payConfigManager = new PayConfigManager();
    }
    [ContextMenu("检测图集引用")]
    public void FindAtalsReference()
    {
        GameObject[] tran = Resources.LoadAll<GameObject>("UI/");
        foreach (GameObject g in tran)
        {
            FindSprite(g.transform);
        }
    }
    /// <summary>
    /// This searches depth-first through the children of tran but not tran itself, so a UISprite on
    /// a prefab root is never reported.
    /// </summary>
    void FindSprite(Transform tran)
    {
        foreach (Transform child in tran)
        {
            UISprite sprite = child.GetComponent<UISprite>();
            if (sprite != null&&sprite.spriteName==value3)
            {
                Debug.Log(sprite.atlas + "__" + sprite.spriteName+"__"+GetTransfromPath(child));
            }
            if (child.childCount > 0)
            {
                FindSprite(child);
            }
        }
    }
    /// <summary>
    /// It walks upward and prepends each name followed by a slash, so Button under Root/Panel, with
    /// Root as UIRoot, gives "Panel/Button/"; for a prefab outside UIRoot the walk runs up to and
    /// includes the prefab's own root.
    /// </summary>
    string GetTransfromPath(Transform tran)
    {
        Transform p = tran;
        string name = "";
        while (p != UIManager.instance.UIRoot && p != null)
        {
            name = p.name + "/" + name;
            p = p.parent;
        }
        return name;
    }


    void OnDrawGizmos()
    {
    }
}


public class TestingItem
{
 
}
