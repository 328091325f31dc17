/*
 * A debugging MonoBehaviour whose inspector fields (itemId, value1, value2, value3, testStr) are
 * inputs for editor context-menu commands. Each command reads or changes game state through
 * singletons and static managers such as ItemManager, GameDataManager and ModelLevelManager.
 * During Awake it copies testStr into ShowGiftsBoxManager.serverData, ahead of this object's
 * Start. The lifecycle callbacks log the object name at error level. Test exercises List, LINQ,
 * nullable and expression-tree APIs on the items tagged "role" and logs each result, with
 * PrintLine separating the sections.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

public class Testing : MonoBehaviour
{
    /// <summary>
    /// Item read by ShowItemData and added to by AddItem.
    /// </summary>
    public ItemID itemId;
    /// <summary>
    /// Generic integer input: depending on the command it is a time scale, a G_DataType value, a
    /// raw item id or a level index.
    /// </summary>
    public int value1;
    public int value2;
    /// <summary>
    /// Key passed to PlayerUtils.Save by ClearPlayers, and the sprite name FindSprite matches.
    /// </summary>
    public string value3;
    /// <summary>
    /// Copied into ShowGiftsBoxManager.serverData on Awake and by the TestShowGiftsBox menu
    /// command.
    /// </summary>
    public string testStr;

    // Use this for initialization
    void Awake()
    {
        // Sets serverData at startup, so testStr takes effect without using the context menu.
        TestShowGiftsBox();
        Debug.LogError("Testing  Awake....." + gameObject.name);
    }

    double TakeSequareRoot(int x)
    {
        // Mathf.Sqrt works in float, so the result has float precision widened to double, and a
        // negative x gives NaN.
        return Mathf.Sqrt(x);
    }

    void Test()
    {
        List<int> ints = new List<int>();
        ints.Add(1);
        ints.Add(2);
        ints.Add(3);
        ints.Add(4);

        // Wraps TakeSequareRoot so that List.ConvertAll can take it.
        Converter<int, double> takeSequareRoot = new Converter<int, double>(TakeSequareRoot);

        // Keeps only values above 3, so 1..4 leaves just [4].
        ints = ints.FindAll(item => item > 3);

        ints.Sort((value1, value2) => value1 - value2);

        ints.ForEach((item) =>
        {
            Debug.Log("__" + item);
        });

        // Maps each remaining int through the converter, so [4] becomes [2.0].
        List<double> doubles = ints.ConvertAll<double>(takeSequareRoot);
        foreach (double d in doubles)
        {
            Debug.Log("d == " + d);
        }
        // Deferred query over 9 down to 0 that keeps even values, yielding 8, 6, 4, 2, 0 when
        // enumerated.
        var num = Enumerable.Range(0, 10).Reverse().Where(x => x % 2 == 0);

        PrintLine();

        // default(string) is null, and a string compares greater than null, so 1 is logged.
        Debug.Log(Comp<string>("ad"));

        int? ss = null;
        ss.GetValueOrDefault();

        // GetValueOrDefault on a null int? returns 0 or the given fallback, so this logs "0__ 3".
        Debug.Log(ss.GetValueOrDefault() + "__ " + ss.GetValueOrDefault(3));

        Console.Write("{0} , {1}", ss.GetValueOrDefault(), ss.GetValueOrDefault(10));
        PrintLine();

        //表达式树动态生成代码
        Expression left = Expression.Constant(2);
        Expression right = Expression.Constant(5);
        Expression add = Expression.Add(left, right);
        // Compiles the tree 2 + 5 into a parameterless delegate, so 7 is logged.
        Func<int> sumFun = Expression.Lambda<Func<int>>(add, new ParameterExpression[] { }).Compile();
        Debug.Log(sumFun());

        // The compiler builds this expression tree from the lambda, and compiling and calling it
        // returns 5.
        Expression<Func<int>> addEx = () => 5;
        Func<int> sunFun2 = addEx.Compile();
        Debug.Log(sunFun2());

        //=======生成方法表达式来调用String
        System.Reflection.MethodInfo method = typeof(string).GetMethod("IndexOf", new Type[] { typeof(string) });
        ParameterExpression p = Expression.Parameter(typeof(string), "x");
        ParameterExpression j = Expression.Parameter(typeof(string), "key");
        Expression mExpression = Expression.Call(p, method, j);
        // Builds (x, key) => x.IndexOf(key), and the order of the parameter array sets the
        // delegate's argument order.
        Expression<Func<string, string, int>> indexFun = Expression.Lambda<Func<string, string, int>>(
            mExpression, new ParameterExpression[] { p, j });
        Func<string, string, int> action = indexFun.Compile();
        Debug.Log(indexFun + "__" + action);
        // "ng" first occurs at index 3 of "plang__(moa", so 3 is logged.
        Debug.Log(action("plang__(moa", "ng"));
        //============方法调用完
        PrintLine();

        //======Linq 排序算法  OrderBY ===========start
        List<Item> role = ItemManager.instance.getItemsByTag("role");
        // Pairs each role item with its name length and sorts by that length, ascending and
        // stable, so names of equal length keep their list order.
        var orderEnumberable = role.Select((item) =>
        {
            return new { role = item, Length = item.name.Length };
        })
            .OrderBy((item) => { return item.Length; })
            .Select((item) =>
        {
            return new { Name = item.role.name, Length = item.Length };
        });

        //==============End============================
        foreach (var d in orderEnumberable)
        {
            Debug.Log(d.Name + "__" + d.Length);
        }
        //======Linq 排序算法  OrderBY ===========end
        PrintLine();

        //======Linq 连接算法  Join ===========Start

        var listKeys = new List<int> { 1, 5 };

        // Inner join on Level: only items at Level 1 or 5 appear, once each because the keys are
        // distinct, and result is always true.
        var joinResult = role.Join(listKeys, item => item.Level, key => key, (item, key) =>
        {
            return new { Name = item.name, result = item.Level == key };
        })
            .Select((joinItem) =>
            {
                return joinItem;
            });

        // Group join: every role item appears, and result counts its matching keys, 1 for Level 1
        // or 5 and 0 otherwise.
        var joinResult2 = from item in role
                          join key in listKeys on item.Level equals key into matchKey
                          select new { Name = item.name, result = matchKey.Count() };

        //===============join end =========
        foreach (var d in joinResult)
        {
            Debug.Log(d.Name + "__" + d.result);
        }

        PrintLine();

        foreach (var d in joinResult2)
        {
            Debug.Log(d.Name + "__" + d.result);
        }

        PrintLine();

        //=========Group Join
        var GroupJoinResult = listKeys.GroupJoin(role, key => key, item => item.Level,
            (level, item) =>
            {
                return new { Level = level, items = item };
            });

        //===============join end =========
        foreach (var d in GroupJoinResult)
        {
            Debug.Log(d.Level + ":");
            foreach (var t in d.items)
            {
                Debug.Log("___" + t.name);
            }
        }

        PrintLine();

        ///============group====
        var groupResult = role.GroupBy(item => item.Level, item => item.name);

        //===============group end =========

        foreach (var d in groupResult)
        {
            Debug.Log(d.Key);
            foreach (var t in d)
            {
                Debug.Log(t);
            }
        }

        PrintLine();

        var altName = role.Select((item) => { return new { AltName = item.name }; });

        foreach (var d in altName)
        {
            // An anonymous type prints as { AltName = name }.
            Debug.Log(d);
        }

        PrintLine();
        ItemManager.instance.UseItem(1, 3);

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(string.Empty);
    }

    void PrintLine()
    {
        Debug.Log("==========这是一条华丽的分割线=============");
    }

    /// <summary>
    /// Compares with default(T), which is null for reference types and zero for numbers, so Comp(5)
    /// is positive and Comp(0) is 0.
    /// </summary>
    int Comp<T>(T value1) where T : IComparable<T>
    {
        return value1.CompareTo(default(T));
    }

    // Use this for initialization
    void Start()
    {
        // Together with the Awake and OnEnable logs, this shows the Awake, OnEnable, Start order
        // for this object.
        Debug.LogError("Testing....." + gameObject.name);
    }

    void OnEnable()
    {
        Debug.LogError("Testing.....OnEnable " + gameObject.name);
    }

    void OnDisable()
    {
        Debug.LogError("Testing.....OnDisable " + gameObject.name);
    }

    [ContextMenu("清除数据key====values")]
    public void ClearPlayers()
    {
        // Stores an empty string under the key named in value3.
        PlayerUtils.Save(value3, string.Empty);
    }

    [ContextMenu("清除所有人物信息")]
    public void ClearRoleData()
    {
        List<Item> roles = ItemManager.instance.getItemsByTag("role");
        int rolecount = RoleManager.instance.getRoleCount();
        // Role items use ids from 100 upward, so with rolecount 4 this touches 100, then 101 to
        // 103.
        ItemManager.instance.UpgradeItemTo((ItemID)(100 + 0), 1);
        for (int i = 1; i < rolecount; i++)
        {
            // Adds the negated current Count, which cancels the stored amount if AddItem adds its
            // argument.
            ItemManager.instance.AddItem((ItemID)(100 + i), -ItemManager.instance.GetItem((ItemID)(100 + i)).Count);
            ItemManager.instance.UpgradeItemTo((ItemID)(100 + i), 1);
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
        // value1 is an int, so only whole scales such as 0, 1 or 2 can be set, and 0 stops
        // time-scaled updates.
        Time.timeScale = value1;
    }

    [ContextMenu("设置GameData数据-value1-value2")]
    public void SetGameData()
    {
        GameDataManager.setVal((G_DataType)value1, value2);
    }

    [ContextMenu("显示GameData数据")]
    public void GetGameData()
    {
        // Reads the same G_DataType slot that SetGameData writes, passing false as the second
        // argument.
        Debug.Log("value is : " + GameDataManager.getVali((G_DataType)value1, false));
    }

    [ContextMenu("显示Item数量")]
    public void ShowItemData()
    {
        Item item = ItemManager.instance.GetItem(itemId);
        // The GetItem result is used directly, so itemId must resolve to an item.
        Debug.Log(itemId + "__" + item.Count + "__" + item.Level);
    }

    [ContextMenu("添加Item")]
    public void AddItem()
    {
        ItemManager.instance.AddItem(itemId, value2);
    }

    [ContextMenu("添加Item value1--value2")]
    public void AddItem2()
    {
        // Passes value1 as a numeric item id instead of an ItemID.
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
        ModelLevelMessage message = ModelLevelManager.instance.getLevelMessage(value1);
        // Changes fields on the returned message object, with no save call here.
        message.mStatue = LevelStatue.Complete;
        message.star = value2;
    }

    [ContextMenu("生成默认价格配置文件")]
    public void CreateDefaultPayConfig()
    {
        PayConfigManager manager = new PayConfigManager();
    }

    [ContextMenu("检测图集引用")]
    public void FindAtalsReference()
    {
        // Loads all GameObject assets under the Resources UI folder and scans each one for sprites
        // named value3.
        GameObject[] datas = Resources.LoadAll<GameObject>("UI/");
        foreach (GameObject obj in datas)
        {
            FindSprite(obj.transform);
        }
    }

    void FindSprite(Transform tran)
    {
        // Iterating a Transform visits only its direct children, so the prefab root itself is
        // never checked.
        foreach (Transform t in tran)
        {
            UISprite uiSprite = t.GetComponent<UISprite>();
            if (uiSprite != null && uiSprite.spriteName == value3)
            {
                Debug.Log(uiSprite.atlas + "__" + uiSprite.spriteName + "__" + GetTransfromPath(t));
            }
            if (t.childCount > 0)
            {
                FindSprite(t);
            }
        }
    }

    string GetTransfromPath(Transform tran)
    {
        Transform temp = tran;
        string result = string.Empty;
        // Prepends names while walking up to UIRoot or the top of the hierarchy, so the result
        // ends in a slash, for example Panel/Button/.
        while (temp != UIManager.instance.UIRoot && temp != null)
        {
            result = temp.name + "/" + result;
            temp = temp.parent;
        }

        return result;
    }


    void OnDrawGizmos()
    {
    }

    [ContextMenu("设置礼包推送服务器值")]
    public void TestShowGiftsBox()
    {
        // serverData is accessed through the type, so this value is shared by every reader of it.
        ShowGiftsBoxManager.serverData = testStr;
    }

    [ContextMenu("设置关卡开启数")]
    public void LevelOpenCount()
    {
        // A value1 of 0 sets item 1150's count to 9, and any other value, including a negative
        // one, is used as is.
        ItemManager.instance.SetItemCount(1150, value1 == 0 ? 9 : value1);

    }

    [ContextMenu("测试新UI展示")]
    public void TestNewPaySystemUI()
    {
        // Fixed arguments, so this always shows the same gold deal for Item_700_RoleReel_1.
        NewPaySystemUI.Show(DealType.Gold, DealReason.Reason0, ItemID.Item_700_RoleReel_1, null, 0);
    }
}
