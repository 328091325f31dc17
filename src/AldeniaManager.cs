/*
 * Singleton that survives scene loads and, when initialized, starts the AldeniaSDK and LogSender
 * components on the same GameObject. Other components reach its UI interface through the static
 * instance. Awake registers loadPayLoadResult as the payment result callback, which initializes
 * the manager with an EmptyGameDataInf fallback.
 */
using UnityEngine;

[RequireComponent(typeof(AldeniaSDK))] // 安装相应的SDK
[RequireComponent(typeof(LogSender))] // LogSender模块
public class AldeniaManager : MonoBehaviour {

    public AldeniaSDK aldeniaSDK;
    public static AldeniaManager instance;
    public LogSender logSender;
    public UIInf mUIInf;

    public bool isLandscape = false;

    void Awake() {
        instance = this;
        PaymentManager.onResult = loadPayLoadResult;
    }

    void loadPayLoadResult() {
        InitAldeniaManager(new EmptyGameDataInf());
    }

    public void InitAldeniaManager(UIInf inf) {
        // Keeps an interface already set through RegisterUIInf, so the fallback passed by
        // loadPayLoadResult never replaces a registered UI.
        if (mUIInf == null) {
            mUIInf = inf;
        }
        DontDestroyOnLoad(gameObject);
        
        logSender = GetComponent<LogSender>();
        aldeniaSDK = GetComponent<AldeniaSDK>();

        aldeniaSDK.initSDK();
        logSender.Initialize();
    }

    //设置UI inf接口
    public void RegisterUIInf(UIInf inf) {
        mUIInf = inf;
    }
}
