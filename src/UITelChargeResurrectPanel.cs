/*
 * TelCharge resurrect panel without animation. Show opens it, RefreshPage fills the labels and bar
 * from saved progress in one step and sets the button text, and OnContinue claims the reward, pays
 * for a resurrection or closes to the game-over panel. These are the same choices
 * UITelChargeNewResurrectPanel offers.
 */
using UnityEngine;

public class UITelChargeResurrectPanel : MonoBehaviour
{
	private const string Name = "TelChargeResurrectPanel";

	private static UITelChargeResurrectPanel instance;

	public UILabel labTargetCount;
	public UILabel labProgress;
	public UIProgressBar progress;
	public UILabel labTotalTarget;
	public UILabel labRemainTimes;
	public UILabel labButton;

	//clocking price
	public bool showPrice=true;
	public UISprite spLogo;
	public UILabel labPrice;

	private int timeRemain=0;

	private bool isWin=false;

	void Awake(){
		instance = this;
	}

	public static void Show()
	{
		UIManager.instance.ShowPanel(Name, null);
		instance.ShowPage();
		LTUIInterface.instance.OnPlayerDie();
	}

	void ShowPage(){
		RefreshPage();
	}

	private void RefreshPage()
	{
		timeRemain = ActivityManager.Instance.TelChargeChallengeRemainTimes;
		int targetNum = GameDataManager.getVali(G_DataType.TelChargeActivity, false);
		int totalTargetNum = ActivityManager.Instance.TelChargeMaxTarget;
		labTargetCount.text = targetNum+"元";
		labProgress.text =targetNum + "/" + totalTargetNum;
		// 30 against a target of 100 gives 0.3. isWin below is true when this ratio reaches 1.
		progress.value = targetNum*1f/totalTargetNum;
		labTotalTarget.text = "" + totalTargetNum;
		labRemainTimes.text = "" + timeRemain;
		isWin=targetNum>=totalTargetNum;

		if(isWin) {
			labButton.text = "领取奖励";
		} else {
			// A loss with no tries left closes to the game-over panel straight away.
			if(timeRemain<=0){
				OnClose();
			}else{
				labButton.text = "继续抢";
			}
		}

		//判断价格  
		Item itemR=new Item();
		ItemID costId;
		int price = LTUIInterface.instance.getResurrectCost(out costId);
		// When there is a resurrect cost, the button label shifts 65 units right to make room for
		// the cost icon and count.
		if (price > 0&&showPrice)
		{
			labButton.transform.localPosition = new Vector3(65, 0, 0);
			itemR = ItemManager.instance.CloneItem((int)costId, price);
			spLogo.gameObject.SetActive(true);
			labPrice.gameObject.SetActive(true);
			spLogo.spriteName = itemR.spriteName;
			labPrice.text = "x"+ itemR.Count;
		}
		else
		{
			spLogo.gameObject.SetActive(false);
			labPrice.gameObject.SetActive(false);
			labButton.transform.localPosition = Vector3.zero;
		}
	}

	public void OnContinue(){
		if(isWin) {
			AldeniaManager.instance.aldeniaSDK.openOldRank("", "telcharge");
		}  else {
			if(timeRemain<=0){
				OnClose();
			}else{
				LTUIInterface.instance.PayPlayerResurrection(PayPos.TelChargeActivityResurrectNew, false); 
			}
		}
	}

	public void OnClose(){
		UIManager.instance.HidePanel(Name, false);
		UITelChargeGameOverPanel.Show();
	}

	public static void Hide()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
