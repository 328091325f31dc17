/*
 * Mode-selection panel that starts fly, endless, 话费赛, 红包赛 or competition play for a role. Show
 * raises it 1000 above the top panel's z. ShowPage subscribes to wallet changes, lays out the rows
 * and clears stale entry records. Each gated mode allows m_FreeNums free entries per day, counted
 * per button string. Past that, BuyNums spends the m_Price item or opens a payment flow and halts
 * the click. A stored per-mode record (1 after a free entry, 2 after a purchase) skips the charge
 * while it is positive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ModelChoosePanel : MonoBehaviour
{
	public const string Name = "ModelChoosePanel";
	public static ModelChoosePanel instance;

	public int m_DailyFreeNums = 2;
	/// <summary>
	/// Indexed by the _id passed to the click handlers. Each entry's m_Price must have the form
	/// itemId_count, because ReFresh and BuyNums split it on '_' and parse both parts.
	/// </summary>
	public List<ModelChooseItem> m_Conditions = new List<ModelChooseItem>();

	public UILabel m_LabCoin;
	public UILabel m_LabDiamond;

	public GameObject m_Competition;
	/// <summary>
	/// Laid out in order under m_Grid, each row m_Distance below the previous one, after
	/// m_Competition when that is shown.
	/// </summary>
	public GameObject[] m_Contents;

	public float m_Distance;
	public Transform m_Grid;

	void Awake()
	{
		instance = this;
	}

	public static void Show(int _roleId)
	{
		// The panel's z is set 1000 above the current top panel's. ShowPage then runs through
		// instance, which Awake must already have set.
		int z = UIManager.instance.GetTopPanelZ() + 1000;
		UIManager.instance.ShowPanel(Name , z);
		instance.ShowPage(_roleId);
	}

	private int _ConditionId = -1;

	int m_RoleId;

	public void ShowPage(int _roleId)
	{
		m_RoleId = _roleId;
		// This listener stays registered until OnClose removes it.
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChnaged);
		ShowCoinAndDiamond();
		ReFresh();
		ClearRecord();//清除已点击的按钮记录
	}

	//查附身狂魔
	int CheckRoleIsBuy(int _roleId)
	{
		Item item = ItemManager.instance.GetItem(_roleId);
		// Returns the requested role's id if it is owned; otherwise it falls back to the current
		// role id from GameDataManager.
		if(item.Count > 0)
		{
			return item.itemId;
		}
		else
		{
			return GameDataManager.getCurrentRoleId();
		}
	}

	//界面刷新
	void ReFresh()
	{
		int _count = m_Conditions.Count;
		int _lenght = m_Contents.Length;
		int _frees;
		string[] _prices;
		Item _item;
		int _localPos = 0;
		int _record = 0;

		// When shown, the competition row takes slot 0 and pushes every content row down one
		// m_Distance. With m_Distance 120, rows sit at 0, -120 and so on without it, or at -120,
		// -240 and so on with it.
		if(DataController.instance.GetShowActivityBtn())
		{
			m_Competition.SetActive(true);
			m_Competition.transform.parent = m_Grid;
			m_Competition.transform.localPosition = Vector3.zero;
			_localPos += 1;
		}
		else
		{
			m_Competition.SetActive(false);
		}

		for(int i = 0; i < _lenght; i++)
		{
			m_Contents[i].SetActive(true);
			m_Contents[i].transform.parent = m_Grid;
			m_Contents[i].transform.localPosition = new Vector3(0 , -m_Distance * _localPos , 0);
			_localPos += 1;
		}

		for(int i = 0; i < _count; i++)
		{
			// Today's remaining free entries. GetDayData returns 0 on a new day, so this resets to
			// m_FreeNums.
			_frees = m_Conditions[i].m_FreeNums - GetDayData(m_Conditions[i].m_BunttonStr);
			_record = GetRecord((ModelChoose)m_Conditions[i].m_ModelChoose);
			// A positive record means entry is already covered. Record 1 shows the free count plus
			// one, giving back the use taken on entry: with FreeNums 2 and one use today, it shows
			// 2. Record 2 hides the label.
			if(_record > 0)
			{
				m_Conditions[i].m_PriceContent.SetActive(false);
				if(_record == 1)
				{
					m_Conditions[i].m_FreeNumsLab.text = "今日免费次数：" + (m_Conditions[i].m_FreeNums - GetDayData(m_Conditions[i].m_BunttonStr) + _record).ToString();
					m_Conditions[i].m_FreeNumsLab.gameObject.SetActive(true);
				}
				else if(_record == 2)
				{
					m_Conditions[i].m_FreeNumsLab.gameObject.SetActive(false);
				}
			}
			else
			{
				if(_frees > 0)
				{
					m_Conditions[i].m_FreeNumsLab.text = "今日免费次数：" + (m_Conditions[i].m_FreeNums - GetDayData(m_Conditions[i].m_BunttonStr)).ToString();
					m_Conditions[i].m_FreeNumsLab.gameObject.SetActive(true);
					m_Conditions[i].m_PriceContent.SetActive(false);
				}
				else
				{
					m_Conditions[i].m_FreeNumsLab.gameObject.SetActive(false);
					// Past the free limit, the sprite comes from the item id before '_' and the
					// label from the count after it. For example, "3_50" shows item 3's sprite and
					// "x50".
					_prices = m_Conditions[i].m_Price.Split('_');
					_item = ItemManager.instance.GetItem(int.Parse(_prices[0]));
					m_Conditions[i].m_PriceSp.spriteName = _item.spriteName;
					m_Conditions[i].m_PriceLab.text = "x" + _prices[1];
					m_Conditions[i].m_PriceContent.SetActive(true);
				}
			}
		}
	}


	//刷新钱包
	void ShowCoinAndDiamond()
	{
		m_LabCoin.text    = ItemManager.instance.GetItem(ItemID.金币).Count.ToString();
		m_LabDiamond.text = ItemManager.instance.GetItem(ItemID.钻石).Count.ToString();
	}

	//钱包事件监听
	public void OnItemCountChnaged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
		ItemID id = e.itemId;
		// Only coin and diamond changes redraw the wallet.
		if(id == ItemID.金币 || id == ItemID.钻石)
		{
			//刷新钱包
			ShowCoinAndDiamond();
		}
	}

	//钱包
	public void ShowShop()
	{
		StoreUI.Show();
	}

	#region 模式进入按钮
	/// <summary>
	/// 飞行模式的按钮
	/// </summary>
	public void OnClickFlyBtn(int _id)
	{
		// Charges only when no positive record exists. Beyond today's free count, BuyNums must
		// succeed or the click ends here; otherwise the day counter is incremented and saved.
		if(GetRecord(ModelChoose.飞行模式) <= 0)
		{
			int _day = GetDayData(m_Conditions[_id].m_BunttonStr);
			if(_day >= m_Conditions[_id].m_FreeNums)
			{
				if(BuyNums(_id) == false)
				{
					return;
				}
				else//N次购买
				{
					SetRecord(ModelChoose.飞行模式 , 2);
				}
			}
			else//按免费处理
			{
				// For example, with FreeNums 2 and one use today, _day becomes 2 and is saved, and
				// the label is left unchanged because 2 - 2 is 0.
				_day++;
				SaveDayData(m_Conditions[_id].m_BunttonStr , _day);
				if(m_Conditions[_id].m_FreeNums - _day > 0)
				{
					m_Conditions[_id].m_FreeNumsLab.text = "今日免费次数：" + (m_Conditions[_id].m_FreeNums - _day).ToString();
				}
				SetRecord(ModelChoose.飞行模式 , 1);
			}
		}
		AldeniaManager.instance.logSender.SendPageLog(false, "游戏模式选择界面", "飞行模式按钮", "");
		OnClose();
		if(UIChoosePanel.instance != null)
		{
			UIChoosePanel.Hide(true);
			MusicManager.instance.PauseBGM();
		}
		DataController.instance.SaveGameData(CheckRoleIsBuy(m_RoleId));
		//不管是否需要购买武器，第二次都进入到正常的结算界面
		GameDataManager.setVal(G_DataType.FlyPushStatus, 5);
		UIWeaponPanel.Show(WeaponFrom.选人界面, WeaponManager.instance.CurrentWeaponId, null, 1500, true);
	}

	/// <summary>
	/// 无尽模式的按钮
	/// </summary>
	public void OnClickEndLess()
	{
		AldeniaManager.instance.logSender.SendPageLog(false, "游戏模式选择界面", "无尽模式按钮", "");
		// Endless has no free-count or purchase gate and starts at once; its record is zeroed
		// afterwards.
		OnClose();
		DataController.instance.SaveGameData(CheckRoleIsBuy(m_RoleId));
		ModelLevelUIController.ModelLevelImpl.EndEndless(GameModel.Endless);
		UIChoosePanel.Hide(true);
		SetRecord(ModelChoose.无尽模式, 0);
	}

	/// <summary>
	/// 话费赛模式的按钮
	/// </summary>
	public void OnClickTelCharge(int _id)
	{
		// Same free-or-buy gate as the fly button, but the game starts only in OnTelCallBack,
		// which also zeroes this record.
		if(GetRecord(ModelChoose.话费赛) <= 0)
		{
			int _day = GetDayData(m_Conditions[_id].m_BunttonStr);
			if(_day >= m_Conditions[_id].m_FreeNums)
			{
				if(BuyNums(_id) == false)
				{
					return;
				}
				else//N次购买
				{
					SetRecord(ModelChoose.话费赛 , 2);
				}
			}
			else//按免费处理
			{
				_day++;
				SaveDayData(m_Conditions[_id].m_BunttonStr , _day);
				if(m_Conditions[_id].m_FreeNums - _day > 0)
				{
					m_Conditions[_id].m_FreeNumsLab.text = "今日免费次数：" + (m_Conditions[_id].m_FreeNums - _day).ToString();
				}
				SetRecord(ModelChoose.话费赛, 1);
			}
		}
		AldeniaManager.instance.logSender.SendPageLog(false, "游戏模式选择界面", "话费赛模式按钮", "");
		OnClose();
		UITelChargeDescPanel.Show(EnterActivityListFrom.选人界面, false, OnTelCallBack, -100);
	}
	void OnTelCallBack(bool result)
	{
		if(result)
		{
			if(UIChoosePanel.instance != null)
			{
				UIChoosePanel.Hide(true);
				MusicManager.instance.PauseBGM();
			}
			DataController.instance.SaveGameData(CheckRoleIsBuy(m_RoleId));
			LTUIInterface.instance.GotoGameScene();
			SetRecord(ModelChoose.话费赛, 0);
		}
	}

	/// <summary>
	/// 红包赛模式的按钮
	/// </summary>
	public void OnClickRedPaper(int _id)
	{
		// Same gate again. On a true result, RedPaperCallBack only hides the choose panel.
		if(GetRecord(ModelChoose.红包赛) <= 0)
		{
			int _day = GetDayData(m_Conditions[_id].m_BunttonStr);
			if(_day >= m_Conditions[_id].m_FreeNums)
			{
				if(BuyNums(_id) == false)
				{
					return;
				}
				else//N次购买
				{
					SetRecord(ModelChoose.红包赛 , 2);
				}
			}
			else//按免费处理
			{
				_day++;
				SaveDayData(m_Conditions[_id].m_BunttonStr , _day);
				if(m_Conditions[_id].m_FreeNums - _day > 0)
				{
					m_Conditions[_id].m_FreeNumsLab.text = "今日免费次数：" + (m_Conditions[_id].m_FreeNums - _day).ToString();
				}
				SetRecord(ModelChoose.红包赛, 1);
			}
		}
		AldeniaManager.instance.logSender.SendPageLog(false, "游戏模式选择界面", "红包赛模式按钮", "");
		OnClose();
		UIRedPaperPanel.Show(EnterActivityListFrom.选人界面, RedPaperCallBack, -100);
	}
	void RedPaperCallBack(bool result)
	{
		if(result)
		{
			UIChoosePanel.Hide(true);
		}
	}

	/// <summary>
	/// 争霸赛模式的按钮
	/// </summary>
	public void OnCompetition()
	{
		OnClose();
		// OnClose runs before the unlock check, so the panel closes even when the locked tip
		// appears. The unlock compares the 初级自行车 item count with CompetitionLevelLock.
		if(ItemManager.instance.GetItem(ItemID.初级自行车).Count >= DataController.instance.CompetitionLevelLock)
		{
			AldeniaManager.instance.logSender.SendPageLog(false, "游戏模式选择界面", "争霸赛模式按钮", "");
			CompetitionUI.Show(OnBack, 0);
		}
		else
		{
			UIManager.instance.showAlertTip("完成第 " + DataController.instance.CompetitionLevelLock + " 关后解锁");
		}
	}

	void OnBack(bool _result)
	{
		if(_result)
		{
			if(UIChoosePanel.instance != null)
			{
				UIChoosePanel.Hide(true);
				MusicManager.instance.PauseBGM();
			}
			DataController.instance.SaveGameData(CheckRoleIsBuy(m_RoleId));
			// Competition is flagged before the scene switch, and the record is zeroed only on a
			// true result.
			CompetitionUI.Is_Competiton = true;
			LTUIInterface.instance.GotoGameScene();
			SetRecord(ModelChoose.争霸赛, 0);
		}
	}
	#endregion


	/// <summary>
	/// 关闭界面
	/// </summary>
	public void OnClose()
	{
		// Drops the wallet listener that ShowPage added.
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChnaged);
		UIManager.instance.HidePanel(Name, true);
	}

	#region 记录必要信息
	void SaveDayData(string _button, int _nums)
	{
		// Stores the day of month and the count as "day_count", under a key built from the button
		// string.
		PlayerUtils.Save("MODELCHOOSE_" + _button, DateTime.Now.Day + "_" + _nums);
	}

	int GetDayData(string _button)
	{
		// The default "-1_0" has a day that never matches DateTime.Day (1 to 31), so an unsaved
		// button reads 0 uses. A value saved on a different day also reads 0.
		string _str = PlayerUtils.GetString("MODELCHOOSE_" + _button, "-1_0");
		string[] _date = _str.Split('_');
		if(int.Parse(_date[0]) != DateTime.Now.Day)
		{
			return 0;
		}
		else
		{
			return int.Parse(_date[1]);
		}
	}

	bool BuyNums(int _id)
	{
		_ConditionId = _id;
		string[] _prices = m_Conditions[_id].m_Price.Split('_');
		LogSender.SaveIntentPayInfo(PayReason.Normal, -1, -1, -2, PayPos.选人界面, "");
		// Tries to spend the price item directly. If that fails, it opens the new or the old
		// payment UI and returns false, so the calling click handler stops.
		if(ItemManager.instance.UseItem(int.Parse(_prices[0]), int.Parse(_prices[1])))
		{
			return true;
		}
		else
		{
			if(DataController.instance.IsUseNewUISystem())
			{
				NewPaySystemUI.Show((ItemID)int.Parse(_prices[0]), int.Parse(_prices[1]), OnPayResult);
				return false;
			}
			else
			{
				PaymentManager.instance.StartBuyItem(-1 , int.Parse(_prices[0]), int.Parse(_prices[1]), OnPayResult);
				return false;
			}
		}
	}

	public void OnPayResult(bool result, int param1, int param2)
	{
	}

	void ClearRecord()
	{
		// is_Checked limits this check to once per panel instance rather than once per ShowPage.
		if(!is_Checked)
		{
			is_Checked = true;
			// Decodes the stored loginDay value, whose default is built from "-1_0_0". When its
			// first field differs from today's day of month, all five mode records are zeroed.
			string _str = MD5Code.Decode(PlayerPrefs.GetString("loginDay", MD5Code.Encode("-1_0_0")));
			string[] _date = _str.Split('_');
			if(int.Parse(_date[0]) != DateTime.Now.Day)
			{
				SetRecord(ModelChoose.飞行模式, 0);
				SetRecord(ModelChoose.红包赛, 0);
				SetRecord(ModelChoose.话费赛, 0);
				SetRecord(ModelChoose.无尽模式, 0);
				SetRecord(ModelChoose.争霸赛, 0);
			}
		}
	}
	bool is_Checked = false;

	/// <summary>
	/// Each mode maps to its own PlayerUtils key, and other ModelChoose values are ignored.
	/// GetRecord reads the same keys and returns 0 for unknown modes.
	/// </summary>
	public static void SetRecord(ModelChoose _model, int _value = 0)
	{
		switch(_model)
		{
		case ModelChoose.红包赛:
			PlayerUtils.Save("CHOOSE_RED", _value);
			break;
		case ModelChoose.话费赛:
			PlayerUtils.Save("CHOOSE_TEL", _value);
			break;
		case ModelChoose.飞行模式:
			PlayerUtils.Save("CHOOSE_FLY", _value);
			break;
		case ModelChoose.无尽模式:
			PlayerUtils.Save("CHOOSE_END", _value);
			break;
		case ModelChoose.争霸赛:
			PlayerUtils.Save("CHOOSE_COM", _value);
			break;
		}
	}

	public int GetRecord(ModelChoose _model , int _value = 0)
	{
		switch(_model)
		{
		case ModelChoose.红包赛:
			return PlayerUtils.GetInt("CHOOSE_RED", _value);
		case ModelChoose.话费赛:
			return PlayerUtils.GetInt("CHOOSE_TEL", _value);
		case ModelChoose.飞行模式:
			return PlayerUtils.GetInt("CHOOSE_FLY", _value);
		case ModelChoose.无尽模式:
			return PlayerUtils.GetInt("CHOOSE_END", _value);
		case ModelChoose.争霸赛:
			return PlayerUtils.GetInt("CHOOSE_COM", _value);
		default:
			return 0;
		}
	}
	#endregion
}

/// <summary>
/// One mode button's settings: m_BunttonStr keys its daily counter, m_FreeNums is its daily free
/// limit, and m_Price is "itemId_count" for paid entries.
/// </summary>
[System.Serializable]
public class ModelChooseItem : MonoBehaviour
{
	public int     m_ButtonId;
	public string  m_BunttonStr;
	public int     m_FreeNums;
	public UILabel m_FreeNumsLab;
	public GameObject m_PriceContent;
	public UISprite m_PriceSp;
	public UILabel m_PriceLab;
	public string  m_Price;
	public ModelChoose m_ModelChoose;
}
