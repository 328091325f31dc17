/*
 * Holds the singleton that picks and initialises the channel SDK wrapper. Awake registers the
 * instance, keeps it across scene loads and stores scriptDefineSymbol in GameDataManager.
 * Initialize then maps that symbol to an SDKType and a GameChannel through SDKFactory, and runs
 * Init only on Android. Other code reaches the wrapper through sdkInstance, which stays null until
 * Initialize has run.
 */
using UnityEngine;

/// <summary>
///   SDK管理
///   QQ     http://mp.opensns.qq.com/develop/androidgame?actid=4
///   百度   http://mga.baidu.com/services/xapps/latest/doc/s/index.html#/home   http://app.mma.baidu.com/smp/nadmin/login.htm
///   豌豆荚   http://dev.wandoujia.com/console/home.action
///   360    http://m.open.360.cn/management/plist.html
///   
/// </summary>
public class SDKManager : MonoBehaviour
{
    /// <summary>
    /// The field is null until Awake runs; the Instance property fills it on demand, but code
    /// reading the field directly gets no such fallback.
    /// </summary>
    public static SDKManager instance;

    public SDKInstance sdkInstance;

    // 测试用SDK类型
    public SDKType type;

    /// <summary>
    /// Matched case-sensitively in Initialize; an unmatched value falls to the STANDALONE channel.
    /// </summary>
    public string scriptDefineSymbol;

    public static SDKManager Instance
    {
        get
        {
            // Looks up a GameObject named "SDKManager". If none exists, Find returns null and
            // GetComponent throws.
            if (instance == null)
            {
                instance = GameObject.Find("SDKManager").GetComponent<SDKManager>();
                GameDataManager.Initialize();
                GameDataManager.setVal(G_DataType.SCRIPTSYMBOL, instance.scriptDefineSymbol);
            }
            return instance;
        }
    }

    public bool lowDevice = false;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // instance must be set before the next lines, which read scriptDefineSymbol through it.
        instance = this;
        GameDataManager.Initialize();
        GameDataManager.setVal(G_DataType.SCRIPTSYMBOL, instance.scriptDefineSymbol);
    }

    public void Initialize()
    {
        SDKFactory factory = new SDKFactory();

        Debug.LogError("scriptDefineSymbol===" + scriptDefineSymbol);
        // "Tecent" and "Tencent" both create the QQ wrapper with the Tencent channel. "QQ" uses
        // the same wrapper with its own channel.
        switch (scriptDefineSymbol)
        {

            case "Baidu":
                sdkInstance = factory.CreateSDKInstance(SDKType.Baidu);
                GameDataManager.setCurrentChannel(GameChannel.Baidu);
                break;
            case "Baidu2":
                sdkInstance = factory.CreateSDKInstance(SDKType.Baidu);
                GameDataManager.setCurrentChannel(GameChannel.Baidu2);
                break;
            case "WanDouJia":
                sdkInstance = factory.CreateSDKInstance(SDKType.WanDouJia);
                GameDataManager.setCurrentChannel(GameChannel.WanDouJia);
                break;
            case "Qihoo":
                sdkInstance = factory.CreateSDKInstance(SDKType.Qihoo);
                GameDataManager.setCurrentChannel(GameChannel.Qihoo);
                break;
            case "Tecent":
            case "Tencent":
                sdkInstance = factory.CreateSDKInstance(SDKType.QQ);
                GameDataManager.setCurrentChannel(GameChannel.Tencent);
                break;
            case "QQ":
                sdkInstance = factory.CreateSDKInstance(SDKType.QQ);
                GameDataManager.setCurrentChannel(GameChannel.QQ);
                break;
            case "uuc":
                // For "uuc", "CMMM", "Pure" and the default, the wrapper comes from the type field
                // set on the component, not from the symbol.
                sdkInstance = factory.CreateSDKInstance(type);
                GameDataManager.setCurrentChannel(GameChannel.UUC);
                break;
            case "CMMM":
                sdkInstance = factory.CreateSDKInstance(type);
                GameDataManager.setCurrentChannel(GameChannel.CMMM);
                break;
            case "PPS":
                sdkInstance = factory.CreateSDKInstance(SDKType.PPS);
                GameDataManager.setCurrentChannel(GameChannel.PPS);
                break;
            case "Pure":
                sdkInstance = factory.CreateSDKInstance(type);
                GameDataManager.setCurrentChannel(GameChannel.Pure);
                break;
            default:
                sdkInstance = factory.CreateSDKInstance(type);
                GameDataManager.setCurrentChannel(GameChannel.STANDALONE);
                break;

        }

        //根据不同的平台进行不同的初始化操作
        if (Application.platform == RuntimePlatform.Android)
        {
            sdkInstance.Init();
        }
    }
}
