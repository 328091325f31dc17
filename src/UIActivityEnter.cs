/*
 * Handles a tap on the activity entry in three stages: the level gate, then registration if
 * ActivityManager asks for it, and only then the activity list. When the player picks an activity
 * in the list, the callback reads the recent activity type back from GameDataManager. It then
 * starts a run through StartGame or enters the boss model level, and finally hides the panel that
 * holds this widget, which FindContainerPanel finds.
 */
using System;
using UnityEngine;

public class UIActivityEnter : MonoBehaviour
{
	public EnterActivityListFrom mFrom;
	/// <summary>
	/// -1 means no guide step. The list callback resets it, so a guide index reaches the list at
	/// most once.
	/// </summary>
	private int guidIndex = -1;
	public int ActivityUnLockLevel = 10;

	public void SetAsGuid(int guidIndex)
	{
		this.guidIndex = guidIndex;

	}

	public void OnActivity()
	{
		CallBack_Void_B callBackRegister = null;
		// With the default unlock level of 10, a LastPassLevel count of 9 shows the tip and stops
		// here.
		if (ItemManager.instance.GetItem(ItemID.LastPassLevel).Count < ActivityUnLockLevel)
		{
			UIManager.instance.showAlertTip(string.Concat("完成第",ActivityUnLockLevel,"关后解锁！"));
		}
		else if (ActivityManager.Instance.NeedRegisterActivity && !ActivityManager.Instance.IsResiteredActivity)
		{
			if (callBackRegister == null)
				callBackRegister = new CallBack_Void_B((result)=>{
					if (result)
					{
						OnActivity();
					}
					else
					{
						string containerPanel = FindContainerPanel();
						if (containerPanel == "LevelMapUI")
						{
							GameObject panel = UIManager.instance.GetPanel("LevelMapUI");
							panel.SendMessage("CancelGuid", SendMessageOptions.DontRequireReceiver);
						}
					}
				});
			UIActivityRegisterPanel.Show(callBackRegister);
		} else
			UIActivityListPanel.Show(mFrom, guidIndex, new CallBack_Void_B( (result) =>
			{
				guidIndex = -1;
				if (result)
				{
					ActivityType type = (ActivityType)GameDataManager.getVali(G_DataType.RecentAcitivtyType, false);
					switch (type)
					{
						case ActivityType.TelCharge:
							StartGame(type);
							break;
						case ActivityType.RedPaper:
							int roleId = GameDataManager.getCurrentRoleId();
							// Role ids at or below 100 are saved as 100 before the boss level
							// starts.
							if (roleId <= 100)
							{
								roleId = 100;
							}
							if (ActivityManager.Instance.IsBossActivity)
							{
								DataController.instance.SaveGameData(roleId);
								GameDataManager.setVal(G_DataType.ModelLevelID, DataController.instance.bossActvitityLevelId);
								ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false,false);
							}
							else
							{
								StartGame(type);
							}
							break;
					}
					UIManager.instance.HidePanel(FindContainerPanel(), false);
				}
			}), 2000);
	}

	/// <summary>
	/// Walks up to the ancestor directly under UIRoot and cuts its name at the first "(", so
	/// "LevelMapUI(Clone)" gives "LevelMapUI". The widget must sit under UIRoot, and that name must
	/// contain "(" or Substring throws.
	/// </summary>
	private string FindContainerPanel()
	{
		Transform tran = transform;
		while (tran.parent != UIManager.instance.UIRoot)
		{
			tran = tran.parent;
		}
		string panelName = tran.name;
		Debug.LogError(panelName);
		return panelName.Substring(0, panelName.IndexOf("("));
	}

	private void StartGame(ActivityType type)
	{
		// Other mFrom values start nothing, and neither does 待机界面 with any type other than
		// TelCharge.
		switch (mFrom)
		{
			case EnterActivityListFrom.待机界面:
				if (type == ActivityType.TelCharge)
				{
					UIManager.instance.GetPanel("SelectModelUI").SendMessage("StartGame", false, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case EnterActivityListFrom.大地图:
				if (type == ActivityType.RedPaper)
				{
					ModelLevelUIController.ModelLevelImpl.EnterModelLevel(false, false,false);
				}
				else
				{
					LTUIInterface.instance.GotoGameScene();
				}
				break;
		}
	}
}
