/*
 * Drives one page of a scrollable level-selection map. On each showing, ShowPage reads the
 * player's current level count from the item store and binds consecutive level numbers, offset by
 * fromLevel, to the MapItem list. It then either plays the intro animation, which calls ScorllTo
 * when done, or calls ScorllTo at once, and runs the guide, gift and drop-box checks. Two role
 * instances made in Awake take turns: one plays a closing animation at the level being left while
 * the other plays an opening animation at the level reached. ScorllTo scrolls by levelYMap and
 * schedules StartGame, which opens the level panel and clears lockClick, the flag most click
 * handlers check. The ContextMenu methods are editor tools that rebuild ground tiles, scenery
 * depths and names, and the items, levelYMap, minY and maxY data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelMapUI : MonoBehaviour {

	/// <summary>
	/// Read by ShowPage to decide on the intro animation: 一次 plays only on this instance's first
	/// showing, 总是 every time, 随机 the first time and afterwards when a 0–99 roll exceeds
	/// randomPlayAnimaRate, 不播放 never, and also marks the animation finished.
	/// </summary>
	public PlayAnimaType mPlayAnimaType = PlayAnimaType.一次;
	/// <summary>
	/// Compared with an integer roll from Random.Range(0,100); with the default 50, only rolls
	/// 51..99 replay the animation, 49 of the 100 values.
	/// </summary>
	public float randomPlayAnimaRate=50f;
	public MapAnimationControl animaControl;
	public Transform traScroller;
	/// <summary>
	/// Global level count before this page's first item: item i is bound to level fromLevel+i+1,
	/// and global levels become item indices by subtracting it. With fromLevel 20, item 0 is level
	/// 21.
	/// </summary>
	public int fromLevel = 0;
	/// <summary>
	/// ScorllTo reads this from UIMapManager's current map and waits it plus 0.2 or 0.3 seconds
	/// before invoking StartGame.
	/// </summary>
	public float waitForRoleAniTime=1.5f;
	/// <summary>
	/// Set by ShowPage and cleared by StartGame, or by ScorllTo branches that schedule no
	/// StartGame; most click handlers return while it is true.
	/// </summary>
	public bool lockClick = false;

	/// <summary>
	/// Set when ShowPage is called with first true; reset every time the component is disabled.
	/// </summary>
	public bool intentToJump = false;



	/// <summary>
	/// Guide overlay: its finger sprite is reparented onto whichever button or item is currently
	/// being pointed at, then parked back under rlContent when hidden.
	/// </summary>
	public GuidInLevelMap rlGuid;
	public GameObject m_VIPBtn;
	public GameObject rlLeft;
	public GameObject rlRight;
	public GameObject btnGift;
	public LTAnimation animaGift;
	public GameObject btnActivityEnter;

	public GameObject mapRolePrefab;
	public DropBoxController dropBoxController;

	private ActivityGuidConfig mActivityGuidConfig;

	/// <summary>
	/// Tile size and the gap fixedSize, used only by ValidateGround to step tile positions.
	/// </summary>
	public float groundItemWidth = 0f;
	public float groundItemHeight = 0f;
	public float screenWidth = 0f;
	public float screenHeight = 0f;
	public float fixedSize = 0f;
	public string groundItemSpriteName = "daditu_15";
	public UIAtlas groundItemAtlas;
	public string defaultTreeSpriteName = "daidutu_3";
	public string defaultTrackerSpriteName = "daditu_11";
	public string defaultGrassSpriteName = "daditu_5";

	public float cloudMaxBetween = 400f;
	public float cloudMinBetween = 50f;

	/// <summary>
	/// Filled and sorted by ValidateItems; Awake targets items[0] and items[1], so at least two
	/// entries are needed.
	/// </summary>
	public List<MapItem> items = new List<MapItem>();

	public float itemBeteen = 300f;

	/// <summary>
	/// Vertical bounds that the Validate methods widen; Sort resets them first, and Awake uses the
	/// stored values to build colliders.
	/// </summary>
	public float maxY = 0f;
	public float minY = 0f;
	/// <summary>
	/// One y per item index for ScorllTo; ValidateItems stores minY for index 0 instead of that
	/// item's y.
	/// </summary>
	public List<float> levelYMap = new List<float>();

	/// <summary>
	/// The two role instances; their parts swap on every PlayRoleAnima call.
	/// </summary>
	private MapRoleAni jump;
	private MapRoleAni down;
	/// <summary>
	/// 0 means down closes and jump opens on the next PlayRoleAnima; 1 means the reverse.
	/// </summary>
	private int curJumpIndex;
	private int preLevelItemId=-1;
	private bool needPlayRoleAni = false;

	public bool test = false;
	/// <summary>
	/// Counts successful gift pushes; passed to CheckGiftControl and increased by OnShowGift.
	/// </summary>
	private int ShowGiftPushTimes = 0;
	private bool hasPlayedAnima = false;

	public int EndLessUnLockLevel = 5;

	public MapScroller mScroller;
	public GameObject m_ButterFly;
	public GameObject m_Cloud;
	/// <summary>
	/// Last offset arguments handled by PlayRoleAnima, kept so a repeated request only replays the
	/// opening.
	/// </summary>
	private int preDownLevel;
	private int preJumpLevel;
	public GameObject btnLevelGift;

	/// <summary>
	/// Child paths under this transform used by the editor tools.
	/// </summary>
	public string cloudPath = "rlScroller/cloud";
	public string grassPath = "rlScroller/grass";
	public string groundPath = "rlScroller/ground";
	public string treePath = "rlScroller/tree";
	public string trackerPath = "rlScroller/track";
	public string itemsPath = "rlScroller/items";
	public int level = 0;
	/// <summary>
	/// CheckIsGuidGetReward acts only while the current level count is at most this.
	/// </summary>
	public int GuidLevel = 5;
	private bool is_GuidReward = false;

	// Use this for initialization
	void Awake () {
		dropBoxController = GetComponent<DropBoxController>();
		// Runs as a coroutine over the serialized minY..maxY range, so those values must already
		// be set by Sort in the editor.
		StartCoroutine(mScroller.generalCollider(minY,maxY));
		GameObject obj1 = GameObject.Instantiate(mapRolePrefab) as GameObject;
		jump = obj1.GetComponent<MapRoleAni>();
		// Both roles start on items 1 and 0 and are hidden straight away; they only show once
		// PlayRoleAnima starts animating them.
		jump.SetTarget(items[1].spBackground.gameObject,1);
		GameObject obj2 = GameObject.Instantiate(mapRolePrefab) as GameObject;
		down = obj2.GetComponent<MapRoleAni>();
		down.SetTarget(items[0].spBackground.gameObject,0);
		if(down != null)
		{
			down.Hide();
		}
		if(jump != null)
		{
			jump.Hide();
		}
		curJumpIndex = 0;
		// On low-end devices the butterfly and cloud decorations are turned off.
		if (ModelLevelUIController.ModelLevelImpl.DeviceIsLow())
		{
			if (m_ButterFly != null) 
			{
				m_ButterFly.SetActive(false);
			}
			if (m_Cloud != null) 
			{
				m_Cloud.SetActive(false);
			}		
		}
	}

	[ContextMenu("播放动画")]
	public void PlayAni()
	{
		// Converts the current level count to an item index: subtract fromLevel, floor at 0, cap
		// at the last item. With fromLevel 20 and 15 items, count 23 gives 3, count 10 gives 0 and
		// count 50 gives 14.
		int dengji = 0;
		dengji=ItemManager.instance.GetItem(ItemID.CURLEVELID).Count;
		dengji = Math.Max(0, dengji - fromLevel);
		dengji = Math.Min(dengji, items.Count-1);
		if(dengji >= items.Count)
			return;

		// The role moves from the last jump target to the computed index.
		PlayRoleAnima(preJumpLevel,dengji);
	}
	
	/// <summary>
	/// Arguments may be global levels or item indices; each is reduced by fromLevel only when it is
	/// at least fromLevel. A negative downLevel means there is no explicit level to leave.
	/// </summary>
	private void PlayRoleAnima(int downLevel,int jumpLevel)
	{

		if(downLevel >=fromLevel)
		{
			downLevel -= fromLevel;
		}

		if(jumpLevel >=fromLevel)
		{
			jumpLevel -= fromLevel;
		}
		
		// Refuses to move past the player's progress: with fromLevel 20 and count 22, index 3
		// needs 3+20=23 and so returns.
		if(ItemManager.instance.GetItem(ItemID.CURLEVELID).Count < jumpLevel+fromLevel)
		{
			return;
		}
		
		// A repeat of the last request while a role is visible only replays the current jumper's
		// opening, and so does a request with no down level whose target the jumper already stands
		// on.
		if(preDownLevel==downLevel && 
		   preJumpLevel==jumpLevel && 
		   (down.gameObject.activeSelf || jump.gameObject.activeSelf) )
		{
			if(curJumpAni!=null)
			{
				curJumpAni.PlayGroundOpen();
			}
			return;
		}else if(downLevel<0 && curJumpAni!=null && jumpLevel == curJumpAni.curIndex)
		{
			if(curJumpAni!=null)
			{
				curJumpAni.PlayGroundOpen();
			}
			return;
		}
		
		preDownLevel = downLevel;
		preJumpLevel = jumpLevel;
		// With no down level, only the role that jumped last (curJumpAni) closes, at its own
		// index. The role that closes now will open on the next call, because curJumpIndex flips.
		if(curJumpIndex == 0)
		{
			if(downLevel >= 0)
			{
				StartCoroutine(PlayDown(down,downLevel));
			}else if(curJumpAni != null && curJumpAni == down)
			{
				StartCoroutine(PlayDown(down,down.curIndex));
			}
			curJumpAni = jump;
			StartCoroutine(PlayJump(jump,jumpLevel));
			
			curJumpIndex = 1;
		}else
		{
			
			if(downLevel >= 0)
			{
				StartCoroutine(PlayDown(jump,downLevel));
			}else if(curJumpAni != null && curJumpAni == jump)
			{
				StartCoroutine(PlayDown(jump,jump.curIndex));
			}
			curJumpAni = down;
			StartCoroutine(PlayJump(down,jumpLevel));
			curJumpIndex = 0;
		}
	}
	
	/// <summary>
	/// Waits 0.3 s so the one-frame-delayed close in PlayDown starts first, then retargets,
	/// rescales and plays the opening.
	/// </summary>
	private IEnumerator PlayJump(MapRoleAni ani,int level)
	{
		yield return new WaitForSeconds(0.3f);
		if(ani!=null)
		{
			ani.SetTarget(this.items[level].spBackground.gameObject,level);
			ani.transform.localScale = Vector3.one;
			ani.Init();
			ani.PlayGroundOpen();
		}
	}
	
	/// <summary>
	/// Waits one frame before retargeting and playing the close with argument false.
	/// </summary>
	private IEnumerator PlayDown(MapRoleAni ani,int level)
	{
		yield return null;
		if(ani!=null)
		{
			ani.SetTarget(this.items[level].spBackground.gameObject,level);
			ani.Init(true);
			ani.transform.localScale = Vector3.one;
			ani.PlayGroundClose(false);
		}
	}

	/// <summary>
	/// The role most recently sent to open; ShowPage clears it when neither role is visible.
	/// </summary>
	MapRoleAni curJumpAni;

	/// <summary>
	/// Returns false when the role for the current curJumpIndex is visible and already on the
	/// target index. Otherwise it closes that visible role in place, calls PlayRoleAnima(-1, level)
	/// unless test is set, and returns true.
	/// </summary>
	public bool JumpToLevel(int level)
	{

		int curStandLevel = -1;
		if(level >=fromLevel)
		{
			level -= fromLevel;
		}
		
		if(curJumpIndex == 0)
		{
			if(down.gameObject.activeSelf)
			{
				curStandLevel = down.curIndex;
			}else
			{
				curStandLevel = -1;
			}
			
		}else
		{
			if(jump.gameObject.activeSelf)
			{
				curStandLevel = jump.curIndex;
			}else
			{
				curJumpIndex = -1;
			}
		}
		if(curStandLevel != level)
		{
			if(curJumpIndex == 0)
			{
				if(down.gameObject.activeSelf)
				{
					down.Init(true);
					down.PlayGroundClose(false);
					curStandLevel = down.curIndex;
				}
			}else
			{
				if(jump.gameObject.activeSelf)
				{
					jump.Init(true);
					jump.PlayGroundClose(false);
					curStandLevel = down.curIndex;
				}
			}
			if(test == false)
			{
				this.PlayRoleAnima(-1,level);
			}
			return true;
		}else
		{
			return false;
		}
	}
	
	void OnDisable() {
		intentToJump = false;
	}


	#region 相关操作

	/// <summary>
	/// A saved value above 0 marks the gift push as collected.
	/// </summary>
	private bool HasCollectedGiftPush() {
		return PlayerUtils.GetInt("levelmap_gift_push", 0) > 0;
	}
	
	/// <summary>
	/// 显示自由礼包奖励界面
	/// </summary>
	private void ShowFreeGift()
	{
		// Opens the free reward, then stops the gift icon animation and resets its rotation;
		// OnClose cancels a pending by-name Invoke of this method.
		FreeLevelReward.Show(3500);

		if(animaGift != null)
		{
			animaGift.enabled = false;
			animaGift.gameObject.transform.localEulerAngles = Vector3.zero;
		}
	}


	/// <summary>
	/// Refreshes VIP button visibility on every enable, schedules CheckTalk by name after 0.3 s and
	/// tries a gift push for this page.
	/// </summary>
	private void OnEnable()
	{
		if(m_VIPBtn != null)
		{
			m_VIPBtn.SetActive(ModelLevelUIController.ModelLevelImpl.GetShowVIPInMap());
		}


		Invoke("CheckTalk",0.3f);
		ModelLevelUIController.ModelLevelImpl.TryShowGiftPush(PageIDs.基础界面选关界面);
	}

	private void OnShowGift(bool result)
	{
		if(result)
		{
			ShowGiftPushTimes ++;
		}
	}
	private void ShowNewGift()
	{
		ModelLevelUIController.ModelLevelImpl.CheckGiftControl(PageIDs.基础界面选关界面, "LevelMapUI", ShowGiftPushTimes, new CallBack_Void_B(OnShowGift));
	}

	/// <summary>
	/// Order matters: levels are bound to items before the animation or scroll, and ScorllTo's role
	/// and guide logic relies on that binding.
	/// </summary>
	public void ShowPage(bool first,bool showRoleAni=false)
	{
		//读取配置文件
		mActivityGuidConfig=ModelLevelUIController.ModelLevelImpl.GetActivityGuidInMapConfig();
		if (mActivityGuidConfig!=null)
		{
			// When the activity guide reports true, the finger and shader are moved onto the
			// activity entry button.
			mActivityGuidConfig.onFeedBack=(bool result)=>
			{
				if(result==true)
				{
					btnActivityEnter.SendMessage("SetAsGuid",0,SendMessageOptions.DontRequireReceiver);
					rlGuid.spFinger.transform.parent = btnActivityEnter.transform;
					rlGuid.rlContent.SetActive(true);
					rlGuid.spFinger.gameObject.SetActive(true);
					UIManager.SetDepth(rlGuid.spShader.depth,btnActivityEnter.transform,true,false);
					rlGuid.spFinger.transform.localPosition = new Vector3(50,-20,0);
				}
			};
		}
		ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.大地图);
		
		if(first)
		{
			intentToJump = true;
		}
		
		// Persistent visit counter, raised before the drop and gift checks, so the first showing
		// sees 1.
		EnterTimes ++;
		
		// Parks the finger under the overlay and hides it so a target from an earlier showing does
		// not linger.
		if (rlGuid.rlContent != null)
		{
			rlGuid.spFinger.transform.parent = rlGuid.rlContent.transform;
			rlGuid.rlContent.SetActive(false);
		}
		if(!down.gameObject.activeSelf && !jump.gameObject.activeSelf)
		{
			curJumpAni = null;
		}
		
		int curStandLevelID = -1;
		
		int length = items.Count;
		
		curStandLevelID = -1;
		int curLevel = ItemManager.instance.GetItem(ItemID.CURLEVELID).Count;
		MapItem curLevelItem = null;
		// The comparison reads item.level before BindLevel runs for that item; curStandLevelID
		// ends as the level of the last item not beyond the current count.
		for (int i = 0; i < length; i++) {

			MapItem item = items[i];
			if (curLevel >= item.level)
			{
				curStandLevelID = item.level;
				curLevelItem = item;
			}
			item.BindLevel(fromLevel + i+1);
		}
		
		if(rlGuid!=null && rlGuid.spShader!=null && items[0]!=null)
		{
			UIManager.SetDepth(rlGuid.spShader.depth,items[0].transform,false,true);
		}
		
		
		bool playAnima = false;
		
		lockClick = true;

		this.needPlayRoleAni = showRoleAni;
		switch(mPlayAnimaType)
		{
		case PlayAnimaType.一次:


			playAnima = !hasPlayedAnima;
			break;
		case PlayAnimaType.总是:
			playAnima = true;
			break;
		case PlayAnimaType.随机:
			if(!hasPlayedAnima)
			{
				playAnima = true;
			}else
			{
				int ran = UnityEngine.Random.Range(0,100);
				if(ran > randomPlayAnimaRate)
				{
					playAnima = true;
				}
			}
			break;
		case PlayAnimaType.不播放:
			playAnima = false;
			animaControl.isAnimaFinished =true;
			hasPlayedAnima = true;
			break;
		}

		// When the animation plays, animaControl calls ScorllTo on completion; otherwise ScorllTo
		// runs here.
		if(playAnima)
		{
			mScroller.Reset(Vector3.zero);
			PlayAnima();
			hasPlayedAnima = true;
		}

		if(!playAnima)
		{
			ScorllTo();
		}
		
		preLevelItemId = curStandLevelID;
		
		// While the first-time guide flag is 0, the overlay shows without the finger.
		int h = PlayerUtils.GetInt("hasGuidLevelMapFirstTime" , 0);
		if (h == 0 && rlGuid != null && rlGuid.rlContent!=null)
			{
				rlGuid.rlContent.SetActive(true);
				rlGuid.spFinger.gameObject.SetActive(false);
			}
		
		dropBoxController.TryDrop(EnterTimes, false);
		
		btnGift.SetActive(true);
		
		if (HasCollectedGiftPush())
		{
			if(animaGift != null)
			{
				animaGift.enabled = false;
				animaGift.gameObject.transform.localEulerAngles = Vector3.zero;
			}
		}

		// The second visit always tries the activity gift; later visits retry only while its saved
		// flag is 0, and return if it reports shown. Otherwise the ad call runs when no guide
		// overlay is showing.
		if (EnterTimes == 2) {
				
				ShowActivityGfit();
		}
			else if (EnterTimes > 2) {

            if (PlayerUtils.GetInt ("levelMapActivityGift", 0) == 0) {
                if(ShowActivityGfit())
                {
                    return;
                }
            }

			if (rlGuid.rlContent == null || rlGuid.rlContent != null && rlGuid.rlContent.activeSelf == false) {
				AldeniaManager.instance.aldeniaSDK.ShowInitAdBuyPosition(4);
			}
		}
	}

	/// <summary>
	/// Saves the shown flag before any test, so each call counts even if nothing is shown. It
	/// passes when the server switch is on (default true), a 0–99 roll is below the server rate
	/// (default 100, which always passes; rate 30 passes 30 of 100), the channel is not the
	/// excluded one and four SDK checks are false.
	/// </summary>
	private bool ShowActivityGfit()
	{
        PlayerUtils.Save ("levelMapActivityGift", 1);
		bool isShowActivityGfit=ServerData.GetBoolParam("showActivityGfitInLevelMap",true);
		int rate=ServerData.GetIntParam("activityGiftRateInLevelMap",100);
		if(GameDataManager.getCurrentChannel() != GameChannel.CHANNEL_91 
		   && isShowActivityGfit!=false 
		   && UnityEngine.Random.Range(0,100)<rate
		   &&!AldeniaManager.instance.aldeniaSDK.IsCM()
		   &&!AldeniaManager.instance.aldeniaSDK.IsCMMM()
		   &&!AldeniaManager.instance.aldeniaSDK.IsCU()
           &&!AldeniaManager.instance.aldeniaSDK.IsCX()
		   )
		{	
			return ShowPushGift(0);
		}else
		{
			return false;
		}
	}


	/// <summary>
	/// Static and stored through PlayerUtils under a fixed key, so every LevelMapUI instance shares
	/// one count.
	/// </summary>
	public static int EnterTimes
	{
		get{

			return PlayerUtils.GetInt("enter_level_map_times______",0);
		}
		set{
			PlayerUtils.Save("enter_level_map_times______",value);
		}
	}
	/// <summary>
	/// If the first-guide flag is 0 after more than two visits, it is saved as 1, but h stays 0 so
	/// the guide still runs this time. While the player is short of this page's last level, the
	/// finger goes to item 0, or onto the gift button hidden when the gift push is neither
	/// collected nor already targeted.
	/// </summary>
	private bool CheckFirstBoxCollider()
	{
		
		int h = PlayerUtils.GetInt("hasGuidLevelMapFirstTime" , 0);
		
		if(h == 0 && EnterTimes > 2)
		{
			PlayerUtils.Save("hasGuidLevelMapFirstTime" , 1);
			if (rlGuid!=null && rlGuid.rlContent != null)
			{
				rlGuid.rlContent.SetActive(false);
			}
			
			h = 0;
		}
		
		if(h == 0)
		{

				if (rlGuid!=null && rlGuid.rlContent != null)
				{
					if(ItemManager.instance.GetItem(ItemID.CURLEVELID).Count < fromLevel + items.Count)
					{
						rlGuid.rlContent.SetActive(true);
						if(rlGuid.spFinger.transform.parent == btnGift.transform ||
						   HasCollectedGiftPush())
						{
							rlGuid.spFinger.transform.parent = items[0].rlNums;
							rlGuid.spFinger.gameObject.SetActive(true);
							UIManager.SetDepth(rlGuid.spShader.depth,btnGift.transform,false,true);
						}else
						{
							rlGuid.spFinger.transform.parent =btnGift.transform;
							rlGuid.spFinger.gameObject.SetActive(false);
							ShowPushGift(0);
						}

						rlGuid.spFinger.transform.localPosition = new Vector3(50,-20,0);
					}

				}
		}


		if (rlGuid!=null && rlGuid.rlContent != null)
		{
			// A finger parked on item 0 moves onto the item at the progress index with the same
			// local offset. With fromLevel 20 and count 23 that is items[3]; an index outside the
			// page hides the overlay.
			if(rlGuid.rlContent.activeSelf && rlGuid.spFinger.transform.parent == items[0].rlNums)
			{
				int itemPos = ItemManager.instance.GetItem(ItemID.CURLEVELID).Count - fromLevel;
				if(itemPos >= 0 && itemPos < items.Count)
				{
					MapItem item = items[itemPos];
					if(item != null)
					{
						item.SetAsGuidButton();
						Vector3 oldPosition = rlGuid.spFinger.transform.localPosition;
						rlGuid.spFinger.transform.parent = item.transform;
						rlGuid.spFinger.transform.localPosition = oldPosition;
					}
				}else
				{
					rlGuid.rlContent.SetActive(false);
				}

			}

			// Once the count reaches items.Count, the finger is parked and the whole overlay
			// hidden.
			if(ItemManager.instance.GetItem(ItemID.CURLEVELID).Count >= items.Count)
			{
				rlGuid.spFinger.transform.parent = rlGuid.rlContent.transform;
				rlGuid.rlContent.SetActive(false);
				rlGuid.spFinger.gameObject.SetActive(false);
			}

			// Every return path yields false, so StartGame always goes on to open the level panel.
			if(!rlGuid.rlContent.activeSelf)
			{
				//指引按钮到改成活动入口
				return CheckNeedGuidActivity();
			}
		
		}

		return false;
		
	}

	//需要 外部配置里能填写指引第几关，并在第几关时走界面上的指引
	//当进入满足configGuidLevel条件的关卡时，指引蛋 跟着界面入口出现
	private bool CheckNeedGuidActivity()
	{
		// Fires OnGuid once per configured level when the count equals guidLevel-1, that is, just
		// before that level is played. A guidLevel of 8 fires at count 7, and the saved
		// guid_for_activity_8 key stops repeats.
		if(mActivityGuidConfig!=null)
			if(mActivityGuidConfig.guidLevel>0)
			{
				if(ItemManager.instance.GetItem(ItemID.CURLEVELID).Count==mActivityGuidConfig.guidLevel-1)
				{
					if(PlayerUtils.GetInt("guid_for_activity_"+mActivityGuidConfig.guidLevel, 0)==0)
					{
						PlayerUtils.Save("guid_for_activity_"+mActivityGuidConfig.guidLevel, 1);
						if(mActivityGuidConfig.OnGuid!=null)
						{
							mActivityGuidConfig.OnGuid();
							return false;
						}
					}

				}
			}
		return false;
	}
	
	/// <summary>
	/// Hides the overlay and shader and parks the finger, only while the overlay is active.
	/// </summary>
	private void CancelGuid()
	{
		if(rlGuid.rlContent.activeSelf)
		{
			rlGuid.spFinger.transform.parent = rlGuid.rlContent.transform;
			rlGuid.spShader.gameObject.SetActive(false);

			rlGuid.rlContent.SetActive(false);
		}
	}
	
	/// <summary>
	/// Marks the first guide done, parks and hides the finger, then reruns CheckFirstBoxCollider
	/// and returns its result.
	/// </summary>
	public bool SetGuidFristTime()
	{
		PlayerUtils.Save("hasGuidLevelMapFirstTime" , 1);
		if (rlGuid.rlContent != null)
		{
			rlGuid.spFinger.transform.parent = rlGuid.rlContent.transform;
			rlGuid.rlContent.SetActive(false);
			rlGuid.spFinger.gameObject.SetActive(false);
		}
		return CheckFirstBoxCollider();
	}
	
	/// <summary>
	/// Ignored until the intro animation has finished and clicks are unlocked.
	/// </summary>
	public void EnterOpenEggUI()
	{
		if(!animaControl.isAnimaFinished || lockClick)
			return;
		
		AldeniaManager.instance.logSender.SendPageLog(false,"选关界面界面","十连抽按钮","");
		ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.选关界面十连抽按钮);

		OpenEggUI.Show(OpenEggFrom.NoEnergyAndOpenEggInGift,-1,-1,-1,0);
	}
	
	public void OnClickOpenVIP()
	{
		AldeniaManager.instance.logSender.SendPageLog(false,"选关界面","VIP按钮","");
		VIPUI.Show(-1, PageIDs.基础界面VIP界面, 2000);
	}

	/// <summary>
	/// Integer division picks the gift page: fromLevel 20 gives 20/10+1 = 3.
	/// </summary>
	public void ShowLevelGift()
	{
		if(lockClick==true)
		{	
			return;
		}
		// If the overlay was pointing at this button, clicking dismisses it.
		if (is_GuidReward) 
		{
							rlGuid.rlContent.SetActive(false);
							rlGuid.spFinger.gameObject.SetActive(false);			
							is_GuidReward = false;
		}
		ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.星级奖励按钮);
		LevelGiftUI.Show(fromLevel / 10 + 1, -1);
	}
	
	public void OnClickPushGift()
	{
		if(lockClick==true)
		{	
			return;
		}

		ModelLevelUIController.ModelLevelImpl.ShowGift("LevelMapUI",true,0,3500);
	}
	
	/// <summary>
	/// Returns true for any giftType; callers treat true as a shown gift.
	/// </summary>
	public bool ShowPushGift(int giftType=0)
	{
		return true;
	}
	
	/// <summary>
	/// Below EndLessUnLockLevel it only shows a tip; otherwise it hides the map and hands over to
	/// EndEndless.
	/// </summary>
	public void EnterEndless()
	{
		if(!animaControl.isAnimaFinished || lockClick)
			return;
		
		if(ItemManager.instance.GetItem(ItemID.CURLEVELID).Count < EndLessUnLockLevel)
		{

			UIManager.instance.showAlertTip("完成第 "+EndLessUnLockLevel+" 关后解锁");
		}else
		{
			//无尽模式
			ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.选关界面无尽按钮);

			UIMapManager.instance.Hide(false);
			
			// An endless run started from the competition page is the competition's run.
			ModelLevelUIController.ModelLevelImpl.EndEndless(CompetitionUI.Is_Competiton ? GameModel.争霸赛 : GameModel.无尽模式);
		}
	}

	public void EnterFlyModel()
	{
		if(!animaControl.isAnimaFinished || lockClick)
			return;

            AldeniaManager.instance.logSender.SendPageLog(false, "选关界面", "炫飞模式", "");

			UIMapManager.instance.Hide(false);

		ModelLevelUIController.ModelLevelImpl.EndEndless(GameModel.炫飞模式);

	}
	
	/// <summary>
	/// Also refuses while the guide overlay is visible, so the guide must be cleared before the map
	/// can close.
	/// </summary>
	public void OnClose()
	{
		if(!animaControl.isAnimaFinished || lockClick || (rlGuid.rlContent!=null && rlGuid.rlContent.gameObject.activeSelf))
			return;
		
		if (rlGuid.rlContent != null)
		{
			rlGuid.rlContent.SetActive(false);
		}
		this.CancelInvoke("ShowFreeGift");
		UIMapManager.instance.Hide(true);
		dropBoxController.Hide();
		
	}
	
	/// <summary>
	/// Both page switches are ignored while clicks are locked.
	/// </summary>
	public void PreMap()
	{
		if (lockClick == true)
		{
			return;
		}
		UIMapManager.instance.ShowPre();
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.切换界面);
	}
	
	public void NextMap()
	{
		if (lockClick == true)
		{
			return;
		}
		UIMapManager.instance.ShowNext();
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.切换界面);
	}

	//如果小人不再游戏当前场景 的按钮
	public void ShowButton(bool left, bool right)
	{
		rlLeft.SetActive(left);
		rlRight.SetActive(right);
	}

	[ContextMenu("整理所有数据")]
	public void Sort()
	{
		maxY = -999;
		minY = 999;

		ValidateGrass();
		ValidateTracker();
		ValidateTree();
		ValidateClouds();
		ValidateItems();
		ValidateGround();
	}

	[ContextMenu("滚动到关卡")]
	public void ScorllTo()
	{
		mScroller.LockDrag(false);
		int dengji = 0;
		int curDengji = 0;
		dengji=ItemManager.instance.GetItem(ItemID.CURLEVELID).Count;
		curDengji = dengji;
		dengji = Math.Max(dengji,fromLevel);
		int itemid = dengji;
		itemid -= fromLevel;
		if(itemid >= levelYMap.Count-1)
		{
			itemid = levelYMap.Count-1;
		}else if(itemid <= 0)
		{
			itemid = 1;
		}else
		{
			itemid ++;
		}

		//容错性
		itemid = Mathf.Max(1,itemid-1);

		//万一服务器有问题 导致解锁错误
		itemid = Mathf.Min(itemid,ItemManager.instance.GetItem(ItemID.CURLEVELID).Count);
		itemid = Mathf.Min(itemid,levelYMap.Count);

		if (itemid > 1)
		{
			mScroller.ScrollTo(new Vector3(0,- levelYMap[itemid-1]-560 ,0));

			// With needPlayRoleAni the role moves after 0.3 s, and StartGame follows only when the
			// level count lies strictly between fromLevel and the page end.
			if(needPlayRoleAni)
			{
				StartCoroutine(PlayRoleAni(0.3f));

				if(curDengji < fromLevel+items.Count && curDengji > fromLevel)
				{

					Invoke("StartGame",UIMapManager.instance.curMap.waitForRoleAniTime + 0.3f);
				}else
				{
					lockClick = false;
				}
			}else
			{
				if(dengji < fromLevel+items.Count && dengji >= fromLevel)
				{
					PlayRoleAnima(-1,dengji-fromLevel);
					Invoke("StartGame",UIMapManager.instance.curMap.waitForRoleAniTime + 0.2f);
				}else if(dengji >= ModelLevelManager.instance.getLevelCount() && fromLevel+items.Count == ModelLevelManager.instance.getLevelCount())
				{
					//小人唯一性显示

					PlayRoleAnima(-1,items.Count-1);
					Invoke("StartGame",UIMapManager.instance.curMap.waitForRoleAniTime + 0.2f);
				}else
				{
					lockClick = false;
				}
			}
		}
		else
		{
			mScroller.targetPos = Vector3.zero;
			if(dengji < fromLevel+items.Count && dengji >= fromLevel)
			{
				PlayRoleAnima(-1,dengji-fromLevel);

				if(curDengji < fromLevel+items.Count && curDengji >= fromLevel)
				{
					Invoke("StartGame",UIMapManager.instance.curMap.waitForRoleAniTime + 0.3f);
				}else
				{
					lockClick = false;
				}
			}

		}
		// Runs after every scroll path, so the guide overlay is placed once the role logic has
		// started.
		CheckFirstBoxCollider();

    }

    private IEnumerator PlayRoleAni(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        PlayAni();
    }


    [ContextMenu("播放选关动画")]
    public void PlayAnima()
	{
		mScroller.LockDrag(true);

			Invoke ("ReleaseLock",2);

		animaControl.PlayAnima(ScorllTo);
	}
	
	void ReleaseLock()
	{
		mScroller.LockDrag(false);
	}
	
	[ContextMenu("平铺地面")]
	public void ValidateGround()
	{
		Transform groundContainer = this.transform.FindChild(groundPath);
		
		int dibanHorizontalNum;
		
		dibanHorizontalNum = Mathf.CeilToInt(screenWidth/groundItemWidth);
		int dibanHorizontal=0;
		int dibanVertical=0;
		float gr_valueY,gr_valueX;
		
		int m = Mathf.CeilToInt(screenWidth/groundItemWidth)*Mathf.CeilToInt(screenHeight/groundItemHeight);

		List<GameObject> delItems =new List<GameObject>();
		
		
		foreach (Transform t in groundContainer) {
			delItems.Add(t.gameObject);
		}
		
		int i = delItems.Count;
		
		for(int j=0;j<i;j++)
		{
			GameObject.DestroyImmediate(delItems[j]);
		}
		delItems.Clear();
		delItems = null;
		
		var max_width = screenWidth*0.6f;
		var min_width = screenWidth*-0.6f;
		var max_height = -750f;
		var min_height = minY;
		
		// Stops once the last finished row's y passes maxY+200; if minY already exceeds that, no
		// tile is made.
		while (min_height <= maxY+200f) {
			
			var dibanObj = new GameObject().AddComponent<UISprite>();
			dibanObj.pivot = UIWidget.Pivot.BottomLeft;
			dibanObj.atlas = groundItemAtlas;
			dibanObj.spriteName = groundItemSpriteName;
			dibanObj.depth = 0;
			dibanObj.MakePixelPerfect();
			
			dibanObj.transform.parent = groundContainer;
			dibanObj.transform.localScale = Vector3.one;
			dibanObj.transform.localEulerAngles = Vector3.zero;
			
			gr_valueY = dibanVertical*(groundItemHeight+fixedSize)+max_height;
			
			gr_valueX = dibanHorizontal*(groundItemWidth+fixedSize)+min_width;
			dibanObj.transform.localPosition = new Vector3(gr_valueX,gr_valueY,0);
			dibanObj.name = "g"+dibanVertical+"_"+dibanHorizontal;
			
			dibanHorizontal ++;
			
			if(gr_valueX + groundItemWidth >= max_width)
			{
				dibanVertical ++;
				dibanHorizontal = 0;
				min_height = gr_valueY;
			}
		}

		Debug.LogError ("生成成功");
	}
	
	[ContextMenu("整理树的层级")]
	public void ValidateTree()
	{
		Transform treeControl  = this.transform.FindChild(treePath);
		Debug.LogError("最后一棵树的深度为："+ValidateDepth(treeControl,100,"tree_"));
	}

	[ContextMenu("整理地面障碍物的层级")]
	public void ValidateTracker()
	{
		Transform trackerControl  = this.transform.FindChild(trackerPath);
		Debug.LogError("最后一个障碍物的深度为："+ValidateDepth(trackerControl,2,"track_"));
	}
	

	[ContextMenu("整理草地的层级")]
	public void ValidateGrass()
	{
		Transform grassControl  = this.transform.FindChild(grassPath);
		Debug.LogError("最后一棵草的深度为："+ValidateDepth(grassControl,10,"gra_"));
	}
	
	[ContextMenu("整理云层的层级")]
	public void ValidateClouds()
	{
		Transform cloudControl  = this.transform.FindChild(cloudPath);
		CloudItem cloud;

		
		List<CloudItem> tempList = new List<CloudItem>();
		
		foreach(Transform t in cloudControl)
		{
			cloud = t.GetComponent<CloudItem>();

			cloud.ValidateTween();
			tempList.Add(cloud);
		}

		tempList.Sort();
		
		for(int i=0;i<tempList.Count;i++)
		{
			cloud = tempList[i];
			cloud.transform.name = "cloud_" + i;
		}

		if(tempList.Count > 0)
		{
			maxY = Mathf.Max(maxY,tempList[0].topY);
			minY = Mathf.Min(minY,tempList[tempList.Count-1].topY);
		}
	}

	[ContextMenu("整理关卡数据")]
	public void ValidateItems()
	{
		Transform dengjiControl  = this.transform.FindChild("rlScroller/items");
		items.Clear();
		levelYMap.Clear();
		MapItem item;
		foreach(Transform t in dengjiControl)
		{

			item = t.GetComponent<MapItem>();
			items.Add(item);
		}
		
		items.Sort();
		int length = items.Count;
		
		for(int i=0;i<length;i++)
		{
			item = items[i];
			item.transform.name = "MapItem_"+i;
			item.BindLevel(i+1+fromLevel);
			item.AutoFit(i+1+fromLevel);
			if( i == 0)
			{
				levelYMap.Add(minY);
			}else
			{
				levelYMap.Add(item.transform.localPosition.y);
			}
		}

		if(items.Count > 0)
		{
			maxY = Mathf.Max(maxY,items[items.Count-1].topY);
			minY = Mathf.Min(minY,items[0].topY);
		}
	}

	[ContextMenu("整理所有关卡的位置")]
	public void SortAllItems()
	{
		List<MapItem> allItems = new List<MapItem>();
		MapItem item;
		Transform itemsControl  = this.transform.FindChild(itemsPath);
		foreach(Transform t in itemsControl)
		{
			item = t.GetComponent<MapItem>();
			allItems.Add(item);
		}

		SortSelectItemLocal(allItems);
	}

	/// <summary>
	/// Locked items keep their place and are removed from the passed list. Unlocked ones are
	/// stacked upward from the highest locked topY plus itemBeteen, or from the lowest unlocked y,
	/// which is at most 0, when none is locked. A locked topY of 500 with itemBeteen 300 puts the
	/// first unlocked item at 800.
	/// </summary>
	public void SortSelectItemLocal(List<MapItem> items)
	{
		float min = 0;
		int length = items.Count;
		MapItem item;
		List<MapItem> remainItems = new List<MapItem>();
		float max = -999;
		for ( int i = 0; i < length; i++)
		{
			item = items[i];
			if(item.locked == true)
			{
				remainItems.Add(item);
				max = Mathf.Max(max,item.topY);
			}else
				min = Mathf.Min(item.transform.localPosition.y , min);
		}
		length = remainItems.Count;
		for ( int i = 0; i < length; i++)
		{
			item = remainItems[i];
			items.Remove(item);
		}
		length = items.Count; 
		float value;
		if(max == -999)
		{
			value = min;
		}else
		{
			value = max + itemBeteen;
		}
		for ( int i = 0; i < length; i++)
		{
			item = items[i];
			if(item.locked == false)
			{
				item.transform.localPosition = new Vector3(0,value,0);
			}
			item.AutoFit(1);
			value = item.topY + itemBeteen;
		}

		ValidateItems();

	}


	[ContextMenu("添加一朵云")]
	public GameObject AddCloud()
	{
		GameObject obj =new GameObject();
		obj.name = "cloud";
		obj.transform.parent = this.transform.FindChild(cloudPath);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = -traScroller.localPosition;
		CloudItem cloudItem = obj.AddComponent<CloudItem>();
		cloudItem.Validate(groundItemAtlas,cloudMinBetween,cloudMaxBetween,-traScroller.localPosition.y);
		return obj;
	}

	[ContextMenu("添加一个关卡")]
	public GameObject AddItem()
	{
		int length = items.Count;
		List<MapItem> removeItems = new List<MapItem>();
		for ( int i = 0; i < length; i ++)
		{
			if(items[i] == null)
			{
				removeItems.Add(items[i]);
			}
		}

		length = removeItems.Count;
		for ( int i = 0; i < length; i ++)
		{
			items.Remove(removeItems[i]);
		}
		removeItems.Clear();


		GameObject obj = GameObject.Instantiate(Resources.Load("UI/Item/MapItem" , typeof(GameObject))) as GameObject;
		obj.name = "MapItem_" + items.Count;
		obj.transform.parent = this.transform.FindChild(itemsPath);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = -traScroller.localPosition;
		MapItem item = obj.GetComponent<MapItem>();
		item.AutoFit(items.Count);
		items.Add(item);
		return obj;
	}
	
	[ContextMenu("添加一棵树")]
	public GameObject AddTree()
	{
		GameObject obj =new GameObject();
		UISprite spt = obj.AddComponent<UISprite>();
		spt.atlas = groundItemAtlas;
		spt.spriteName = defaultTreeSpriteName;
		spt.MakePixelPerfect();
		obj.name = "tree";
		obj.transform.parent = this.transform.FindChild(treePath);
		obj.transform.localScale = Vector3.one * 2;
		obj.transform.localPosition = -traScroller.localPosition;
	
		return obj;
	}

	[ContextMenu("添加一棵草")]
	public GameObject AddGrass()
	{
		GameObject obj =new GameObject();
		UISprite spt = obj.AddComponent<UISprite>();
		spt.atlas = groundItemAtlas;
		spt.spriteName = defaultGrassSpriteName;
		spt.MakePixelPerfect();
		obj.name = "grass";
		obj.transform.parent = this.transform.FindChild(grassPath);
		obj.transform.localScale = Vector3.one * 2;
		obj.transform.localPosition = -traScroller.localPosition;
		
		return obj;
	}
	
	[ContextMenu("添加一个障碍物")]
	public GameObject AddTracker()
	{
		GameObject obj =new GameObject();
		UISprite spt = obj.AddComponent<UISprite>();
		spt.atlas = groundItemAtlas;
		spt.spriteName = defaultTrackerSpriteName;
		spt.MakePixelPerfect();
		obj.name = "tracker";
		obj.transform.parent = this.transform.FindChild(trackerPath);
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition =- traScroller.localPosition;
		
		return obj;
	}
	
	[ContextMenu("隐藏所有动画对象")]
	public void HideSelectAnimaObject()
	{
		ShowOrHideSelectAnimaObjects(false);
	}
	
	[ContextMenu("显示所有动画对象")]
	public void ShowSelectAnimaObject()
	{
		ShowOrHideSelectAnimaObjects(true);
	}
	
	[ContextMenu("修正数组")]
	public void FixNums()
	{
		int length = items.Count;
		for(int i=0;i<length;i++)
		{
			items[i].FixNums();
		}
	}
	
	/// <summary>
	/// Sets every non-null object of every animaControl group active or inactive.
	/// </summary>
	private void ShowOrHideSelectAnimaObjects(bool isShow)
	{
		int length = animaControl.groups.Count;
		AnimaGroup group;
		for(int i=0;i<length;i++)
		{
			group = animaControl.groups[i];
			int itemLength = group.items.Count;
			for(int j=0;j<itemLength;j++)
			{
				if(group.items[j]!=null)
				{
					group.items[j].SetActive(isShow);
				}
			}
		}
	}
	
	/// <summary>
	/// Sorts the children by the MapDepthItemTmp ordering and sets each sprite pivot to Bottom.
	/// Depths then run from from+1 upward, or all equal from when only is set, and names become
	/// prefix plus depth; it returns the last depth. With from 100 and three sprites: 101, 102,
	/// 103, returning 103; an empty container returns 100.
	/// </summary>
	public int ValidateDepth(Transform container,int from ,string prefx,bool only = false)
	{
		int depth = from;
		
		List<MapDepthItemTmp> tempList = new List<MapDepthItemTmp>();
		
		MapDepthItemTmp item;
		
		foreach(Transform t in container)
		{
			item = new MapDepthItemTmp();
			item.y = t.localPosition.y;
			item.value = t.GetComponent<UISprite>();
			item.value.pivot = UIWidget.Pivot.Bottom;
			tempList.Add(item);
		}
		
		tempList.Sort();
		int i = tempList.Count;
		
		for(int j=0;j<i;j++)
		{
			
			if(!only)
			{
				depth ++;
			}
			tempList[j].value.depth = depth;
			tempList[j].value.name = prefx+depth;
		}

		if(tempList.Count > 0)
		{
			maxY = Mathf.Max(maxY,tempList[0].y);
			minY = Mathf.Min(minY,tempList[tempList.Count-1].y);
		}
		
		return depth;
	}
	
	public void OnClickOpenKefu()
	{
		if (lockClick) {
			return;
		}
		UnityEngine.Debug.LogError("OnClickOpenKefu");
		ModelLevelUIController.ModelLevelImpl.OpenClickKefu();
	}
	#endregion

	#region 指引在3-2关领取所有星星换取奖励
	
	/// <summary>
	/// Sums the stars of levels 1–10. When the saved key is 0, the count is at most GuidLevel and
	/// the sum reaches 10, the finger points at the level gift button and is_GuidReward is set so
	/// ShowLevelGift can dismiss it.
	/// </summary>
	public void CheckIsGuidGetReward()
	{
		int key = PlayerUtils.GetInt ("GUID_GETREWARD_LEVELMAP", 0);
		//获取星星的个数
		int nummed = 0;
		int sceneid = 0;
		if (key == 0 && ItemManager.instance.GetItem(ItemID.CURLEVELID).Count <= GuidLevel && btnLevelGift != null) 
		{	
			for (int i = 0; i < 10; i++) 
			{	
				sceneid = i + 1;
				ModelLevelMessage levelMessage = ModelLevelManager.instance.getLevelMessage(sceneid);
				nummed +=levelMessage.star;
			}
			//if菜鸟关卡已经完成，并且10个星星已经集够
			if (nummed >= 10) 
			{
				
				if(rlGuid.rlContent!=null)
				{
					is_GuidReward = true;
					rlGuid.spFinger.transform.parent = btnLevelGift.transform;
					rlGuid.rlContent.SetActive(true);
					
					UIManager.SetDepth(rlGuid.spShader.depth,btnLevelGift.transform,true,false);
					rlGuid.spFinger.transform.localPosition = new Vector3(50,-20,0);
					rlGuid.spFinger.gameObject.SetActive(true);
				}				
			}
		}
	}
	#endregion
	private void CheckTalk()
	{
		ModelLevelUIController.ModelLevelImpl.CheckTalkPanel((int) GameCommonTalkTriggerPointID.选关界面触发点);
	}

	/// <summary>
	/// SetGuidFristTime runs first to mark the guide and reposition the finger. The panel then
	/// opens level count+1, floored at 1, and records it as both the current level and the standing
	/// level.
	/// </summary>
	public void StartGame() 
	{
		if(!UIMapManager.instance.curMap.SetGuidFristTime())
		{
			int dispplayID = ItemManager.instance.GetItem(ItemID.CURLEVELID).Count + 1;
			if(dispplayID<1)
				dispplayID=1;
			ModelLevelManager.instance.CurLevelID=dispplayID;

			ModelLevelManager.instance.CurBearStandAt = dispplayID;

			UI_ModelLevelShowPanel.Show(dispplayID, 3500);

		}
		// Clicks unlock only here, after the panel request, and the gift control check follows.
		lockClick = false;

		ShowNewGift();
	}
}
