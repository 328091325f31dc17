/*
 * Singleton activity list panel. Static Show opens the panel through UIManager and then calls the
 * instance registered in Awake, so the panel object must already have awoken. ShowPage saves the
 * current game mode, subscribes to item-count events and fills the list slots and currency labels.
 * In guide mode the tel-charge and red-paper handlers close the page at once; otherwise they, like
 * the boss handler, open a follow-up panel whose positive result closes this one. ClosePage
 * unsubscribes, hides the panel, restores the saved mode on cancel and passes the outcome to the
 * caller's callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIActivityListPanel : MonoBehaviour {
	private const string Name = "ActivityListPanel";
	private static UIActivityListPanel instance;
	public List<UIActivityListItem> items;
	public UILabel labCoin;
	public UILabel labDiamond;
	private CallBack_Void_B OnCloseCallback;
	private EnterActivityListFrom mEnterFrom;
	public LUIGuidItemUI mGuid;
	private int guidIndex = 0;

	void Awake()
	{
		instance = this;
	}

	public static void Show(EnterActivityListFrom from, int guidIndex, CallBack_Void_B onCloseCallback, int depth = 0)
	{
		// A negative depth places the panel 200 above the current top panel. Zero is passed to
		// ShowPanel unchanged.
		if (depth < 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 200;
		}
        UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(from, guidIndex, onCloseCallback);
	}

	/// <summary>
	/// GAME_MODE as it was when the page opened, so that a cancel can put it back.
	/// </summary>
	int saveGameMode = 0;
	private void ShowPage(EnterActivityListFrom from, int guidIndex, CallBack_Void_B onCloseCallback)
	{
		ActivityManager.Instance.IsBossActivity = false;
		this.guidIndex = guidIndex;
		saveGameMode = GameDataManager.getVali(G_DataType.GAME_MODE, false);
		DebugLog.SendPageLog(PageIDs.悬赏令互动界面);
		AldeniaManager.instance.logSender.SendTmpLog(103, (int)from, -1, null);
		OnCloseCallback = onCloseCallback;
		// This subscription is paired with the removal in ClosePage.
		GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChanged);
		mEnterFrom = from;
		RefreshList();
		RefreshCurrency();
	}
	
	private void RefreshList()
    {
        List<ActivitListItem> listData = ActivityManager.Instance.getListData();
        // Only the first min(data, slots) slots are bound. For example, 3 entries and 4 slots bind
        // slots 0–2, and the second loop hides slot 3.
        int minCount = Mathf.Min(listData.Count, items.Count);
        int i = 0;
        UIActivityListItem uiItem;
		ActivitListItem dataItem;
        for (i = 0; i < minCount; i++)
        {
			uiItem = items[i];
			dataItem = listData[i];
			uiItem.rlContent.SetActive(true);
			uiItem.BindData(dataItem);
			if (mGuid.spFinger != null)
			{
				// Releases any guide hold left over from an earlier show before the guide is
				// assigned again below.
				uiItem.SetGuid(false, mGuid.spShader, mGuid.spFinger);
			}
		}

		minCount = items.Count;
		for (; i < minCount; i++)
		{
			uiItem = items[i];
			uiItem.rlContent.SetActive(false);
		}
		if (mGuid != null)
		{
			mGuid.rlContent.SetActive(false);
			// Parks the finger back under the guide root so that it is not left under an item's
			// button.
			mGuid.spFinger.transform.parent = mGuid.rlContent.transform;
		}
		// guidIndex indexes items directly, so a non-negative value must be below items.Count. A
		// negative value means there is no guide.
		if (guidIndex >= 0 && mGuid.spFinger != null)
		{
			mGuid.rlContent.SetActive(true);
			
			items[guidIndex].SetGuid(true, mGuid.spShader, mGuid.spFinger);
		}
	}

	private void RefreshCurrency()
	{
		labCoin.text = ItemManager.instance.GetItem(ItemID.Coin).Count.ToString();
		labDiamond.text = ItemManager.instance.GetItem(ItemID.Diamond).Count.ToString();
	}

	public void OpenTelCharge()
	{
		DebugLog.SendButtonLog(ButtonID.参与话费赛, "");
		Debug.Log("参与话费赛");
		if (guidIndex >= 0)
		{
			// In guide mode the tel-charge match is set up directly: mode 4, activity type 0 and
			// the guide's tel-charge total. The page then closes as confirmed and skips the
			// description panel.
			GameDataManager.setVal(G_DataType.GAME_MODE, 4);
			GameDataManager.setVal(G_DataType.BIG_ROWING_ACTIVITY_TYPE, 0);
			GameDataManager.setVal(G_DataType.BIG_ROWING_TELCHARGE_TOTAL, ActivityManager.Instance.GiveTelChargeCountInGuid);
			ClosePage(true);
		}
		else
		{
			// This branch runs only when guidIndex is negative, so the expression always passes
			// false.
			UITelChargeDescPanel.Show(mEnterFrom, guidIndex >= 0, delegate(bool result)
			{
				if (result)
				{
					ClosePage(result);
				}
			});
		}
	}

	public void OpenRedPaper()
	{
		DebugLog.SendButtonLog(ButtonID.参与红包赛, "");
		Debug.Log("参与红包赛");
		if (guidIndex >= 0)
		{
			// A guided red-paper entry closes as confirmed without writing any game data here.
			ClosePage(true);
		}
		else
		{
			UIRedPaperPanel.Show(mEnterFrom, delegate(bool result)
			{
				if (result)
				{
					ClosePage(result);
				}
			});
		}

	}

	public void OpenBoss()
	{
		DebugLog.SendButtonLog(ButtonID.参与Boss赛, "");
		UIBossActivityPanel.Show(mEnterFrom, delegate(bool result, int actType, int param2)
		{
			if (result)
			{
				// The boss panel's actType becomes the activity type that is stored with mode 4.
				GameDataManager.setVal(G_DataType.GAME_MODE, 4);
				GameDataManager.setVal(G_DataType.BIG_ROWING_ACTIVITY_TYPE, actType);
				ClosePage(result);
			}
		});
	}

	public void OpenShop()
	{
		StoreUI.Show();
	}

	public void OnClose()
	{
		if (mGuid != null)
		{
			// While the guide forces itself to stay shown, the close button does nothing.
			if (mGuid.isForceShow())
			{
				return;
			}
		}
		ClosePage(false);
	}

	private void ClosePage(bool confirm)
	{
		GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChanged);
		UIManager.instance.HidePanel(Name, true);
		// Only a cancel restores the saved mode. Confirmed paths keep the mode they set.
		if (!confirm)
		{
			GameDataManager.setVal(G_DataType.GAME_MODE, saveGameMode);
		}
		if (OnCloseCallback != null)
		{
			OnCloseCallback(confirm);
		}
	}

	void OnItemCountChanged(object sender, GameEvent evt)
	{
		ItemCountChangeEvent changeEvt = (ItemCountChangeEvent)evt;
		if (changeEvt.itemId == ItemID.Coin || changeEvt.itemId == ItemID.Diamond)
		{
			RefreshCurrency();
		}
		else if (changeEvt.itemId == ItemID.BossTicket)
		{
			// A ticket-count change refreshes only the last slot, so the boss entry must be the
			// last element of items.
			items[items.Count - 1].RefreshPage();
		}

	}
}
