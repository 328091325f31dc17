/*
 * Drives the panel shown when the player dies, which offers resurrection, an upgrade or closing.
 * On enable it resets both button scales and picks one button to pulse through
 * updateBtnEffectAndTip. It then shows the run score, asks RankManager for detail text through the
 * SetDetail callback, refreshes the upgrade hint and tells LTUIInterface the player died. A death
 * counter kept in PlayerPrefs decides which button pulses, and a mask shown only for role 100 at
 * level 1 blocks closing until the upgrade button is pressed.
 */
using UnityEngine;
using System.Collections;

public class ResurrectUI : MonoBehaviour
{
	public UILabel detailLabel;
	public UILabel tipLabel;
	public GameObject upgradeNumObj;
	public GameObject upgradeMask;

	public GameObject upgradeGroup;
	public GameObject resurrentGroup;
	public GameObject closeGroup;
	public GameObject xiaobai;
	public TweenPosition xiaoxinAni;

	public UISprite missionType;
	public UISprite targetName;
	public UILabel leftDistance;

	public UILabel scoreLabel;
	public GameObject randomMissionInfo;

	public AudioClip scoreAudio;
	public AnimationCurve aniCurve;

	void Awake () {
		GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
	}

	void OnDestroy () {
		GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
	}

	/// <summary>
	/// Number of grow-and-shrink cycles per pulse; each cycle takes 0.7 s, so 100 cycles run for 70
	/// seconds.
	/// </summary>
	private int flashNum = 100;
	public void updateBtnEffectAndTip (int type = 0) {//type是0： 首页死亡  1：扶梯结算页面死亡
		// Despite its name, this holds the current role's level, which is compared against 5
		// below.
		int roleID = LTUIInterface.instance.GetRoleLevel(GameDataManager.getCurrentRoleId());
		// Stops any earlier pulse so only one button animates. The button that won't pulse is
		// reset to full scale, because a stopped tween may leave it at 1.1.
		StopAllCoroutines ();	
		if (type == 0) {
			// On the first death the stored count is 0, so nothing pulses. Deaths two to four
			// pulse resurrection. Later deaths pulse upgrade half the time while the role is below
			// level 5.
			if (getPlayCount > 0 && getPlayCount <= 3) {
				upgradeGroup.transform.localScale = Vector3.one;
				StartCoroutine ("ShowGuideButton", resurrentGroup);
			} else if (getPlayCount > 3) {
				if (roleID < 5) {
					// The integer overload excludes the upper bound, so this gives 0 or 1.
					int randNum = UnityEngine.Random.Range(0, 2);
					if (randNum == 0) {
						resurrentGroup.transform.localScale = Vector3.one;
						StartCoroutine ("ShowGuideButton", upgradeGroup);
					} else {
						upgradeGroup.transform.localScale = Vector3.one;
						StartCoroutine ("ShowGuideButton", resurrentGroup);
					}
				} else {
					upgradeGroup.transform.localScale = Vector3.one;
					StartCoroutine ("ShowGuideButton", resurrentGroup);
				}
			}
			getPlayCount ++;
		} else if (type == 1) {
			upgradeGroup.transform.localScale = Vector3.one;
			StartCoroutine ("ShowGuideButton", resurrentGroup);
		}
	}
	
	IEnumerator ShowGuideButton (GameObject btn) {
		for (int i = 0; i < flashNum; i++) {
			TweenScale.Begin(btn, 0.35f, Vector3.one * 1.1f);
			yield return new WaitForSeconds(0.35f);
			TweenScale.Begin(btn, 0.35f, Vector3.one * 1);
			yield return new WaitForSeconds(0.35f);
		}
		yield return 1;
	}

	void OnEnable ()
	{
		resurrentGroup.transform.localScale = Vector3.one;
		upgradeGroup.transform.localScale = Vector3.one;
		updateBtnEffectAndTip (0);
		int roleId = GameDataManager.getCurrentRoleId ();
		scoreLabel.text = LTUIInterface.instance.GetPlayerRunScore().ToString();

		UpdateMissionInfo();
		ShowBuyOrUpgradeButton ();
		LTUIInterface.instance.OnPlayerDie();
	}

	public void UpdateMissionInfo(){
		xiaobai.SetActive(false);
		randomMissionInfo.SetActive(false);
		missionType.spriteName = "renwumubiao_3";
		RankManager.instance.HandlePlayerScoreOnDie(SetDetail);
	}
	
	/// <summary>
	/// Counts the label up along aniCurve while scoreAudio plays, in steps of 6% of the clip
	/// length, which makes about 17 updates (time 0, 0.06 … 0.96). It then writes the exact score
	/// and reveals the three button groups.
	/// </summary>
	IEnumerator ShowAniScore(){
		int targetScore = LTUIInterface.instance.GetPlayerRunScore();
		NGUITools.PlaySound(this.scoreAudio);
		float clipLength = this.scoreAudio.length;
		float time = 0f;
		float value = 0f;
		while(time < clipLength){
			value = Mathf.Clamp01(aniCurve.Evaluate(time / clipLength));
			scoreLabel.text = Mathf.FloorToInt(targetScore * value).ToString();
			time += clipLength * 0.06f;
			yield return new WaitForSeconds(clipLength * 0.06f);
		}
		scoreLabel.text = targetScore.ToString();
		upgradeGroup.SetActive(true);
		resurrentGroup.SetActive(true);
		closeGroup.SetActive(true);
		updateBtnEffectAndTip (0);
	}

	void Update ()
	{
	}

	void SetDetail (string info)
	{
		Debug.Log ("ResurrectUI:  setDeatil : " + info);
		detailLabel.text = info;
	}

	void ShowBuyOrUpgradeButton ()
	{
		int roleId = GameDataManager.getCurrentRoleId ();
		bool isUnlock = LTUIInterface.instance.IsRoleUnlock(roleId);
		int roleLevel = LTUIInterface.instance.GetRoleLevel(roleId);
		if (roleLevel < 5) {
			// Shows the levels left to reach 5; for example, level 2 shows 3.
			upgradeNumObj.transform.FindChild("num").GetComponent<UILabel>().text = (5 - roleLevel).ToString();;
		}

		upgradeNumObj.SetActive (isUnlock && roleLevel < 5);
		// The mask appears only for role 100 at level 1. OnClose ignores clicks while it is
		// active, and OnUpgrade hides it.
		if (roleId == 100 && roleLevel == 1) {
			upgradeMask.SetActive(true);
		} else {
			upgradeMask.SetActive(false);
		}
	}

	/// <summary>
	/// Count of first-page deaths, persisted across sessions and incremented by
	/// updateBtnEffectAndTip with type 0.
	/// </summary>
	private int getPlayCount {
		get {return PlayerPrefs.GetInt ("PlayGameCount_reg", 0);}
		set {PlayerPrefs.SetInt ("PlayGameCount_reg", value);}
	}

	private void OnClose ()
	{
		if (upgradeMask.activeSelf) {
			return;
		}

		UIManager.instance.HidePanel ("ResurrectPanel", false);
		UIManager.instance.HidePanel ("BearGameRunPanel", false);
		
		UI_ModelLevelGamePanel.Hide(true, false);

		// A non-negative selected model index means a level-mode run. The failure is recorded, the
		// reward is computed from the returned target point and the level result is shown instead
		// of GameOverPanel.
		if (GameDataManager.getVali (G_DataType.SELECTED_GAMEMODEL_INDEX, false) >= 0) {
			int targetPoint = GameDataManager.getVali (G_DataType.SELECTED_MODEL_TARGETPONIT, false);
			ChallengeFailedResultMessage challengeFailedMsg = ModelLevelManager.instance.challengeFailed (targetPoint);
			GameOverMessage gameOverMsg = ModelLevelManager.instance.gameOverAndGetReward (challengeFailedMsg.targetPoint, true);
			UI_ModelLevelGamePanel.instance.ResetValue ();
			UI_ModelLevelGamePanel.Hide (true, false);
			ModelLevelManager.instance.TryShowResult (gameOverMsg, false);
			
		} else {
			UIManager.instance.ShowPanel ("GameOverPanel");
		}
	}

	private void OnUpgrade ()
	{
		// Passes whether the mask was showing before it gets cleared, so these two steps must stay
		// in this order.
		UpgradeInGame.Show (GameDataManager.getCurrentRoleId (), upgradeMask.activeSelf);
			
		if (upgradeMask.activeSelf) {
			upgradeMask.SetActive (false);
		} else
			updateBtnEffectAndTip (0);
	}

	private void OnResurrection ()
	{
		LTUIInterface.instance.PayPlayerResurrection (PayPos.Close_On_Show_ResurrectionUI, false);
	}

	public void OnRoleUpgradeEvent (object sender, GameEvent evt)
	{
		ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
		Item item = ItemManager.instance.GetItem (itemUpgradeEvent.itemId);
		// Refreshes only when the upgraded item is a role and is the one currently selected.
		if (item.tag == "role" && GameDataManager.getCurrentRoleId () == item.itemId) {
			this.ShowBuyOrUpgradeButton ();
		}
	}
	
}
