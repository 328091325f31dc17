/*
 * Drives the competition panel. Opening it shows the entry condition and asks CompetitionManager
 * for data, which RefreshInfo turns into the title, the player's own rank, an award image, a
 * once-per-second countdown and up to 100 ranking rows. The start button checks the end time and
 * then the entry condition, where IsCanJoin either passes, spends currency, or opens a purchase
 * prompt whose reply handler reads purchase details stored in shared fields. An item-count
 * listener, alive from Awake to OnDestroy, selects a newly bought role, pet, rider or weapon. The
 * caller opens the panel through the static Show, and ClosePage reports the result to the caller's
 * callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using System;

public class CompetitionUI : MonoBehaviour
{

    /// <summary>
    /// Seconds per day and per hour, used to split the countdown.
    /// </summary>
    private const int STATIC_DAY = 86400;
    private const int STATIC_HOUR = 3600;

    /// <summary>
    /// Panel key passed to UIManager when showing and hiding.
    /// </summary>
    public static string Name = "CompetitionUI";
 
    /// <summary>
    /// Set in Awake. Show reads it right after ShowPanel, so it must be assigned by then.
    /// </summary>
    public static CompetitionUI instance;

    public GameObject itemPrefab = null;
    public UILabel m_TitleLab;
    public UILabel m_UserRankLab;
    public UILabel m_UserScoreLab;
    public UITexture m_RewardTex;
    public UILabel m_CountDownLab;
    public UILabel m_ConditionLab;
    public UILabel tipsLabel;

    /// <summary>
    /// Invoked at the end of a successful parseCompetitionData with the filled data.
    /// </summary>
    private GetCompetitionDataCallback comptitionCallback;
    public CompetitionData competitionData;

    List<GameObject> itemList = null;
    public Transform parentTransform;

    public string testData;

    /// <summary>
    /// Data last passed to RefreshInfo. The countdown decrements its overTime in place, and the
    /// buttons do nothing while it is null.
    /// </summary>
    private CompetitionData Cur_Data;

    /// <summary>
    /// Countdown parts recomputed by refreshOverTime on each tick.
    /// </summary>
    private int tempDay = 0;
    private int tempHour = 0;
    private int tempMin = 0;
    private int tempSec = 0;


    public static bool Is_Competiton = false;

    /// <summary>
    /// Caller's callback from Show, given true when the player starts the challenge and false when
    /// the panel is closed.
    /// </summary>
    private CallBack_Void_B m_CallBack;

    private PetManager petMgr;

    void Awake()
    {
        instance = this;
        petMgr = PetManager.SharedPetManager();
        // The listener stays registered until OnDestroy, independent of OnEnable and the panel
        // being shown.
        GameEventDispatcher.addListener("ItemCountChangeEvent", ItemCountChange);
    }

    void OnDestroy() {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", ItemCountChange);
    }

    /// <summary>
    /// Runs each time the component is enabled. The condition label is refreshed and new data is
    /// requested with RefreshInfo as the callback, so the view is rebuilt on every opening.
    /// </summary>
    void OnEnable(){
        SetCondition();
        Is_Competiton = false;
        CompetitionManager.Instance.getCompetitionData(RefreshInfo);
    }
    
    /// <summary>
    /// Reads a JSON reply. Unless status is 1 and data is non-empty, nothing changes and the
    /// callback isn't invoked. With isOnlyRank only the ranking parts are replaced, and the id,
    /// title, image and end time are kept.
    /// </summary>
    void parseCompetitionData(string data, bool isOnlyRank = false)
    {

        Dictionary<string, object> _tmpDic = Json.Deserialize(data) as Dictionary<string, object>;

        if ("" + _tmpDic["status"] == "1")
        {
            if (competitionData == null) competitionData = new CompetitionData();

            _tmpDic = _tmpDic["data"] as Dictionary<string, object>; ;
            if (_tmpDic.Count == 0)
            {
              return;
            }
            if (!isOnlyRank)
            {
                competitionData.overTime = int.Parse("" + _tmpDic["time"]);
                competitionData.id = "" + _tmpDic["id"];
                competitionData.imgURL = "" + _tmpDic["images"];
                competitionData.title = "" + _tmpDic["title"];
            }
            Dictionary<string, object> myInfoMap = _tmpDic["myrank"] as Dictionary<string, object>;
            List<object> otherInfoList = _tmpDic["rank"] as List<object>;
            // myrank may arrive as a boolean instead of an object. The cast then yields null and
            // the string checks also reject it, so mRankInfo keeps its earlier value.
            if (myInfoMap != null && myInfoMap.Count > 0 && "" + _tmpDic["myrank"] != "False" && "" + _tmpDic["myrank"] != "false")
            {
                competitionData.mRankInfo = new AldeniaUserInfo();
                competitionData.mRankInfo.mySelf = true;
                competitionData.mRankInfo.score = "" + myInfoMap["score"];
                competitionData.mRankInfo.rank = int.Parse("" + myInfoMap["rank"]);
            }
            if (otherInfoList != null && otherInfoList.Count > 0)
            {
                // An entry that fails to parse ends the loop inside the try. That slot and all
                // later slots stay null while the earlier ones stay filled.
                competitionData.otherRankInfos = new AldeniaUserInfo[otherInfoList.Count];
                try
                {
                    AldeniaUserInfo _tmpUserInfo;
                    int _tmpIndex = 0;
                    foreach (Dictionary<string, object> item in otherInfoList)
                    {
                        _tmpUserInfo = new AldeniaUserInfo();
                        _tmpUserInfo.userId = "" + item["uid"];
                        _tmpUserInfo.nickName = "" + item["nickname"];
                        _tmpUserInfo.score = "" + item["score"];
                        _tmpUserInfo.rank = int.Parse("" + item["rank"]);
                        competitionData.otherRankInfos[_tmpIndex] = _tmpUserInfo;
                        _tmpIndex++;
                    }
                }
                catch
                {
                }
            }

            if (comptitionCallback != null) 
                comptitionCallback(competitionData);
        

        }
    }


    /// <summary>
    /// With a depth of 0 or less, the panel is placed 1000 above the current top panel.
    /// </summary>
    public static void Show(CallBack_Void_B _callBack = null, int depth = 0)
    {
        if (depth <= 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 1000;
        }
        UIManager.instance.ShowPanel(Name, depth);

        // instance is read only after ShowPanel, so Awake must have set it by then.
        instance.m_CallBack = _callBack;

        AldeniaManager.instance.logSender.SendDebugLog(true, 48, "");
    }

    /// <summary>
    /// The callback runs before the panel is hidden. OnClose passes false and OnClickStartGame
    /// passes true.
    /// </summary>
    public void ClosePage(bool _result)
    {
        if (m_CallBack != null)
        {
            m_CallBack(_result);
        }
        UIManager.instance.HidePanel(Name, false);
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    /// <summary>
    /// Rebuilds the whole view from one data snapshot: old rows are destroyed first, then the
    /// labels, countdown, award image and rows are refilled. A null snapshot leaves the current
    /// view as it was.
    /// </summary>
    public void RefreshInfo(CompetitionData _data) {
        if (_data == null) {
            return;
        }
        Cur_Data = _data;
        clearOldItems();
        m_TitleLab.text = Cur_Data.title == null?"":Cur_Data.title;

        if (Cur_Data.mRankInfo != null) {
            // A score of 0 shows as 999999+ instead of the rank. An empty or non-numeric score
            // makes int.Parse throw.
            if (int.Parse(Cur_Data.mRankInfo.score == null?"":Cur_Data.mRankInfo.score) == 0) {
                m_UserRankLab.text = "999999+";
            } else {
                m_UserRankLab.text = "" + Cur_Data.mRankInfo.rank;
            }
            m_UserScoreLab.text = Cur_Data.mRankInfo.score == null?"":Cur_Data.mRankInfo.score;
        }

        if (Cur_Data.overTime > 0) {
            // Any running countdown is cancelled before restarting, so repeated refreshes don't
            // stack timers. The 0 delay makes the first tick, which already decrements, run at
            // once.
            CancelInvoke("updatePerSecond");
            InvokeRepeating("updatePerSecond", 0, 1);
        }
        
        if (Cur_Data.imgURL != "") {
            loadAwardImg();
        }

        this.itemList = new List<GameObject>();
        GameObject item = null;
        int num = Cur_Data.otherRankInfos.Length;
        if (num == 0) return;
        // At most 100 rows are built, even if more ranks arrived.
        if (num > 100) num = 100;
        // The tips label is hidden only when at least one ranking entry exists. With none, the
        // method has already returned and the label stays as it was.
        tipsLabel.gameObject.SetActive(false);
        for (int i = 0; i < num; i++)
        {
            item = Instantiate(itemPrefab) as GameObject;
            item.name = "item_" + (i + 1);
            item.transform.parent = parentTransform;

            // Rows sit 100 units apart starting at -60, so the third row (i = 2) is at y = -260.
            item.transform.localPosition = new Vector3(0, -60 - 100 * i, 0);
            item.transform.localScale = Vector3.one;
            item.GetComponent<CompetitionItem>().setData(Cur_Data.otherRankInfos[i]);


            itemList.Add(item);
        }

    }

    private void loadAwardImg()  {
        FileLoader.instance.loadAsyncImage(Cur_Data.imgURL, OnGetAwardTex);
    }

    private void OnGetAwardTex(Texture tex)
    {
        m_RewardTex.mainTexture = tex;
    }

    /// <summary>
    /// Coroutine that loads the award image through Unity's download cache. The stored version
    /// rises whenever the URL differs from the last one, so a new image is not served from an older
    /// cached version.
    /// </summary>
    IEnumerator LoadRewardImg(string url)
    {
        if (isNewImg(url))
        {
            addImgVer();
        }
        WWW www = WWW.LoadFromCacheOrDownload(url, getImgVer());
        yield return www;
        m_RewardTex.mainTexture = www.texture;
        m_RewardTex.MakePixelPerfect();

    }

    /// <summary>
    /// Remembers the last requested URL in PlayerPrefs and returns true only when it changed,
    /// storing the new one.
    /// </summary>
    bool isNewImg(string url)
    {
        if (PlayerPrefs.GetString("CPATV", "") != url)
        {
            PlayerPrefs.SetString("CPATV", url);
            return true;
        }
        return false;
    }

    int getImgVer()
    {
        // Returns -1 before any image was requested, so the first new URL raises the version to 0.
        return PlayerPrefs.GetInt("CPATVI", -1);
    }

    void addImgVer()
    {
        PlayerPrefs.SetInt("CPATVI", getImgVer() + 1);
    }

    /// <summary>
    /// Destroys every row and drops the list, and RefreshInfo then creates a fresh one. A null list
    /// means there is nothing to clear.
    /// </summary>
    void clearOldItems()
    {
        if (itemList == null) return;
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i] != null) Destroy(itemList[i]);
            itemList[i] = null;
        }
        itemList.Clear();
        itemList = null;
    }

    void updatePerSecond()
    {
        // overTime is counted down locally, one second per tick, and is not re-read from the
        // server.
        Cur_Data.overTime--;
        refreshOverTime();
    }

    /// <summary>
    /// Shows the ended text and stops the timer once no seconds remain. Otherwise it splits the
    /// seconds by integer division: 90061 gives 1 day, the remainder 3661 gives 1 hour, and 61
    /// gives 1 minute and 1 second, shown as 1天01时01分01秒.
    /// </summary>
    void refreshOverTime() {
        int leftTime = Cur_Data.overTime;
        
        if (leftTime <= 0) {
            m_CountDownLab.text = "活动已结束";
            CancelInvoke("updatePerSecond");
        } else {
            tempDay = Mathf.CeilToInt(leftTime / STATIC_DAY);
            leftTime = Mathf.CeilToInt(leftTime % STATIC_DAY);
            tempHour = Mathf.CeilToInt(leftTime / STATIC_HOUR);
            leftTime = Mathf.CeilToInt(leftTime % STATIC_HOUR);
            tempMin = Mathf.CeilToInt(leftTime / 60);
            leftTime = Mathf.CeilToInt(leftTime % 60);
            tempSec = leftTime;
            m_CountDownLab.text = tempDay + "天" + tempHour.ToString("00") + "时" + tempMin.ToString("00") + "分" + tempSec.ToString("00") + "秒";
        }
    }

    public void OnClickRuleBtn() {
        if (Cur_Data == null) {
            return;
        }
        AldeniaManager.instance.aldeniaSDK.openOldRank("", Cur_Data.id);
    }

    /// <summary>
    /// The end time is checked before the entry condition. IsCanJoin may spend diamonds or coins,
    /// so it runs only once the competition is known to be still running.
    /// </summary>
    public void OnClickStartGame() {
        if (Cur_Data == null) {
            return;
        }
        
        if (Cur_Data.overTime <= 0) {
            UIManager.instance.showAlertTip("活动已结束");
            return;
        }

        if (!IsCanJoin())
        {
            return;
        }

        AldeniaManager.instance.logSender.SendPageLog(false, "争霸赛页面", "开始挑战按钮", "");

		GameDataManager.setVal(G_DataType.G_DataType_Vip,6);

        ClosePage(true);
    }


    /// <summary>
    /// The condition string has underscore-separated fields, and the first field selects the kind.
    /// Types 1 to 3 and 7 read an item id from the second field, while types 4, 5, 6 and 8 read
    /// their number from the third. An empty string or an unknown type leaves the label unchanged.
    /// </summary>
    private void SetCondition() {
        string _str = DataController.instance.GetCompetitionCondition();

        if (_str == "")
        {
            return;
        }
        string[] strs = _str.Split('_');
        switch (strs[0])
        {
            case "1":
            case "2":
            case "3":
                Item item = ItemManager.instance.GetItem(int.Parse(strs[1]));
                m_ConditionLab.text = "需要拥有：" + item.name;
                break;
            case "4":
                m_ConditionLab.text = "需要战斗力等级达到：" + strs[2];
                break;
            case "5":
                m_ConditionLab.text = "消耗钻石：" + strs[2];
                break;
            case "6":
                m_ConditionLab.text = "消耗金币：" + strs[2];
                break;
            case "7":
                // Only weapon ids 1100 and 1101 have label text. Any other id leaves the label
                // unchanged.
                if (int.Parse(strs[1]) == 1100)
                {
                    m_ConditionLab.text = "需要拥有胡萝卜武器";
                }
                else if (int.Parse(strs[1]) == 1101)
                {
                    m_ConditionLab.text = "需要拥有玉米武器";
                }
                break;
            case "8":
                m_ConditionLab.text = "需要VIP达到 " + strs[2];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns true when the condition is empty or met. Otherwise it opens a prompt, pay screen or
    /// VIP page and returns false, so the player must press start again after acting. Types 5 and 6
    /// deduct the required diamonds or coins as part of a passing check.
    /// </summary>
    bool IsCanJoin() {
        string _str = DataController.instance.GetCompetitionCondition();
        if (_str == "")
        {
            return true;
        }
        string[] strs = _str.Split('_');
        string str = "";
        switch (strs[0])
        {
            case "1":
                Item item = ItemManager.instance.GetItem(int.Parse(strs[1]));
                if (item.Count > 0)
                {
                    return true;
                }

                RoleAttr _roleAttr = RoleManager.instance.getRoleAttr(item.itemId);
                PayConfigItem _roleConfig = PayConfigManager.getPayConfig(_roleAttr.unlockPayConfigId);
                // Purchase details are kept in fields because the notice reply handler receives
                // only a bool. A later prompt overwrites them.
                mPayItem = _roleConfig;
                mItemID = (ItemID)item.itemId;
                mToLevel = _roleAttr.minLevel;
                string _roleAnnotateText = DataController.instance.GetAnnotateText(_roleConfig, false);
                NoticeUIParam _roleNoticeUIParam = NoticeUIParam.CreateParam("参与争霸赛需要 " + item.name + "，当前参与条件不足，是否购买" + item.name, UIUtil.GetBuyBtnTextNoSpace(), _roleAnnotateText, -1, OnBuyRole);
                // Image path built from the item id in the condition, shown in the notice.
                str = "Avatar/bear_" + int.Parse(strs[1]);
                NoticeUI.Show(_roleNoticeUIParam, item.name, str, 2000);
                break;
            case "2":
                Item _item = ItemManager.instance.GetItem(int.Parse(strs[1]));
                if (_item.Count > 0)
                {
                    return true;
                }
                Rider _riderAttr = RiderManager.instance.getRider(_item.itemId);
                PayConfigItem _riderConfig = PayConfigManager.getPayConfig(_riderAttr.unlockPayItemId);
                mPayItem = _riderConfig;
                mItemID = (ItemID)_item.itemId;
                mToLevel = _riderAttr.minLevel;
                string _riderAnnotateText = DataController.instance.GetAnnotateText(_riderConfig, false);
                NoticeUIParam _riderNoticeUIParam = NoticeUIParam.CreateParam("参与争霸赛需要 " + _item.name + "，当前参与条件不足，是否购买" + _item.name, UIUtil.GetBuyBtnTextNoSpace(), _riderAnnotateText, -1, OnBuyRider);
                str = "petegg/rider_" + int.Parse(strs[1]);
                NoticeUI.Show(_riderNoticeUIParam, _item.name, str, 2000);
                break;
            case "3":
                Item _pItem = ItemManager.instance.GetItem(int.Parse(strs[1]));
                if (_pItem.Count > 0)
                {
                    return true;
                }
                PetAttribute _petAttr = PetManager.SharedPetManager().GetPetAttribute(_pItem.itemId);
                PayConfigItem _petConfig = PayConfigManager.getPayConfig(_petAttr.m_Config.unlockPayConfigId);
                mPayItem = _petConfig;
                mItemID = (ItemID)_pItem.itemId;
                mToLevel = _petAttr.m_Config.m_InitLevel;
                string _petAnnotateText = DataController.instance.GetAnnotateText(_petConfig, false);
                NoticeUIParam _petNoticeUIParam = NoticeUIParam.CreateParam("参与争霸赛需要 " + _pItem.name + "，当前参与条件不足，是否购买" + _pItem.name, UIUtil.GetBuyBtnTextNoSpace(), _petAnnotateText, -1, OnBuyPet);
                str = "petegg/pet_" + int.Parse(strs[1]);
                NoticeUI.Show(_petNoticeUIParam, _pItem.name, str, 2000);
                break;
            // Compares fight level with the third field. On a shortfall, the prompt offers a
            // one-step upgrade through OnUpgradeRoleAttr.
            case "4":
                if (RolePropertyManager.instance.FightLevel >= int.Parse(strs[2]))
                {
                    return true;
                }
                PayConfigItem _payConfigIte = PayConfigManager.getPayConfig(60);
                string _1AnnotateText = DataController.instance.GetAnnotateText(_payConfigIte, false);
                NoticeUIParam _1NoticeUIParam = NoticeUIParam.CreateParam("参与争霸赛需要角色等级达到 " + strs[2] + "，当前参与条件不足，是否一键满级", UIUtil.GetBuyBtnTextNoSpace(), _1AnnotateText, -1, OnUpgradeRoleAttr);
                NoticeUI.Show(_1NoticeUIParam, 2000);
                break;
            case "5":
                if (ItemManager.instance.GetItem(ItemID.ItemID_DIAMOND).Count >= int.Parse(strs[2]))
                {
                    ItemManager.instance.UseItem(ItemID.ItemID_DIAMOND, int.Parse(strs[2]));
                    return true;
                }
                NewPaySystemUI.Show(ItemID.ItemID_DIAMOND, 70, null);
                break;
            case "6":
                if (ItemManager.instance.GetItem(ItemID.ItemID_COIN).Count >= int.Parse(strs[2]))
                {
                    ItemManager.instance.UseItem(ItemID.ItemID_COIN, int.Parse(strs[2]));
                    return true;
                }
                NewPaySystemUI.Show(ItemID.ItemID_DIAMOND, 10000, null);
                break;
            case "7":
                Item wItem = ItemManager.instance.GetItem(int.Parse(strs[1]));
                if (wItem.Count > 0)
                {
                    return true;
                }
                // Only the weapon id is stored. OnBuyWeapon looks up the pay config again from it.
                mWeaponId = wItem.itemId;

        
                string _wNameText = "";
                if (int.Parse(strs[1]) == 1100)
                {
                    _wNameText = "胡萝卜武器";
                }
                else if (int.Parse(strs[1]) == 1101)
                {
                    _wNameText = "玉米武器";
                }
                WeaponAttr _weaponAttr = WeaponManager.instance.GetWeaponAttr(wItem.itemId);
                PayConfigItem _wPayConfig = PayConfigManager.getPayConfig(_weaponAttr.unlockPayItemId);
                string _wAnnotateText = DataController.instance.GetAnnotateText(_wPayConfig, false);
                NoticeUIParam _wNoticeUIParam = NoticeUIParam.CreateParam("参与争霸赛需要 " + _wNameText + "，当前参与条件不足，是否购买" + _wNameText, UIUtil.GetBuyBtnTextNoSpace(), _wAnnotateText, -1, OnBuyWeapon);
                NoticeUI.Show(_wNoticeUIParam, 2000);
                break;
            case "8":
                // Passes with any VIP status. The level in the third field is used only in the
                // condition label.
                if (VIPManager.HasVip())
                {
                    return true;
                }
                MainUI.instance.OnClickOpenVip();
                break;
            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// Set by IsCanJoin for roles, riders and pets, and read by the matching reply handler.
    /// </summary>
    private PayConfigItem mPayItem;
    private ItemID mItemID;
    private int mToLevel;
    private int mWeaponId;

    /// <summary>
    /// Runs the unlock purchase only when the player confirmed the notice. Declining does nothing.
    /// </summary>
    private void OnBuyRole(bool _result) {
        if (_result)
        {
            RoleUpgradeManager.dealPay(mPayItem, mItemID, mToLevel, DealRoleReason.Unlock, PayPos.Competition, false);
        }
    }
    private void OnBuyRider(bool _result)
    {
        if (_result)
        {
            RiderUpgradeManager.dealPay(mPayItem, mItemID, mToLevel, DealRiderReason.Unlock, PayPos.Competition, false);
        }
    }
    private void OnBuyPet(bool _result)
    {
        if (_result)
        {
            PetUpgradeManager.dealPay(mPayItem, mItemID, mToLevel, DealPetReason.Unlock, PayPos.Competition, false);
        }
    }

    private void OnUpgradeRoleAttr(bool _result){
        if (_result)
        {
            RoleUpgradeManager.QuickUpgradeRoleAttr();
        }
    }


    /// <summary>
    /// Unlocks the weapon at level 1, using the id saved when the prompt opened.
    /// </summary>
    private void OnBuyWeapon(bool _result) {
        if (_result)
        {
            WeaponAttr _weaponAttr = WeaponManager.instance.GetWeaponAttr(mWeaponId);
            PayConfigItem _wPayConfig = PayConfigManager.getPayConfig(_weaponAttr.unlockPayItemId);
            UIWeaponUpgradeManager.dealPay(_wPayConfig, mWeaponId, 1, DealWeaponReason.购买, PayPos.Competition, null, false);
        }
    }

    /// <summary>
    /// Reacts to any item count change by the item's tag. A role, pet or rider gets a success tip
    /// and becomes the selected one, while a weapon becomes current without a tip. Other tags are
    /// ignored.
    /// </summary>
    private void ItemCountChange(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(e.itemId);
        if (item.tag == "role")
        {
            Item _roleItem = ItemManager.instance.GetItem(item.itemId);
            UIManager.instance.showAlertTip("成功购买 " + _roleItem.name);
            GameDataManager.setVal(G_DataType.G_DataType_Shop_SelectRole, (double)item.itemId);
        }
        else if (item.tag == "pet")
        {
            Item _petItem = ItemManager.instance.GetItem(item.itemId);
            UIManager.instance.showAlertTip("成功购买 " + _petItem.name);
            petMgr.m_OnBoatPetId = item.itemId;
        }
        else if (item.tag == "rider")
        {
            Item _riderItem = ItemManager.instance.GetItem(item.itemId);
            UIManager.instance.showAlertTip("成功购买 " + _riderItem.name);
            RiderManager.instance.curRiderId = item.itemId;
        }
        else if (item.tag == "weapon")
        {
            WeaponManager.instance.CurrentWeaponId = item.itemId;
        }
    }
}
