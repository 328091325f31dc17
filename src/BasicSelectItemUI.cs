/*
 * Base Unity component for a carousel screen that pages through a list of items. While anything is
 * still locked, it adds one extra package node after the last item. ShowPage reads the item count
 * from the subclass, marks the node strip dirty when the page item changes and selects the current
 * index. Every selection goes through SetChoiceRole, which asks the subclass to show the item,
 * animates the info board and rebuilds or re-centres the bottom node strip. Swipes, previous and
 * next buttons and the external choose controller all feed SetChoiceRole, while dispatcher events
 * pass item upgrades and count changes to the subclass.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public abstract class BasicSelectItemUI : MonoBehaviour
{
    [Serializable]
    public class SlideTopUIInfo
    {
        public GameObject sliderGroup;
        public GameObject infoGroup;
        public GameObject skillGroup;
        public UILabel namelabel;
        public UILabel desLabel;
        public UILabel skillName;
        public UILabel skillDesc;
        public UISprite spGrade;
        public UISprite spEquipFlag;
    }

    [SerializeField]
    private int itemCount;

    [SerializeField]
    public SlideTopUIInfo infoArea;
    [Serializable]
    public class BasicTopUIInfo
    {
        public UILabel labCoin;
        public UILabel labDiamond;
    }

    [Serializable]
    public class BasicPayUIInfo
    {
        public GameObject rlContent;
        public GameObject rlPay1;
        public UISprite spCurrencyLogo;
        public UILabel labPrice;
        public UILabel labMoney;
        public UILabel labNote;
        public UILabel labPayAnnotate;
        public GameObject rlFinger;
        public GameObject rlPay2;
        public UISprite spPay2CurrencyLogo;
        public UILabel labPay2Price;
        public GameObject rlUpgrade;
        public UILabel labUpgrade;
        public GameObject rlNums;
        public UILabel labNum;
        public UILabel labQuickUpgradeBtn;
    }

    [Serializable]
    public class BasicBottomUIInfo
    {
        public Transform nodeContainer;
        public GameObject sliderItemPrefab;
        public GameObject rlDownload;
        public float nodeNoramlScale;
        public float nodeFocusScale;
        /// <summary>
        /// Holds one entry per instantiated prefab in nodeContainer and is rebuilt by UpdateNodes;
        /// entry i matches item index i, with the package node last.
        /// </summary>
        public List<BasicNodeItem> nodes = new List<BasicNodeItem>();
    }

    /// <summary>
    /// Callback type for node refreshes; GetItemModelByIndex returns one and BasicNodeItem invokes
    /// it with a null argument.
    /// </summary>
    public delegate void UpdateModel(object param = null);

    /// <summary>
    /// This is a plain class rather than a component, so Unity does not call its Update; invoking
    /// Update runs whatever GetItemModelByIndex subscribed in 3D node mode.
    /// </summary>
    public class BasicNodeItem
    {
        public GameObject obj;
        public event UpdateModel OnUpdate;
        public void Update()
        {
            // Nothing is subscribed for nodes built without Use3DNode, so this check makes Update
            // a no-op for them.
            if(OnUpdate != null)
            {
                OnUpdate(null);
            }
        }
    }

    //需要继承的部分	
    [SerializeField]
    public BasicPayUIInfo mPayInfo;

    [SerializeField]
    public BasicBottomUIInfo mBottomInfo;

    [SerializeField]
    public BasicTopUIInfo mTop;

    [Serializable]
    public class BasicLevelInfo
    {
        public GameObject rlContent;
        public Transform traBeforeContainer;
        public Transform traAfterContainer;
        public Vector3 modelPos;
        public Vector3 texturePos;
        public Vector3 modelRotate;
        public Vector3 textureRotate;
        public float modelSize = 200;
        public float textureSize = 0.6f;
        public UILabel labDesc1;
        public UILabel labDesc2;
        public UISprite spGrade1;
        public UISprite spGrade2;

        public UILabel labName;
    }

    [SerializeField]
    public BasicLevelInfo mLevelInfoUI;

    /// <summary>
    /// Holds the current carousel position: 0 to itemCount-1 are items and itemCount is the package
    /// node. UpdateNodes also uses it to pick the focused node and the strip offset.
    /// </summary>
    protected int curSelectIndex = 0;

    protected StartSceneCtrl sceneCtrl;

    /// <summary>
    /// Set when ShowPage receives a different item id, so the next UpdateNodes destroys and
    /// rebuilds the node strip.
    /// </summary>
    protected bool isDirty = false;

    private int preItemId;
    abstract protected bool IsAllUnlocked();

    /// <summary>
    /// True while the package node is selected; it decides whether the gift prompt appears, stops a
    /// second step onto the package node when wrapping, and leaves the slide-out tween without its
    /// return callback.
    /// </summary>
    public bool isCurPackageNode = false;

    private TouchListener mOnTouchListener;

    public abstract void ShowNoteBuyGift(bool force = false);

    protected abstract string getGradeSpriteNameByIndex(int index);

    protected abstract void FillInfo(LogoItem item, int index);

    protected abstract bool showGrade();

    public abstract bool IsBuyGift();

    /// <summary>
    /// Stores preview models by id; ClearTopModels shows, hides or destroys their before and after
    /// objects.
    /// </summary>
    protected Dictionary<int, TopModelInfo> topModelMap = new Dictionary<int, TopModelInfo>();

    public virtual void ShowPage(int itemId)
    {
        // Registers a new choose callback on every call; choices made in the controller come back
        // through SetChooseIndex.
        UIAvatarChooseController.Instance.RegisterEvent(new ChooseItemEvent(delegate(int index)
        {
            SetChooseIndex(index);
        }));

        // The count must be read before selecting, because navigation bounds and the node rebuild
        // both use itemCount.
        itemCount = GetItemCount();
        
        // A different item id from the last call forces a node rebuild; preItemId starts at 0, so
        // a first call with id 0 does not count as a change.
        if(preItemId != itemId)
        {
            isDirty = true;
        }

        preItemId = itemId;

        if (curSelectIndex < 0)
        {
            curSelectIndex = 0;
        }

        // Showing the page on a real item clears any leftover package-node flag, while an index at
        // or past itemCount keeps it.
        if (curSelectIndex >= 0 && curSelectIndex < itemCount)
        {
            isCurPackageNode = false;
        }

        SetChoiceRole(curSelectIndex);
        // Calls OnSelect again after SetChoiceRole has already reported the same index with the
        // click flag set.
        UIAvatarChooseController.Instance.OnSelect(curSelectIndex);

        RefreshCurrency();
    }

    protected virtual void Awake()
    {
        // Listeners are added here and removed only in OnDestroy, so they keep firing while the
        // object is disabled.
        GameEventDispatcher.addListener("ItemUpgradeEvent", new OnGameEvent(this.OnItemUpgradeEvent));
        GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(this.OnItemAddEvent));
        mOnTouchListener = this.GetComponent<TouchListener>();
        if(mOnTouchListener != null)
        {
            // A swipe reported as left advances to the next item; any other swipe goes back.
            mOnTouchListener.mOnSliderListener += delegate(bool isLeft)
            {
                if (isLeft)
                {
                    NextBtnClick();
                }
                else
                {
                    PreBtnClick();
                }
            };
        }
    }

    protected virtual void OnDestroy()
    {
        // A new delegate can remove the listener because delegates compare equal by target and
        // method.
        GameEventDispatcher.removeListener("ItemUpgradeEvent", new OnGameEvent(this.OnItemUpgradeEvent));
        GameEventDispatcher.removeListener("ItemCountChangeEvent", new OnGameEvent(this.OnItemAddEvent));
    }

    /// <summary>
    /// Stays true from OnEnable until the first board update, so the first update after enabling
    /// skips the slide-out half.
    /// </summary>
    bool isInit = true;
    protected virtual void OnEnable()
    {
        isInit = true;
        if (sceneCtrl == null)
        {
            // Finds the scene object named Start and keeps its StartSceneCtrl for later calls.
            sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();
        }
    }

    /// <summary>
    /// Holds the single tween slot on infoArea.sliderGroup; each step destroys the previous
    /// TweenPosition before adding the next, so the components do not pile up.
    /// </summary>
    TweenPosition tp = null;
    /// <summary>
    /// Slides the board out to the left by two screen widths in 0.5 s, then onHideInfoboardAniOver
    /// brings it back from two widths to the right in 0.3 s. On a 1280-pixel-wide screen the board
    /// moves from x 0 to -2560, then from 2560 back to 0.
    /// </summary>
    public void UpdateRoleInfoSliderBoard()
    {
        if (tp != null)
        {
            GameObject.Destroy(tp);
        }

        if (isInit)
        {
            onHideInfoboardAniOver();
        }
        else
        {
            tp = infoArea.sliderGroup.AddComponent<TweenPosition>();
            tp.duration = 0.5f;
            tp.tweenGroup = 0;
            tp.from = Vector3.zero;
            tp.to = -Vector3.right * Screen.width * 2;
            tp.method = UITweener.Method.Linear;
            tp.style = UITweener.Style.Once;

            // No finish callback is attached on the package node, so the board stays off screen
            // and this path does not call OnTitleAnimaEnd.
            if (!isCurPackageNode)
            {
                tp.AddOnFinished(new EventDelegate(onHideInfoboardAniOver));
            }
            tp.Play(true);
        }

        isInit = false;
    }

    public void onHideInfoboardAniOver()
    {
        if (tp != null)
        {
            GameObject.Destroy(tp);
        }

        tp = infoArea.sliderGroup.AddComponent<TweenPosition>();
        tp.tweenGroup = 0;
        tp.duration = 0.3f;
        tp.from = Vector3.right * Screen.width * 2;
        tp.to = Vector3.zero;
        tp.style = UITweener.Style.Once;
        // Chains to onShowInfoBoardAniOver, which finishes the sequence.
        tp.AddOnFinished(new EventDelegate(onShowInfoBoardAniOver));
        tp.Play(true);
    }

    public void onShowInfoBoardAniOver()
    {
        if (tp != null)
        {
            GameObject.Destroy(tp);
        }

        // Stopping first makes the rotate clip restart from its beginning each time.
        infoArea.infoGroup.animation.Stop();
        infoArea.infoGroup.animation.Play("LeftRightRotate");

        // Lets the subclass react once the board is back in place; UpdateRoleModel calls it
        // directly when SlideTop returns false.
        OnTitleAnimaEnd();
    }

    public abstract void OnTitleAnimaEnd();

    /// <summary>
    /// Moves forward and wraps around. With itemCount 3 and nothing bought, the order is 0, 1, 2,
    /// then 3, the package node, with the gift prompt if GESTURE_GUIDE is at most 0, then back to
    /// 0. If everything is unlocked or the gift is bought, 2 wraps straight to 0.
    /// </summary>
    public void NextBtnClick()
    {
        if (curSelectIndex < itemCount - 1)
        {
            isCurPackageNode = false;
            SetChoiceRole(curSelectIndex + 1);
        }
        else
        {
            if (!isCurPackageNode && !IsAllUnlocked())
            {
                if (!IsBuyGift())
                {
                    isCurPackageNode = true;

                    SetChoiceRole(itemCount);
                    if (GameDataManager.getVali(G_DataType.GESTURE_GUIDE) <= 0)
                    {
                        ShowNoteBuyGift();
                    }
                }
                else
                {
                    isCurPackageNode = false;

                    SetChoiceRole(0);
                }
            }
            else
            {
                isCurPackageNode = false;
                SetChoiceRole(0);
            }
        }
    }

    /// <summary>
    /// Mirrors NextBtnClick. With itemCount 3, stepping back from 0 goes to the package node 3 when
    /// it is offered; from 3, which is above 0, it steps back to 2.
    /// </summary>
    public void PreBtnClick()
    {
        if (curSelectIndex > 0)
        {
            isCurPackageNode = false;
            SetChoiceRole(curSelectIndex - 1);
        }
        else
        {
            if (!isCurPackageNode && !IsAllUnlocked() )
            {
                

                if (!IsBuyGift())
                {
                    isCurPackageNode = true;

                    SetChoiceRole(itemCount);
                    if (GameDataManager.getVali(G_DataType.GESTURE_GUIDE) <= 0)
                    {
                        ShowNoteBuyGift();
                    }
                }
                else
                {
                    isCurPackageNode = false;

                    SetChoiceRole(itemCount - 1);
                }
            }
            else
            {
                isCurPackageNode = false;
                SetChoiceRole(itemCount - 1);
            }
        }
    }

    /// <summary>
    /// Handles a choice made in the controller and treats any index at or beyond itemCount as the
    /// package node. It passes forClick false, so the choice is not reported back to the
    /// controller.
    /// </summary>
    private void SetChooseIndex(int index)
    {
        if (index >= itemCount)
        {
            isCurPackageNode = true;
            if (GameDataManager.getVali(G_DataType.GESTURE_GUIDE) <= 0)
            {
                ShowNoteBuyGift();
            }
        }
        else
        {
            isCurPackageNode = false;
        }

        SetChoiceRole(index, false);
    }

    /// <summary>
    /// Central selection step: stores the index, hides the payment note, lets the subclass fill the
    /// item, runs the board animation and node update, then plays the page sound.
    /// </summary>
    protected virtual void SetChoiceRole(int selectIndex, bool forClick = true)
    {
        curSelectIndex = selectIndex;
        if (mPayInfo.labPayAnnotate != null)
        {
            mPayInfo.labPayAnnotate.gameObject.SetActive(false);
        }

        // Negative indices reach the subclass as 0, while curSelectIndex keeps the raw value.
        OnShowItem(curSelectIndex > 0 ? curSelectIndex : 0);
        UpdateRoleModel();

        MusicManager.instance.PlayChangePage();

        if (forClick)
        {
            // A negative index is reported to the controller as itemCount, the package node
            // position.
            if (selectIndex < 0)
            {
                selectIndex = itemCount;
            }
            UIAvatarChooseController.Instance.OnSelect(selectIndex, true);
        }
    }

    public abstract void OnShowItem(int index);

    public abstract int GetItemCount();

    public abstract void OnItemUpgrade(Item item);

    public abstract void OnItemCountChanged(Item item);

    public abstract BasicSelectItemUI.UpdateModel GetItemModelByIndex(int index, Transform container);

    private void UpdateRoleModel()
    {
        // SlideTop lets subclasses skip the board animation and go straight to OnTitleAnimaEnd;
        // the node update runs in both cases.
        if (SlideTop())
        {
            UpdateRoleInfoSliderBoard();
        }
        else
        {
            OnTitleAnimaEnd();
        }

        UpdateNodes();
    }

    //刷新货币-------------------------------------
    private void RefreshCurrency()
    {
        // Reads the current counts from ItemManager; OnItemAddEvent calls this again whenever
        // coins or diamonds change.
        mTop.labCoin.text = ItemManager.instance.GetItem(ItemID.COIN).Count.ToString();
        mTop.labDiamond.text = ItemManager.instance.GetItem(ItemID.DIAMOND).Count.ToString();
    }
    //刷新货币结束..................................


    //文字描述---------------------------
    protected virtual void ShowEquip()
    {
        // Shows only the upgrade row of the pay panel and hides both price rows and the level
        // counter.
        mPayInfo.rlContent.SetActive(true);
        mPayInfo.rlUpgrade.SetActive(true);
        mPayInfo.rlPay1.SetActive(false);
        mPayInfo.rlPay2.SetActive(false);
        mPayInfo.rlNums.SetActive(false);
    }

    public abstract void OnUpgradeClick();

    public abstract void Equip();
    
    /// <summary>
    /// Shows the entry whose key equals curPetId and plays the idle animation on both of its
    /// objects. Every other entry is hidden, and also destroyed when destroy is true. The current
    /// entry is destroyed as well when it is not a prefab and PetModelManager reports a model for
    /// that id.
    /// </summary>
    protected void ClearTopModels(int curPetId, bool destroy)
    {
        IEnumerator<int> it = (IEnumerator<int>)topModelMap.Keys.GetEnumerator();

        TopModelInfo curModelInfo;
        // Keys are collected here and removed after the loop, because a Dictionary cannot change
        // while its key enumerator is in use.
        List<int> deleteList = new List<int>();
        while (it.MoveNext())
        {
            curModelInfo = topModelMap[it.Current];
            if (curPetId == it.Current)
            {
                curModelInfo.rlAfter.SetActive(true);
                curModelInfo.rlBefore.SetActive(true);
                // DontRequireReceiver lets objects without a playIdleAni handler ignore the
                // message.
                curModelInfo.rlAfter.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
                curModelInfo.rlBefore.SendMessage("playIdleAni", SendMessageOptions.DontRequireReceiver);
                if (!curModelInfo.isPrefab)
                {
                    if (PetModelManager.SharedPetModelManager().HasPetModel(it.Current))
                    {
                        GameObject.Destroy(curModelInfo.rlAfter);
                        GameObject.Destroy(curModelInfo.rlBefore);
                        deleteList.Add(it.Current);
                    }
                }
            }
            else
            {
                curModelInfo.rlAfter.SetActive(false);
                curModelInfo.rlBefore.SetActive(false);
                if (destroy)
                {
                    GameObject.Destroy(curModelInfo.rlAfter);
                    GameObject.Destroy(curModelInfo.rlBefore);
                    deleteList.Add(it.Current);
                }
            }
        }

        if (deleteList.Count > 0)
        {
            int count = deleteList.Count;
            for (int i = 0; i < count; ++i)
            {
                topModelMap.Remove(deleteList[i]);
            }
        }
        deleteList.Clear();
        deleteList = null;
    }

    /// <summary>
    /// Picks one price in a fixed order: coin, then diamond, then real money. For example,
    /// priceInCoin 0 and priceInDiamond 50 gives the diamond sprite and the text x50. With none of
    /// these prices set, a fragment exchange is shown if buyInFragmentId is set; otherwise only the
    /// normal text appears.
    /// </summary>
    protected virtual void RefreshUnlockPayInfo(PayConfigItem config, string normal)
    {
        mPayInfo.rlContent.SetActive(true);
        mPayInfo.rlUpgrade.SetActive(false);
        mPayInfo.rlNums.SetActive(false);
        mPayInfo.rlPay1.SetActive(true);

        ItemID itemId = ItemID.PURCHASE;
        float itemPrice = 0;
        bool cantBuyByItem = false;

        //找到价格上要花的东西----------
        if (config.priceInCoin > 0)
        {
            itemId = ItemID.COIN;
            itemPrice = config.priceInCoin;
        }
        else if (config.priceInDiamond > 0)
        {
            itemId = ItemID.DIAMOND;
            itemPrice = config.priceInDiamond;
        }
        else if (config.priceInMoney > 0)
        {
            itemId = ItemID.PURCHASE;
            itemPrice = config.priceInMoney;
        }
        else
        {
            cantBuyByItem = true;
        }

        if (cantBuyByItem)
        {
            if (config.buyInFragmentId > 0)
            {
                mPayInfo.rlPay2.SetActive(false);
                mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
                mPayInfo.labMoney.gameObject.SetActive(false);
                mPayInfo.labPrice.gameObject.SetActive(true);
                mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(config.buyInFragmentId).spriteName;
                mPayInfo.labPrice.text = "x" + config.priceInFragment;
                mPayInfo.labNote.text = "兑 换";
            }
            else
            {
                mPayInfo.rlPay1.SetActive(false);
                mPayInfo.rlPay2.SetActive(false);
                mPayInfo.rlUpgrade.SetActive(true);
                mPayInfo.labUpgrade.text = normal;
            }
        }
        else
        {
            // Shows fragment progress on the second row as owned / needed, for example 3 / 10.
            if (config.buyInFragmentId > 0)
            {
                mPayInfo.rlPay2.SetActive(true);
                mPayInfo.spPay2CurrencyLogo.gameObject.SetActive(true);
                mPayInfo.spPay2CurrencyLogo.spriteName = ItemManager.instance.GetItem(config.buyInFragmentId).spriteName;
                mPayInfo.labPay2Price.text = ItemManager.instance.GetItem(config.buyInFragmentId).Count + " / " + config.priceInFragment;
            }
            else
            {
                mPayInfo.rlPay2.SetActive(false);
            }

            // A money price hides the first row, shows normal on the upgrade row and lets
            // DataController decide whether to show the payment note.
            if (itemId == ItemID.PURCHASE)
            {
                mPayInfo.rlPay1.gameObject.SetActive(false);
                mPayInfo.rlUpgrade.gameObject.SetActive(true);
                mPayInfo.labUpgrade.text = normal;
                DataController.instance.TryShowPaymentNote(mPayInfo.labPayAnnotate, config.priceInMoney);
            }
            else
            {
                mPayInfo.spCurrencyLogo.gameObject.SetActive(true);
                mPayInfo.labPrice.gameObject.SetActive(true);
                mPayInfo.labMoney.gameObject.SetActive(false);
                mPayInfo.spCurrencyLogo.spriteName = ItemManager.instance.GetItem(itemId).spriteName;
                mPayInfo.labPrice.text = "x" + itemPrice;

                // When this branch runs, it overwrites any fragment progress set above, so the
                // second row shows only the money amount with no logo.
                if (config.priceInMoney > 0 && DataController.instance.ShowMoneyInTwoPriceType())//比较两种支付方式是是否显示货币支付
                {
                    mPayInfo.rlPay2.SetActive(true);
                    mPayInfo.spPay2CurrencyLogo.gameObject.SetActive(false);
                    mPayInfo.labPay2Price.text = "或 " + config.priceInMoney + "元";
                }
            }
            // The button label depends only on whether the chosen price is real money.
            if (itemId == ItemID.PURCHASE)
            {
                mPayInfo.labNote.text = UIUtil.getUnlockBtnText();
            }
            else
            {
                mPayInfo.labNote.text = UIUtil.GetBuyBtnText();
            }
        
        }
        //--------------------
    }

    protected virtual void HidePayInfo()
    {
        mPayInfo.rlContent.SetActive(false);
    }

    /// <summary>
    /// Uses the same layout as ShowEquip and also writes message into the upgrade label.
    /// </summary>
    protected virtual void ShowAsLabel(string message)
    {
        mPayInfo.rlContent.SetActive(true);
        mPayInfo.rlUpgrade.SetActive(true);
        mPayInfo.rlPay1.SetActive(false);
        mPayInfo.rlPay2.SetActive(false);
        mPayInfo.rlNums.SetActive(false);
        mPayInfo.labUpgrade.text = message;
    }

    /// <summary>
    /// With levels remaining, it reuses the unlock layout for payItem and then overwrites its
    /// labels with the upgrade text. At lvlRemain 0 or below, only the upgrade row stays visible,
    /// showing the max-level text.
    /// </summary>
    protected virtual void RefreshUpgradePayInfo(PayConfigItem payItem, int lvlRemain, string quickBtn)
    {
        mPayInfo.rlContent.SetActive(true);
        mPayInfo.rlUpgrade.SetActive(true);
        mPayInfo.rlPay1.SetActive(false);
        mPayInfo.rlPay2.SetActive(false);

        if (lvlRemain > 0)
        {
            if ( AldeniaManager.instance.aldeniaSDK.IsCU())
            {
                RefreshUnlockPayInfo(payItem, "升 级");
            }
            else
            {
                RefreshUnlockPayInfo(payItem, "升 级");
            }
            // The remaining-level counter, for example 4, is hidden when DataController.IsPure is
            // set.
            mPayInfo.rlNums.SetActive(!DataController.instance.IsPure);
            mPayInfo.labNum.text = lvlRemain.ToString();
            if (AldeniaManager.instance.aldeniaSDK.IsCU())
            {
                mPayInfo.labUpgrade.text = "升 级";
                mPayInfo.labNote.text = "升 级";
            }
            else
            {
                mPayInfo.labUpgrade.text = "升 级";
                mPayInfo.labNote.text = "升 级";
            }

            // The quick-upgrade label is optional and keeps its old text when quickBtn is null or
            // empty.
            if (mPayInfo.labQuickUpgradeBtn != null && !string.IsNullOrEmpty(quickBtn))
            {
                mPayInfo.labQuickUpgradeBtn.text = quickBtn;
            }
        }
        else
        {
            mPayInfo.rlNums.SetActive(false);
            mPayInfo.labUpgrade.text = "已 满 级";
        }
    }

    /// <summary>
    /// Rebuilds the node strip when it is empty or dirty, then re-centres it on curSelectIndex and
    /// scales the focused node up. Returns at once when no container is assigned.
    /// </summary>
    protected virtual void UpdateNodes()
    {
        if(mBottomInfo.nodeContainer == null)
        {
            return;
        }

        int curNumOfNodes = 0;
        if (mBottomInfo.nodes.Count == 0 || isDirty)
        {
            isDirty = false;

            curNumOfNodes = itemCount;
            int length = mBottomInfo.nodes.Count;
            for(int i = 0; i < length; i++)
            {
                // Old nodes are detached first because Destroy takes effect only later in the
                // frame, and the grid reposition below must not see them as children.
                mBottomInfo.nodes[i].obj.transform.parent = null;
                GameObject.Destroy(mBottomInfo.nodes[i].obj);
            }
            mBottomInfo.nodes.Clear();

            mBottomInfo.nodeContainer.DeleteAllChild();

            mBottomInfo.nodes = new List<BasicNodeItem>();

            // Adds a package node while anything is still locked, so itemCount 5 gives 6 nodes.
            if (!IsAllUnlocked())
            {
                curNumOfNodes++;
            }

            for(int i = 0; i < curNumOfNodes; i++)
            {
                GameObject go = Instantiate(mBottomInfo.sliderItemPrefab) as GameObject;

                // Local values are saved before reparenting because setting transform.parent keeps
                // the world transform and changes them; they are restored below.
                Vector3 curScale = go.transform.localScale;
                Vector3 curPos = go.transform.localPosition;
                Vector3 curRot = go.transform.localEulerAngles;

                go.transform.parent = mBottomInfo.nodeContainer;
                go.name = "NodeItem_" + i;

                BasicNodeItem item = new BasicNodeItem();
                item.obj = go;
                mBottomInfo.nodes.Add(item);
                if (Use3DNode())
                {
                    // The 3D path expects the prefab to have a child named spGrade with a
                    // UISprite.
                    item.OnUpdate += GetItemModelByIndex(i, go.transform);

                    UISprite uiSpGrade = go.transform.FindChild("spGrade").GetComponent<UISprite>();
                    uiSpGrade.spriteName = getGradeSpriteNameByIndex(i);
                }
                else
                {
                    // The 2D path expects a LogoItem on the prefab root.
                    LogoItem logoItem = go.GetComponent<LogoItem>();
                    FillInfo(logoItem, i);
                    logoItem.spLogo.MakePixelPerfect();
                }

                go.transform.localScale = curScale;
                go.transform.localPosition = curPos;
                go.transform.localEulerAngles = curRot;
                NGUITools.SetLayer(go, LayerMask.NameToLayer("UI1"));

            }

            UIGrid grid = mBottomInfo.nodeContainer.GetComponent<UIGrid>();
            grid.repositionNow = true;
            grid.Reposition();
        }
        // Moves the strip so the selected node sits at the origin: index 2 with cellWidth 120
        // tweens the container to (-240, 40, 0) over 0.2 s.
        TweenPosition tp = TweenPosition.Begin(mBottomInfo.nodeContainer.gameObject, 0.2f, new Vector3(-curSelectIndex * (mBottomInfo.nodeContainer.GetComponent<UIGrid>().cellWidth), 40, 0));
        tp.Play(true);

        TweenScale ts = null;
        for (int i = 0; i < mBottomInfo.nodes.Count; ++i)
        {
            // When curSelectIndex equals itemCount, the package node gets the focus scale, since
            // it is the last entry in nodes.
            if (i == curSelectIndex)
            {
                ts = TweenScale.Begin(mBottomInfo.nodes[i].obj, 0.2f, Vector3.one * mBottomInfo.nodeFocusScale);
            }
            else
            {
                ts = TweenScale.Begin(mBottomInfo.nodes[i].obj, 0.2f, Vector3.one * mBottomInfo.nodeNoramlScale);
            }

            ts.Play(true);
        }
    }

    /// <summary>
    /// True when this view sits under some other parent rather than directly under UIManager's UI
    /// root.
    /// </summary>
    public bool IsInterView()
    {
        return (this.transform.parent != UIManager.instance.UIRoot);
    }

    public GameObject FindRootGameObject()
    {
        return UIManager.instance.GetContainerPanel(this.transform).gameObject;
    }

    protected virtual bool Use3DNode()
    {
        return false;
    }

    public void ShowShop()
    {
        StoreUI.Show(null);
    }

    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        // The casts are unchecked, so each handler expects the event type that matches its
        // registered name.
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        int itemId = (int)e.itemId;
        Item item = ItemManager.instance.GetItem(itemId);
        OnItemUpgrade(item);
    }

    public void OnItemAddEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        ItemID itemId = (ItemID)e.itemId;
        // Coin and diamond changes also refresh the top bar; every change, these included, then
        // goes on to OnItemCountChanged.
        if (itemId == ItemID.COIN || itemId == ItemID.DIAMOND)
        {
            RefreshCurrency();
        }

        Item item = ItemManager.instance.GetItem(itemId);
        OnItemCountChanged(item);
    }

    protected virtual bool SlideTop()
    {
        return true;
    }
}

public class TopModelInfo
{
    public int level;
    public bool isPrefab;
    public GameObject rlBefore;
    public GameObject rlAfter;
}
