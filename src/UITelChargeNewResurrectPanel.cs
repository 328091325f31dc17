/*
 * Panel for the TelCharge activity, opened together with LTUIInterface.OnPlayerDie. Show reads the
 * saved progress in RefreshPage and starts doMaxAniShow. That coroutine teases the bar up toward
 * the goal and, unless the goal is met, drops it back to the real count. aniShowOver then writes
 * the real values and shows the close button. OnContinue claims the reward, pays for a
 * resurrection, or, with no tries left, goes through OnClose to the game-over panel.
 */
using UnityEngine;
using System.Collections;

public class UITelChargeNewResurrectPanel : MonoBehaviour
{
	private const string Name = "TelChargeCountPanel";

	private static UITelChargeNewResurrectPanel instance;

	public UILabel labTargetCount;
	public UILabel labProgress;
	public UIProgressBar progress;
	public UILabel labTotalTarget;
	public UILabel labRemainTimes;
	public UILabel labButton;

	public GameObject closeBtn;
	public TweenPosition shakeTweener ;

    public TweenPosition progressShakeTw;
	public GameObject tipTweenObj;

	//clocking price
	public bool showPrice=true;
	public UISprite spLogo;
	public UILabel labPrice;

	/// <summary>
	/// Editor context-menu entries that replay either animation.
	/// </summary>
	[ContextMenu("测试动画1")]
	public void testAni1() {
		StopAllCoroutines();
		StartCoroutine("doTrueAniShow");
	}

	[ContextMenu("测试动画2")]
	public void testAni2() {
		StopAllCoroutines();
		StartCoroutine("doMaxAniShow");
	}

	private int timeRemain=0;
	private int totalNum=0;
	private int totalTargetNum=100;
	private bool isWin=false;
	private int aniType=0;

	/// <summary>
	/// Stops the bar animation when the panel is hidden, so it stops writing to the widgets.
	/// </summary>
	void OnDisable() {
		StopAllCoroutines();
	}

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
		totalNum = GameDataManager.getVali(G_DataType.TelChargeActivity, false);
		totalTargetNum = ActivityManager.Instance.TelChargeMaxTarget;
		labTotalTarget.text =""+ totalTargetNum;
		labRemainTimes.text = "" + timeRemain;
		// isWin is set here and read by the animation, aniShowOver, panelShake and OnContinue.
		isWin=totalNum>=totalTargetNum;
		tipTweenObj.SetActive(false);
		// A loss with no tries left skips the animation and goes straight to the game-over panel.
		if(!isWin && timeRemain<=0) {
			OnClose();
			return;
		}

		//判断价格  
		Item itemR=new Item();
		ItemID costId;
		int price = LTUIInterface.instance.getResurrectCost(out costId);
		// When there is a cost, the button label moves 65 units right to make room for the cost
		// icon and count.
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

		// The close button stays hidden until aniShowOver runs.
		if(closeBtn!=null)
			closeBtn.SetActive(false);
		StartCoroutine("doMaxAniShow");
	}

	/// <summary>
	/// After a one-second wait, counts up one unit per frame from 0 to the saved total, with the
	/// bar capped at full.
	/// </summary>
	private IEnumerator doTrueAniShow(){

		totalNum = GameDataManager.getVali(G_DataType.TelChargeActivity, false);
		totalTargetNum = ActivityManager.Instance.TelChargeMaxTarget;
		Debug.Log ("doTrueAniShow");

		int tempProgress = 0;
		yield return new WaitForSeconds(1f);

        while (tempProgress <= totalNum)
        {
            labTargetCount.text = tempProgress + "元";
            progress.value = Mathf.Min(1f, tempProgress * 1f / totalTargetNum);
            labProgress.text = tempProgress + "/" + totalTargetNum;
            tempProgress++;
            yield return 1;
        }
		aniType = 1;
		aniShowOver ();
	}

	private IEnumerator doMaxAniShow(){
		totalNum = GameDataManager.getVali(G_DataType.TelChargeActivity, false);
		totalTargetNum = ActivityManager.Instance.TelChargeMaxTarget;
		Debug.Log ("doMaxAniShow" + totalNum);
		float tempFloat = 0;
		labTargetCount.text =  ""+ totalNum + "元";
		labProgress.text =totalNum + "/" + totalTargetNum;
		int displayPhase=1;   //0正常显示，   1显示多显示一点   -1显示少显示一点
		int maxLoopCount = 30;
		float reduceSpeed = 3f;
		float addSpeed=0f;
		// Random.Range(5,10) gives 5 to 9. The climb halts within this bound of the goal, or
		// within the remaining gap when that gap is under 10.
		int addSpeedBound=UnityEngine.Random.Range (5,10);
		if (totalTargetNum-totalNum < 10)
			addSpeedBound = totalTargetNum - totalNum;
		int randomRedo = 0;

        progressShakeTw.enabled = true;
        progressShakeTw.ResetToBeginning();
        int ran = UnityEngine.Random.Range(1, 4);

        while (displayPhase!=0)
        {
            if (displayPhase == 1)
            {
                // Integer division: a target of 100 gives a threshold of 33 * 2 = 66. Past it,
                // each frame has a one-in-three chance of a short stall, at most ran times (1 to
                // 3).
                if (tempFloat >= totalTargetNum / 3 * 2 && ran > 0)
                {
                    randomRedo = UnityEngine.Random.Range(1, 4);
                    //如果抖到的话  重抖一次
                    if (randomRedo == 1)
                    {
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.2f));
                        ran--;
                    }
                }
                // On a win, the climb stops here. On a loss, the bar holds for 30 frames, then the
                // panel shakes and the bar starts falling. If the goal is already met, the bound
                // is zero or negative, so the climb stops once it passes totalNum.
                if (tempFloat + addSpeedBound > totalTargetNum)
                {
                    if (isWin)
                    {
                        displayPhase = 0;
                    }
                    else
                    {
                        maxLoopCount--;
                        if(maxLoopCount<=0)
                        {
                            displayPhase = -1;
                            panelShake();
                        }
                    }
                }
                else
                {
                    // The rising step shrinks by 0.05 per frame from 3 down to a floor of 0.6,
                    // slowing the bar near the top.
                    reduceSpeed -= 0.05f;
                    reduceSpeed = Mathf.Max(reduceSpeed, 0.6f);
                    tempFloat += reduceSpeed;
                }

            }
            else if (displayPhase == -1)
            {
                // The falling step grows by 0.3 per frame, up to 5, until the bar reaches the real
                // count. For example, with a target of 100, a total of 40 and a bound of 7, the
                // bar stops just above 93 and then drops to 40.
                addSpeed += 0.3f;
                addSpeed=Mathf.Min(addSpeed,5f);
                tempFloat -= addSpeed;
                if(tempFloat<=totalNum)
                {
                    tempFloat = totalNum;
                    displayPhase = 0;
                }
            }
            progress.value = Mathf.Min(1f, tempFloat / totalTargetNum*1f);
            labProgress.text = (int)tempFloat + "/" + totalTargetNum;
            yield return 1;
        }
      
        aniType = 2;
		aniShowOver ();
	}

	/// <summary>
	/// Overwrites what the animation left with the real count and ratio, then labels the button
	/// according to isWin.
	/// </summary>
	private void aniShowOver(){
		if (aniType == 2)
			labTargetCount.text = totalNum+"元";
		labProgress.text = totalNum+"/"+totalTargetNum;
		progress.value = totalNum*1f/totalTargetNum;
		if(isWin)
		{
			labButton.text = "领取奖励";
			panelShake ();
		}
		else
		{
			labButton.text = "继续抢";
		}
		if(closeBtn!=null)
			closeBtn.SetActive(true);
	}

	public void panelShake()
	{
        progressShakeTw.enabled = false;
		shakeTweener.enabled = true;
		shakeTweener.ResetToBeginning();
		// The tip shows its FaultLabel or SuccessLabel child according to isWin, and every tweener
		// on it restarts from the beginning.
		tipTweenObj.transform.FindChild("FaultLabel").gameObject.SetActive(!isWin);
		tipTweenObj.transform.FindChild("SuccessLabel").gameObject.SetActive(isWin);
		tipTweenObj.SetActive(true);
		var allT  = tipTweenObj.GetComponents<UITweener>();
		foreach (var t in allT)
		{
			t.enabled = true;
			t.ResetToBeginning();
		}
	}

	public void OnContinue(){
		if(isWin) {
			AldeniaManager.instance.aldeniaSDK.openOldRank ("", "telcharge");
		}  else {
			// With no tries left the game-over panel opens; otherwise a resurrection payment is
			// requested.
			if(timeRemain<=0){
				OnClose();
			}else{
				LTUIInterface.instance.PayPlayerResurrection(PayPos.TelChargeActivityResurrectNew, false);
			}
		}
	}

	public void OnClose(){
		// Every way out of this panel leads to UITelChargeGameOverPanel.
		UIManager.instance.HidePanel(Name, false);
		UITelChargeGameOverPanel.Show();
	}

	public static void Hide()
	{
		UIManager.instance.HidePanel(Name, false);
	}
}
