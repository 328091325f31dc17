/*
 * Runs a per-category avatar picker as a singleton MonoBehaviour: each category gets a horizontal
 * row of items in a grid under a sliding container. OnShowModule records the category, builds that
 * category's items the first time in RefreshAvatar and hides every other category's items, then
 * starts the container's slide intro or outro. When the intro ends, OnAvatarAnimaCallback plays
 * staggered per-item animations and tweens the row so the stored selection sits near the middle.
 * Selections are kept per category in selectIds as list indexes; OnSelect stores one, animates it
 * and reports it to the registered callback. A gift placeholder item with bindId -1 may be
 * appended to a row and is removed by CheckGift when an item-count event shows it no longer
 * applies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 形象选择控制器
/// </summary>
public class UIAvatarChooseController : MonoBehaviour
{
    /// <summary>
    /// Panel name that the Instance getter passes to UIManager.ShowPanel when no controller has
    /// been created yet.
    /// </summary>
    public const string Name = "AvatarController";

    /// <summary>
    /// Assigned in Awake and handed out by the Instance getter.
    /// </summary>
    private static UIAvatarChooseController _instance;

    /// <summary>
    /// Holds the category that was shown before the last OnShowModule call; the intro callback
    /// compares it with curShowType so ChangeTo runs only when the category actually changed.
    /// </summary>
    private SelectAvatarItemType preShowType = SelectAvatarItemType.未定义;
    /// <summary>
    /// Used as the key for every lookup into avatars and selectIds; Hide resets it to 未定义, which
    /// has no list, so methods that index avatars[curShowType] directly need OnShowModule to have
    /// run first.
    /// </summary>
    private SelectAvatarItemType curShowType = SelectAvatarItemType.未定义;                 //当前显示的形象类型：人物形象、宠物形象、坐骑形象、飞机形象

    /// <summary>
    /// Keyed by every category, not only roles; each list is built once on first show and then
    /// reused, and a gift placeholder, when present, is always its last entry.
    /// </summary>
    private Dictionary<SelectAvatarItemType, List<SelectAvatarItem>> avatars = new Dictionary<SelectAvatarItemType, List<SelectAvatarItem>>();//人物形象列表
    private Dictionary<SelectAvatarItemType, UIMainPanelAvatarButtonItem> buttons = new Dictionary<SelectAvatarItemType, UIMainPanelAvatarButtonItem>();   //4个切换按钮
    /// <summary>
    /// Stores a position in the category's list, not a bind id; GetCurItemId turns it into the bind
    /// id.
    /// </summary>
    private Dictionary<SelectAvatarItemType, int> selectIds = new Dictionary<SelectAvatarItemType, int>();                  //记录选择的形象的ID

    /// <summary>
    /// Scale tweened onto every unselected item in PlaySlideAnima; selectedAvatarSize is used for
    /// the selected one.
    /// </summary>
    public float normalAvatarSize = .8f;
    public float selectedAvatarSize = 1f;
    /// <summary>
    /// Horizontal offset in PlaySlideAnima, added when the selection is in the back half of the row
    /// and subtracted when it is in the front half.
    /// </summary>
    public float avatarStartX = 0f;

    //anima
    public LTSlideAnima2 mSliderAnima;
     
    //Ref
    public Transform tranContainer;
    public UISprite spBg;

    //4个按钮
    public UIButton buttonRole;
    public UILabel labRoleName;
    public UIButton buttonPet;
    public UILabel labPetName;
    public UIButton buttonRider;
    public UILabel labRiderName;
    public UIButton buttonFly;
    public UILabel labFlyName;

    /// <summary>
    /// Taken from tranContainer in Awake, so the container must carry a UIGrid.
    /// </summary>
    private UIGrid mGrid;
    public GameObject objAvatarItem;  //预设体

    /// <summary>
    /// Single listener set by RegisterEvent; it receives the list index of a newly chosen item.
    /// </summary>
    private ChooseItemEvent mChooseEvt;

    #region System
    /// <summary>
    /// Wires the slide callback, grid reposition hook and item-count listener; mSliderAnima must be
    /// assigned before this runs because it is used here without a null check.
    /// </summary>
    void Awake()
    {
        _instance = this;

        //anima event
        mSliderAnima.callback += OnAvatarAnimaCallback;
        // Kept inactive until OnShowModule turns it on.
        mSliderAnima.gameObject.SetActive(false);

        //4个按钮
        buttons.Add(SelectAvatarItemType.人物, new UIMainPanelAvatarButtonItem() { labName = labRoleName, rlContent = buttonRole.gameObject });
        buttons.Add(SelectAvatarItemType.宠物, new UIMainPanelAvatarButtonItem() { labName = labPetName, rlContent = buttonPet.gameObject });
        buttons.Add(SelectAvatarItemType.坐骑, new UIMainPanelAvatarButtonItem() { labName = labRiderName, rlContent = buttonRider.gameObject });
        buttons.Add(SelectAvatarItemType.飞机, new UIMainPanelAvatarButtonItem() { labName = labFlyName, rlContent = buttonFly.gameObject });

        // The reposition hook below fires from RefreshGrid, so every RefreshGrid call also
        // re-saves the current items' positions.
        mGrid = tranContainer.GetComponent<UIGrid>();
        // Each reposition calls SavePos on the shown type's items, which keeps the first layout
        // position for their own animations. The type must already be in avatars, or this lookup
        // throws.
        mGrid.onReposition += delegate()
        {
            List<SelectAvatarItem> avatars = this.avatars[this.curShowType];
            int count = avatars.Count;
            SelectAvatarItemAnimaDirect direct = GetRandomDirect();
            for (int i = 0; i < count; i++)
            {
                avatars[i].SavePos();
            }
        };
        // Lets newly granted role, pet or rider items remove the matching gift placeholder; it is
        // paired with the removal in OnDestroy.
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
    }

    void OnDestroy()
    {
        // Unsubscribes so the dispatcher stops calling into a destroyed controller.
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
    }
    #endregion

    #region
    /// <summary>
    /// Returns the live controller. When there is none it asks UIManager to show the panel first,
    /// and the result is non-null only if that call ran this component's Awake.
    /// </summary>
    public static UIAvatarChooseController Instance
    {
        get
        {
            if (_instance == null)
            {
                UIManager.instance.ShowPanel(Name, 0);
            }
            return _instance;
        }
    }

    
    /// <summary>
    /// 注册监听事件
    /// </summary>
    /// <param name="evt"></param>
    public void RegisterEvent(ChooseItemEvent evt)
    {
        // Replaces any earlier listener, so only one receiver is notified.
        mChooseEvt = evt;
    }


    /// <summary>
    /// 显示形象选择模块
    /// </summary>
    /// <param name="type">一级菜单类型</param>
    public void OnShowModule(SelectAvatarItemType type,bool showAvatar = true)
    {
        // pre must be copied before cur is overwritten, or the intro callback could never see a
        // category change.
        preShowType = curShowType;
        curShowType = type;
        mSliderAnima.gameObject.SetActive(true);
        // Builds the category's list before anything else reads avatars[curShowType], including
        // the grid's reposition hook.
        RefreshAvatar();

        // Activation happens after the refresh, so items are already built and positioned when the
        // panel appears.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Passing showAvatar false plays the outro, which ends in ChangeTo(人物, false) through the
        // slide callback.
        if (showAvatar)
        {
            PlayAnima(true);
        }
        else
        {
            PlayAnima(false);
        }
    }

    /// <summary>
    /// Intro path: starts the container slide, repositions the grid, then leaves active only items
    /// for which HasAnima is false; the others stay hidden until the intro callback plays their
    /// animations. Outro path: starts the container's outro.
    /// </summary>
    private void PlayAnima(bool isShow)
    {
        if (mSliderAnima != null)
        {
            if (isShow)
            {
                //父节点滑动动画
                mSliderAnima.startIntro(false);

                RefreshGrid();

                //子节点统一动画
                List<SelectAvatarItem> avatars = this.avatars[curShowType];
                int count = avatars.Count;
                for (int i = 0;i < count; i++)
                {
                    SelectAvatarItem item = avatars[i];
                    item.gameObject.SetActive(!item.HasAnima());
                }
                
            }
            else
            {
                mSliderAnima.startOutro();
            }
        }
        else
        {
            Debug.Log("丢失动画 ： mSliderAnima");
        }
    }

    private SelectAvatarItemAnimaDirect GetRandomDirect()
    {
        // The int overload of Random.Range excludes the upper bound, so this yields 0 to 3 and
        // picks one of the first four enum values.
        int type = Random.Range(0, 4);
        return (SelectAvatarItemAnimaDirect)type;
    }

    /// <summary>
    /// 隐藏形象
    /// </summary>
    public void HideAvatars()
    {
        // Every item plays its hide animation with a staggered delay. startIndex = min(count-4,
        // selected) and endIndex = max(2, min(count-2, selected)). Example: count 6, selected 1
        // gives startIndex 1 and endIndex 2, so the default delays for i = 0 to 5 are 0, .2, .4,
        // .6, .8, 1.0. In 从两边到中间 mode, |i-endIndex-1|*.2 gives .6, .4, .2, 0, .2, .4.
        List<SelectAvatarItem> avatars = this.avatars[curShowType];
        int count = avatars.Count;
        bool bAllFinished = true;
        SelectAvatarItemAnimaDirect direct = GetRandomDirect();
        int curSelectIndex = GetCurSelectIndex();
        int startIndex = Mathf.Min(count - 4, curSelectIndex);//从5排开始播放
        int endIndex = Mathf.Max(2, Mathf.Min(count - 2, curSelectIndex));//左右向中，排时，播放的item索引
        float delay = 0;
        for (int i = 0; i < count; i++)
        {

            delay = .2f * (i - startIndex + 1);
            if (direct == SelectAvatarItemAnimaDirect.从两边到中间)
            {
                delay = Mathf.Abs(i - endIndex - 1) * .2f;
            }

            // Only item 1 carries the completion callback that starts the container outro. With
            // fewer than two items nothing carries it, and the outro then runs only through the
            // check below.
            if (i == 1)
            {
                bAllFinished = bAllFinished & avatars[i].PlayAnima(false, delay, i < endIndex, delegate(bool result)
                {
                    this.PlayAnima(false);

                }, direct);
            }
            else
            {
                // The single & is not short-circuit, so every item's PlayAnima is still called
                // after one returns false.
                bAllFinished = bAllFinished & avatars[i].PlayAnima(false, delay, i < endIndex, null, direct);
            }
        }

        // A false return from any item starts the outro at once instead of waiting for item 1's
        // callback.
        if (!bAllFinished)
        {
            PlayAnima(false);
        }
    }

    /// <summary>
    /// 刷新形象
    /// </summary>
    private void RefreshAvatar()
    {
        // Holds the count of entries to build and then the gift placeholder's index, which equals
        // that count.
        int id;
        // Lists are created once per category; later calls only toggle visibility and reposition.
        if (!avatars.ContainsKey(curShowType))
        {
            avatars.Add(curShowType, new List<SelectAvatarItem>());

            switch (curShowType)
            {
                case SelectAvatarItemType.宠物:
                    // Pets are bound to ids 31 + i, with sprite "petegg/pet_(i+1)"; for example i
                    // = 0 gives bind id 31 and "petegg/pet_1".
                    id = PetManager.SharedPetManager().PetCount;
                    for (int i = 0; i < id; i++)
                    {
                        GameObject objItem = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item = objItem.GetComponent<SelectAvatarItem>();
                        PetAttribute petAttr = PetManager.SharedPetManager().GetPetAttribute(31 + i);
                        string frameName = "petegg/pet_" + (i + 1);
                        int index = i;//open 这句必须放在回调函数外 ，否则index的i值永远为最后值
                        item.Init(mGrid, 31 + i, frameName, petAttr.m_Config.gradeSpriteName, false, delegate()
                        {

                            OnSelect(index);
                        });

                        // Gives each item the background sprite's depth as its minimum depth.
                        item.SetMinDepth(spBg.depth);
                        item.AddAnima(index);
                        // Reparents the new item under the grid container, then resets its scale
                        // and z so the grid lays it out in the row's plane.
                        objItem.transform.parent = tranContainer;
                        objItem.transform.localScale = Vector3.one;
                        objItem.transform.localPosition = new Vector3(objItem.transform.localPosition.x, objItem.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item);
                    }

                    //礼包节点
                    if (!PetManager.SharedPetManager().IsAllPetGot() && !DataController.instance.CheckGiftIsBuy("petgift"))
                    {
                        GameObject objItem1 = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item1 = objItem1.GetComponent<SelectAvatarItem>();
                        int petGiftIndex = id;
                        item1.Init(mGrid, -1, "BlueGift", "grade_S", true, delegate()
                        {

                            OnSelect(petGiftIndex);
                        });
                        item1.SetMinDepth(spBg.depth);
                        item1.AddAnima(petGiftIndex);
                        objItem1.transform.parent = tranContainer;
                        objItem1.transform.localScale = Vector3.one;
                        objItem1.transform.localPosition = new Vector3(objItem1.transform.localPosition.x, objItem1.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item1);
                    }
                    break;
                case SelectAvatarItemType.人物:
                    // Roles are bound to ids 100 + i, with sprite "Avatar/bear_(i+1)".
                    id = RoleManager.instance.getRoleCount();
                    for (int i = 0; i < id; i++)
                    {
                        GameObject objItem = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item = objItem.GetComponent<SelectAvatarItem>();
                        RoleAttr roleAttr = RoleManager.instance.getRoleAttr(100 + i);
                        string frameName = "Avatar/bear_" + (i+1);
                        int index = i;
                        item.Init(mGrid, 100 + i, frameName, roleAttr.gradeSpriteName, false, delegate()
                        {

                            OnSelect(index);
                        });

                        item.SetMinDepth(spBg.depth);
                        item.AddAnima(index);
                        objItem.transform.parent = tranContainer;
                        objItem.transform.localScale = Vector3.one;
                        objItem.transform.localPosition = new Vector3(objItem.transform.localPosition.x, objItem.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item);
                    }

                    //礼包节点
                    if (!RoleManager.instance.isAllRoleGot() && !DataController.instance.CheckGiftIsBuy("rolegift_all"))
                    {
                        GameObject objItem1 = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item1 = objItem1.GetComponent<SelectAvatarItem>();
                        int roleGiftIndex = id;
                        item1.Init(mGrid, -1, "BlueGift", "grade_S", true, delegate()
                        {

                            OnSelect(roleGiftIndex);
                        });
                        item1.SetMinDepth(spBg.depth);
                        item1.AddAnima(roleGiftIndex);
                        objItem1.transform.parent = tranContainer;
                        objItem1.transform.localScale = Vector3.one;
                        objItem1.transform.localPosition = new Vector3(objItem1.transform.localPosition.x, objItem1.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item1);
                    }
                    break;
                // No items are built for 飞机, so its list stays empty.
                case SelectAvatarItemType.飞机:
                    break;
                case SelectAvatarItemType.坐骑:
                    // Riders are bound to ids 930 + i; the sprite comes from the item linked to
                    // the rider's skill.
                    id = RiderManager.instance.RiderCount;
                    for (int i = 0; i < id; i++)
                    {
                        GameObject objItem = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item = objItem.GetComponent<SelectAvatarItem>();
                        Rider rider = RiderManager.instance.getRider(930 + i);
                        SkillV2 skill = SkillConfigManager.getSkill(rider.skillId);
                        string frameName = ItemManager.instance.GetItem(skill.itemID).spriteName;
                        int index = i;
                        item.Init(mGrid, 930 + i, frameName, rider.gradeSpriteName, true, delegate()
                        {

                            OnSelect(index);
                        });

                        item.SetMinDepth(spBg.depth);
                        item.AddAnima(index);
                        objItem.transform.parent = tranContainer;
                        objItem.transform.localScale = Vector3.one;
                        objItem.transform.localPosition = new Vector3(objItem.transform.localPosition.x, objItem.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item);
                    }

                    //礼包节点
                    if (!RiderManager.instance.isAllRiderGot())
                    {
                        GameObject objItem1 = Instantiate(objAvatarItem) as GameObject;
                        SelectAvatarItem item1 = objItem1.GetComponent<SelectAvatarItem>();
                        int riderGiftIndex = id;
                        item1.Init(mGrid, -1, "BlueGift", "grade_S", true, delegate()
                        {
                            OnSelect(riderGiftIndex);
                        });
                        item1.SetMinDepth(spBg.depth);
                        item1.AddAnima(riderGiftIndex);
                        objItem1.transform.parent = tranContainer;
                        objItem1.transform.localScale = Vector3.one;
                        objItem1.transform.localPosition = new Vector3(objItem1.transform.localPosition.x, objItem1.transform.localPosition.y, 0);
                        avatars[curShowType].Add(item1);
                    }
                    break;
            }//end switch
        }

        //先设置，以更新UI
        IEnumerator<SelectAvatarItemType> avatarsType = avatars.Keys.GetEnumerator();
        // Walks every category built so far: items of the shown category are cycled active, and
        // every other category's items are hidden.
        while (avatarsType.MoveNext())
        {
            List<SelectAvatarItem> items = avatars[avatarsType.Current];
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                if (avatarsType.Current == curShowType)
                {
                    //强制调用OnEnable和Awake
                    items[i].gameObject.SetActive(false);
                    items[i].gameObject.SetActive(true);
                    items[i].gameObject.SetActive(false);
                    items[i].gameObject.SetActive(true);
                }
                else
                {
                    items[i].gameObject.SetActive(false);
                }
            }
        }

        // Repositions once visibility is settled so the layout matches only the shown category.
        RefreshGrid();
    }

    private void RefreshGrid()
    {
        // Forces an immediate layout; Reposition fires the onReposition hook set in Awake.
        mGrid.repositionNow = true;
        mGrid.Reposition();
    }

    /// <summary>
    /// 向上
    /// </summary>
    public void OnNext()
    {
        // Wraps around the row: with 5 items, moving on from index 4 selects 0.
        OnSelect((GetCurSelectIndex() + 1) % avatars[curShowType].Count);
    }
    
    /// <summary>
    /// 向下
    /// </summary>
    public void OnPre()
    {
        //相当于GetCurSelectIndex() - 1 + avatars[curShowType].Count
        OnSelect((GetCurSelectIndex() - 1 + avatars[curShowType].Count) % avatars[curShowType].Count);
    }

    /// <summary>
    /// 选择形象
    /// </summary>
    /// <param name="index"></param>
    public void OnSelect(int index,bool outside = false)
    {
        // A negative index means keep the current choice: it becomes the stored index, or 0 if
        // none is stored. Because of the check below, that re-selection changes nothing when a
        // choice is already stored.
        if (index < 0)
        {
            if (selectIds.ContainsKey(curShowType))
            {
                index = selectIds[curShowType];
            }
            else
            {
                index = 0;
            } 
        }

 

        // Re-selecting the stored index skips the animation and the callback.
        if (selectIds.ContainsKey(curShowType) && selectIds[curShowType] == index)
        {
            //选择的形象不变
        }
        else
        {
            // The index is stored before animating, so PlaySlideAnima and later GetCurSelectIndex
            // calls see the new choice.
            selectIds[curShowType] = index;

            //当改变选择的形象时，动画改变;不变则忽略掉
            PlaySlideAnima(index);

            // outside true updates the view without notifying the listener.
            if (mChooseEvt != null && !outside)
            {
                mChooseEvt(index);
            }           
        }
    }

    /// <summary>
    /// Centres the selection: selectIndex is clamped to [1, count-2], and the container moves to x
    /// = ±avatarStartX - selectIndex*cellWidth. The sign is + when index &gt;= count/2, using
    /// integer division. Example: count 6, cellWidth 200, avatarStartX 50: index 5 gives
    /// selectIndex 4 and x = 50 - 800 = -750; index 0 gives selectIndex 1 and x = -50 - 200 = -250.
    /// </summary>
    private void PlaySlideAnima(int index)
    {
        if (avatars.ContainsKey(curShowType))
        {
            List<SelectAvatarItem> avatars = this.avatars[curShowType];
            int selectIndex = index;
            if (index <= 0)
            {
                selectIndex = 1;//保证选择的item不在边上
            }
            else if (index >= this.avatars[curShowType].Count - 1)
            {
                selectIndex = this.avatars[curShowType].Count - 2;
            }
            TweenPosition tweenPosition = TweenPosition.Begin(tranContainer.gameObject, .2f, new Vector3((index >= this.avatars[curShowType].Count / 2 ? avatarStartX : -avatarStartX) - selectIndex * mGrid.cellWidth, 0, 0));
            tweenPosition.Play(true);

            TweenScale ts = null;
            int count = avatars.Count;
            // Over 0.2 s each item scales to the selected or normal size, so the previous
            // selection shrinks back in the same pass.
            for (int i = 0; i < count; i++)
            {
                if (i == index)
                {
                    ts = TweenScale.Begin(avatars[i].gameObject, .2f, Vector3.one * selectedAvatarSize);
                }
                else
                {
                    ts = TweenScale.Begin(avatars[i].gameObject, .2f, Vector3.one * normalAvatarSize);
                }
                ts.Play(true);
            }
        }
    }

    /// <summary>
    /// Only end events matter. When the intro ends, it switches the outer panel if the category
    /// changed, plays every item's show animation with the same delay formula as HideAvatars, and
    /// then slides to the stored selection. When the outro ends, it always calls ChangeTo(人物,
    /// false).
    /// </summary>
    private void OnAvatarAnimaCallback(LTAnimation anima, bool isIntro, bool isEnd)
    {
        //然后头像出现
        if (isEnd)
        {
            if (isIntro)
            {
                if (curShowType != preShowType)
                {
                    // 飞机 has no case, so switching to it leaves UIChoosePanel unchanged.
                    switch (curShowType)
                    {
                        case SelectAvatarItemType.宠物:
                            UIChoosePanel.instance.ChangeTo(SelectAvatarItemType.宠物, true);
                            break;
                        case SelectAvatarItemType.人物:
                            UIChoosePanel.instance.ChangeTo(SelectAvatarItemType.人物, true);
                            break;
                        case SelectAvatarItemType.坐骑:
                            UIChoosePanel.instance.ChangeTo(SelectAvatarItemType.坐骑, true);
                            break;
                    }
                }

                if (avatars.ContainsKey(curShowType))
                {
                    List<SelectAvatarItem> avatars = this.avatars[curShowType];
                    int count = avatars.Count;

                    SelectAvatarItemAnimaDirect direct = GetRandomDirect();
                    int curSelectIndex = GetCurSelectIndex();
                    // For example, count 4 with selection 3 gives startIndex 0 and endIndex 2, so
                    // the default delays are .2, .4, .6, .8.
                    int startIndex = Mathf.Min(count - 4, curSelectIndex);//从5排开始播放
                    int endIndex = Mathf.Max(2, Mathf.Min(count - 2, curSelectIndex));//左右向中，排时，播放的item索引
                    float delay = 0;
                    for (int i = 0; i < count; i++)
                    {

                        delay = .2f * (i - startIndex + 1);
                        if (direct == SelectAvatarItemAnimaDirect.从两边到中间)
                        {
                            delay = Mathf.Abs(i - endIndex - 1) * .2f;
                        }

                        avatars[i].PlayAnima(true, delay, i < endIndex, null, direct);
                    }
                }

                
                //滑动
                PlaySlideAnima(GetCurSelectIndex());
            }
            else
            {
                UIChoosePanel.instance.ChangeTo(SelectAvatarItemType.人物, false);
            }
        }
    }

    /// <summary>
    /// 隐藏动画结束
    /// </summary>
    public void Hide()
    {
        // Lists and selections are kept, so the next OnShowModule reuses them instead of
        // rebuilding.
        gameObject.SetActive(false);

        curShowType = SelectAvatarItemType.未定义;
    }

    /// <summary>
    /// 关闭后什么都不会做
    /// </summary>
    public void OnClose()
    {
    }

    /// <summary>
    /// Returns the selected item's bind id for a category, or -1 when nothing is built or selected;
    /// a selected gift placeholder also yields -1.
    /// </summary>
    public int GetCurItemId(SelectAvatarItemType type)
    {
        if (avatars.ContainsKey(type) && selectIds.ContainsKey(type))
        {
            return avatars[type][selectIds[type]].bindId;
        }
        return -1;
    }

    /// <summary>
    /// Returns 0 when the shown category has no stored selection.
    /// </summary>
    public int GetCurSelectIndex()
    {
        if (selectIds.ContainsKey(curShowType))
        {
            return selectIds[curShowType];
        }
        return 0;
    }

    public Vector3 GetFirstAvatarPos()
    {
        // Needs a non-empty list for the shown category.
        return avatars[curShowType][0].transform.localPosition;
    }

    public Vector3 GetLastAvatarPos()
    {
        return avatars[curShowType][avatars[curShowType].Count - 1].transform.localPosition;
    }

    /// <summary>
    /// 道具发放事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="evt"></param>
    private void OnItemCountChanged(object sender, GameEvent evt)
    {
        // The cast expects every event on this channel to be an ItemCountChangeEvent.
        ItemCountChangeEvent temp = (ItemCountChangeEvent)evt;

        Item item = ItemManager.instance.GetItem(temp.itemId);
        // Only role, rider and pet items can make a gift placeholder obsolete.
        if(item.tag == "role"||
            item.tag == "rider"||
            item.tag == "pet")
        {
            CheckGift(item.itemId);
        }
    }

    /// <summary>
    /// Removes a category's gift placeholder once every entry is owned or that category's gift is
    /// bought. Categories that were never built are skipped, since their placeholder is decided
    /// when they are first built.
    /// </summary>
    private void CheckGift(int itemId)
    {
        Item temp = ItemManager.instance.GetItem(itemId);
        SelectAvatarItemType type = SelectAvatarItemType.人物;//默认为人物
        if(temp.tag == "role")
        {
            type = SelectAvatarItemType.人物;
        }
        else if(temp.tag == "pet")
        {
            type = SelectAvatarItemType.宠物;
        }
        else if(temp.tag == "rider")
        {
            type = SelectAvatarItemType.坐骑;
        }

        List<SelectAvatarItem> avatars = null;

        if(this.avatars.ContainsKey(type))
        {
            switch(type)
            {
                case SelectAvatarItemType.宠物:
                    if(PetManager.SharedPetManager().IsAllPetGot() || DataController.instance.CheckGiftIsBuy("petgift"))
                    {
                        avatars = this.avatars[type];
                    }
                    break;

                case SelectAvatarItemType.人物:
                    if(RoleManager.instance.isAllRoleGot() || DataController.instance.CheckGiftIsBuy("rolegift_all"))
                    {
                        avatars = this.avatars[type];
                    }
                    break;

                case SelectAvatarItemType.坐骑:
                    if(RiderManager.instance.isAllRiderGot() || DataController.instance.CheckGiftIsBuy("ridergift"))
                    {
                        avatars = this.avatars[type];
                    }
                    break;
            }
        }

        //删除礼包节点
        if(avatars != null && avatars.Count > 0)
        {
            int count = avatars.Count;
            // Read before removal: -1 here means the shown selection was the placeholder, or
            // nothing was selected.
            int curItemId = GetCurItemId(this.curShowType);
            for(int i = 0; i < count; i++)
            {
                if(avatars[i].bindId == -1)
                {
                    DestroyObject(avatars[i].gameObject);
                    // After the removal the row is repositioned; a selection that pointed at the
                    // placeholder moves to index 0 and notifies the listener, and any other
                    // selection is re-applied with outside true so the listener is not notified.
                    avatars.RemoveAt(i);

                    if(type == curShowType)
                    {
                        RefreshGrid();
                        if(curItemId == -1)
                        {
                            OnSelect(0);
                        }
                        else
                        {
                            OnSelect(selectIds[type],true);
                        }
                    }
                    // A list holds at most one placeholder, and stopping here also avoids
                    // continuing with the stale count after RemoveAt.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 获得当前选择形象的类型
    /// </summary>
    /// <returns></returns>
    public SelectAvatarItemType GetCurrentShownType()
    {
        return curShowType;
    }

    /// <summary>
    /// 当前形象界面完全显示
    /// </summary>
    /// <returns></returns>
    public bool IsCurrentAvatarShown()
    {
        // True only when the slide has fully finished its intro.
        return mSliderAnima.mStatus == LTAnimation.AnimaStatus.Showed;
    }
    
    /// <summary>
    /// 当前大形象界面是否可见
    /// </summary>
    /// <returns></returns>
    public bool isCurrentAvatarShowing()
    {
        // True while the intro is still playing as well as when it has finished.
        return mSliderAnima.mStatus == LTAnimation.AnimaStatus.Showed || mSliderAnima.mStatus == LTAnimation.AnimaStatus.Intro;
    }
    #endregion
}
