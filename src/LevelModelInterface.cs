/*
 * Connects the level-mode UI to the game's singletons: UIManager, LTUIInterface, DataController,
 * GameDataManager, PaymentManager, MusicManager and many panels. Level flow runs through shared
 * GameDataManager keys. EnterModelLevel saves progress, writes the extend-mode code, resets the
 * time scale and loads the level scene. NextLevel writes the next level id and game mode, then
 * re-enters through ModelLevelUIController.ModelLevelImpl. Permanent purchases pair
 * BuyPermanentPhysical with OnPayResult through the payCallBack field and an event subscription,
 * and the activity-guide methods return configs whose closures chain several panels. Most
 * remaining members pass straight through to DataController or open a panel.
 */
using UnityEngine;
using System.Timers;
using LitJson;




/// <summary>
/// 开始游戏逻辑类[调用UI接口]
/// </summary>
/// 
public partial class UI_LevelModelInter : ModelLevelInterface, UI_ModelLevelInterface
{
    #region Material-Editor

		#region Common-Interace-Return-NoPanel

    /// <summary>
    /// Only the first true flag counts, checked in the order isDoubleEffect, keepStatue, speedUp,
    /// and it maps to 1, 2 or 3 in G_DATA_MODEL_LEVEL_EXTEND, with 0 when none is set. For example,
    /// (true, true, false) stores 1.
    /// </summary>
    public void EnterModelLevel(bool isDoubleEffect = false, bool keepStatue = false, bool speedUp = false)
    {
        // Close unused panels
        UIManager.instance.HidePanel("BearGameRunPanel", true);

        // Clears the VIP resurrection count so every level entry starts with a fresh count.
        LTUIInterface.instance.vipResurrectCount = 0;

        // The atlas panel is hidden only when it is currently registered with UIManager.
        if (UIManager.instance.GetPanel(PetAtlasUI.Name) != null)
        {
            UIManager.instance.HidePanel(PetAtlasUI.Name, true);
        }


        // Progress for the current role is saved before the level keys are changed and the scene
        // is loaded.
        DataController.instance.SaveGameData(GameDataManager.getCurrentRoleId());

        if (isDoubleEffect)
        {
            GameDataManager.setVal(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, 1);
        }
        else if (keepStatue)
        {
            GameDataManager.setVal(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, 2);
        }
        else if (speedUp)
        {
            GameDataManager.setVal(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, 3);
        }
        else
        {
            GameDataManager.setVal(G_DataType.G_DATA_MODEL_LEVEL_EXTEND, 0);
        }

        // Resets the time scale so the new scene runs at normal speed, whatever value it had
        // before.
        Time.timeScale = 1;
		//! 由游戏菜单跳转到游戏场景
		LTUIInterface.instance.GoToLevelModelScene();
    }
    
    /// <summary>
    /// Reads the stored level id. If it is already at or past the level count, the same scene
    /// reloads without advancing. Otherwise the id is incremented and the game mode is taken from
    /// the next level's message. For example, with id 4 and 10 levels, level 5 is loaded.
    /// </summary>
    public void NextLevel()
    {
		int levelPointer = GameDataManager.getVali(G_DataType.G_DATA_MODEL_CURRENT_LEVEL_ID);

        LTUIInterface.instance.vipResurrectCount = 0;
        DataController.instance.SaveGameData(GameDataManager.getCurrentRoleId());

        // When the pointer equals the count, no level pointer+1 exists, so the id is left as it
        // is.
        if (levelPointer >= ModelLevelManager.instance.getLevelCount())
        {
            LTUIInterface.instance.GoToLevelModelScene();
        }
        else
        {
            //! 更新下一关信息
            int level = levelPointer + 1;
            ModelLevelMessage messge = ModelLevelManager.instance.getLevelMessage(level);
            GameModel model = GameModel.GAME_MODEL_MARK;

            // A gameMode of 5 keeps GAME_MODEL_MARK, and any other value switches to REOWING.
            if (messge.gameMode != 5)
            {
                model = GameModel.REOWING;
            }

            // The mode and level id must be stored before entering, because the level scene reads
            // them from GameDataManager.
            GameDataManager.setVal(G_DataType.G_DATA_GAME_MODEL, (int) model);
            GameDataManager.setVal(G_DataType.G_DATA_MODEL_CURRENT_LEVEL_ID, level);

            // All flags are false, so the extend value for the next level is reset to 0.
            ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
        }
    }

    public void ContinueGame()
    {
		// Starts a resurrection payment at the PAY_CONTINUE position.
		LTUIInterface.instance.PayPlayerResurrection(PayPos.PAY_CONTINUE, false);
	}

    /// <summary>
    /// Only a successful payment leads to ContinueGame; a failed one does nothing.
    /// </summary>
    private void ContinueResult(bool isPayOk, int cid, int num)
    {
        if (isPayOk)
        {
            //继续游戏
            ContinueGame();
        }
    }

    //! 游戏失败入口函数
    public void GameOver() {
		// Reports a loss from the "GameOver" panel with nextLevel false and tryPush true, so
		// TryShowPushPanel receives false as its third argument.
		OnGameOver("GameOver", false, false, true);
	}

    /// <summary>
    /// DataController's post-game work runs first. For a normal level (index &gt;= 0 and not
    /// ACTIVITY_LEVEL), the push panel is skipped when nextLevel is true. For activity levels or a
    /// negative index it is always tried. tryPush is passed inverted.
    /// </summary>
    public void OnGameOver(string fromPanel, bool isWin, bool nextLevel, bool tryPush)
    {
        DataController.instance.DoSthAfterGameOver(isWin);

        int levelIndex = GameDataManager.getVali(G_DataType.G_DATA_MODEL_CURRENT_LEVEL_ID);
        GameModel gameModel = (GameModel) GameDataManager.getVali(G_DataType.G_DATA_GAME_MODEL);

        if (levelIndex >= 0 && gameModel != GameModel.ACTIVITY_LEVEL)
        {
            if (!nextLevel)
            {
                PushManager.TryShowPushPanel(fromPanel, isWin, !tryPush);
            }
        }
        else
        {
            PushManager.TryShowPushPanel(fromPanel, isWin, !tryPush);
        }
    }

    //! 结束无限模式
    public void EndEndless(GameModel model) {

        // The mode is stored before the scene change so the game scene starts in that mode.
        GameDataManager.setVal(G_DataType.G_DATA_GAME_MODEL, (int) model);
        LTUIInterface.instance.GotoGameScene();
    }

    private void OnMenuLoaded()
    {
        UIManager.instance.HidePanel("GameOverPanel", false);
        // Sends "cameraBackFromRole" to the scene object named "Start" after the game-over panel
        // is hidden.
        GameObject.Find ("Start").SendMessage("cameraBackFromRole");
    }

    //! 返回菜单界面
    public void BackToMenu() {
        ///! 游戏菜单统一由主菜单进入。
        MainUI.Show(false);
    }

    //! 前跳钻石购买界面
    public void PurchaseDiamond()
    {
        // The store opens with a null argument, the same as PurchaseCoin.
        StoreUI.Show(null);
    }

    //! 购买金币钻石
    public void PurchaseCoin()
    {
        StoreUI.Show(null);
    }


    public void ChallengeZeroStar()
    {

        // Grants the coins earned this round, including bonuses, then hides the tip UI.
        ItemManager.instance.AddItem(ItemID.COIN, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN));

        LTUIInterface.instance.ShowTipUI(false);
    }


    /// <summary>
    /// Holds the result callback for the pending permanent purchase. A new purchase overwrites it,
    /// and OnPayResult clears it.
    /// </summary>
    CallBack_Void_B payCallBack = null;
    public void BuyPermanentPhysical(ItemID itemId, int num, CallBack_Void_B buyPermanentPhysicalResult)
    {
        // The handler is subscribed before the purchase starts so the result event cannot be
        // missed.
        PaymentManager.instance.onPayResult += OnPayResult;
        payCallBack = buyPermanentPhysicalResult;
        int requestCode = -1;
        // Coin purchases use request code 230 and every other item uses 231; both fall in the
        // 230–250 range that OnPayResult handles.
        if (itemId == ItemID.COIN)
        {
            requestCode = 230;
        }
        else
        {
            requestCode = 231;
        }
        PaymentManager.instance.StartBuyItem(requestCode, itemId, num);
    }

    public void OnPayResult(int requestCode, int resultCode, int chargeId, bool alreadyAddToUserData)
    {
        // Request codes 230 through 250 inclusive belong to this flow. A resultCode of 1 reports
        // success, and any other value reports failure.
        if (requestCode >= 230 && requestCode <= 250)
        {
            if (resultCode == 1)
            {
                if (payCallBack != null)
                {
                    payCallBack(true);
                }
            }
            else//购买失败
            {

				if (payCallBack != null)
				{
					payCallBack(false);
				}
            }

            // Both purchase panels are hidden, whichever item was bought.
            BuyDiamondUI.Hide();
            BuyCoinUI.Hide();
        }

        // Any result, even one outside the range, clears the stored callback and unsubscribes this
        // handler.
        payCallBack = null;
        PaymentManager.instance.onPayResult -= OnPayResult;
    }

    public bool shouldShowHelp()
    {
		// Always returns false, so help is never requested.
		return false;
    }

    ///! 角色详情界面
    public void UpdatePlayer()
    {
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId(), false);
    }

    ///! 角色详情界面[带调整参数]
    public void UpdatePlayer(bool isFirstTime)
    {
        UpgradeInGame.Show(GameDataManager.getCurrentRoleId(), isFirstTime);
    }

    #endregion

    ///! 游戏主界面
    public void GamePanelOnClose()
    {
        // The pause panel opens only when PauseGame reports that the game was paused.
        if (LTUIInterface.instance.PauseGame())
        {
            UIManager.instance.ShowPanel("GamePausePanel", 0);
        }
    }

    public Vector3 CalculateConstrainOffset(UIPanel panel, Vector2 min, Vector2 max)
    {
        // Always returns a zero offset, whatever panel and bounds are given.
        return Vector3.zero;
    }


    public void SendGameOverLog(bool result)
    {
        // State is saved and the game paused before the bonus-inclusive run score is stored in
        // G_DATA_GAME_RUN_SCORE, and the play log is sent after that.
        LTUIInterface.instance.SaveGameStateAndPause();
        GameDataManager.setVal(G_DataType.G_DATA_GAME_RUN_SCORE,LTUIInterface.instance.GetPlayerRunScoreWithAdd());
        AldeniaManager.instance.logSender.sendPlayLog(result);
    }

    public void StopBGMWhenModelLevelGameOver()
    {
        // Saves state and pauses before stopping the background music.
        LTUIInterface.instance.SaveGameStateAndPause();
        MusicManager.instance.StopBGM();
    }

    public void BackModelLevelListAndShow()
    {
        MainUI.Show(false);
    }

    public void PlayGameResultVoice()
    {
        MusicManager.instance.PlayGameOver();
    }

    #endregion

    #region Common-Interace-Nostory

    public void OnReachStar(int star)
    {
		// Star counts below 3 show a coin combo with value 100; 3 or more shows nothing.
		if (star < 3)
		    GameRunUI.instance.ShowCombo(ComboType.Star, RewardType.Coin, star, 100);
	}

    public void PlayMusic(PlayMusicID type)
    {
        // Ids not listed here play no sound.
        switch (type)
        {
            case PlayMusicID.BUTTON_CLICK:
                MusicManager.instance.PlayButtonClick();
                break;
		    case PlayMusicID.BUTTON_CLICK_BACK:
                MusicManager.instance.PlayBackButtonClick();
                break;
            case PlayMusicID.REOING_REWARD:
                MusicManager.instance.PlayGetReward();
                break;
            case PlayMusicID.MENU:
                MusicManager.instance.PlayChangePage();
                break;
        }
    }

    public bool ShowPropUI(string fromPanel, bool showAnima, int giftType, int depth = -1)
    {
        // Returns false without showing anything unless push control is 打开.
        if(DataController.instance.GetPushControl() != PushControl.打开)
        {
            return false;
        }

        // DataController chooses between the normal prop UI, which always returns true, and a gift
        // push whose own result is returned.
        if(DataController.instance.GetIsShowNormalPropUI())
        {
            PropUI.Show(-1);
            return true;
        }
        else
        {
            return GiftPushUI.TryShowGiftPush(fromPanel, false, false, showAnima, (GiftPushType)giftType, null, depth);
        }
    }

    public bool ShowGift(string fromPanel, bool showAnima, int giftType, int depth = -1)
    {
        // Unlike ShowPropUI, this skips the push-control check and always tries the gift push.
        return GiftPushUI.TryShowGiftPush(fromPanel, false, false, showAnima, (GiftPushType)giftType, null, depth);
    }

    public int GetCoinAdd(bool withAdd)
    {
        // withAdd selects the coin amount that includes bonuses.
        if(withAdd)
        {
            return LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd(ItemID.COIN);
        }
        else
        {
            return LTUIInterface.instance.GetPlayerSingleRoundCurrencyAdd(ItemID.COIN);
        }
    }

    #endregion

    #region Common-Interace-Pig

    public bool ShowFingerInButton()
    {
        return DataController.instance.GetShowFingerInButton();
    }

    public void UpgradeaAllUIForShow()
    {
        UpgradeAllUI.Show(2000);
    }

    public bool ShowUpgradeBtnInLevelDesc(int level)
    {
        return DataController.instance.GetIsTryShowButtonInLevelDescPanel(level);
    }

    public bool DropBox()
    {
        return DataController.instance.ShowDropBox();
    }

    public string GetDropBoxRate()
    {
        return DataController.instance.GetDropBoxRate();
    }

    public void TryShowGfitPaymentNote(UILabel lab, string tag)
    {
        DataController.instance.TryShowGfitPaymentNote(lab, tag);
    }

    public void TryShowPaymentNote(UILabel lab, int price, int priceInLess, int type = 1)
    {
        DataController.instance.TryShowPaymentNote(lab, price, priceInLess, (AnnotateType)type);
    }

    #endregion

    #region Java-Interace

    public LevelResultShowType GetLevelFailShowType(LevelResultShowType defaultVal)
    {
        return DataController.instance.GetLevelFailShowType(defaultVal);
    }

    public LevelResultShowType GetLevelWinShowType(LevelResultShowType defaultVal)
    {
        return DataController.instance.GetLevelFailShowType(defaultVal);
    }

    public LevelResultShowType GetRewardShowType(LevelResultShowType defaultVal)
    {
        return DataController.instance.GetRewardShowType(defaultVal);
    }

    public string GetPayItemAnnotate(PayConfigItem payItem)
    {
        return DataController.instance.GetAnnotateText(payItem);
    }

    public void ShowNotice(string message, string payAnnotate, CallBack_Void_B onPageResult)
    {
        // The confirm button text is empty when payAnnotate is null or empty; otherwise it comes
        // from UIUtil.
        NoticeUI.Show(NoticeUIParam.CreateParam(message, 
            string.IsNullOrEmpty(payAnnotate) ? "" : UIUtil.getConfirmBtnText(), 
            payAnnotate, -1, onPageResult));
    }

    public bool ShowGuidProgress()
    {
        return DataController.instance.ShowGuidProgress();
    }

    //! VIP卡的物品奖励
    public Item GetCardVipReward()
    {
        return DataController.instance.GetCardVipReward();
    }

    public bool ShowReplayAtEnd()
    {
        return DataController.instance.GetShowReplayDiamondAtEnd();
    }

    public bool KeepLevelPositioinStart()
    {
        return DataController.instance.GetIsKeepLevelPositionStart();
    }

    public void SaveGameData()
    {
        DataController.instance.SaveGameData();
    }

    public bool CheckStarConditioin()
    {
        return DataController.instance.CheckStarConditioin();
    }

    public bool TryShowSthBeforeResult(CallBack_Void_B callback)
    {
        // Only applies under the 单新手礼包 push control. The server flag defaults to true and the rate
        // to 100.
        if(DataController.instance.GetPushControl() == PushControl.单新手礼包)
        {
            bool inResult = ServerData.GetBoolParam("showActivityGfitInResult", true);
            int rate = ServerData.GetIntParam("activityGiftRateInResult", 100);
            // Random.Range(0, 100) with ints yields 0–99, so a rate of 100 always passes, and a
            // rate of 30 passes on rolls 0–29.
            if(inResult && (UnityEngine.Random.Range(0, 100) < rate))     //! 随机概率出结算时弹出活动礼包
            {
                // Returns true only when the gift panel actually opened; the callback is handed to
                // that panel.
                if(GiftPushUI.TryShowGiftPush("LevelResultPanel", true, true, false, GiftPushType.ActivityGift, callback))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void ShowActivityGift()
    {
    }

    /// <summary>
    /// OnGuid opens a 话费 ticket panel. onFeedBack is read only when the ticket result arrives, so
    /// callers can assign it after this returns. It is invoked with true only on success.
    /// </summary>
    public ActivityGuidConfig GetActivityGuidInMapConfig()
    {
        ActivityGuidConfig config = new ActivityGuidConfig();
        config.guidLevel = ActivityManager.Instance.ActivityGuidInMapLevel;
        config.OnGuid = () => {
            UIGetTicketPanel.Show((bool result) =>
            {
                if (result)
                {
                    if(config.onFeedBack != null)
                    {
                        config.onFeedBack(true);
                    }
                }
            }, TicketType.话费, 2000);
        };
        return config;
    }
        
    public ActivityGuidConfig GetActivityGuidInResultConfig(bool isWin)
    {
        ActivityGuidConfig config = new ActivityGuidConfig();
        // Pure mode sets the guide level to -10000; otherwise the activity's result guide level is
        // used.
        if (DataController.instance.IsPure)
        {
            config.guidLevel = -10000;
        }
        else
        {
            config.guidLevel = ActivityManager.Instance.ActivityGuidInResultLevel;
        }
        // The chain runs the post-game work, shows story 1, then a 红包 ticket panel, then the
        // activity list. Confirming the list enters the red-paper activity level. A failed ticket
        // sends the player back to the menu.
        config.OnGuid = () => {

            DataController.instance.DoSthAfterGameOver(isWin);

            UIStoryPanel.Show(1, (bool ret2, int storyId, int param2) =>
            {
                if (ret2 && storyId == 1)
                {
                    UIGetTicketPanel.Show((bool result) =>
                    {
                        if (result)
                        {

                            UIActivityListPanel.Show(EnterActivityListFrom.MainUI, 1, (bool ret) =>
                            {
                                
                                if (ret)
                                {
                                    // Progress is saved before the mode, enter type and level id
                                    // are overwritten for the activity level.
                                    DataController.instance.SaveGameData(GameDataManager.getCurrentRoleId());
                                    GameDataManager.setVal(G_DataType.G_DATA_GAME_MODEL, (int)GameModel.ACTIVITY_LEVEL);
                                    GameDataManager.setVal(G_DataType.G_DATA_INT_SYSTEM_ACTIVITY_ENTER_TYPE, 1);
                                    GameDataManager.setVal(G_DataType.G_DATA_MODEL_CURRENT_LEVEL_ID, DataController.instance.redPaperLevelId);
                                    ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);

                                    if(config.onFeedBack != null)
                                    {
                                        config.onFeedBack(true);
                                    }
                                }
                            });
                        }
                        else
                        {
                            LTUIInterface.instance.GotoMenuScene(false);
                        }
                    }, TicketType.红包, 2000);
                }
            });
        };
        return config;
    }

    public void ShowRoleProperty(int roleId)
    {
        UIMainPanel.Show(roleId, UIMainPanelSelectType.属性, UIMainPanelPageType.强制_人物属性);
    }

    public void ShowPowerStartGameUICallBack(ModelLevelMessage _gameLevel, PageIDs _pageID, CallBack_Void _callback)
    {
        PowerStartGame.Show(_gameLevel, _pageID, _callback);
    }

    public void ShowPowerStartGameUI(ModelLevelMessage _gameLevel, PageIDs _pageID)
    {
        PowerStartGame.Show(_gameLevel, _pageID, null);
    }

    public void OpenClickKefu()
    {
        KefuView.Show();
    }

    public void CheckGiftControl(PageIDs _pageId, string _panel, int _showtimes, CallBack_Void_B _callback)
    {
        DataController.instance.CheckGiftControl(_pageId, _panel, _showtimes, _callback);
    }


    public bool IsSencondDayAndPay()
    {
        // True only on the second day when the charge count is zero or less.
        return DataController.instance.IsSecondDay() && PaymentManager.instance.getChargeCount() <= 0;
    }

    public bool GetShowVIPInMap()
    {
        return DataController.instance.GetShowVIPInMap();
    }

    public PayConfigItem GetRiderPayConfig(int _riderid)
    {
        Rider rider = RiderManager.instance.getRider(_riderid);
        // The rider's unlock pay item id selects its pay config.
        PayConfigItem config = PayConfigManager.getPayConfig(rider.unlockPayItemId);
        return config;
    }

    public void IsShowSnowEffectUI(bool is_show)
    {
        // Snow is toggled only when the effect controller exists and LTUIInterface allows the snow
        // effect.
        if(EffectSnowControl.instance != null && LTUIInterface.instance.is_ShowSnowEffect)
        {
            EffectSnowControl.instance.IsShowSnowEffect(is_show);
        }
    }

    public int GetRiderCount()
    {
        return RiderManager.instance.RiderCount;
    }

    public void GetPlayerLevel()
    {
        // Logs at error level before showing the player level-up UI.
        Debug.LogError("GetPlayerLevel");
        PlayerLevelUPUI.Show();
        
    }

    public int GetPlayerRunScoreWithAdd()
    {
        return LTUIInterface.instance.GetPlayerRunScoreWithAdd();
    }

	public int CheckNotShowFragmentId(int itemid)
	{
        // Ids from 930 up to 930 + RiderCount - 1 are riders; with 5 riders, that is 930–934. Ids
        // from 31 up to 31 + PetCount - 1 are pets. The rider range is checked first.
        if(itemid >= 930 && itemid < 930 + RiderManager.instance.RiderCount)
        {
            Rider rider = RiderManager.instance.getRider(itemid);
            PayConfigItem config = PayConfigManager.getPayConfig(rider.unlockPayItemId);
            // A positive fragment id from the unlock pay config is returned; otherwise the method
            // falls through to -1.
            if(config.buyInFragmentId > 0)
            {
                return config.buyInFragmentId;
            }
        }
        else if(itemid >= 31 && itemid < 31 + PetManager.SharedPetManager().PetCount)
        {
            PetConfig config = PetManager.SharedPetManager().GetPetConfig(itemid);
            PayConfigItem payConfig = PayConfigManager.getPayConfig(config.unlockPayConfigId);
            if(payConfig.buyInFragmentId > 0)
            {
                return payConfig.buyInFragmentId;
            }
        }
        return -1;
    }
	#endregion

}
