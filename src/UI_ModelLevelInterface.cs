using System;

/// <summary>
/// Contract the level screens call for purchases, results, rewards, music and pushes; one class
/// implements all of it.
/// </summary>
public interface UI_ModelLevelInterface
{
    #region 选关界面
    /// <summary>
    /// 钻石购买
    /// </summary>
    void PurchaseDiamond();
    /// <summary>
    /// 金币购买
    /// </summary>
    void PurchaseCoin();
    /// <summary>
    /// 进入关卡
    /// </summary>
    /// <param name="doubleEffect">双倍效果奖励</param>
    /// <param name="keepStatue">保留状态</param>
    /// <param name="speedUp">起跑速度增加</param>
    void EnterModelLevel(bool doubleEffect,bool keepStatue,bool speedUp);
    /// <summary>
    /// 下一关
    /// </summary>
    void NextLevel();
    /// <summary>
    /// 结束无尽挑战
    /// </summary>
    /// <param name="model">无尽模式数据</param>
    void EndEndless(GameModel model);
    #endregion

    #region 关卡中
    /// <summary>
    /// 关卡结束
    /// </summary>
    void GameOver();
    /// <summary>
    /// 关卡结束 == 测试使用 == 
    /// </summary>
    void OnGameOverTest(string fromPanel, bool isWin, bool nextLevel, bool tryPush);

    /// <summary>
    /// 关卡结束
    /// </summary>
    void OnGameOver(string fromPanel, bool isWin, bool nextLevel, bool tryPush);
    /// <summary>
    /// 更新主角信息
    /// </summary>
    void UpdatePlayer(bool isFirstTime);
    #endregion

    #region 结算界面

    void ContinueGame();

    void ChallengeZeroStar();

    #endregion

    #region 购买体力

    /// <summary>
    /// The result comes back through buyResult rather than a return value, so callers must wait for
    /// the callback.
    /// </summary>
    void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_BII buyResult);

    #endregion

    #region 显示帮助窗口

    bool shouldShowHelp();

    #endregion

    #region 关闭小游戏窗口

    void GamePanelOnClose();

    #endregion

    #region 发送游戏结束时的统计

    void SendGameOverLog(bool result);

    #endregion

    #region 关卡结束前停止游戏的背景音乐和关闭循环音效

    void StopBGMWhenModelLevelGameOver();

    #endregion

    #region 返回选关界面

    void BackModelLevelListAndShow();

    #endregion

    #region 播放游戏结算时的代言人语音

    void PlayGameResultVoice();

    #endregion

    #region 播放不同功能的背景音乐

    void PlayMusic(PlayMusicID type);

    #endregion

    void OnReachStar(int star);


    /// <summary>
    /// Returns bool so the caller knows whether a panel opened; depth -1 is the default when none
    /// is given.
    /// </summary>
    bool ShowPropUI2(string fromPanel, bool showAnima, int pushType, int depth = -1);
    bool ShowGift(string fromPanel, bool showAnima, int pushType, int depth = -1);


     /// <summary>
     /// withAdd selects whether bonus additions are included in the coin amount.
     /// </summary>
     int GetCoinAdd(bool withAdd);

     void BackToMenu();

     bool ShowFingerInButton();

     //显示是否显示关卡描述 升级按钮
     bool ShowUpgradeBtnInLevelDesc(int level);

     //关卡界面与结算界面的能力升级后 刷新界面
     void UpgradeaAllUIForShow();

     bool DropBox();
     /// <summary>
     /// 返回 dropbox 出现的概率
     /// </summary>
     string GetDropBoxRate();
     /// <summary>
     /// 如果 之前玩的有大额充值  可以带出点数 这个方法 关卡结算页专用
     /// </summary>
     /// <param name="tag"> //点击宠物的tag 、、 RoomLobby 房间大厅买 //surpriseBox 惊喜宝箱 //wrongclick_giftshop 误点礼所买
     /// ///PetItem 宠物内新商店 //token_eggshop 扭蛋机新商店//tokeneggbutton 扭蛋入口 //fortune_fish转盘 
     /// Model 关卡购买//roleupgrade 角色升级购买//Roomenter 房间 //FreeWeapon 免费领取武器 //drop  游戏仓库 白包 //jump 捡白包
     /// ///flame沙漠关卡火焰UI</param>
     void TryShowGfitPaymentNote(UILabel lab, String tag);

     void TryShowPaymentNote(UILabel lab,int price, int priceInLess, int type);

     string GetPayItemAnnotate(PayConfigItem payItem);
     /// <summary>
     /// 获取游戏通关弹出的界面
     /// </summary>
     LevelResultShowType GetLevelWinShowType(LevelResultShowType defaultVal);
     /// <summary>
     /// 获取失败界面
     /// </summary>
     LevelResultShowType GetLevelFailShowType(LevelResultShowType defaultVal);
     /// <summary>
     /// 获取转轮模式
     /// </summary>
     LevelResultShowType GetRewardShowType(LevelResultShowType defaultVal);
     /// <summary>
     /// 在这里检测是否需要显示引导 客户端从服务器获得数据
     /// </summary>
     bool ShowGuidProgress();

     Item GetCardVipReward();


    bool ShowReplayAtEnd();

    /// <summary>
    /// 获取关卡的中是否保持站在初始位置
    /// </summary>
    bool KeepLevelPositioinStart();
    /// <summary>
    /// 关卡结束保存数据
    /// </summary>
    void SaveGameData();

    /// <summary>
    /// 判断是否需要检测升级计划
    /// </summary>
    /// <returns> 如果需要检测升级计划返回 false，如果不需要检测升级计划返回 true</returns>
    bool CheckStarConditioin();

    /// <summary>
    /// callback is how the caller continues once anything shown before the result is dealt with;
    /// the return tells whether something was shown.
    /// </summary>
    bool TryShowSthBeforeResult(CallBack_Void_B callback);

    ActivityGuidConfig GetActivityGuidInMapConfig();

    /// <summary>
    /// 关卡结束后针对胜利或者失败会显示一个额外的广告。这个广告通常是一个满屏的触发大额充值的广告。
    /// 目前来看主要是大地图和胜利的时候处于引导阶段。
    /// </summary>
    ActivityGuidConfig GetActivityGuidInResultConfig(bool isWin);

    void ShowRoleProperty(int roleId);

    void ShowPowerStartGameUICallBack(ModelLevelMessage _gameLevel, PageIDs _pageId, CallBack_Void _callback);

    void ShowPowerStartGameUI(ModelLevelMessage _gameLevel, PageIDs _pageId);

    void OpenClickKefu();

    /// <summary>
    /// _callback reports the outcome, so the caller keeps going inside the callback.
    /// </summary>
    void CheckGiftControl(PageIDs _pageId, string _panel, int _showtimes, CallBack_Void_B _callback);

    void TryShowGiftPush(PageIDs id);

    bool IsSencondDayAndPay();

    bool GetShowVIPInMap();

    PayConfigItem GetRiderPayConfig(int _riderid);

    int GetRiderCount();

    int GetPlayerRunScoreWithAdd();

    int CheckNotShowFragmentId(int itemid);

    void GetPlayerLevel();

    void CheckTalkPanel(int i);

    string GetGiftPaymentNote(string _tag);

    bool DeviceIsLow();

    string GetBuyBtnTextNoSpace();
    string GetBuyBtnText();

    bool IsUseValidateUI();
}
