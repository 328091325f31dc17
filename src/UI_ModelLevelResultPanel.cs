/*
 * Drives the level result screen: Show opens the panel through UIManager and ShowPage fills it
 * from a GameOverMessage. Flush then records the win or loss, triggers the drop box and refreshes
 * the stars, VIP grids and upgrade button before the animations start. Pressing the VIP button
 * claims that level's VIP reward at most once per VIP level per showing, animates copies of the
 * reward items and slides in the next-level grid. Closing through OnClose claims the reward if it
 * was not already claimed, hides the panel and reports the game over. The static instance is set
 * in Awake, so Show works only after the panel object has been created.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_ModelLevelResultPanel : BasicLevelResultUI
{
    /// <summary>
    /// Key for UIManager ShowPanel/HidePanel; PanelName returns a different string, which is used
    /// for first-entry tracking.
    /// </summary>
    public const  string Name = "ModelLevelResultPanel";
    public Transform rewardGrid;
    /// <summary>
    /// Indexed 0 to 2; each entry needs a "RewardList" child with a UILabel and an "IsGet" child.
    /// </summary>
    public Transform[] starReward;
    public UILabel vipNameLabel;
    public UILabel vipNameNextLabel;
    public Transform vipRewardGrid;
    public Transform vipRewardNextGrid;
    public GameObject vipButton;
    public GameObject Star_Bomb_Prefab;

    public TweenScale vipButtonTweenScale;

    public GameObject rlContinue;
    public GameObject rlBtnUpgrade;//关卡结算界面，Upgrade按钮对象
    public GameObject rlUpgradeNum;//关卡结算界面，Upgrade按钮升到满级需要的碎片数对象
    public UILabel labUpgradeNum;//关卡结算界面，Upgrade按钮升到满级需要的碎片数

    private DropBoxController dropBoxController;
    public GameObject rlFinger;
    /// <summary>
    /// Loaded from Resources in Awake and used as the item template for every reward grid.
    /// </summary>
    private GameObject Item_Prefab;
    /// <summary>
    /// Set by OnEnable so that only the first UpdateVIPPanel after enabling uses AddItemToGrid's
    /// default overload; later refreshes pass false.
    /// </summary>
    bool firstPlay;
    [HideInInspector]
    public bool getNowLevelVIPReward;
    /// <summary>
    /// Keyed by VIP level, true once the reward was claimed at that level; cleared in showInitPanel
    /// so each showing starts empty.
    /// </summary>
    private Dictionary<int,bool> hasCollectVIPRewardRecord = new Dictionary<int, bool>();
    private bool isWin = false;

    public void OnEnable()
    {
        // Runs on every activation, so each showing restarts the voice, stars and the VIP button
        // pulse.
        ModelLevelUIController.ModelLevelImpl.PlayGameResultVoice();
        firstPlay = true;
        RestStars();
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.enabled = true;
    }

	
	private void OnClose()
    {
        // Closing is ignored while the guide step, the reward UI or lockPanel is active.
        if (mBtnStartGuidStep != null && mBtnStartGuidStep.isShow()) return;
        if ((LevelOverRewardUI.instnce != null && LevelOverRewardUI.instnce.gameObject.activeSelf) || lockPanel) return;
        CancelInvoke("ShowReward");
        dropBoxController.Hide();
        UIManager.instance.HidePanel("LevelOverRewardUI", false);
        showInitPanel();
    }
    /** 回到初始化表现*/
    public void showInitPanel()
    {
        // Stops and rewinds both grid slide tweens so the next showing starts from their first
        // frame.
        vipRewardGrid.parent.GetComponent<TweenPosition>().enabled = false;
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().enabled = false;
        vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
        vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
        if (!getNowLevelVIPReward)
        {
            ModelLevelManager.instance.getVIPModelLevelReward();
        }
        // Ends any running reward, star or grid animation before the panel hides.
        StopAllCoroutines();
        /*关闭此界面*/
        UIManager.instance.HidePanel(UI_ModelLevelResultPanel.Name,false);
        hasCollectVIPRewardRecord.Clear();
        ModelLevelUIController.ModelLevelImpl.OnGameOverTest(Name,isWin,false,true);
    }

    public void OnClickGetVIPReward()
    {
        // Stops the pulse and restores full scale so the button does not freeze mid-tween.
        vipButtonTweenScale.enabled = false;
        vipButtonTweenScale.transform.localScale = Vector3.one;
        int viplevel = VIPManager.getVipLevel();
        // Adds the key first so the indexer in the claim check cannot throw.
        if (!hasCollectVIPRewardRecord.ContainsKey(viplevel))
        {
            hasCollectVIPRewardRecord.Add(viplevel,false);
        }

        // Claims only on a win, with VIP above 0, not yet claimed in this showing or at this
        // level; for example a VIP 0 player goes to OnClickUpdate instead.
        if (isWin && ModelLevelManager.instance.getPlayerVipLevel() > 0 && !getNowLevelVIPReward && !hasCollectVIPRewardRecord[viplevel])
        {
            hasCollectVIPRewardRecord[viplevel] = true;
            ModelLevelManager.instance.getVIPModelLevelReward();
            StartCoroutine(showGetVIPItem());
        }
        else
        {
            OnClickUpdate();
        }
    }




    /** 点击升级按钮，打开 Vip Ui 面板*/
    public void OnClickUpdate()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.关卡结算领取VIP按钮);
        // The button log is sent even when the VIP UI does not open at the top level.
        if (VIPManager.hasNextLevel())
        {
            VIPUI.Show();
        }
    }

    public void OnUpgrade()
    {
        ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.关卡结算升级按钮);
        ModelLevelUIController.ModelLevelImpl.UpdatePlayer(false);
    }

    private void Flush()
    {
        ModelLevelMessage levelMessage = ModelLevelManager.instance.getModelLevelMessage();
        // Win means at least one star; the level's success or failure counter grows by one per
        // Flush.
        isWin = message.starNumber > 0;
        if (isWin)
        {
            UIMapManager.instance.curMap.intentToJump = true;
            levelMessage.successTimes++;
        }
        else
        {
            UIMapManager.instance.curMap.intentToJump = false;
            levelMessage.failedTimes++;
        }
        dropBoxController.TryDrop(-1, isWin);
        UpdateWinOrLoseSprite(message.starNumber > 0);
        UpdateStarConditionAndReward();
        UpdateVIPPanel();
        ShowStartAnima();
        UpgradeNum();
        // Stores the earned star count, or 0 on a loss.
        if (isWin)
            GameDataManager.setVal(G_DataType.G_LEVEL_STAR, message.starNumber);
        else
            GameDataManager.setVal(G_DataType.G_LEVEL_STAR, 0);
        ShowCoinAnima();

    }

    private void UpgradeNum()
    {
        Item item = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());

        // Shows the upgrade button with the pieces left to level 5, e.g. level 3 shows "2" with
        // the buttons at x -160 and 130; otherwise Continue is centred.
        if (item.Level < 5)
        {
            rlBtnUpgrade.SetActive(true);
            rlContinue.transform.localPosition = new Vector3(-160, 0, 0);
            rlBtnUpgrade.transform.localPosition = new Vector3(130, 0, 0);
            labUpgradeNum.text = (5 - item.Level).ToString();
        }
        else
        {
            rlBtnUpgrade.SetActive(false);
            rlContinue.transform.localPosition = Vector3.zero;
        }
    }

    protected override void UpdateStarConditionAndReward()
    {
        base.UpdateStarConditionAndReward();
        // Fixed at three stars, so starReward and Star_Reward each need at least three entries.
        for (int i = 0; i < 3; i++)
        {
            string reward = string.Empty;
			
            foreach (Item item in message.Star_Reward[i])
            {
                // Builds "count+name " per item, e.g. 2 of X gives "2X ".
                reward += item.Count + item.name + " ";
            }
            
            
            starReward[i].Find("RewardList").GetComponent<UILabel>().text = reward;
        }
    }

    private void UpdateCompleteReward()
    {
        // Clears old children before adding, so repeated calls do not stack items.
        rewardGrid.DeleteAllChild();
        rewardGrid.AddItemToGrid(Item_Prefab, message.rewardItems);
        rewardGrid.RefreshUIGrid();
    }

    public void UpdateVIPPanel()
    {
        getNowLevelVIPReward = false;
        vipButtonTweenScale.ResetToBeginning();
        vipButtonTweenScale.PlayForward();
        // Current grid sits at y -400 and the next grid 800 units to the right, the start points
        // of the slides in showGetVIPItem.
        vipRewardGrid.parent.localPosition = new Vector3(0,-400,0);
        vipRewardNextGrid.parent.localPosition = new Vector3(800, -400, 0);
        int level = VIPManager.getVipLevel();
        if (VIPManager.hasNextLevel())
        {
            vipRewardNextGrid.DeleteAllChild();
            // Next tier is the current VIP level plus one, or level 2 without VIP, e.g. VIP 3
            // shows level 4.
            vipRewardNextGrid.AddItemToGrid(Item_Prefab, ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(VIPManager.HasVip() ? level + 1 : 2), false);    
            vipRewardNextGrid.RefreshUIGrid();
            if (VIPManager.HasVip())
            {
                vipNameNextLabel.text = VIPManager.getMessage(VIPManager.getVipLevel() + 1).vipName;
            }
            else
            {
                vipNameNextLabel.text = VIPManager.getMessage(2).vipName;
            }
        }
        vipRewardGrid.DeleteAllChild();
        // A level 0 player is shown the level 1 rewards and, below, the level 1 name.
        List<Item> items = level == 0 ? ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(1) : ModelLevelManager.instance.getModelLevelMessage().getVIPRewardByVIPLevel(level);
        if (firstPlay)
        {
            vipRewardGrid.AddItemToGrid(Item_Prefab,items);
            firstPlay = false;
        }
        else
        {
            vipRewardGrid.AddItemToGrid(Item_Prefab, items,false);    
        }
        vipRewardGrid.RefreshUIGrid();
        if (level == 0)
        {
            level = 1;
        }
        vipNameLabel.text = VIPManager.getMessage(level).vipName;
    }

    private System.Collections.IEnumerator showGetVIPItem()
    {
        getNowLevelVIPReward = true;
        // Children are captured first because AddChild raises childCount; looping on the live
        // count would also clone the clones.
        Transform[] items = new Transform[vipRewardGrid.transform.childCount];

        for (int i = 0; i < vipRewardGrid.transform.childCount; i++)
        {
            items[i] = vipRewardGrid.transform.GetChild(i);
        }
        for (int i = 0; i < items.Length; i++)
        {
            Transform item = items[i];
            // Each clone flies and fades from its original's position, 0.1 s apart.
            GameObject other = NGUITools.AddChild(vipRewardGrid.gameObject, item.gameObject);
            other.GetComponent<TweenPosition>().from = item.localPosition;
            other.GetComponent<TweenAlpha>().ResetToBeginning();
            other.GetComponent<TweenPosition>().ResetToBeginning();
            other.GetComponent<TweenAlpha>().PlayForward();
            other.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }

        // After 0.5 s both grids slide, showing the next tier; skipped at the top VIP level.
        if (VIPManager.hasNextLevel())
        {
            yield return new WaitForSeconds(0.5f);
            vipRewardGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardGrid.parent.GetComponent<TweenPosition>().PlayForward();
            vipRewardNextGrid.parent.GetComponent<TweenPosition>().ResetToBeginning();
            vipRewardNextGrid.parent.GetComponent<TweenPosition>().PlayForward();
        }
    }
    /// <summary>
    /// Stars below both starNumber and bestStarNum show at once; new stars animate 0.2 s apart only
    /// when showTween is true, otherwise they show only if below the best. E.g. 3 stars with best
    /// 1: the first pass shows star 0 and hides 1 and 2, the second animates 1 and 2.
    /// </summary>
    private  System.Collections.IEnumerator PlayIsGetTween(bool showTween)
    {
        for (int i = 0; i < starReward.Length; i++)
        {
            if (i < message.starNumber && i < message.bestStarNum)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
            }
            else if (i < message.starNumber && showTween)
            {
                starReward[i].Find("IsGet").gameObject.SetActive(true);
                LTStarAnima anima = starReward[i].Find("IsGet").GetComponent<LTStarAnima>() ;
                anima.startIntro(false);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                if (i < message.bestStarNum)
                {
                    starReward[i].Find("IsGet").gameObject.SetActive(true);
                }
                else
                {
                    starReward[i].Find("IsGet").gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void ShowStartAnima()
    {
        base.ShowStartAnima();
        StartCoroutine(PlayRewardAnima());
    }

    private System.Collections.IEnumerator PlayRewardAnima()
    {
        // Waits 0.1 s per VIP grid child before the animated pass, e.g. 4 items give 0.4 s, so
        // stars follow the grid pop-in.
        StartCoroutine(PlayIsGetTween(false));
        float t = 0;
        StartCoroutine(showItemsTween(vipRewardGrid));
        t = 0.1f * vipRewardGrid.childCount;
        yield return new WaitForSeconds(t);
        StartCoroutine(PlayIsGetTween(true));
    }
    private System.Collections.IEnumerator showItemsTween(Transform grid)
    {
        // Each grid child needs a TweenScale; items pop in 0.1 s apart.
        for (int i = 0; i < grid.childCount; i++)
        {
            Transform child = grid.GetChild(i);
            child.GetComponent<TweenScale>().ResetToBeginning();
            child.GetComponent<TweenScale>().PlayForward();
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void ShowStarBomb(Transform starTra)
    {
        // Spawns the burst effect at the star's world position.
        Instantiate(Star_Bomb_Prefab, starTra.position, Quaternion.identity);
        Debug.Log("一个星级动画播放成功！");
    }
    /*显示此界面*/
    public static void Show(GameOverMessage message,int depth = -1)
    {
        // ShowPanel runs first so the object is active and instance is set before ShowPage.
        UIManager.instance.ShowPanel(UI_ModelLevelResultPanel.Name);
        instance.ShowPage(message);
    }

    void ShowPage(GameOverMessage message)
    {
        // 更新
        ShowPage(LevelResultShowType.V1,message);
        // Cleared on every showing so OnClose is not blocked.
        lockPanel = false;
        if (ModelLevelUIController.ModelLevelImpl.ShowFingerInButton())
            rlFinger.SetActive(true);
        else
            rlFinger.SetActive(false);
        Flush();
        // The guide appears only on the first entry under PanelName; SaveEnterPage then records
        // the visit.
        if (GameUtil.isFirstEnterPage(PanelName()) && ModelLevelUIController.ModelLevelImpl.ShowGuidProgress())
        {
            mBtnStartGuidStep.Show();
        }
        GameUtil.SaveEnterPage(PanelName());
    }

    void Awake()
    {
        Item_Prefab = Resources.Load("UI/ModelLevelUIPrefab/ModelLevelUI_RewardItem") as GameObject;
        _instance = this;
        dropBoxController = GetComponent<DropBoxController>();
        // Removed in OnDestroy so a destroyed panel gets no events.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    private static UI_ModelLevelResultPanel _instance;
    public static UI_ModelLevelResultPanel instance
    {
        get { return _instance; }
    }
    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent upgradeEvent = (ItemUpgradeEvent)evt;
        // For item 803 the VIP panel refreshes, and the button hides at the top VIP level once
        // that level's reward was claimed; other items refresh the upgrade count only when tagged
        // "role".
        if (upgradeEvent.itemId == (ItemID)803)
        {
            this.UpdateVIPPanel();
            int vipLevel = VIPManager.getVipLevel();
            if (!VIPManager.hasNextLevel() && hasCollectVIPRewardRecord.ContainsKey(vipLevel) && hasCollectVIPRewardRecord[vipLevel])
            {
                vipButton.SetActive(false);
            }
        }else{
            Item item = ItemManager.instance.GetItem(upgradeEvent.itemId);
            if (item.tag == "role")
            {
                UpgradeNum();
            }
        }
    }

    protected override string PanelName()
    {
        return "LevelResultPanel";
    }
}
