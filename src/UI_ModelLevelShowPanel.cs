/*
 * Shows the pre-level panel for the level mode. The static Show opens the panel through UIManager.
 * ShowPage then loads the level's show message, fills the star rows, target text, reward grids and
 * the digit-sprite title, and subscribes to item upgrade events so a VIP level change re-runs
 * Flush. The start button may update a daily trial counter, closes the panel, asks
 * ModelLevelManager whether entry is allowed, and then either enters the level or shows a refusal
 * tip. Awake must run before Show, because it sets the static instance and loads the reward item
 * prefab.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 闯关模式开始界面
/// </summary>
public class UI_ModelLevelShowPanel : MonoBehaviour
{
    /// <summary>
    /// The upgrade button appears only when the LEVEL_COUNT item count is strictly greater than
    /// this value; with 2, it shows from a count of 3 upward.
    /// </summary>
    public int UpgradeBtnLevelLock = 2;
    private int level = 0;
    public const string Name = "ModelLevelShowPanel";
    public List<LevelStarItem> starts;
    public UILabel targetLabel;
    public Transform probablyRewardGrid;
    public Transform vipRewardGrid;
    public TweenScale tweenScale;
    public UIButton btnContinue;
    public UILabel labContinue;
    public UISprite spContinue;
    public UIButton btnUpgrade;
    public Vector3 posAtTwo;
    public GameObject rlTexture;
    private GameObject Reward_Item_Prefab;
    public PageTitle mTitle;
    public UISprite m_LevelSprite;//关卡编号

    /// <summary>
    /// 是否展示开始闯关界面开始词条的指引动画
    /// </summary>
    public bool is_ShowStartGameFinger = false;
    /// <summary>
    /// Seconds between toggles of the finger hint, so the hint is on for one interval and off for
    /// the next.
    /// </summary>
    public float i_TimeInterval = 2f;
    public int StartGameFingerLevel = 3;
    /// <summary>
    /// Time accumulated since the last finger toggle; it is reset to 0 on each toggle.
    /// </summary>
    private float i_timeFinger = 0;
    /// <summary>
    /// Snapshot of the LEVEL_COUNT item count taken in OnEnable. It is not refreshed while the
    /// panel stays enabled.
    /// </summary>
    private int cur_levelcount = 0;
    /// <summary>
    /// Level ID of the level being shown, written by Flush and compared against cur_levelcount in
    /// SetStartGameFinger.
    /// </summary>
    private int cur_level = 0;
    /// <summary>
    /// 手指动画
    /// </summary>
    public GameObject m_StartGameFinger;

    public UILabel m_VipBuyLabel;

    public ModelLevelShowMessage message;

    void OnEnable()
    {
        UIMapManager.instance.curMap.lockClick = false;

        // Read once per enable, so the finger check uses the count as it was when the panel
        // opened.
        cur_levelcount = ItemManager.instance.GetItem(ItemID.LEVEL_COUNT).Count;
        
        m_VipBuyLabel.text = ModelLevelUIController.ModelLevelImpl.GetBuyBtnTextNoSpace();
    }
    void OnClose()
    {
        ClosePanel();
    }

    /// <summary>
    /// Flush sets this to true and a successful entry sets it to false, so repeated clicks after
    /// entering do nothing until the next Flush.
    /// </summary>
    private bool canClickEnterGameButton;
    public void Flush()
    {
        canClickEnterGameButton = true;
        tweenScale.ResetToBeginning();
        tweenScale.enabled = true;

        // 获取关卡信息
        ModelLevelMessage m_LevelMessage = ModelLevelManager.instance.getLevelMessage(message.id);

        int vipLevel = VIPManager.getVipLevel();
        // A VIP level of zero or below is looked up as tier 1, so the reward lookup always
        // receives a level of at least 1.
        if (vipLevel <= 0)
            vipLevel = 1;
        message.vipReward = m_LevelMessage.getVIPRewardByVIPLevel(vipLevel);

        // Level type 9 replaces the star targets with rank labels that count down. With 3 stars,
        // row 0 shows 3, row 1 shows 2 and row 2 shows 1.
        bool shengcunMode = m_LevelMessage.levelType == 9;
        cur_level = m_LevelMessage.levelID;

        // 关卡数
        CalcTitle(m_LevelMessage.levelID);

        // 星星数信息
        for (int cnt = starts.Count, i = 0; i < cnt; i++)
        {
            LevelStarItem item = starts[i];

            if (shengcunMode)
            {
                item.labNum.text = "第" + (cnt - i) + "名";
            }
            else
            {
                item.labNum.text = message.starTargets[i];
            }

            // The first starNumber rows are lit. Sprite suffixes are 1-based, so row 0 uses
            // ye_light_1 or ye_dark_1.
            if (i < message.starNumber)
            {
                item.spLogo.spriteName = "ye_light_" + (i + 1);
                item.spBg.spriteName = "star_bg_light";
            }
            else
            {
                item.spLogo.spriteName = "ye_dark_" + (i + 1);
                item.spBg.spriteName = "star_bg_dark";
            }

            // 奖励
            string str = string.Empty;

            Item itm = message.Star_Reward[i][0];
        }

        // 目标信息
        targetLabel.text = message.target.ToString();
        // Each grid is emptied before it is refilled, so repeated Flush calls, such as after a VIP
        // upgrade, do not stack duplicate reward items.
        probablyRewardGrid.DeleteAllChild();
        probablyRewardGrid.AddItemToGrid(Reward_Item_Prefab, message.probablyRewardSpriteName);
        probablyRewardGrid.RefreshUIGrid();

        vipRewardGrid.DeleteAllChild();
        vipRewardGrid.AddItemToGrid(Reward_Item_Prefab, message.vipReward, false);
        vipRewardGrid.RefreshUIGrid();
        CheckButton();
    }

    void CheckButton()
    {
        // When the upgrade button is shown, the two buttons mirror each other at plus and minus
        // posAtTwo.x. Otherwise the continue button is centered at x 0.
        if (ItemManager.instance.GetItem(ItemID.LEVEL_COUNT).Count > UpgradeBtnLevelLock)
        {
            btnUpgrade.gameObject.SetActive(true);
            btnUpgrade.transform.localPosition = new Vector3(posAtTwo.x, posAtTwo.y, 0);
            btnContinue.transform.localPosition = new Vector3(-posAtTwo.x, posAtTwo.y, 0);
            labContinue.text = "开始挑战";

            btnContinue.normalSprite = "renwuxuanze_21";
            btnContinue.disabledSprite = "renwuxuanze_21";
            btnContinue.hoverSprite = "renwuxuanze_21";
            btnContinue.pressedSprite = "renwuxuanze_21";
            spContinue.spriteName = "renwuxuanze_21";
            
            rlTexture.gameObject.SetActive(true);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(false);
            btnContinue.transform.localPosition = new Vector3(0, posAtTwo.y, 0);
            labContinue.text = "开始挑战";

            btnContinue.normalSprite = "tongyong_huangseanniu";
            btnContinue.disabledSprite = "tongyong_huangseanniu";
            btnContinue.hoverSprite = "tongyong_huangseanniu";
            btnContinue.pressedSprite = "tongyong_huangseanniu";
            spContinue.spriteName = "tongyong_huangseanniu";
            
            rlTexture.gameObject.SetActive(false);
            
        }
    }


    public void ShowUpgrade()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.关卡描述我要变强按钮);
        ModelLevelUIController.ModelLevelImpl.UpgradeaAllUIForShow();
    }
    /// <summary>
    /// Builds the title from one sprite per decimal digit of the level, centered on zero, and
    /// pushes the side sprites outward by half a digit width per digit. For example, level 12 with
    /// numWidth 30 gives digits at x -15 and 15, with the side sprites at -70 and 70.
    /// </summary>
    void CalcTitle(int level)
    {
        List<int> levelNums = new List<int>();
        string str = level.ToString();

        for (int i = 0; i < str.Length; i++)
        {
            levelNums.Add(int.Parse(str[i].ToString()));
        }

        // 清除历史
        for (int i = 0; i < mTitle.levelNums.Count; i++)
            Destroy(mTitle.levelNums[i]);
        // The old digit objects are destroyed before the list is cleared, so a new title never
        // leaves orphan sprites behind.
        mTitle.levelNums.Clear();

        // 创建新的
        int cnt = levelNums.Count;

        float left = -40;
        float right = 40;

        for (int i = 0; i < cnt; i++)
        {
            UISprite us = new GameObject().AddComponent<UISprite>();
            us.spriteName = "level_" + levelNums[i];
            us.name = ("level_" + i);
            us.atlas = mTitle.spLeft.atlas;
            us.depth = 10;
            us.MakePixelPerfect();
            NGUITools.SetLayer(us.gameObject, LayerMask.NameToLayer("UI1"));
            us.transform.parent = mTitle.levelContainer;
            us.transform.localScale = Vector3.one;
            us.transform.localPosition = new Vector3((i - (cnt - 1) / 2f) * mTitle.numWidth, 0, 0);
            // Called again after parenting and setting the scale, so the sprite's final size
            // matches its pixel dimensions.
            us.MakePixelPerfect();

            left -= mTitle.numWidth / 2f;
            right += mTitle.numWidth / 2f;

            mTitle.levelNums.Add(us);
        }

        mTitle.spLeft.transform.localPosition = new Vector3(left, 0, 0);
        mTitle.spRight.transform.localPosition = new Vector3(right, 0, 0);
    }

    public void clickEnterGameButton()
    {

        // This guard blocks a second entry after a successful one within the same Flush.
        if (!canClickEnterGameButton) return;
        m_StartGameFinger.gameObject.SetActive(false);

        // A negative trial count means no trial and zero means trial. For a positive count, a
        // per-day counter keyed as year_month_day is read, incremented and saved on every click.
        int playNum = GameDataManager.getVali(G_DataType.vip的试玩次数, false);
        bool isUserVI = true;
        if (playNum < 0)
        {
            isUserVI = false;
        }
        else if (playNum == 0)
        {
            isUserVI = true;
        }
        else
        {
            System.DateTime currentTime = System.DateTime.Now;
            string csNum = currentTime.Year + "_" + currentTime.Month + "_" + currentTime.Day;
            int currentNum = PlayerUtils.GetInt(csNum, 0);

            if (currentNum < playNum)
            {
                isUserVI = false;
            }
            else
            {
                isUserVI = false;
            }
            currentNum++;
            PlayerUtils.Save(csNum, currentNum);
        }




        // The panel closes before the entry check, so any refusal tip appears with the panel
        // already hidden.
        ClosePanel();

        EnterGameResult entergame = ModelLevelManager.instance.CheckCanGame();
        if (entergame == EnterGameResult.Success)
        {
            canClickEnterGameButton = false;
            UIMapManager.instance.Hide(false);
            GameDataManager.setVal(G_DataType.当前闯关模式的关卡, message.id);

            // If ShowPropUI2 returns true, that UI takes over the flow. Otherwise the level is
            // entered directly.
            if (isUserVI && ModelLevelUIController.ModelLevelImpl.ShowPropUI2(Name,false,0,-1))
            {

            }
            else
            {
                showGamePanel();
            }
        }
        else if (entergame == EnterGameResult.Last_Level_Not_Complete)
        {
            UIManager.instance.showAlertTip("上一关尚未通过，无法进入游戏！");
        }
        else if (entergame == EnterGameResult.Lock_Star)
        {
            UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
        }
        else if (entergame == EnterGameResult.Lock_Physical)
        {
            UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
        }
    }
    void showGamePanel()
    {
        // 进入游戏
        if (ModelLevelUIController.ModelLevelImpl != null)
        {
            Debug.Log("接口实例是否有值：" + ModelLevelUIController.ModelLevelImpl);
        }
        else
        {
            Debug.LogError("接口实例为空值：" + ModelLevelUIController.ModelLevelImpl);
        }
        // The game mode must be stored before EnterModelLevel runs.
        GameDataManager.setVal(G_DataType.方块模式的类型, message.gameMode);
        ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
    }

    public void ClosePanel()
    {
        m_StartGameFinger.gameObject.SetActive(false);
        UIManager.instance.HidePanel(Name, false);
        // Removes the listener that ShowPage adds, so each open and close pair leaves no
        // subscription behind.
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnVIPUpgradeEvent);
    }
    public void OnClickShowVIPButton()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.关卡描述领取VIP按钮);
        // Stops the pop-in tween and fixes the scale at 1 before the VIP page opens.
        tweenScale.enabled = false;
        tweenScale.transform.localScale = Vector3.one;
        if (VIPManager.hasNextLevel(-1))
        {
            VIPUI.Show(-1, PageIDs.ModelLevelUI, -1);
        }
        else
        {
            VIPUI.Show(-1, PageIDs.ModelLevelUI, -1);
        }
    }

    void ShowTargetInfo()
    {
        targetLabel.text = message.target.ToString();
        ModelLevelMessage m_LevelMessage = ModelLevelManager.instance.getLevelMessage(message.id);
        m_LevelSprite.spriteName = m_LevelMessage.showSpriteName;
    }

    void Update()
    {
        SetStartGameFinger();
    }

    void SetStartGameFinger()
    {
        // The hint runs only while cur_levelcount is below StartGameFingerLevel and at least
        // cur_level minus 1. For example, a count of 1 allows levels up to 2; at level 3, 1 is
        // less than 2, so the method returns early.
        if (cur_levelcount >= StartGameFingerLevel || cur_levelcount < cur_level - 1)
            return;
        if (!is_ShowStartGameFinger)
            return;

        if (i_timeFinger >= i_TimeInterval)
        {
            // Flips visibility each time the interval elapses, which makes the hint blink.
            m_StartGameFinger.gameObject.SetActive(!m_StartGameFinger.gameObject.activeSelf);
            i_timeFinger = 0;
        }
        else
        {
            i_timeFinger += Time.deltaTime;
        }
    }

    /// <summary>
    ///体力不足时，无法进入关卡
    /// </summary>
    public void OpenPowerStartGame()
    {
        // Runs the same entry check as the start button, but on success it opens the power-start
        // UI instead of entering the level.
        EnterGameResult entergame = ModelLevelManager.instance.CheckCanGame();
        if (entergame == EnterGameResult.Success)
        {
            ModelLevelUIController.ModelLevelImpl.ShowPowerStartGameUI(ModelLevelManager.instance.getLevelMessage(message.id),PageIDs.ModelLevelUI);
        }
        else if (entergame == EnterGameResult.Last_Level_Not_Complete)
        {
            UIManager.instance.showAlertTip("上一关尚未通过，无法进入游戏！");
        }
        else if (entergame == EnterGameResult.Lock_Star)
        {
            UIManager.instance.showAlertTip("已获得星星数不足，无法开启本关卡！");
        }
        else if (entergame == EnterGameResult.Lock_Physical)
        {
            UIManager.instance.showAlertTip("体力不足，无法进入关卡！");
        }
    }


    public static void Show(int level,int depth=-1)
    {
        // With no depth given, the panel is placed 500 above the current top panel.
        if (depth < 0) depth = UIManager.instance.GetTopPanelZ() + 500;
        UIManager.instance.ShowPanel(Name, depth);
        // Relies on Awake having already set _instance.
        instance.ShowPage(level);
    }

    private void ShowPage(int level)
    {
        ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.关卡描述界面);
        this.level = level;
        // The show message is fetched before Flush because Flush and ShowTargetInfo both read it.
        message = ModelLevelManager.instance.getLevelShowMessage();

        Flush();
        ShowTargetInfo();
        
        // Added on every ShowPage and removed in ClosePanel.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnVIPUpgradeEvent);
    }

    void Awake()
    {
        GameUtil.SaveEnterPage(Name);

        // The reward item prefab is loaded once per instance and reused by every Flush for both
        // grids.
        Reward_Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject;
        _instance = this;
    }

    public void OnVIPUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent chEvt = (ItemUpgradeEvent)evt;
        // Only VIP level changes refresh the panel. Other item upgrades are ignored.
        if (chEvt.itemId == ItemID.VIP_LEVEL)
        {
            Flush();
        }
    }
    /// <summary>
    /// Assigned in Awake. Show reads it through the instance property.
    /// </summary>
    private static UI_ModelLevelShowPanel _instance;
    public static UI_ModelLevelShowPanel instance
    {
        get
        {
            return _instance;
        }
    }
}
