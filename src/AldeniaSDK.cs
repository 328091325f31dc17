/*
 * Connects the game to a native Android SDK class through static Java calls. Inside the Unity
 * editor it posts HTTP forms to a test server instead, so most features have an editor path and an
 * Android path that end in the same reply handler. initSDK stores the app id, runs initAPI to
 * create the Java class and resolve the channel, then requests the package list; that JSON reply
 * fills ServerData and GameDataManager settings and fires the static OnGotPackageListData event.
 * Other requests store the caller's callback in a field, start the request, and have the handler
 * parse the reply and invoke that field, so a second request before the first reply replaces the
 * earlier callback. Off Android mJavaClass stays null, and calls guarded on it do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class AldeniaSDK : MonoBehaviour {

    /// <summary>
    /// Receives a reply as raw text, which is either a JSON string or empty.
    /// </summary>
    public delegate void OnGetServiceData(string data);

    /// <summary>
    /// 游戏的id号
    /// </summary>
    public int appId = 0;

    /// <summary>
    /// In the Windows editor only, when testParamKey is non-empty, onGotPackageListData writes
    /// testParamValue into the reply's "param" object under this key before parsing, which
    /// overrides whatever the server sent for that key.
    /// </summary>
    public string testParamKey = "";
    public string testParamValue = "";

    /// <summary>
    /// Sent as the uid field by the editor requests for rank, card data, lucky wheel, activity
    /// config and rewards, and appended to the rank page URL in the Windows editor.
    /// </summary>
    int testUID = 139843680;

    /// <summary>
    /// Becomes true only after a package list reply with a status above zero reaches the parsing
    /// stage; nothing in this class sets it back to false.
    /// </summary>
    public bool isSDKInitialized = false;

    /// <summary>
    /// 是否使用最新的SDK
    /// </summary>
    [HideInInspector]
    private bool _useNewSDK = true;

    /// <summary>
    /// 请求log数据反馈的初始字符串
    /// </summary>
    private string initStr_editor = "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}";

    /// <summary>
    /// 进入场景开始的时间
    /// </summary>
    public string startTime = "";

    /// <summary>
    /// Wraps the static onGotPackageData delegate, so subscribers are shared by every instance and
    /// stay referenced until removed. It fires once for each package list reply that parses without
    /// an exception.
    /// </summary>
    public static event CallBack_Void OnGotPackageListData
    {
        add { onGotPackageData += value; }
        remove { onGotPackageData -= value; }
    }

    /// <summary>
    /// Target texture, fit flag and result callback are set by RegisterActLogo and read later by
    /// LoadImg when the activity image finishes loading.
    /// </summary>
    UITexture texActLogo;
    bool isAutoFitActLogo;

    CallBack_Void_B OnActLogoLoadResult;

    /// <summary>
    /// If LoadImg has already decoded an image, it is applied at once and true is reported;
    /// otherwise the callback waits for LoadImg. In the Windows editor TestActivityIconPath also
    /// starts, downloading, saving and loading the image, so the callback can fire twice there:
    /// once here and once after that load.
    /// </summary>
    public void RegisterActLogo(UITexture texture, bool autoFit, CallBack_Void_B onLoadResult)
    {
        texActLogo = texture;
        isAutoFitActLogo = autoFit;
        OnActLogoLoadResult = onLoadResult;

        // Non-null only after LoadImg has decoded a file successfully.
        if (mTexLogoRes != null)
        {
            texActLogo.mainTexture = mTexLogoRes;
            if (isAutoFitActLogo)
            {
                texActLogo.MakePixelPerfect();
            }
            if (OnActLogoLoadResult != null)
            {
                OnActLogoLoadResult(true);
            }
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(TestActivityIconPath());
        }
    }

    /// <summary>
    /// 拿到初始内广告位
    /// </summary>
    Texture2D mTexLogoRes;

    /// <summary>
    /// sdk的交互类
    /// </summary>
    AndroidJavaClass mJavaClass;

    #region owner method

    /// <summary>
    /// 初始化sdk
    /// </summary>
    public void initSDK()
    {
        // The app id is stored first so that every later request reading G_DataType.APPID sends
        // the inspector value.
        GameDataManager.setVal(G_DataType.APPID, appId);
        DevieceLogManager.instance.sendStepLog(6);

        // The component is added only when its static instance is null.
        if (CheckLUG.instance == null)
        {
            gameObject.AddComponent<CheckLUG>();
        }

        // initAPI must run before getPackageListData, because on Android that request calls
        // mJavaClass, which only initAPI creates.
        initAPI();

        DevieceLogManager.instance.sendStepLog(7);

        getPackageListData();

        SDKUIController.Initialize();

        try
        {
            // The log collector is created in the editor, or when the stored channel id is
            // "9999999", the same value GetPackageListDataByUrl sends when no channel id is known.
            // CHANNEL_ID has already been written by initAPI at this point. The empty catch keeps
            // initSDK from failing here.
            if (Application.platform == RuntimePlatform.WindowsEditor || GameDataManager.getValstr(G_DataType.CHANNEL_ID) == "9999999")
            {
                GameObject obj = new GameObject("LogCollection");
                obj.AddComponent<UILogCollect>();
                DontDestroyOnLoad(obj);
            }
        }
        catch
        {

        }

    }

    public float[] getLotteryProbebility()
    {
        // Returns the array InitLottryProbebility built from the reply's "probability" list; until
        // such a reply arrives it holds whatever ServerData already had.
        return ServerData.lotteryProperties;
    }
    #endregion

    #region not owner method

    /// <summary>
    /// 初始化sdk的api
    /// </summary>
    void initAPI()
    {
        Debug.Log("initAPI-V2");
        // The condition is true on every platform except the Windows editor. Only there does a
        // chanelId typed into the inspector survive; everywhere else it is cleared, and
        // getChannelID later refills it from the Java SDK.
        if (Application.platform != RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            chanelId = "";
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            // Created only on Android. On every other platform mJavaClass stays null, and the
            // null-guarded methods below then skip their Java calls.
            mJavaClass = new AndroidJavaClass("com.aldenia.gamecenter.sdk.offline.api.SdkAPI");
            Debug.Log("mJavaClass:" + mJavaClass);
            // The using blocks release the Java references to the player class and the current
            // activity once the activity has been handed to the SDK together with appId and an
            // empty string.
            using (AndroidJavaClass unityplayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject unity_activity = unityplayer.GetStatic<AndroidJavaObject>("currentActivity"))
                {
					Debug.Log ("initAPIT start--V2");
                    mJavaClass.CallStatic("initAPIT", unity_activity, appId, "");
                    Debug.Log("InitSDK Successed-V2");
                }
            }
        }

        SDKManager.Instance.Initialize();

        // The first match wins, and IsCMMM is tested before IsCM. Each test calls getChannelID,
        // which returns the cached chanelId once it is non-empty.
        if (IsCMMM())
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_MOLIOO);
        else if (IsCM())
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_MM);
        else if (IsCU())
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_CU);
        else if (IsCX())
            GameDataManager.setCurrentChannel(GameChannel.CHANNEL_CX);

        // Stored here so that initSDK's log-collector check and the editor forms that read
        // CHANNEL_ID see this value.
        GameDataManager.setVal(G_DataType.CHANNEL_ID, getChannelID());

        // A 1 written here is protected later: the "showConfigDialog" handling in
        // onGotPackageListData writes -1 only when the stored value is not already 1.
        if (isOperators())
        {
            GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, 1);
        }
    }

    OnGetServiceData initLogFlagCallback;

    /// <summary>
    /// Stores the callback first. In either editor it replies at once with initStr_editor; on
    /// Android the Java SDK is asked to answer through onGotInitLog. On other platforms the
    /// callback is stored but never called.
    /// </summary>
    public void initLogFlag(OnGetServiceData callback)
    {
        initLogFlagCallback = callback;
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            onGotInitLog(initStr_editor);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("getLogInitT", "onGotInitLog");
        }
    }

    void onGotInitLog(string data)
    {
        // Forwards the reply unchanged to the callback stored by initLogFlag.
        initLogFlagCallback(data);
    }

    /// <summary>
    /// 拿到包的信息
    /// </summary>
    /// <param name="data"></param>
    public void onGotPackageListData(string data)
    {
        // Step log 8 marks entry, 9 marks a full successful parse and 10 an exception. An empty
        // reply returns after step 8, leaving isSDKInitialized false and the event unfired.
        DevieceLogManager.instance.sendStepLog(8);

        if (data.Length == 0)
        {
            return;
        }
        try
        {
            Debug.Log("onGotPackageListData:" + data);
            JsonData jd = JsonMapper.ToObject(data);
            int state = -1;
            // int.TryParse sets state to 0 when the text is not an integer. A missing or
            // non-numeric status therefore stops here exactly like a zero status: {"status":"ok"}
            // and {"status":0} both return.
            int.TryParse(getJsonValue(jd, "status"), out state);
            if (state <= 0)
            {
                return;
            }

            isSDKInitialized = true;

            //掉落数据处理
            string drop = getJsonValue(jd, "dropList");
            // drop holds the whole dropList value as text. Only a non-empty value is processed,
            // and it is saved to DROP_LIST after the tables are rebuilt.
            if (!string.IsNullOrEmpty(drop))
            {
                JsonData dropRate = jd["dropList"];
                // Each of the three rate tables is optional; a missing key keeps the previous
                // table in ServerData.
                if (isJsonHasKey(dropRate, "rate1"))
                {
                    JsonData rate1 = dropRate["rate1"];
                    InitDropTable(ref ServerData.TresureBoxDropTable1, rate1);
                }
                if (isJsonHasKey(dropRate, "rate2"))
                {
                    JsonData rate2 = dropRate["rate2"];
                    InitDropTable(ref ServerData.TresureBoxDropTable2, rate2);
                }
                if (isJsonHasKey(dropRate, "rate3"))
                {
                    JsonData rate3 = dropRate["rate3"];
                    InitDropTable(ref ServerData.TresureBoxDropTable3, rate3);
                }
                if (isJsonHasKey(dropRate, "level"))
                {
                    JsonData level = dropRate["level"];
                    // level and items are used only when they are JSON arrays; any other shape
                    // keeps the old table.
                    if (level.IsArray)
                    {
                        InitTresureBoxNumTable(ref ServerData.TresureBoxNumTable, level);
                    }
                }
                if (isJsonHasKey(dropRate, "items"))
                {
                    var items = dropRate["items"];
                    if (items.IsArray)
                    {
                        InitTresureBoxItemsTable(ref ServerData.TresureBoxItemTable, items);
                    }
                }

                GameDataManager.setVal(G_DataType.DROP_LIST, drop);
            }

            //抽奖概率处理
            if (isJsonHasKey(jd, "probability"))
            {
                JsonData probability = jd["probability"];
                if (probability.IsArray)
                {

                    // A non-array "probability" value is ignored, and the previous probabilities
                    // stay in place.
                    InitLottryProbebility(ref ServerData.lotteryProperties, probability);
                }
            }

            //参数处理
            if (isJsonHasKey(jd, "param"))
            {
                JsonData param = jd["param"];
                //test
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    if (!string.IsNullOrEmpty(testParamKey))
                    {
                        // Edits the parsed param object itself, so both ParseParam and the key
                        // checks below see the override.
                        param[testParamKey] = testParamValue;
                    }
                }
                // Copies every entry into ServerData.Dynamicparams before the specific keys are
                // handled.
                ParseParam(param);

                if (isJsonHasKey(param, "itemChargeCfg"))
                {
                    // The config name is applied only when FileUtil.HasCfg finds it. Otherwise an
                    // error is logged and the current charge config stays.
                    string o1 = param["itemChargeCfg"].ToString();
                    if (!string.IsNullOrEmpty(o1))
                    {
                        if (FileUtil.HasCfg(o1))
                        {
                            PaymentManager.instance.chargesForItemFileName = o1;
                            PaymentManager.instance.ChargesForItemsConfigLoadResult();
                        }
                        else
                        {
                            Debug.LogError("没找到配置文件--" + o1);
                        }
                    }
                }

                if (isJsonHasKey(param, "payShowCfg"))
                {
                    // Same rule for the pay display config: a missing file logs an error, and
                    // PayConfigManager is not initialised again.
                    string o1 = param["payShowCfg"].ToString();
                    if (!string.IsNullOrEmpty(o1))
                    {
                        if (FileUtil.HasCfg(o1))
                        {
                            PayConfigManager.Pay_Config_File_Name = o1;
                            PayConfigManager.Initialize();
                        }
                        else
                        {
                            Debug.LogError("没找到配置文件--" + o1);
                        }
                    }
                }

                if (isJsonHasKey(param, "skipPropPage"))
                {
                    int _skipPropPage = -1;
                    if (int.TryParse(param["skipPropPage"].ToString(), out _skipPropPage))//当该值大于0，购买道具时不跳转界面，否则跳转
                    {
                        GameDataManager.setVal(G_DataType.SKIPPROPPAGE, _skipPropPage);
                    }
                }

                if (isJsonHasKey(param, "closeGiftConfirm"))
                {
                    int closeGiftConfirm = -1;
                    // Any positive number is stored as 1 and any other number as 0. Non-numeric
                    // text leaves the stored flag unchanged.
                    if (int.TryParse(param["closeGiftConfirm"].ToString(), out closeGiftConfirm))
                    {
                        if (closeGiftConfirm > 0)
                        {
                            GameDataManager.setVal(G_DataType.CLOSEGIFCONFIRM, 1);
                        }
                        else
                        {
                            GameDataManager.setVal(G_DataType.CLOSEGIFCONFIRM, 0);
                        }
                    }
                }

                // Each of these four keys is stored as its raw integer. A missing or non-numeric
                // value leaves the stored one alone.
                CheckParam10("pushType", G_DataType.PUSH_TYPE, param);
                CheckParam10("advanceButtonPosition", G_DataType.ADVANCEBUTTONPOSITION, param);
                CheckParam10("OpenGiftReward", G_DataType.OPENGIFTREWARD, param);
                CheckParam10("VipBtnShowAsCollection", G_DataType.VIPBTNSHOWASCOLLECTION, param);

                if (isJsonHasKey(param, "paymentConfirm"))
                {
                    // "0" maps to -1, any other integer is stored as is, and non-numeric text also
                    // maps to -1. For example, "2" stores 2 and "yes" stores -1.
                    if (param["paymentConfirm"] + "" == "0")
                    {
                        GameDataManager.setVal(G_DataType.CONFIRM_PROTOCOL, -1);
                    }
                    else
                    {
                        int paymentConfirm = 0;
                        if (int.TryParse(param["paymentConfirm"].ToString(), out paymentConfirm))
                        {
                            GameDataManager.setVal(G_DataType.CONFIRM_PROTOCOL, paymentConfirm);
                        }
                        else
                        {
                            GameDataManager.setVal(G_DataType.CONFIRM_PROTOCOL, -1);
                        }
                    }
                }

                if (isJsonHasKey(param, "showConfigDialog"))
                {
                    int showConfigDialog = 0;
                    // A positive value stores 1. Zero, negative or non-numeric values store -1,
                    // unless the stored value is already 1; initAPI sets that value for operator
                    // channels, so the server cannot switch those off.
                    if (int.TryParse(param["showConfigDialog"].ToString(), out showConfigDialog) && showConfigDialog > 0)
                    {
                        GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, 1);
                    }
                    else if (GameDataManager.getVali(G_DataType.SHOW_CONFIG_DIALOG) != 1)
                    {
                        GameDataManager.setVal(G_DataType.SHOW_CONFIG_DIALOG, -1);
                    }
                }

                if (isJsonHasKey(param, "deviceLog"))
                {
                    // When the key is absent, an empty string is saved, which clears any earlier
                    // device_log value.
                    PlayerUtils.Save("device_log", param["deviceLog"].ToString());
                }
                else {
                    PlayerUtils.Save("device_log", "");
                }

                if (isJsonHasKey(param, "appLog"))
                {
                    string appLog = param["appLog"].ToString();
                    int appLogInt = -1;
                    // int.TryParse sets appLogInt to 0 when the text is not an integer, so the -1
                    // seed is never saved; "abc" saves 0.
                    int.TryParse(appLog, out appLogInt);
                    PlayerUtils.Save("appLog", appLogInt);
                }
                if (isJsonHasKey(param, "adPages"))
                {
                    string adPages = param["adPages"].ToString();
                    // The list is rebuilt on each reply. "home_shop" gives two entries, and an
                    // empty string gives one empty entry.
                    string[] str = adPages.Split('_');
                    int strLength = str.Length;
                    ServerData.initAddPages = new List<string>();
                    for (int i = 0; i < strLength; i++)
                    {
                        ServerData.initAddPages.Add(str[i]);
                    }
                }
                if (isJsonHasKey(param, "configVerV2"))
                {
                    int configVerV2 = 0;
                    // Only a positive version is stored, and ConfigUpdateManager is initialised
                    // only if its instance exists. Zero, negative or non-numeric values change
                    // nothing.
                    if (int.TryParse(param["configVerV2"].ToString(), out configVerV2))
                    {
                        if (configVerV2 > 0)
                        {
                            GameDataManager.setVal(G_DataType.CONFIGVERV2, configVerV2);
                            if (ConfigUpdateManager.instance != null)
                            {
                                ConfigUpdateManager.instance.Initialize();
                            }
                        }
                    }
                }
                if (isJsonHasKey(param, "openActivity"))
                {
                    int openActivity = 0;
                    if (int.TryParse(param["openActivity"].ToString(), out openActivity))
                    {
                        GameDataManager.setVal(G_DataType.OPENACTIVITY, openActivity);
                    }
                }
                if (isJsonHasKey(param, "channelIcon"))
                {
                    int channelIcon = 0;
                    if (int.TryParse(param["channelIcon"].ToString(), out channelIcon))
                    {
                        GameDataManager.setVal(G_DataType.ACTIVITYICON, channelIcon);
                    }
                }

                //是否自动弹出支付界面购买道具
                if (isJsonHasKey(param, "autoShowPayInLevels"))
                {
                    string autoPayPropLevels = param["autoShowPayInLevels"].ToString();
                    // Numeric parts are appended to any existing list rather than replacing it,
                    // and the list is created on first use. "3_5_x" adds 3 and 5 and skips "x".
                    string[] ss = autoPayPropLevels.Split('_');
                    int count = ss.Length;
                    for (int i = 0; i < count; i++)
                    {
                        int level_id = 0;
                        if (int.TryParse(ss[i], out level_id))
                        {
                            if (ServerData.autoPayPropLevelIds == null)
                            {
                                ServerData.autoPayPropLevelIds = new List<int>();
                            }
                            ServerData.autoPayPropLevelIds.Add(level_id);
                        }
                    }
                }
            }

            if (isJsonHasKey(jd, "charge"))
            {
                try
                {
                    //复活礼包控制
                    JsonData charge = jd["charge"];
                    // Expects an array whose first item is the gift type and whose second is the
                    // percentage rate read by ShowBuyTipUI. An index error leaves the fields not
                    // yet reached unchanged, because the empty catch absorbs it. A non-numeric
                    // item sets its field to 0.
                    int.TryParse(charge[0].ToString(), out ServerData.showResurrectGiftType);
                    int.TryParse(charge[1].ToString(), out ServerData.showResurrectGiftRate);
                }
                catch (Exception)
                {

                }
            }

            int tmpValue = -1;
            string cardMinDis = getJsonValue(jd, "cardMinDis");
            // int.TryParse sets tmpValue to 0 whenever it fails. A missing key, for which
            // getJsonValue returns "", therefore still passes the >= 0 test and stores 0; only a
            // parsed negative number skips the write. The same holds for the three blocks below.
            int.TryParse(cardMinDis, out tmpValue);
            if (tmpValue >= 0)
            {
                GameDataManager.setVal(G_DataType.CARD_MIN_DISTANCE, tmpValue);
            }

            tmpValue = -1;
            string cardMaxDis = getJsonValue(jd, "cardMaxDis");
            int.TryParse(cardMaxDis, out tmpValue);
            if (tmpValue >= 0)
            {
                GameDataManager.setVal(G_DataType.CARD_MAX_DISTANCE, tmpValue);
            }

            tmpValue = -1;
            string randomCardNum = getJsonValue(jd, "randomCardNum");
            int.TryParse(randomCardNum, out tmpValue);
            if (tmpValue >= 0)
            {
                GameDataManager.setVal(G_DataType.GET_CARD_NUM, tmpValue);
            }

            tmpValue = -1;
            string petDistance = getJsonValue(jd, "petDistance");
            int.TryParse(petDistance, out tmpValue);
            if (tmpValue >= 0)
            {
                GameDataManager.setVal(G_DataType.GET_PET_NUM, tmpValue);
            }

            tmpValue = -1;
            string isShowResurrectCloseBtn = getJsonValue(jd, "showResurrectCloseBtn");
            int.TryParse(isShowResurrectCloseBtn, out tmpValue);
            // Any value above zero shows the button. A missing key parses as 0 and hides it.
            if (tmpValue > 0)
            {
                ServerData.isShowResurrectCloseBtn = true;
            }
            else
            {
                ServerData.isShowResurrectCloseBtn = false;
            }

            // Subscribers run only when every step above finished without an exception.
            if (onGotPackageData != null)
            {
                onGotPackageData();
            }
            DevieceLogManager.instance.sendStepLog(9);
        }
        catch (Exception e)
        {
            // Reached on malformed JSON or on a failing int.Parse inside the table builders.
            // Settings written before the exception stay written, and the event does not fire.
            DevieceLogManager.instance.sendStepLog(10);
            Debug.Log("onGotPackageListData---" + e.Message);
        }
    }

    /// <summary>
    /// Same rule as the JsonData overload, for replies already decoded into a dictionary: a present
    /// integer is stored as is, and missing or non-numeric values are skipped.
    /// </summary>
    private void CheckParam10(string key, G_DataType saveKey, Dictionary<string, object> data)
    {
        if (data.ContainsKey(key))
        {
            int value = -1;
            if (int.TryParse(data[key].ToString(), out value))
            {
                GameDataManager.setVal(saveKey, value);
            }
        }
    }

    /// <summary>
    /// Inverts the flag: a positive value stores 0, and zero or a negative value stores 1. So "3"
    /// stores 0, "0" stores 1, and non-numeric text writes nothing.
    /// </summary>
    private void CheckParam01(string key, G_DataType saveKey, Dictionary<string, object> data)
    {
        if (data.ContainsKey(key))
        {
            int value = -1;
            if (int.TryParse(data[key].ToString(), out value))
            {
                if (value > 0)
                {
                    GameDataManager.setVal(saveKey, 0);
                }
                else
                {
                    GameDataManager.setVal(saveKey, 1);
                }
            }
        }
    }

    /// <summary>
    /// Stores a present integer under saveKey unchanged, so "2" stores 2. Missing keys and
    /// non-numeric text write nothing.
    /// </summary>
    private void CheckParam10(string key, G_DataType saveKey, JsonData data)
    {
        if (isJsonHasKey(data, key))
        {
            int value = -1;
            if (int.TryParse(data[key].ToString(), out value))
            {
                GameDataManager.setVal(saveKey, value);
            }
        }
    }

    /// <summary>
    /// JsonData form of the inverted flag: "5" stores 0 and "-1" stores 1.
    /// </summary>
    private void CheckParam01(string key, G_DataType saveKey, JsonData data)
    {
        if (isJsonHasKey(data, key))
        {
            int value = -1;
            if (int.TryParse(data[key].ToString(), out value))
            {
                if (value > 0)
                {
                    GameDataManager.setVal(saveKey, 0);
                }
                else
                {
                    GameDataManager.setVal(saveKey, 1);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the table through ref. rateJsonData is indexed by the strings "0", "1" and so on,
    /// so it must be an object keyed by consecutive indexes whose values are integer arrays;
    /// {"0":[5,3],"1":[2]} becomes [[5,3],[2]]. A gap in the keys or a non-integer entry throws,
    /// which ends onGotPackageListData in its catch.
    /// </summary>
    void InitDropTable(ref int[][] dropTable, JsonData rateJsonData)
    {
        dropTable = new int[rateJsonData.Count][];
        for (int i = 0; i < rateJsonData.Count; i++)
        {
            JsonData tmp = rateJsonData["" + i];
            int[] arr = new int[tmp.Count];
            string data = arr.Length.ToString();
            for (int j = 0; j < arr.Length; j++)
            {
                arr[j] = int.Parse(tmp[j].ToString());
                data += "_" + arr[j];
            }

            dropTable[i] = arr;
        }
    }

    /// <summary>
    /// Builds one cloned Item per "id_count" string. "1101_3" gives item 1101 with Count 3, while
    /// "1101" alone or an id of 0 gives Count 0. Empty strings leave their slot null, so readers of
    /// the table must allow null entries.
    /// </summary>
    void InitTresureBoxItemsTable(ref Item[] items, JsonData itemsJsonData)
    {
        string data = itemsJsonData.Count.ToString();
        items = new Item[itemsJsonData.Count];
        for (int i = 0; i < itemsJsonData.Count; i++)
        {
            string tmpStr = itemsJsonData[i].ToString();
            if (!string.IsNullOrEmpty(tmpStr))
            {
                string[] ss = tmpStr.Split('_');//道具id + 数量
                int tmpItemId = 0;
                int tmpItemNum = 0;
                int.TryParse(ss[0], out tmpItemId);
                if (tmpItemId == 0 || ss.Length <= 1)
                {
                    tmpItemNum = 0;
                }
                else
                {
                    int.TryParse(ss[1], out tmpItemNum);
                }
                Item tmpItem = ItemManager.instance.CloneItem(tmpItemId);
                tmpItem.Count = tmpItemNum;
                items[i] = tmpItem;
            }
        }
    }

    /// <summary>
    /// Each entry must be an integer. int.Parse throws otherwise, and the catch in
    /// onGotPackageListData then skips the rest of that reply.
    /// </summary>
    void InitTresureBoxNumTable(ref int[] ret, JsonData levelJsonData)
    {
        string data = levelJsonData.Count.ToString();
        ret = new int[levelJsonData.Count];
        for (int i = 0; i < levelJsonData.Count; i++)
        {
            ret[i] = int.Parse(levelJsonData[i].ToString());
            data += "_" + levelJsonData[i];
        }
    }

    /// <summary>
    /// Entries are parsed as integers and stored as floats, so "30" becomes 30f while "12.5"
    /// throws.
    /// </summary>
    public void InitLottryProbebility(ref float[] properties, JsonData probJsonData)
    {
        int lenth = probJsonData.Count;
        properties = new float[lenth];
        for (int i = 0; i < probJsonData.Count; i++)
        {
            properties[i] = int.Parse(probJsonData[i].ToString());
        }
    }

    /// <summary>
    /// Casts to IDictionary, so json must be a JSON object. A missing key returns an empty string,
    /// which callers then fail to parse as a number.
    /// </summary>
    public static string getJsonValue(JsonData json, string key)
    {
        if (((IDictionary)json).Contains(key))
        {
            return json[key] + "";
        }
        return "";
    }

    /// <summary>
    /// Adds each non-empty key with its value text to ServerData.Dynamicparams and logs the pair.
    /// </summary>
    void ParseParam(JsonData json)
    {
        IDictionary paramDict = json as IDictionary;
        foreach (var k in paramDict.Keys)
        {
            string key = k.ToString();
            if (!string.IsNullOrEmpty(key))
            {
                string value = paramDict[key].ToString();
                ServerData.Dynamicparams.Add(key, value);

                Debug.LogWarning(key + "___" + value);
            }
        }
    }

    /// <summary>
    /// A null json returns false, but a non-object json still fails on the IDictionary cast.
    /// </summary>
    public static bool isJsonHasKey(JsonData json, string key)
    {
        if (json == null)
        {
            return false;
        }
        if (((IDictionary)json).Contains(key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void getPackageListData()
    {
        // Both editors post to the test server, and Android asks the Java SDK, which answers
        // through onGotPackageListData. Any other platform sends nothing, so isSDKInitialized
        // stays false there.
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            StartCoroutine("GetPackageListDataByUrl");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("getPacksListT", "onGotPackageListData");
        }
    }

    IEnumerator GetPackageListDataByUrl()
    {
        WWWForm form = new WWWForm();
        // An empty chanelId is sent as "9999999", the same channel id that initSDK checks for the
        // log collector.
        if (string.IsNullOrEmpty(chanelId))
        {
            form.AddField("channel_id", "9999999");
        }
        else
        {
            form.AddField("channel_id", chanelId);
        }
        form.AddField("app_id", appId);

        WWW www = new WWW("http://users.example:8100/bigbear/getPacksList/", form);
        yield return www;
        onGotPackageListData(www.text);
    }

    static CallBack_Void onGotPackageData;

    OnGetServiceData getRankDataCallBack;

    /// <summary>
    /// 打开游戏中心
    /// </summary>
    public void openGameCenter(string key)
    {
        // Without a connection a note panel is shown instead. With one, the call reaches Java only
        // when mJavaClass exists.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.OPEN_GAME_CENTER, NOTE_REASON.NO_NET, "");
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("openCenter", key, getParamJson());
        }
    }

    public bool UseValidateUI()
    {
        // Both queries return false when there is no Java class.
        return mJavaClass != null && mJavaClass.CallStatic<bool>("isUseValidateUI");
    }

    public bool IsShowLottery()
    {
        return mJavaClass != null && mJavaClass.CallStatic<bool>("isShowLottery");
    }

    // 打开在线聊天室，vip 为聊天室权限等级（无权限为 -1）
    public void OpenOnlineChatRoom(int vip)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("openChatRoom", vip);
        }
    }

    /// <summary>
    /// 打开客服
    /// </summary>
    public void openKefu()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("showKefu");
        }
    }

    /// <summary>
    /// 获取uid
    /// </summary>
    /// <returns></returns>
    public string uid = "获取失败";
    /// <summary>
    /// Caches the Java result in uid. Without the Java class it returns a masked string and leaves
    /// uid at its current value.
    /// </summary>
    public string getUid()
    {
        if (mJavaClass != null)
        {
            uid = mJavaClass.CallStatic<string>("getUid");
            return uid;
        }
        else
        {
            return "******";
        }
    }

    /// <summary>
    /// 返回uid
    /// </summary>
    /// <param name="data">返回的具体uid</param>
    public void onGotUid(string data)
    {
        // Empty replies are ignored, which keeps the previous uid.
        if (data.Length == 0)
        {
            return;
        }
        Debug.Log("onGotUid:" + data);
        uid = data;
    }


    #region 判断networkisEvication
    public bool IsHaveInternet
    {
        get
        {
            // Reads the connectivity flag held by PaymentManager's payment SDK object, so
            // PaymentManager.instance must already exist.
            return PaymentManager.instance.paymentSdk.isHaveInternet;
        }
    }

    #endregion

    /// <summary>
    /// 关闭当前的dialog
    /// </summary>
    public void closeCurrentDialog()
    {
        mJavaClass.CallStatic("closeCurrentDialog");
    }



    #region 获取游戏的排行榜
    /// <summary>
    /// 获取游戏的排行榜
    /// </summary>
    public void getGameRank(OnGetServiceData callBack)
    {
        // Offline, a note panel shows, and the callback is neither stored nor called. Online, only
        // Android asks the Java SDK; both editors and every other platform use the HTTP coroutine.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.GET_RANK_DATA, NOTE_REASON.NO_NET, "");
            Debug.Log("Network Disconnect");
        }
        else
        {
            getRankDataCallBack = callBack;

            if (Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor)
            {
                StartCoroutine("GetRankInfoByUrl");
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("getAddRankT");
                mJavaClass.CallStatic("getAddRankT", "0", "onGotRankInfo");
            }
            else
            {
                StartCoroutine("GetRankInfoByUrl");
            }
        }
    }

    IEnumerator GetRankInfoByUrl()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("data", ItemManager.instance.GetItemDataString());
        form.AddField("uid", testUID);
        // tmpIsRequest holds whatever the last GetCardData call set. Before any such call it is
        // false, so type is 1.
        form.AddField("type", tmpIsRequest ? 0 : 1);

        WWW www = new WWW("http://users.example:8100/bigbear/getAddRank/?app_id=221", form);
        yield return www;

        getRankDataCallBack(www.text);
    }

    public void onGotRankInfo(string data)
    {
        getRankDataCallBack(data);
    }

    public void onGotBeatRat(string data)
    {
        // Empty replies are dropped; otherwise RankManager receives the raw text.
        if (data.Length == 0) return;
        Debug.Log("onGotBeatRat:" + data);

        RankManager.instance.onGotBeatOver(data);
    }

    public void getBeatRat(int score)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            // Both editors and non-Android platforms get a fixed sample reply at once. On Android
            // nothing happens while offline.
            onGotBeatRat("43%_124123");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (IsHaveInternet)
            {
                Debug.Log("getBeatRat:" + score);

                mJavaClass.CallStatic("getRateT", score + "", "onGotBeatRat");
            }
        }
        else
        {
            onGotBeatRat("43%_124123");
        }
    }
    #endregion
    public bool getIs360Channel()
    {
        // getChannelID is called twice here; the second call returns the cached value.
        string temptag = getChannelID();
        Debug.Log("getIs360Channel:" + temptag);
        return getChannelID() == "0000843";
    }

    public bool isBaiduChannel()
    {
        string temptag = getChannelID();
        // getChannelID is called first so that chanelId is filled before the three comparisons.
        if (chanelId == "0001214" || chanelId == "0002150" || chanelId == "0000700")
        {
            return true;
        }
        return false;
    }

    #region 获取渠道id
    public string chanelId = "";
    /// <summary>
    /// 获取渠道id
    /// </summary>
    public string getChannelID()
    {
        // The id is fetched from Java once and then cached. An empty result is fetched again on
        // the next call, and without the Java class an empty id is returned.
        if (!string.IsNullOrEmpty(chanelId))
        {
            return chanelId;
        }
        if (mJavaClass != null)
        {
            chanelId = mJavaClass.CallStatic<string>("getChannelId");
        }
        return chanelId;
    }
    #endregion

    /// <summary>
    /// Each channel test logs the current id and compares it with fixed values; an empty id matches
    /// none of them.
    /// </summary>
    public bool IsCM()
    {
        Debug.Log("CM : " + getChannelID());
        return getChannelID() == "1000000";
    }

    public bool IsCMMM()
    {
        Debug.Log("MM : " + getChannelID());
        return getChannelID() == "0001582";
    }

    public bool IsCU()
    {
        Debug.Log("CU : " + getChannelID());
        return getChannelID() == "2000000";
    }

    public bool IsCX()
    {
        string channel_id = getChannelID();
        Debug.Log("CX : " + channel_id);
        if (channel_id == "3000000" || channel_id == "0002160") //91合作的移动
            return true;
        return false;
    }

    public bool is4399()
    {
        string channel_id = getChannelID();
        Debug.Log("CX : " + channel_id);
        if (channel_id == "0001062") //4399渠道
            return true;
        return false;
    }

    public bool isPPS()
    {
        string channel_id = getChannelID();
        Debug.Log("CX : " + channel_id);
        if (channel_id == "0002195" || channel_id == "0002196" || channel_id == "0002197" || channel_id == "0002341" || channel_id == "0002343") //pps渠道
            return true;
        return false;
    }

    public bool isOperators()
    {
        // Runs the four tests in order until one matches, and each test logs the channel id.
        if (IsCX() || IsCM() || IsCMMM() || IsCU())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 上传积分数据
    /// </summary>
    /// <param name="score">积分</param>
    public void addRankData(int score)
    {
        // Returns silently when offline. startTime is "0" unless IS_RESUME is non-zero, in which
        // case the stored START_AT_TIME text is sent. The "distance" field carries the current
        // local time as text. Only Android sends the JSON.
        if (!IsHaveInternet) return; //没网就不传

        string startTimeS = "0";
        if (GameDataManager.getVali(G_DataType.IS_RESUME) != 0)
        {
            startTimeS = GameDataManager.getValstr(G_DataType.START_AT_TIME);
            Debug.Log("game start at : " + startTimeS);
        }

        string uploadScore = "";

        JsonData jsonScore = new JsonData();
        jsonScore["score"] = score;
        jsonScore["startTime"] = startTimeS;
        jsonScore["nickname"] = getNickName();
        jsonScore["distance"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        uploadScore = JsonMapper.ToJson(jsonScore);
        Debug.Log("uploadScore:" + uploadScore);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("addRankDataT", uploadScore, "");
        }
    }

    #region 获取sdk的类
    public AndroidJavaClass GetSDKJavaClass()
    {
        return mJavaClass;
    }
    #endregion

    #region 昵称修改
    /// <summary>
    /// 昵称修改需要实现的回调
    /// </summary>
    CallBack_Void_B mUpdateNicknameCallback;

    /// <summary>
    /// 获取昵称
    /// </summary>
    /// <returns></returns>
    public string getNickName()
    {
        // Without the Java class the default nickname is returned.
        string nickname = "wan";
        if (mJavaClass != null)
            nickname = mJavaClass.CallStatic<string>("getNickNameT");
        return nickname;
    }

    /// <summary>
    /// Empty replies count as accepted. A reply with status 0 shows the alert and reports false;
    /// any other status, or a reply that fails to parse, reports true.
    /// </summary>
    public void IsNameOK(string res)
    {
        Debug.Log("IsNameOK___" + res);
        if (res.Length == 0)
        {
            if (mUpdateNicknameCallback != null)
            {
                mUpdateNicknameCallback(true);
            }
            return;
        }

        //清洗昵称
        try
        {
            JsonData jd = JsonMapper.ToObject(res);
            if (jd["status"] + "" == "0")
            {
                if (AldeniaManager.instance.mUIInf != null)
                {
                    AldeniaManager.instance.mUIInf.ShowAlertTip("用户名带有敏感词，请重新输入！");
                }

                if (mUpdateNicknameCallback != null)
                {
                    mUpdateNicknameCallback(false);
                }
                return;
            }
        }
        catch (Exception)
        {

        }

        if (mUpdateNicknameCallback != null)
        {
            mUpdateNicknameCallback(true);
        }
    }


    private string tempTestNickname;
    private string tempTestPhoneNum;

    public bool UpdateNickName(string nickName, string phoneNum, CallBack_Void_B OnUndateNickNameCallBack)
    {
        // Offline, it alerts and returns false without storing the callback. On non-Android
        // platforms the values pass through fields to the test coroutine; on Android the Java SDK
        // answers through IsNameOK. A true result means a request started, not that the name was
        // accepted.
        if (!IsHaveInternet)
        {
            if (AldeniaManager.instance.mUIInf != null)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("网络无连接!");
            }
            return false;
        }

        mUpdateNicknameCallback = OnUndateNickNameCallBack;

        if (Application.platform != RuntimePlatform.Android)
        {
            tempTestNickname = nickName;
            tempTestPhoneNum = phoneNum;
            StartCoroutine("TestUpdateNickName");
            return true;
        }

        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("updateUserT", nickName, phoneNum, "IsNameOK");
            return true;
        }

        return false;
    }

    IEnumerator TestUpdateNickName()
    {
        WWWForm form = new WWWForm();
        form.AddField("nickname", tempTestNickname);
        // The phone number is added only when one is given.
        if (!string.IsNullOrEmpty(tempTestPhoneNum))
        {
            form.AddField("phone", tempTestPhoneNum);
        }
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("channel_id", GameDataManager.getValstr(G_DataType.CHANNEL_ID));

        WWW www = new WWW("http://users.example:8100/user/updateUser", form);
        yield return www;

        IsNameOK(www.text);
    }
    #endregion

    #region 卡牌获取
    /// <summary>
    /// These fields are shared with the editor test coroutines. The item id is reused as gid by the
    /// activity config and lucky wheel requests, and the request flag sets the type field of the
    /// rank request.
    /// </summary>
    CallBack_Void_B onGotCardDataResult;
    int tmpGetCardDataItemId = -1;
    bool tmpIsRequest = false;

    /// <summary>
    /// 保存时是否判定获取卡牌
    /// </summary>
    /// <returns></returns>
    public void GetCardData(int itemId, CallBack_Void_B callback, bool request)
    {
        // In both editors GET_AD_CARD is set to 1 before the request, and the reply then rewrites
        // it. On Android the request carries the item id, the item data, today's charge total, and
        // type 0 for a request or 1 otherwise. Other platforms neither send a request nor call
        // back.
        onGotCardDataResult = callback;

        tmpGetCardDataItemId = itemId;
        tmpIsRequest = request;

        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            GameDataManager.setVal(G_DataType.GET_AD_CARD, 1);
            StartCoroutine("TestGetCardData");
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("isSendShiWuT");
            mJavaClass.CallStatic("isSendShiWuT", itemId + "", ItemManager.instance.GetItemDataString(), PaymentManager.instance.getChargePriceCountForToday() + "", request ? 0 : 1, "OnGotCardData");
        }

    }

    IEnumerator TestGetCardData()
    {
        WWWForm form = new WWWForm();
        form.AddField("gid", tmpGetCardDataItemId);
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("data", ItemManager.instance.GetItemDataString());
        form.AddField("uid", testUID);
        form.AddField("payLimit", PaymentManager.instance.getChargePriceCountForToday());
        form.AddField("type", tmpIsRequest ? 0 : 1);

        WWW www = new WWW("http://users.example:8100/bigbear/isSendShiWu/", form);
        yield return www;

        // A network error is turned into an empty reply, which OnGotCardData reports as false.
        if (www != null)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                OnGotCardData(www.text);
            }
            else
            {
                OnGotCardData("");
            }
        }
    }

    public void OnGotCardData(string data)
    {
        try
        {
            // An empty reply reports false without touching GET_AD_CARD.
            if (data.Length == 0)
            {
                if (onGotCardDataResult != null)
                {
                    onGotCardDataResult(false);
                }
                return;
            }
            Debug.Log("OnGotCardData:" + data);

            JsonData jd = JsonMapper.ToObject(data);
            int status = -1;
            int dataValue = -1;
            if (jd != null)
            {
                if (isJsonHasKey(jd, "status"))
                {
                    status = int.Parse(jd["status"].ToString());
                }
                if (isJsonHasKey(jd, "data"))
                {
                    dataValue = int.Parse(jd["data"] + "");
                }
            }

            // The card is granted only when status and data are both 1. {"status":1,"data":1} sets
            // GET_AD_CARD to 1 and reports true, while {"status":1,"data":0} sets -1 and reports
            // false. A missing key keeps its -1 seed and also fails.
            if (status == 1 && dataValue == 1)
            {
                GameDataManager.setVal(G_DataType.GET_AD_CARD, 1);
                if (onGotCardDataResult != null)
                {
                    onGotCardDataResult(true);
                }
            }
            else
            {
                GameDataManager.setVal(G_DataType.GET_AD_CARD, -1);
                if (onGotCardDataResult != null)
                {
                    onGotCardDataResult(false);
                }
            }
        }
        catch (Exception e)
        {
            // Parse failures report false but leave GET_AD_CARD unchanged.
            Debug.LogError("onGotCardDataResult error : " + e.Message);
            if (onGotCardDataResult != null)
            {
                onGotCardDataResult(false);
            }
        }
    }

    #endregion

    #region 活动

    /// <summary>
    /// 抽卡活动配置信息获取
    /// </summary>
    /// <param name="callback"></param>
    CallBack_Void_S onGotActivityConfitCallback;

    public void GetActivityConfig(CallBack_Void_S callback)
    {
        // Both editors use the test coroutine. Elsewhere the request is sent only when the Java
        // class exists; otherwise the callback is never called.
        onGotActivityConfitCallback = callback;

        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            StartCoroutine(TestGetActivityConfig());
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("activityConfig", getParamJson(), PaymentManager.instance.getChargePriceCountForToday() + "", "OnGotActivityConfig");
        }
    }

    IEnumerator TestGetActivityConfig()
    {
        WWWForm form = new WWWForm();
        // gid comes from the last GetCardData call, or -1 if there was none.
        form.AddField("gid", tmpGetCardDataItemId);
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("data", getParamJson());
        form.AddField("uid", testUID);
        form.AddField("payLimit", PaymentManager.instance.getChargePriceCountForToday());

        WWW www = new WWW("http://users.example:8100/activity/config", form);
        yield return www;

        OnGotActivityConfig(www.text);
    }


    /// <summary>
    /// 抽卡活动配置信息获取
    /// </summary>
    /// <param name="data"></param>
    void OnGotActivityConfig(string data)
    {
        // The "data" subtree is serialised back to JSON and passed on only when status is
        // positive; every other case passes an empty string. There is no try here, so malformed
        // JSON throws out of this method without calling back.
        Debug.Log("OnGotActivityConfig== " + data);
        JsonData jd = JsonMapper.ToObject(data);
        if (isJsonHasKey(jd, "status"))
        {
            int status = int.Parse(jd["status"].ToString());
            if (status > 0 && isJsonHasKey(jd, "data"))
            {
                string jsonConfig = jd["data"].ToJson();
                if (!string.IsNullOrEmpty(jsonConfig))
                {
                    if (onGotActivityConfitCallback != null)
                    {
                        onGotActivityConfitCallback(jsonConfig);
                        return;
                    }
                }

            }
        }
        if (onGotActivityConfitCallback != null)
        {
            onGotActivityConfitCallback("");
        }
    }

    /// <summary>
    /// 获取幸运转盘结果
    /// </summary>
    public void GetLuckyWheelResult(CallBack_Void_S callback)
    {
        // Uses the same dispatch as GetActivityConfig, and the reply is handled by
        // OnGetLuckyWheelResult.
        onGotLuckyDataResult = callback;

        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            StartCoroutine(TestGetLuckyWheelResult());
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("luckyWheelResult", getParamJson(), PaymentManager.instance.getChargePriceCountForToday() + "", "OnGetLuckyWheelResult");
        }
    }

    IEnumerator TestGetLuckyWheelResult()
    {
        WWWForm form = new WWWForm();
        form.AddField("gid", tmpGetCardDataItemId);
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("data", ItemManager.instance.GetItemDataString());
        form.AddField("payLimit", PaymentManager.instance.getChargePriceCountForToday());
        form.AddField("uid", testUID);

        WWW www = new WWW("http://users.example:8100/activity/luckyWheelResult", form);
        yield return www;

        OnGetLuckyWheelResult(www.text);
    }

    CallBack_Void_S onGotLuckyDataResult;

    /// <summary>
    /// 获取幸运转盘结果回调
    /// </summary>
    /// <param name="data"></param>
    void OnGetLuckyWheelResult(string data)
    {
        try
        {
            if (data.Length == 0)
            {
                if (onGotLuckyDataResult != null)
                {
                    onGotLuckyDataResult("");
                }
                return;
            }
            Debug.Log("OnGetLuckyWheelResult:" + data);

            JsonData jd = JsonMapper.ToObject(data);

            if (jd != null)
            {
                // Any reply with a "data" key is forwarded as JSON whatever its status. Empty
                // replies, replies without the key and unparsable replies give an empty string.
                if (isJsonHasKey(jd, "data"))
                {
                    if (onGotLuckyDataResult != null)
                    {
                        onGotLuckyDataResult(jd["data"].ToJson());
                    }
                    return;
                }
            }


            if (onGotLuckyDataResult != null)
            {
                onGotLuckyDataResult("");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("OnGetLuckyWheelResult error : " + e.Message);

            if (onGotLuckyDataResult != null)
            {
                onGotLuckyDataResult("");
            }
        }
    }
    #endregion

    /// <summary>
    /// 拿到拼图活动的数据
    /// </summary>
    CallBack_Void_B OnGotPuzzlePieceDataResult;
    public void getPuzzlePieceData(CallBack_Void_B callback)
    {
        // Both editors set GET_AD_CARD to 1 and report success at once. Only Android asks the Java
        // SDK, so other platforms never call back.
        OnGotPuzzlePieceDataResult = callback;

        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            GameDataManager.setVal(G_DataType.GET_AD_CARD, 1);
            if (OnGotPuzzlePieceDataResult != null)
            {
                OnGotPuzzlePieceDataResult(true);
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("getPuzzlePiecesT", "onGotPuzzlePieceData");
        }
    }

    public void onGotPuzzlePieceData(string data)
    {
        try
        {
            // Empty replies return without calling back. This reply uses "state" rather than
            // "status", and success needs state and data both "1". Exceptions are only logged, so
            // the callback is not called then.
            if (data.Length == 0) return;
            Debug.Log("onGotPuzzlePieceData:" + data);
            JsonData jd = JsonMapper.ToObject(data);
            if (jd["state"] + "" == "1" && jd["data"] + "" == "1")
            {
                GameDataManager.setVal(G_DataType.GET_AD_CARD, 1);
                if (OnGotPuzzlePieceDataResult != null)
                {
                    OnGotPuzzlePieceDataResult(true);
                }
            }
            else
            {
                GameDataManager.setVal(G_DataType.GET_AD_CARD, -1);
                if (OnGotPuzzlePieceDataResult != null)
                {
                    OnGotPuzzlePieceDataResult(false);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("onGotPuzzlePieceData error : " + e.Message);
        }
    }

    /// <summary>
    /// 复活页面
    /// </summary>
    /// <returns>-1=不显示购买界面 151 = 资源包 13151 = 鱼丸礼包</returns>
    public int ShowBuyTipUI()
    {
        // Random.Range with int arguments returns 0 to 99. A rate of 30 therefore shows the gift
        // on about 30 of 100 calls, 0 never shows it, and 100 always does. The rate and type come
        // from the "charge" array of the package list.
        if (UnityEngine.Random.Range(0, 100) < ServerData.showResurrectGiftRate)
        {
            return ServerData.showResurrectGiftType;
        }
        else
            return -1;
    }

    /// <summary>
    /// cdkey
    /// </summary>
    /// <param name="cdKey"></param>
    public void getCDKeyData(string cdKey)
    {
        // Offline, only an alert is shown. Both editors feed a fixed sample reply, and platforms
        // that are neither an editor nor Android send nothing.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.ShowAlertTip("网络异常，请检查你的网络！");
        }
        else
        {
            if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
            {
                onGotCDKeyData("{\"data\":[\"1_1101_1\" , \"1_1103_1\" , \"1_1104_1\" , \"3_1_14\"],\"status\":1}");
            }
            else
            {
                Debug.Log("getCDKeyData.");
                if (Application.platform == RuntimePlatform.Android)
                {
                    mJavaClass.CallStatic("getCDKeyT", cdKey, "onGotCDKeyData");
                }
            }
        }
    }

    public void onGotCDKeyData(string data)
    {
        // Non-empty text goes to giveUserReward, which parses it and reports invalid replies
        // itself.
        if (string.IsNullOrEmpty(data))
        {
            if (AldeniaManager.instance.mUIInf != null)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
            }
        }
        else
        {
            Debug.Log("onGotCDKeyData:" + data);
            giveUserReward(data);
        }
    }

    /// <summary>
    /// 获取参数json数据
    /// </summary>
    /// <returns></returns>
    private string getParamJson(string linkType = "normal")
    {
        // Builds a snapshot of player progress that several Java calls send. linkType defaults to
        // "normal", and the log label is only text.
        string ret = "";
        JsonData jb = new JsonData();
        jb["distance"] = RankManager.instance.highestDistance + "";
        jb["score"] = RankManager.instance.highestScore + "";
        jb["dropCount"] = ItemManager.instance.GetItemDataString();
        jb["dayCharge"] = PaymentManager.instance.getChargePriceCountForToday() + "";
        jb["totalPrice"] = PaymentManager.instance.getChargeCount() + "";
        jb["level"] = ItemManager.instance.GetItem(ItemID.SKILL_UNLOCK_LEVELS).Count;
        jb["linkType"] = linkType;

        ret = jb.ToJson();
        Debug.Log("openOldRank:" + ret);
        return ret;
    }

    void reduceUserItems(string value)
    {
        // Expects "gid_count". A missing count or a non-numeric part throws, and the empty catch
        // ignores it; a gid of 0 or below is skipped. "1101_-2" calls UseItem(1101, -2), and the
        // alert shows x 2 because of Mathf.Abs.
        Debug.Log("reduceUserItems:" + value);
        if (string.IsNullOrEmpty(value))
        {
            return;
        }
        try
        {
            string[] ss = value.Split('_');
            int gid = 0;
            int count = 0;
            gid = int.Parse(ss[0]);
            count = int.Parse(ss[1]);
            if (gid > 0)
            {
                ItemManager.instance.UseItem(gid, count);

                Item tmp = ItemManager.instance.GetItem(gid);
                if (tmp != null)
                {
                    AldeniaManager.instance.mUIInf.ShowAlertTip("消耗" + tmp.name + " x " + Mathf.Abs(count));
                }
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// 使用服务器下发的道具
    /// </summary>
    /// <param name="data"></param>
    public void giveUserReward(string data)
    {
        // Expects a status plus a "data" array of "type_id_count" strings. Type 1 adds items, type
        // 2 upgrades them and type 3 unlocks levels; other types are skipped. All reward lines are
        // gathered into one alert at the end.
        Debug.Log("giveUserReward:" + data);
        if (data.Length == 0)
        {
            if (AldeniaManager.instance.mUIInf != null)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
            }
            return;
        }

        JsonData jd = JsonMapper.ToObject(data);
        // A status of "0" is rejected. Any other status goes on, but only an array "data" value
        // grants anything.
        if (jd["status"] + "" == "0")
        {
            if (AldeniaManager.instance.mUIInf != null)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("无效的操作");
            }
        }
        else if (jd["data"].IsArray)
        {
            string showText = "";

            int gidType = -1;
            int gid = -1;
            int count = -1;

            for (int j = 0; j < jd["data"].Count; j++)
            {
                // Every entry needs three '_' parts, because ss[1] and ss[2] are read without a
                // length check. Parts that fail TryParse become 0.
                string[] ss = (jd["data"][j] + "").Split("_"[0]);
                gidType = -1;
                gid = -1;
                count = -1;
                int.TryParse(ss[0], out gidType);
                int.TryParse(ss[1], out gid);
                int.TryParse(ss[2], out count);

                switch (gidType)
                {
                    case 1:
                        Item tmp = ItemManager.instance.GetItem(gid);
                        if (tmp != null)
                        {
                            // count controls only the message; AddItem runs even for zero or
                            // negative counts.
                            if (count > 0)
                            {
                                showText += "恭喜你获得" + tmp.name + "x" + count + "\n";
                            }
                            ItemManager.instance.AddItem(gid, count);
                            //角色,宠物，载具，法器等按桶道具获得时自动解锁一级
                            if ("role".Equals(tmp.tag, StringComparison.OrdinalIgnoreCase)
                                || "pet".Equals(tmp.tag, StringComparison.OrdinalIgnoreCase)
                                || "rider".Equals(tmp.tag, StringComparison.OrdinalIgnoreCase)
                                || "weapon".Equals(tmp.tag, StringComparison.OrdinalIgnoreCase)
                                )
                            {
                                // Items tagged role, pet, rider or weapon (case-insensitive) that
                                // are still at level 0 or below are raised to level 1 on receipt.
                                if (tmp.Level <= 0)
                                {
                                    ItemManager.instance.UpgradeItem(tmp.itemId, 1);
                                }
                            }
                        }
                        break;
                    case 2:
                        Item tmp2 = ItemManager.instance.GetItem(gid);
                        if (tmp2 != null)
                        {
                            if (count > 0)
                            {
                                showText += "恭喜你升级" + tmp2.name + " x " + count + "级\n";
                            }
                            ItemManager.instance.UpgradeItem(gid, count);
                        }
                        break;
                    case 3:
                        int currentLocked = ItemManager.instance.GetItem(ItemID.SKILL_UNLOCK_LEVELS).Count;
                        // id 1 raises the unlocked count to at least count. With 5 unlocked,
                        // "3_1_14" adds 9 and reports 9; with 20 unlocked it adds nothing. id 0
                        // adds count on top of the current total, and id -1 adds 1000.
                        if (gid == 1)
                        {
                            if (currentLocked < count)
                            {
                                ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, count - currentLocked);
                                showText += "恭喜你解锁了" + (count - currentLocked) + "关卡\n";
                            }
                        }
                        else if (gid == 0)
                        {
                            ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, count);
                            showText += "恭喜你解锁了" + count + "关卡\n";
                        }
                        else if (gid == -1)//energy解锁所有关卡
                        {
                            ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, 1000);
                            showText += "恭喜你解锁所有关卡\n";
                        }
                        break;
                }
            }
            if (AldeniaManager.instance.mUIInf != null)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip(showText);
            }
        }
    }

    /// <summary>
    /// 分享到微信
    /// </summary>
    /// <param name="score">当前的分数</param>
    public void shareWeiXin(int score)
    {
        if (mJavaClass != null)
        {
        }
    }

    /// <summary>
    /// 解析并设置物品各类型数量单位
    /// </summary>
    /// <param name="data">gidType_gid_num,gidType_gid_num</param>
    private void ParseReward(string data)
    {
        // Handles the comma-separated form "type_id_count,type_id_count" used for discount
        // rewards, not a JSON reply. It follows giveUserReward, except that messages are added
        // whatever the count and only role and weapon items are raised to level 1.
        // "1_1101_2,3_0_5" adds two of item 1101 and five unlocked levels.
        string showText = "";

        int gidType = -1;
        int gid = -1;
        int count = -1;

        string[] goods = data.Split(',');
        int counts = goods.Length;
        for (int j = 0; j < counts; j++)
        {
            string temp = goods[j] ?? "";
            // Entries with fewer than three '_' parts throw at the index reads below, and nothing
            // in this method catches that.
            string[] ss = temp.Split("_"[0]);
            gidType = -1;
            gid = -1;
            count = -1;
            int.TryParse(ss[0], out gidType);
            int.TryParse(ss[1], out gid);
            int.TryParse(ss[2], out count);

            switch (gidType)
            {
                case 1:
                    var goods1 = ItemManager.instance.GetItem(gid);
                    if (goods1 != null)
                    {
                        showText += "恭喜你获得" + goods1.name + "x" + count + "\n";
                        ItemManager.instance.AddItem(gid, count);
                        //角色,法器等按桶道具获得时自动解锁一级
                        if ("role".Equals(goods1.tag, StringComparison.OrdinalIgnoreCase)
                            || "weapon".Equals(goods1.tag, StringComparison.OrdinalIgnoreCase)
                            )
                        {
                            if (goods1.Level <= 0)
                            {
                                ItemManager.instance.UpgradeItem(goods1.itemId, 1);
                            }
                        }
                    }
                    break;
                case 2:
                    var goods2 = ItemManager.instance.GetItem(gid);
                    if (goods2 != null)
                    {
                        showText += "恭喜你升级" + goods2.name + " x " + count + "级\n";
                        ItemManager.instance.UpgradeItem(gid, count);
                    }
                    break;
                case 3:
                    int currentLocked = ItemManager.instance.GetItem(ItemID.SKILL_UNLOCK_LEVELS).Count;
                    if (gid == 1)
                    {
                        if (currentLocked < count)
                        {
                            ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, count - currentLocked);
                            showText += "恭喜你解锁了" + (count - currentLocked) + "关卡\n";
                        }
                    }
                    else if (gid == 0)
                    {
                        ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, count);
                        showText += "恭喜你解锁了" + count + "关卡\n";
                    }
                    else if (gid == -1)//energy解锁所有关卡
                    {
                        ItemManager.instance.AddItem(ItemID.SKILL_UNLOCK_LEVELS, 1000);
                        showText += "恭喜你解锁所有关卡\n";
                    }
                    break;
            }
        }
        if (AldeniaManager.instance.mUIInf != null)
        {
            AldeniaManager.instance.mUIInf.ShowAlertTip(showText);
        }
    }

    /// <summary>
    /// 是否可以进行计费
    /// </summary>
    /// <param name="chargeId">计费点id</param>
    public bool CanDoCharge(int chargeId)
    {
        // Allows the charge when it has no config or no validation text. The text is a comma list
        // of "type_id_value" checks, read in order until one decides: type 0 allows, 1 allows
        // while the item is not owned, 2 allows while its level is below value, and 3 allows only
        // if this charge never succeeded. Short entries are skipped, exceptions allow, and no
        // decision denies. With "2_1101_3", level 2 allows and level 3 denies.
        chargeConfig cgConfig = PaymentManager.instance.getChargeItem(chargeId);
        if (cgConfig == null) return true;
        if (string.IsNullOrEmpty(cgConfig.validateMessage)) return true;

        var strArr = cgConfig.validateMessage.Split(',');
        var arrLeng = strArr.Length;
        int checkType = -1;
        int tmpId = -1;
        int tmpVal = -1;
        string[] checkArr;
        try
        {
            for (int i = 0; i < arrLeng; i++)
            {
                var item = strArr[i];
                checkArr = item.Split('_');
                if (checkArr.Length < 3) continue;
                int.TryParse(checkArr[0], out checkType);
                int.TryParse(checkArr[1], out tmpId);
                int.TryParse(checkArr[2], out tmpVal);
                switch (checkType)
                {
                    case 0:
                        return true;
                    case 1://获道具
                        if (ItemManager.instance.GetItem(tmpId).Count <= 0)
                        {
                            return true;
                        }
                        break;
                    case 2://等级
                        if (ItemManager.instance.GetItem(tmpId).Level < tmpVal)
                        {
                            return true;
                        }
                        break;
                    case 3://首次

                        return PaymentManager.instance.GetPaySuccessTimes(chargeId) <= 0;
                }
            }
        }
        catch
        {
            return true;
        }
        return false;
    }

    public void IsCanDoCharge(string data)
    {
        if (mJavaClass == null) return;
        // data must have the form "validation|chargeId|callbackName". The result goes back to the
        // Java static method named by the third part, together with the charge id text and the
        // bool.
        var arr = data.Split('|');
        string callBackData = arr[0];
        string chargeId = arr[1];
        string callBackName = arr[2];
        bool ret = CheckChargeValidate(callBackData);

        mJavaClass.CallStatic(callBackName, chargeId, ret);
    }

    bool CheckChargeValidate(string validateStr)
    {
        // Follows the same rules as CanDoCharge on raw text, except that type 3 checks the success
        // count of the id in the entry itself. So "3_12_0" allows only while charge 12 has no
        // successful payment.
        if (string.IsNullOrEmpty(validateStr)) return true;
        var strArr = validateStr.Split(',');
        var arrLeng = strArr.Length;
        int checkType = -1;
        int tmpId = -1;
        int tmpVal = -1;
        string[] checkArr;

        try
        {
            for (int i = 0; i < arrLeng; i++)
            {
                var item = strArr[i];
                checkArr = item.Split('_');
                if (checkArr.Length < 3) continue;
                int.TryParse(checkArr[0], out checkType);
                int.TryParse(checkArr[1], out tmpId);
                int.TryParse(checkArr[2], out tmpVal);
                switch (checkType)
                {
                    case 0:
                        return true;
                    case 1://获道具
                        if (ItemManager.instance.GetItem(tmpId).Count <= 0)
                        {
                            return true;
                        }
                        break;
                    case 2://等级
                        if (ItemManager.instance.GetItem(tmpId).Level < tmpVal)
                        {
                            return true;
                        }
                        break;
                    case 3://首次
                        return PaymentManager.instance.GetPaySuccessTimes(tmpId) <= 0;
                }
            }
        }
        catch
        {
            return true;
        }
        return false;
    }

    #region 折扣促销
    CallBack_Void_B mOnCallDiscountCallback;

    bool isCallDiscount;

    /// <summary>
    /// The flag marks a payment started here, so only such payments report to
    /// mOnCallDiscountCallback.
    /// </summary>
    public void CallDiscount(string data, CallBack_Void_B callback)
    {
        mOnCallDiscountCallback = callback;
        isCallDiscount = true;
        discount(data);
    }

    public void discount(string data)
    {
        // This entry point has no caller callback. The flag stays false, so FeedBackPayResult
        // reports to no one.
        DealDiscount(data, OnPayResult);
    }

    void DealDiscount(string data, CallBack_Void_BII onPayResult)
    {
        // Expects a JSON object with chargeId, an optional comma-format "data" reward string and
        // an optional reqCode; without chargeId nothing happens. The reward is kept in rewardItem
        // for OnPayResult and keeps its previous value when "data" is absent. Parse errors are
        // swallowed, and no callback runs.
        try
        {
            JsonData jd = JsonMapper.ToObject(data);
            if (isJsonHasKey(jd, "chargeId"))
            {
                int chargeId = int.Parse(jd["chargeId"] + "");

                if (isJsonHasKey(jd, "data"))
                {
                    rewardItem = jd["data"] + "";
                }

                if (isJsonHasKey(jd, "reqCode"))
                {
                    int.TryParse(jd["reqCode"] + "", out reqCode);
                }
                LogSender.SaveIntentPayInfo(PayReason.Buy, -1, -1, -1, PayPos.AD, "");
                PaymentManager.instance.StartPayment(chargeId, -1, onPayResult);
            }
        }
        catch
        {

        }
    }

    int reqCode;

    string rewardItem;

    private void OnPayResult(bool result, int param1, int param2)
    {
        // Only a successful payment grants rewardItem, using ParseReward's comma format.
        if (result)
        {
            if (!string.IsNullOrEmpty(rewardItem))
            {
                ParseReward(rewardItem);
            }
        }
        FeedBackPayResult(result);
    }

    void FeedBackPayResult(bool result)
    {
        // Clears the flag and the callback after every result, so each CallDiscount callback runs
        // at most once.
        if (isCallDiscount)
        {
            if (mOnCallDiscountCallback != null)
            {
                mOnCallDiscountCallback(result);
            }
        }
        isCallDiscount = false;
        mOnCallDiscountCallback = null;
    }
    #endregion

    /// <summary>
    /// 列表--跳转页面
    /// </summary>
    /// <param name="data"></param>
    public void JumpIntoGameType(string data)
    {
        Debug.Log("listen data is" + data);
        try
        {
            // Expects pageName with optional depth, method, vector and a param object. vector is
            // parsed before the panel opens, so a non-numeric vector throws into the catch and no
            // panel opens.
            JsonData jd = JsonMapper.ToObject(data);
            string pageName = "";
            object param = null;
            Dictionary<string, string> tmpParam = new Dictionary<string, string>();

            if (isJsonHasKey(jd, "pageName"))
            {
                pageName = jd["pageName"] + "";
                int depth = 0;
                if (isJsonHasKey(jd, "depth"))
                {
                    int.TryParse(jd["depth"] + "", out depth);
                }

                
                string method = "";
                if (isJsonHasKey(jd, "method"))
                {
                    method = jd["method"] + "";
                }

                bool vector = false;
                if (isJsonHasKey(jd, "vector"))
                {
                    vector = int.Parse(jd["vector"] + "") > 0;
                }
                if (isJsonHasKey(jd, "param"))
                {
                    var m_param = jd["param"];
                    foreach (var key in (m_param as IDictionary).Keys)
                    {
                        Debug.LogWarning("key : " + key);
                        string tmpKey = key as string;
                        if (!string.IsNullOrEmpty(tmpKey))
                        {
                            tmpParam.Add(tmpKey, m_param[tmpKey] + "");
                        }
                    }
                    param = tmpParam;
                }

                GameObject tmpObj = null;
                if (AldeniaManager.instance.mUIInf != null)
                {
                    AldeniaManager.instance.mUIInf.ShowPanel(pageName, depth);
                    tmpObj = AldeniaManager.instance.mUIInf.getPanel(pageName);
                }
                // The method is sent with a string dictionary only when the panel exists, param
                // has entries and a method name is given; a missing receiver is tolerated.
                if (tmpObj != null && param != null && tmpParam.Count > 0 && !string.IsNullOrEmpty(method))
                {
                    Debug.Log("method " + method + "  " + param);
                    tmpObj.SendMessage(method, tmpParam, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("JumpIntoGameType::--" + e.Message);
        }
    }

    /// <summary>
    /// 按位置显示初始广告
    /// </summary>
    /// <param name="position"></param>
    public void ShowInitAdBuyPosition(int position)
    {
        if (mJavaClass != null)
        {
            // Without the Java class nothing is shown.
            mJavaClass.CallStatic("showInitAdByPositionT", position);
        }
    }

    #region 竞技场
    CallBack_Void_S onGotCompetitionDataResult;

    /// <summary>
    /// 获取竞技场数据
    /// </summary>
    /// <param name="data"></param>
    public void GetCompetitionData(CallBack_Void_S data)
    {
        onGotCompetitionDataResult = data;

        // Only the Windows editor uses the test coroutine. In the OSX editor mJavaClass is null,
        // so nothing is requested and the callback is never called.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(TestGetCompetitionData());
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getJingJiConfigT", "OnGotCompetitionData");
        }
    }
    #region 临时接口，test only
    IEnumerator TestGetCompetitionData()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("channel_id", GameDataManager.getValstr(G_DataType.CHANNEL_ID));
        form.AddField("uid", -6299);

        WWW www = new WWW("http://users.example:8100/activity/getJingjiConfig", form);
        yield return www;

        OnGotCompetitionData(www.text);
    }
    #endregion
    /// <summary>
    /// Passes the raw reply through without checking it.
    /// </summary>
    private void OnGotCompetitionData(string data)
    {
        Debug.Log("OnGotCompetitionData" + data);

        if (onGotCompetitionDataResult != null)
        {
            onGotCompetitionDataResult(data);
        }
    }

    bool tempTestIsWin;
    int tempTesFightScore;
    int tempTesFightUseId;
    CallBack_Void_B onCommitCompetitionResult;
    /// <summary>
    /// 提交结果
    /// </summary>
    public void CommitCompetitionResult(bool isWin, int fightScore, int fightUserId, CallBack_Void_B result)
    {
        onCommitCompetitionResult = result;

        // As with the other arena calls, the Windows editor copies the arguments into fields for
        // the test coroutine. On Android the JSON carries result 1 or 0, the score, the opponent
        // id, the coin total and the run distance truncated to an int.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            tempTestIsWin = isWin;
            tempTesFightScore = fightScore;
            tempTesFightUseId = fightUserId;
            StartCoroutine(TestCommitComPetitionResult());
        }
        else if (mJavaClass != null)
        {
            JsonData jd = new JsonData();
            jd["result"] = isWin ? 1 : 0;
            jd["fightScore"] = fightScore;
            jd["fightUid"] = fightUserId;
            jd["coin"] = GameDataManager.getVali(G_DataType.COINS);
            jd["distance"] = (int)DynamicData.RunDistance;
            mJavaClass.CallStatic("addJingJiScoreT", jd.ToJson(), "OnGotCompetitionResult");
        }
    }

    /// <summary>
    /// DES needs an 8-byte key, so sKey must be exactly 8 ASCII characters or setting Key throws.
    /// With the default padding the output is a multiple of 8 bytes, so a 5-byte input becomes 8
    /// bytes and 12 Base64 characters. Input bytes come from Encoding.Default, which can differ
    /// between platforms.
    /// </summary>
    public string Encrypt(string pToEncrypt, string sKey)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        //把字符串放到byte数组中

        byte[] inputByteArray = Encoding.Default.GetBytes(pToEncrypt);
        //建立加密对象的密钥和偏移量   
        des.Key = ASCIIEncoding.ASCII.GetBytes(sKey); ///原文使用ASCIIEncoding.ASCII方法的GetBytes方法   
        des.IV = ASCIIEncoding.ASCII.GetBytes(sKey);   ///原文使用ASCIIEncoding.ASCII方法的GetBytes方法  

        MemoryStream ms = new MemoryStream();
        CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);

        cs.Write(inputByteArray, 0, inputByteArray.Length);
        // FlushFinalBlock writes the last padded block; without it, ms would lack the final bytes.
        cs.FlushFinalBlock();

        byte[] temp = ms.ToArray();
        return Convert.ToBase64String(temp, 0, temp.Length);
    }

    IEnumerator TestCommitComPetitionResult()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("channel_id", GameDataManager.getValstr(G_DataType.CHANNEL_ID));
        form.AddField("uid", -6299);
        JsonData jd = new JsonData();
        jd["result"] = tempTestIsWin ? 1 : 0;

        jd["fightScore"] = "/G5G6NW8apPbem+4FnV1JX3HBP0mA3EKhQLcCIpqjAxYV0SQi/" + "eos4ks+3XtgU1MZYRk0j8AW2Q=";
        jd["fightUid"] = tempTesFightUseId;
        jd["coin"] = GameDataManager.getVali(G_DataType.COINS);
        jd["distance"] = (int)DynamicData.RunDistance;

        form.AddField("data", jd.ToJson());

        WWW www = new WWW("http://users.example:8100/activity/addJingjiScore", form);
        yield return www;

        OnGotCompetitionResult(www.text);
        yield return null;
    }

    void OnGotCompetitionResult(string data)
    {
        Debug.Log("OnGotCompetitionResult:" + data);
        JsonData jd = JsonMapper.ToObject(data);
        // A positive status reports true; anything else, including a missing status, reports
        // false. There is no try, so malformed JSON throws before any callback.
        if (isJsonHasKey(jd, "status"))
        {
            int status = int.Parse(jd["status"].ToString());
            if (status > 0)
            {
                if (onCommitCompetitionResult != null)
                {
                    onCommitCompetitionResult(true);
                }
                return;
            }
        }
        if (onCommitCompetitionResult != null)
        {
            onCommitCompetitionResult(false);
        }
    }

    CallBack_Void_S OnGotCompetitionListDataResult;

    /// <summary>
    /// 获取竞技场列表数据
    /// </summary>
    /// <param name="result"></param>
    /// <param name="limit"></param>
    public void GetCompetitionListData(CallBack_Void_S result, int limit = 20)
    {
        // limit defaults to 20 and reaches Java as text. The callback name string must match the
        // handler's spelling exactly.
        OnGotCompetitionListDataResult = result;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(TestGetCompetitionListData(limit));
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getJingJiRankT", limit + "", "OnGotCompeittionListData");
        }
    }
    #region 测试代码
    IEnumerator TestGetCompetitionListData(int limit)
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("channel_id", GameDataManager.getValstr(G_DataType.CHANNEL_ID));
        form.AddField("uid", -6299);
        form.AddField("limit", limit);

        WWW www = new WWW("http://users.example:8100/activity/getJingjiRank", form);
        yield return www;

        OnGotCompeittionListData(www.text);
    }

    private void OnGotCompeittionListData(string data)
    {
        Debug.Log("OnGotCompeittionListData==" + data);
        if (OnGotCompetitionListDataResult != null)
        {
            OnGotCompetitionListDataResult(data);
        }
    }

    #endregion
    #endregion

    #region 领取奖励
    CallBack_Void_S OnCollectionCompetitionRewardResult;
    /// <summary>
    /// 领取竞技场奖励
    /// </summary>
    public void CollectionCompetitionReward(CallBack_Void_S result)
    {
        // The Windows editor uses the test coroutine; elsewhere the request is sent only when the
        // Java class exists.
        OnCollectionCompetitionRewardResult = result;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(TestCollectionCompetitionReward());
        }
        else if (mJavaClass != null)
        {
            mJavaClass.CallStatic("getJingJiRewardT", "OnGotCollectionCompetitionRewardResult");
        }
    }

    IEnumerator TestCollectionCompetitionReward()
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("channel_id", GameDataManager.getValstr(G_DataType.CHANNEL_ID));
        form.AddField("uid", -62990);

        WWW www = new WWW("http://users.example:8100/activity/getJingjiReward", form);
        yield return www;

        OnGotCollectionCompetitionRewardResult(www.text);
    }

    private void OnGotCollectionCompetitionRewardResult(string data)
    {
        Debug.Log("OnGotCollectionCompetitionRewardResult====" + data);

        string reward = "";

        JsonData jd = JsonMapper.ToObject(data);
        // Only the presence of keys decides the result. A "data" key passes its JSON on; a status
        // without data alerts the failure and passes an empty string; a reply without status
        // passes an empty string with no alert.
        if (isJsonHasKey(jd, "status"))
        {
            int status = int.Parse(jd["status"].ToString());
            if (isJsonHasKey(jd, "data"))
            {
                reward = jd["data"].ToJson();
            }
            else {
                AldeniaManager.instance.mUIInf.ShowAlertTip("领取失败");
                reward = "";
            }
        }

        if (OnCollectionCompetitionRewardResult != null)
        {
            OnCollectionCompetitionRewardResult(reward);
        }
    }

    #endregion

    #region 界面配置

    /// <summary>
    /// 是否使用最新的SDK
    /// </summary>
    /// <returns></returns>
    public bool useNewSDK()
    {
        // Returns the private flag, which starts true.
        return _useNewSDK;
    }

    public void showInitAd()
    {
        // Step logs 11 and 12 bracket the call. The new path pushes the player fields through
        // separate setters before asking for the ad page, while the old path sends them as one
        // JSON string.
        DevieceLogManager.instance.sendStepLog(11);

        if (useNewSDK())
        {
            SetParamJson();
            CallMethod("getAdPage");
        }
        else
        {
            CallMethod("showInitAdT", getParamJson());
        }
        DevieceLogManager.instance.sendStepLog(12);
    }

    private void SetParamJson()
    {
        // Each setter picks its CallMethod overload from the argument's static type.
        // setPlayerScore receives highestDistance, not the score.
        CallMethod("setPlayerScore", RankManager.instance.highestDistance);
        CallMethod("setPlayerDayCharge", PaymentManager.instance.getChargePriceCountForToday());
        CallMethod("setPlayerTotalPrice", PaymentManager.instance.getChargeCount());
        CallMethod("setPlayerLevel", ItemManager.instance.GetItem(ItemID.SKILL_UNLOCK_LEVELS).Count);
        CallMethod("setPlayerDropCount", ItemManager.instance.GetItemDataString());
    }

    public void ShowWebPage(string data, string id)
    {
        // Pushes the player fields first, then the caller's data, and finally opens the page named
        // by id.
        SetParamJson();
        CallMethod("setPlayerData", data);
        CallMethod("showWebPage", id);
    }

    public void openOldRank(string data = "", string linkType = "normal")
    {
        // Offline, a note panel shows. The Windows editor opens the rank page in the browser with
        // the app id, testUID and channel id. Otherwise the new path passes linkType as the page
        // id to ShowWebPage, and the old path sends item data before the rank call.
        if (!IsHaveInternet)
        {
            AldeniaManager.instance.mUIInf.showNotePanel(NOTE_FROM.OPEN_RANK, NOTE_REASON.NO_NET, "");
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            string url = "http://games.example:8100/bear/index.php?m=Top";

            url += "&appid=" + GameDataManager.getVali(G_DataType.APPID);
            url += "&uid=" + testUID;
            url += "&channel_id=" + GameDataManager.getValstr(G_DataType.CHANNEL_ID);

            Application.OpenURL(url);
        }
        else if (useNewSDK())
        {
            ShowWebPage(data, linkType);
        }
        else
        {
            myGoods();

            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("oldRank", data, getParamJson(linkType));
            }
        }
    }

    public void myGoods()
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("myGoodsT", ItemManager.instance.GetItemDataString(), "");
        }
    }
    #endregion

    #region 新的获取

    /// <summary>
    /// 获取系统邮件
    /// </summary>
    /// <returns></returns>
    public int getUnReadMailNum()
    {
        if (mJavaClass != null)
        {
            // Returns 0 when there is no Java class.
            return mJavaClass.CallStatic<int>("getNeverReadMailNum");
        }
        return 0;
    }

    /// <summary>
    /// 新的获取未读邮件数
    /// </summary>
    /// <returns></returns>
    private static OnMailCountChangeEvent mMailCountEvent = new OnMailCountChangeEvent(-1);
    /// <summary>
    /// One static event object, starting at -1, is reused for every dispatch, so a listener that
    /// keeps a reference sees curCount change on later calls.
    /// </summary>
    public void GetNeverReadMailNum()
    {
        mMailCountEvent.curCount = getUnReadMailNum();
        GameEventDispatcher.dispatcherEvent("OnMailCountChangeEvent", mMailCountEvent);
    }

    public void showMailDialogT(string linkType = "normal")
    {
        // The new path pushes the setters and then opens the mail page; the old path sends one
        // JSON string when the Java class exists.
        if (useNewSDK())
        {
            SetParamJson();
            CallMethod("getMailPage");
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("showMailDialogT", getParamJson());
            }
        }
    }

    public void addUserItem(string data)
    {
        // Handled exactly as giveUserReward handles a reply.
        giveUserReward(data);
    }

    /// <summary>
    /// 更新热点图片
    /// </summary>
    /// <param name="imgPath"></param>
    public void activityIconPath(string imgPath)
    {
        // LoadImg runs as a coroutine; it reports success or failure to the callback registered by
        // RegisterActLogo.
        StartCoroutine(LoadImg(imgPath));
    }

    IEnumerator TestActivityIconPath()
    {
        // The downloaded image is saved as PNG under the SD card extra path, with the file created
        // first, and then loaded back through activityIconPath.
        WWW www = new WWW("http://res.example/225/img_activity.png");
        yield return www;

        string filePath = PathConfig.getFilePath(ConfigType.SDCARD_EXTRA, "img_activity", true);
        FileUtil.makesureFileExist(filePath);
        Texture2D img = www.texture;
        byte[] data = img.EncodeToPNG();
        File.WriteAllBytes(filePath, data);

        activityIconPath(filePath);
    }

    IEnumerator LoadImg(string imgPath)
    {
        // A missing file ends the coroutine without calling OnActLogoLoadResult. Otherwise the
        // file is read in 50 KB chunks into memory and decoded, all before the single yield, so
        // the work finishes in the frame the coroutine starts.
        if (File.Exists(imgPath))
        {
            FileStream fs = null;
            MemoryStream mStream = null;

            // LoadImage resizes this texture to the image's real size.
            mTexLogoRes = new Texture2D(4, 4);     //创建Texture临时接收byte[]数据 
            try
            {
                fs = File.Open(imgPath, FileMode.Open);
                mStream = new MemoryStream();

                int bufferSize = -1;
                int BufferNum = 50 * 1024;
                //创建50K的缓冲数据区 
                byte[] buffer = new byte[BufferNum];
                while ((bufferSize = fs.Read(buffer, 0, BufferNum)) > 0)
                {
                    // 写入缓冲数据区的数据
                    mStream.Write(buffer, 0, bufferSize);
                }
                mStream.Flush();
                mTexLogoRes.LoadImage(mStream.GetBuffer());
            }
            catch
            {
                // Any read or decode failure drops the texture and deletes the file.
                mTexLogoRes = null;
                File.Delete(imgPath);
            }
            finally
            {
                if (mStream != null) mStream.Close();
                if (fs != null) fs.Close();
            }

            if (mTexLogoRes != null && texActLogo != null)
            {
                texActLogo.mainTexture = mTexLogoRes;
                if (isAutoFitActLogo)
                {
                    texActLogo.MakePixelPerfect();
                }
            }

            // Reports whether a texture is now loaded, even when no target texture was registered.
            if (OnActLogoLoadResult != null)
            {
                OnActLogoLoadResult(mTexLogoRes != null);
            }
        }

        yield return 1;
    }

    /// <summary>
    /// 打开今日活动弹窗
    /// </summary>
    /// <param name="autoAlertTip"></param>
    public bool showActivityPage(bool autoAlertTip = true)
    {
        // ret starts true, so without the Java class no alert shows. When the SDK returns false
        // and autoAlertTip is set, the alert says the activity is not open while online, or
        // reports a network problem while offline.
        bool ret = true;
        if (useNewSDK())
        {
            SetParamJson();

            if (mJavaClass != null)
            {
                ret = mJavaClass.CallStatic<bool>("getActivityPage");
            }
        }
        else
        {
            if (mJavaClass != null)
            {
                ret = mJavaClass.CallStatic<bool>("showActivityPageT", getParamJson());
            }
        }
        if (!ret && autoAlertTip)
        {
            if (IsHaveInternet)
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("活动暂未开启，敬请期待");
            }
            else
            {
                AldeniaManager.instance.mUIInf.ShowAlertTip("数据异常，请检查你的网络");
            }
        }
        return ret;
    }

    #endregion

    #region 调用sdk方法
    /// <summary>
    /// 调用无参无返回值的方法
    /// </summary>
    /// <param name="method"></param>
    private void CallMethod(string method)
    {
        // Every CallMethod overload does nothing without the Java class. The typed overloads pass
        // an int, a float or a string, so the Java method is called with that parameter type.
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method);
        }
    }

    /// <summary>
    /// 调用有一个字符串参数的无返回值的方法
    /// </summary>
    /// <param name="method"></param>
    /// <param name="param"></param>
    private void CallMethod(string method, string param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, int param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }

    private void CallMethod(string method, float param)
    {
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic(method, param);
        }
    }
    #endregion

    #region 奖浪接口--直接发奖，客户端检测是否已经发过正确的金额，不用关心价格

    private CallBack_Void_B _canGiveRewardResult;
    public void GetCanGiveReward(int type, CallBack_Void_B onResult)
    {
        // Stores the callback, then asks either the Windows editor test server or the Java SDK.
        // The OSX editor has no Java class, so the callback is never called there.
        _canGiveRewardResult = onResult;

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            StartCoroutine(TestCanGiveReward(type));
        }
        else
        {
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addRewardsT", type + "", "OnGetCanGiveRewardResult");
            }
        }
    }

    IEnumerator TestCanGiveReward(int type)
    {
        WWWForm form = new WWWForm();
        form.AddField("app_id", GameDataManager.getVali(G_DataType.APPID));
        form.AddField("data", ItemManager.instance.GetItemDataString());
        form.AddField("uid", testUID);
        form.AddField("type", type);

        WWW www = new WWW("http://users.example:8100/bigbear/addRewards?", form);
        yield return www;

        if (www != null)
        {
            OnGetCanGiveRewardResult(www.text);
        }
        else
        {
            OnGetCanGiveRewardResult("");
        }
    }

    /// <summary>
    /// Reports true only for status 1 and data 1, decoded with MiniJSON. An empty reply, other
    /// values, missing keys or a parse error report false. A callback cleared by
    /// CancelGetCanGiveReward is skipped.
    /// </summary>
    private void OnGetCanGiveRewardResult(string dataStr)
    {
        Debug.Log("OnGetCanGiveRewardResult : " + dataStr);
        try
        {
            if (string.IsNullOrEmpty(dataStr))
            {
                if (_canGiveRewardResult != null)
                {
                    _canGiveRewardResult(false);
                }
                return;
            }
            Dictionary<string, object> result = MiniJSON.Json.Deserialize(dataStr) as Dictionary<string, object>;
            int status = 0;
            int datanum = 0;
            if (result != null)
            {
                if (result.ContainsKey("status"))
                {
                    status = int.Parse(result["status"].ToString());
                }
                if (result.ContainsKey("data"))
                {
                    datanum = int.Parse(result["data"].ToString());
                }
            }
            if (_canGiveRewardResult != null)
            {
                if (datanum == 1 && status == 1)
                {
                    _canGiveRewardResult(true);
                }
                else
                {
                    _canGiveRewardResult(false);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("解析客户端是否可以发送实物奖励时发生错误 ： " + e.Message);
            if (_canGiveRewardResult != null)
            {
                _canGiveRewardResult(false);
            }
        }
    }

    public void CancelGetCanGiveReward()
    {
        // Drops the callback, so a reply that arrives later reaches no one.
        _canGiveRewardResult = null;
    }
    #endregion

    #region lottery
    /// <summary>
    /// 显示抽奖界面
    /// </summary>
    public void ShowLotteryPage()
    {
        if (mJavaClass != null)
        {
            // Passes the current crystal count and coin count.
            mJavaClass.CallStatic("showLotteryPage", ItemManager.instance.GetItem(ItemID.CRYSTEM).Count, ItemManager.instance.GetItem(ItemID.COINS).Count);
        }
    }

    private void discountForLottery(string data)
    {
        // Handles the payment as discount does, then reopens the lottery page whether or not the
        // payment succeeded.
        DealDiscount(data, delegate(bool result, int param1, int param2)
        {
            OnPayResult(result, param1, param2);
            ShowLotteryPage();
        }
        );
    }

    #endregion

    #region common method

    /// <summary>
    /// Holds one callback per method key. A new call with the same key replaces it, and entries are
    /// not removed after use.
    /// </summary>
    Dictionary<string, CallBack_Void_S> callbacks = new Dictionary<string, CallBack_Void_S>();

    public void CallCommonMethod(string methodKey, Dictionary<string, string> param, CallBack_Void_S callback)
    {
        // The callback is stored even without the Java class, in which case it is never called. A
        // null param sends an empty string.
        callbacks[methodKey] = callback;
        string ret = "";
        if (param != null)
        {
            ret = MiniJSON.Json.Serialize(param);
        }
        if (Application.isEditor)
        {
            Debug.Log("调用SDK方法 :" + methodKey + "(" + ret + ")");
        }

        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("commonMethodT", methodKey, ret, "CallCommonMethodCallback");
        }
    }

    private void CallCommonMethodCallback(string param)
    {
        // Replies must be JSON objects whose "name" matches the methodKey used in
        // CallCommonMethod, and the whole raw reply goes to that callback; for example,
        // {"name":"foo","ok":1} calls callbacks["foo"]. Unknown names and parse errors are
        // ignored.
        if (param == null || string.IsNullOrEmpty(param))
        {
            return;
        }
        try
        {
            Dictionary<string, object> paramDict = MiniJSON.Json.Deserialize(param) as Dictionary<string, object>;
            if (paramDict != null && paramDict.ContainsKey("name"))
            {
                string key = paramDict["name"].ToString();
                if (callbacks.ContainsKey(key))
                {
                    if (callbacks[key] != null)
                    {
                        callbacks[key](param);
                    }
                }
            }
        }
        catch
        {

        }
    }

    #endregion

    #endregion
}
