/*
 * Picks a charge point for a purchase, starts the platform payment through PaymentSDK, and records
 * the result. Two config files are loaded and indexed: item charge rows, parsed into ChargeItem
 * lists and keyed by row id, type and tag, and price rows keyed by chargeId. A purchase call goes
 * through findNearestChargeItem or a tag lookup, which stores the chosen row and entry in curItem
 * and curInfo, and then calls StartPayment. OnPayHandleResult later reads those same fields, so
 * only one payment can be pending at a time. Awake must run before Start, because Start loads the
 * configs, then the pay log, and then subscribes to the result event.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
/// <summary>
/// 充值接口，基于功能接口上
/// 1：读取计费点文件，依据chargeId获取对应的数据列表
/// 2：提供功能接口
/// a:获取数量指定的物品费用列表，若有满足的列表则返回
/// b:获取数量不完全满足的数量列表，如用户需要20钻石，[20,70]表示最终获取钻石的数量范围（非范围哦）
/// c:对应支付传入物品id及数量，调用方式，最终的数量总满足传入的数量
/// d：对应开启物品，如用户需要12开罐钻石礼品，[12,30,60,180,600],调用方式，最终的数量总满足传入的数量
/// e:对应升级接口，如装扮物品，直接走升级接口返回用户点券数量，价格结果
/// 二：需要读取物品配置表，物品价格表
/// </summary>
/// <summary>
/// 支付对象
/// </summary>
[RequireComponent(typeof(PaymentSDK))]
public class PaymentManager : MonoBehaviour, OnConfirmPaymentListener
{
    /// <summary>
    /// Filled in Awake with GetComponent; the RequireComponent attribute keeps a PaymentSDK on the
    /// same GameObject.
    /// </summary>
    public PaymentSDK paymentSdk;
    /// <summary>
    /// Assigned in Awake; the static FindItemBuyMoney reaches the loaded tables through it.
    /// </summary>
    public static PaymentManager instance;
    public PublicData publicData;
    /// <summary>
    /// 充值的回调
    /// </summary>
    public event OnPayResult onPayResult
    {
        // The public event forwards to the private OnPayResult delegate, which OnPayHandleResult
        // invokes in its finally block after every result, cancel included.
        add
        {
            this.OnPayResult += value;
        }
        remove
        {
            this.OnPayResult -= value;
        }
    }

    /// <summary>
    /// Selects versioned config names before loading anything. If a config named base + "-v" + the
    /// fakerShow value exists, it replaces the base name; for example, a value of 3 gives
    /// "chargeItems-v3".
    /// </summary>
    public void Initialize()
    {
        Debug.LogError(GameDataManager.getValstr(G_DataType.fakerShow, false));

        string v = GameDataManager.getValstr(G_DataType.fakerShow,false);

        string nameA = chargesFileName + "-v" + v;
        if (FileUtil.HasCfg(nameA))
        {
            chargesFileName = nameA;
        }

        // chargesForItemFileName is public, so a value set on the component is the base that gets
        // the version suffix.
        string nameB = chargesForItemFileName + "-v" + v;
            if (FileUtil.HasCfg(nameB))
            {
                chargesForItemFileName = nameB;
            }

        // Both tables are loaded here; OnCfgUpgrade compares against these possibly suffixed names
        // when a hot update reports a file.
        ChargesForItemsConfigLoadResult();
        ChagesConfigLoadResult();

    }
    #region 可存储结构
    /// <summary>
    /// Replaced in Awake by its MD5Code encoding; the encoded value is both the pay-log config name
    /// and the file name passed to LTool in OnDestroy.
    /// </summary>
    private string FILE_NAME = "_PAY_FILE";
    //支付信息，持久化的对象
    private Dictionary<int, PayItem> mPayItems = new Dictionary<int, PayItem>();
    //当天充值对象
    private Dictionary<int, PayItem> mPayCurDayItems = new Dictionary<int, PayItem>();
    //当游戏充值对象
    private Dictionary<int, PayItem> mPayCurGameItems = new Dictionary<int, PayItem>();
    #endregion
    #region 计费点数据
    /// <summary>
    /// Keyed by ChargeItem.id, the row id, not by the chargeId inside a content entry.
    /// </summary>
    private Dictionary<int, ChargeItem> chargeIdToInfoMap = new Dictionary<int, ChargeItem>();
    /// <summary>
    /// Maps a type value to the row ids of that type in file order; ChargeType.ALL additionally
    /// collects every row.
    /// </summary>
    private Dictionary<int, List<int>> chargeTypeToChageIdMap = new Dictionary<int, List<int>>();
    /// <summary>
    /// Only the first row with a given tag is kept; later rows with the same tag are reachable by
    /// id and type only.
    /// </summary>
    private Dictionary<string, ChargeItem> tagsToChargeIdMap = new Dictionary<string, ChargeItem>();
    /// <summary>
    /// Price rows keyed by chargeId; StartPay and OnPayHandleResult read money from here with the
    /// indexer, so the chosen chargeId must exist.
    /// </summary>
    private Dictionary<int, chargeConfig> configs= new Dictionary<int, chargeConfig>();
    #endregion
    #region 充值的回调，隔离cs中直接引用j
    private OnPaymentCallBack mPaymentCallBack;
    /// <summary>
    /// When set, StartPay sends coin and diamond ITEM purchases through OnCost for confirmation
    /// instead of paying straight away.
    /// </summary>
    private OnCostCurrencyListener mCostCurrencyCallback;
    public IOSInf mIOSCallback;
    #endregion
    #region 传入的参数对象
    /// <summary>
    /// 上次付费的记录
    /// </summary>
    private LastPaymentRecord mLastRecord = new LastPaymentRecord();
    /// <summary>
    /// 计费点文案
    /// </summary>
    private string chargesFileName = "chargeItems";
    /// <summary>
    /// 计费点物品
    /// </summary>
    public string chargesForItemFileName = "item_charge";
    #endregion
    #region 接口属性对象
    /// <summary>
    /// Null until LoadPayLog runs in Start; the total getters and SavePayRecord dereference it.
    /// </summary>
    private PayInfo mPayInfo;

    private OnPayResult OnPayResult;
    /// <summary>
    /// One-shot callback. Each overload that takes a callback overwrites any pending one, and
    /// OnPayHandleResult clears it before invoking it.
    /// </summary>
    private CallBack_Void_BII payCallback;

    /// <summary>
    /// Set in StartPayment and passed back unchanged to OnPayResult subscribers with the result.
    /// </summary>
    private int requestCode;
    /// <summary>
    /// 最近一次请求的请求码
    /// </summary>
    private int currentRequestCode;
    /// <summary>
    /// 最靠近充值的物品
    /// </summary>
    private ChargeItem curItem;
    /// <summary>
    /// 最靠近充值的物品内容
    /// </summary>
    private ChargeItemContent curInfo;

    /// <summary>
    /// Invoked at the end of LoadPayLog once the record dictionaries are rebuilt.
    /// </summary>
    public static OnLoadResult onResult;
    /// <summary>
    /// Raised with true when a non-forced payment starts and with false as soon as a result
    /// arrives.
    /// </summary>
    public static OnPayEvent OnPayEvent;
    #endregion
    #region 构造体初始化,初始化充值平台，读取物品配置表，读取计费点表，初始化缓存
    /// <summary>
    /// Step logs 4 and 5 bracket the singleton assignment and SDK initialization.
    /// </summary>
    private void Awake()
    {
        if (DevieceLogManager.instance != null)
        {
            DevieceLogManager.instance.sendStepLog(4);
        }
        instance = this;
        // Encoding happens once per Awake, so any code reading FILE_NAME before Awake sees the
        // plain name.
        FILE_NAME = MD5Code.Encode(FILE_NAME);
        paymentSdk = GetComponent<PaymentSDK>();
        if (paymentSdk != null)
        {
            paymentSdk.initPaymentSDK();
        }
        else
        {
            Debug.LogError("paymentSDK Empty");
        }



        if (DevieceLogManager.instance != null)
        {
            DevieceLogManager.instance.sendStepLog(5);
        }
    }


    public void RegisterCallBack(OnPaymentCallBack OnConfirmPaymentCallBack)
    {
        this.mPaymentCallBack = OnConfirmPaymentCallBack;
    }

    public void RegisterIOSCallback(IOSInf inf)
    {
        this.mIOSCallback = inf;
    }
    public void RegisterCostCurrencyCallback(OnCostCurrencyListener callback)
    {
        this.mCostCurrencyCallback = callback;
    }
    /// <summary>
    /// The order matters: the charge tables must exist before the pay log, and the result handler
    /// reads curInfo and configs, so it is subscribed last.
    /// </summary>
    void Start()
    {
        Initialize();
        LoadPayLog();
        JavaInterface.self.OnPayResultHandle += OnPayHandleResult;
    }

    void OnDestroy()
    {
        // Unsubscribes from the static JavaInterface instance so that the destroyed component is
        // not called again.
        JavaInterface.self.OnPayResultHandle -= OnPayHandleResult;
        // Serializes the whole pay record at teardown, in addition to the FileUtil write after
        // each result.
        LTool.SerializeInfo<PayInfo>(mPayInfo, PathConfig.getFilePath(ConfigType.PATH_USER, FILE_NAME), false);
    }
    #endregion
    #region 计费点配置表热更功能支持
    /// <summary>
    /// Loads the price table and registers OnCfgUpgrade for hot updates. Existing entries are
    /// cleared only when the new list is non-empty, so a failed or empty load keeps the previous
    /// prices. A duplicate chargeId makes Dictionary.Add throw partway through.
    /// </summary>
    private void ChagesConfigLoadResult()
    {
        List<chargeConfig> configCfg = new List<chargeConfig>();
        FileUtil.loadConfig<List<chargeConfig>>(chargesFileName, ref configCfg, OnCfgUpgrade);
        if (configCfg != null && configCfg.Count > 0)
        {
            configs.Clear();
            int length = configCfg.Count;
            chargeConfig config;
            for (int index = 0; index < length; index++)
            {
                config = configCfg[index];
                config.Init();
                configs.Add(config.chargeId, config);
            }
        }
        else
        {
            Debug.LogError("加载 " + chargesFileName + "__出错，请修正");
        }

    }


    /// <summary>
    /// Routes a hot-update notification to the loader whose current file name matches; other names
    /// are ignored.
    /// </summary>
    private void  OnCfgUpgrade(string cfgName)
    {
        if (cfgName == chargesFileName)
        {
            ChagesConfigLoadResult();
        }
        else if (cfgName == chargesForItemFileName)
        {
            ChargesForItemsConfigLoadResult();
        }
    }
    /// <summary>
    /// Rebuilds the three row indexes from the item charge file. Null rows are skipped, and a
    /// duplicate row id makes chargeIdToInfoMap.Add throw. The ALL list is created on the first
    /// non-null row, so after an empty load neither ALL nor any type key exists; lookups that index
    /// chargeTypeToChageIdMap directly then throw KeyNotFoundException.
    /// </summary>
    public void ChargesForItemsConfigLoadResult()
    {
        List<ChargeItemTmp> chargeItemTmpCfg = new List<ChargeItemTmp>();
        FileUtil.loadConfig<List<ChargeItemTmp>>(chargesForItemFileName, ref chargeItemTmpCfg, OnCfgUpgrade);
        if (chargeItemTmpCfg != null && chargeItemTmpCfg.Count > 0)
        {
            int length = chargeItemTmpCfg.Count;
            chargeIdToInfoMap.Clear();
            chargeTypeToChageIdMap.Clear();
            tagsToChargeIdMap.Clear();
            ChargeItemTmp tmp;
            ChargeItem itemTmp;
            for (int index = 0; index < length; index++)
            {
                tmp = chargeItemTmpCfg[index];
                if (tmp != null)
                {
                    // Parse turns the comma and underscore content string into ChargeItemContent
                    // entries.
                    itemTmp = tmp.Parse();
                    if (!chargeTypeToChageIdMap.ContainsKey(itemTmp.type))
                    {
                        chargeTypeToChageIdMap.Add(itemTmp.type, new List<int>());
                    }
                    if (!chargeTypeToChageIdMap.ContainsKey((int)ChargeType.ALL))
                    {
                        chargeTypeToChageIdMap.Add((int)ChargeType.ALL, new List<int>());
                    }
                    if (!tagsToChargeIdMap.ContainsKey(itemTmp.tag))
                    {
                        tagsToChargeIdMap.Add(itemTmp.tag, itemTmp);
                    }
                    chargeIdToInfoMap.Add(itemTmp.id, itemTmp);
                    chargeTypeToChageIdMap[itemTmp.type].Add(itemTmp.id);
                    chargeTypeToChageIdMap[(int)ChargeType.ALL].Add(itemTmp.id);
                }
            }

        }
        else
        {
            Debug.LogError("加载 " + chargesForItemFileName + "__出错，请修正");
        }
    }


    #endregion
    #region 购买物品接口
    /// <summary>
    /// Returns true whatever happens, because the overload it calls discards StartPay's result.
    /// </summary>
    public bool StartBuyItem(int requestCode, ItemID itemId, int nums = 1)
    {
        this.StartBuyItem(requestCode, (int)itemId, nums, null);
        return true;
    }
    #endregion


    public bool StartUpgrade(int requestCode, int toLv, int id)
    {
        return this.StartUpgrade(requestCode, toLv, id, null);
    }
    /// <summary>
    /// Upgrades reuse StartPay with the target level as the quantity, so a content entry matches
    /// when its item id equals id and its nums is at least toLv.
    /// </summary>
    public bool StartUpgrade(int requestCode, int toLv, int id, CallBack_Void_BII callback)
    {
        this.payCallback = callback;
        return this.StartPay(requestCode, (ItemID)id, toLv, ChargeType.UPGRADE);
    }

    public bool StartOneUpgrade(int requestCode, int itemId)
    {
        return this.StartOneUpgrade(requestCode, itemId, null);
    }
    /// <summary>
    /// A one-key upgrade always asks for quantity 1, so any content entry for that item id matches.
    /// </summary>
    public bool StartOneUpgrade(int requestCode, int itemId, CallBack_Void_BII callback)
    {
        this.payCallback = callback;
        return this.StartPay(requestCode, (ItemID)itemId, 1, ChargeType.ONEKEY_UPGRADE);
    }

    public bool StartPayByTag(int requestCode, string tag, int nums)
    {
        return this.StartPayByTag(requestCode, tag, nums, null);
    }
    /// <summary>
    /// Looks up the row by tag and starts with its first content entry. The loop then overwrites
    /// curInfo with every entry whose nums is at least the requested amount, so the last such entry
    /// wins. For example, nums [20,70,180] and a request of 50 end on 180; a request of 500 keeps
    /// 20. A row with empty content makes content[0] throw.
    /// </summary>
    public bool StartPayByTag(int requestCode, string tag, int nums, CallBack_Void_BII callback)
    {
        this.payCallback = callback;
        ChargeItem item = this.FindChargeItemByTag(tag);
        if (item == null)
        {
            return false;
        }
        int length = item.content.Count;
        curInfo = item.content[0];
        for (int index = 0; index < length; index++)
        {
            if (item.content[index].nums < nums)
            {
                continue;
            }
            curInfo = item.content[index];
        }
        curItem = item;
        // flag true tells StartPayment to keep curItem and curInfo, so SavePayRecord can grant the
        // matched entry.
        this.StartPayment(curInfo.chargeId, requestCode, false, true);
        return true;
    }
    /// <summary>
    /// 支付接口,上层接口
    /// </summary>
    /// <param name="requestCode">请求码</param>
    /// <param name="itemId">物品id</param>
    /// <param name="nums">物品数量</param>
    /// <param name="type">支付类型</param>
    /// <returns></returns>
    public bool StartPay(int requestCode, ItemID itemId, int nums, ChargeType type)
    {
        #region 获取计费点,根据传入参数，获取对应的计费点对象，及数量对象
        ChargeItem item;
        // Both fields are reset because findNearestChargeItem assigns curInfo only when an entry
        // matches.
        curItem = null;
        curInfo = null;
        item = findNearestChargeItem((int)itemId, nums, type);
        if (item == null)
        {
            return false;
        }
        curItem = item;
        if (curInfo != null)
        {
            // curInfo is null here when no content entry matched the quantity; the later
            // StartPayment calls still read curInfo.chargeId.
            Debug.Log("StartPay : " + itemId + "__" + nums + "_花费_" + configs[curInfo.chargeId].money + "_元_");
        }
        else
        {
            Debug.Log("StartPay : " + (type));
        }
        #endregion

        #region 判断选择直接消费过度页，还是直接去充值
        //判断是否需要显示积分兑换窗口
        if (GameDataManager.getVali(G_DataType.onlyCoint) == 1 && requestCode != -999 && type == ChargeType.ITEM && (itemId == ItemID.COIN || itemId == ItemID.DIAMOND))
        {
            // Only when the onlyCoint flag is 1, the request code is not -999, the type is ITEM
            // and the item is coin or diamond. The listener gets a prompt built from the config
            // money and count, and payment starts only if it answers true; false goes through
            // OnCancel, so callbacks still receive a cancel result.
            if (mCostCurrencyCallback != null)
            {
                Item t = ItemManager.instance.GetItem(itemId);
                // Uses configs[curInfo.chargeId].count, the amount configured for the price row,
                // which can differ from the requested nums.
                string COMMON_CHARGE_MSG = t.name + "不足，是否花费" + configs[curInfo.chargeId].money + "元购买" + configs[curInfo.chargeId].count + t.name;//普通的充值提示文案；
                mCostCurrencyCallback.OnCost(requestCode, itemId, nums, COMMON_CHARGE_MSG, (result) =>
                {
                    if (result)
                    {
                        this.StartPayment(curInfo.chargeId, requestCode, false, true);
                    }
                    else
                    {
                        this.OnCancel();
                    }
                });
                // Returns false although the payment may still start later from the listener's
                // answer.
                return false;
            }
        }
        #endregion
        //调用支付接口
        this.StartPayment(curInfo.chargeId, requestCode, false, true);
        // True means the payment request was handed to the SDK, not that it succeeded.
        return true;
    }
    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="nums"></param>
    public void StartBuyItem(int request,int itemId, int nums, CallBack_Void_BII callback)
    {
        // Sets the callback before StartPay so that even a cancel from the OnCost prompt reaches
        // it; a false return from StartPay starts nothing and leaves it pending.
        this.payCallback = callback;
        StartPay(request, (ItemID)itemId, nums, ChargeType.ITEM);
    }
    /// <summary>
    /// 获取最近的计费点
    /// </summary>
    /// <returns></returns>
    public ChargeItem  getNearChargeItem()
    {
        // Returns the row chosen by the last purchase call, or null after the chargeId-only
        // StartPayment path.
        return curItem;
    }
    /// <summary>
    /// 获取最近季Chagerdian 内容
    /// </summary>
    /// <returns></returns>
    public ChargeItemContent getNearChargeItemContent() 
    {
        // Returns the content entry chosen last; after the chargeId-only path this is a synthetic
        // entry holding only chargeId.
        return curInfo;
    }
    /// <summary>
    /// 查找最近物品计费点
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="nums"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    ChargeItem findNearestChargeItem(int itemId, int nums, ChargeType type)
    {
        // Indexes the type list directly, so a type with no rows throws before the empty check
        // below. As a side effect, curInfo is set to the matched content entry.
        List<int> indexs = chargeTypeToChageIdMap[(int)type];
        ChargeItem nearestChargeItem = null;
        int itemTmpId = -1;
        int length = 0;
        if (indexs == null || indexs.Count == 0)
        {
            return null;
        }
        // MULTIPLE always uses the first row of that type and its first content entry, without
        // looking at itemId or nums.
        if (type == ChargeType.MULTIPLE)
        {
            nearestChargeItem = chargeIdToInfoMap[chargeTypeToChageIdMap[(int)type][0]];
            curInfo = nearestChargeItem.content[0];
            return nearestChargeItem;
        }
        // Upgrade types use the first row of their type and overwrite its itemId on the cached
        // object, so the change stays in chargeIdToInfoMap until the next reload.
        if (type == ChargeType.ONEKEY_UPGRADE)
        {
            nearestChargeItem = chargeIdToInfoMap[chargeTypeToChageIdMap[(int)type][0]];
            nearestChargeItem.itemId = itemId;
        }
        else if (type == ChargeType.UPGRADE)
        {
            nearestChargeItem = chargeIdToInfoMap[chargeTypeToChageIdMap[(int)type][0]];
            nearestChargeItem.itemId = itemId;
        }
        else
        {
            // Other types scan their rows for one whose itemId equals the request; if none
            // matches, the loop ends on the last row, which is returned anyway.
            length = indexs.Count;
            if (length > 1)
            {
                for (int index = 0; index < length; index++)
                {
                    itemTmpId = indexs[index];
                    nearestChargeItem = chargeIdToInfoMap[itemTmpId];
                    if (nearestChargeItem.itemId == itemId)
                    {
                        break;
                    }
                }
            }
            else
            {
                itemTmpId = indexs[0];
                nearestChargeItem = chargeIdToInfoMap[itemTmpId];
            }
        }

        // For ITEM, takes the first entry with nums at least the request, so ascending order gives
        // the smallest sufficient pack. With diamond nums 20,70,180,600, a request of 50 gives 70.
        // Other types also require the entry's itemId to match. If nothing qualifies, curInfo is
        // left as it was.
        length = nearestChargeItem.content.Count;
        for (int index = 0; index < length; index++)
        {
            ChargeItemContent item = (nearestChargeItem.content[index] as ChargeItemContent);
            if (type == ChargeType.ITEM)
            {
                if (item.nums < nums)
                {
                    continue;
                }
                curInfo = item;
                break;
            }
            else
            {
                if (item.itemId == itemId)
                {
                    if (item.nums >= nums)
                    {
                        curInfo = item;
                        break;
                    }
                    continue;
                }
            }
        }
        return nearestChargeItem;
    }

    /// <summary>
    /// Returns null for unknown tags; only the first row per tag is indexed.
    /// </summary>
    public ChargeItem FindChargeItemByTag(string tag)
    {
        if (tagsToChargeIdMap.ContainsKey(tag))
        {
            return tagsToChargeIdMap[tag];
        }
        return null;
    }
    public void ClearRecord()
    {
    }
    /// <summary>
    /// ｓｔａｒｔ　ｐａｙｍｅｎｔ
    /// </summary>
    /// <param name="chargeId">计费点</param>
    /// <param name="requestCode">用户请求码</param>
    /// <param name="force">是否强制提示支付</param>
    void StartPayment(int chargeId, int requestCode, bool force, bool flag = false)
    {
        // force true skips OnPayEvent(true); OnConfirm passes true.
        Debug.Log("StartPayment__" + force);
        if (!force)
        {
            if (OnPayEvent != null)
            {
                OnPayEvent(true);
            }
        }
        // With flag false, curItem is cleared and curInfo becomes a fresh entry holding only
        // chargeId, with itemId and nums left at 0. The result handler can still read the
        // chargeId, but SavePayRecord has no row to grant from.
        if (!flag)
        {
            curItem = null;
            curInfo = new ChargeItemContent();
            curInfo.chargeId = chargeId;
        }
        // Stored before the SDK call so the handler can echo it when the result arrives.
        this.requestCode = requestCode;
            paymentSdk.startPayment(chargeId);
       
    }

    private bool ShowPriceInfoInPayConfirm()
    {
        // Returns true only when the channel code equals one of the listed literal values.
        string channelCode = GameDataManager.getValstr(G_DataType.ChannelCode);
        if (channelCode == "0001582" ||
            channelCode == "0002160" ||
            channelCode == "3000000" ||
            channelCode == "1000000" ||
            channelCode == "2000000" ||
            channelCode == "0000700" ||
            channelCode == "0002150" ||
            channelCode == "4000000" ||
            channelCode == "0002351" ||
            channelCode == "0001214")
        {
            return true;
        }
        return false;
    }

    public void StartPayment(int chargeId, int requestCode)
    {
        this.StartPayment(chargeId, requestCode,  null);
    }
    /// <summary>
    /// Pays a known chargeId directly, bypassing row selection; both current fields are cleared,
    /// then rebuilt by the private overload with flag false.
    /// </summary>
    public void StartPayment(int chargeId,int requestCode,CallBack_Void_BII callback)
    {
        this.payCallback = callback;
        curInfo = null;
        curItem = null;
       StartPayment(chargeId, requestCode ,false);
    }

    /// <summary>
    /// 获取计费点对象
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="nums"></param>
    /// <returns></returns>
    public ChargeItem getChargeItemInfo(int itemId, int nums)
    {
        // ALL scans every row for a matching row itemId, then, because ALL is not ITEM, requires
        // each content entry's itemId to match as well; curInfo is overwritten as a side effect.
        return findNearestChargeItem(itemId, nums, ChargeType.ALL);
    }

    /// <summary>
    /// 获取计费点的配置文件
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="nums"></param>
    /// <returns></returns>
    public chargeConfig getChargeConfig(ChargeType type,int itemId,int nums)
    {
        // Repeats the selection in findNearestChargeItem without touching curInfo and returns the
        // matched price row. Types other than ONEKEY_UPGRADE, UPGRADE and ITEM choose no row and
        // return null, as do unmatched quantities and chargeIds missing from configs.
        List<int> indexs = chargeTypeToChageIdMap[(int)type];
        ChargeItem nearestChargeItem = null;
        int itemTmpId = -1;
        int length = 0;
        if (indexs == null || indexs.Count == 0)
        {
            return null;
        }
        if (type == ChargeType.ONEKEY_UPGRADE)
        {
            nearestChargeItem = chargeIdToInfoMap[chargeTypeToChageIdMap[(int)type][0]];
            nearestChargeItem.itemId = itemId;
        }
        else if (type == ChargeType.UPGRADE)
        {
            nearestChargeItem = chargeIdToInfoMap[chargeTypeToChageIdMap[(int)type][0]];
            nearestChargeItem.itemId = itemId;
        }
        else if (type == ChargeType.ITEM)
        {
            length = indexs.Count;
            if (length > 1)
            {
                for (int index = 0; index < length; index++)
                {
                    itemTmpId = indexs[index];
                    nearestChargeItem = chargeIdToInfoMap[itemTmpId];
                    if (nearestChargeItem.itemId == itemId)
                    {
                        break;
                    }
                }
            }
            else
            {
                itemTmpId = indexs[0];
                nearestChargeItem = chargeIdToInfoMap[itemTmpId];
            }
        }
        ChargeItemContent itemContent = null;
        chargeConfig configTmp = null;
        
        if (nearestChargeItem!=null&&nearestChargeItem.content != null)
        {
            length = nearestChargeItem.content.Count;
            for (int index = 0; index < length; index++)
            {
                ChargeItemContent item = (nearestChargeItem.content[index] as ChargeItemContent);
                if (type == ChargeType.ITEM)
                {
                    if (item.nums < nums)
                    {
                        continue;
                    }
                    itemContent = item;
                    break;
                }
                else
                {
                    if (item.itemId == itemId)
                    {
                        if (item.nums >= nums)
                        {
                            itemContent = item;
                            break;
                        }
                        continue;
                    }
                }
            }
            if (itemContent != null)
            {
                if (configs != null && configs.ContainsKey(itemContent.chargeId))
                {
                    return configs[itemContent.chargeId];
                }
            }
        }
        return configTmp;
    }


    /// <summary>
    /// A daily counter kept in PlayerPrefs as an MD5Code-encoded "day_count" string.
    /// </summary>
    private int susuivalCount = 0;
    /// <summary>
    /// Stores only the day of the month with the count; for example, a second call on the 9th
    /// stores the encoding of "9_2".
    /// </summary>
    void addSusuivalCount()
    {
        susuivalCount++;
        PlayerPrefs.SetString("susuivalCount", MD5Code.Encode(DateTime.Now.Day.ToString() + "_" + susuivalCount));
    }
    bool checkIsSusuivalFree( )
    {
          // With nothing stored, the encoded "-1_0" default decodes to day -1, which never equals
          // a real day, so the count starts at 0.
          string paysuivalCountInfo = MD5Code.Decode(PlayerPrefs.GetString("susuivalCount", MD5Code.Encode("-1_0")));
       
            // "_"[0] is the char overload of Split; the first part is the day and the second is
            // the count.
            string[] paysuivalInfos = paysuivalCountInfo.Split("_"[0]);
        // Only the day of the month is compared, so a value saved on the 9th matches the 9th of
        // any month.
        if(int.Parse(paysuivalInfos[0] ?? "") != DateTime.Now.Day)
        susuivalCount = 0;
        else 
         susuivalCount = int.Parse(paysuivalInfos[1] ?? "");
        Debug.Log(paysuivalInfos[0] + "," + susuivalCount);
        // Returns true once 15 or more have been counted for that day.
        if (susuivalCount >= 15)
            return true;
        return false;
        
    }
    #region 计费点文件自动生成功能
    [ContextMenu("创建计费点配置文件模板")]
    public static void CreateDefaultChargeItemsCfg()
    {
        // Writes an empty price list under the base name "chargeItems".
        List<chargeConfig> configsTmp = new List<chargeConfig>();
        FileUtil.writeConfigToFile<List<chargeConfig>>("chargeItems", configsTmp, false);
        chargeConfig config;
    }
    [ContextMenu("创建物品计费配置文件模板")]
    public static void CreateDefaultItemChargeCfg()
    {
        // Writes a sample item charge table. Each content entry is itemId_nums_chargeId, as Parse
        // reads it; for example, "-1_10000_1" gives item -1, quantity 10000, chargeId 1. Rows of
        // types 2 to 4 set the row itemId to 0 and name items per entry, matching the content
        // itemId checks used for non-ITEM types.
        List<ChargeItemTmp> configsTmp = new List<ChargeItemTmp>();
        ChargeItemTmp item = new ChargeItemTmp();
        item.id = 1;
        item.itemId = 2;
        
        item.tag = "coin";
        item.type = 1;
        item.content = "-1_10000_1,-1_30000_2,_1_60000_3";
        configsTmp.Add(item);
		
		
        item = new ChargeItemTmp();
        item.id = 2;
        item.itemId = 1;
        item.tag = "diamond";
        item.type = 1;
        item.content = "-1_20_4,-1_70_5,_1_180_6,_1_600_7";
        configsTmp.Add(item);
		
		
		
		
		
        item = new ChargeItemTmp();
        item.id = 3;
        item.itemId = 100;
        item.tag = "unlock_role1";
        item.type = 1;
        item.content = "-1_1_8";
        configsTmp.Add(item);


        item = new ChargeItemTmp();
        item.id = 4;
        item.itemId = 0;
        item.tag = "upgrade";
        item.type = 2;
        item.content = "100_3_9,101_3_9";
        configsTmp.Add(item);
		
		
        item = new ChargeItemTmp();
        item.id = 5;
        item.itemId = 0;
        item.tag = "quickupgrade";
        item.type = 3;
        item.content = "100_1_10,101_1_10,102_1_10";
        configsTmp.Add(item);
		
		
        item = new ChargeItemTmp();
        item.id = 6;
        item.itemId = 0;
        item.tag = "rolegift";
        item.type = 4;
        item.content = "100_1_11,101_1_11,102_1_11";
        configsTmp.Add(item);
        FileUtil.writeConfigToFile<List<ChargeItemTmp>>("item_charge", configsTmp, false);
    }

    #endregion
    #region 几个基础的访问方法
    /// <summary>
    /// 获取当天充值的总数
    /// </summary>
    /// <returns></returns>
    public int getChargePriceCountForToday()
    {
        // Sums priceCount over today's entries, summed as a float and truncated, so 6 + 0.5
        // returns 6. The list is cleared only when checkCurDay runs, so it reflects the date of
        // the last load or payment.
        float count = 0;
        PayItem payItem;
        int length = mPayInfo.curDayItems.Count;
        for (int index = 0; index < length; index++)
        {
            payItem = mPayInfo.curDayItems[index];
            count += payItem.priceCount;
        }
        return (int)count;
    }

    /// <summary>
    /// 获取此次游戏的充值的总数
    /// </summary>
    /// <returns></returns>
    public int getChargeCountForGame()
    {
        // curGameItems is emptied in LoadPayLog, so this covers payments since the current launch.
        float count = 0;
        PayItem payItem;
        int length = mPayInfo.curGameItems.Count;
        for (int index = 0; index < length; index++)
        {
            payItem = mPayInfo.curGameItems[index];
            count += payItem.priceCount;
        }
        return (int)count;
    }

    /// <summary>
    /// 获取玩家总计消费的钻石数
    /// </summary>
    /// <returns></returns>
    public int getChargeCount()
    {
        // Returns the accumulated money of all successful payments, truncated to an int.
        return (int)mPayInfo.priceCount;
    }

    /// <summary>
    /// 根据标签检索计费点信息
    /// </summary>
    /// <param name="tag"></param>
    /// <returns></returns>
    public bool HasChargeForTag(string tag)
    {
        return tagsToChargeIdMap.ContainsKey(tag);
    }

    // VIP 物品 id
    public static int vip = 803;

    public bool HasLargeCharge(string tag)
    {
        // Same as HasChargeForTag.
        return HasChargeForTag(tag);
    }

    // 大额计费：按标签支付一次
    public bool StartLargePayment(string tag, CallBack_Void_BII callback, string channel)
    {
        // Uses request code 100 and quantity 1, so StartPayByTag settles on the row's last entry
        // with nums of at least 1.
        return StartPayByTag(100, tag, 1, callback);
    }

    public static float FindItemBuyMoney(int itemId, int count)
    {
        // Calls through the static instance, so it needs a PaymentManager that has run Awake; it
        // returns -1 whenever getChargeConfig yields null.
        chargeConfig payconfig = instance.getChargeConfig(ChargeType.itemRecharge, itemId, count);
        if (payconfig != null)
        {
            return payconfig.money;
        }
        return -1;
    }

    /// <summary>
    /// 判断是否有计费点可用
    /// </summary>
    /// <param name="type"></param>
    /// <param name="itemId"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public bool HasChargeInfo(ChargeType type, ItemID itemId, int count)
    {
        // Unlike the selection, which accepts nums at least the request, this requires an exact
        // count. For example, diamond packs 20 and 70 with a count of 50 give false even though 70
        // would be chosen. It also overwrites curInfo through findNearestChargeItem.
        ChargeItem item = null;
        item = findNearestChargeItem((int)itemId, count, type);
        if (item != null)
        {
            int length;
            switch (type)
            {
                case ChargeType.ITEM:
                    // Guards against the fallback in findNearestChargeItem, which returns the last
                    // row when no row itemId matched.
                    if (item.itemId == (int)itemId)
                    {
                        length = item.content.Count;
                        for (int index = 0; index < length; index++)
                        {
                            if (item.content[index].nums == count)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case ChargeType.NONE:
                case ChargeType.MULTIPLE:
                    break;
                case ChargeType.UPGRADE:
                case ChargeType.ONEKEY_UPGRADE:
                    length = item.content.Count;
                    for (int index = 0; index < length; index++)
                    {
                        if (
                            item.content[index].itemId == (int)itemId
                            && item.content[index].nums == count)
                        {
                            return true;
                        }
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取充值点的信息
    /// </summary>
    /// <param name="chargeId"></param>
    /// <returns></returns>
    public chargeConfig getChargeItem(int chargeId)
    {
        // Returns null for chargeIds absent from the price table.
        if (configs.ContainsKey(chargeId))
        {
            return configs[chargeId];
        }
        return null;
    }
    /// <summary>
    /// Increments a per-chargeId counter stored with PlayerUtils under "pay_success_times_" +
    /// chargeId; OnPayHandleResult calls this only on success.
    /// </summary>
    private void SetPaySuccessTimes(int chargeId)
    {
        int times = GetPaySuccessTimes(chargeId);
        times++;
        PlayerUtils.Save("pay_success_times_" + chargeId, times);
    }

    public int GetPaySuccessTimes(int chargeId)
    {
        return PlayerUtils.GetInt("pay_success_times_" + chargeId, 0);
    }
    chargeConfig FindChargeConfig(ChargeType type, int itemId, int nums, string tag = "")
    {
        // Only MULTIPLE resolves a price, through the tag's first content entry; every other type
        // returns null.
        ChargeItemContent contentTmp = null;
        switch (type)
        {
            case ChargeType.ITEM:

                break;
            case ChargeType.MULTIPLE:
                if (tagsToChargeIdMap.ContainsKey(tag))
                {
                    contentTmp = tagsToChargeIdMap[tag].content[0];
                }
                break;
            case ChargeType.ONEKEY_UPGRADE:

                break;
            case ChargeType.UPGRADE:

                break;
        }
        if (contentTmp != null)
        {
            if (configs.ContainsKey(contentTmp.chargeId))
            {
                return configs[contentTmp.chargeId];
            }
        }
        return null;
    }


    /// <summary>
    /// 获取充值记录
    /// </summary>
    /// <returns></returns>
    public PayInfo getChargeInfo()
    {
        // Returns the live record, so changes by the caller affect what is written next.
        return mPayInfo;
    }

    /// <summary>
    /// 加载支付记录
    /// </summary>
    public void LoadPayLog()
    {
        PayItem payItem;
        // A true return from loadConfig, or a missing record or items list, replaces the record
        // with a new empty PayInfo and writes it out at once.
        bool flag = FileUtil.loadConfig<PayInfo>(FILE_NAME, ref mPayInfo ,null);
        Debug.Log("onLoadPayLogResult");
        if (flag || mPayInfo == null || mPayInfo.items == null)
        {
            mPayInfo = new PayInfo();
            FileUtil.writeConfigToFile<PayInfo>(FILE_NAME, mPayInfo, true);
        }
        int length = mPayInfo.items.Count;
        for (int index = 0; index < length; index++)
        {
            payItem = mPayInfo.items[index];
            // Rebuilds the chargeId lookup from the persisted list; a repeated chargeId in the
            // file makes Add throw.
            mPayItems.Add(payItem.chargeId, payItem);
        }
        // Runs before the day dictionary is filled, so entries from an earlier date are cleared
        // instead of indexed.
        checkCurDay();
        length = mPayInfo.curDayItems.Count;
        for (int index = 0; index < length; index++)
        {
            payItem = mPayInfo.curDayItems[index];
            mPayCurDayItems.Add(payItem.chargeId, payItem);
        }
        // The per-launch list is emptied on every load; mPayCurGameItems starts empty, which keeps
        // the two consistent.
        mPayInfo.curGameItems.Clear();
        if (onResult != null)
        {
            onResult();
        }
    }
    #endregion
    #region 支付回调相关方法
    public void OnPayHandleResult(int resultCode, int cid1, int _price)
    {
        Debug.Log("OnPayHandleResult___" + requestCode+"__"+cid1);
        // Uses curInfo's chargeId, not cid1, so the result is tied to the payment this component
        // started, and looks up its price before anything else.
        int _cid = curInfo.chargeId;
        float price = configs[curInfo.chargeId].money;
        if (OnPayEvent != null)
        {
            OnPayEvent(false);
        }
        // Only PAYMENT_SUCCESS increments the success counter; failure and no-result codes do not.
        if (resultCode == PaymentResultCode.PAYMENT_SUCCESS)
        {
            int chargeId = curInfo == null ? -1 : curInfo.chargeId;
            SetPaySuccessTimes(chargeId);
        }
        bool gift = false;
        try
        {
            // Cancels are not recorded; any other code is saved, with success determined by
            // PAYMENT_SUCCESS. Exceptions from saving are swallowed, gift stays false, and the
            // finally block still notifies.
            if (resultCode != PaymentResultCode.PAYMENT_CANCEL)
            {
                gift = SavePayRecord(_cid,price, (resultCode == PaymentResultCode.PAYMENT_SUCCESS));

            }

        }
        catch
        {
        }
        finally
        {
            if (OnPayResult != null)
            {
                // gift is true only when SavePayRecord granted items, which happens for ITEM and
                // MULTIPLE rows.
                OnPayResult(requestCode, resultCode, curInfo.chargeId, gift);
            }
            if (payCallback != null)
            {
                // The field is cleared before invoking so a callback that starts a new payment can
                // register its own callback without it being wiped afterwards.
                CallBack_Void_BII callback = payCallback;
                payCallback = null;
                if (curInfo == null)
                {
                    callback(resultCode == PaymentResultCode.PAYMENT_SUCCESS, -1, -1);
                }
                else
                {
                    callback(resultCode == PaymentResultCode.PAYMENT_SUCCESS, curInfo.chargeId, curInfo.nums);

                }
            }


        }
    }
    /// <summary>
    /// 保存支付记录
    /// </summary>
    /// <param name="charId"></param>
    /// <param name="price"></param>
    /// <param name="isSuccess"></param>
    bool SavePayRecord(int charId, float price, bool isSuccess)
    {
        // Finds or creates the chargeId entry in the lifetime, day and launch scopes, then updates
        // them. chargeCount grows on every recorded attempt. A success adds the price to each
        // scope and to the total; for example, two successes at 6 leave priceCount 12 and
        // successCount 2. The record is written on each call.
        bool result = false;
        PayItem payItem = null;
        PayItem curDayPayItem = null;
        PayItem curGamePayItem = null;
        if (!mPayItems.ContainsKey(charId))
        {
            payItem = new PayItem();
            payItem.chargeId = charId;
            mPayInfo.items.Add(payItem);
            mPayItems.Add(payItem.chargeId, payItem);
        }
        else
        {
            payItem = mPayItems[charId];
        }
        // Runs between the lifetime and day lookups so that a date change drops the previous day's
        // entries before today's entry is found or created.
        checkCurDay();
        if (!mPayCurDayItems.ContainsKey(charId))
        {
            curDayPayItem = new PayItem();
            curDayPayItem.chargeId = charId;
            mPayCurDayItems.Add(curDayPayItem.chargeId, curDayPayItem);
            mPayInfo.curDayItems.Add(curDayPayItem);
        }
        else
        {
            curDayPayItem = mPayCurDayItems[charId];
        }
        if (!mPayCurGameItems.ContainsKey(charId))
        {
            curGamePayItem = new PayItem();
            curGamePayItem.chargeId = charId;
            mPayCurGameItems.Add(curGamePayItem.chargeId, curGamePayItem);
            mPayInfo.curGameItems.Add(curGamePayItem);
        }
        else
        {
            curGamePayItem = mPayCurGameItems[charId];
        }
        mPayInfo.chargeCount++;
        if (isSuccess)
        {
            payItem.successCount++;
            payItem.priceCount += price;
            curDayPayItem.successCount++;
            curDayPayItem.priceCount += price;
            curGamePayItem.successCount++;
            curGamePayItem.priceCount += price;
            mPayInfo.priceCount += price;
            // Grants come from curItem and curInfo as set by StartPay or StartPayByTag. ITEM adds
            // the matched entry's nums of the row item; MULTIPLE adds every content entry. Other
            // types grant nothing and return false.
            if (curItem.type == (int)ChargeType.ITEM)
            {
                ItemManager.instance.AddItem(curItem.itemId, curInfo.nums);
                result = true;
            }
            else if (curItem.type == (int)ChargeType.MULTIPLE)
            {
                List<ChargeItemContent> list = curItem.content;
                int le = list.Count;
                for (int i = 0; i < le; i++)
                {
                    ItemManager.instance.AddItem(curItem.content[i].itemId, curItem.content[i].nums);
                }
                result = true;
            }
        }
        else
        {
            // Failures count in every scope and the total, but price totals are unchanged.
            payItem.failedCount++;
            curDayPayItem.failedCount++;
            curGamePayItem.failedCount++;
            mPayInfo.failedCount++;
        }

        FileUtil.writeConfigToFile<PayInfo>(FILE_NAME, mPayInfo, true);
        return result;
    }
    /// <summary>
    /// 检查当前日期
    /// </summary>
    /// <returns></returns>
    bool checkCurDay()
    {
        // The stored date counts as today when it is empty or equals "year_month_day" without zero
        // padding, with 7 March ending in "_3_7". A new PayInfo has a null date, which counts as a
        // change and clears lists that are already empty.
        bool result = false;
        DateTime date = DateTime.Now;
        String dateStr = date.Year + "_" + date.Month + "_" + date.Day;
        result = "".Equals(mPayInfo.curDateStr) || dateStr.Equals(mPayInfo.curDateStr);
        if (!result)
        {
            mPayInfo.curDayItems.Clear();
            mPayCurDayItems.Clear();
        }
        // The date is stored even when unchanged; it is persisted on the next write.
        mPayInfo.curDateStr = dateStr;
        return result;
    }

    public void OnCancel()
    {
        Debug.Log("cancel payment");
        // Reported like a platform cancel: nothing is recorded, OnPayEvent(false) fires, and
        // callbacks receive false.
        this.OnPayHandleResult(PaymentResultCode.PAYMENT_CANCEL, -1, -1);
    }
    public void OnConfirm()
    {
        // Replays the stored chargeId, request code and flag with force true, so OnPayEvent(true)
        // is not raised again.
        this.StartPayment(mLastRecord.chargeId, mLastRecord.requestCode, true, mLastRecord.flag);
    }
    #endregion
}
#region 支付持久化的数据结构
/// <summary>
/// Totals for one chargeId within one scope: lifetime, current day or current launch.
/// </summary>
[Serializable]
public class PayItem
{
    public int chargeId = 0;
    /// <summary>
    /// Sum of config money over successful payments, not the item quantity.
    /// </summary>
    public float priceCount = 0;
    public int successCount = 0;
    public int failedCount = 0;
}
[Serializable]
public class PayInfo
{
       
    /// <summary>
    /// Not read or written by the methods shown.
    /// </summary>
    public int version=0;
    public int chargeCount =0;//一共充值的次数
    public int failedCount = 0;//充值失败的总数

    /// <summary>
    /// Format "year_month_day" written by checkCurDay; an empty string is treated as today.
    /// </summary>
    public string curDateStr;//当天的日期
    public float  priceCount =0;//一共充值的总钱数

    /// <summary>
    /// Cleared on every LoadPayLog, so it holds only payments since launch.
    /// </summary>
    public List<PayItem> curGameItems;//本次游戏开启后充值
    public List<PayItem> curDayItems;//当天充值

    public List<PayItem> items;//累计充值

    /// <summary>
    /// Creates empty lists for new records; LoadPayLog checks only items, so the other two lists
    /// come from the loaded data.
    /// </summary>
    public PayInfo()
    {
        items = new List<PayItem>();
        curDayItems = new List<PayItem>();
        curGameItems = new List<PayItem>();
    }
}
#endregion
#region cs查阅的对应充值点的数据结构
public class ChargeData
{
    public List<ChargeItem> chargeItems;
    public List<chargeConfig> configs;
}
#region cs获取的子结构

/// <summary>
/// One item charge row after parsing. type is compared with ChargeType values cast to int, and
/// itemId is matched against requests for ITEM rows.
/// </summary>
[Serializable]
public class ChargeItem
{
    public List<ChargeItemContent> content;
    public int id = 0;
    public int itemId = 0;
    public int type = 0;
    public string tag = "tag";
    public string desciption = "desc";

}
/// <summary>
/// Raw row as stored in the item charge file, with content kept as a single string until Parse.
/// </summary>
[Serializable]
public class ChargeItemTmp
{
    /// <summary>
    /// Splits content on commas and skips empty pieces. Each piece is split on underscores into
    /// itemId, nums and an optional chargeId. TryParse leaves 0 in any field it cannot read, so
    /// "-1_20" gives item -1, quantity 20, chargeId 0. A piece without an underscore makes
    /// tmpStr[1] throw.
    /// </summary>
    public ChargeItem Parse()
    {
        ChargeItem tmp = new ChargeItem();
        tmp.id = id;
        tmp.itemId = itemId;
        tmp.type = type;
        tmp.tag = tag;

        string[] itemContentStr = content.Split(","[0]);
        int length = itemContentStr.Length;
        string[] tmpStr;
        ChargeItemContent chargeItemTmp;
        tmp.content = new List<ChargeItemContent>();
        for (int index = 0; index < length; index++)
        {
            if (string.IsNullOrEmpty(itemContentStr[index]))
            {
                continue;
            }
            tmpStr = itemContentStr[index].Split("_"[0]);
            chargeItemTmp = new ChargeItemContent();
            int.TryParse(tmpStr[0], out chargeItemTmp.itemId);
            int.TryParse(tmpStr[1], out chargeItemTmp.nums);
            if (tmpStr.Length > 2)
            {
                int.TryParse(tmpStr[2], out chargeItemTmp.chargeId);
            }
            tmp.content.Add(chargeItemTmp);
        }
        return tmp;
    }
    public int id = 0;
    public int itemId = 0;
    public int type = 0;
    public string tag = "tag";
    public string content = "";
}
[Serializable]
public class ChargeItemContent
{
    /// <summary>
    /// -1 in the sample ITEM rows; upgrade and gift rows name the target item here.
    /// </summary>
    public int itemId;
    /// <summary>
    /// The granted quantity for ITEM rows, or the threshold compared against the requested level or
    /// count.
    /// </summary>
    public int nums;
    /// <summary>
    /// Key into the price table and the id passed to PaymentSDK.startPayment.
    /// </summary>
    public int chargeId;
}

#region cs对象的数据结构
/// <summary>
/// Price row for one chargeId. money feeds the records and the OnCost prompt, and count is the
/// amount quoted in that prompt.
/// </summary>
[Serializable]
public class chargeConfig
{
    public void Init()
    {
        
    }
    public int chargeId = 0;
    public float money = 0;
    public int count =1;
    public string desc = "desc";
    public string validateMessage = "";
}
#endregion
#endregion
#endregion


public class PublicData
{
    public int serverPetVersion = 1;
    public int localPetVersion = 2;
    public bool isNeedDeletLocal = false;
}

/// <summary>
/// 上次支付的记录
/// </summary>
class LastPaymentRecord
{
    /// <summary>
    /// OnConfirm replays these three values as chargeId, request code and flag.
    /// </summary>
    public int requestCode;
    public int chargeId;
    public bool flag;
}

/// <summary>
/// OnPayHandleResult treats PAYMENT_SUCCESS as success and PAYMENT_CANCEL as not recorded; every
/// other value is recorded as a failure.
/// </summary>
public class PaymentResultCode
{
    /// <summary>
    /// 充值成功
    /// </summary>
    public const int PAYMENT_SUCCESS = 1;
    /// <summary>
    /// 充值失败
    /// </summary>
    public const int PAYMENT_FAILED = 2;
    /// <summary>
    /// 充值失败
    /// </summary>
    public const int PAYMENT_NORESULT = -1;
    /// <summary>
    /// 充值失败
    /// </summary>
    public const int PAYMENT_CANCEL = -9;

}
