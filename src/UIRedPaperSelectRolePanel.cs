/*
 * Lets the player choose a role for the red-paper race, showing its 3D model, the free plays left
 * and the start and bomb buttons. Show picks a depth above the top panel when none is given, opens
 * the panel and calls ShowPage. ShowPage builds the role list, one indicator dot per role, and a
 * randomly chosen first role. RefreshModel hides the previous model and reuses a cached one or
 * builds it once per role. OnStartGame spends a free play or requires ownership, then GotoGame
 * writes the game settings, calls the close callback and OnClose. OnClose destroys the cached
 * models and drops the download listener.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;
using Spine;

public class UIRedPaperSelectRolePanel : MonoBehaviour
{
	private const string Name = "RedPaperSelectRolePanel";
	private static UIRedPaperSelectRolePanel instance;

	public string pushGiftTag = "redpapergift";
    public GameObject rlFreeTimes;
    public UILabel labFreeTimes;
    public UILabel labPayAnnotate;
    public GameObject buttonBoomb;
    public GameObject buttonStart;
	public Transform rlModelContainer;

    /// <summary>
    /// Role ids in RoleManager order. curShowRoleIndex indexes this list and is kept in range 0 to
    /// Count-1 by NextRole and PreRole.
    /// </summary>
    private List<ItemID> roles = new List<ItemID>();
    private ItemID curShowRoleId;
    private int curShowRoleIndex;
    public PosInfo modelPos;
    public PosInfo defaultPos;

    private List<UISprite> nodes = new List<UISprite>();

    /// <summary>
    /// One built model per role, reused on revisits, destroyed and cleared in OnClose.
    /// </summary>
    private Dictionary<ItemID, GameObject> models = new Dictionary<ItemID, GameObject>();

    public UILabel m_RedBombLab;
    public Vector3 m_OneButtonPos;
    public Vector3 m_TwoButtonPos;

    private EnterActivityListFrom mFrom;

    private CallBack_Void_B onCloseCallback;

    public Transform nodesContainer;
    public UISprite spUIAtlas;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Follows enable and disable, unlike the download listener, which ShowPage adds and
        // OnClose removes.
        GameEventDispatcher.addListener(GameEventType.ItemCountChangeEvent, OnItemCountChangeEvent);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(GameEventType.ItemCountChangeEvent, OnItemCountChangeEvent);
    }

    public static void Show(EnterActivityListFrom from, CallBack_Void_B onCloseCallback, int depth = 0)
    {
        if (depth <= 0)
        {
            // For example, a top panel Z of 200 gives depth 700.
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }

        UIManager.instance.ShowPanel(Name, depth);

        instance.ShowPage(from, onCloseCallback);
    }

    void ShowPage(EnterActivityListFrom from, CallBack_Void_B onCloseCallback)
    {
        GameEventDispatcher.addListener(GameEventType.OnRoleModelDownloadedEvent, OnRoleModelDownloaded);

        this.onCloseCallback = onCloseCallback;

        DebugLog.SendPageLog(PageIDs.红包赛换乘);

        mFrom = from;
        
        roles.Clear();

        int roleCount = RoleManager.instance.getRoleCount();
        List<ItemID> itemIdList = new List<ItemID>();

        Dictionary<ItemID, int> roleIndexDict = new Dictionary<ItemID, int>();

        for (int i = 0; i < roleCount; i++)
        {
            // Role ids are 100 plus the index. A role is listed when it is not classic or when the
            // race allows classic roles, and unowned roles also go into itemIdList.
            RoleAttr attr = RoleManager.instance.getRoleAttr(100 + i);

            if ((!attr.isClassic) || ActivityManager.Instance.IsRedPaperUseClassicRole)
            {
                roles.Add((ItemID)100 + i);

                if (ItemManager.instance.GetItem(attr.roleId).Count <= 0)
                {
                    itemIdList.Add((ItemID)(100 + i));
                }
                // Records each listed role's position so the random pick below can set
                // curShowRoleIndex.
                roleIndexDict.Add((ItemID)(100 + i), roles.Count - 1);
            }

        }

        CreateNodes();

        // Random.Range(0, 100) yields 0 to 99, so a RandomRoleInRedPaper of 30 shows an unowned
        // role first in 30 of 100 cases, when there is one.
        if (itemIdList.Count > 0 && UnityEngine.Random.Range(0, 100) < ActivityManager.Instance.RandomRoleInRedPaper)
        {
            curShowRoleId = itemIdList[UnityEngine.Random.Range(0, itemIdList.Count)];
        }
        else
        {
            curShowRoleId = roles[UnityEngine.Random.Range(0, roles.Count)];
        }

        curShowRoleIndex = roleIndexDict[curShowRoleId];

        RefreshPage();

        DataController.instance.TryShowGfitPaymentNote(labPayAnnotate, pushGiftTag);
        // Prefixes 花费 to whatever text TryShowGfitPaymentNote left in the label.
        labPayAnnotate.text = "花费" + labPayAnnotate.text;
    }

	public void OnItemCountChangeEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent itemCountChangeEvt = (ItemCountChangeEvent)evt;
		
		Item item = ItemManager.instance.GetItem(itemCountChangeEvt.itemId);
		
		// Coin and diamond changes are ignored; only changes to items tagged "role" refresh the
		// page, since ownership changes the buttons.
		if (itemCountChangeEvt.itemId == ItemID.游戏币){
		}
		else if (itemCountChangeEvt.itemId == ItemID.钻石){
		}
		else if (item.tag == "role")
		{
			RefreshPage();
		}
	}

    void CreateNodes()
    {
        int nodeCount = roles.Count;
        // Old dots are destroyed before rebuilding, so reopening the panel does not stack them.
        for (int i = 0; i < nodes.Count; i++)
        {
            if (nodes[i] != null)
            {
                Destroy(nodes[i].gameObject);
            }
        }
        nodes.Clear();

        for (int i = 0; i < nodeCount; i++)
        {
            GameObject obj = new GameObject();
            obj.name = "node-" + (i + 1);

            UISprite spNode = obj.AddComponent<UISprite>();
            spNode.transform.parent = nodesContainer;
            spNode.atlas = spUIAtlas.atlas;
            spNode.depth = spUIAtlas.depth;
            spNode.SetDimensions(28, 28);
            spNode.transform.localScale = Vector3.one;

            // Dots are centred 40 apart. With 5 roles, (i - 2) * 40 places them at -80, -40, 0, 40
            // and 80.
            spNode.transform.localPosition = new Vector3((i - (roles.Count - 1) / 2.0f) * 40, 0, 0);

            nodes.Add(spNode);

        }
    }

    void RefreshDots()
    {
        int nodeCount = nodes.Count;
        for (int i = 0; i < nodeCount; i++)
        {
            // Only the dot at curShowRoleIndex gets the highlighted sprite.
            if (curShowRoleIndex == i)
            {
                nodes[i].spriteName = "zhujiemian_8";
            }
            else
            {
                nodes[i].spriteName = "zhujiemian_9";
            }
        }
    }

    void RefreshPage()
    {
        int freeTimes = ActivityManager.Instance.FreeRedPaperTimes;
        int totalTimes = ActivityManager.Instance.FreeRedPaperTotalTimes;
        // FreeRedPaperTimes counts used plays, so 1 used of 3 shows "2/3"; the block hides once
        // all are used.
        if (freeTimes >= totalTimes)
        {
            rlFreeTimes.SetActive(false);
        }
        else
        {
            rlFreeTimes.SetActive(true);
            labFreeTimes.text = (totalTimes - freeTimes) + "/" + totalTimes;
        }
        RefreshModel();
    }

    private void RefreshButton()
    {
        // For an unowned role only Start shows at m_OneButtonPos. For an owned role the bomb
        // button mirrors Start's x position.
        if (ItemManager.instance.GetItem(curShowRoleId).Count <= 0)
        {
            buttonBoomb.gameObject.SetActive(false);
            buttonStart.gameObject.transform.localPosition = m_OneButtonPos;
        }
        else
        {
            buttonBoomb.gameObject.SetActive(true);
            buttonBoomb.transform.localPosition = new Vector3(-m_TwoButtonPos.x, m_TwoButtonPos.y, m_TwoButtonPos.z);
            buttonStart.gameObject.transform.localPosition = m_TwoButtonPos;
        }
    }

    private GameObject mPreModel;

    private void RefreshModel()
    {
        RefreshButton();
        RefreshDots();

        // Only the last shown model is hidden; every other cached model is already inactive.
        if (mPreModel != null)
        {
            mPreModel.SetActive(false);
        }


        GameObject modelObj = null;
        if (models.ContainsKey(curShowRoleId))
        {
            modelObj = models[curShowRoleId];
            modelObj.SetActive(true);
        }
        else
        {
            RoleAttr roleAttr = RoleManager.instance.getRoleAttr((int)curShowRoleId);

            RoleModelItem roleModelItem = RoleManager.instance.getRoleModel(roleAttr.roleId, roleAttr.SelectedSkin , false);

            PosInfo posInfo = null;
            // Prefab models use modelPos and others use defaultPos. Each is moved to layer UI1 and
            // parented under rlModelContainer.
            if (roleModelItem.isPrefab)
            {
                modelObj = roleModelItem.prefab;
                posInfo = modelPos;
            }
            else
            {
                modelObj = roleModelItem.defaultObj.gameObject;
                posInfo = defaultPos;
            }

            NGUITools.SetLayer(modelObj, LayerMask.NameToLayer("UI1"));

            modelObj.transform.parent = rlModelContainer;
            modelObj.transform.localPosition = posInfo.pos;
            modelObj.transform.localEulerAngles = posInfo.rotate;
            modelObj.transform.localScale = Vector3.one * posInfo.size;

            models.Add(curShowRoleId, modelObj);
        }

        // DontRequireReceiver avoids an error when no component on the model handles
        // hidePhoneAndGun.
        modelObj.SendMessage("hidePhoneAndGun", SendMessageOptions.DontRequireReceiver);

        mPreModel = modelObj;
    }

    public void NextRole()
    {
        curShowRoleIndex += 1;
        // Wraps forward, so with 4 roles index 3 moves to 0.
        curShowRoleIndex = curShowRoleIndex % roles.Count;
        curShowRoleId = roles[curShowRoleIndex];

        RefreshModel();
    }

    public void PreRole()
    {
        curShowRoleIndex -= 1;
        // Adding Count before the modulo keeps the result non-negative, so with 4 roles index 0
        // goes to -1 and then to 3.
        curShowRoleIndex = (curShowRoleIndex + roles.Count) % roles.Count;
        curShowRoleId = roles[curShowRoleIndex];

        RefreshModel();
    }

    public void OnExchange()
    {
        UIBigWheelMainPanel.Show(UIBigWheelMainPanel.CompetitionType.红包赛城市, -1, -(int)transform.localPosition.z + 1000);
    }

    public void OnPowerUp()
    {
        LogSender.SaveIntentPayInfo(PayReason.获取道具input, 2030, -1, -1, PayPos.红包换人物页, "");
        // The callback only shows a success tip; a failed purchase shows nothing.
        PaymentManager.instance.StartPayByTag(-1, pushGiftTag, 1, OnPowerUpCallBack);
    }

    void OnPowerUpCallBack(bool result, int param1, int param2)
    {
        if (result)
        {            
            UIManager.instance.showAlertTip("成功购买红包炸弹*5");
        }
    }

    public void OnStartGame()
    {
		LogSender.SaveIntentPayInfo(PayReason.获取道具input, (int)curShowRoleId, 1, (int)mFrom, PayPos.红包换人物页, "");
        // A free play is counted only if GotoGame succeeds. is_RedPaper_RoleUnLoack then records
        // whether the role is owned, which the resurrect panel uses to decide whether to show its
        // upgrade button.
        if (ActivityManager.Instance.FreeRedPaperTimes < ActivityManager.Instance.FreeRedPaperTotalTimes)
        {
            if (GotoGame())
            {
                ActivityManager.Instance.FreeRedPaperTimes += 1;

                Item item = ItemManager.instance.GetItem((int)curShowRoleId);

                if (item.Count > 0)
                {
                    // 次数解锁了人物
                    ActivityManager.Instance.is_RedPaper_RoleUnLoack = true;
                }
                else
                {
                    // 次数解锁了人物，但是未拥有，进行解锁升级才能使用人物
                    ActivityManager.Instance.is_RedPaper_RoleUnLoack = false;
                }
            }
        }
        else
        {
            // With no free plays left, an unowned role opens LockRoleViewUI with an empty
            // callback, and an owned role enters the game.
            if (ItemManager.instance.GetItem(curShowRoleId).Count <= 0)
            {
                LockRoleViewUI.Show((int)curShowRoleId, (bool result) =>
                {
                }, -(int)transform.localPosition.z + 1000);
            }
            else
            {
                GotoGame();
            }
        }
    }

    /// <summary>
    /// Returns false and asks the player when the role's model is absent. A confirmed download
    /// leads to OnRoleModelDownloaded, which retries OnStartGame.
    /// </summary>
    private bool CheckRoleModel()
    {
        Item item = ItemManager.instance.GetItem((int)curShowRoleId);

        if (item.tag == "role" && (!RoleModelManager.Instance.HasRoleModel(item.itemId)))
        {
            UnityEngine.Debug.Log("提示下载人物");
            NoticeUI.Show(item.name + "还未到场，是否通知" + item.name + "参加?", OnConfirmDownloadRoleCallBack,-1,2000);

            return false;
        }

        return true;
    }

    void OnConfirmDownloadRoleCallBack(bool result)
    {
        if (result)
        {
            // Without internet only a tip is shown and no download starts.
            if (!PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                UIManager.instance.showAlertTip("网络异常，请检查你的网络！");
            }
            else
                DownRoleModelUI.DownloadRole((int)curShowRoleId);
        }            

    }

    private bool GotoGame() 
    {
        // Nothing is saved or changed when the model is missing, so a free play is not spent.
        if (!CheckRoleModel()) { return false; }

        DataController.instance.SaveGameData((int)curShowRoleId);

        GameDataManager.setVal(G_DataType.CURR_MAP_ID, 4);
        GameDataManager.setVal(G_DataType.GUID_MODEL, GotoGameGuidConfig.GUID_SHOW);
        GameDataManager.setVal(G_DataType.RED_PACKET_MODEL_LEVEL_ID, DataController.instance.redPaperLevelId);
        GameDataManager.setVal(G_DataType.BIG_ROWING_ACTIVITY_TYPE, (int)ActivityType.RedPaper);
        GameDataManager.setVal(G_DataType.GAME_MODE, 4);   // the race is an event's, as its replay sets it

        ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false, false);
        ModelChoosePanel.SetRecord(ModelChoose.红包赛, 0);

        if (onCloseCallback != null)
        {
            // The callback receives true before the panel closes.
            onCloseCallback(true);
        }

        OnClose();

        return true;
    }

    public void OnClose()
    {
        // Destroys every cached model so the next ShowPage rebuilds them.
        foreach (ItemID i in models.Keys)
        {
            GameObject modelObj = models[i];

            if (modelObj != null)
            {
                Destroy(modelObj);
            }
        }

        models.Clear();

        UIManager.instance.HidePanel(Name, false);

        GameEventDispatcher.removeListener(GameEventType.OnRoleModelDownloadedEvent, OnRoleModelDownloaded);
    }

    public void OnRoleModelDownloaded(object sender, GameEvent evt)
    {
        OnRoleModelDownloadedEvent downloadEvt = (OnRoleModelDownloadedEvent)evt;

        // Resumes starting only for the role still on show and only while the panel object is
        // active.
        if (downloadEvt.roleId == ((int)curShowRoleId) && gameObject.activeSelf)
        {
            OnStartGame();
        }
    }
}
