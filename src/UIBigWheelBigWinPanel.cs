/*
 * Shows the big-win reward popup. Show opens the panel through UIManager and then fills the reward
 * sprite, name and hint from the big wheel manager's config for the given id. Pressing OK first
 * tells the main panel through doBigWinOK and then hides the panel.
 */
using UnityEngine;
public class UIBigWheelBigWinPanel : MonoBehaviour
{
	public const string Name = "UIBigWheelBigWinPanel";

	public UISprite rewardItemSprite;

	public UILabel rewardItemName;

	public UILabel HintLabel;

	public static UIBigWheelBigWinPanel instance;

	private UIBigWheelMainPanel m_UIBigWheelMainPanel;

	private UIBigWheelManager m_UIBigWheelMgr;

	private int configId;

	private void Awake()
	{
		instance = this;
		m_UIBigWheelMainPanel = UIBigWheelMainPanel.SharedBigWheelMain();
		m_UIBigWheelMgr = UIBigWheelManager.SharedUIBigWheelManager();
	}

	private void OnEnable()
	{
	}

	public void OnBigWinOKClick()
	{
		m_UIBigWheelMainPanel.doBigWinOK();
		HideThisPanel();
	}

	public static void Show(int configId, int depth)
	{
		UIManager.instance.ShowPanel("UIBigWheelBigWinPanel", depth);
		// Uses the static instance set in Awake, so ShowPanel must already have created and
		// awakened this panel before RefreshPage runs.
		instance.RefreshPage(configId);
	}

	private void RefreshPage(int configid)
	{
		configId = configid;
		BigWheelConfig bigWheelConfig = m_UIBigWheelMgr.bigWheelConfigDict[configId];
		// A negative rewardAtlas keeps whatever atlas the sprite already has and only changes the
		// sprite name.
		if (bigWheelConfig.rewardAtlas >= 0)
		{
			rewardItemSprite.atlas = GameConfig.instance.GetAtlas(bigWheelConfig.rewardAtlas);
		}
		Item item = ItemManager.instance.GetItem(bigWheelConfig.rewarditem_id);
		rewardItemSprite.spriteName = item.spriteName;
		rewardItemName.text = item.name;

		// The hint is hidden first so a reused panel doesn't keep it from an earlier show. It is
		// shown again only when fromserver is exactly "Y".
		HintLabel.gameObject.SetActive(value: false);
		if (m_UIBigWheelMgr.bigWheelConfigDict[configId].fromserver.Equals("Y"))
		{
			HintLabel.gameObject.SetActive(value: true);
		}
	}

	private void OnClose()
	{
		HideThisPanel();
	}

	private void HideThisPanel()
	{
		UIManager.instance.HidePanel("UIBigWheelBigWinPanel", true);
	}
}
