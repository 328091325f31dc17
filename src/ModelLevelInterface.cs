/*
 * Declares the contract a level-mode host fulfils for the shared game code: purchases, the run's
 * flow from entering a level through game over, continue, retry and return to menu, result and
 * gift UI choices, payment notes, sound, and config lookups. No state or call order is fixed here;
 * each implementation supplies the behavior, and callers depend only on these signatures.
 */
using UnityEngine;



public interface ModelLevelInterface
{
    //购买道具
    void PurchaseDiamond();

    void PurchaseCoin();

    /// <summary>
    /// The three options arrive as positional booleans, so callers must keep the order
    /// doubleEffect, keepStatue, speedUp.
    /// </summary>
    void EnterModelLevel(bool doubleEffect, bool keepStatue, bool speedUp);

    //开始下一个关卡
    void NextLevel();

    //结束无尽模式
    void EndEndless(GameModel model);

    //游戏失败
    void GameOver();

    //游戏失败弹出“返回主菜单” “重试” “充能” 三个按钮界面，触发这个函数
    void OnGameOver(string fromPanel, bool isWin, bool nextLevel, bool tryPush);

    //更新玩家，可能是是第一次进入游戏，当调用了“重试”的时候
    void UpdatePlayer(bool isFirstTime);

    //继续游戏， 在一次运行中使用复活道具
    void ContinueGame();

    //某些情况下玩家需要继续挑战0星
    void ChallengeZeroStar();

    /// <summary>
    /// The purchase outcome comes back through buyResult rather than a return value, so callers
    /// continue inside that callback.
    /// </summary>
    void BuyPermanentPhysical(ItemID id, int num, CallBack_Void_B buyResult);

    //游戏是否要显示帮忙界面
    bool shouldShowHelp();

    //关闭游戏面板
    void GamePanelOnClose();

    void SendGameOverLog(bool result);
    //当游戏失败后，停止播放关卡的背景音乐
    void StopBGMWhenModelLevelGameOver();

    //返回无尽关卡界面
    void BackModelLevelListAndShow();

    //播放游戏结果的音效语音
    void PlayGameResultVoice();

    //播放音效语音
    void PlayMusic(PlayMusicID type);

    //玩家在关卡中取得相应的星之后会调用这里
    void OnReachStar(int star);

    //在游戏界面中出现使用道具免费送道具的界面，show the free use item view in the game panel
    bool ShowPropUI(string fromPanel, bool showAnima, int pushType, int depth = -1);

    /// <summary>
    /// Shares ShowPropUI's parameters; when a caller omits depth through this interface, C# fills
    /// in -1 from the declaration here.
    /// </summary>
    bool ShowGift(string fromPanel, bool showAnima, int pushType, int depth = -1);

    //通过游戏调整后得到的金币
    int GetCoinAdd(bool withAdd);

    //回到主菜单
    void BackToMenu();
    bool ShowFingerInButton();

    bool ShowUpgradeBtnInLevelDesc(int level);

    void UpgradeaAllUIForShow();

    //掉落道具
    bool DropBox();

    //返回掉落道具的概率
    string GetDropBoxRate();

    void TryShowGfitPaymentNote(UILabel lab, string tag);

    void TryShowPaymentNote(UILabel lab, int price, int priceInLess, int type);

    string GetPayItemAnnotate(PayConfigItem payItem);

    /// <summary>
    /// This and the next two each take the caller's defaultVal and return the show type to use.
    /// </summary>
    LevelResultShowType GetLevelWinShowType(LevelResultShowType defaultVal);

    LevelResultShowType GetLevelFailShowType(LevelResultShowType defaultVal);

    LevelResultShowType GetRewardShowType(LevelResultShowType defaultVal);

    /// <summary>
    /// The notice page reports back through onPageResult instead of a return value.
    /// </summary>
    void ShowNotice(string message, string payAnnotate, CallBack_Void_B onPageResult);

    bool ShowGuidProgress();

    Item GetCardVipReward();

    bool ShowReplayAtEnd();

    //每次玩家复活后是否让玩家从起点开始跑
    bool KeepLevelPositioinStart();

    void SaveGameData();

    bool CheckStarConditioin();

    bool TryShowSthBeforeResult(CallBack_Void_B callback);

    /// 获得地图内的相关推荐置顶信息
    ActivityGuidConfig GetActivityGuidInMapConfig();

    /// 获得结算后的相关推荐置顶信息
    ActivityGuidConfig GetActivityGuidInResultConfig(bool isWin);

    void ShowRoleProperty(int roleId);

    /// <summary>
    /// Takes the same arguments as ShowPowerStartGameUI plus _callback, for callers that need a
    /// continuation.
    /// </summary>
    void ShowPowerStartGameUICallBack(ModelLevelMessage _gameLevel, PageIDs _pageId, CallBack_Void _callback);

    void ShowPowerStartGameUI(ModelLevelMessage _gameLevel, PageIDs _pageId);

    void OpenClickKefu();

    void CheckGiftControl(PageIDs _pageId, string _panel, int _showtimes, CallBack_Void_B _callback);

    //是否是第二天 并且 付费
    bool IsSencondDayAndPay();

    bool GetShowVIPInMap();

    PayConfigItem GetRiderPayConfig(int _riderid);

    void IsShowSnowEffectUI(bool is_show);

    /// 获得骑手数量
    int GetRiderCount();

    /// 获得计分信息
    int GetPlayerRunScoreWithAdd();

    int CheckNotShowFragmentId(int itemid);

    void GetPlayerLevel();
}
