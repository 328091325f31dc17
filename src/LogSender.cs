/*
 * Collects gameplay and payment events and reports them as analytics logs through one of two
 * Android bridges. Initialize wires the component to payment results and game events, asks the SDK
 * for per-type on/off flags, and picks the bridge to use. When useNewSDK() is true, each send
 * method starts a typed log with InitLog, fills it field by field through CallMethod and finishes
 * it with SendLog on mLogJavaCls. Otherwise it builds a LitJson object and hands the serialized
 * string to addRechargeLogT on mJavaClass. Consume and charge logs read the static curPayLog,
 * which callers must fill through SaveIntentPayInfo before the send.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;


public class LogSender : MonoBehaviour
{
    /// <summary>
    /// Default flag payload of seven flags, all on; onGotInitLog uses it only when the incoming
    /// data is null or empty.
    /// </summary>
    private string initStr_editor = "{\"status\":1,\"data\":[1,1,1,1,1,1,1]}";

    // 日志发送开关 1、死亡日志 2、消费日志 3、计费日志 4、计费失败日志 5、产出日志 6、临时日志 7、点击日志
    private int[] logsFlag;

    /// <summary>
    /// Static, so SaveIntentPayInfo can fill it without an instance; every LogSender shares the
    /// same pending intent record.
    /// </summary>
    private static PayLogInfo curPayLog = new PayLogInfo();
    private AldeniaManager aldeniaManager;
    /// <summary>
    /// Bridge for the JSON-string path; it comes from the SDK and may be null, in which case JSON
    /// logs are built and logged locally but not sent.
    /// </summary>
    private AndroidJavaClass mJavaClass = null;
    /// <summary>
    /// Bridge for the field-by-field path; it is created only when the new SDK is in use and the
    /// app runs on Android, and InitLog, SendLog and CallMethod all do nothing while it is null.
    /// </summary>
    private AndroidJavaClass mLogJavaCls = null;

    /// <summary>
    /// Call once before any send method, because they all read aldeniaManager and would fail while
    /// it is unset.
    /// </summary>
    public void Initialize() {
        aldeniaManager = AldeniaManager.instance;
        Debug.Log("aldeniaManager.aldeniaSDK.isNewSDK=" + aldeniaManager.aldeniaSDK.useNewSDK());
        // Asks for the flag array asynchronously; until onGotInitLog fills logsFlag, each send
        // method applies its own rule for a null flag array.
        aldeniaManager.aldeniaSDK.initLogFlag(onGotInitLog);
        // These three subscriptions are removed in OnDestroy; keeping the names identical there is
        // what lets the unsubscribe match.
        PaymentManager.instance.onPayResult += OnPayResult;
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountListener);
        GameEventDispatcher.addListener("G_StartGameEvent", OnStartGameListener);


        mJavaClass = aldeniaManager.aldeniaSDK.GetSDKJavaClass();
        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                mLogJavaCls = new AndroidJavaClass("com.aldenia.gamecenter.sdk.offline.api.LogAPI");
                Debug.Log("mLogJavaCls:" + mLogJavaCls);
            }
            
        }
        
    }

    void OnDestroy()
    {
        PaymentManager.instance.onPayResult -= OnPayResult;
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountListener);
        GameEventDispatcher.removeListener("G_StartGameEvent", OnStartGameListener);
    }
    public void onGotInitLog(string data)
    {
        // An empty reply leaves logsFlag as it was, for example still null if no earlier reply
        // arrived.
        if (data.Length == 0) return;
        string resultStr = initStr_editor;
        if (!string.IsNullOrEmpty(data)) resultStr = data;
        Debug.Log("onGotInitLog:" + resultStr + "_" + data);
        // Parsing happens outside the try, so malformed JSON throws to the SDK callback; only
        // errors while reading fields are swallowed below.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(resultStr);
        try {
            // Flags are kept only when status is "1". For example, {"status":1,"data":[1,0,1]}
            // gives logsFlag {1,0,1}, so consume logs (id 2) are skipped.
            if (jd["status"].ToString() == "1")
            {
                if (jd["data"].IsArray)
                {
                    LitJson.JsonData jdata = jd["data"];
                    // The array is allocated before the loop, so if an element fails int.Parse,
                    // the catch returns with the earlier slots filled and the rest left at 0,
                    // which reads as off.
                    logsFlag = new int[jdata.Count];
                    for (int i = 0; i < jdata.Count; i++)
                    {
                        logsFlag[i] = int.Parse(jdata[i].ToString());
                    }
                }
            }

        }
        catch (Exception) {
            return;
        }

       
    }

    /// <summary>
    /// 发送玩家成功/死亡的日志信息
    /// </summary>
    public void sendPlayLog(bool isSuccess = false)
    {
        // Every send method except SendPageLog checks connectivity first and drops the log
        // silently when offline.
        if (!IsHaveInternet) return;
        Dictionary<int, Item> costItems = GameDataManager.getCostItems();

        // Each consumed item becomes "itemId_count". For example, two entries (101,3) and (102,1)
        // give ["101_3","102_1"], later serialized as a JSON array string.
        string[] items = new string[] { };
        if (costItems != null && costItems.Count > 0)
        {
            int index = 0;
            items = new string[costItems.Count];
            foreach (int key in costItems.Keys)
            {
                items[index] = costItems[key].itemId + "_" + costItems[key].Count;
                index++;
            }
        }
        int logId = 1;
        // Log id n is enabled by logsFlag[n-1] == 1. For the death log, a null array means
        // enabled, so logs are sent before flags arrive.
        if (logsFlag != null && logsFlag[logId - 1] != 1) return;

        int petId = -1;
        int heroId = GameDataManager.getCurrentRoleId();
        int riderId = -1;
        // The pet id is reported only while riding; otherwise it stays -1 in the HeroID string.
        if (GameDataManager.getVali(G_DataType.S_IS_RIDING) > 0)
        {
            petId = GameDataManager.getVali(G_DataType.S_SRC_PET_ID);
        }
        riderId = GameDataManager.getCurrentPetId();
        string deadRoadName = GameDataManager.getValstr(G_DataType.S_LEVEL_NAME);
        // Falls back to the numeric current level id when no level name is stored.
        if (string.IsNullOrEmpty(deadRoadName))
        {
            deadRoadName = GameDataManager.getVali(G_DataType.S_CURRENT_LEVELID).ToString();
        }
        int revieveCount = GameDataManager.getVali(G_DataType.S_BUY_RELIVE_COUNT);

        int bikeId = GameDataManager.getCurrentRiderId();
        int snowboardId = GameDataManager.getCurrentSnowboardId();

        string log = "";

        Debug.Log("游戏星级：" + GameDataManager.getVali(G_DataType.S_GAME_STAR));

        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            // New-SDK protocol: InitLog opens a log of the given type, each setter fills one
            // field, and SendLog submits it; setters called outside this pair have no log to fill.
            InitLog(SDKLogType.死亡日志);
            CallMethod("setDeathHeroId", ParseHeroId(true));
            CallMethod("setDeathScore", (int)GameDataManager.getVali(G_DataType.S_SCORE, false));
            CallMethod("setDeathGameStar", GameDataManager.getVali(G_DataType.S_GAME_STAR, false));
            CallMethod("setDeathCoinCollection", (int)GameDataManager.getVali(G_DataType.S_COIN));
            int distance = 0;
            // A positive RunDistance wins; otherwise the stored D_DISTANCE value is used,
            // truncated to int.
            if (DynamicData.RunDistance > 0)
            {
                distance = (int) DynamicData.RunDistance;
            }
            else 
            {
                distance = (int)GameDataManager.getValf(G_DataType.D_DISTANCE);
            }
            CallMethod("setDeathDistance", distance);
            CallMethod("setDeathRoadName", (int)GameDataManager.getVali(G_DataType.S_CURRENT_LEVELID));
            CallMethod("setDeathRevieveCount", (int)GameDataManager.getVali(G_DataType.S_BUY_RELIVE_COUNT));
            CallMethod("setDeathItemCosts", LitJson.JsonMapper.ToJson(items));
            CallMethod("setDeathDiamondNum", (int)ItemManager.instance.GetItem(ItemID.DAIMONDS).Count);
            CallMethod("setDeathResult", isSuccess ? 1 : 0);
            CallMethod("setDeathItems", ItemManager.instance.GetItemDataString());
            CallMethod("setDeathGameTime", (int)DynamicData.RunTime);
            CallMethod("setDeathPath", (int)GameDataManager.getVali(G_DataType.S6PATH));
            SendLog(SDKLogType.死亡日志);
        }
        else
        {
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["logid"] = logId;
            // Five ids joined by underscores. For example, hero 3, not riding, pet 7, bike 0,
            // board 12 gives "3_-1_7_0_12".
            jd["HeroID"] = heroId + "_" + petId + "_" + riderId + "_" + bikeId + "_" + snowboardId;//主角ID + "_" + 宠物ID + "_" + 骑乘ID + "_" + 滑板装备ID
            jd["score"] = (int)GameDataManager.getVali(G_DataType.S_SCORE, false);
            jd["gameStar"] = GameDataManager.getVali(G_DataType.S_GAME_STAR, false);

            jd["coinCollection"] = (int)GameDataManager.getVali(G_DataType.S_COIN);
            if (DynamicData.RunDistance > 0)
            {
                jd["distance"] = (int) DynamicData.RunDistance;
            }
            else
            {
                jd["distance"] = (int) GameDataManager.getValf(G_DataType.D_DISTANCE);
            }            
            jd["deadRoadName"] = deadRoadName;
            jd["revieveCount"] = revieveCount;
            jd["itemCosts"] = LitJson.JsonMapper.ToJson(items);
            jd["device"] = SystemInfo.deviceModel.ToString();
            jd["diamondNum"] = (int)ItemManager.instance.GetItem(ItemID.DAIMONDS).Count;
            jd["result"] = isSuccess ? 1 : 0;
            jd["items"] = ItemManager.instance.GetItemDataString();
            jd["gameTime"] = (int)DynamicData.RunTime;
            jd["playerLevel"] = PlayerUtils.GetInt("player_level____", 0);
            jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);
            jd["path"] = GameDataManager.getVali(G_DataType.S6PATH);
            log = LitJson.JsonMapper.ToJson(jd);
            Debug.Log("sendPlayLog:" + log);
            WriteToScreen("发送了死亡日志：" + log);
            if (mJavaClass != null)
            {
                // addRechargeLogT carries every JSON log type; the logid field inside the JSON is
                // what distinguishes them.
                mJavaClass.CallStatic("addRechargeLogT", log, "");
            }
        }

    }

    /// <summary>
    /// 发送玩家消费日志
    /// </summary>
    public void sendConsumeLog(int cost, int costItemId, int itemId = -1)
    {
        if (!IsHaveInternet) return;
        int logId = 2;
        if (logsFlag != null && logsFlag[logId - 1] != 1)
        {
            return;
        }
        // When the caller gives no item id (zero or negative), the item from the last
        // SaveIntentPayInfo is used instead.
        if (itemId <= 0 && curPayLog != null) itemId = curPayLog.itemId;
        string jsonStr = "";
        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            InitLog(SDKLogType.消费日志);
            CallMethod("setConsumeHeroId", ParseHeroId(false));
            CallMethod("setConsumeCardNum", costItemId);
            CallMethod("setConsumeItemId", itemId);
            // CurLevel is -9999 outside a run, so a purchase made from menus reports that value as
            // the distance.
            CallMethod("setConsumeDistance", CurLevel);
            CallMethod("setConsumeDiamondNum", cost);
            CallMethod("setConsumePath", (int)(curPayLog == null ? PayPos.None : curPayLog.path));
            CallMethod("setConsumeMaxLevel", MaxLevel);
            
            
            SendLog(SDKLogType.消费日志);
        }
        else
        {
            
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["logid"] = logId;
            // getExtraData also records this intent as the last one sent, so it feeds the
            // repeated-intent warning on the next consume or charge log.
            jd["HeroID"] = getExtraData();
            jd["itemId"] = itemId;
            jd["distance"] = RankManager.instance.highestDistance;
            jd["diamondNum"] = cost;
            jd["path"] = (int)(curPayLog == null ? PayPos.None : curPayLog.path);
            jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);

            jsonStr = LitJson.JsonMapper.ToJson(jd);
            Debug.Log("sendConsumeLog:" + jsonStr);
            WriteToScreen("发送了消费日志：" + jsonStr);
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addRechargeLogT", jsonStr, "");
            }
        }
    }

    /// <summary>
    /// 发送计费日志
    /// </summary>
    public void sendPaymentLog(int chargeId)
    {
        if (!IsHaveInternet) return;
        // No flag check here: charge logs are sent whenever online, and the whole body, including
        // the pay call, runs inside the try.
        try
        {
            chargeConfig config = PaymentManager.instance.getChargeItem(chargeId);
            if (config != null)
            {
                // Reports the purchase to the SDK manager's pay method before any logging, using
                // the configured money, count and description.
                SDKManager.instance.sdkInstance.pay((int)config.money, config.count, config.desc, 1);
            }
            // The config is fetched again here; when none exists for chargeId, reading money
            // throws, and the catch below logs the message without sending a log.
            float money = PaymentManager.instance.getChargeItem(chargeId).money;
            ChargeItemContent content = PaymentManager.instance.getNearChargeItemContent();
            string log = "";

            if (aldeniaManager.aldeniaSDK.useNewSDK())
            {
                InitLog(SDKLogType.计费日志);
                CallMethod("setChargeId", chargeId);
                CallMethod("setChargeHeroId", ParseHeroId(false));
                CallMethod("setChargeMoney", money);
                CallMethod("setChargeLevel", CurLevel);
                CallMethod("setChargePath", (int)(curPayLog == null ? PayPos.None : curPayLog.path));
                CallMethod("setChargeMaxLevel", MaxLevel);
                SendLog(SDKLogType.计费日志);
                // Returns after the SDK log so that only one of the two paths ever runs.
                return;
            }
            else
            {
                LitJson.JsonData jd = new LitJson.JsonData();
                jd["logid"] = 3;
                jd["chargeId"] = chargeId;
                jd["HeroID"] = getExtraData();
                jd["distance"] = RankManager.instance.highestDistance;
                jd["money"] = money;
                jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);
                jd["level"] = MaxLevel;
                jd["path"] = (int)(curPayLog == null ? PayPos.None : curPayLog.path);
                log = LitJson.JsonMapper.ToJson(jd);
                Debug.Log("sendPaymentLog:" + log);
                WriteToScreen("发送了计费日志：" + log);
                if (mJavaClass != null)
                {
                    mJavaClass.CallStatic("addRechargeLogT", log, "");
                }
            }

        }
        catch (Exception ex)
        {
            Debug.Log("sendPaymentLog Exception ====" + ex.Message);
        }
    }


    /// <summary>
    /// 发送计费失败日志
    /// </summary>
    public void sendPaymentFailLog(int chargeId)
    {
        if (!IsHaveInternet) return;
        int logId = 4;
        // Unlike the death and consume logs, a null flag array disables this log, so payment
        // failures are not logged until flags arrive.
        if (logsFlag == null || logsFlag[logId - 1] != 1)
        {
            return;
        }
        chargeConfig config = PaymentManager.instance.getChargeItem(chargeId);
        float money = 0;
        // An unknown chargeId still produces a log, with money reported as 0.
        if (config != null)
        {
            money = config.money;
        }
        string log = "";

        LitJson.JsonData jd = new LitJson.JsonData();
        jd["logid"] = logId;
        jd["chargeId"] = chargeId;
        jd["HeroID"] = getExtraData();
        jd["money"] = money;

        jd["path"] = (int)(curPayLog == null ? PayPos.None : curPayLog.path);
        jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);
        log = LitJson.JsonMapper.ToJson(jd);
        Debug.Log("sendChargeFailLog:" + log);
        if (mJavaClass != null)
        {
            mJavaClass.CallStatic("addRechargeLogT", log, "");
        }
    }

    /// <summary>
    /// Wraps a single item in a list so both overloads share one path.
    /// </summary>
    public void SendCollectInfo(Item item, int type)
    {
        List<Item> items = new List<Item>();
        items.Add(item);
        SendCollectInfo(items, type);
    }

    public void SendTmpLog(int type, int level, int getPetId, List<Item> items = null)
    {
        if (!IsHaveInternet) return;
        int logId = 6;
        // The length check keeps index 5 in range when the flag reply has fewer than six entries;
        // a short array means this log is off.
        if (logsFlag == null || logsFlag.Length < 6 || logsFlag[logId - 1] != 1)
        {
            return;
        }
        int petId = -1;
        int heroId = GameDataManager.getCurrentRoleId();
        int riderId = -1;
        if (GameDataManager.getVali(G_DataType.S_IS_RIDING) > 0)
        {
            petId = GameDataManager.getVali(G_DataType.S_SRC_PET_ID);
        }
        riderId = GameDataManager.getCurrentPetId();
        string deadRoadName = GameDataManager.getValstr(G_DataType.S_LEVEL_NAME);
        if (string.IsNullOrEmpty(deadRoadName))
        {
            deadRoadName = GameDataManager.getVali(G_DataType.S_CURRENT_LEVELID).ToString();
        }
        int revieveCount = GameDataManager.getVali(G_DataType.S_BUY_RELIVE_COUNT);

        Item item;
        string getItems = "";
        if (items != null)
        {
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                item = items[i];
                // Items are joined as "id_count," with a trailing comma. For example, (101,3) and
                // (102,1) give "101_3,102_1,".
                getItems += item.itemId + "_" + item.Count + ",";
            }
        }

        int bikeId = GameDataManager.getCurrentRiderId();
        int snowboardId = GameDataManager.getCurrentSnowboardId();

        string log = "";

        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            InitLog(SDKLogType.临时日志);
            CallMethod("setSnapHeroId", ParseHeroId(true));
            CallMethod("setSnapItems", getItems);
            CallMethod("setSnapType", type);
            CallMethod("setSnapLevel", level);
            // The new-SDK path reports the current pet id, held in riderId, as text; the JSON path
            // below reports the getPetId argument instead.
            CallMethod("setSnapPetId", "" + riderId);
            SendLog(SDKLogType.临时日志);
            return;
        }
        else
        {
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["logid"] = logId;
            jd["HeroID"] = heroId + "_" + petId + "_" + riderId + "_" + bikeId + "_" + snowboardId;//主角ID + "_" + 宠物ID + "_" + 骑乘ID + "_" + 滑板装备ID
            jd["items"] = getItems;
            jd["type"] = type;

            jd["level"] = level;
            jd["petId"] = getPetId;
            jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);

            log = LitJson.JsonMapper.ToJson(jd);
            Debug.Log("SendTmpLog:" + log);
            WriteToScreen("发送了临时日志：" + log);
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addRechargeLogT", log, "");
            }
            
        }

    }

    /// <summary>
    /// Records a click: page true maps to GAME_PAGE and false to MENU_PAGE, and uniqueId names the
    /// clicked element.
    /// </summary>
    public void SendDebugLog(bool page, int uniqueId, string param = "")
    {
        if (!IsHaveInternet) return;
        int logId = 7;
        if (logsFlag == null || logsFlag.Length < 7 || logsFlag[logId - 1] != 1)
        {
            return;
        }
        int petId = -1;
        int heroId = GameDataManager.getCurrentRoleId();
        int riderId = -1;
        if (GameDataManager.getVali(G_DataType.S_IS_RIDING) > 0)
        {
            petId = GameDataManager.getVali(G_DataType.S_SRC_PET_ID);
        }
        riderId = GameDataManager.getCurrentPetId();

        int bikeId = GameDataManager.getCurrentRiderId();
        int snowboardId = GameDataManager.getCurrentSnowboardId();

        string log = "";

        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            InitLog(SDKLogType.点击日志);
            CallMethod("setClickHeroId", ParseHeroId(true));
            CallMethod("setClickId", uniqueId);
            CallMethod("setClickPage", page ? (int)DebugLogPage.GAME_PAGE : (int)DebugLogPage.MENU_PAGE);
            CallMethod("setClickParam", param);
            SendLog(SDKLogType.点击日志);
            return;
        }
        else
        {
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["logid"] = logId;
            jd["HeroID"] = heroId + "_" + petId + "_" + riderId + "_" + bikeId + "_" + snowboardId;//主角ID + "_" + 宠物ID + "_" + 骑乘ID + "_" + 滑板装备ID
            jd["page"] = page ? (int)DebugLogPage.GAME_PAGE : (int)DebugLogPage.MENU_PAGE;
            jd["id"] = uniqueId;
            // The param key is added only when a value is given, so an empty string leaves it out
            // entirely.
            if (!string.IsNullOrEmpty(param))
            {
                jd["param"] = param;//如果是点击道具日志，记录道具类型ID
            }
            log = LitJson.JsonMapper.ToJson(jd);
            Debug.Log("SendDebugLog:" + log);
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addRechargeLogT", log, "");
            }
        }

    }

    /// <summary>
    /// Only the new SDK receives page jumps: no flag, connectivity check or JSON path exists here,
    /// and isPage maps to page type 1, false to 2.
    /// </summary>
    public void SendPageLog(bool isPage,string from, string to, string mark = "")
    {
        Debug.Log("发送界面跳转日志 ： "+from+"__"+to +"__"+mark);
        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            InitLog(SDKLogType.页面跳转日志);
            CallMethod("setPageType", isPage ? 1 : 2);
            CallMethod("setPageFrom", from);
            CallMethod("setPageTo", to);
            CallMethod("setPageRemark", mark);
            SendLog(SDKLogType.页面跳转日志);
        }
    }

    /// <summary>
    /// 发送收集信息
    /// </summary>
    public void SendCollectInfo(List<Item> items, int type)
    {
        if (!IsHaveInternet) return;
        int logId = 5;
        // A null array allows the log, and an array shorter than five entries disables it.
        if (logsFlag != null && (logsFlag.Length < logId || logsFlag[logId - 1] != 1))
        {
            return;
        }

        // The items list must not be null here, unlike in SendTmpLog where null means no items.
        int count = items.Count;
        Item item;
        string getItems = "";
        for (int i = 0; i < count; i++)
        {
            item = items[i];
            getItems += item.itemId + "_" + item.Count + ",";
        }
        string log = "";
        if (aldeniaManager.aldeniaSDK.useNewSDK())
        {
            InitLog(SDKLogType.产出日志);
            CallMethod("setOutPutType", type);
            CallMethod("setOutPutItems", getItems);
            CallMethod("setOutPutGamemode", GameDataManager.getVali(G_DataType.S_GAME_MODE));
            
            SendLog(SDKLogType.产出日志);
            return;
        }
        else
        {
            LitJson.JsonData jd = new LitJson.JsonData();
            jd["logid"] = logId;
            jd["type"] = type;
            jd["items"] = getItems;
            jd["gamemode"] = GameDataManager.getVali(G_DataType.S_GAME_MODE);

            log = LitJson.JsonMapper.ToJson(jd);
            Debug.Log("SendCollectInfo:" + log);
            WriteToScreen("发送了收集日志：" + log);
            if (mJavaClass != null)
            {
                mJavaClass.CallStatic("addRechargeLogT", log, "");
            }
        }


    }

    /// <summary>
    /// Reads through aldeniaManager, so it needs Initialize to have run first.
    /// </summary>
    bool IsHaveInternet
    {
        get
        {
            return aldeniaManager.aldeniaSDK.IsHaveInternet;
        }
    }


    /// <summary>
    /// Joins the pending intent into "type_itemId_level_pos_gameMode_levelId[_extra]". For example,
    /// type 2, item 5, level 3, pos 1, mode 0 and level 12 give "2_5_3_1_0_12". It returns "" if
    /// anything throws.
    /// </summary>
    private string getExtraData()
    {
        string extra;
        try
        {
            if (curPayLog == null)
            {
                Debug.LogError("没有设置当前消费/重新信息的目的");
                return "";
            }
            extra = curPayLog.type + "_" + curPayLog.itemId + "_" + curPayLog.level + "_" + curPayLog.pos + "_" + GameDataManager.getVali(G_DataType.S_GAME_MODE)
                + "_" + GameDataManager.getVali(G_DataType.S_CURRENT_LEVELID);
            if (!string.IsNullOrEmpty(curPayLog.extra))
                extra += "_" + curPayLog.extra;
            // Compares against the previous send only when more than 0.1 s has passed, and logs an
            // error when every intent field is unchanged, which suggests SaveIntentPayInfo was not
            // called for this send.
            if (lastPayInfo != null && Time.realtimeSinceStartup - lastTime > 0.1f)
            {
                if (lastPayInfo != null &&
                lastPayInfo.type == curPayLog.type &&
                lastPayInfo.itemId == curPayLog.itemId &&
                lastPayInfo.level == curPayLog.level &&
                lastPayInfo.pos == curPayLog.pos &&
                lastPayInfo.extra.Equals(curPayLog.extra) &&
                lastPayInfo.time == curPayLog.time &&
                lastPayInfo.path == curPayLog.path)
                {
                    Debug.LogError("Current log-info equal with last , Are you sure have call SaveIntentPayInfo for this SendLog , please check your code ! ");
                }

            }
            // Each call stores a copy of the current intent and the time, so the next comparison
            // is against this send.
            lastTime = Time.realtimeSinceStartup;
            lastPayInfo = PayLogInfo.copy(curPayLog);

        }
        catch
        {
            Debug.LogError("解析玩家消费/计费信息的时候报错了！！~");
            return "";
        }
        return extra;
    }

    /// <summary>
    /// Time of the last getExtraData call in seconds since startup, paired with lastPayInfo for the
    /// repeated-intent check.
    /// </summary>
    float lastTime = 0;

    //开始发送日志前需要保存计费 or 消费需要上传的数据 再开始执行发送日志的逻辑
    //需要保存的信息包括  type,itemId,level,pos,path,[extra]
    public static void SaveIntentPayInfo(PayReason reason, int itemId, int itemLevel, int param2, PayPos path, string extra = "")
    {
        curPayLog.type = (int)reason;
        curPayLog.itemId = itemId;
        curPayLog.level = itemLevel;
        curPayLog.pos = param2;
        curPayLog.extra = extra;
        curPayLog.path = path;
        curPayLog.time = (int)Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Returns the current pending intent, the same object SaveIntentPayInfo writes, not the copy
    /// kept in lastPayInfo.
    /// </summary>
    public PayLogInfo LastPayInfo { 
        get {
            return curPayLog;
        }
    }
    /// <summary>
    /// Snapshot of the intent as of the previous getExtraData call; it stays null until the first
    /// call.
    /// </summary>
    PayLogInfo lastPayInfo;
    int logCount = 0;

    public void sendCurrencyCostLog(int itemID, float distance = -1)
    {

    }

    /// <summary>
    /// resultCode 1 routes to the charge log; any other value routes to the charge-failure log for
    /// the same chargeId.
    /// </summary>
    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        // 1 成功 其它 失败
        if (resultCode == 1)
        {
            sendPaymentLog(chargeId);
        }
        else
        {
            sendPaymentFailLog(chargeId);
        }
    }
    public void OnItemCountListener(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        // Only events flagged for logging, that consume items, and that concern diamonds or golds
        // produce a consume log.
        if (!e.needSendLog) return;
        if (e.isConsume)
        {
            if (e.itemId == ItemID.DAIMONDS || e.itemId == ItemID.GOLDS)
            {
                // The count is negated into a cost, so an event with nums -30 yields cost 30.
                sendConsumeLog(-e.nums, (int)e.itemId);
            }
        }
    }

    private void OnStartGameListener(object sender, GameEvent evt)
    {
        G_StartGameEvent e = (G_StartGameEvent)evt;
        // Each game start is reported as a menu-page click with the fixed id 999 and the level id
        // as its parameter.
        SendDebugLog(false, 999, "" + e.curLevelId);
    }

    private void WriteToScreen(string message)
    {
    }

    #region 海外SDK
    /// <summary>
    /// 海外页面跳转日志
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="mark"></param>
    private void OnPageChangeEvent(string from, string to, string mark)
    {
        // Forwards with isPage true, so these jumps are logged as page type 1.
        SendPageLog(true, from, to, mark);
    }

    private void InitLog(SDKLogType type)
    {
        if (mLogJavaCls != null)
            mLogJavaCls.CallStatic("initLogT", (int)type);
    }

    private void SendLog(SDKLogType type)
    {
        if (mLogJavaCls != null)
        {
            // The second argument names the callback method, OnSendLogResult, for the bridge to
            // report back to.
            mLogJavaCls.CallStatic("sendLogT", (int)type, "OnSendLogResult");
        }
    }

    private void OnSendLogResult(string result)
    {
    }

    /// <summary>
    /// Builds the hero descriptor for SDK logs. During play it joins nine values, for example
    /// "3_5_7_2_-1_-1_12_4_0" for role 3 at level 5, pet 7 at level 2, no horse, riding item 12 at
    /// level 4, mode 0. Outside play it describes the pending purchase intent instead.
    /// </summary>
    string ParseHeroId(bool isGaming)
    {
        if (isGaming)
        {
            int riderId = GameDataManager.getCurrentRiderId();
            int bikeId = GameDataManager.getCurrentSnowboardId();

            int bikeControl = -1;
            int roleId = GameDataManager.getCurrentRoleId();
            int petId = -1;
            //赛马id
            bikeControl = GameDataManager.getVali(G_DataType.S_SRC_PET_ID);

            petId = GameDataManager.getCurrentPetId();
            // The role item is looked up unconditionally, unlike the pet, riding, horse and board
            // lookups below, which run only for positive ids.
            int roleLv = ItemManager.instance.GetItem(roleId).Level;
            int petLv = -1;
            int snowbardLv = -1;
            int ridingLv = -1;
            int horseLv = -1;
            if (petId > 0)
            {
                petLv = ItemManager.instance.GetItem(petId).Level;
            }
            if (riderId > 0)
            {
                ridingLv = ItemManager.instance.GetItem(riderId).Level;
            }
            if (bikeControl > 0)
            {
                horseLv = ItemManager.instance.GetItem(bikeControl).Level;
            }
            if (bikeId > 0)
            {
                snowbardLv = ItemManager.instance.GetItem(bikeId).Level;
            }
            //修改BUG记录QA回复ID 记录游戏中滑板装备也记录上
            if (bikeId > 0 && riderId <= 0)
            {
                riderId = bikeId;
                ridingLv = snowbardLv;
            }

            return roleId + "_" + roleLv + "_" + petId + "_" + petLv + "_" + bikeControl + "_" + horseLv + "_" + riderId + "_" + ridingLv + "_" + GameDataManager.getVali(G_DataType.S_GAME_MODE);
        }
        else
        {
            if (curPayLog == null)
            {
                Debug.LogError("没有设置当前消费/重新信息的目的");
                return "";
            }

            // The two fixed zeros fill the slots where getExtraData places pos and level id,
            // keeping six underscore-separated fields.
            string heroStr = curPayLog.type + "_" + curPayLog.itemId + "_" + curPayLog.level
                + "_" + 0 + "_" + 0 + "_" + GameDataManager.getVali(G_DataType.S_GAME_MODE);
            return heroStr;
        }
    }
    /// <summary>
    /// Returns -1 when no LEVEL_PASSED item exists and 0 when level mode was never entered;
    /// otherwise it returns passed levels plus one, so 4 passed gives 5.
    /// </summary>
    int MaxLevel
    {
        get
        {
            int maxLevel = -1;
            if (ItemManager.instance.GetItem(ItemID.LEVEL_PASSED) == null)
                return maxLevel;

            maxLevel = 0;
            if (GameDataManager.HasEnterLevelMode)
            {
                maxLevel = ItemManager.instance.GetItem(ItemID.LEVEL_PASSED).Count + 1;
            }
            
            return maxLevel;
        }
    }

    /// <summary>
    /// Returns the current level id during a run and the marker -9999 at any other time.
    /// </summary>
    int CurLevel
    {
        get
        {
            if (GameDataManager.CurrentGaming)
            {
                return GameDataManager.getVali(G_DataType.S_CURRENT_LEVELID);
            }
            return -9999;
        }
    }

    /// <summary>
    /// The three overloads differ only in the Java argument type. Each catches and logs a failure
    /// so the remaining setters and the SendLog still run.
    /// </summary>
    void CallMethod(string method, string param)
    {
        if (mLogJavaCls != null)
        {
            try
            {
                mLogJavaCls.CallStatic(method, param);
            
            }
            catch (Exception e)
            {
                Debug.LogError("调用日志方法(string) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));
            }
        }
    }


    void CallMethod(string method, int param)
    {
        if (mLogJavaCls != null)
        {
            try
            {
                mLogJavaCls.CallStatic(method, param);
            }
            catch (Exception e)
            {
                Debug.LogError("调用日志方法(int) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));
            }
        }
    }

    void CallMethod(string method, float param)
    {
        if (mLogJavaCls != null)
        {
            try
            {
                mLogJavaCls.CallStatic(method, param);
            }
            catch (Exception e)
            {
                Debug.LogError("调用日志方法(float) :: " + method + " 发生了错误。" + (e == null ? "" : e.Message));
            }
        }
    }
    #endregion 海外SDK
}
