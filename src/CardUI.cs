/*
 * Runs the card-flip reward page. Show opens the panel, and RefreshPage picks a push pet or rider,
 * sets the buy-all price and turns every card face down. Clicking a card draws a reward for it
 * and, for a normal card, binds the other face-down cards to distinct draws, with one replaced by
 * the push item when there is one. ShowCard flips and grants the clicked card, then flips the rest
 * without granting them, apart from an automatic VIP card reward. Shared counters and lists
 * (animationCount, showItems, getItems, addCount, canBack) gate clicks, the back button and
 * closing, and CollectionAll charges once to grant every unclaimed card.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardUI : MonoBehaviour 
{
	const string Name = "CardUI";
    public List<CardItemUI> cards = null;
    public GameObject rlButton;
	public GameObject rlVIP;
	public UISprite spVipRewardLogo;
	public UILabel labVipRewardPrice;
	public UISprite spRewardLogo;
	public UILabel labDiamond;
	public UILabel labRealPrice;
	public LUIGuidItemUI mBtnStartGuidStep;

    /// <summary>
    /// Set false by RefreshPage and true once a reward is granted or every revealable card is
    /// shown; OnClose refuses to close while it is false.
    /// </summary>
    bool canBack = true;

	public Vector3 rlButtonSingle = new Vector3(0f, 280f, 0f);
	public Vector3 rlButtonDouble = new Vector3(0f, 210f, 0f);
	/// <summary>
	/// Buy-all price used when no push item is active, paid with (ItemID)1.
	/// </summary>
	public int collectionAllCost = 50;

	public static CardUI instance;

	public float timeToDelay = 0.5f;
	public bool showVipAtEnd = false;
    private LevelResultShowType mType = LevelResultShowType.V2;

    /// <summary>
    /// These entries are not in CardManager's list, so they appear only when OnClickItem swaps the
    /// current one into the deal.
    /// </summary>
    public List<CardItem> m_PushCardItemList = new List<CardItem>() {  new CardItem(100, 930, 1, 0.0f)   ,   // 龙骑士
                                                                       new CardItem(101, 35, 1, 0.0f)   ,   // 飞行宝宝
                                                                       new CardItem(102, 33, 1, 0.0f)   ,   // 飞行兔子皮皮
                                                                       new CardItem(103, 932, 1, 0.0f)  ,   // 圣灵骑士
                                                                       new CardItem(104, 34, 1, 0.0f)   ,   // 精灵结绳
                                                                       new CardItem(105, 933, 1, 0.0f)  ,   // 黑暗圣女
                                                                       new CardItem(106, 32, 1, 0.0f)   ,   // 机械鲤鱼
                                                                       new CardItem(107, 931, 1, 0.0f)  ,   // 东方法师
                                                                       new CardItem(108, 31, 1, 0.0f)   };  // 淘气星星
    private CardItem m_PushCardItem = null;
    public bool is_FirstLevel = false;
    public int m_ClickCardId = -1;
    public bool is_CollectionAll = false;
    /// <summary>
    /// PushIds, PushCosts and PushRealCosts are parallel lists read at cur_PushNum, and
    /// m_PushCardItemList is read at the same index, so all four must keep the same order.
    /// </summary>
    public List<int> PushIds = new List<int>();
    public List<int> PushCosts = new List<int>();
    public List<int> PushRealCosts = new List<int>();
    public int m_PushId = -1;
    public UILabel m_BuyBtnLabel;
    private int cur_PushNum = -1;
    private int m_NotShowFragmentId = -1;

    Item vipRewardItem;
    /// <summary>
    /// getItems holds the bindIndex of granted cards. showItems holds the CardItem ids already on a
    /// face and is passed as exclusions, so the other cards are dealt distinct rewards.
    /// </summary>
    List<int> getItems = new List<int>();
    List<int> showItems = new List<int>();
    bool hasGetVipReward = false;
    /// <summary>
    /// Grants this round; reaching 10 triggers OnClose.
    /// </summary>
    int addCount = 0;

    [ContextMenu("测试")]
    public void Test()
    {
        RefreshPage();
    }

	void Awake()
	{
		// The static instance is used by the static Show and by each CardItemUI click.
		instance = this;

		// The guide button appears only on the first visit to this page, and only when the level
		// controller asks for guide progress.
		if(GameUtil.isFirstEnterPage(Name))
		{
			if (ModelLevelUIController.ModelLevelImpl.ShowGuidProgress())
			{
				mBtnStartGuidStep.Show();
				mBtnStartGuidStep.spShader.gameObject.SetActive(false);
			}
		}

		GameUtil.SaveEnterPage(Name);
	}

	/// <summary>
	/// By default the panel sits 500 above the current top panel. Initilize runs before ShowPage so
	/// that draws have cards to pick from.
	/// </summary>
	public static void Show(CallBack_Void_B callback, int _levelId, int depth = -1)
	{
		if(depth < 0)
		{
            depth = UIManager.instance.GetTopPanelZ() + 500;
		}

		CardManager.Initilize();

		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(callback, _levelId);
	}

    private CallBack_Void_B mCallback = null;
	void ShowPage(CallBack_Void_B callback, int _levelId)
	{
        is_CollectionAll = false;
        mCallback = callback;

        RefreshPage();
	}

    void RefreshPage()
    {
        m_BuyBtnLabel.text = ModelLevelUIController.ModelLevelImpl.GetBuyBtnTextNoSpace() + "全部";
        string labPrice = "实际价值：";

        addCount = 0;
        animationCount = 0;

		ModelLeveLDebugLog.SendPageLog(ModelLevelPageID.翻牌界面);

		getItems.Clear();
		showItems.Clear();
		hasGetVipReward = false;
		canBack = false;

        // Must run before the push-dependent lines below, because it sets m_PushId and
        // cur_PushNum.
        LoopPetOrRider();
        if (m_PushId != -1)
        {
            m_NotShowFragmentId = ModelLevelUIController.ModelLevelImpl.CheckNotShowFragmentId(m_PushCardItemList[cur_PushNum].itemId);
        }
        if (labDiamond != null)
        {
            if (m_PushId != -1)
            { 
                // Push costs above 10000 show the gold sprite and are paid with (ItemID)2 in
                // CollectionAll; lower costs show the diamond sprite and use (ItemID)1. For
                // example, 20000 goes the gold way and 60 the diamond way.
                if(PushCosts[cur_PushNum] > 10000)
                {
                    spRewardLogo.spriteName = "tongyong_jingbi";
                    labPrice = labPrice + PushRealCosts[cur_PushNum] + "金币";
                }
                else
                {
                    spRewardLogo.spriteName = "tongyong_zuanshi";
                    labPrice = labPrice + PushRealCosts[cur_PushNum] + "钻石";
                }
                labDiamond.text = "x" + PushCosts[cur_PushNum];
            }
            else
            {
                labDiamond.text = "x" + collectionAllCost;
                labPrice = labPrice + "88钻石";
            }
        }
		if(labRealPrice != null)
		{
			labRealPrice.text = labPrice;
			// Stays hidden until the first ShowCard makes it visible.
			labRealPrice.gameObject.SetActive(false);
		}

        // V3 shows the VIP reward panel and makes every card non-VIP; V2 hides that panel and
        // keeps each card's own VIP flag.
        mType = ModelLevelUIController.ModelLevelImpl.GetRewardShowType(LevelResultShowType.V2);
		TryShowVip();
        int cardCount = cards.Count;
        for (int i = 0; i < cardCount; ++i)
        {
			CardItemUI card = cards[i];
			card.bindIndex = i;
			// Has to come before Reset, which reads isVipItem to choose the back texture and the
			// VIP flag.
			if(mType == LevelResultShowType.V3)
			{
				card.isVipItem = false;
			}
			card.Reset();            
        }
    }

	void TryShowVip()
	{
		switch(mType)
		{
			case LevelResultShowType.V2:
				rlVIP.gameObject.SetActive(false);
				rlButton.transform.localPosition = rlButtonSingle;
				rlButton.SetActive(false);
				break;
			case LevelResultShowType.V3:
				rlVIP.gameObject.SetActive(true);
				rlButton.transform.localPosition = rlButtonDouble;
				rlButton.SetActive(false);

				vipRewardItem = ModelLevelUIController.ModelLevelImpl.GetCardVipReward();
                if (vipRewardItem != null)
                {
                    spVipRewardLogo.spriteName = vipRewardItem.spriteName;
                    labVipRewardPrice.text = "x" + vipRewardItem.Count;
                }
				break;
		}
	}

    int animationCount = 0;

	public void OnClickItem(CardItemUI card)
	{
        // No click is taken while any flip started here is still running.
        if (animationCount > 0)
        {
            return;
        }

		mBtnStartGuidStep.Hide();
        CardItem randomItem = CardManager.GetRandomCard(m_NotShowFragmentId);
        card.Bind(randomItem, true);
        if (!showItems.Contains(randomItem.id))
        {
            showItems.Add(randomItem.id);
        }

		// Only a normal card deals rewards to the other cards; a VIP card just flips.
		if (!card.isVipItem) 
        {
            m_ClickCardId = card.bindIndex;
            // Asks for one draw per card whose id is not yet shown. For example, with 6 cards on
            // the first click, showItems holds 1 id, so 5 draws fill the 5 other cards in order.
            List<CardItem> randoms = CardManager.GetRandomCard(cards.Count - showItems.Count, showItems, m_NotShowFragmentId);
            if (m_PushId != -1)
            {
                int resCount = randoms.Count;
                // One drawn entry is replaced by the push item, which gets a new item from its
                // itemId and count each time.
                int randomIndex = Random.Range(0, resCount - 1);
                m_PushCardItem = m_PushCardItemList[cur_PushNum];
                m_PushCardItem.item = ItemManager.instance.CloneItem(m_PushCardItemList[cur_PushNum].itemId, m_PushCardItemList[cur_PushNum].count);
                randoms[randomIndex] = m_PushCardItem;
            }
			int count = cards.Count;
			int index = 0;
			for(int i = 0; i < count; ++i)
			{
				CardItemUI cell = cards[i];
				// The clicked card and any card already revealed keep their rewards, so the draws
				// fill only the remaining cells.
				if(cell == card || cell.isShowContent)
				{
					continue;
				}
				CardItem randomItem2 = randoms[index++];
				cell.Bind(randomItem2, true);
			}
		}
		ShowCard(card, true);
	}

    /// <summary>
    /// Scans PushIds from just after the saved index to the end, then from the start, for the first
    /// item the player has none of, and saves that index so the next visit starts after it. For
    /// example, with 4 ids, a saved index of 1 and counts 0, 2, 1, 0, it picks index 3; the next
    /// scan finds nothing after 3 and picks 0. It returns -1 when every item is owned.
    /// </summary>
    int LoopPetOrRider()
    {
        int currentPush = PlayerUtils.GetInt("GAME_RESULT_CARD_PUSH", -1);
        int num = PushIds.Count;
        for (int i = currentPush + 1; i < num; i++)
        {
            Item item = ItemManager.instance.GetItem(PushIds[i]);
            if (item.Count <= 0)
            {
                PlayerUtils.Save("GAME_RESULT_CARD_PUSH", i);
                m_PushId = PushIds[i];
                cur_PushNum = i;
                return m_PushId;
            }
        }

        for (int i = 0; i <= currentPush; i++)
        {
            Item item = ItemManager.instance.GetItem(PushIds[i]);
            if (item.Count <= 0)
            {
                PlayerUtils.Save("GAME_RESULT_CARD_PUSH", i);
                m_PushId = PushIds[i];
                cur_PushNum = i;
                return m_PushId;
            }
        }
        m_PushId = -1;
        return -1;
    }

	void ShowCard(CardItemUI card, bool giveReward)
	{
		// Raised once for each flip started and lowered when that flip's second half event
		// arrives.
		animationCount ++;
        card.Show(delegate(bool result)
		{
			// On the first half event the content face is shown, highlighted only when this card
			// gives a reward.
			if(!result)
			{
				card.ShowContent(giveReward);
				return;
			}

            if (!showItems.Contains(card.bindCard.id))
            {
                showItems.Add(card.bindCard.id);
            }

			if(giveReward)
			{
				card.GiveReward(true);
				addCount ++;
                AldeniaManager.instance.logSender.SendCollectInfo(card.bindCard.item, 14);

				if(!getItems.Contains(card.bindIndex))
				{
					getItems.Add(card.bindIndex);
				}

				if(card.isVipItem)
				{
					hasGetVipReward = true;
				}
				
				canBack = true;

				// canBack was set just above, so reaching 10 grants closes the page at once.
				if (addCount >= 10)
				{
					OnClose();
				}
			}

			// A VIP card's reveal does not start flips of the other cards.
			if(card.isVipItem)
			{
				animationCount --;
				return;
			}

			int cardCount = cards.Count;
			for(int i = 0; i < cardCount; ++i)
			{
				CardItemUI cardItem = cards[i];
				if(cardItem == card || cardItem.isShowContent)
				{
					continue;
				}
				
				// A VIP card stays face down for a player without VIP unless showVipAtEnd is set.
				if(cardItem.isVipItem && !VIPManager.HasVip() && !showVipAtEnd)
				{
					continue;
				}
				
				animationCount ++;
				cardItem.Show(delegate(bool result2) 
				{
					if(!result2)
					{
						// A VIP card held by a VIP player is rebound to a fresh weighted draw and
						// granted, once per round. The old id is removed from showItems first, and
						// the new one is added below.
						if(cardItem.isVipItem && VIPManager.HasVip() && !hasGetVipReward)
						{
                            showItems.Remove(cardItem.bindCard.id);
                            CardItem randomItem = CardManager.GetRandomCard(m_NotShowFragmentId);
                            cardItem.Bind(randomItem, true);
							cardItem.GiveReward(true);
							addCount ++;
                            AldeniaManager.instance.logSender.SendCollectInfo(cardItem.bindCard.item, 14);

							if(!getItems.Contains(cardItem.bindIndex))
							{
								getItems.Add(cardItem.bindIndex);
							}
							
							hasGetVipReward = true;
							
							cardItem.ShowContent(true);

							if (addCount >= 10)
							{
								OnClose();
							}
						}
						else
						{
							cardItem.ShowContent(false);
						}

                        if (!showItems.Contains(cardItem.bindCard.id))
                        {
                            showItems.Add(cardItem.bindCard.id);
                        }

						// 判断是否可用返回
						bool isShowNeedBackButton = true;
						int cardCountChild = cards.Count;
						for(int j = 0; j < cardCountChild; ++j)
						{
							// Cards still face down count as done only when, in V2, they are VIP
							// cards held back from a player without VIP.
							if(!cards[j].isShowContent && !(mType == LevelResultShowType.V2 && cards[j].isVipItem && !VIPManager.HasVip() && !showVipAtEnd))
							{
								isShowNeedBackButton = false;
								break;
							}
						}
						if(isShowNeedBackButton)
						{
							rlButton.SetActive(true);
							canBack = true;
						}

						// Once every card has been granted there is nothing left to buy, so the
						// buy-all button is hidden.
						if(getItems.Count == cards.Count)
						{
							rlButton.SetActive(false);
						}
					}
					else
					{
						// The second half event of each cascaded card releases its share of
						// animationCount.
						animationCount --;
					}
				}, timeToDelay);
			}

			// The clicked card's own count is released only after it has started the others, so
			// the count stays above zero until all of them finish.
			animationCount --;
		});
		// Shows the real-value label, which RefreshPage hid.
		labRealPrice.gameObject.SetActive(true);
	}

	/// <summary>
	/// With VIP, grants the configured VIP reward, or else 1000 of (ItemID)2, and hides the panel.
	/// Without VIP, it opens a purchase whose success calls OnVIP again.
	/// </summary>
	public void OnVIP()
	{
		ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.VIP卡牌);
		LogSender.SaveIntentPayInfo(PayReason.VIPCARD, PaymentManager.vip, VIPManager.getVipLevel() + 1, -1, PayPos.Card, "");
		if(VIPManager.HasVip())
		{
            if (vipRewardItem != null)
            {
                ItemManager.instance.AddItem(vipRewardItem.itemId, vipRewardItem.Count);
                UIManager.instance.showAlertTip("获取 " + vipRewardItem.Count + " " + vipRewardItem.name);
                ++addCount;
            }
            else
            {
                ItemManager.instance.AddItem((ItemID)2, 1000);
				UIManager.instance.showAlertTip("获取 1000 金币");
            }

			rlVIP.SetActive(false);
			return;
		}
		else
		{
			NoticeBuyVip(OnBuyVipResult);
		}
	}

	CallBack_Void_BII noticeCallback;
	/// <summary>
	/// Stores the callback for NoticeResult's PaymentManager path and opens the new purchase UI at
	/// the current VIP level.
	/// </summary>
	void NoticeBuyVip(CallBack_Void_BII callback)
	{
		noticeCallback = callback;
        VIPManager.mInf.ShowNewUISystem((ItemID)VIPManager.vip, VIPManager.getVipLevel(), OnBuyVipResult);
	}
	
	void NoticeResult(bool result)
	{
		if(result)
		{
			if(VIPManager.mInf.IsNeedShowNewUISystem())
			{
				VIPManager.mInf.ShowNewUISystem((ItemID)VIPManager.vip, VIPManager.getVipLevel() + 1, OnBuyVipResult);
			}
			else
            	PaymentManager.instance.StartBuyItem(500, PaymentManager.vip, VIPManager.getVipLevel() + 1, noticeCallback);
		}
	}

	void OnBuyVipResult(bool result, int param1, int parma2)
	{
		if(result)
		{
			OnVIP();
		}
	}

    /// <summary>
    /// Once a charge succeeds, is_CollectionAll blocks a second one; ShowPage clears it.
    /// </summary>
    public void CollectionAll()
    {
        if (is_CollectionAll)
        {
            return;
        }
		bool costResult = false;
		ModelLeveLDebugLog.SendButtonLog(ModelLevelButtonID.领取全部按钮);
		LogSender.SaveIntentPayInfo(PayReason.VIPCARD, -3, -1, -1, PayPos.Card, "");

        if (m_PushId != -1)
        {
            if (PushCosts[cur_PushNum] > 10000)
            {
                costResult = ItemManager.instance.UseItem((ItemID)2, PushCosts[cur_PushNum]);
            }
            else
            {
                costResult = ItemManager.instance.UseItem((ItemID)1, PushCosts[cur_PushNum]);
            }
        }
        else
        {
            costResult = ItemManager.instance.UseItem((ItemID)1, collectionAllCost);
        }

		if(costResult)
		{
			is_CollectionAll = true;
			int cardCount = cards.Count;
			string results = "";
			
			List<Item> rewards = new List<Item>();
			for(int i = 0; i < cardCount; ++i)
			{
				CardItemUI card = cards[i];
				if(!getItems.Contains(card.bindIndex))
				{
					// VIP cards are skipped for players without VIP, and they are neither charged
					// nor revealed.
					if(card.isVipItem && !VIPManager.HasVip())
					{
						continue;
					}

					Item rewardItem = card.bindCard.item;
					// Tips are turned off so that one combined tip lists every grant.
					card.GiveReward(false);
					card.ShowContent(true);
					addCount ++;
					rewards.Add(rewardItem);
					results += rewardItem.name + " x " + rewardItem.Count + "\n";
				}
			}

			if(rewards.Count > 0)
			{
                AldeniaManager.instance.logSender.SendCollectInfo(rewards, 14);
			}

			if(!string.IsNullOrEmpty(results))
			{
				UIManager.instance.showAlertTip("获得" + results);
			}
			
			rlButton.SetActive(false);
		}
		else
		{
            // If the charge fails, offers a top-up picked by cost: above 10000 offers 50000 of
            // (ItemID)2, 70 or less offers 70 of (ItemID)1, and anything else offers 140. For
            // example, the default 50 offers 70. A successful purchase calls CollectionAll again
            // through OnBuyResult.
            int cost = m_PushId != -1 ? PushCosts[cur_PushNum] : collectionAllCost;
            if (cost > 10000)
            {
                if(VIPManager.mInf.IsNeedShowNewUISystem())
                {
                    VIPManager.mInf.ShowNewUISystem((ItemID)2, 50000, OnBuyResult);
                    return;
                }
                PaymentManager.instance.StartBuyItem(500, 2, 50000, OnBuyResult);
            }
            else if(cost <= 70)
            {
			    if(VIPManager.mInf.IsNeedShowNewUISystem())
			    {
                	VIPManager.mInf.ShowNewUISystem((ItemID)1, 70, OnBuyResult);
                	return;
            	}
                PaymentManager.instance.StartBuyItem(500, 1, 70, OnBuyResult);
            }
            else
            {
				if(VIPManager.mInf.IsNeedShowNewUISystem())
				{
                	VIPManager.mInf.ShowNewUISystem((ItemID)1, 140, OnBuyResult);
                	return;
            	}
                PaymentManager.instance.StartBuyItem(500, 1, 140, OnBuyResult);
            }
		}
	}

	void OnBuyResult(bool reuslt, int param1, int param2)
	{
		if(reuslt)
		{
			CollectionAll();
		}
	}

	public void OnClose()
	{
		// Until a reward is granted, closing only shows a tip asking the player to claim one.
		if(!canBack)
		{
			UIManager.instance.showAlertTip("请点击并领取过关奖励！");
		}
		else
		{
			// While the guide button is showing, closing is ignored.
			if (mBtnStartGuidStep != null && mBtnStartGuidStep.isShow())
			{
				return;
			}
			// 背面朝上
			int cardCount = cards.Count;
			// Cards are reset before the callback runs and the panel hides, so the next visit
			// starts face down.
			for(int i = 0; i < cardCount; ++i)
			{
				CardItemUI card = cards[i];
				card.Reset();
			}

            if (mCallback != null)
            {
                mCallback(true);
            }
			UIManager.instance.HidePanel(Name);
		}
	}
}
