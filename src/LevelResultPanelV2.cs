/*
 * Drives the end-of-level result screen: it picks which panel prefab to open, records win and loss
 * counts, task progress, experience and drops, and lays out the action buttons for a win or a
 * loss. The static Show opens the panel through UIManager and then calls ShowPage, which sets the
 * replay reward, the button layout and the fight-experience bar. The button handlers then leave
 * through Back, buy another attempt in Replay, or go to other screens. The static Name is shared
 * state that later lookups use to find and hide the open panel. NoticeRetryLevel is a small
 * confirm dialog that spends a cost of item 1 and reports the choice through a callback.
 */
using UnityEngine;

public class LevelResultPanelV2 : BasicLevelResultUI
{
    /// <summary>
    /// Prefab name of the result panel currently in use; Show sets it, and RefreshRoleProerty and
    /// Back read it to find and hide that same panel.
    /// </summary>
    public static string Name;

    /// <summary>
    /// Level threshold for the continue button in UpgradeNum and UpgradeNum2: the button appears
    /// only when the current level is strictly greater than this and the level was won.
    /// </summary>
    public int showContinueLevel = 5;

    private DropBoxController dropBoxController;

    /// <summary>
    /// Amount of item 1 that Replay spends for one retry.
    /// </summary>
    public int replayCost = 20;
    /// <summary>
    /// How many copies of item 806 or 807 Replay grants for the Add_Boomb or Add_Grass reward, and
    /// the number shown in the reward text.
    /// </summary>
    public int rewardPropCount = 5;

    public LevelResultV2UIInfo mUI;
    public UILabel labFightLevel;
    public UISmoothProgressBar mSmoothPbBar;
    public UISprite spLogo;

    /// <summary>
    /// Reward chosen in ShowPage from the level type and applied only when Replay succeeds in
    /// spending replayCost.
    /// </summary>
    private ReplayReward mReward;

    /// <summary>
    /// Count of gift pushes that were shown, passed to CheckGiftControl on each enable and raised
    /// by OnShowGift.
    /// </summary>
    private int ShowGiftPushTimes = 0;

    void Awake()
    {
        // Cached once and null-checked before every use, because the panel may lack this
        // component.
        dropBoxController = GetComponent<DropBoxController>();
        // Listening from Awake to OnDestroy lets a role upgrade re-run CheckButton2 even while the
        // panel is hidden.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }


    /// <summary>
    /// V1 uses the V2 panel. The panel must be shown before GetPanel can return it.
    /// </summary>
    public static void Show(LevelResultShowType type, GameOverMessage message, int depth = -1)
    {
        // V1 and V2 share the V2 prefab. A value outside the three cases leaves Name at whatever
        // the previous call set.
        switch (type)
        {
            case LevelResultShowType.V1:
            case LevelResultShowType.V2:
                Name = "ModelLevelResultPanelV2";
                break;
            case LevelResultShowType.V3:
                Name = "ModelLevelResultPanelV3";
                break;
        }
        UIManager.instance.ShowPanel(Name);
        // GetPanel is called only after ShowPanel, so the panel object exists before its component
        // is read.
        LevelResultPanelV2 panel = UIManager.instance.GetPanel(Name).GetComponent<LevelResultPanelV2>();
        if (panel != null)
        {
            panel.ShowPage(type, message);
        }
    }

    void ShowPage(LevelResultShowType type, GameOverMessage message)
    {        
        // Added on every ShowPage and removed in Back, so each display that leaves through Back
        // keeps one subscription.
        GameEventDispatcher.addListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
        // The base call runs first. CheckButton2 and Back then read the inherited message field
        // instead of this parameter.
        base.ShowPage(type, message);
        GameDataManager.setVal(G_DataType.HistoryHighestStarNumber, message.starNumber);
        ModelLevelGameMessage gmessage = ModelLevelManager.instance.getModelLevelGameMessage();
        string part = "";

        // The level type decides the retry bonus offered here and applied in Replay. Boss levels
        // draw an item reward, chase and buff levels get Speed_Up, and every other type gets
        // Double_Target.
        switch ((levelTypeInUI)gmessage.levelType)
        {
            case levelTypeInUI.KillBoss:
            case levelTypeInUI.BossWar:
                // Range(0,100) returns 0 to 99, so a roll of 51 to 99 picks Add_Boomb and 0 to 50
                // picks Add_Grass.
                if (UnityEngine.Random.Range(0,100) > 50)
                {
                    part = ",开局即可赠送" + rewardPropCount + " " + ItemManager.instance.GetItem((ItemID)806).name;
                    mReward = ReplayReward.Add_Boomb;
                }
                else
                {
                    part = ",开局即可赠送" + rewardPropCount + " " + ItemManager.instance.GetItem((ItemID)807).name;                    
                    mReward = ReplayReward.Add_Grass;
                }
                break;
            case levelTypeInUI.CatchNPC:
            case levelTypeInUI.CatchRide:
            case levelTypeInUI.BuffPropMatch:
                part = ",开局即可超级加速";
                mReward = ReplayReward.Speed_Up;
                break;
            default:
                part = ",开局即可算作双倍目标";
                mReward = ReplayReward.Double_Target;
                break;
        }
        RestStars();
        UpdateStarConditionAndReward();
        ShowStartAnima();

        // Any star count above zero counts as a win here and everywhere else in the class.
        UpdateWinOrLoseSprite(message.starNumber > 0);

        Item currentRole = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());

        ShowCoinAnima();

        CheckButton2();

        ModelLevelMessage m2 = ModelLevelManager.instance.getModelLevelMessage();

        // The per-level counters are changed on the ModelLevelMessage object that the manager
        // returns, not on a local copy of the values.
        if (message.starNumber > 0)
        {
            m2.successTimes++;
        }
        else
        {
            m2.failedTimes++;
        }

        // When the page is entered for the first time and the guide progress is showing, no drop
        // is tried on this visit. In every other case the drop box gets the win flag.
        if (GameUtil.isFirstEnterPage(PanelName()) && ModelLevelUIController.ModelLevelImpl.ShowGuidProgress())
        {
        }
        else
        {

            if (dropBoxController != null)
            {
                dropBoxController.TryDrop(-1, message.starNumber > 0);
            }
        }

        // The visit is recorded only after the first-enter check above, so that check still counts
        // this visit as the first.
        GameUtil.SaveEnterPage(PanelName());
        spLogo.spriteName = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId()).spriteName;
        spLogo.MakePixelPerfect();
        // The sprite is first set to its pixel-perfect size and then doubled in scale.
        spLogo.transform.localScale = 2 * Vector3.one;

        RefreshRoleProerty();

        ModelLevelMessage mLevelMessage = ModelLevelManager.instance.getModelLevelMessage();
        bool isWin = message.starNumber > 0;
        // The last argument tells CalcExp whether this result is the first of its kind: for a win
        // it tests winTime <= 1, for a loss loseTime <= 1. Only a positive result is added to
        // FightExp.
        float experienceScale = RolePropertyManager.instance.CalcExp(GameDataManager.getVali(G_DataType.CurLevel, false), isWin, isWin ? mLevelMessage.winTime <= 1 : mLevelMessage.loseTime <= 1);
        if (experienceScale > 0)
        {
            RolePropertyManager.instance.FightExp += experienceScale;
        }
    }

    /// <summary>
    /// Reports win-related task progress and shows or hides the result buttons by star count.
    /// Because it only toggles visibility, running it again from OnItemUpgradeEvent re-applies the
    /// same layout. It ends by refreshing the upgrade button.
    /// </summary>
    void CheckButton2()
    {
        if (message.starNumber > 0)
        {
            TaskManager.instance.onTaskProgress(TaskType.AchievementSN, GameDataManager.getVali(G_DataType.CurLevel, false), 2);
            // The count of item 1150 limits how many levels are summed for the star-collection
            // task.
            int getupCount = ItemManager.instance.GetItem((ItemID)1150).Count;
            int totalStar = 0;
            // Capped at 30: with a count of 42 the loop reads levels 1 through 30 only.
            if (getupCount > 30)
            {
                getupCount = 30;
            }
            for (int i = 0; i < getupCount; i++)
            {
                ModelLevelMessage lm = ModelLevelManager.instance.getLevelMessage(i + 1);
                totalStar += lm.star;
            }

            TaskManager.instance.onTaskProgress(TaskType.CollectionStar, totalStar, 2);

            // The hint finger is moved under the big continue button. Its position is set after
            // the reparenting so that it is local to the new parent.
            m_ContinueBtnFinger.transform.parent = mUI.m_ContinueBigBtn.transform;
            m_ContinueBtnFinger.transform.localPosition = new Vector3(118.0f, -50.0f, 0);

            // A one- or two-star win shows the power button next to the big continue button. A
            // three-star win hides the power button instead.
            if (message.starNumber < 3)
            {
                mUI.m_OpenEggBtn.gameObject.SetActive(false);
                mUI.m_ContinueBigBtn.gameObject.SetActive(true);
                mUI.m_PowerBtn.gameObject.SetActive(true);

                mUI.btnContinue.gameObject.SetActive(false);
                mUI.btnReplay.gameObject.SetActive(false);
                mUI.m_VIPBtn.gameObject.SetActive(false);
            }
            else
            {
                TaskManager.instance.onTaskProgress(TaskType.OnceFullStarSN, GameDataManager.getVali(G_DataType.CurLevel, false), 2);
                 
                // Level parity decides the VIP button on a full-star win: level 7 gives 1, so the
                // button is shown, and level 8 gives 0, so it is hidden.
                int singleCount = GameDataManager.getVali(G_DataType.CurLevel, false) % 2;
                if (singleCount==0)
                {
                    mUI.m_OpenEggBtn.gameObject.SetActive(false);
                    mUI.m_VIPBtn.gameObject.SetActive(false);
                }
                else
                {
                    mUI.m_VIPBtn.gameObject.SetActive(true);
                    mUI.m_OpenEggBtn.gameObject.SetActive(false);
                }
                mUI.m_ContinueBigBtn.gameObject.SetActive(true);
                mUI.m_PowerBtn.gameObject.SetActive(false);

                mUI.btnContinue.gameObject.SetActive(false);
                mUI.btnReplay.gameObject.SetActive(false);
            }

            // The current level is stored as the map position and the map is told to jump, so it
            // can move there after the panel closes.
            ModelLevelManager.instance.CurBearStandAt = GameDataManager.getVali(G_DataType.CurLevel, false);

            // Both the map manager and its current map may be absent, so each is checked before
            // the flag is set.
            if (UIMapManager.instance != null && UIMapManager.instance.curMap != null)
            {
                UIMapManager.instance.curMap.intentToJump = true;
            }
        }
        else
        {
            // A loss shows the small continue and replay buttons and the power button, and puts
            // the finger on the small continue button.
            mUI.m_OpenEggBtn.gameObject.SetActive(false);
            mUI.m_ContinueBigBtn.gameObject.SetActive(false);
            mUI.m_PowerBtn.gameObject.SetActive(true);

            mUI.btnContinue.gameObject.SetActive(true);
            mUI.btnReplay.gameObject.SetActive(true);
            mUI.m_VIPBtn.gameObject.SetActive(false);
            m_ContinueBtnFinger.transform.parent = mUI.btnContinue.transform;
            m_ContinueBtnFinger.transform.localPosition = new Vector3(121.0f, -24.0f, 0);
        }

        CheckUpgradeButton();
    }

    public void OnClickVIPBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡结算界面", "享受特权按钮", "");
        VIPUI.Show( -1,PageIDs.ResultPanel,-1);
    }

    private void CheckUpgradeButton()
    {
        Item currentRole = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
        // A role level of 5 or more counts as full. Below that, the badge shows the levels still
        // missing: level 2 shows "3".
        if (currentRole.Level >= 5)
        {
            mUI.labUpgrade.text = "已满级";
            mUI.btnUpgrade.enabled = false;
            mUI.rlNum.SetActive(false);
        }
        else
        {
            mUI.labUpgrade.text = "升级";
            mUI.btnUpgrade.enabled = true;
            mUI.rlNum.SetActive(true);
            mUI.labNum.text = (5 - currentRole.Level).ToString();
        }
    }


    public void OnClickOpenEgg()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "关卡结算界面", "十连抽按钮", "");
        // The second argument of the int overload is exclusive, so 0 is the result that takes the
        // first branch.
        int nMod= UnityEngine.Random.RandomRange(0, 1);
        int i_Id=-1;
        if (nMod == 0)
        {
            //物种
            i_Id= UnityEngine.Random.RandomRange(31, 34);
            
            PetAttribute _pet= PetManager.SharedPetManager().GetPetAttribute(i_Id);
            PayConfigItem _item= PayConfigManager.getPayConfig(_pet.m_Config.unlockPayConfigId);
            int i_pieceTo = 0;
            // A fragment id of zero or less leaves the owned count at 0, so the full fragment
            // price is passed on.
            if (_item.buyInFragmentId > 0)
            {
                i_pieceTo = ItemManager.instance.GetItem(_item.buyInFragmentId).Count;
            }
             
            // The last argument is the fragment shortfall: with a price of 50 and 12 fragments
            // owned, 38 is passed.
            OpenEggUI.Show(OpenEggFrom.LevelResultV2, i_Id, _item.buyInFragmentId, _item.priceInFragment - i_pieceTo);
        }
        else
        {
            //坐骑
            i_Id = UnityEngine.Random.RandomRange(931, 933);

            PayConfigItem _item = GetRiderPayConfig(i_Id);
            int i_pieceTo = 0;
            if (_item.buyInFragmentId > 0)
            {
                i_pieceTo = ItemManager.instance.GetItem(_item.buyInFragmentId).Count;
            }

            // Cancels a pending invoke of ShowDialog on this component before the egg screen
            // opens.
            CancelInvoke("ShowDialog");
            OpenEggUI.Show(OpenEggFrom.LevelResultV2, i_Id, _item.buyInFragmentId, (_item.priceInFragment - i_pieceTo));
        }

    }
    
	/// <summary>
	/// 获得坐骑开宝箱价格
	/// </summary>
	/// <returns>The rider pay config.</returns>
	/// <param name="_riderId">坐骑ID</param>
    public PayConfigItem GetRiderPayConfig(int _riderId)
    {
        return ModelLevelUIController.ModelLevelImpl.GetRiderPayConfig(_riderId);
    }

    public void OpenPowerStartGame()
    {
        // Reads the stored record for the current level so the power start screen opens for that
        // level. ReplayFree is passed as the callback.
        ModelLevelMessage lLevelConfig = ModelLevelManager.instance.getLevelMessage(
                    GameDataManager.getVali(G_DataType.CurLevel, false)
                );
        ModelLevelUIController.ModelLevelImpl.ShowPowerStartGameUICallBack(lLevelConfig, PageIDs.ResultPanel,ReplayFree); 
    }

    void OnEnable()
    {
        // Gift control runs only when IsSencondDayAndPay allows it. ShowGiftPushTimes goes in, and
        // OnShowGift updates it through the callback.
        if (ModelLevelUIController.ModelLevelImpl.IsSencondDayAndPay())
        {
            ModelLevelUIController.ModelLevelImpl.CheckGiftControl(PageIDs.ResultPanel, PanelName(), ShowGiftPushTimes, OnShowGift);
        }
        TaskManager.instance.onTaskProgress(TaskType.DistanceSN, (int)DynamicData.RunDistance, 2);
        TaskManager.instance.onTaskProgress(TaskType.MouseScoreCount, ModelLevelUIController.ModelLevelImpl.GetPlayerRunScoreWithAdd(), 2);
        TaskManager.instance.onTaskProgress(TaskType.CoinSN, ModelLevelUIController.ModelLevelImpl.GetCoinAdd(true), 2);

        // Cached for SetStartGameFinger, which stops the blinking hint once this count reaches
        // m_FingerLevel.
        cur_levelcount = ItemManager.instance.GetItem((ItemID)1150).Count;

        ModelLevelUIController.ModelLevelImpl.TryShowGiftPush(PageIDs.ResultPanel);        
    }

    private void OnShowGift(bool result)
    {
        if (result)
        {
            ShowGiftPushTimes++;
        }
    }

    /// <summary>
    /// Sets the labels and click handlers of the replay and next-level buttons for a win or a loss
    /// and for V2 or V3. Each onClick list is cleared before a handler is added, so repeated calls
    /// do not stack handlers.
    /// </summary>
    void CheckButton()
    {
        Item currentRole = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
        if (message.starNumber > 0)
        {
            mUI.btnReplay.onClick.Clear();
            mUI.btnNextLevel.onClick.Clear();
            switch (mType)
            {
                case LevelResultShowType.V2:
                    mUI.labReplay.text = "重玩本关";
                    mUI.btnReplay.onClick.Add(new EventDelegate(this, "Replay"));
                    break;
                case LevelResultShowType.V3:
                    mUI.labReplay.text = "继续挑战";
                    mUI.btnReplay.onClick.Add(new EventDelegate(this, "Continue"));
                    break;
            }
            // On the final level the next-level label reads "继续游戏" rather than "下一关". NextLevel
            // tests the same condition and closes instead of advancing.
            if (GameDataManager.getVali(G_DataType.CurLevel, false) == ModelLevelManager.instance.getLevelCount())
            {
                mUI.labNextLevel.text = "继续游戏";
            }
            else
            {
                if (isNeedGuid())
                {
                    mUI.labNextLevel.text = "继续游戏";
                }
                else
                {
                    mUI.labNextLevel.text = "下一关";
                }
            }
            mUI.btnNextLevel.gameObject.SetActive(true);
            mUI.btnNextLevel.onClick.Add(new EventDelegate(this, "NextLevel"));
            int curLevel = GameDataManager.getVali(G_DataType.CurLevel, false);
            // From level 5 on, the next-level button may be moved to Continue or hidden, depending
            // on the role level and whether the continue button is visible.
            if (curLevel >= 5)
            {
                if (mUI.btnNextLevel.gameObject.activeSelf)
                {
                    bool disableContinueBtn = true;
                    // With a full-level role and no continue button visible, next-level is rewired
                    // to Continue. disableContinueBtn stays true, so the upgrade button is then
                    // resized to the replay button's size and moved to its row.
                    if (currentRole.Level >= 5 && !mUI.btnContinue.gameObject.activeSelf)
                    {
                        mUI.labNextLevel.text = "继续游戏";
                        mUI.btnNextLevel.onClick.Clear();
                        mUI.btnNextLevel.onClick.Add(new EventDelegate(this, "Continue"));
                    }
                    else
                    {
                        if (mUI.btnContinue.gameObject.activeSelf)
                        {
                            // The continue button already offers the same action, so the
                            // next-level button is hidden and the upgrade button takes the replay
                            // size below.
                            mUI.btnNextLevel.gameObject.SetActive(false);
                        }
                        else
                        {
                            // This is the only path where the upgrade button keeps its current
                            // size and position.
                            disableContinueBtn = false;
                            mUI.labNextLevel.text = "继续游戏";
                            mUI.btnNextLevel.onClick.Clear();
                            mUI.btnNextLevel.onClick.Add(new EventDelegate(this, "Continue"));
                            mUI.btnNextLevel.gameObject.SetActive(true);
                        }
                        mUI.btnUpgrade.gameObject.SetActive(true);
                    }
                    if (disableContinueBtn)
                    {
                        mUI.spUpgrade.SetDimensions(mUI.spReplay.width, mUI.spReplay.height);
                        mUI.btnUpgrade.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
                    }
                }
            }
            ModelLevelManager.instance.CurBearStandAt = GameDataManager.getVali(G_DataType.CurLevel, false);

            if (UIMapManager.instance != null && UIMapManager.instance.curMap != null)
            {
                UIMapManager.instance.curMap.intentToJump = true;
            }
        }
        else
        {
            mUI.btnNextLevel.onClick.Clear();
            mUI.btnReplay.onClick.Clear();
            // On a loss, V2 offers a paid Replay plus Continue. V3 offers Continue plus a free
            // retry through ReplayFree.
            switch (mType)
            {
                case LevelResultShowType.V2:
                    mUI.labReplay.text = "确定重玩";
                    mUI.labNextLevel.text = "继续游戏";
                    mUI.btnReplay.onClick.Add(new EventDelegate(this, "Replay"));
                    mUI.btnNextLevel.onClick.Add(new EventDelegate(this, "Continue"));
                    break;
                case LevelResultShowType.V3:
                    mUI.labReplay.text = "继续游戏";
                    mUI.labNextLevel.text = "重新挑战";
                    mUI.btnReplay.onClick.Add(new EventDelegate(this, "Continue"));
                    mUI.btnNextLevel.onClick.Add(new EventDelegate(this, "ReplayFree"));
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the fight level and sets the bar target to the experience held divided by the
    /// experience needed for the current level. At the maximum level the bar is filled at once.
    /// </summary>
    void RefreshRoleProerty()
    {
        int level = RolePropertyManager.instance.FightLevel;
        labFightLevel.text = "等级." + level;

        float nowExp = RolePropertyManager.instance.FightLevelExpVal;
        float nextExp = RolePropertyManager.instance.FindLevelExp(level);

        // Example: 30 of 120 experience gives 0.25. No check guards against nextExp being zero.
        float brocessbarPercent = nowExp / nextExp;

        if (RolePropertyManager.instance.FightLevel >= RolePropertyManager.instance.MaxLevel)
        {
            // The panel is looked up again through the static Name rather than using this
            // instance.
            LevelResultPanelV2 myScreen = UIManager.instance.GetPanel(Name).GetComponent<LevelResultPanelV2>();
            myScreen.mSmoothPbBar.SetFull();
        }
        else
        {

            // A ratio of exactly 0, for example right after a level-up, makes the bar target 1.
            // The smooth bar can then run to full instead of snapping back.
            if (brocessbarPercent == 0)
            {
                LevelResultPanelV2 myScreen = UIManager.instance.GetPanel(Name).GetComponent<LevelResultPanelV2>();
                myScreen.mSmoothPbBar.SetTarget(1);
            }
            else
            {
                LevelResultPanelV2 myScreen = UIManager.instance.GetPanel(Name).GetComponent<LevelResultPanelV2>();
                myScreen.mSmoothPbBar.SetTarget(brocessbarPercent);
            }
        }
    }

    /// <summary>
    /// Resets button scales and sizes, then places the continue, upgrade and next-level buttons by
    /// the current level and role level. Upgrade sits above next-level while the role is below
    /// level 5.
    /// </summary>
    void UpgradeNum()
    {
        mUI.btnUpgrade.transform.localScale = Vector3.one;
        mUI.btnNextLevel.transform.localScale = Vector3.one;
        mUI.spNextLevel.SetDimensions((int)mUI.normalBtnSize.x, (int)mUI.normalBtnSize.y);
        mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, -105, 0);
        mUI.spUpgrade.SetDimensions((int)mUI.normalBtnSize.x, (int)mUI.normalBtnSize.y);
        mUI.btnUpgrade.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, -13, 0);
        Item currentRole = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());

        int curLevel = GameDataManager.getVali(G_DataType.CurLevel, false);
        if (mUI.btnContinue != null)
        {
            // Example with showContinueLevel at 5: a win on level 6 shows continue and moves the
            // bottom group to bottomPosInHighLevel, while a win on level 5 hides it and resets the
            // group to the origin.
            if (curLevel > showContinueLevel && message.starNumber > 0)
            {
                mUI.btnContinue.gameObject.SetActive(true);
                mUI.rlBottomContent.transform.localPosition = mUI.bottomPosInHighLevel;
            }
            else
            {
                mUI.btnContinue.gameObject.SetActive(false);
                mUI.rlBottomContent.transform.localPosition = Vector3.zero;
            }

        }

        if (currentRole.Level < 5)
        {
            mUI.btnUpgrade.gameObject.SetActive(true);
            mUI.spNextLevel.SetDimensions(mUI.spUpgrade.width, mUI.spUpgrade.height);
            mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnNextLevel.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
            // This second assignment overwrites the one above, so next-level ends at the upgrade
            // button's x and a y of -100.
            mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, -100, 0);
            mUI.rlNum.SetActive(true);
            mUI.labNum.text = (5 - currentRole.Level).ToString();
            mUI.labUpgrade.text = "升  级";
        }
        else
        {
            mUI.btnUpgrade.gameObject.SetActive(false);
            mUI.rlNum.SetActive(false);
            mUI.spNextLevel.SetDimensions(mUI.spReplay.width, mUI.spReplay.height);
            mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnNextLevel.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
            mUI.labUpgrade.text = "已 满 级";
        }
    }

    /// <summary>
    /// Same continue-button rule as UpgradeNum. It differs in that, for a role below level 5,
    /// next-level is shown only on levels under 5. From level 5 on, upgrade alone takes the replay
    /// button's size and row.
    /// </summary>
    void UpgradeNum2()
    {
        Item currentRole = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());

        int curLevel = GameDataManager.getVali(G_DataType.CurLevel, false);
        if (mUI.btnContinue != null)
        {
            if (curLevel > showContinueLevel && message.starNumber > 0)
            {
                mUI.btnContinue.gameObject.SetActive(true);
                mUI.rlBottomContent.transform.localPosition = mUI.bottomPosInHighLevel;
            }
            else
            {
                mUI.btnContinue.gameObject.SetActive(false);
                mUI.rlBottomContent.transform.localPosition = Vector3.zero;
            }

        }

        int i_Level = GameDataManager.getVali(G_DataType.CurLevel, false);

        if (currentRole.Level < 5)
        {
            mUI.btnUpgrade.gameObject.SetActive(true);
            mUI.labNum.text = (5 - currentRole.Level).ToString();

            if (i_Level < 5)
            {
                mUI.btnNextLevel.gameObject.SetActive(true);

                mUI.spNextLevel.SetDimensions((int)mUI.normalBtnSize.x, (int)mUI.normalBtnSize.y);
                mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, -100, 0);
                mUI.spUpgrade.SetDimensions((int)mUI.normalBtnSize.x, (int)mUI.normalBtnSize.y);
                mUI.btnUpgrade.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
            }
            else
            {
                mUI.btnNextLevel.gameObject.SetActive(false);
                mUI.spUpgrade.SetDimensions(mUI.spReplay.width, mUI.spReplay.height);
                mUI.btnUpgrade.transform.localPosition = new Vector3(mUI.btnUpgrade.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
            }
            
        }
        else
        {
            mUI.btnUpgrade.gameObject.SetActive(false);
            mUI.spNextLevel.SetDimensions(mUI.spReplay.width, mUI.spReplay.height);
            mUI.btnNextLevel.transform.localPosition = new Vector3(mUI.btnNextLevel.transform.localPosition.x, mUI.btnReplay.transform.localPosition.y, 0);
        }
    }

    public void Upgrade()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.关卡结算升级按钮);
        ModelLevelUIController.ModelLevelImpl.UpdatePlayer(false);
        if (dropBoxController != null)
        {
            dropBoxController.Hide();
        }
    }

    public void NextLevel()
    {
        // Finishing the final level closes the panel through OnClose instead of requesting another
        // level.
        if (GameDataManager.getVali(G_DataType.CurLevel, false) == ModelLevelManager.instance.getLevelCount())
        {
            OnClose();
        }
        else
        {
            // Back hides the panel and reports the win with nextLevel true. It returns false here,
            // so the next level is then requested.
            if (Back(true, true))
            {
                return;
            }
            ModelLevelUIController.ModelLevelImpl.NextLevel();
        }
    }

    public void OnRoleProperty()
    {
        ModelLevelUIController.ModelLevelImpl.ShowRoleProperty(GameDataManager.getCurrentRoleId());
    }

    public void ShowUpgrade()
    {
        ModelLevelUIController.ModelLevelImpl.UpgradeaAllUIForShow();
    }

    public void ReplayFree()
    {
        // The panel is closed before the level is re-entered with all three bonus flags false, so
        // no paid reward applies.
        if (Back(true, false))
        {
            return;
        }
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
    }

    public void Replay()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.重新挑战);
        // A retry needs replayCost of item 1. If the spend fails, nothing is re-entered and a
        // purchase flow starts instead.
        if (ItemManager.instance.UseItem((ItemID)1, replayCost))
        {
            // The return value of Back is not checked here; the level is always re-entered after
            // it.
            Back(true, false);
            bool allDouble = false;
            bool stop = false;
            bool speedUp = false;
            // Each reward is applied only after a paid spend. The two item rewards are granted
            // before the level starts, with an alert, and the other two are passed to
            // EnterModelLevel as flags.
            switch (mReward)
            {
                case ReplayReward.Double_Target:
                    allDouble = true;
                    break;
                case ReplayReward.Speed_Up:
                    speedUp = true;
                    break;
                case ReplayReward.Add_Boomb:
                    ItemManager.instance.AddItem((ItemID)806, rewardPropCount);
                    UIManager.instance.showAlertTip("获得 " + ItemManager.instance.GetItem((ItemID)806).name + " x " + rewardPropCount);
                    break;
                case ReplayReward.Add_Grass:
                    ItemManager.instance.AddItem((ItemID)807, rewardPropCount);
                    UIManager.instance.showAlertTip("获得 " + ItemManager.instance.GetItem((ItemID)807).name + " x " + rewardPropCount);
                    break;
            }
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel(allDouble, stop, speedUp);
        }
        else
        {
            if (VIPManager.mInf.IsNeedShowNewUISystem())
            {
                // Both purchase paths pass OnPayResult, so a completed purchase runs Replay again
                // and retries the spend.
                VIPManager.mInf.ShowNewUISystem((ItemID)1, 70, OnPayResult);
            }
            else
                PaymentManager.instance.StartBuyItem(500, 1, 70, OnPayResult);
        }
    }

    private void OnPayResult(bool result, int param1, int param2)
    {
        // A failed or cancelled purchase leaves the panel open with no further action.
        if (result)
        {
            Replay();
        }
    }

    public void Continue()
    {
        ModelLevelUIController.ModelLevelImpl.GetPlayerLevel();
    }

    public void ShowUICallBackFalse()
    {
        Back(false, false);
    }

    public void OnClose()
    {
        ModelLevelUIController.ModelLevelImpl.GetPlayerLevel();
    }
    public void ShowUICallBackTrue()
    {
        Back(false, true);
    }

    protected override string PanelName()
    {
        return "LevelResultPanel";
    }

    /// <summary>
    /// Shared exit for every leaving action: it hides the drop box, removes the fight-experience
    /// listener added in ShowPage, hides the panel under Name, and reports the outcome to
    /// OnGameOverTest.
    /// </summary>
    private bool Back(bool nextLevel, bool checkGuid)
    {
        if (dropBoxController != null)
        {
            dropBoxController.Hide();
        }

        GameEventDispatcher.removeListener("FightExpUpgradeEvent", OnFightLevelUpgraded);
        UIManager.instance.HidePanel(Name, true);
        ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name, message.starNumber > 0, nextLevel, true);
        return false;
    }

    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        // The cast assumes only ItemUpgradeEvent instances arrive under this event name.
        ItemUpgradeEvent ev = ((ItemUpgradeEvent)evt);
        Item i = ItemManager.instance.GetItem(ev.itemId);
        // Only items tagged "role" change the buttons, because the upgrade button and its badge
        // depend on the current role's level.
        if (i.tag == "role")
        {

            CheckButton2();
        }
    }

    void OnFightLevelUpgraded(object sender, GameEvent evt)
    {
        RefreshRoleProerty();
    }

    void Update()
    {
        // Runs every frame, but SetStartGameFinger returns at once unless the hint is enabled and
        // the finger limit is not yet reached.
        SetStartGameFinger();
    }

    public bool is_ShowStartGameFinger = false;
    public float i_TimeInterval = 2.0f;
    /// <summary>
    /// The finger hint blinks only while cur_levelcount is below this value.
    /// </summary>
    public int m_FingerLevel = 3;

    /// <summary>
    /// Seconds since the finger last changed visibility. It is reset to 0 at each toggle.
    /// </summary>
    private float i_timeFinger = 0;
    public GameObject m_ContinueBtnFinger;

    private int cur_levelcount = 0;

    /// <summary>
    /// Blinks the hint finger by switching its visibility each time i_TimeInterval seconds pass.
    /// With 2 seconds it shows for about 2 seconds, hides for about 2, and so on. The time of the
    /// frame that crosses the limit is not carried over.
    /// </summary>
    void SetStartGameFinger()
    {
        if (cur_levelcount >= m_FingerLevel)
            return;
        if (!is_ShowStartGameFinger)
            return;


        if (!m_ContinueBtnFinger.gameObject.activeSelf)
        {
            if (i_timeFinger >= i_TimeInterval)
            {
                m_ContinueBtnFinger.gameObject.SetActive(true);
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
                m_ContinueBtnFinger.gameObject.SetActive(false);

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
/// Holds the inspector references and layout values that LevelResultPanelV2 reads through mUI.
/// </summary>
[System.Serializable]
public class LevelResultV2UIInfo
{
    public GameObject rlBottomContent;

    public UIButton btnUpgrade;
    public UISprite spUpgrade;
    public UILabel labUpgrade;
    public GameObject rlNum;
    public UILabel labNum;

    public UIButton btnNextLevel;
    public UISprite spNextLevel;
    public UILabel labNextLevel;
    public UIButton btnContinue;

    public UIButton btnReplay;
    public UISprite spReplay;
    public UILabel labReplay;
    /// <summary>
    /// Where the bottom button group moves when the continue button is shown for levels above
    /// showContinueLevel.
    /// </summary>
    public Vector3 bottomPosInHighLevel;

    /// <summary>
    /// Width and height applied to the next-level and upgrade sprites when they are reset to the
    /// normal size.
    /// </summary>
    public Vector2 normalBtnSize;
    public Vector3 defaultLeftTop;

    public UIButton m_ContinueBigBtn;
    public UIButton m_OpenEggBtn;
    public UIButton m_PowerBtn;

    public UIButton m_VIPBtn;
}

/// <summary>
/// A retry confirmation dialog that spends costDiamond of item 1 and reports the player's choice
/// through a callback.
/// </summary>
public class NoticeRetryLevel : MonoBehaviour
{
    const string Name = "NoticeRetryLevel";
    /// <summary>
    /// Set in Awake, so Show depends on ShowPanel activating the panel first to fill it.
    /// </summary>
    public static NoticeRetryLevel instance;

    public int costDiamond = 10;
    public UILabel labMessage;
    public UILabel labDiamond;
    public UILabel labPayAnnotate;

    /// <summary>
    /// Kept from the latest Show and called once with true on a paid confirm or with false on
    /// close.
    /// </summary>
    CallBack_Void_B onResultCb;
    private void Awake()
    {
        instance = this;
    }
    public static void Show(int curLevel, CallBack_Void_B onResultCb)
    {
        UIManager.instance.ShowPanel(Name);
        // The callback is stored before any button can be pressed, so OnConfirm and OnClose always
        // use the latest one.
        instance.RefreshPage(curLevel, onResultCb);
    }

    void RefreshPage(int curLevel, CallBack_Void_B onResultCb)
    {
        this.onResultCb = onResultCb;
        if (labPayAnnotate != null)
        {
            // Hidden first. TryShowPaymentNote receives the label and the cost and decides whether
            // to show it again.
            labPayAnnotate.gameObject.SetActive(false);
        }

        ModelLevelUIController.ModelLevelImpl.TryShowPaymentNote(labPayAnnotate, costDiamond, 2, 70);
    }

    public void OnConfirm()
    {
        // The purchase intent is logged on every confirm attempt, including the retry that
        // OnPayResult makes after a purchase.
        LogSender.SaveIntentPayInfo(PayReason.Buy,(int)PayChannelCategory.游戏内部计费,-1,-1,PayPos.重玩弹窗,"");
        // Only a successful spend hides the dialog and reports true. If the spend fails, the
        // dialog stays open while the purchase runs.
        if (ItemManager.instance.UseItem((ItemID)1, costDiamond))
        {
            UIManager.instance.HidePanel(Name, false);
            if (onResultCb != null)
            {
                onResultCb(true);
            }
        }
        else
        {
            if (VIPManager.mInf.IsNeedShowNewUISystem())
            {
                VIPManager.mInf.ShowNewUISystem((ItemID)1, 70, OnPayResult);
            }
            else
                PaymentManager.instance.StartBuyItem(-1, 1, 70, OnPayResult);
        }

    }

    void OnPayResult(bool result, int param1, int parma2)
    {
        if (result)
        {
            // After a successful purchase the whole confirm is retried, so the spend is attempted
            // again and the intent is logged again.
            OnConfirm();
        }
    }

    public void OnClose()
    {
        // Closing reports false to the caller, so it can continue without a retry.
        UIManager.instance.HidePanel(Name, false);
        if (onResultCb != null)
        {
            onResultCb(false);
        }
    }
}
