/*
 * Drives the in-run HUD for the TelCharge and RedPaper activities, choosing its layout in OnEnable
 * from the recent activity type stored in GameDataManager. UpdateTarget saves the running count
 * back to GameDataManager and refreshes the progress bar or counter, playing a floating icon
 * animation. While the game is running, Update redraws the RedPaper rank rows from LTUIInterface
 * and feeds a banner of randomly generated broadcasts. Show subscribes to item-count events
 * through ShowPage, and Hide unsubscribes them through ClosePage. UIRankInfo orders rank entries
 * by their rank field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Widgets for one rank row. updateRank fills the m_listRank rows in list order.
/// </summary>
[Serializable]
public class RankData
{
	public GameObject objectContain;
	public UISprite spRank;
	public UISprite headIcon;
	public UILabel labelMoney;
	public UISprite spRankBg;

}


[Serializable]
public class RedPaperProgressUI
{
	public List<GameObject> rlContents;
	public GameObject rlRedPaper;
}

public class UIActivityGamePanel : MonoBehaviour
{
	public GameObject rlBroadCast;
	public UILabel labBroadCast;
	private const string Name = "ActivityGamePanel";
	public static UIActivityGamePanel instance;
	public string normalRankBg;
	public string selfRankBg;
	public GameObject rlProgress;
	public UISprite spRewardLogo;
	public UIProgressBar progress;
	public UILabel labDesc;
	public UILabel labTargetNum;
	public UILabel labTargetUnit;
	public UILabel labTargetName;
	public UISprite floatTarget;
	private LTSlideAnima2 mFloatTargetAnima;
	private int telChargeMaxTarget;
	/// <summary>
	/// Where rlRedPaper is placed in normal RedPaper runs and in boss runs.
	/// </summary>
	public Vector3 targetPosAtNormal = new Vector3(-265, 400, 0);
	public Vector3 targetPosAtBoss = new Vector3(-265, 475, 0);

	public List<RankData> m_listRank;
	public UISprite spRedpaperRewardLogo;
	public UILabel labRedPaperBoomb;
	public RedPaperProgressUI mRedPaperUI;
	public UILabel labRedPaperCount;
	public GameObject rlRedPaperBoomb;
	/// <summary>
	/// Rank row layout: a row with sortRank n eases toward m_vec3Rank with y shifted by n *
	/// m_lengthRank, at a lerp rate of m_speedRank per second.
	/// </summary>
	public float m_lengthRank = -50;
	public Vector3 m_vec3Rank = new Vector3(115f, -300f, 0f);
	public float m_speedRank = 5;
	/// <summary>
	/// When true, the next updateRank also sets head icons. OnEnable sets it, and the first
	/// non-empty update clears it.
	/// </summary>
	private bool m_isFirstTimeRandk = false;
	private ModelLevelMessage levelMessage;
	public bool isUseBroadCast;
	private float BroadCastDaoJiShi;
	private UIBigWheelManager m_UIBigWheelMgr;
	private ActivityType activityType;
	private int broadCastType; //0 话费抢红包   1 整点红包   2 boss
	/// <summary>
	/// Messages waiting for the banner. The next one is shown only while rlBroadCast is inactive.
	/// </summary>
	Queue<string> broadcastInfos = new Queue<string>();
	private bool HaveInternet;



	public static void Show()
	{
		UIManager.instance.ShowPanel(Name, null);
		// instance is assigned in Awake, and ShowPage is called on it right after ShowPanel.
		instance.ShowPage();
	}

	void ShowPage()
	{
		RefreshRedPaperBoomb();
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
	}

	void Awake(){
		instance = this;
		// Internet availability is read only once, here. If it was false, DoBroadCast stays silent
		// for the life of this component.
		HaveInternet=PaymentManager.instance.paymentSdk.isHaveInternet;
		m_UIBigWheelMgr = UIBigWheelManager.instance;
	}


	public void UpdateRandomEvent(int roleId, bool isEventEnter)
	{
		if (isEventEnter)
		{
			UIManager.instance.showAlertTip("即将出现随机NPC,追上他获得话费");
			// Role items are looked up at roleId + 100, as updateRank does for head icons. Ids
			// already at 100 or above are used as given.
			if (roleId < 100)
			{
				roleId = roleId + 100;
			}
			labDesc.text = "追上" + ItemManager.instance.GetItem(roleId).name + "，赢取" + telChargeMaxTarget.ToString() + "元话费";
		}
		else
		{
			labDesc.text = "单局累计" + telChargeMaxTarget.ToString() + "元可兑换狮子王熊二";
		}
	}

	void OnEnable()
	{
		// Every enable re-reads the activity type, so the same panel can switch between the
		// TelCharge and RedPaper layouts. Any other type leaves the layout as it was, and
		// UpdateTarget then does nothing.
		activityType = (ActivityType)GameDataManager.getVali(G_DataType.RecentAcitivtyType, false);
		rlBroadCast.SetActive(false);

		if (activityType == ActivityType.TelCharge)
		{
			broadCastType = 0;	
			telChargeMaxTarget = ActivityManager.Instance.TelChargeMaxTarget;
			rlProgress.SetActive(true);
			int rLen = mRedPaperUI.rlContents.Count;
			for (int i = 0; i < rLen; i++)
			{
				this.mRedPaperUI.rlContents[i].SetActive(false);
			}
			spRewardLogo.spriteName = "DoubleFee";
			spRewardLogo.MakePixelPerfect();
			labTargetNum.text = "0";
			labDesc.text = "单局累计" + telChargeMaxTarget.ToString() + "元可兑换狮子王熊二";
			labTargetUnit.text = "元";
			// Redraws from the count already saved in GameDataManager.
			UpdateTarget(GameDataManager.getVali(G_DataType.TelChargeActivity, false));
		}
		else if (activityType == ActivityType.RedPaper)
		{
			rlProgress.SetActive(false);
			labRedPaperCount.text = "0";
			if (ActivityManager.Instance.IsBossActivity)
			{
				broadCastType = 2;
				int rLen = this.mRedPaperUI.rlContents.Count;
				for (int i = 0; i < rLen; i++)
				{
					this.mRedPaperUI.rlContents[i].SetActive(false);
				}
				mRedPaperUI.rlRedPaper.SetActive(true);
				mRedPaperUI.rlRedPaper.transform.localPosition = targetPosAtBoss;
			}
			else
			{
				broadCastType =1;	
				int rLen = this.mRedPaperUI.rlContents.Count;
				for (int i = 0; i < rLen; i++)
				{
					this.mRedPaperUI.rlContents[i].SetActive(true);
				}
				mRedPaperUI.rlRedPaper.transform.localPosition = targetPosAtNormal;
			}
			levelMessage = ModelLevelManager.instance.getModelLevelMessage();
			labDesc.text = levelMessage.targetDescription;
			labTargetUnit.text = "个";
			UpdateTarget(GameDataManager.getVali(G_DataType.RedPaperActivity, false));
		}

		// Parenting floatTarget under spRewardLogo at local zero and then back again (Unity keeps
		// world position on a parent change) leaves its localPosition equal to the logo's position
		// in floatTarget's own parent. That position becomes the slide's end, and the icon is put
		// back at the origin to start from there.
		if(floatTarget!=null) {
			mFloatTargetAnima=floatTarget.GetComponent<LTSlideAnima2>();
			floatTarget.gameObject.SetActive(false);

			floatTarget.atlas=spRewardLogo.atlas;
			Transform tempP=floatTarget.transform.parent;
			floatTarget.transform.parent=spRewardLogo.transform;
			floatTarget.transform.localPosition=Vector3.zero;
			floatTarget.transform.parent=tempP;
			
			mFloatTargetAnima.endPos = floatTarget.transform.localPosition;
			floatTarget.transform.localPosition = Vector3.zero;
		}

		m_isFirstTimeRandk = true;
	}

	public void UpdateTarget(int target)
	{
		if (activityType == ActivityType.TelCharge)
		{
			// The count is saved on every update. OnEnable and both resurrect panels read it back.
			GameDataManager.setVal(G_DataType.TelChargeActivity, target);
			RefreshTelCharge(target);
		}
		else if (activityType == ActivityType.RedPaper)
		{
			GameDataManager.setVal(G_DataType.RedPaperActivity, target);
			RefreshRedPaper(target);
		}
	}

	float telChargeProgress = 0;

	void RefreshTelCharge(int target)
	{
		// Fraction toward the goal: 30 against a target of 100 gives 0.3.
		telChargeProgress = target * 1f / telChargeMaxTarget;
		progress.value = telChargeProgress;
		labTargetNum.text = target + "";
        PlayFloatAnima(spRewardLogo.spriteName);
		preTarget = target;
	}

    void PlayFloatAnima(string spriteName)
    {
        if (mFloatTargetAnima != null)
        {
            floatTarget.spriteName = spriteName;
            floatTarget.MakePixelPerfect();
            mFloatTargetAnima.startIntro(false);
        }
    }

    int preTarget = 0;

	void RefreshRedPaper(int target)
	{
		labRedPaperCount.text = target + "";
        PlayFloatAnima(spRedpaperRewardLogo.spriteName);
		preTarget = target;
	}

	void Update()
	{
		
		// Rank rows and broadcasts run only in the game-running state. Otherwise the RedPaper rank
		// rows are hidden.
		if (LTUIInterface.instance.mInf.IsGameRunState())
		{
			if (activityType == ActivityType.RedPaper)
			{
				updateRank();
			}
			DoBroadCast();
		}
		else
		{
			if (activityType == ActivityType.RedPaper)
			{
				for (int i = 0; i < m_listRank.Count; i++)
				{
					m_listRank[i].objectContain.SetActive(false);
				}
			}
		}
	}

	void DoBroadCast()
	{
		if (!isUseBroadCast)
			return;
		if(!HaveInternet)
			return;
		
		// BroadCastDaoJiShi counts down in seconds. At zero, one message is queued and the
		// countdown restarts.
		if (BroadCastDaoJiShi <= 0)
		{
			// Weighted pick among the entries whose competition_version equals broadCastType: with
			// chances 30 and 70, a roll of 45 lands on the second. The int overload rolls 0 to 99.
			// If no entry is reached, resultDetail stays 0.
			float tempNum = UnityEngine.Random.Range(0, 100);
			float tNum = 0;

			int resultDetail=0;
			for (int i = 0; i < m_UIBigWheelMgr.bwBroadCastConfigList.Count; i++)
			{
				if (m_UIBigWheelMgr.bwBroadCastConfigList[i].competition_version == broadCastType)
				{
					tNum += m_UIBigWheelMgr.bwBroadCastConfigList[i].chance;
					if (tempNum < tNum)
					{
						resultDetail = i;
						break;
					}
				}
			}

			int randomPlayer = UnityEngine.Random.Range(1001, 9999);
			string descPlayer = "玩家：*******" + randomPlayer;
			// The wording comes from any config entry, whatever its type.
			int randomDesc = UnityEngine.Random.Range(0, m_UIBigWheelMgr.bwBroadCastConfigList.Count);
			string descReceive = m_UIBigWheelMgr.bwBroadCastConfigList[randomDesc].desc;


			string descAll = descPlayer + descReceive + m_UIBigWheelMgr.bwBroadCastConfigList[resultDetail].itemname + "x" + m_UIBigWheelMgr.bwBroadCastConfigList[resultDetail].itemnum + "!";
			broadcastInfos.Enqueue(descAll);

			// The int overload sets the next message 15 to 29 seconds away.
			BroadCastDaoJiShi = UnityEngine.Random.Range(15, 30);
		}
		else
		{
			BroadCastDaoJiShi -= Time.deltaTime;
		}
		if (broadcastInfos.Count > 0 && !rlBroadCast.activeSelf)
		{
			labBroadCast.text = broadcastInfos.Dequeue();
			rlBroadCast.SetActive(true);
		}
	}

	bool hasChangedSkin;
	private List<int> rawRanks = new List<int>();
	private int tempLen;
	List<UIRankInfo> rankInfos;
	UIRankInfo tmpRank;
	private List<UIRankInfo> tempList = new List<UIRankInfo>();
	private int tempI;
	void updateRank()
	{
		// getRedRank sets each entry's sortRank from its position in the list LTUIInterface
		// returns, then sorts by rank. Rows are therefore filled in rank order, while each row's
		// height follows sortRank.
		rankInfos = getRedRank();
		if (rankInfos != null && rankInfos.Count > 0)
		{
			// Fills only as many rows as both lists allow. The rows left over are hidden after the
			// loop.
			int len = Mathf.Min(rankInfos.Count, m_listRank.Count);
			if (rawRanks.Count == 0)
			{
				for (int i = 0; i < len; i++)
				{
					rawRanks.Add(rankInfos[i].roleId);
				}
			}
			

			for (tempI = 0; tempI < len; tempI++)
			{
				tmpRank = (UIRankInfo)rankInfos[tempI];
                m_listRank[tempI].objectContain.SetActive(true);

				if (m_isFirstTimeRandk)
				{
					Item item = ItemManager.instance.GetItem(tmpRank.roleId+100);
					m_listRank[tempI].headIcon.spriteName = item.spriteName;
				}
				// Row backgrounds are set only on the first non-empty update. Later changes in
				// which row holds the player do not recolour them.
				if(!hasChangedSkin){
					if(tmpRank.isSelf){
						if(!string.IsNullOrEmpty(selfRankBg)){
							m_listRank[tempI].spRankBg.spriteName = selfRankBg;
						}
					}else{
						if(!string.IsNullOrEmpty(normalRankBg)){
							m_listRank[tempI].spRankBg.spriteName = normalRankBg;
						}
					}
				}
				m_listRank[tempI].spRank.spriteName = "rank_" + tmpRank.sortRank;
				m_listRank[tempI].spRank.MakePixelPerfect();
				m_listRank[tempI].labelMoney.text = tmpRank.money+"个";
				Vector3 pos = m_listRank[tempI].objectContain.transform.localPosition;
				Vector3 targetPos = m_vec3Rank;
				// With the default values, sortRank 2 targets y = -300 + 2 * -50 = -400.
				targetPos.y += tmpRank.sortRank * m_lengthRank;
				// Lerping by deltaTime * m_speedRank each frame eases the row into its slot
				// instead of jumping it there.
				m_listRank[tempI].objectContain.transform.localPosition = Vector3.Lerp(pos, targetPos, Time.deltaTime * m_speedRank);
			}

			if (len > 0)
			{
				m_isFirstTimeRandk = false;
			}

			if(len>0)
				hasChangedSkin=true;

			len = m_listRank.Count;
			// tempI carries on from len, so every row past the filled ones is hidden.
			for (; tempI < len; tempI++)
			{
				m_listRank[tempI].objectContain.SetActive(false);
			}
		}
		// Clears the list returned by LTUIInterface once it has been drawn.
		if (rankInfos != null) rankInfos.Clear();
	}

	private List<UIRankInfo> getRedRank()
	{
		tempList = LTUIInterface.instance.mInf.GetRankInfo();
		if (tempList == null)
			return null;
		tempLen=tempList.Count;
		if (tempList != null&&tempLen > 0)
		{
			for (int i=0;i<tempLen;i++)
			{
				tempList[i].sortRank = i + 1;
			}
		}
		tempList.Sort();
		return tempList;
	}

	public void UseRedPaperBoomb()
	{
		if (!LTUIInterface.instance.mInf.IsGameRunState())
			return;
		// Uses up one RedPaper item. Without one, the purchase panel opens instead.
		bool useSucc = ItemManager.instance.UseItem((int)ItemID.RedPaper, 1);
		if (useSucc)
		{
			Item itemVal = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId());
			// The skill's damage comes from the current role's level attributes.
			RoleLevelAttr attr = RoleManager.instance.getRoleLevelAttr(itemVal.itemId, itemVal.Level);
			LTUIInterface.instance.mInf.UseRedPaperSkill(attr.boombAttack);
		}
		else
		{
			UIBuyRedPaperBoombPanel.Show();
		}
	}

	void RefreshRedPaperBoomb()
	{
		labRedPaperBoomb.text = "x"+ItemManager.instance.GetItem((int)ItemID.RedPaper).Count;
	}

	void OnItemCountChanged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent tempEvt = (ItemCountChangeEvent)evt;
		// Only changes to the RedPaper count refresh the bomb label.
		if (tempEvt.itemId == ItemID.RedPaper)
		{
			RefreshRedPaperBoomb();
		}
	}

	void ClosePage()
	{

		// Removes the listener that ShowPage added before the panel is hidden.
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
		UIManager.instance.HidePanel(Name, true);

	}

	public static void Hide()
	{
		if (instance != null)
		{
			instance.ClosePage();
		}
	}

	public void OnClose(){
		// Closing during a boss run pauses the game through GameRunUI.
		if(ActivityManager.Instance.IsBossActivity){
			GameRunUI.instance.OnPause();
		}
	}

}





/// <summary>
/// Entries sort in ascending rank order, taken as the difference of the two ranks.
/// </summary>
public class UIRankInfo : System.IComparable
{
	public int rank;
	public int money;
	public int roleId;
	public int sortRank;
	public bool isSelf;
	public int CompareTo(object obj)
	{
		return rank - ((UIRankInfo)obj).rank;
	}
}
