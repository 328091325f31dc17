/*
 * Start-screen panel controller that lets the player pick a game mode and reach the side features
 * around it. Awake registers the singleton and a mail-count listener, which OnDestroy removes.
 * Each OnEnable rebinds the two mode buttons from MODEL_STYLE, grants starter items, shows or
 * hides entry buttons from SDK and server flags, and runs the gift pushes. StartNormal and
 * StartAdvance set MODEL_LEVEL_TYPE, then call StartGame. StartGame either jumps into level 1
 * while the start guide is showing or opens MainUI, and always hides this panel. Results from
 * sub-panels and SDK calls come back through callbacks such as OnBack, OnBuyDiamondResult and
 * OnShowGift.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SelectModelUI : MonoBehaviour
{
    /// <summary>
    /// Panel key passed to UIManager Show/HidePanel and to GameUtil page tracking; ShowGuid uses it
    /// for the first-entry check.
    /// </summary>
    public const string Name = "SelectModelUI";
#region start 界面
	/// <summary>
	/// The diamond button appears only when this is true and the saved purchase flag is still 0 or
	/// less.
	/// </summary>
	public bool showBtnDiamond = false;
	public bool is_ShowSnowEffect = true;
    /// <summary>
    /// Set in Awake; the most recently awakened instance wins.
    /// </summary>
    public static SelectModelUI instance;
    public UIButton musicButton;
    public GameObject setupPanel;

	public GameObject rlActivity;
	public UILabel labActivity;

    public GameObject rlMoreGame;
    public GameObject rlKefu;
    public GameObject btnActivity;

	public GameObject rlLogin;
	public UISprite spLogin;
    /// <summary>
    /// Set by LoginSuccess and read by CheckLoginButton on each enable, so a login reported while
    /// the panel is disabled still takes effect when it is next shown.
    /// </summary>
    private bool isLoginSuccess = false;
	/// <summary>
	/// Looked up in OnEnable; the scene must contain an object named Start with a StartSceneCtrl,
	/// otherwise GetComponent is called on null and throws.
	/// </summary>
	private StartSceneCtrl sceneCtrl;
	public GameObject rlMail;
	public UILabel labMailNum;

	public UIButton btnEndless;
	public UIButton btnAdvance;
	public UISprite spEndless;
	public UISprite spAdvance;

	public GameObject rlTopButton;
	public GameObject rlTopClose;

	public GameObject rlGiftReward;

	public GameObject btnDiamond;
	public LUIGuidItemUI mBtnStartGuidStep;

	public GameObject rlTelAct;
	public UIButton buttonTelAct;
	public UISprite spButtonTelAct;
	public UITexture texActIcon;
	public GameObject m_ActivityBtn;
	/// <summary>
	/// Counts gift pushes that OnShowGift reported as shown. It lives on this instance only and is
	/// passed to CheckGiftControl on every enable.
	/// </summary>
	private int ShowGiftPushTimes = 0;

	void Awake()
	{
		instance = this;
		// The listener is registered before the unread count is requested, so a count event
		// dispatched in response can reach OnEmailChanged.
		GameEventDispatcher.addListener("OnMailCountChangeEvent",OnEmailChanged);
		AldeniaManager.instance.aldeniaSDK.GetNeverReadMailNum();
	
		//活动入口
		if (rlActivity != null)
		{
			// The activity entry is hidden whenever IsCM returns true. If the logo loads, the
			// callback hides the text label so the icon texture takes its place, then applies the
			// same visibility rule again.
			rlActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
			AldeniaManager.instance.aldeniaSDK.RegisterActLogo(texActIcon, true, (result)=>{
				if (result == true && texActIcon != null)
				{
					labActivity.gameObject.SetActive(false);
					rlActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
				}
			});
		}
	}

	public void Init(System.Collections.Generic.Dictionary<string, int> param)
	{
		// The dictionary must contain a "model" key, or the indexer throws KeyNotFoundException.
		// Only 2 selects StartNormal; any other value, e.g. 1, goes to StartAdvance.
		int model = param["model"];
		
		if (model == 2)
		{
			StartNormal();
		}
		else
		{
			StartAdvance();
		}
	}

	// Use this for initialization
	void Start ()
	{
		PaymentManager.instance.paymentSdk.CallInitSDK ();

		if (!DataController.hasShownInitAD)
		{
			// The launch ad is delayed by 0.5 s and skipped when DataController.hasShownInitAD is
			// already true; InitAd also skips it while the guide applies.
			Invoke("InitAd",0.5f);
		}
		SDKManager.instance.sdkInstance.ShowAD();
		SDKManager.instance.sdkInstance.ShowInterstitialAd(true);
		// Limits the menu to single-touch input.
		Input.multiTouchEnabled = false;
	}
	
	void OnDestroy()
	{
		 GameEventDispatcher.removeListener("OnMailCountChangeEvent",OnEmailChanged);
	}
	
	void InitAd()
	{
        if (!ShowGuid())
        {
            AldeniaManager.instance.aldeniaSDK.showInitAd();
        }
	}
	
	public void LoginSuccess(bool isLoginSuccess)
	{
		this.isLoginSuccess = isLoginSuccess;
		
		if (rlLogin != null)
		{
			rlLogin.SetActive(!isLoginSuccess);
		}
	}
	
	void CheckLoginButton()
	{
		if (rlLogin != null)
		{
			if (isLoginSuccess)
			{
				rlLogin.SetActive(false);
			}
			else
			{
				// Only XIAOMI shows the login entry unconditionally. QQ and WEIXIN show it only
				// when SERVER_CONTROL_GROUP equals 1, and every other channel hides it.
				if (GameDataManager.getCurrentChannel() == GameChannel.XIAOMI)
				{
					spLogin.spriteName = "360_login";
					if (rlLogin!=null) rlLogin.SetActive(true);
				}
				else
				{
					if (GameDataManager.getVali(G_DataType.SERVER_CONTROL_GROUP, false) == 1 && (GameDataManager.getCurrentChannel() == GameChannel.QQ || GameDataManager.getCurrentChannel() == GameChannel.WEIXIN))
					{
						spLogin.spriteName = "tecent_login";
						if (rlLogin!=null) rlLogin.SetActive(true);
					}
					else
					{
						if (rlLogin!=null) rlLogin.SetActive(false);
					}
				}
			}
		}
    }

    public void OnVIP()
    {
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
        AldeniaManager.instance.logSender.SendPageLog(false, "待机界面", "VIP按钮", "");
        VIPUI.Show(-1, PageIDs.XUAN_QU_FU_VIP, -1);
    }

    public void OnCompetition()
    {
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
        // Unlocks once the PLAYER_LEVEL count reaches CompetitionLevelLock. For example, with a
        // lock of 10, a count of 9 shows the alert and a count of 10 opens the panel.
        if (ItemManager.instance.GetItem(ItemID.PLAYER_LEVEL).Count >= DataController.instance.CompetitionLevelLock)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "待机界面", "争霸赛按钮", "");
            CompetitionUI.Show(OnBack, 0);
        }
        else
        {
            UIManager.instance.showAlertTip("完成第 " + DataController.instance.CompetitionLevelLock + " 关后解锁");
        }
    }

    void OnBack(bool _result)
    {
        // Only a true result from CompetitionUI starts a game; it marks the run as a competition
        // before StartGame.
        if (_result)
        {
            UIManager.instance.HidePanel(Name, false);
            CompetitionUI.Is_Competiton = true;
            StartGame(false);
        }
    }

    public void OnActivity()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		// Reset before the list opens, so the RedPaper branch enters the boss level only if the
		// flag is set again during this visit.
		ActivityManager.Instance.IsBossActivity = false;
        UIActivityListPanel.Show(EnterActivityListFrom.待机界面,-1, (result) =>
		{
			if (result == true)
			{
				// The panel is hidden before the switch runs. Activity types other than TelCharge
				// and RedPaper with the boss flag leave it hidden without starting anything.
				UIManager.instance.HidePanel(Name, false);
				int activityType = GameDataManager.getVali(G_DataType.ACTIVITY_TYPE, false);
				switch ((ActivityType)activityType)
				{ 
					case ActivityType.TelCharge:
						StartGame (false);
						break;
					case ActivityType.RedPaper:
						if (ActivityManager.Instance.IsBossActivity)
						{
							DataController.instance.SaveGameData (100);
							GameDataManager.setVal (G_DataType.MODEL_LEVEL_CUR, DataController.instance.bossActvitityLevelId);
							ModelLevelUIController.ModelLevelImpl.EnterModelLevel (false, false, false);
						}
					break;
				}
			}
		}, 0);
    }
    public void OnTask()
    {
        UIManager.instance.ShowPanel("BearTaskPanel");
    }

	void CheckShowDiamondButton()
	{
		if (btnDiamond !=null)
		{
			// Once a purchase succeeds, OnBuyDiamondResult saves 1 under this key, so the button
			// stays hidden on later enables.
			if (PlayerUtils.GetInt("selectmodelui_diamond_ui", 0) <= 0 && showBtnDiamond)
			{
				btnDiamond.SetActive (true);
			}
			else
			{
				btnDiamond.SetActive (false);
			}
		}
	}

	public void OnBuyDiamond()
	{
        // Both purchase paths buy 10 DIAMOND and report back to OnBuyDiamondResult.
        if (DataController.instance.IsUseNewUISystem())
        {
            NewPaySystemUI.Show(ItemID.DIAMOND, 10, OnBuyDiamondResult);
        }
        else
            PaymentManager.instance.StartBuyItem(-1, (int)ItemID.DIAMOND, 10, OnBuyDiamondResult);
	}

	void OnBuyDiamondResult(bool result, int param1, int param2)
	{
		if (result)
		{
			// The flag is saved only when result is true; a failed or cancelled purchase leaves
			// the button visible.
			PlayerUtils.Save("selectmodelui_diamond_ui", 1);
			CheckShowDiamondButton();
		}
	}

	public void GetNewActivity()
	{
		if (!AldeniaManager.instance.aldeniaSDK.showActivityPage(true))
		{
		}
	}
	
	public void ShowGameCenter()
	{
		UIManager.instance.ShowPanel("ActivityPanel");
	}

	public void OpenKefu()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		AldeniaManager.instance.aldeniaSDK.openKefu();
	}

	public void OnSetupButtonClick()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
        // Toggles the setup panel; OnEnable always starts it closed.
        if (setupPanel.activeSelf)
        {
            setupPanel.SetActive(false);
        }
        else
        {
            setupPanel.SetActive(true);
        }
	}

	public void OnSoundButtonClick()
	{
		MusicManager.instance.Toogle();
		// Music state and the IsMute flag are flipped separately and stay in step only because
		// both are toggled here. The sprite follows IsMusicOn after the toggle.
		LTUIInterface.instance.IsMute = !LTUIInterface.instance.IsMute;
		musicButton.normalSprite = MusicManager.instance.IsMusicOn?"shouye_6":"shouye_4";
	}

	public void ShowHelp()
	{
		UIManager.instance.ShowPanel("HelpPanel");
	}

	public void ShowAboud()
	{
		UIManager.instance.ShowPanel("AboutPanel");
	}

	public void ShowMoreGame()
	{
		PaymentManager.instance.paymentSdk.startMoreGame ();
	}

	public void Login()
	{
		SDKManager.instance.sdkInstance.Login();
	}

	public void OpenTelActivity()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank("", "phoneFare");
	}

	public void GetGiftReward()
	{
		AldeniaManager.instance.aldeniaSDK.openOldRank("", "giftReward");
	}
	
	void OnEnable ()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(true);
		sceneCtrl = GameObject.Find("Start").GetComponent<StartSceneCtrl>();

		// The handlers are cleared first so repeated enables do not stack delegates. EventDelegate
		// binds by method-name string, so renaming StartNormal or StartAdvance breaks these
		// bindings.
		btnEndless.onClick.Clear();
		btnAdvance.onClick.Clear();
		int modelStyle = GameDataManager.getVali(G_DataType.MODEL_STYLE, false);
		// Styles 0 and 3 wire btnEndless to StartNormal. Styles 1 and 2 swap the handlers so
		// btnEndless starts advance mode. Any value outside 0–3 leaves both buttons with no
		// handlers and their previous sprites.
		switch (modelStyle)
		{
			case 0:	//0无尽在左1进阶在右
				btnEndless.onClick.Add(new EventDelegate(this, "StartNormal"));
				btnAdvance.onClick.Add(new EventDelegate(this, "StartAdvance"));

				btnEndless.normalSprite = "shouye_3";
				btnEndless.disabledSprite = "shouye_3";
				btnEndless.hoverSprite = "shouye_3";
				btnEndless.pressedSprite = "shouye_3";
				spEndless.spriteName = "shouye_3";

				btnAdvance.normalSprite = "xuanren_103";
				btnAdvance.disabledSprite = "xuanren_103";
				btnAdvance.hoverSprite = "xuanren_103";
				btnAdvance.pressedSprite = "xuanren_103";
				spAdvance.spriteName = "xuanren_103";
				break;
			case 1:	//1进阶在左0无尽在右
				btnEndless.onClick.Add(new EventDelegate(this, "StartAdvance"));
				btnAdvance.onClick.Add(new EventDelegate(this, "StartNormal"));

				btnEndless.normalSprite = "shouye_1";
				btnEndless.disabledSprite = "shouye_1";
				btnEndless.hoverSprite = "shouye_1";
				btnEndless.pressedSprite = "shouye_1";
				spEndless.spriteName = "shouye_1";

				btnAdvance.normalSprite = "xuanren_103";
				btnAdvance.disabledSprite = "xuanren_103";
				btnAdvance.hoverSprite = "xuanren_103";
				btnAdvance.pressedSprite = "xuanren_103";
				spAdvance.spriteName = "xuanren_103";
				break;
			case 2:	//2隐藏右边，进阶在左侧，进入进阶模式（以后用于指导性关卡）
				btnEndless.onClick.Add(new EventDelegate(this, "StartAdvance"));
				btnAdvance.onClick.Add(new EventDelegate(this, "StartNormal"));

				btnEndless.normalSprite = "shouye_1";
				btnEndless.disabledSprite = "shouye_1";
				btnEndless.hoverSprite = "shouye_1";
				btnEndless.pressedSprite = "shouye_1";
				spEndless.spriteName = "shouye_1";

				btnAdvance.normalSprite = "shouye_3";
				btnAdvance.disabledSprite = "shouye_3";
				btnAdvance.hoverSprite = "shouye_3";
				btnAdvance.pressedSprite = "shouye_3";
				spAdvance.spriteName = "shouye_3";
				break;
			case 3:	//3隐藏左边，无尽在右侧，进入无尽模式（以后用于指导性关卡）
				btnEndless.onClick.Add(new EventDelegate(this, "StartNormal"));
				btnAdvance.onClick.Add(new EventDelegate(this, "StartAdvance"));
				
				btnEndless.normalSprite = "shouye_3";
				btnEndless.disabledSprite = "shouye_3";
				btnEndless.hoverSprite = "shouye_3";
				btnEndless.pressedSprite = "shouye_3";
				spEndless.spriteName = "shouye_3";

				btnAdvance.normalSprite = "shouye_1";
				btnAdvance.disabledSprite = "shouye_1";
				btnAdvance.hoverSprite = "shouye_1";
				btnAdvance.pressedSprite = "shouye_1";
				spAdvance.spriteName = "shouye_1";
				break;
		}

		if (ShowGuid())
        {
			mBtnStartGuidStep.Show();
        }

        GameUtil.SaveEnterPage(Name);

        // Guarantees at least one energy. A count of 0 or less gets 1 added, and the item is
        // upgraded to level 1 when its level is 1 or below.
        if (ItemManager.instance.GetItem(ItemID.ENERGY).Count <= 0)
        {
            ItemManager.instance.AddItem(ItemID.ENERGY, 1);

            if (ItemManager.instance.GetItem(ItemID.ENERGY).Level <= 1)
            {
                ItemManager.instance.UpgradeItemTo(ItemID.ENERGY, 1);
            }
        }
		
		// One-time grant guarded by a saved flag, which is written after the item is added.
		if (PlayerUtils.GetInt("send_red_paper_",0)==0)
		{
			ItemManager.instance.AddItem(2030,5);
			PlayerUtils.Save ("send_red_paper_",1);
		}

        // Cleared on every enable; each start path sets GOLD or ENDLESS before calling StartGame.
        GameDataManager.setVal(G_DataType.MODEL_LEVEL_TYPE, 0);

        musicButton.normalSprite = MusicManager.instance.IsMusicOn ? "shouye_6" : "shouye_4" ;
		setupPanel.SetActive (false);

		// If either SDK reference is missing, its entry buttons are hidden instead of queried.
		if (PaymentManager.instance.paymentSdk!=null)
		{
			rlMoreGame.SetActive (PaymentManager.instance.paymentSdk.haveMoreGame());
		}else{
			rlMoreGame.SetActive (false);
		}

		if(AldeniaManager.instance.aldeniaSDK!=null)
		{
			rlActivity.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
			rlKefu.SetActive (!AldeniaManager.instance.aldeniaSDK.IsCM());
		}else{
			rlActivity.SetActive(false);
			rlKefu.SetActive (false);
		}

		if (rlGiftReward!=null) rlGiftReward.SetActive (GameDataManager.getVali (G_DataType.GIFT_REWARD, false) > 0);

		// When the init banner is shown, the top buttons move to y -50 and the close button to y
		// -120, keeping x.
		if (SDKManager.instance.sdkInstance.ShowInitBanner(true))
        {
            if (rlTopButton != null)
            {
                Vector3 showPos = rlTopButton.transform.localPosition;
                rlTopButton.transform.localPosition = new Vector3(showPos.x, -50f, showPos.y);
            }

            if (rlTopClose != null)
            {
                Vector3 showPos = rlTopClose.transform.localPosition;
                rlTopClose.transform.localPosition = new Vector3(showPos.x, -120f, showPos.y);
            }
        }
		if(rlTelAct!=null)
		{
			// Shown only when the server parameter isOpenTelBtn equals 1; a missing parameter
			// defaults to 0 and hides it.
			rlTelAct.SetActive(ServerData.GetIntParam("isOpenTelBtn",0)==1?true:false);
		}
		CheckLoginButton();
		MusicManager.instance.PlayMenuBGM();

        DebugLog.SendPageLog(PageIDs.OPEN_SELECT_MODEL_UI);
		
		CheckShowDiamondButton();
		
		CheckAcitityLevelShown ();

		// The server control runs first, then the gift check, which reports each shown push to
		// OnShowGift.
		DataController.instance.GiftServerControl ();
		DataController.instance.CheckGiftControl(PageIDs.OPEN_SELECT_MODEL_UI, Name, ShowGiftPushTimes, OnShowGift);
		DoubleGiftBoxManager.Instance.TryShow(GiftPushPageId.主界面);
        ShowGiftsBoxManager.Instance.TryShow(GiftPushPageId.主界面);
	}

    bool ShowGuid()
    {
        // Requires both the first entry to this page and guide progress. OnEnable checks it before
        // calling GameUtil.SaveEnterPage.
        return (GameUtil.isFirstEnterPage(Name) && DataController.instance.ShowGuidProgress());
    }

	void OnDisable()
	{
		// Pairs with ShowInitBanner(true) in OnEnable.
		SDKManager.instance.sdkInstance.ShowInitBanner(false);
	}
	
	public void ShowEmail()
	{
		AldeniaManager.instance.aldeniaSDK.showMailDialogT("normal");
	}
	
	public void OnEmailChanged (object sender, GameEvent evt)
	{
		// The cast assumes every event dispatched under this name is an OnMailCountChangeEvent.
		// The badge (the label's parent) shows the count when it is above 0 and is hidden at 0 or
		// below.
		OnMailCountChangeEvent mailEvent = (OnMailCountChangeEvent)evt;
		if(mailEvent.curCount>0)
		{
			labMailNum.gameObject.transform.parent.gameObject.SetActive(true);
			labMailNum.text = mailEvent.curCount.ToString();
		}else{
			labMailNum.gameObject.transform.parent.gameObject.SetActive(false);
		}
	}

	public static void Show()
	{
		UIManager.instance.ShowPanel (Name);
	}
	
    public void StartAdvance()
    {
		// Advance mode has no level gate, unlike StartNormal.
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		GameDataManager.setVal(G_DataType.MODEL_LEVEL_TYPE, (int)LevelType.GOLD);
        AldeniaManager.instance.logSender.SendPageLog(false, "待机界面", "开始游戏按钮", "");
        StartGame(false);
    }

	public void StartNormal()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
        // Endless mode unlocks at EndLessUnLockLevel. For example, with 5, a PLAYER_LEVEL count of
        // 4 shows the alert and nothing starts.
        if (ItemManager.instance.GetItem(ItemID.PLAYER_LEVEL).Count >= DataController.instance.EndLessUnLockLevel)
        {
            GameDataManager.setVal(G_DataType.MODEL_LEVEL_TYPE, (int)LevelType.ENDLESS);
			DebugLog.SendButtonLog (ButtonID.开始游戏按钮,"");
            StartGame(false);
        }
        else
        {
            UIManager.instance.showAlertTip("完成第 " + DataController.instance.EndLessUnLockLevel + " 关后解锁"); 
        }
	}
    /// <summary>
    /// StartGame sets this static on every start; it is true only for starts from
    /// StartActivityLevel.
    /// </summary>
    public static bool isSpecialLevel = false;
    void StartGame(bool special)
    {
        isSpecialLevel = special;
		// While the start-guide step is visible, StartGame saves data and enters model level 1
		// directly, bypassing MainUI. Either way the BGM pauses and this panel hides.
		if (mBtnStartGuidStep!=null && mBtnStartGuidStep.isShow())
		{
			DataController.instance.SaveGameData (100);
			GameDataManager.setVal (G_DataType.MODEL_LEVEL_CUR, 1);
			ModelLevelUIController.ModelLevelImpl.EnterModelLevel (false, false, false);
		}
		else
		{
            MainUI.Show(false);
		}

        MusicManager.instance.PauseBGM();

        UIManager.instance.HidePanel(Name, false);
    }	
    public void OnClose()
	{
		SDKManager.instance.sdkInstance.ShowBannerAd(false);
		// Back is ignored while the guide is showing. If another panel is on top, OnClose is
		// forwarded to it, and a missing receiver is tolerated. Only when this panel is on top
		// does the game exit.
		if (mBtnStartGuidStep.isShow())
		{
			return ;
		}else if (UIManager.instance.GetTopPanel() != this.gameObject)
		{
			UIManager.instance.GetTopPanel().SendMessage("OnClose", SendMessageOptions.DontRequireReceiver);
		}
		else 
			SDKManager.instance.sdkInstance.ExitGame ();
    }

	public void StartActivityLevel()
	{
		ModelLevelMessage thisMessage = ModelLevelManager.instance.getLevelMessage (ModelLevelManager.instance.activityLevelId);
		// Only a confirmed result starts the level: GOLD type, with special set to true.
		ActivityLevelShowUI.Show (DataController.instance.GetActivityLevelRewardType (), DataController.instance.GetActivityLevelRewardTimes (), DataController.instance.GetActivityLevelMsg (), thisMessage, (result)=>{
			if (result == true)
			{
				GameDataManager.setVal(G_DataType.MODEL_LEVEL_TYPE, (int)LevelType.GOLD);
				DebugLog.SendButtonLog (ButtonID.通过活动关开始游戏按钮,"");
				StartGame(true);
			}
		});
	}
	/// <summary>
	/// 检查是否显示活动关
	/// </summary>
	public void CheckAcitityLevelShown()
	{
		LevelRewardType rewardType = DataController.instance.GetActivityLevelRewardType();
		int maxShownTimes = DataController.instance.GetActivityLevelRewardTimes ();
		// Defaults to showing the button; each reward type below can turn it off.
		int shownTimes = 0;
		bool showActivityLevel = true;
		
		ModelLevelMessage thisMessage = ModelLevelManager.instance.getLevelMessage (ModelLevelManager.instance.activityLevelId);
		// Without a level message for activityLevelId, the button is hidden.
		if(thisMessage==null)
		{
			showActivityLevel = false;
		}else{

			DateTime theday = System.DateTime.Now;
			// The per-day key uses the unpadded local year, month and day, so the daily counters
			// restart when the date changes.
			string key = ""+theday.Year+"_"+theday.Month+"_"+theday.Day;
			switch(rewardType)
			{			
			case LevelRewardType.DIAMOND_DAY:
				shownTimes = PlayerUtils.GetInt("activity_reward_type_"+key, 0);//活动关领取使用钻石 天为单位
				if (shownTimes == 0)
				{
					// With no uses recorded today, the cached message's star count is reset to 0.
					thisMessage.star = 0;
				}
				// Example: with a maximum of 3, a count of 2 keeps the button and 3 hides it; the
				// pass-count cases below compare the same way.
				if (shownTimes>=maxShownTimes)showActivityLevel = false;
				break;
			case LevelRewardType.DIAMOND:
				// DIAMOND has no limit here, and reward types not listed in this switch also keep
				// the button shown.
				break;
			case LevelRewardType.THREE_STAR:
				// Hidden once the level has 3 stars, or once the lifetime count under the undated
				// key reaches the maximum.
				if (thisMessage.star >= 3)
				{
					showActivityLevel = false;
				}else{
					shownTimes = PlayerUtils.GetInt("activity_reward_type_", 0);
					if (shownTimes>=maxShownTimes)showActivityLevel = false;
				}
				break;
			case LevelRewardType.PASS_TIMES:
				int pass_times = PlayerUtils.GetInt("activitySuccessTimes1", 0); //活动关通关次数
				if (pass_times>=maxShownTimes)showActivityLevel = false;
				break;
			case LevelRewardType.PASS_TIMES_DAY:
				int pass_times_day = PlayerUtils.GetInt("activitySuccessTimes1_"+key, 0); //活动关通关次数 天为单位
				if (pass_times_day>=maxShownTimes)showActivityLevel = false;
				break;
			case LevelRewardType.NONE:
				showActivityLevel = false;
				break;
			}
		}
		if (btnActivity!=null)
		{
			btnActivity.gameObject.SetActive(showActivityLevel);
		}
	}
	
	private void OnShowGift(bool result)
	{
		if (result)
		{
			// Counts only pushes that were actually shown; the new total is passed to
			// CheckGiftControl on the next enable.
			ShowGiftPushTimes++;
		}
	}

#endregion 
}
