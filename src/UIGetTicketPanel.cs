/*
 * Confirmation panel for a ticket. Show opens it through UIManager, where a depth of zero or less
 * means 200 above the top panel, and the instance registered in Awake shows the message block for
 * the given TicketType. Confirm and refuse both hide the panel and report true or false to the
 * stored callback.
 */
using UnityEngine;

public class UIGetTicketPanel : MonoBehaviour {
	private const string Name = "GetTicketPanel";
	public UIButton btnConfim;
	public UIButton btnRefuse;
	public UILabel labTelChargeTotalCount;
	public UILabel labRedPaperCount;
	public static UIGetTicketPanel instance;
	public GameObject rlMessageForBoss;
	public GameObject rlMessageForRedPaper;
	public GameObject rlMessageForTelCharge;
	void Awake()
	{
		instance = this;
	}

	public static void Show(CallBack_Void_B onResult, TicketType type, int depth = 0)
	{
		if (depth <= 0)
		{
			depth = UIManager.instance.GetTopPanelZ() + 200;
		}
		UIManager.instance.ShowPanel(Name, depth);
		instance.ShowPage(onResult, type);
	}

	private CallBack_Void_B onResult;
	private TicketType mType;
	private void ShowPage(CallBack_Void_B onResult, TicketType type)
	{
		mType = type;
		this.onResult = onResult;
		RefreshPage();
	}

	private void RefreshPage()
	{
		// Each listed type activates exactly one message block; a type not listed leaves the
		// blocks as they were. The tel-charge case also shows the maximum target count.
		switch(mType)
		{
		case TicketType.BOSS兑换券:
			rlMessageForBoss.SetActive(true);
			rlMessageForRedPaper.SetActive(false);
			rlMessageForTelCharge.SetActive(false);
			break;
		case TicketType.红包:
			rlMessageForBoss.SetActive(false);
			rlMessageForRedPaper.SetActive(true);
			rlMessageForTelCharge.SetActive(false);
			break;
		case TicketType.话费:
			rlMessageForBoss.SetActive(false);
			rlMessageForRedPaper.SetActive(false);
			rlMessageForTelCharge.SetActive(true);
			labTelChargeTotalCount.text = "" + ActivityManager.Instance.TelChargeMaxTarget;
			break;
		}
	}

	public void OnConfirm()
	{
		// Confirm hides before calling back, while refuse calls back first and then hides.
		Hide();
		if (onResult != null)
		{
			onResult(true);
		}
	}

	public void OnRefuse()
	{
		if (onResult != null)
		{
			onResult(false);
		}
		Hide();
	}

	public void Hide()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
