/*
 * Runs a prop purchase page shown before a game starts. Show picks a random page config; when
 * there is none, or its isPush is 2, it starts the game at once, and otherwise it opens the panel
 * and calls ShowPage. ShowPage registers event listeners and moves nextPropConfig into propConfig.
 * It then rebuilds or reuses the showcase object, lays out the config-driven rows below it, and
 * refreshes currency, the payment note and the button layout. Buying goes through DealBuyItem,
 * which tries fragments, then coin or diamond, then real money. Its success callbacks grant items,
 * may wait for model downloads, and end in EnterGame. camera2's depth drops from 6 to 1 while
 * another panel must draw on top, and the matching callbacks raise it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//道具购买页面
public class PropUI : MonoBehaviour
{
    /// <summary>
    /// Key passed to both UIManager.ShowPanel and HidePanel, so showing and hiding address the same
    /// panel.
    /// </summary>
    private const string Name = "PropUI";

    /// <summary>
    /// Vertical spacing between list rows in local units. It is also multiplied by the row count to
    /// size the scroll collider, e.g. 3 rows at 200 give 600 before the showcase height is added.
    /// </summary>
    public int itemHeight = 200;
    /// <summary>
    /// Y offset of the first list row. Init also uses it as the row start when no showcase is built
    /// (isPush 1 or no config).
    /// </summary>
    public int startY = 0;
    /// <summary>
    /// Passed to FileUtil.loadConfig and compared in OnConfigUpdated, so both must use this same
    /// name.
    /// </summary>
    private const string Prop_Config_File_Name = "exchangeProps";
    /// <summary>
    /// One entry per instantiated list row, pairing the GameObject with its PropItemUI.
    /// LoadPropConfig destroys and rebuilds all of them each time it runs.
    /// </summary>
    private List<PropItemModel> items = new List<PropItemModel>();
    /// <summary>
    /// Filled by reference from the config file. Init reloads it only while it is null or empty.
    /// </summary>
    private List<ExchangePropInfo> props = new List<ExchangePropInfo>();

    /// <summary>
    /// Set in Awake. The static Show dereferences it right after ShowPanel, so it must already be
    /// assigned by then.
    /// </summary>
    public static PropUI instance;
    public AchievementList itemParent;
    public GameObject itemModel;
    public GameObject modelForPrefab;
    public GameObject modelForItems;
    public GameObject modelForGift;
    public GameObject rlClose;
    /// <summary>
    /// Kept at depth 6 while this page is in front. It is lowered to 1 when the shop, a notice or a
    /// download panel opens, and the matching callbacks restore 6.
    /// </summary>
    public Camera camera2;
    public PropUIInfo mUI;
    
    /// <summary>
    /// Config currently displayed. Nearly every method dereferences it, so ShowPage must have run
    /// before any button handler.
    /// </summary>
    private PropPageConfig propConfig;
    /// <summary>
    /// Written by Show just before ShowPage, which moves it into propConfig after saving the old
    /// value for the id comparison.
    /// </summary>
    private PropPageConfig nextPropConfig;
    private PayConfigItem payItem = null;
    /// <summary>
    /// Showcase object that Init instantiates for isPush 0 configs. It survives between showings
    /// and is destroyed only when the config id changes; Init(dirty) builds a new one whenever this
    /// is null.
    /// </summary>
    private GameObject sepicalObj;

    public UIButton btnStart;
    public UISprite spBtnStart;
    public UILabel labBtnStart;
    public UIButton btnOK;
    public UISprite spBtnOk;
    /// <summary>
    /// Default local position of btnOK. btnStart takes the mirror position pos * -1, and
    /// CheckButton swaps the two when its condition holds.
    /// </summary>
    public Vector3 pos;

    /// <summary>
    /// True while a role model download is pending. OnRoleModelDownloaded only starts the game when
    /// it is set, and OnEnable clears it.
    /// </summary>
    private bool waitStartGame = false;

    /// <summary>
    /// Captured once in Awake as the fixed base for the parallax offset computed in Update.
    /// </summary>
    private Vector3 camStartPos;
    void Awake()
    {
        instance = this;

        // Must be read before any Update runs, because Update overwrites this position every
        // frame.
        camStartPos = camera2.transform.localPosition;
    }

    /// <summary>
    /// Hide cancels pending invokes of this method by its name string, so renaming it would break
    /// that cancel.
    /// </summary>
    void ShowCloseBtn()
    {
        rlClose.SetActive(true);
    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        // Restores front depth and clears any wait left from an earlier showing, so a late role
        // download event does not start the game.
        camera2.depth = 6;
        waitStartGame = false;
    }
    
    /**
     * 显示页面
     */
    public static void Show(int depth = -1)
    {
       // Picks a random page config for the stored PROP_PAGE_CONFIG_ID.
       PropPageConfig propConfig = PropPageManager.getRandomPropConfig(GameDataManager.getVali(G_DataType.PROP_PAGE_CONFIG_ID));
        // Skipping the panel here enters the game through the same two ENTER_GAME_TYPE branches as
        // EnterGame. It does not hide the map or count a click. Any other enter type does nothing.
        if ((propConfig == null || propConfig.isPush == 2)) //此推送为特殊弹框推送，不考虑在UI部分弹出
        {
            //进入游戏
            if (GameDataManager.getVali(G_DataType.ENTER_GAME_TYPE) == 1)
            {
                LTUIInterface.instance.GotoGameScene();
            }
            else if (GameDataManager.getVali(G_DataType.ENTER_GAME_TYPE) == 2)
            {
                ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
            }
            return;
        }
        // A negative depth means "auto": 500 above the current top panel, e.g. a top of 1200 gives
        // 1700.
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        UIManager.instance.ShowPanel(Name, depth);
        // Has to be assigned before ShowPage, which copies it into propConfig.
        instance.nextPropConfig = propConfig;
        instance.ShowPage();
    }
    
    /**
     * 显示页面
     */
    private void ShowPage()
    {
        DebugLog.SendPageLog(PageIDs.PAGE_EXCHANGE_PROP);
        // Listeners are added on every ShowPage. These two are removed in OnClose, while the pet
        // and rider ones added below are removed in Hide.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
        GameEventDispatcher.addListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);

        // Saved so that the ids before and after the swap can be compared.
        PropPageConfig lastPropConfig = propConfig;

        GameEventDispatcher.addListener("OnPetModelDownloadedEvent", OnPetDownloaded);
        GameEventDispatcher.addListener("OnRiderModelDownloadedEvent", OnRiderDownloaded);

        propConfig = nextPropConfig;
        // The showcase is discarded only when an earlier config existed and the id changed. With
        // the same id it is reused, and on the very first showing it is still null anyway.
        if (lastPropConfig != null && lastPropConfig.id != propConfig.id)
        {
            if (sepicalObj != null)
            {
                Destroy(sepicalObj);
            }
            sepicalObj = null;
        }
        this.mUI.rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false));
        // A null showcase means dirty, so Init instantiates a fresh prefab; otherwise Init finds
        // the existing child by its name.
        Init(sepicalObj == null);
        RefreshPage();

        // Runs after Init because CheckButton may override the button positions and label that
        // Init just set.
        RefreshPayAnnotate();
        CheckButton();

    }
         
    /**
     * 初始化/刷新
     */   
    private void Init(bool dirty) {
        // The prop list is loaded lazily, once, the first time it is empty.
        if (props == null || props.Count == 0)
        {
            LoadPropConfig();
        }

        // Showcase metrics handed to RefreshItemPosition. They stay 0 when no showcase is built,
        // so the rows start at localY alone.
        float height = 0;
        float localY = 0;
        float fixY = 0;
        if (propConfig != null)
        {
            // isPush 0 shows a showcase and both buttons; isPush 1 shows only a centered start
            // button.
            if (propConfig.isPush == 0)
            {
                btnOK.gameObject.SetActive(true);

                // The two buttons sit mirrored around the origin in this default layout.
                btnOK.transform.localPosition = pos;
                btnStart.transform.localPosition = pos * -1;
                labBtnStart.text = "强行挑战";
                PropConfigType type = (PropConfigType)propConfig.type;
                switch (type)
                {
                    case PropConfigType.Normal:
                        {
                            // The reuse path looks up the child by the name assigned on creation
                            // ("prop"), so that name and this lookup must stay in sync. The same
                            // holds for "model" and "gift" below.
                            Transform trans = mUI.propContainer.Find("prop");
                            ItemForProps item;
                            if (dirty)
                            {
                                GameObject obj = Instantiate(modelForItems) as GameObject;
                                obj.transform.parent = mUI.propContainer;
                                obj.transform.localScale = Vector3.one;
                                obj.transform.localEulerAngles = Vector3.zero;
                                obj.name = "prop";
                                item = obj.GetComponent<ItemForProps>();
                                item.Bind(propConfig);
                                // Placed after Bind because item.startY is read from the bound
                                // component.
                                obj.transform.localPosition = new Vector3(0, item.startY, 0);
                                sepicalObj = obj;
                            }
                            else
                            {
                                item = trans.GetComponent<ItemForProps>();
                            }

                            localY = item.startY;
                            height = item.height;
                            fixY = item.fixY;
                            break;
                        }
                    case PropConfigType.Model:
                        {
                            Transform trans = mUI.propContainer.Find("model");
                            ItemForModel item;
                            if (dirty)
                            {
                                GameObject obj = Instantiate(modelForPrefab) as GameObject;
                                obj.transform.parent = mUI.propContainer;
                                obj.transform.localScale = Vector3.one;
                                obj.transform.localEulerAngles = Vector3.zero;
                                obj.name = "model";
                                item = obj.GetComponent<ItemForModel>();
                                item.Bind(propConfig);
                                sepicalObj = obj;
                                obj.transform.localPosition = new Vector3(0, item.startY, 0);
                            }
                            else
                            {
                                item = trans.GetComponent<ItemForModel>();
                                // An existing model item is refreshed before its metrics are read;
                                // the prop and gift branches reuse theirs as they are.
                                item.Refresh();
                            }
                            height = item.height;
                            localY = item.startY;
                            fixY = item.fixY;
                            break;
                        }

                    case PropConfigType.PropGift:
                    case PropConfigType.RoleGift:
                    case PropConfigType.PetGift:
                    case PropConfigType.RiderGift:
                    {
                        string tag = null;

                        //礼包需要检查
                        type = (PropConfigType)propConfig.type;
                        // Maps the gift type to the tag used for the gift payment note.
                        switch (type)
                        {
                            case PropConfigType.PropGift:
                            tag = "propgift";
                            break;
                            
                            case PropConfigType.RoleGift:
                            tag = "rolegift";
                            break;
                                                        
                            case PropConfigType.RiderGift:
                            tag = "ridergift";
                            break;
                                                        
                            case PropConfigType.PetGift:
                            tag = "petgift";
                            break;
                        }

                        if (!string.IsNullOrEmpty(tag))
                        {
                            // RefreshPayAnnotate later hides this label and shows it again with
                            // the same gift tag.
                            DataController.instance.TryShowGfitPaymentNote(mUI.labPayAnnotate, tag);
                        }

                        Transform trans = mUI.propContainer.Find("gift");
                        ItemForGift item;
                        if (dirty)
                        {
                            GameObject obj = Instantiate(modelForGift) as GameObject;
                            obj.transform.parent = mUI.propContainer;
                            obj.transform.localScale = Vector3.one;
                            obj.transform.localEulerAngles = Vector3.zero;
                            obj.name = "gift";
                            item = obj.GetComponent<ItemForGift>();
                            item.Bind(propConfig);
                            obj.transform.localPosition = new Vector3(0, item.startY, 0);
                            sepicalObj = obj;
                        }
                        else
                        {
                            item = trans.GetComponent<ItemForGift>();
                        }

                        localY = item.startY;
                        height = item.height;
                        fixY = item.fixY;
                        break;
                    }
                }
            }
            else if (propConfig.isPush == 1)
            {
                // Push-only layout: btnOK is hidden and the start button moves to the center.
                btnOK.gameObject.SetActive(false);
                btnStart.transform.localPosition = Vector3.zero;
                labBtnStart.text = "开始游戏";
                localY = startY;
                
            }
        }
        else
        {
            // With no config the rows simply start at startY.
            localY = startY;
        }

        // Showcase height becomes the rows' starting offset, so the list begins below the
        // showcase.
        RefreshItemPosition(height, localY, fixY);
    }
    
    /**
     * 显示图片
     */
    private void ShowGift(string textureName)
    {

    }
    
    protected void Update()
    {
        // Parallax: the camera moves half the container's offset in the opposite direction. For
        // example, a container at y 100 puts the camera at camStartPos.y - 50.
        camera2.transform.localPosition = camStartPos - mUI.propContainer.localPosition * (3 / 6.0f);
    }

    
    /// <summary>
    /// 创建条目
    /// </summary>
    private void CreateItems() {
        // Rows are stacked downward from startY, e.g. itemHeight 200 and startY 0 give y 0, -200,
        // -400. RefreshItemPosition repositions them later in Init.
        int length = props.Count;

        for (int i = 0; i < length; ++i)
        {
            ExchangePropInfo prop = props[i];
            GameObject item = Instantiate(itemModel) as GameObject;
            item.transform.parent=  mUI.propContainer;
            item.transform.localPosition = new Vector3(0, -i * itemHeight + startY, 0);
            item.transform.localScale = Vector3.one;
            item.transform.localEulerAngles = Vector3.zero;
            PropItemUI propItemUI = item.GetComponent<PropItemUI>();
            propItemUI.BindItem(prop);
            
            PropItemModel propItem = new PropItemModel();
            propItem.obj = item;
            propItem.script = propItemUI;
            items.Add(propItem);
        }
        
        // Sizes the scroll collider to cover every row.
        StartCoroutine(itemParent.generalCollider(itemHeight * items.Count));
    }
    
    /// <summary>
    /// 刷新条目位置
    /// </summary>
    private void RefreshItemPosition(float startPos,float startY, float fixHeight) {
        // startPos shifts every row below the showcase. With startPos 300, startY 50 and
        // itemHeight 200, row 0 lands at -250 and row 1 at -450.
        int length = items.Count;
        for (int i = 0; i < length; ++i)
        {
            PropItemModel propItem = items[i];
            GameObject item = propItem.obj;
            item.transform.parent= mUI.propContainer;
            item.transform.localPosition = new Vector3(0, -startPos - i * itemHeight + startY, 0);
            item.transform.localScale = Vector3.one;
            item.transform.localEulerAngles = Vector3.zero;
        }
        
        // Collider length is the total row height plus the showcase height and its extra
        // fixHeight.
        StartCoroutine(itemParent.generalCollider(itemHeight * items.Count + startPos + fixHeight));
        // Scrolls back to the top and clears the scroll target, so a new showing does not resume
        // an old scroll offset.
        itemParent.transform.localPosition = Vector3.zero;
        itemParent.targetPos = Vector3.zero;
    }

    /**
     * 载入配置
     */
    private void LoadPropConfig() {
        // Fills props by reference and passes OnConfigUpdated as the update callback. The existing
        // rows are then destroyed and rebuilt from the new list.
        FileUtil.loadConfig<List<ExchangePropInfo>>(Prop_Config_File_Name, ref props, OnConfigUpdated);
     
        int length = items.Count;
        for (int i = 0; i < length; ++i)
        {
            PropItemModel item = items[i];
            Destroy(item.obj);
        }
        
        items.Clear();
        CreateItems();
    }

    /**
     * 配置更新事件
     */
    public  void OnConfigUpdated(string fileName) {
        // Only a change to this page's config file triggers a reload.
        if (fileName == Prop_Config_File_Name)
        {
            LoadPropConfig();
        }
    }
    
    /**
     * 刷新页面
     */
    private void RefreshPage() {
        RefreshCurrency();
    }

    /**
     * 关闭页面
     */
    private void Hide(bool destroy = false)
    {
        // Pet and rider download listeners and the pending close-button invoke are dropped here.
        // The item-count and role-model listeners stay registered until OnClose.
        if (instance != null)
        {
            GameEventDispatcher.removeListener("OnPetModelDownloadedEvent", OnPetDownloaded);
            GameEventDispatcher.removeListener("OnRiderModelDownloadedEvent", OnRiderDownloaded);
            CancelInvoke("ShowCloseBtn");
        }
        UIManager.instance.HidePanel(Name, destroy);
    }
    
    /**
     * 刷新货币
     */ 
    private void RefreshCurrency() {
        // Reads the current coin and diamond counts; OnItemCountChanged calls this again when
        // either changes.
        mUI.labCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
        mUI.labDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
    }
    
    //change button
    private int ClickChanllageTimes
    {
        get
        {
            return PlayerUtils.GetInt("ClickChanllageTimes");
        }
        set
        {
            PlayerUtils.Save("ClickChanllageTimes", value);
        }
    }

    //检测我是否准备好了
    private void CheckButton()
    {
        // Swaps the layout only for isPush 0 pages, when the feature is on and the counter has
        // reached ChangeButtonAfterTimes(5). For example, once five direct starts have been
        // counted, the next showing puts btnOK where btnStart usually sits.
        if (DataController.instance.ChangeButtonPosition(true) &&
            ClickChanllageTimes >= DataController.instance.ChangeButtonAfterTimes(5) &&
            propConfig.isPush == 0)
        {
            btnOK.gameObject.SetActive(true);

            UIUtil.SetButtonSprite(btnOK, spBtnOk, "renwuxuanze_21");
            UIUtil.SetButtonSprite(btnStart, spBtnStart, "tongyong_huangseanniu");
            
            btnOK.transform.localPosition = pos * -1;
            btnStart.transform.localPosition = pos;
            // Reset so the swapped layout appears once, and counting starts again from zero.
            ClickChanllageTimes = 0;
        }
        else
        {
            // Unswapped layouts repeat Init's placement for both push modes, so a previous swap is
            // undone even when the showcase is reused.
            if (propConfig.isPush == 1)
            {
                btnOK.gameObject.SetActive(false);
                btnStart.transform.localPosition = Vector3.zero;
                labBtnStart.text = "开始游戏";
            }
            else
            {
                btnOK.gameObject.SetActive(true);
                UIUtil.SetButtonSprite(btnOK, spBtnOk, "tongyong_huangseanniu");
                
                btnOK.transform.localPosition = pos;
                btnStart.transform.localPosition = pos * -1;
            }
            // The start button gets this sprite in both unswapped branches.
            UIUtil.SetButtonSprite(btnStart, spBtnStart, "renwuxuanze_21");
        }
    }

    /// <summary>
    /// Drops below the shop panel; BackFromShop restores depth 6.
    /// </summary>
    public void ShowShop()
    {
        camera2.depth = 1;
        StoreUI.Show(BackFromShop);
    }

    /**
     * 开始游戏
     */
    public void StartGame() {
        // Only this entry path counts as a direct start for the button swap.
        EnterGame(true);
    }
    
    /// <summary>
    /// Hides this page and the map before loading. An ENTER_GAME_TYPE other than 1 or 2 only hides
    /// the panels.
    /// </summary>
    private void EnterGame(bool direct = false)
    {
        if (direct)
        {
            ClickChanllageTimes += 1;
        }
        Hide();
        UIMapManager.instance.Hide();
        if (GameDataManager.getVali(G_DataType.ENTER_GAME_TYPE) == 1)
        {
            LTUIInterface.instance.GotoGameScene();
        }
        else if (GameDataManager.getVali(G_DataType.ENTER_GAME_TYPE) == 2)
        {
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel();
        }
    }

    public void BuyItem() {
        // Buying resets the counter, so the swapped layout is delayed again.
        ClickChanllageTimes = 0;
        DebugLog.SendButtonLog(ButtonID.PROPUI_BuyItem);
        LogSender.SaveIntentPayInfo(PayReason.PROP_UI ,-1, propConfig.id, propConfig.type, PayPos.PROPUI);
        DealBuyItem(false);
    }

    /// <summary>
    /// Resolves a pay config id from propConfig and charges for it. The order is fragments, then
    /// coin or diamond, then real money, then a cheaper currency top-up. Gift types and the skin
    /// gift return early through their own payment flows. force skips the real-money payment and
    /// treats it as paid.
    /// </summary>
    private void DealBuyItem(bool force)
    {
        //查找所有项里的付费信息
        int payConfigId = -1;
        int itemId = 0;
        // propConfig.type is compared against PropType here but against PropConfigType in the gift
        // branch; both are cast to int.
        if (propConfig.type == (int)PropType.ITEM) //道具
        {
            // A positive useConfigPrice means the page's own payConfigItem decides the price
            // instead of the listed items.
            if (propConfig.useConfigPrice > 0)
            {
                payConfigId = propConfig.payConfigItem;
                LogSender.SaveIntentPayInfo(PayReason.PROP_UI, -114, propConfig.id, propConfig.type, PayPos.PROPUI, "");

            }
            else
            {
                // The first item whose unlock pay config is positive wins, and itemId remembers
                // it. If none is positive, the loop ends with the last tagged item's value, or -1
                // when no item is tagged.
                int count = propConfig.items.Count;
                for (int i = 0; i < count; ++i)
                {
                    Item item = propConfig.items[i];
                    if (item.tag == "role")
                    { //伙伴
                        RoleAttr role = RoleManager.instance.getRoleAttr(item.itemId);
                        payConfigId = role.unlockPayConfigId;
                        itemId = item.itemId;
                    }
                    else if (item.tag == "pet")
                    { //伙伴
                        PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
                        payConfigId = pet.m_Config.unlockPayConfigId;
                        itemId = item.itemId;
                    }
                    else if (item.tag == "rider")
                    { //坐骑
                        Rider rider = RiderManager.instance.getRider(item.itemId);
                        payConfigId = rider.unlockPayItemId;
                        itemId = item.itemId;
                    }
                    else if (item.tag == "skin")
                    { //皮肤
                        Skin skin = RoleManager.instance.getSkin(item.itemId);
                        int index = -1;
                        int ownerid = RoleManager.instance.findSkinOwner(item.itemId, ref index);
                        // The gift tag is built from the skin id, e.g. itemId 905 gives
                        // "skingift_5".
                        string giftTag = "skingift_" + (item.itemId - 900);
                        // When a charge exists for the skin's gift tag, outside that one channel,
                        // and the player does not yet own the skin's owner role, the gift is sold
                        // instead. skinId is saved for OnSkinGiftResult before returning.
                        if (GameDataManager.getCurrentChannel() !=GameChannel.Miliantong && PaymentManager.instance.HasChargeForTag(giftTag))
                        {
                            if (ItemManager.instance.GetItem(ownerid).Count <= 0)
                            {
                                skinId = item.itemId;
                                LogSender.SaveIntentPayInfo(PayReason.PROP_UI, skinId, 1, -1, PayPos.PROPUI, "");
                                PaymentManager.instance.StartPayByTag(-1, giftTag, 1, OnSkinGiftResult);
                                return;
                            }
                        }

                        payConfigId = skin.unlockPayItemId;
                        itemId = item.itemId;
                    }

                    //-1为普通
                    if (payConfigId > 0)
                    {
                        LogSender.SaveIntentPayInfo(PayReason.PROP_UI, item.itemId, propConfig.id, propConfig.type, PayPos.PROPUI, "");
                        break;
                    }
                }
            }
        }
        else if (propConfig.type == (int)PropType.ROLE) { //伙伴
            // Role pages always use the page's own pay config.
            payConfigId = propConfig.payConfigItem;
            LogSender.SaveIntentPayInfo(PayReason.PROP_UI ,-112, propConfig.id, propConfig.type, PayPos.PROPUI, "");
        }
        else
        {
            // Gift types have no pay config; each starts its own payment flow and returns, and
            // OnGiftResult enters the game on success.
            payConfigId = -1;
            switch (propConfig.type)
            {
                case (int)PropConfigType.PropGift:
                LogSender.SaveIntentPayInfo(PayReason.PROP_UI, -99, propConfig.id, propConfig.type, PayPos.PROPUI, "");
                PaymentManager.instance.StartPayByTag(-1, "propgift", 1, this.OnGiftResult);
                break;
                
                case (int)PropConfigType.RiderGift:
                RiderUpgradeManager.dealPayGift(PayPos.PROPUI, (result) => this.OnGiftResult(result,-1,-1));
                break;
                
                case (int)PropConfigType.RoleGift:
                RoleUpgradeManager.dealClassicRoleGift(PayPos.PROPUI, (result) => this.OnGiftResult(result, -1, -1));
                break;
                
                case (int)PropConfigType.PetGift:
                PetUpgradeManager.dealPayGift(PayPos.PROPUI, (result) => this.OnGiftResult(result, -1, -1));
                break;
            }
            return;
        }

        // Reached only by ITEM and ROLE pages with the resolved payConfigId.
        PayConfigItem payConfig = PayConfigManager.getPayConfig(payConfigId);

        // Fragments are tried first. If UseItem fails, the code falls through to the coin or
        // diamond price.
        if (payConfig.buyInFragmentId > 0 && payConfig.priceInFragment > 0)
        {
            if (ItemManager.instance.UseItem(payConfig.buyInFragmentId, payConfig.priceInFragment))
            {
                OnBuyResult(true,-1,-1);
                return;
            }
        }

        ItemID moneyType = ItemID.UNKNOWN;
        int money = 0;

        // A coin price takes priority over a diamond price, and only one of the two is tried.
        if (payConfig.priceInCoin > 0)
        {
            moneyType = ItemID.COIN;
            money = payConfig.priceInCoin;
        }
        else if (payConfig.priceInDiamond > 0)
        {
            moneyType = ItemID.DIAMOND;
            money = payConfig.priceInDiamond;
        }

        //扣除币
        if (moneyType != ItemID.UNKNOWN && ItemManager.instance.UseItem(moneyType, money))
        {
            OnBuyResult(true,-1,-1);
        }
        else if (payConfig.priceInMoney > 0)
        { //付费
            if (force)
            {
                OnBuyResult(true,-1,-1);
            }
            else
            {
                if (DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show((ItemID)itemId, 1, this.OnPayResult);
                }
                else
                {
                     PaymentManager.instance.StartBuyItem(-1, itemId, 1, this.OnPayResult);
                }
            }
        }
        else
        { //良心价
            // With no real-money price, the player is offered priceInLess units of the chosen
            // currency. The result goes to OnBuyResult rather than the currency being spent again.
            if (DataController.instance.IsUseNewUISystem())
            {
                NewPaySystemUI.Show(moneyType, payConfig.priceInLess, OnBuyResult);
            }
            else
            {
                PaymentManager.instance.StartBuyItem(-1, (int)moneyType, payConfig.priceInLess, OnBuyResult);
            }
        }
    }

    //刷新显示
    private void RefreshPayAnnotate()
    {
        // The label is hidden first, so pages that resolve no price end with no note shown.
        if (mUI.labPayAnnotate != null)
        {
            mUI.labPayAnnotate.gameObject.SetActive(false);
        }

        //查找所有项里的付费信息
        int payConfigId = -1;
        // Repeats DealBuyItem's pay config resolution without logging, so the note matches what a
        // purchase would charge.
        if (propConfig.type == (int)PropType.ITEM) //道具
        {
            if (propConfig.useConfigPrice > 0)
            {
                payConfigId = propConfig.payConfigItem;
            }
            else
            {
                int count = propConfig.items.Count;
                for (int i = 0; i < count; ++i)
                {
                    Item item = propConfig.items[i];
                    if (item.tag == "role")
                    { //角色
                        RoleAttr role = RoleManager.instance.getRoleAttr(item.itemId);
                        payConfigId = role.unlockPayConfigId;
                    }
                    else if (item.tag == "pet")
                    { //伙伴
                        PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
                        payConfigId = pet.m_Config.unlockPayConfigId;
                    }
                    else if (item.tag == "rider")
                    { //坐骑
                        Rider rider = RiderManager.instance.getRider(item.itemId);
                        payConfigId = rider.unlockPayItemId;
                    }
                    else if (item.tag == "skin")
                    { //皮肤
                        Skin skin = RoleManager.instance.getSkin(item.itemId);
                        
                        int index = -1;
                        int roleId = RoleManager.instance.findSkinOwner(item.itemId, ref index);
                        string giftTag = "skingift_" + (item.itemId - 900);
                        // Same skin gift condition as DealBuyItem. It shows the gift's note and
                        // returns, so no price note is built.
                        if (GameDataManager.getCurrentChannel() != GameChannel.Miliantong && PaymentManager.instance.HasChargeForTag(giftTag))
                        {
                            if (ItemManager.instance.GetItem(roleId).Count <= 0)
                            {
                                DataController.instance.TryShowGfitPaymentNote(mUI.labPayAnnotate, giftTag);
                                return;
                            }
                        }
                        payConfigId = skin.unlockPayItemId;
                    }

                    //-1为普通
                    if (payConfigId > 0)
                    {
                        break;
                    }
                }
            }
        }
        else if (propConfig.type == (int)PropType.ROLE) { //伙伴
            payConfigId = propConfig.payConfigItem;
        }
        else
        {
            // Gift pages show only the gift payment note for their tag.
            payConfigId = -1;
            switch (propConfig.type)
            {
                case (int)PropConfigType.PropGift:
                    DataController.instance.TryShowGfitPaymentNote(this.mUI.labPayAnnotate, "propgift");
                    break;

                case (int)PropConfigType.RiderGift:
                    DataController.instance.TryShowGfitPaymentNote(this.mUI.labPayAnnotate, "ridergift");
                    break;

                case (int)PropConfigType.RoleGift:
                    DataController.instance.TryShowGfitPaymentNote(this.mUI.labPayAnnotate, "rolegift");
                    break;

                case (int)PropConfigType.PetGift:
                    DataController.instance.TryShowGfitPaymentNote(this.mUI.labPayAnnotate, "petgift");
                    break;
            }
            return;
        }

        // The note is built as "花费" + price + suffix. For example, coin 500 and money 6, with IsCX
        // false, give "花费500金币或6元即可立即获取".
        PayConfigItem payConfig = PayConfigManager.getPayConfig(payConfigId);
        string payAnnotate = "";

        if (payConfig.priceInCoin > 0)
        {
            payAnnotate = payAnnotate + payConfig.priceInCoin + "金币";
            // Under IsCX the note also gives the charge price for buying priceInLess coins, which
            // is the top-up DealBuyItem offers.
            if (AldeniaManager.instance.aldeniaSDK.IsCX())
            {
                chargeConfig charge = PaymentManager.instance.getChargeConfig(ChargeType.WEB,  (int)ItemID.COIN, payConfig.priceInLess);
                payAnnotate = payAnnotate + "(若金币不足，则花费" + charge.money + "元购买"+payConfig.priceInLess+"金币)";
            }
        }
        else if (payConfig.priceInDiamond > 0)
        {
            payAnnotate = payAnnotate + payConfig.priceInDiamond + "钻石";
            if (AldeniaManager.instance.aldeniaSDK.IsCX())
            {
                chargeConfig charge = PaymentManager.instance.getChargeConfig(ChargeType.WEB, (int)ItemID.DIAMOND, payConfig.priceInLess);
                payAnnotate = payAnnotate + "(若钻石不足，则花费" + charge.money + "元购买" + payConfig.priceInLess + "钻石)";
            }
        }

        // A real-money price is joined with "或" when a currency price was already written.
        if (payConfig.priceInMoney > 0)
        {
            if (!string.IsNullOrEmpty(payAnnotate))
            {
                payAnnotate = payAnnotate + "或";
            }
            payAnnotate = payAnnotate + payConfig.priceInMoney + "元";
        }

        // The prefix and suffix are added only to a non-empty note, so an empty string reaches
        // TryShowMulPaymentNote when no price exists.
        if (!string.IsNullOrEmpty(payAnnotate))
        {
            payAnnotate = "花费" + payAnnotate;
        }

        if (!string.IsNullOrEmpty(payAnnotate))
        {
            if (AldeniaManager.instance.aldeniaSDK.IsCX())
            {
                payAnnotate = payAnnotate + "即可立即购买";
            }
            else
            {
                payAnnotate = payAnnotate + "即可立即获取";
            }
        }

        DataController.instance.TryShowMulPaymentNote(mUI.labPayAnnotate, payAnnotate);
    }

    /// <summary>
    /// Shared success path for fragment, currency and forced purchases; a failed result is ignored
    /// and the page stays open.
    /// </summary>
    private void OnBuyResult(bool result,int param, int param2)
    {
        if (result)
        {
            OnPayResult(true, param, param2);
        }
    }

    /// <summary>
    /// Uses the skinId field saved by DealBuyItem before it started the gift payment. The skin is
    /// selected on its owner role, and the role's model is then checked before play.
    /// </summary>
    void OnSkinGiftResult(bool result, int parma1, int param2)
    {
        if (result)
        {
            Skin skin = RoleManager.instance.getSkin(skinId);
            int index = -1;
            int roleId = RoleManager.instance.findSkinOwner(skinId, ref index);
            RoleAttr role = RoleManager.instance.getRoleAttr(roleId);
            role.SelectedSkin = index;
            Debug.Log("OnSkinGiftResult__" + index +"___" + roleId);
            CheckRoleModel(roleId, index);
        }
    }

    /// <summary>
    /// When the role model is missing, the ids are stored and waitStartGame is set before asking
    /// the player; the game starts later from the download event. Otherwise the role, skin (only
    /// when skinIndex is at least 0) and level blood are stored, and the game starts now.
    /// </summary>
    void CheckRoleModel(int roleId,int skinIndex)
    {
        if (!RoleModelManager.Instance.HasRoleModel(roleId))
        {
            Debug.Log("提示下载人物");
            //提示下载人物
            downRoleId = roleId;
            waitStartGame = true;
            this.downRoleId = roleId;
            this.downSkinId = skinIndex;
            camera2.depth = 1;
            Item role = ItemManager.instance.GetItem(roleId);
            NoticeUI.Show(role.name + "还未到场，是否通知" + role.name + "参加?", OnConfirmRoleModelDownResult);
        }
        else
        {
            GameDataManager.setVal(G_DataType.CUR_ROLE_ID, roleId);
            if(skinIndex >= 0)
            {
                GameDataManager.setVal(G_DataType.CUR_ROLE_SKIN_ID, skinIndex);
            }
            Item role = ItemManager.instance.GetItem(roleId);
            RoleLevelAttr roleLevel = RoleManager.instance.getRoleLevelAttr(role.itemId, role.Level);
            // Starting blood is taken from the role's level attributes.
            GameDataManager.setVal(G_DataType.FORCE_START_EXPROP_BLOOD, roleLevel.blood);
            EnterGame();
        }
        
    }

    /// <summary>
    /// Also passed to DownloadRole as its completion callback. A false result restores depth, stops
    /// waiting and enters the game with the current role.
    /// </summary>
    void OnConfirmRoleModelDownResult(bool result)
    {
        if (result)
        {
            camera2.depth = 1;
            waitStartGame = true;
            DownRoleModelUI.DownloadRole(downRoleId, OnConfirmRoleModelDownResult);
        }
        else
        {
            camera2.depth = 6;
            waitStartGame = false;
            EnterGame();
        }
    }
    /// <summary>
    /// When no rider or pet is selected yet, a gift purchase selects a fixed default id before the
    /// game starts.
    /// </summary>
    void OnGiftResult(bool result, int param, int param2)
    {
        if (result)
        {
            switch (propConfig.type)
            {
                case (int)PropConfigType.PropGift:
                    break;

                case (int)PropConfigType.RiderGift:
                    if (GameDataManager.getCurrentRiderId() <= 0)
                    {
                        GameDataManager.setVal(G_DataType.CUR_RIDER_ID, 930);
                    }
                    break;

                case (int)PropConfigType.RoleGift:
                    break;

                case (int)PropConfigType.PetGift:
                    if (GameDataManager.getCurrentPetId() <= 0)
                    {
                        GameDataManager.setVal(G_DataType.CUR_PET_ID, 31);
                    }
                    break;
               
            }

            EnterGame();
        }
    }

    /// <summary>
    /// Grants every item in the config and selects pets, riders and skins. Pet or rider models that
    /// are missing are downloaded when online, and their download events start the game. A role
    /// always defers to CheckRoleModel. needContinue decides whether the game starts here.
    /// </summary>
    void OnPayResult(bool result, int param, int param2)
    {
        if (result == true)
        {
            bool needContinue = true;
            int count = propConfig.items.Count;
            for (int i = 0; i < count; ++i)
            {
                Item item = propConfig.items[i];

                if (item.tag == "pet")
                {// 宠物

                    if (!PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))
                    {//判断宠物是否已经加载,如果没有则下载
                        if (PaymentManager.instance.paymentSdk.isHaveInternet)
                        {
                            // Started by name so the coroutine can be addressed by its string; the
                            // pet download event then calls EnterGame.
                            StartCoroutine("DownloadPet", item.itemId);
                            needContinue = false;
                        }

                    }
                    else
                    {
                        GameDataManager.setVal(G_DataType.CUR_PET_ID, item.itemId);
                        PetManager.SharedPetManager().m_OnBoatPetId = item.itemId;
                    }
                }
                else if (item.tag == "role")
                { //角色
                    needContinue = false;
                    CheckRoleModel(item.itemId, -1);
                }
                else if (item.tag == "rider")
                {// 坐骑

                    if (!RiderModelManager.Instance.HasRiderModel(item.itemId))
                    {//判断坐骑是否已经加载,如果没有则下载
                        if (PaymentManager.instance.paymentSdk.isHaveInternet)
                        {
                            // Drops below the download panel; OnBackFromDownload restores depth
                            // only on success.
                            camera2.depth = 1;
                            DownRiderModelUI.DownloadRider(item.itemId, LayerMask.NameToLayer("UI1"), OnBackFromDownload, 4000);
                            needContinue = false;
                        }
                    }
                    else
                    {
                        GameDataManager.setVal(G_DataType.CUR_RIDER_ID, item.itemId);
                        RiderManager.instance.curRiderId = item.itemId;
                    }
                }
                else if (item.tag == "skin")
                { //皮肤
                    int index = -1;
                    int roleId = RoleManager.instance.findSkinOwner(item.itemId, ref index);

                    if (GameDataManager.getCurrentRoleId() == roleId)
                    {
                        GameDataManager.setVal(G_DataType.CUR_ROLE_SKIN_ID, index);
                    }

                    RoleAttr role = RoleManager.instance.getRoleAttr(roleId);
                    role.SelectedSkin = index;
                }
                // Every item is added to the inventory, whatever its tag and whether a download
                // started.
                ItemManager.instance.AddItem(item.itemId, item.Count);
            }

            if (needContinue)
            {
                EnterGame();
            }
        }

    }

    /// <summary>
    /// Shows the loading panel, then waits for the pet manager's own LoadPetAsset coroutine.
    /// </summary>
    IEnumerator DownloadPet(int petId)
    {
        camera2.depth = 1;
        LoadingPetAssetUI.Show(petId, LayerMask.NameToLayer("UI1"), OnBackFromDownload, 4500);
        yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", petId);
    }

    private void OnBackFromDownload(bool result)
    {
        if (result)
        {
            camera2.depth = 6;
        }
    }

    /// <summary>
    /// Closing removes every listener ShowPage added and returns to the map without entering the
    /// game.
    /// </summary>
    public void OnClose()
    {
        Hide();
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
        GameEventDispatcher.removeListener("OnRoleModelDownloadedEvent", OnRoleModelDownloaded);
        UIMapManager.instance.ShowMap();
    }

    private void BackFromShop()
    {
        camera2.depth = 6;
    }
    /// <summary>
    /// 道具数量变化事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    public void OnItemCountChanged(object sender, GameEvent evt) {
        // Only item-count events are expected, so the cast assumes that type.
        ItemCountChangeEvent itemEvent = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(itemEvent.itemId);
        if (item.tag == "prop")
        {
        }
        else {
            // Only coin and diamond changes matter, since those are the only counts this page
            // shows.
            if (itemEvent.itemId == ItemID.COIN || itemEvent.itemId == ItemID.DIAMOND) {
                RefreshCurrency();
            }
        }
    }

    /// <summary>
    /// Skin bought through the skin gift tag, read back in OnSkinGiftResult.
    /// </summary>
    private int skinId;
    /// <summary>
    /// Role whose model download this page is waiting for; OnRoleModelDownloaded compares event ids
    /// against it.
    /// </summary>
    private int downRoleId;
    /// <summary>
    /// Skin index to apply once the awaited role model arrives.
    /// </summary>
    private int downSkinId;

    public void OnPetDownloaded(object sender, GameEvent evtArgs)
    {
        int petId = ((OnPetModelDownloadedEvent)evtArgs).petId;
        // Ids below 31 are shifted up by 31 before being selected, e.g. 2 becomes 33.
        if (petId < 31)
        {
            PetManager.SharedPetManager().m_OnBoatPetId = petId +31;
            GameDataManager.setVal(G_DataType.CUR_PET_ID, petId +31);
            PetManager.SharedPetManager().m_OnBoatPetId = petId + 31;
        }
        else
        {
            PetManager.SharedPetManager().m_OnBoatPetId = petId;
            GameDataManager.setVal(G_DataType.CUR_PET_ID, petId);
            PetManager.SharedPetManager().m_OnBoatPetId = petId;
        }
        // Any pet download event starts the game while this listener is registered.
        EnterGame();
    }
    public void OnRiderDownloaded(object sender, GameEvent evtArgs)
    {
        int riderId = ((OnRiderModelDownloadedEvent)evtArgs).riderId;
        // Rider ids below 930 are shifted up by 930, e.g. 5 becomes 935.
        if (riderId < 930)
        {
            RiderManager.instance.curRiderId = riderId + 930;
            GameDataManager.setVal(G_DataType.CUR_RIDER_ID, riderId + 930);
            RiderManager.instance.curRiderId = riderId + 930;
        }
        else
        {
            RiderManager.instance.curRiderId = riderId;
            GameDataManager.setVal(G_DataType.CUR_RIDER_ID, riderId);
            RiderManager.instance.curRiderId = riderId;
        }
        EnterGame();
    }

    public void OnRoleModelDownloaded(object sender, GameEvent evtArgs)
    {
        OnRoleModelDownloadedEvent evt = (OnRoleModelDownloadedEvent)evtArgs;
        // Reacts only to the awaited role and only while waiting. CheckRoleModel then finds the
        // model, stores the role and skin, and enters the game.
        if (evt.roleId == this.downRoleId && waitStartGame)
        {
            CheckRoleModel(downRoleId,downSkinId);
        }
    }
}
