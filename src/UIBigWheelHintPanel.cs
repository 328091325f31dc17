/*
 * Shows a free-item hint popup. Show opens the panel through UIManager, then fills two name
 * labels, a count label and three sprites from the item's ItemManager entry. Closing the panel or
 * pressing OK both call the main panel's doHintOK and then hide the panel.
 */
using UnityEngine;
public class UIBigWheelHintPanel : MonoBehaviour
{
	public const string Name = "UIBigWheelHintPanel";

	public static UIBigWheelHintPanel instance;

	private UIBigWheelMainPanel m_UIBigWheelMainPanel;

	public UILabel FreeItemName1;

	public UILabel FreeItemName2;

	public UILabel FreeItemNum;

	public UISprite FreeItemSprite1;

	public UISprite FreeItemSprite2;

	public UISprite FreeItemSprite3;

	private int itemId;

	private int itemNum;

	private void Awake()
	{
		instance = this;
		m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();
	}

	public static void Show(int itemId, int itemNum, int depth)
	{
		UIManager.instance.ShowPanel("UIBigWheelHintPanel", depth);
		// Uses the instance set in Awake, so the panel must already be created by ShowPanel.
		instance.RefreshPage(itemId, itemNum);
	}

	private void RefreshPage(int itemid, int itemnum)
	{
		itemId = itemid;
		itemNum = itemnum;
		// The int id is cast to ItemID for the lookup. The same item is fetched again on the next
		// line to get its name.
		string spriteName = ItemManager.instance.GetItem((ItemID)itemId).spriteName;
		string name = ItemManager.instance.GetItem((ItemID)itemId).name;
		FreeItemName1.text = name;
		FreeItemName2.text = name;
		FreeItemNum.text = itemNum.ToString();
		FreeItemSprite1.spriteName = spriteName;
		FreeItemSprite2.spriteName = spriteName;
		FreeItemSprite3.spriteName = spriteName;
	}

	private void OnEnable()
	{
	}

	private void OnClose()
	{
		OnHintOKClick();
	}

	public void OnHintOKClick()
	{
		m_UIBigWheelMainPanel.doHintOK();
		HideThisPanel();
	}

	private void HideThisPanel()
	{
		UIManager.instance.HidePanel("UIBigWheelHintPanel", true);
	}
}
