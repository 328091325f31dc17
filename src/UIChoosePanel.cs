/*
 * Runs the selection screen where the player picks a role, pet or rider and starts a run. The
 * static Show raises the panel, then ShowPage forces the role page and settles the game mode.
 * StartGame checks the current selection and does one of three things: prompts a purchase, prompts
 * a model download, or passes a role id to GotoGame, which saves it, routes by game mode and hides
 * the panel. Each frame, Update records whether the touch is on the avatar container, so the
 * slider listener set up in Awake only pages avatars there. OnEnable exchanges fragments listed in
 * m_CanFragment for roles and arms the start-game finger hint that Update blinks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Game event that carries the id of the weapon just equipped; its tag and its name constant hold
/// the same string.
/// </summary>
public class OnWeaponEquipEvent : GameEvent
{
    public const string EVT_TAG = "OnWeaponEquipEvent";
    public const string name = EVT_TAG;
    public int curEquipWeaponId = -1;

    public OnWeaponEquipEvent(int curWeaponId) : base(EVT_TAG)
    {
        curEquipWeaponId = curWeaponId;
    }
}

/// <summary>
/// One exchange rule for CheckFragment: while RoleId is not owned, holding FragmentNeed of
/// FragmentId buys it; Serializable so the list can be filled in the inspector.
/// </summary>
[System.Serializable]
public class DealFragment
{
    public int RoleId;
    public int FragmentId;
    public int FragmentNeed;
}

public class UIChoosePanel : MonoBehaviour
{
    private const string Name = "ChooseUI";
    public static UIChoosePanel instance;
    /// <summary>
    /// ShowPushGift reads this during ShowPage, and ShowPage clears it right after, so only the
    /// first page display after it is set sees true.
    /// </summary>
    public static bool isBackFromGame = false;
    public GameObject objEffect;
    public MainUI mMainUI;
    public PetChooseUIV2 mPetUI;
    public RiderUI mRiderUI;
    public int m_FlyModelUnlockLevel;
    public GameObject btnFlyModel;
    public GameObject btnRoleProperty;
    public GameObject btnFlyModel2;
    public UIAvatarChooseController mAvatarController;
    public GameObject rlWeaponNode;
    public GameObject effectStar;
    public Spine.Unity.SkeletonAnimation mGuidFlyAnima;
    public UISprite m_StartGameFinger;
    /// <summary>
    /// Starts at 未定义, so the first ChangeTo always refreshes even without force.
    /// </summary>
    SelectAvatarItemType mCurType = SelectAvatarItemType.未定义;
    bool touchFlag = false;
    bool isWindows = false;
    /// <summary>
    /// Maximum ray distance for the touch raycast in Update.
    /// </summary>
    public int depth = 200;
    private TouchListener mTouchListner;
    RaycastHit hitt;
    Vector3 touchPos;
    Camera ca;
    /// <summary>
    /// Set by Update from the raycast and read by the slider listener; paging avatars only works
    /// while the touch lies on the avatar container.
    /// </summary>
    bool isCurrentAvatarArea = false;

    /// <summary>
    /// The mode StartGame restores when a run does not start while the mode is RushMode.
    /// </summary>
    public GameModel modelBeforeFlyModeClick = GameModel.LevelMode;
    bool Is_ClickFlyMode = false;
    bool Is_DontBuy = false;
    private int mRoleId;
    private Item mItem;
    private PayConfigItem payItem;
    private RoleAttr roleAttr;
    private PetAttribute petAttr;
    private Rider rider;
    /// <summary>
    /// Item remembered by CheckItemModel so the download confirmation knows which model to fetch.
    /// </summary>
    private int noticeDownloadItemId = 0;
    public List<DealFragment> m_CanFragment = new List<DealFragment>();
    public bool is_ShowStartGameFinger = false;
    /// <summary>
    /// Seconds the finger stays in each state, shown or hidden, while it blinks.
    /// </summary>
    public float i_TimeInterval = 2f;
    /// <summary>
    /// Once this many levels are passed, the finger hint stops being driven.
    /// </summary>
    public int StartGameFingerLevel = 3;
    private float i_timeFinger = 0f;
    private int cur_levelcount = 0;
    /// <summary>
    /// Passed level count needed before OpenModelChoose opens its panel.
    /// </summary>
    public int m_ModelChooseLevelLock = 2;
    private void Awake()
    {
        // Show relies on this assignment, so the panel must have woken before Show calls ShowPage.
        instance = this;
        isWindows = Application.platform == RuntimePlatform.WindowsEditor;
        mTouchListner = GetComponent<TouchListener>();
        mTouchListner.RegisterOwnerContainer(gameObject);
        // A swipe pages the avatar list only when the last raycast hit the avatar container;
        // isLeft moves to the next avatar, otherwise to the previous one.
        mTouchListner.mOnSliderListener += (bool isLeft) => {
            if (isCurrentAvatarArea)
            {
                if (isLeft)
                {
                    mAvatarController.OnNext();
                }
                else
                {
                    mAvatarController.OnPre();
                }
            }

        };
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgraded);
    }

    void OnEnable()
    {
        // Runs before the pages refresh, so a role bought in a bag is already the equipped role
        // when ShowPage draws it.
        CheckRoleIsBuy();
        CheckFragment();

        //飞行模式的按钮：可切换
        if (btnFlyModel != null && btnRoleProperty != null)
        {
            bool show = DataController.instance.GetShowFlyModeInMainUI();

            // The two buttons share one slot: the fly-mode button shows when DataController allows
            // it, otherwise the role property button takes its place.
            btnFlyModel.SetActive(show);
            btnRoleProperty.SetActive(!show);
        }

        if (btnFlyModel2 != null && btnFlyModel != null)
        {
            // The second fly-mode button is visible exactly when the first one is hidden.
            btnFlyModel2.SetActive(!btnFlyModel.gameObject.activeSelf);
        }
        // Cached once per enable; SetStartGameFinger compares it with StartGameFingerLevel every
        // frame.
        cur_levelcount = ItemManager.instance.GetItem(ItemID.passLevelCount).Count;
        // The finger hint is armed only after the guide task counter has reached 2.
        is_ShowStartGameFinger = PlayerUtils.GetInt("Is_Guid_Task", 0) >= 2;

    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgraded);
    }

    void Update()
    {
        SetStartGameFinger();
        if (ca == null)
        {
            // Looked up lazily and kept, since the UI1 camera may not exist when the panel wakes.
            ca = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI1"));
        }
        // Sibling panels keep this one updating, so the finger is hidden and touch handling
        // skipped whenever another panel is on top.
        if (UIManager.instance.GetTopPanel() != gameObject)
        {
            //UI为同级UI，仍然走update，加入判断是否是（同级UI）顶层面板
            m_StartGameFinger.gameObject.SetActive(false);//优化代码，增加判断，当不是顶层面板时，手指应该不显示
            return;
        }
        if (isWindows)
        {
            // In the Windows editor the mouse position is read even with no button held, so the
            // raycast below runs every frame.
            touchFlag = Input.GetMouseButton(0);
            touchPos = Input.mousePosition;
        }
        else
        {
            touchFlag = Input.touchCount > 0;
            if (touchFlag)
            {
                touchPos = Input.GetTouch(0).position;
            }
            else
            {
                // With no touch on a device the method stops here, and isCurrentAvatarArea keeps
                // the value from the last touched frame.
                return;
            }
        }

        Ray ray = ca.ScreenPointToRay(touchPos);
        // Only a hit on the avatar container counts; a hit on anything else, or no hit within
        // depth, clears the flag.
        if (Physics.Raycast(ray, out hitt, depth) && hitt.transform != null)
        {
            if (hitt.transform == mAvatarController.tranContainer)
            {
                isCurrentAvatarArea = true;
            }
            else
            {
                isCurrentAvatarArea = false;
            }
        }
        else
        {
            isCurrentAvatarArea = false;
        }
    }
    public static void Show(bool isFromGameOrNewInstance)
    {
        // Reads the stored counter and saves it plus one, for example 4 becomes 5, so the count
        // persists across sessions.
        EnterTimes++;
        UIManager.instance.ShowPanel(Name, 0);
        // Uses the instance that Awake set when ShowPanel activated the panel.
        instance.ShowPage(isFromGameOrNewInstance);
    }

    /// <summary>
    /// Entry counter stored through PlayerUtils under its own key, defaulting to 0.
    /// </summary>
    static int EnterTimes
    {
        get
        {
            return PlayerUtils.GetInt("enter_ChooseUI_times", 0);

        }
        set
        {
            PlayerUtils.Save("enter_ChooseUI_times", value);
        }
    }

    void ShowPage(bool isFromGameOrNewInstance)
    {
        //先普通地显示出来
        ChangeTo(SelectAvatarItemType.人物, true);
        // An event's race chosen from the event list (mode 4) keeps its mode; any other entry is level mode.
        if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
            GameDataManager.setVal(G_DataType.GameMode, (int)GameModel.LevelMode);
        Debug.LogError("gamemodel" + GameDataManager.getVali(G_DataType.GameMode, false));

        // Runs before isBackFromGame is cleared, so the gift push can still tell that the player
        // has just come back from a run.
        ShowPushGift(0);
        isBackFromGame = false;
    }

    void DelayShowWeaponPush()
    {
    }

    /// <summary>
    /// 背包之前为购买的人物，选人界面进入时应该可以显示
    /// </summary>
    void CheckRoleIsBuy()
    {
        //前提是检查当前的EquipItemId
        int equipItemId = GameDataManager.getCurrentRoleId();
        // If the equipped role is already owned nothing changes; otherwise an owned role replaces
        // it.
        Item item = ItemManager.instance.GetItem(equipItemId);
        if (item.Count > 0)//当前人物背包是购买了的
        {

        }
        else
        {
            //遍历人物背包是否拥有
            int roleCount = RoleManager.instance.getRoleCount();
            // Role items are numbered from 100, so index 0 is item 100; each owned role with a
            // model overwrites the choice, so the last one wins, for example 102 over 100, and
            // with none owned the setting stays.
            for (int index = 0; index < roleCount; index++)
            {
                item = ItemManager.instance.GetItem(index + 100);
                if (item.Count > 0 && RoleModelManager.Instance.HasRoleModel(item.itemId))//拥有当前人物，标记显示
                {
                    GameDataManager.setVal(G_DataType.CurrentEquipRoleId, index + 100);
                }
            }
        }
    }

    public void ChangeTo(SelectAvatarItemType type, bool force)
    {
        // The same page is redrawn only when forced, as ShowPage does to redraw on every entry.
        if (type == mCurType && !force)
        {
            return;
        }
        mCurType = type;
        RefreshPage();
    }

    void RefreshPage()
    {
        // Types without a case, such as 未定义, leave every sub-UI as it is.
        switch (mCurType)
        {
            case SelectAvatarItemType.人物:
                RefreshRole();
                break;
            case SelectAvatarItemType.宠物:
                RefreshPet();
                break;
            case SelectAvatarItemType.坐骑:
                RefreshRider();
                break;

        }
    }

    void RefreshRole()
    {
        // Each refresh hides the other two sub-UIs before showing its own, so exactly one of the
        // three pages is active.
        mPetUI.gameObject.SetActive(false);
        mRiderUI.gameObject.SetActive(false);
        mMainUI.gameObject.SetActive(true);
        mMainUI.ShowPage(false);
    }

    void RefreshPet()
    {
        mMainUI.gameObject.SetActive(false);
        mRiderUI.gameObject.SetActive(false);
        mPetUI.gameObject.SetActive(true);
        mPetUI.ShowPage(-1);
    }

    void RefreshRider()
    {
        mMainUI.gameObject.SetActive(false);
        mPetUI.gameObject.SetActive(false);
        mRiderUI.gameObject.SetActive(true);
        mRiderUI.ShowPage(-1);
    }

    public void StartGame()
    {
        // The mode is reset to LevelMode here, except for an event's race (mode 4), which GotoGame starts.
        if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
            GameDataManager.setVal(G_DataType.GameMode, (int)GameModel.LevelMode);

        DebugLog.SendButtonLog(ButtonID.选人界面开始游戏, "");
        // Starts true; each failed check below clears it, and only a run with no failure reaches
        // GotoGame.
        bool gotoGame = true;
        m_StartGameFinger.gameObject.SetActive(false);
        // The role comes from the role selection whatever page is open, so the pet and rider pages
        // still launch with a role.
        int selectRoleId = mAvatarController.GetCurItemId(SelectAvatarItemType.人物);
        Item currenctRoleItem = ItemManager.instance.GetItem(selectRoleId);
        int roleId = selectRoleId;
        switch (mCurType)
        {
            case SelectAvatarItemType.人物:
                // When the role slot is a gift package, the gift prompt opens instead of a run.
                if (mMainUI.isCurRolePackage)
                {
                    gotoGame = false;
                    mMainUI.ShowNoteBuyRoleGift(true, true);
                }
                else if (currenctRoleItem.Count > 0)
                {
                    // An owned role whose model is missing opens the download prompt and blocks
                    // the run.
                    if (!CheckItemModel(currenctRoleItem.itemId))
                    {
                        gotoGame = false;
                    }

                    roleId = selectRoleId;
                }
                else
                {
                    gotoGame = false;
                    // An unowned role opens the purchase prompt; both arguments are the selected
                    // role.
                    NoticeBuyItem(selectRoleId, roleId);
                }
                break;

            case SelectAvatarItemType.宠物:
                if (mPetUI.isCurPackageNode)
                {
                    gotoGame = false;
                    mPetUI.ShowNoteBuyGift(true);
                }
                else
                {
                    int curselectPetItemId = mAvatarController.GetCurItemId(mCurType);
                    Item curPetItem = ItemManager.instance.GetItem(curselectPetItemId);
                    // An unowned selected role falls back to the equipped role, so a pet run never
                    // uses a role the player lacks.
                    if (currenctRoleItem.Count > 0)
                    {
                        roleId = selectRoleId;
                    }
                    else
                    {
                        //还没有买人物就现在宠物页面让其购买
                        roleId = GameDataManager.getCurrentRoleId();
                    }
                    // The pet must be owned and have its model; otherwise a download or purchase
                    // prompt opens and the run waits.
                    if (curPetItem.Count > 0)
                    {
                        if (!CheckItemModel(curselectPetItemId))
                        {
                            gotoGame = false;
                        }
                    }
                    else
                    {
                        gotoGame = false;
                        NoticeBuyItem(curselectPetItemId, roleId);
                    }
                }
                break;

            case SelectAvatarItemType.坐骑:
                if (mRiderUI.isCurPackageNode)
                {
                    gotoGame = false;
                    mRiderUI.ShowNoteBuyGift(true);
                }
                else
                {
                    int curselectRiderItemId = mAvatarController.GetCurItemId(mCurType);
                    Item curRiderItem = ItemManager.instance.GetItem(curselectRiderItemId);
                    // Same role fallback as on the pet page.
                    if (currenctRoleItem.Count > 0)
                    {
                        roleId = selectRoleId;
                    }
                    else
                    {
                        //还没有买人物就现在坐骑页面让其购买
                        roleId = GameDataManager.getCurrentRoleId();
                    }
                    // Same ownership and model checks as for pets, applied to the selected rider.
                    if (curRiderItem.Count > 0)
                    {
                        if (!CheckItemModel(curselectRiderItemId))
                        {
                            gotoGame = false;
                        }
                    }
                    else
                    {
                        gotoGame = false;
                        NoticeBuyItem(curselectRiderItemId, roleId);
                    }
                }
                break;
        }

        if (!gotoGame)
        {
            if (GameDataManager.getVali(G_DataType.GameMode, false) == (int)GameModel.RushMode)
            {
                Is_ClickFlyMode = true;
                GameDataManager.setVal(G_DataType.GameMode, (int)modelBeforeFlyModeClick);
            }
        }
        else
            GotoGame(roleId);
    }

    void GotoGame(int roleId)
    {
        // The chosen role is saved before routing, so the scene that opens next reads it.
        DataController.instance.SaveGameData(roleId);
        GameModel currentEnumMode = (GameModel)GameDataManager.getVali(G_DataType.GameMode, false);
        // Rush mode opens the weapon panel first; endless and 争霸赛 go straight to the game scene
        // and record which mode was chosen.
        if (currentEnumMode == GameModel.RushMode || currentEnumMode == GameModel.Endless || currentEnumMode == GameModel.争霸赛)
        {
            Debug.LogError("mode1111---11---1--" + currentEnumMode);
            if (currentEnumMode == GameModel.RushMode)
            {
                //切换武器场景

                UIWeaponPanel.Show(WeaponFrom.选人界面, WeaponManager.instance.CurrentWeaponId, null, 1500, true);
            }
            else if (currentEnumMode == GameModel.Endless)
            {
                LTUIInterface.instance.GotoGameScene();
                ModelChoosePanel.SetRecord(ModelChoose.无尽模式, 0);
            }
            else if (currentEnumMode == GameModel.争霸赛)
            {
                LTUIInterface.instance.GotoGameScene();
                ModelChoosePanel.SetRecord(ModelChoose.争霸赛, 0);
            }
        }
        else if (currentEnumMode == GameModel.LevelMode)
        {
            // Level mode enters a special model level when SelectModelUI flags one, otherwise it
            // opens the level map.
            if (SelectModelUI.isSpecialLevel)
            {
                AldeniaManager.instance.logSender.SendTmpLog(1, 1, -1, null);
                ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
            }
            else
                UIMapManager.instance.ShowMap();
        }
        else if (currentEnumMode == GameModel.活动模式)
        {
            // Activity runs branch on the stored activity type; only TelCharge loads the game
            // scene here.
            switch ((ActivityType)GameDataManager.getVali(G_DataType.ActivityType, false))
            {

                case ActivityType.TelCharge:
                    LTUIInterface.instance.GotoGameScene();
                    break;

                case ActivityType.RedPaper:
                    // RedPaper starts nothing here, though the music still pauses and the panel
                    // still hides below.
                    break;
            }
        }

        // Every branch ends here, so the music pauses and the panel hides even when only a map or
        // weapon panel opened.
        MusicManager.instance.PauseBGM();
        Hide(true);
    }

    void NoticeBuyItem(int itemId, int roleId)
    {
        // Stores the role and item for the onPay callbacks, which read these fields instead of
        // parameters.
        mRoleId = roleId;
        mItem = ItemManager.instance.GetItem(itemId);
        string path = "";
        // Items are told apart by their tag; a tag other than role, pet or rider shows no prompt
        // at all.
        if (mItem.tag == "role")
        {
            roleAttr = RoleManager.instance.getRoleAttr(itemId);
            payItem = PayConfigManager.getPayConfig(roleAttr.unlockPayConfigId);
            string payWay = DataController.instance.GetAnnotateText(payItem, false);
            // Confirming sends the unlock payment at the role's minimum level. Declining outside
            // activity mode reselects the equipped role and starts the run with it.
            NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", UIUtil.GetBuyBtnTextNoSpace(), payWay, -1, (bool result) =>
            {
                if (result)
                {
                    Is_ClickFlyMode = false;
                    RoleUpgradeManager.dealPay(payItem, (ItemID)itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.选人界面, false);
                }
                else
                {
                    // In activity mode, declining simply closes the prompt and no run starts.
                    if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
                    {
                        Is_DontBuy = true;
                        mAvatarController.OnSelect(GameDataManager.getCurrentRoleIndex(), false);
                        Debug.LogError("GameDataManager.getCurrentRoleId()" + GameDataManager.getCurrentRoleId());
                        GotoGame(GameDataManager.getCurrentRoleId());
                    }
                }
            });

            // The picture path comes from the item id offset by 100, so item 102 loads bear_3.
            path = "Avatar/bear_" + (itemId - 100 + 1);
            NoticeUI.Show(mItem.name, path, param, 2000);
        }
        else if (mItem.tag == "pet")
        {
            petAttr = PetManager.SharedPetManager().GetPetAttribute(itemId);
            payItem = PayConfigManager.getPayConfig(petAttr.m_Config.unlockPayConfigId);
            string payWay = DataController.instance.GetAnnotateText(payItem, false);
            // Declining a pet outside activity mode still starts the run with roleId, without the
            // pet.
            NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", UIUtil.GetBuyBtnTextNoSpace(), payWay, -1, (bool result) =>
            {
                if (result)
                {
                    Is_ClickFlyMode = false;
                    PetUpgradeManager.dealPay(payItem, (ItemID)itemId, petAttr.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.选人界面, false);
                }
                else
                {
                    if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
                    {
                        Is_DontBuy = true;
                        GotoGame(roleId);
                    }
                }
            });
            // Pet pictures are offset by 31, so item 31 loads pet_1.
            path = "petegg/pet_" + (itemId - 31 + 1);
            NoticeUI.Show(mItem.name, path, param, 2000);
        }
        else if (mItem.tag == "rider")//坐骑
        {
            rider = RiderManager.instance.getRider(itemId);
            payItem = PayConfigManager.getPayConfig(rider.unlockPayItemId);
            string payWay = DataController.instance.GetAnnotateText(payItem, false);
            NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", UIUtil.GetBuyBtnTextNoSpace(), payWay, -1, (bool result) =>
            {
                if (result)
                {
                    Is_ClickFlyMode = false;
                    RiderUpgradeManager.dealPay(payItem, (ItemID)itemId, rider.minLevel, DealRiderReason.Unlock, PayPos.选人界面, false);
                }
                else
                {
                    if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
                    {
                        Is_DontBuy = true;
                        GotoGame(roleId);
                    }
                }
            });
            // Rider pictures are offset by 930, so item 930 loads rider_1.
            path = "petegg/rider_" + (itemId - 930 + 1);
            NoticeUI.Show(mItem.name, path, param, 2000);
        }
    }

    /// <summary>
    /// Same outcome as the role prompt's callback, but it reads payItem, mItem and roleAttr, so
    /// NoticeBuyItem for a role must have run first.
    /// </summary>
    void onPayRoleCallBack(bool result, int param1, int parma2)
    {
        if (result)
        {
            Is_ClickFlyMode = false;
            RoleUpgradeManager.dealPay(payItem, (ItemID)mItem.itemId, roleAttr.minLevel, DealRoleReason.Unlock, PayPos.选人界面, false);
        }
        else
        {
            if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
            {
                Is_DontBuy = true;
                mAvatarController.OnSelect(GameDataManager.getCurrentRoleIndex(), false);
                Debug.LogError("GameDataManager.getCurrentRoleId()" + GameDataManager.getCurrentRoleId());
                GotoGame(GameDataManager.getCurrentRoleId());
            }
        }
    }

    /// <summary>
    /// Reads payItem, mItem, petAttr and mRoleId left by the last pet NoticeBuyItem; declining
    /// starts the run with that role.
    /// </summary>
    void onPayPetCallBack(bool result, int param1, int parma2)
    {
        if (result)
        {
            Is_ClickFlyMode = false;
            PetUpgradeManager.dealPay(payItem, (ItemID)mItem.itemId, petAttr.m_Config.m_InitLevel, DealPetReason.Unlock, PayPos.选人界面, false);
        }
        else
        {
            if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
            {
                Is_DontBuy = true;
                GotoGame(mRoleId);
            }
        }
    }

    /// <summary>
    /// Reads the rider fields and mRoleId left by the last rider NoticeBuyItem.
    /// </summary>
    void onPayRiderCallBack(bool result, int param1, int param2)
    {
        if (result)
        {
            Is_ClickFlyMode = false;
            RiderUpgradeManager.dealPay(payItem, (ItemID)mItem.itemId, rider.minLevel, DealRiderReason.Unlock, PayPos.选人界面, false);
        }
        else
        {
            if (GameDataManager.getVali(G_DataType.GameMode, false) != (int)GameModel.活动模式)
            {
                Is_DontBuy = true;
                GotoGame(mRoleId);
            }
        }
    }

    /**
     * 检查当前模型是否下载
     **/
    public bool CheckItemModel(int itemId)
    {
        // Remembered before any prompt, because the confirmation callback only gets a bool.
        noticeDownloadItemId = itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        // Each tag is checked against its own model cache; a missing model opens the same
        // confirmation prompt and returns false.
        if (item.tag == "role" && !RoleModelManager.Instance.HasRoleModel(item.itemId))//无人物模型缓存
        {
            //弹出通知
            Debug.Log("提示下载人物");
            NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadCallBack, -1f, 2000);
            return false;
        }
        else if (item.tag == "pet" && !PetModelManager.SharedPetModelManager().HasPetModel(itemId))//无宠物模型缓存
        {
            //弹出通知
            Debug.Log("提示下载宠物");
            NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadCallBack, -1f, 2000);
            return false;
        }
        else if (item.tag == "rider" && !RiderModelManager.Instance.HasRiderModel(itemId))//无坐骑模型缓存
        {
            //弹出通知
            Debug.Log("提示下载坐骑");
            NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadCallBack, -1f, 2000);
            return false;
        }
        // Models that are present, and tags other than the three, pass.
        return true;
    }

    // 确认下载模型信息
    void OnConfirmDownloadCallBack(bool result)
    {
        if (result)
        {
            // Checks again, since the model may have arrived while the prompt was open, then hands
            // the download to the sub-UI that owns that kind of model.
            Item item = ItemManager.instance.GetItem(noticeDownloadItemId);
            if (item.tag == "role" && !RoleModelManager.Instance.HasRoleModel(item.itemId))//无人物模型缓存
            {
                mMainUI.DownloadRole();
            }
            else if (item.tag == "pet" && !PetModelManager.SharedPetModelManager().HasPetModel(item.itemId))//无宠物模型缓存
            {
                mPetUI.DownloadPetModel();
            }
            else if (item.tag == "rider" && !RiderModelManager.Instance.HasRiderModel(item.itemId))//无坐骑模型缓存
            {
                mRiderUI.DownloadRider();
            }
        }
    }

    bool isActivityMode()
    {
        // True during the pre-activity phase as well as in activity mode proper.
        return ActivityManager.Instance.IsPreActivityMode || GameDataManager.getVali(G_DataType.GameMode, false) == (int)GameModel.活动模式;
    }

    /**
     * 随机角色
     **/
    public void RandomRole()
    {
        // The random pick only runs when DataController allows it.
        if (!DataController.instance.GetRandomRole(true))
        {
            return;
        }

        // Gives a 0–99 roll: below 70 triggers for non-pure builds and below 30 for pure builds,
        // and never in activity mode.
        int random = UnityEngine.Random.Range(0, 100);
        if (random < 70 && !isActivityMode() && !DataController.instance.IsPure ||
            random < 30 && !isActivityMode() && DataController.instance.IsPure)
        {
            //随机进入选人界面
            int selectedItemId = mAvatarController.GetCurItemId(SelectAvatarItemType.人物);

            //筛选未购买人物
            List<int> UnBuyRoles = new List<int>();
            int roleCount = RoleManager.instance.getRoleCount();
            for (int i = 0; i < roleCount; i++)
            {
                // Role items follow person1 in order, so index i is person1 + i; unbought indices
                // are gathered.
                Item item = ItemManager.instance.GetItem(ItemID.person1 + i);
                if (item.Count <= 0)
                {
                    UnBuyRoles.Add(i);
                }
            }
            if (UnBuyRoles.Count > 0)
            {
                // For example, with indices 0 and 2 unbought, a roll of 2 selects person1 + 2;
                // with none unbought the current selection stays.
                selectedItemId = (int)ItemID.person1 + UnBuyRoles[UnityEngine.Random.Range(0, UnBuyRoles.Count)];
            }
            // The selection only changes while the role page is open, converting the item id back
            // to an index.
            if (mCurType == SelectAvatarItemType.人物)
            {
                UIAvatarChooseController.Instance.OnSelect(selectedItemId - (int)ItemID.person1, false);
            }
        }
    }

    public static void Hide(bool force)
    {
        // Static, so it also works when the panel was never woken; the pending invoke is cancelled
        // only when an instance exists.
        if (instance != null)
        {
            instance.CancelInvoke("DelayShowWeaponPush");
        }
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnProperty()
    {
        // If any item of the open page's kind is still missing, the matching gift opens instead. A
        // type with no case goes straight to the property page.
        switch (mCurType)
        {
            case SelectAvatarItemType.宠物:
                if (!PetManager.SharedPetManager().IsAllPetGot())
                {
                    GiftUI.Show(GiftType.宠物大礼包, null);
                    return;
                }
                break;

            case SelectAvatarItemType.人物:
                if (!RoleManager.instance.isAllRoleGot())
                {
                    GiftUI.Show(GiftType.人物礼包, null);
                    return;
                }
                break;

            case SelectAvatarItemType.坐骑:
                if (!RiderManager.instance.isAllRiderGot())
                {
                    GiftUI.Show(GiftType.坐骑礼包, null);
                    return;
                }
                break;

        }
        ShowProperty();

    }

    public void ShowProperty()
    {
        // The selection screen hides before the main panel opens its property page.
        Hide(false);
        int itemId = mAvatarController.GetCurItemId(SelectAvatarItemType.人物);
        // A negative id means nothing is selected, so the property page opens on the first role.
        if (itemId < 0)
        {
            itemId = (int)ItemID.person1;
        }


        AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "属性强化按钮", "");
        UIMainPanel.Show(itemId, UIMainPanelSelectType.属性, UIMainPanelPageType.人物属性);
    }

    public void OnClose()
    {
        // Close steps back one level at a time. A non-role avatar view returns to the role view; a
        // role view hides the avatars. In 争霸赛 mode a confirmation is asked; otherwise the player
        // goes back to mode selection.
        if (mAvatarController.IsCurrentAvatarShown())
        {
            if (mAvatarController.GetCurrentShownType() != SelectAvatarItemType.人物)
            {
                mAvatarController.OnShowModule(SelectAvatarItemType.人物, false);
                return;
            }
            else
            {
                mAvatarController.HideAvatars();
                return;
            }
        }
        else if (GameDataManager.getVali(G_DataType.GameMode, false) == (int)GameModel.争霸赛)
        {
            NoticeUI.Show("当前是争霸赛模式，是否确认退出？", CloseCompetitonCallBack, -1f, 2000);
            return;
        }
        Hide(true);
        SelectModelUI.Show();
    }

    /// <summary>
    /// Declining leaves the panel open and the mode unchanged.
    /// </summary>
    void CloseCompetitonCallBack(bool _result)
    {
        if (_result)
        {
            Hide(true);
            SelectModelUI.Show();
        }
        else
        {

        }
    }

    // 道具升级
    public void OnItemUpgraded(object sender, GameEvent evt)
    {
        // Only pet and rider upgrades of the item shown on the open page get the effect.
        ItemUpgradeEvent itemUpgradeEvent = evt as ItemUpgradeEvent;
        Item item = ItemManager.instance.GetItem(itemUpgradeEvent.itemId);

        if (item.tag == "rider" || item.tag == "pet")
        {
            if (item.itemId == mAvatarController.GetCurItemId(mCurType))
            {
                if (objEffect != null)
                {
                    Transform temp_transform = null;
                    Vector3 temp_V3 = Vector3.zero;
                    switch (mCurType)
                    {
                        case SelectAvatarItemType.宠物:
                            temp_transform = mPetUI.tranModelContainer;
                            temp_V3 = mPetUI.petModel.transform.localPosition;
                            // Pet effects always sit at height -140 in the container, whatever the
                            // model's height.
                            temp_V3.y = -140;
                            break;
                        case SelectAvatarItemType.人物:
                            temp_transform = mMainUI.tranModelContainer;
                            temp_V3 = mMainUI.roleModel.transform.localPosition;
                            break;
                        case SelectAvatarItemType.坐骑:
                            temp_transform = mRiderUI.tranModelContainer;
                            temp_V3 = mRiderUI.riderModel.transform.localPosition;
                            // Rider effects mirror the model's height, so a model at y 50 puts the
                            // effect at y -50.
                            temp_V3.y = temp_V3.y * -1;
                            break;
                    }
                    if (temp_transform != null)
                    {
                        GameObject effect = GameObject.Instantiate(objEffect) as GameObject;
                        // Set to the UI1 layer so the camera found in Update renders the effect
                        // alongside the models.
                        NGUITools.SetLayer(effect, LayerMask.NameToLayer("UI1"));
                        effect.transform.parent = temp_transform;
                        effect.transform.localScale = Vector3.one;
                        // The depth is flattened to 0 so the effect sits in the container's plane.
                        temp_V3.z = 0;
                        effect.transform.localPosition = temp_V3;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Runs on every enable; each rule whose role is not owned and whose fragment count is enough
    /// shows a tip, uses the fragments and grants one role.
    /// </summary>
    public void CheckFragment()
    {
        int canDoFragment = m_CanFragment.Count;
        Item tempRole;
        Item tempFragment;
        for (int i = 0; i < canDoFragment; i++)
        {
            tempRole = ItemManager.instance.GetItem(m_CanFragment[i].RoleId);
            // Once the role is granted its count is above zero, so the same rule never exchanges
            // twice.
            if (tempRole.Count <= 0)
            {
                tempFragment = ItemManager.instance.GetItem(m_CanFragment[i].FragmentId);
                if (tempFragment.Count >= m_CanFragment[i].FragmentNeed)
                {
                    UIManager.instance.showAlertTip("已成功兑换" + tempRole.name);
                    // For example, a need of 30 with 45 held leaves 15 fragments and one role.
                    ItemManager.instance.UseItem(tempFragment.itemId, m_CanFragment[i].FragmentNeed);
                    ItemManager.instance.AddItem(tempRole.itemId, 1);
                }
            }
        }
    }



    /// <summary>
    /// Blinks the finger: after i_TimeInterval seconds hidden it shows, after as long shown it
    /// hides, with one timer shared by both phases.
    /// </summary>
    void SetStartGameFinger()
    {
        // Stops driving the finger once enough levels are passed, leaving it in whatever state it
        // had.
        if (cur_levelcount >= this.StartGameFingerLevel)
            return;
        if (is_ShowStartGameFinger)
        {
            if (!m_StartGameFinger.gameObject.activeSelf)
            {
                if (i_timeFinger >= i_TimeInterval)
                {
                    m_StartGameFinger.gameObject.SetActive(true);
                    i_timeFinger = 0;
                }
                else
                {
                    i_timeFinger += Time.deltaTime;
                }
            }
            else
            {
                if (i_timeFinger >= i_TimeInterval)
                {
                    m_StartGameFinger.gameObject.SetActive(false);
                    i_timeFinger = 0;
                }
                else
                {
                    i_timeFinger += Time.deltaTime;
                }
            }
        }

    }

    /// <summary>
    /// A stored value above zero means the level-map gift push was already collected.
    /// </summary>
    private bool HasCollectedGiftPush()
    {
        return PlayerUtils.GetInt("levelmap_gift_push", 0) > 0;
    }
    void ShowPushGift(int giftType = 0)
    {
        // Both settings come from the server, with defaults that show the gift at a rate of 100,
        // which means every time.
        bool showActivityGift = ServerData.GetBoolParam("showActivityGfitInLevelMap", true);
        int giftRate = ServerData.GetIntParam("activityGiftRateInLevelMap", 100);
        int count = ItemManager.instance.GetItem(ItemID.passLevelCount).Count;

        // With exactly 2 levels passed and the gift not yet collected, the free level reward
        // opens; with fewer than 2 nothing is shown.
        if (!HasCollectedGiftPush() && count == 2)
        {
            FreeLevelReward.Show(3500);
        }
        else if (count > 2)
        {
            // After 2 levels the push only appears on a return from a run.
            if (isBackFromGame)
            {
                int random = UnityEngine.Random.Range(0, 100);
                // Fires when the channel is not Cai189, the gift is enabled, the roll is under
                // giftRate and the SDK is none of CM, CMMM or CU. The IsCX check bypasses all of
                // these. For example, a giftRate of 40 shows it on about 40 of 100 returns.
                if ((GameDataManager.getCurrentChannel() != GameChannel.Cai189 && showActivityGift
                    && random < giftRate && !AldeniaManager.instance.aldeniaSDK.IsCM() && !AldeniaManager.instance.aldeniaSDK.IsCMMM()
                    && !AldeniaManager.instance.aldeniaSDK.IsCU()) ||
                    AldeniaManager.instance.aldeniaSDK.IsCX())
                {
                    GiftPushUI.Show("UIChoosePanel", (GiftPushType)giftType, false, false, true, null, 2000);
                }
            }
        }
    }


    //关卡模式入口----level1通关后解锁
    public void OpenModelChoose()
    {
        // For example, with a lock of 2, one passed level shows the tip and two passed levels open
        // the panel.
        if (ItemManager.instance.GetItem(ItemID.passLevelCount).Count < m_ModelChooseLevelLock)//至少通关_ModelChooseLevelLock关
        {
            UIManager.instance.showAlertTip("请先完成第" + m_ModelChooseLevelLock + "关!");
            return;
        }
        AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "每日挑战按钮", "");
        // The panel opens for the role currently shown by MainUI.
        ModelChoosePanel.Show((int)MainUI.instance.mCurShownRoleId);
    }
}
