/*
 * Drives the in-run mount skill button. Init stores the UI references and, for a player with no
 * rider outside the first counted run and mode 5, shows a push button offering an unowned mount
 * from a rotating list. Reset and ShowButton load the rider's skill and show or hide the button.
 * UseSkill checks state, guide mode and cooldown before running the skill, and Update counts down
 * the cooldown and cycles speech bubbles during a push. OnBuySkill pays for the pushed or current
 * mount, then grants the mount and its skill and calls Reset again.
 */
using UnityEngine;
using System.Collections.Generic;

//! 技能ui管理
public class UISkillManager  {
	/// <summary>
	/// True while the skill cooldown runs; Update clears it when cdRemain reaches zero.
	/// </summary>
	public bool isCDing = false;
	
	
	//技能
	Item skill;
	/// <summary>
	/// Skill of the cached rider; it is passed to UseDriverSkill.
	/// </summary>
	int skillId;
	/// <summary>
	/// Rider whose skill the button uses; UseSkill loads it from the current rider id when it is
	/// still null.
	/// </summary>
	Rider rider;
	public float cdRemain = 0f;
	/// <summary>
	/// Full cooldown length written by UseDriverSkill and used as the overlay's fill denominator.
	/// </summary>
	float cdTime;
	public UISprite spLogo;
	UISprite spCDLogo;
	GameObject rlLock;
	
	/// <summary>
	/// In guide mode, decides whether pressing the button uses the mount or stops time for a
	/// purchase.
	/// </summary>
	bool isSkillUseable = false;
	/// <summary>
	/// Guide flag set by Reset(bool, int) and cleared by InitIsGuid or a purchase.
	/// </summary>
	bool isGuid  = false;
	
	public UIButton button; 
	LTAnimation skillAnima = null;
	public UISprite spFinger;
	

    //玩家坐骑推送，用于新增坐骑玩家
    //点击就使用坐骑，不再出现购买面板
    public GameObject m_PushRiderBtn;
    public UISprite m_PushRiderSp;
    //要推送的坐骑列表
    public List<int> m_PushRiderList = new List<int>();
    /// <summary>
    /// Item id of the mount being pushed; it is -1 until GetShowPushRiderId picks one.
    /// </summary>
    public int m_PushRiderId = -1;
    /// <summary>
    /// Once set, OnBuySkill buys this mount instead of the current rider.
    /// </summary>
    Rider m_PushRider = null;
    //气泡
    public GameObject m_RiderWordsTip = null;
    public UILabel m_RiderWordsLabel = null;
    public List<string> m_RiderWords = new List<string>();
	/// <summary>
	/// Must run before the other methods, since each of them uses the references stored here. Reset
	/// runs before the button is hidden, so the skill button always ends hidden until ShowButton
	/// shows it.
	/// </summary>
	public void Init(UIButton btnSkill, UISprite spLogo, UISprite spCDLogo, UISprite spFinger, GameObject rlLock, 
                    GameObject pushRiderBtn, UISprite pushRiderSp, List<int> m_PushRiderList,
                    GameObject m_RiderWordsTip, UILabel m_RiderWordsLabel, List<string> m_RiderWords)
	{
        this.spLogo = spLogo;
        this.spCDLogo = spCDLogo;
        this.rlLock = rlLock;
        this.button = btnSkill;
        this.spFinger = spFinger;

        this.m_PushRiderBtn = pushRiderBtn;
        this.m_PushRiderSp = pushRiderSp;
        // The list is kept by reference, so later changes by the caller are seen here.
        this.m_PushRiderList = m_PushRiderList;
        this.m_RiderWordsTip = m_RiderWordsTip;
        this.m_RiderWordsLabel = m_RiderWordsLabel;
        this.m_RiderWords = m_RiderWords;
		spFinger.gameObject.SetActive(false);
		Reset();
		button.gameObject.SetActive(false);
        pushRiderBtn.SetActive(false);

        // Pushes only when no rider is selected (id below zero), this is not the first counted
        // run, and the mode is not 5.
        if (GameDataManager.getCurrentRiderId() < 0 && GameDataManager.getVali(DataController.dataKey_gameModelTimes) != 1
            && GameDataManager.getVali(DataController.dataKey_gamemodel_id)!=5)
        {
            //悟坐骑   推送一个小坐骑  会判断是否推送
            PushRandomRider();
        }
	}

    private void PushRandomRider()
    {
        // -1 means every listed mount is already owned, so the push stays hidden.
        if (GetShowPushRiderId() == -1)
        {
            //随机一个可以推送的小坐骑  出错 不显示
            m_PushRiderBtn.SetActive(false);
            is_ShowingRiderPush = false;
            return;
        }

        //显示坐骑推送中
        m_PushRiderBtn.SetActive(true);
        is_ShowingRiderPush = true;
        //将原按钮 放下去
        button.gameObject.SetActive(false);

        // The push icon is the sprite of the item linked to the mount's skill, not the mount item
        // itself.
        m_PushRider = RiderManager.instance.getRider(m_PushRiderId);
        SkillV2 s = SkillConfigManager.getSkill(m_PushRider.skillId);
        Item item = ItemManager.instance.GetItem(s.itemID);
        m_PushRiderSp.spriteName = item.spriteName;
        m_PushRiderSp.MakePixelPerfect();
    }



    /// <summary>
    /// Freezes time with timeScale 0 and opens a purchase notice for the pushed mount; the buy
    /// choice goes to OnBuySkill. The mount's rider, skillId and skill replace the cached ones, so
    /// a later UseSkill targets it. HidePushBtn, or the declined branch of OnBuySkill, sets
    /// timeScale back to 1.
    /// </summary>
    public void OnClickPushRiderBtn()
    {
        if (!LTUIInterface.instance.mInf.IsGameRunState())
        {
            //不是游戏界面不能使用坐骑
            return;
        }

        //记录点击位置
        AldeniaManager.instance.logSender.SendPageLog(false, "运行界面", "坐骑购买按钮", "");

        //弹出购买框
        Time.timeScale = 0f;

        rider = m_PushRider;
        skillId = rider.skillId;
        SkillV2 elem = SkillConfigManager.getSkill(skillId);
        skill = ItemManager.instance.GetItem(elem.itemID);

        Item riderItem = ItemManager.instance.GetItem(m_PushRider.itemId);
        PayConfigItem p = PayConfigManager.getPayConfig(m_PushRider.unlockPayItemId);
        string desc = DataController.instance.GetAnnotateText(p);
        NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", 
                     UIUtil.GetBuyBtnTextNoSpace(), desc, -1f, OnBuySkill);    
        // The icon index is the item id minus 930 plus one; for example item 931 gives rider_2.
        string iconPath = "petegg/rider_" + (riderItem.itemId - 930 + 1);
        NoticeUI.Show(riderItem.name, iconPath, param);
    }

    /// <summary>
    /// Resumes time and ends the push, which also stops the speech-bubble updates.
    /// </summary>
    void HidePushBtn()
    {
        Time.timeScale = 1f;
        m_PushRiderBtn.SetActive(false);
        is_ShowingRiderPush = false;
    }
    /// <summary>
    /// Round-robin search that starts just after the saved index and wraps around. It saves and
    /// returns the first unowned mount, or -1 when all are owned.
    /// </summary>
    int GetShowPushRiderId()
    {
        // Example: a list of 4, a saved index of 1 and only index 0 unowned: the first loop checks
        // 2 and 3, the second checks 0, finds it and saves 0.
        int lastShowedIndex = PlayerUtils.GetInt("RunModel_PushRider_Id", 0);        
        int n = m_PushRiderList.Count;
        Item item;
        for(int i=lastShowedIndex+1;i<n;i++)
        {
            item = ItemManager.instance.GetItem(m_PushRiderList[i]);
            if (item.Count <= 0)
            {
                m_PushRiderId = m_PushRiderList[i];
                PlayerUtils.Save("RunModel_PushRider_Id", i);
                return m_PushRiderId;
            }
        }
        // The i < n bound keeps a saved index larger than the list inside range; the saved index
        // itself is checked last.
        for (int i = 0; i <= lastShowedIndex && i < n; i++)
        {
            item = ItemManager.instance.GetItem(m_PushRiderList[i]);
            if (item.Count <= 0)
            {
                m_PushRiderId = m_PushRiderList[i];
                PlayerUtils.Save("RunModel_PushRider_Id", i);
                return m_PushRiderId;
            }
        }
        return -1;
    }



    //显示坐骑推送水滴   坐骑说话
    public bool is_ShowingRiderPush = false;
    /// <summary>
    /// Seconds since the bubble last changed state.
    /// </summary>
    float i_time = 0;
    public float i_Period = 20;
    public float i_ShowTime = 10;
    /// <summary>
    /// One timer alternates the bubble, which is shown for i_ShowTime seconds and then hidden for
    /// i_Period seconds. With the defaults 10 and 20 it appears 20 seconds after hiding, stays up
    /// for 10, and repeats.
    /// </summary>
    void UpdatePetSpeak()
    {
        if(i_time >= i_ShowTime && m_RiderWordsTip.activeSelf)
        {
            m_RiderWordsTip.SetActive(false);
            i_time = 0;
        }
        if (i_time >= i_Period && !m_RiderWordsTip.activeSelf)
        {
            // Needs at least one word; int Random.Range excludes the max, so any index from 0 to
            // Count-1 can be picked.
            m_RiderWordsLabel.text = m_RiderWords[Random.Range(0, m_RiderWords.Count)];
            m_RiderWordsTip.SetActive(true);
            i_time = 0;
        }
        i_time += Time.deltaTime; 
    }




    //可视的时候才display
    public void ShowButton(bool visiable)
    {
        // With no rider selected the button hides. Otherwise any push ends and the skill icon
        // shows only when the rider is usable and visiable is true.
        if (GameDataManager.getCurrentRiderId() < 0)
        {
            button.gameObject.SetActive(false);
            return;
        }

        //显示坐骑  
        //坐骑推送按钮 放下去
        m_PushRiderBtn.SetActive(false);
        is_ShowingRiderPush = false;
        

        Rider rider = RiderManager.instance.getRider(GameDataManager.getCurrentRiderId());
        if (rider.useable == 1 && visiable)
        {
        
            skillId = rider.skillId;			
            SkillV2 elem = SkillConfigManager.getSkill(skillId);
            skill = ItemManager.instance.GetItem(elem.itemID);

            spLogo.spriteName = skill.spriteName;
            spLogo.MakePixelPerfect();
            button.gameObject.SetActive(true);
        }
        else
        {
            //第一次提升骑乘 老鸟不显示
            LTAnimation skillAnima = button.GetComponent<LTAnimation>();
            // While the button's animation is still in Intro, the button stays visible even if the
            // rider is unusable.
            if (skillAnima != null && skillAnima.mStatus == LTAnimation.AnimaStatus.Intro)
            {
                button.gameObject.SetActive(true);
                return;
            }
            button.gameObject.SetActive(false);
        }
    }

    public void SetPet(int petId)
    {
        Reset(petId);
    }

    public void InitIsGuid()
    {
        isGuid = false;
    }

    /// <summary>
    /// Sets guide mode, records a guide run when guiding, and then hands off to Reset(petId).
    /// </summary>
    public void Reset(bool isGuid, int petId)
    {
        this.isGuid = isGuid;
        if (isGuid)
        {
            // guid_rider_times starts at -1, so the first guided run saves 0 and reads -1, which
            // always makes the skill usable; later guided runs need the current rider owned.
            int i = PlayerUtils.GetInt("guid_rider_times", -1);
            PlayerUtils.Save("guid_rider_times", i + 1);

            if (isGuid)
            {
                GameRunUI.instance.mUISkillManager.button.transform.localPosition = new Vector3(-350, 830, 0);
            }

            if (i >= 0 && ItemManager.instance.GetItem(GameDataManager.getCurrentRiderId()).Count <= 0)
            {
                isSkillUseable = false;
            }
            else
            {
                isSkillUseable = true;
            }

            ShowButton(true);
        }
        // The finger hint follows guide mode whether it turns on or off.
        spFinger.gameObject.SetActive(isGuid);

        Reset(petId);
    }

    /// <summary>
    /// A negative petId means the current rider; any other value uses the id given.
    /// </summary>
    public void Reset(int petId = -1)
    {
		bool isNotGetPet = false ;
		if (petId < 0 ) {
			petId = GameDataManager.getCurrentRiderId();
		}else{
			isNotGetPet = true;
		}
        // Ids below 930 hide the button unless guiding, and so does a rider whose useable is not
        // positive. Otherwise the skill icon is set, mirrored to the guide UI when guiding, and
        // the cooldown cleared.
        if (petId < 930 && !isGuid)
        {
            button.gameObject.SetActive(false);
            return;
        }
        //显示技能按钮
        rider = RiderManager.instance.getRider(petId);
        skillId = rider.skillId;
		
		
        SkillV2 elem = SkillConfigManager.getSkill(skillId);
        skill = ItemManager.instance.GetItem(elem.itemID);
		
		if( rider.useable <= 0)
		{
            button.gameObject.SetActive(false);
			return ;
		}

		spLogo.spriteName = skill.spriteName;
		if (isGuid )
        {
            GameRunUI.instance.mGuidUI.spLogo.spriteName = skill.spriteName;
            GameRunUI.instance.mGuidUI.spLogo.MakePixelPerfect();
        }

		// Only cdRemain is cleared; a running isCDing is cleared by Update on its next tick,
		// because cdRemain then drops below zero.
		cdRemain = 0f;
    }

    /// <summary>
    /// Call once per frame with the frame delta. Example: cdTime 10 and cdRemain 4 give a 0.4
    /// overlay; at zero or below, the overlay and the flag clear.
    /// </summary>
    public void Update(float deltaTime)
    {
        if (isCDing)
        {
			cdRemain -= deltaTime;

            if (cdRemain > 0f)
            {
				spCDLogo.fillAmount = cdRemain/cdTime;
            }
            else
            {
                cdRemain = 0f;
                spCDLogo.fillAmount = 0f;
                isCDing = false;
            }
        }

        //推送中坐骑
        if (is_ShowingRiderPush  && LTUIInterface.instance.mInf.IsGameRunState())
        {
            UpdatePetSpeak();
        }
    }

    /// <summary>
    /// 使用技能
    /// </summary>
    public void UseSkill()
    {
        // The click is logged before any check, so blocked presses are recorded too.
        DebugLog.SendButtonLog(ButtonID.ClickRider);

        //坐骑不足或技能不足
        int nCurrentPetId = GameDataManager.getCurrentRiderId();
        // Loads rider, skill and skillId when nothing has cached them yet.
        if (rider == null)
        {
            rider = RiderManager.instance.getRider(nCurrentPetId);
            skillId = rider.skillId;
            SkillV2 elem = SkillConfigManager.getSkill(skillId);
            skill = ItemManager.instance.GetItem(elem.itemID);
        }

        if (!LTUIInterface.instance.IsGameRunState())
        {
            //不是游戏界面不能使用坐骑
            return;
        }

        // The command flag or a bouncing player blocks the mount in every mode.
        if (GameDataManager.getVali(DataController.dataKey_internal_command_id) == 1
            || LTUIInterface.instance.mInf.PlayerIsBounce())
        {
            UIManager.instance.showAlertTip("坐骑暂时不可用");
            return;
        }
        
        // An owned current mount or a usable skill resumes time, clears the guide slow-down and
        // plays the button animation, then goes on to the cooldown check and the skill.
        if (isGuid)
        {
            // Otherwise time stops: an owned mount becomes the stored ride and guide mode ends, or
            // a purchase notice for the rider opens.
            if ((nCurrentPetId > 0 && ItemManager.instance.GetItem(nCurrentPetId).Count > 0) || isSkillUseable)
            {
                Time.timeScale = 1f;
                GameRunUI.instance.mGuidUI.isTimeSlow = false;
				spFinger.gameObject.SetActive(false);
                if (isGuid)
                {
                    PlaySkillButtonAni();
                }
            }
            else
            {
                Time.timeScale = 0f;
                if(ItemManager.instance.GetItem(nCurrentPetId).Count > 0)
                {
                    GameDataManager.setVal(DataController.dataKey_internal_rideIndex_Id, nCurrentPetId);
                    isSkillUseable = true;
                    isGuid = false;
                }
                else
                {
                    PayConfigItem p = PayConfigManager.getPayConfig(rider.unlockPayItemId);
                    string desc = DataController.instance.GetAnnotateText(p);
                    Item riderItem = ItemManager.instance.GetItem(rider.itemId);
                    NoticeUIParam param = NoticeUIParam.CreateParam("希望得到他的帮助吗？", 
                        UIUtil.GetBuyBtnTextNoSpace(), desc, -1f, OnBuySkill);
                    string iconPath = "petegg/rider_" + (riderItem.itemId - 930 + 1);
                    NoticeUI.Show(riderItem.name, iconPath, param);
                }
                // Both non-usable guide branches return here with timeScale still at 0.
                return;
            }
        }

        if (isCDing)
        {
            UIManager.instance.showAlertTip("坐骑正在冷却中！");
            return;
        }
		// UseDriverSkill reports success and writes the cooldown length into cdTime; on success
		// one skill item is recorded as spent and the cooldown starts.
		bool r = LTUIInterface.instance.mInf.UseDriverSkill(skillId, skill.Level,ref cdTime);
		if (r) {
			GameDataManager.addCostItem((ItemID)skill.itemId, 1);

			spLogo.fillAmount = 1f;
			cdRemain = cdTime;
			isCDing = true; 
		} else {
            UIManager.instance.showAlertTip("坐骑暂时不可用！");
        }
    }

    /// <summary>
    /// 播放按钮动画
    /// </summary>
    void PlaySkillButtonAni()
    {
        LTAnimation l = button.GetComponent<LTAnimation>();
        if (l != null && l.mStatus == LTAnimation.AnimaStatus.Looping)
        {
            l.startIntro();
        }
    }

    /// <summary>
    /// 购买技能结果
    /// </summary>
    /// <param name="result"></param>
    public void OnBuySkill(bool result)
    {
        // Notice-button result; force is false, so a money price opens a purchase UI.
        OnBuySkill(result, false);
    }


    /// <summary>
    /// Result callback of the purchase UIs; force true lets the money-priced branch grant the mount
    /// without opening another purchase.
    /// </summary>
    public void OnBuySkillResult(bool result, int param1, int param2)
    {
        OnBuySkill(result, true);
    }
    /// <summary>
    /// Tries payments in order: fragments, then coin, then diamond, jumping to the UseSkill label
    /// as soon as UseItem accepts one. If none is accepted, a money price with force grants the
    /// mount, and otherwise a purchase UI opens whose result comes back through OnBuySkillResult.
    /// </summary>
    public void OnBuySkill(bool result, bool force)
    {
        bool canUseRider = false;
        Rider rider = null;
        // A pushed mount takes priority over the current rider.
        if (m_PushRider != null)
        {
            rider = m_PushRider;
        }
        else
        {
            rider = RiderManager.instance.getRider(GameDataManager.getCurrentRiderId());
        }
        PayConfigItem p = PayConfigManager.getPayConfig(rider.unlockPayItemId);
        if (result)
        {
            int level = GameDataManager.getVali(DataController.dataKey_gameModelTimes);
            LogSender.SaveIntentPayInfo(PayReason.BuyRider, rider.itemId, 1, -1, PayPos.Pos_InGameBuyContinue, "gamelevel = " + level);

            if (p.buyInFragmentId > 0 && p.priceInFragment > 0)
            {
                MusicManager.instance.PlayBGM();
                if (ItemManager.instance.UseItem(p.buyInFragmentId, p.priceInFragment))
                {
                    canUseRider = true;
                    goto UseSkill;
                }
            }

            // buyType stays 0 when neither a coin nor a diamond price is set, and the spend below
            // is then skipped.
            ItemID buyType = 0;
            int buyAmount = 0;
            if (p.priceInCoin > 0)
            {
                buyType = ItemID.COIN;
                buyAmount = p.priceInCoin;
            }
            else if (p.priceInDiamond > 0)
            {
                buyType = ItemID.DIAMOND;
                buyAmount = p.priceInDiamond;
            }
            if (buyType > 0)
            {
                if (ItemManager.instance.UseItem(buyType, buyAmount))
                {
                    canUseRider = true;
                    goto UseSkill;
                }
            }
           
            // The money purchase passes the coin or diamond type picked above, which is 0 when
            // neither price is set.
            if (p.priceInMoney > 0)
            {                
                if (force)
                {
                    canUseRider = true;
                    goto UseSkill;
                } 
                
                if(DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show(buyType, 1, OnBuySkillResult);
                }
                else
                {
                    PaymentManager.instance.StartBuyItem((int)PayItemId.RIDER_IN_RANDOM, (int)buyType,1,  OnBuySkillResult);
                }
            }
            else
            {
                // Without a money price, the purchase UI opens for buyType with amount
                // priceInLess.
                if(DataController.instance.IsUseNewUISystem())
                {
                    NewPaySystemUI.Show(buyType, p.priceInLess, OnBuySkillResult);
                }
                else
                {
                    PaymentManager.instance.StartBuyItem((int)PayItemId.RIDER_IN_RANDOM, (int)buyType, p.priceInLess, OnBuySkillResult);
                }
            }
            // Returns here while a purchase UI is open; its result comes back through
            // OnBuySkillResult.
            return;
        // Grants the mount and a skill item, makes the mount the current and stored ride, clears
        // the guide slow-down, hides both buttons, swaps the rider in the game and rebuilds the
        // button with guide mode off.
        UseSkill:
            if (canUseRider)
            {
                MusicManager.instance.PlayBGM();
                LTUIInterface.instance.ResumeGame();
                ItemManager.instance.AddItem(rider.itemId, 1);
                // skill is the field last set by Reset, UseSkill or a push click, not taken from
                // the bought rider.
                ItemManager.instance.AddItem(skill.itemId, 1);
                RiderManager.instance.curRiderId = rider.itemId;
                GameDataManager.setVal(DataController.dataKey_internal_rideIndex_Id, rider.itemId);
                GameRunUI.instance.mGuidUI.isTimeSlow = false;
				button.gameObject.SetActive(false);
                HidePushBtn();

                LTUIInterface.instance.ChangeRiderInGame();
                Reset(false, rider.itemId);
                // On the first counted run the newly bought mount is used right away.
                if (GameDataManager.getVali(DataController.dataKey_gameModelTimes) == 1)
                {
                    UseSkill();
                }
            }
        }
        else
        {
            // A declined purchase resumes the run and, in guide mode, replays the button
            // animation.
            Time.timeScale = 1f;
            GameRunUI.instance.mGuidUI.isTimeSlow = false;
            LTUIInterface.instance.ResumeGame();
            if (isGuid)
            {
                PlaySkillButtonAni();
            }
        }
    }
}
