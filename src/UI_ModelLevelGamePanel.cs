/*
 * Drives an in-level progress panel built on NGUI: the target description, a top slider with three
 * stars, a bottom time or distance bar, and an on-screen countdown. The static Show brings up the
 * panel and calls ShowPage, which loads the level data, resets state and calls Flush to build the
 * layout and start the target intro. That intro chains through animation callbacks: PlayTargetAni,
 * OnTargetAniEnd, OnTargetLogoAniEnd, PlaySliderAni, then the progress-star reveal. During play,
 * changeUIShow(point) routes each value by level type to a Refresh method that sets
 * targetSliderValue and may award a star, and Update eases the slider toward that value.
 * GameTimeOver, GameFinish and ShowCountdown(0) report the end result, and OnDisable resets
 * everything.
 */
using UnityEngine;
using System.Collections;

public class UI_ModelLevelGamePanel : MonoBehaviour {
	private const string Name = "ModelLevelGamePanel";
	public Transform target;
	public UISprite modelType;
	public UISprite modelTypeBack;
	public Transform getRewardInGameItem;
	public UISprite fadeInModelLevelSprite;
	public Transform leftTargetPanel;
	public UISprite spTaskLogo;
	public UILabel labTargetRemain;

	public LTAnimation gameEndAni;
	public LevelGameRunUI mUI;

	/// <summary>
	/// Slider goal in the range 0..1 written by the Refresh methods; Update eases the visible
	/// slider toward it rather than setting it directly.
	/// </summary>
	private float targetSliderValue = 0;
	private ModelLevelMessage levelMessage;
	private float tmpDistance = 0;

	/// <summary>
	/// Scratch values overwritten on each refresh; no meaning carries over between calls.
	/// </summary>
	float timeTemp = 0;
	float temp1 = 0;
	float temp2 = 0;
	int intTemp = 0;

	/// <summary>
	/// The last value ShowCountdown handled; a call repeating it returns at once, so each countdown
	/// digit is drawn once.
	/// </summary>
	private int lastCountTime = 0;
	/// <summary>
	/// Stars earned so far, 0..3; every Refresh method stops advancing it at 3 and uses it to pick
	/// the next threshold.
	/// </summary>
	private int nowStar = 0;
	private ModelLevelGameMessage message;
	/// <summary>
	/// Highest integer point that has already spawned a reward fly-in, so a new copy appears only
	/// when the integer value rises.
	/// </summary>
	private int tempNumber = 0;
	private bool shouldShowGetTween = false;  

	private bool firstEnterGamePlay = true;

	/// <summary>
	/// Lerp factor used by Update; Flush sets it from the level type.
	/// </summary>
	float speed = 5f;

	// The flush invoked when the layout is initialized
	void Flush() 
	{
		mUI.mTop.rlContent.SetActive(false);
		if (gameEndAni != null) {
			gameEndAni.gameObject.SetActive(false);
		}

		// Level type 5 eases at 1 instead of 5, so its slider trails the real value more.
		speed = (levelMessage.levelType==5) ? 1 : 5;//速度相关

		string description = levelMessage.description;
		string showMsg = "";
		
		// The text before and after the first '|' are coloured separately with NGUI colour tags;
		// "A|B" becomes "[FFFFFF]A[-][E8EA35]B[-]", and any third segment is dropped.
		if (description.Contains("|")) {
			string[] s = description.Split ('|');
			showMsg += "[FFFFFF]" + s [0] + "[-]" + "[E8EA35]" + s [1] + "[-]";
		} else {
			showMsg = description;
		}
		mUI.mTopProgress.labTarget.text = showMsg;
		mUI.mTopProgress.labProgress.text = "0";
		
		mUI.mProgress.labTarget.text = levelMessage.targetDescription;

		PlayTargetAni ();

		ResetStars (true);//重置星星状态

		// 只有某些类型的关卡中才需要显示时间倒计时
		if (CalcTime ()) {
			// completeType 1 labels the bottom bar as a time countdown; any other value labels it
			// as a distance countdown, matching the two branches of UpdateTime.
			if(levelMessage.completeType == 1)
			{
				mUI.mProgress.labTimeType.text = "倒计时";
			}
			else
			{
				mUI.mProgress.labTimeType.text = "倒计距离";
			}
			mUI.mProgress.rlTime.SetActive(true);
		} else {
			mUI.mProgress.labTimeType.text = "";
			mUI.mProgress.rlTime.SetActive(false);
		}

		// BOSS关和其他种类关卡的差别

		switch ((levelTypeInUI)levelMessage.levelType) {
		// These three types never show the top bar; every other type shows it unless the stored
		// last game state is cooking.
		case levelTypeInUI.CatchNPC:// BOSS关没有顶部条
		case levelTypeInUI.BuffPropMatch:
		case levelTypeInUI.BossWar:
			mUI.mTopProgress.rlTopInfo.SetActive(false);
			break;
		// 如果是coking模式下，不显示顶部条
		default:
			GameModel model = (GameModel)GameDataManager.getVali(G_DataType.GAME_LAST_STATE, false);
			if(model == GameModel.cooking){
				mUI.mTopProgress.rlTopInfo.SetActive(false);
			}
			else{
				mUI.mTopProgress.rlTopInfo.SetActive(true);
			}

			break;
		}
        
        // The bottom bar starts hidden whichever branch ran above.
        mUI.mProgress.rlProgress.SetActive(false);//底部条
	}

	// 是否显示底部时间状态栏
	bool CalcTime() {
		// True for completeType 1 on any level type except 5, and for level types 1, 2, 3 and 7
		// whatever their completeType; for example type 5 with completeType 1 gives false.
		if ((levelMessage.completeType == 1
			&& levelMessage.levelType != 5)
			|| levelMessage.levelType == 7
			|| levelMessage.levelType == 1
			|| levelMessage.levelType == 2
			|| levelMessage.levelType == 3) {
			return true;
		} else {
			return false;
		}
	}

	// 根据关卡动态设置要停亮的星星数量
	bool CalcStarInGame() {
		// False for level types 7, 8, 9 and 10, true for all others; it decides whether
		// PlayStarsAtProgressShownAni reveals the stars beside the slider.
		if (levelMessage.levelType == 9 ||
			levelMessage.levelType == 10 ||
			levelMessage.levelType == 7 ||
			levelMessage.levelType == 8 ||
			levelMessage.levelType == 10) {
			return false;
		} else {
			return true;
		}
	}


	public void changeUIShow(float point) //实现了BaseGame的回调接口
	{
		// Calls that arrive before ShowPage has loaded levelMessage are ignored.
		if (levelMessage == null)
			return;
		// The reward fly-in and the bottom bar update run for every level type before the
		// type-specific refresh.
		PlayGetRewardTween (point);

		if (CalcTime ()) {
			UpdateTime(point);
		}

		switch ((levelTypeInUI)levelMessage.levelType) {
		case levelTypeInUI.BuffPropMatch://移动距离
			RefreshLeftAsBufferRaceDistance(point);
			break;

		case levelTypeInUI.BossWar: //面板没有显示--什么都不干
			
			break;

		case levelTypeInUI.CatchNPC:
			break;

		case levelTypeInUI.GetPickup:
		case levelTypeInUI.GetObstacle:
		case levelTypeInUI.GetProp:
			RefreshLeftAsPickup(point);
            break;

		case levelTypeInUI.RunTime:
			RefreshLeftAsTime(point);
			break;

		default:
			RefreshLeftAsEndDistance(point, true);
			break;
		}
	}

	public void RefreshLeftAsNPCDistance(float point)
	{
		// Negative input is clamped to 0; the slider falls linearly over 100, so point 40 gives
		// 0.6, and anything above 100 is held at 0 by Max.
		if (point < 0)
		{
			point = 0;
		}
		mUI.mTopProgress.labProgress.text = (int)(point) + "米";
		temp1 = 1 - point / 100;
		targetSliderValue = Mathf.Max(0, temp1);
	}

	public void RefreshLeftAsBufferRaceDistance(float point){
		// 达到距离
		mUI.mTopProgress.labProgress.text = (int)(levelMessage.minNumber - point) + "米";
		temp1 = point / levelMessage.minNumber;
		targetSliderValue = Mathf.Max(0, temp1);
	}

	// 星级和距离有关系的关卡
	private void RefreshLeftAsEndDistance(float point, bool calcStar)
	{
		// Each star owns a third of the slider. temp2 is the next star's threshold and temp1 the
		// remaining gap; crossing it awards at most one star per call. With thresholds 100, 200
		// and 300, nowStar 1 and point 150, temp1 = 200 − 150 = 50 and the segment width is 200 −
		// 100 = 100, so the slider is (1 − 50/100)·0.33 + 0.33 = 0.495.
		if (calcStar)
		{
			if (nowStar >= 3)
			{
				// Once all three stars are earned, the label is pinned to the last star condition
				// and the bar stays full.
				mUI.mTopProgress.labProgress.text = levelMessage.getStarCondition()[2] + "米";
				targetSliderValue = 1f;
				return;
			}
			
			temp2 = levelMessage.getStartCondition(nowStar+1);
			temp1 = temp2 - point;
			if (temp1 < 0) 
			{	
				temp1 = 0;

                //播放亮星星动画
				nowStar++;
				PlayStarAni (nowStar);
			}

			// Checked again because the star awarded just above may have been the third.
			if (nowStar >= 3)
			{
				mUI.mTopProgress.labProgress.text = levelMessage.minNumber + "米";
				targetSliderValue = 1f;
				return;
			}
			
			temp2 = levelMessage.getStartCondition (nowStar + 1);
			mUI.mTopProgress.labProgress.text = (int)(point) + "米";
			if (nowStar > 0)
			{
				temp2 -= levelMessage.getStartCondition (nowStar);
			}

			targetSliderValue = (1 - temp1 / temp2) * 0.33f + nowStar * 0.33f;
			targetSliderValue = Mathf.Min (1f, targetSliderValue);
		}
		else
		{
			// Plain remaining-distance mode: the label counts down to 0 and the slider falls from
			// 1 as point approaches minNumber.
			mUI.mTopProgress.labProgress.text = (int)(levelMessage.minNumber - point) + "米";
			targetSliderValue = 1 - point / levelMessage.minNumber;
		}
	}

	private void RefreshLeftAsPickup(float point) {
		intTemp = (int)point;

		if (nowStar >= 3)
		{
			mUI.mTopProgress.labProgress.text = levelMessage.getStartCondition(3) + "个";
			targetSliderValue = 1f;
			return;
		}
		
		temp2 = levelMessage.getStartCondition(nowStar+1);
		temp1 = temp2 - point;
		// Uses <= where the distance version uses <, so reaching a count exactly earns the star:
		// with a next threshold of 10, point 10 awards it.
		if (temp1 <= 0) 
		{
			temp1 = 0;
			
			nowStar++;
			PlayStarAni (nowStar);
		}
		
		if (nowStar >= 3)
		{
			mUI.mTopProgress.labProgress.text = levelMessage.getStartCondition(3) + "个";
			targetSliderValue = 1f;
			return;
		}	
		
		temp2 = levelMessage.getStartCondition (nowStar + 1);
		mUI.mTopProgress.labProgress.text = (int)point + "个";

		if (nowStar > 0)
		{
			temp2 -= levelMessage.getStartCondition (nowStar);
		}
		
		targetSliderValue = (1 - temp1 / temp2) * 0.33f + nowStar * 0.33f;
		targetSliderValue = Mathf.Min (1f, targetSliderValue);
	}

	private void RefreshLeftAsTime(float point)
	{
		// Star n is earned once point reaches its threshold. The slider here scales point against
		// the whole next threshold rather than the gap from the previous one: with nowStar 1, a
		// next threshold of 20 and point 10, it is 10/20·0.33 + 0.33 = 0.495.
		timeTemp = 1 - point / message.minNumber;

		if(nowStar < 3 && levelMessage.getStartCondition(nowStar+1) <= point) {
			nowStar++;
			PlayStarAni (nowStar);
		}

		if (nowStar >= 3) {
			targetSliderValue = 1f;
		} else {
			targetSliderValue = (point  / levelMessage.getStartCondition(nowStar + 1)* 0.33f  +nowStar * 0.33f);
			targetSliderValue = Mathf.Min (1f, targetSliderValue);
		}

		// The remaining time is converted to hundredths of a second. With minNumber 90 and point
		// 15.5, that is 7450, giving 1 minute, 14 seconds and 50 hundredths.
		int timePoint = (int)((message.minNumber-point)*100);
		//已经到达终点，显示满载星星，并显示游戏结束按钮
		if(timePoint < 0)
		{
			timePoint = 0;
		}

		timePoint = timePoint < 0 ? 0 : timePoint;
		int mm2 = timePoint % (100*60);
		int mm = timePoint / (100*60);
		
		int ss = mm2 / 100;
		int ms = mm2 % 100;
		string tString = mm + "分" + ss.ToString("d2") + "秒" + ms.ToString("d2");
		mUI.mTopProgress.labProgress.text = tString;
	}

    private void UpdateTime(float point)
    {
        if (levelMessage.completeType == 1)
        {
            // Time mode: the bar's x scale is the fraction of time left, driven by
            // DynamicData.RunTime rather than the point argument.
            timeTemp = 1 - DynamicData.RunTime / message.minNumber;
            mUI.mProgress.spTimeProgress.transform.localScale = new Vector3(timeTemp, 1, 1);
            temp1 = message.minNumber - DynamicData.RunTime;

            int timePoint = (int)(temp1 * 100);

            //已经到达终点，显示满载星星，并显示游戏结束按钮
            if (timePoint < 0)
            {
                timePoint = 0;
            }

            if (levelMessage.completeType == 1)
            {
                // Remaining seconds in [1, 12) are floored, so ShowCountdown receives 11 down to 1
                // (10.7 sends 10). At 0 or below it receives 0, and between 0 and 1 nothing is
                // sent.
                if (temp1 >= 1 && temp1 < 12)
                {
                    ShowCountdown((int)Mathf.Floor(temp1));
                }
                else if (temp1 <= 0)
                {
                    ShowCountdown(0);
                }
            }

            timePoint = timePoint < 0 ? 0 : timePoint;
            int mm2 = timePoint % (100 * 60);
            int mm = timePoint / (100 * 60);

            int ss = mm2 / 100;
            int ms = mm2 % 100;
            string tString = mm + "分" + ss.ToString("d2") + "秒" + ms.ToString("d2");
            mUI.mProgress.labTimeMsg.text = tString;
        }
        else		// 按距离的方式显示
        {
            // Distance mode: both the bar scale and the remaining metres are clamped at 0 once the
            // finish is passed, and the label shows one decimal place.
            timeTemp = 1 - DynamicData.RunDistance / message.minNumber;
            temp1 = message.minNumber - DynamicData.RunDistance;
            if (timeTemp < 0)
            {
                timeTemp = 0;
            }
            mUI.mProgress.spTimeProgress.transform.localScale = new Vector3(timeTemp, 1, 1);

            if (temp1 < 0)//如果已经到达终点，终点距离设置为0
            {
                temp1 = 0;
            }
            mUI.mProgress.labTimeMsg.text = temp1.ToString("0.0") + "米";
        }
	}
		
	private void ShowCountdown(int time)
	{
		if (lastCountTime == time) {
			return;
		}

		// Digit 11 only opens the countdown container and intro with both digits hidden. Digit 10
		// needs two digit sprites, and 1..9 use one sprite named "jf" plus the digit.
		if (time == 11) {
			mUI.mTop.rlContent.SetActive (true);
			mUI.mTop.rlTime.SetActive (true);
			mUI.mTop.rlFail.SetActive (false);
			if (mUI.mTop.anima != null) {
				mUI.mTop.anima.startIntro (false);
			}
			mUI.mTop.spNums [0].gameObject.SetActive (false);
			mUI.mTop.spNums [1].gameObject.SetActive (false);
		} else if (time == 10) {
			mUI.mTop.spNums [0].gameObject.SetActive (true);
			mUI.mTop.spNums [1].gameObject.SetActive (true);
			mUI.mTop.spNums [0].spriteName = "jf1";
			mUI.mTop.spNums [1].spriteName = "jf0";
			mUI.mTop.spNums [0].MakePixelPerfect ();
			mUI.mTop.spNums [1].MakePixelPerfect ();
		} else if (time <= 0) {
			
			// At zero the outcome is decided by level type: RunDistance asks the manager to settle
			// using the run distance; CatchRide and CatchNPC count as failure; the other listed
			// types count as success. Any type not listed keeps 0 and so shows the fail view.
			int starNumber = 0;
			
			// 通过当前游戏的数据拿到完成的星星数量
			
			switch ((levelTypeInUI)levelMessage.levelType) {
			case levelTypeInUI.RunDistance: //强制美术走到终点旗帜处
				starNumber = ModelLevelManager.instance.gameOverAndGetReward ((int)DynamicData.RunDistance, true).starNumber;//返回完成的星星数量
				break;
				
			case levelTypeInUI.CatchRide:
			case levelTypeInUI.CatchNPC://BOSS的距离条
				starNumber = 0; // 0代表失败，1代表成功
				break;
				
			case levelTypeInUI.GetPickup:
			case levelTypeInUI.GetObstacle:
			case levelTypeInUI.GetProp:
			case levelTypeInUI.RunTime:
			case levelTypeInUI.KillBoss:
			case levelTypeInUI.BuffPropMatch:
			case levelTypeInUI.BossWar:
				starNumber = 1;
				break;
			}
			// starNumber大于0认为过关，小于等于0认为失败
			
			if (starNumber <= 0) {
				mUI.mTop.rlTime.SetActive (false);
				mUI.mTop.rlFail.SetActive (true);
				if (mUI.mTop.failedAnima != null) {
					mUI.mTop.failedAnima.startIntro (false);
				}
			}
		} else {
			mUI.mTop.spNums [0].gameObject.SetActive (true);
			mUI.mTop.spNums [1].gameObject.SetActive (false);
			mUI.mTop.spNums [0].spriteName = "jf" + time;
			mUI.mTop.spNums [0].MakePixelPerfect ();
		}

		lastCountTime = time;
	}

	void getSliderValue(int point, UIModeType type) {
		float sliderValue = 0f;
		if (type == UIModeType.PropRace) {
			// Outside PropRace this uses the 0-based starConditions array: with {100, 200, 300},
			// nowStar 1 and point 150, it gives 0.33·(1 + 50/100) = 0.495. The result is clamped
			// to 0..1.
			sliderValue = point / message.minNumber;
		} else {
			if (nowStar == 0) {
				float temp = (float)point / (float)message.starConditions[0];
				sliderValue =  temp * 0.33f;
			} else {
				//  解锁数量 + （完成程度 / 解锁的距离 = 这个值代表0 - 一颗星解锁完成程度 ） * 1星的完成占比
				sliderValue = 0.33f * (nowStar + ((float)(point - message.starConditions[nowStar - 1]) / (float)(message.starConditions[nowStar] - message.starConditions[nowStar - 1])));
			}
		}
		sliderValue = Mathf.Min(1f, Mathf.Max(0f, sliderValue));
		targetSliderValue = sliderValue;
	}

	public void PlayTargetTweenPart2() 
	{
		// Needs at least two TweenPosition components on target and a scene object named "Camera".
		// The end x is 80 past 1280 times the aspect ratio, so 16:9 gives 80 + 2275 = 2355.
		TweenPosition[] tps = target.GetComponents<TweenPosition> ();
		Camera cam = GameObject.Find ("Camera").GetComponent<Camera> ();
		int width = (int)(1280 * cam.aspect);
		tps [1].to = new Vector3 (80 + width , -100, 0);
		tps [1].ResetToBeginning ();
		tps [1].PlayForward ();
	}

	public void ResetTargetTween()
	{
		// Parks the target far to the left, the reset position for the tween above.
		target.localPosition = new Vector3 (-2000, -100, 0);
	}

	public void GameDead(int point) {
		Debug.Log ("游戏中死亡条件触发：" + point);
	}
	
	public void GameTimeOver(int point) {
		mUI.mTop.rlTime.SetActive (false);
		mUI.mTop.rlFail.SetActive (false);

		bool needShowGetting = false;

		// UILevelType 3 always settles with 0 and shows the zero-star view, and this branch leaves
		// the panel open. Other types settle with point, show the result when at least one star
		// was earned, then hide the panel.
		if (levelMessage.UILevelType == 3) {//合成关默认显示不过关UI
			GameOverMessage msg = ModelLevelManager.instance.gameOverAndGetReward (0, true);//starNumber　返回下一关id和完成的星星数量.
			ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar();
		}else {
			GameOverMessage msg = ModelLevelManager.instance.gameOverAndGetReward (point, true);//starNumber　返回下一关id和完成的星星数量.
			if (msg.starNumber > 0) {
				ModelLevelManager.instance.TryShowResult (msg, false);
			} else {
				ModelLevelUIController.ModelLevelImpl.ChallengeZeroStar ();
			}
			Hide (true, false);
		}
	}

	public void GameFinish(int time) {
		// Hides the top bar before the result is shown, then settles using the elapsed time.
		mUI.mTopProgress.rlLeftInfo.SetActive(false);
		mUI.mTopProgress.rlTopInfo.SetActive(false);

		GameOverMessage msg = ModelLevelManager.instance.gameOverAndGetReward ((int)time, true);//starNumber　返回下一关id和完成的星星数量.
		ModelLevelManager.instance.TryShowResult (msg, false);
	}

	// 隐藏面板底部的进度
	public void HideProgress()
	{
		mUI.mTopProgress.rlLeftInfo.SetActive (false);
        mUI.mTop.rlTime.SetActive (false);
        mUI.mTop.rlFail.SetActive (false);

	}

	/// <summary>
	/// 重置数据
	/// </summary>
	public void ResetValue() {
		// Used by ShowPage and OnDisable so every showing starts from zero stars. It also stops
		// running coroutines, including the slider grow and star reveals.
		mUI.mProgress.slider.value = 0f;
		nowStar = 0;
		for (int i = 0, length = mUI.mProgress.stars.Count; i < length; i++) {
			mUI.mProgress.stars [i].setStatue (false, i);
		}
		tempNumber = 0;
		shouldShowGetTween = false;
		firstEnterGamePlay = true;
		fadeInModelLevelSprite.gameObject.SetActive (true);
		modelType.gameObject.SetActive (false);
		this.StopAllCoroutines ();
	}

	public void playFirstEnterTweenShow()
	{
		this.StartCoroutine (showModelTypeEnterGameTween ());
	}

	IEnumerator showModelTypeEnterGameTween()
	{
		// Plays only once per reset. The start x places the label's last character relative to the
		// centre line: a printed width of 600 gives −(300 − 200) = −100.
		if (firstEnterGamePlay) {
			firstEnterGamePlay = false;
			TweenPosition tp = modelType.GetComponent<TweenPosition> ();
			int width = -((int)target.GetComponent<UILabel> ().printedSize.x / 2 - 200);//要求最后一个字左边距离剧中线一段距离
			tp.from = new Vector3 (width, 420, 0);
			tp.ResetToBeginning ();
			tp.gameObject.SetActive (true);
			fadeInModelLevelSprite.gameObject.SetActive (false);
			tp.PlayForward ();
			yield return new WaitForSeconds(3.5f);
		}
	}

	void InitGetRewardTween ()
	{
		// Fly-ins are enabled only when a sprite name is provided. Their duration depends on the
		// last star condition: above 200 gives 0.3 s, below 30 gives 0.7 s, and in between
		// −0.0024·c + 0.772, so 100 gives 0.532 s and the line meets 0.7 at 30.
		if (message.gameRewardTweenIconSpriteName != "" && message.gameRewardTweenIconSpriteName != null) {
			shouldShowGetTween = true;
			getRewardInGameItem.GetComponent<UISprite> ().spriteName = message.gameRewardTweenIconSpriteName;
			if (message.starConditions [message.starConditions.Length - 1] > 200) {
				getRewardInGameItem.GetComponent<TweenPosition> ().duration = 0.3f;
			} else if (message.starConditions [message.starConditions.Length - 1] < 30) {
				getRewardInGameItem.GetComponent<TweenPosition> ().duration = 0.7f;
			} else {
				getRewardInGameItem.GetComponent<TweenPosition> ().duration = -0.0024f * message.starConditions [message.starConditions.Length - 1] + 0.772f;
			}
		}
	}

	void InitLeftTarget ()
	{
	}


	// Update is called once per frame
	void Update () {
		// Time-based easing: at speed 5 and 60 fps, each frame closes about 8% of the remaining
		// gap to targetSliderValue.
		mUI.mTopProgress.mSlider.value = Mathf.Lerp(mUI.mTopProgress.mSlider.value, targetSliderValue, Time.deltaTime * speed);
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
		ResetValue ();
	}

    void OnClose()
    {
        // Closing is forwarded to the level controller.
        ModelLevelUIController.ModelLevelImpl.GamePanelOnClose();
    }

    #region Static Instance methods

	/// <summary>
	/// 隐藏界面
    /// <param name="gameEnd">是否表示游戏结束</param>
	/// <param name="destroy">是否同时销毁</param>
	/// </summary>
	public static void Hide(bool gameEnd, bool destroy = false)
	{
		// Hides the panel by its registered Name; the gameEnd flag takes no part in the call.
		UIManager.instance.HidePanel(Name, destroy);
    }
	
	/// <summary>
	/// 游戏开始显示界面
	/// </summary>
	public static void Show(bool newGame = true)
	{
        // A panel that is already active is not re-initialised. _instance is assigned in Awake, so
        // ShowPage is reached only when ShowPanel has woken the panel.
        if (_instance != null && _instance.gameObject.activeSelf) {
			return;
		}
        UIManager.instance.ShowPanel(Name, 0);
        _instance.ShowPage(newGame);
	}
	
	/// <summary>
	/// 显示内容
	/// </summary>
	private void ShowPage(bool newGame)
	{
        // Order matters: levelMessage must be loaded before Flush, and message before
        // InitGetRewardTween. Flush runs last because it starts the intro animations.
        leftTargetPanel.gameObject.SetActive(false);

        levelMessage = ModelLevelManager.instance.getModelLevelMessage();

        ResetValue();

		// 顶部条
		mUI.mTopProgress.rlCenterInfo.SetActive (false);
		mUI.mTopProgress.rlLeftInfo.SetActive (false);
		mUI.mTopProgress.rlTopInfo.SetActive (false);

		mUI.mTopProgress.spTargetLogo.gameObject.SetActive (false);
		mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation> ().enabled = false;
		ResetStarsAtProgress (false);

        message = ModelLevelManager.instance.getModelLevelGameMessage();
		InitGetRewardTween();
			
		Flush();
	}

	
    #endregion Instance methods

    #region Global Static fields

	void Awake() {
		_instance = this;
	}

	/// <summary>
	/// 单例实例
	/// </summary>
	public static UI_ModelLevelGamePanel instance
	{
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// 单例变量
	/// </summary>
	private static UI_ModelLevelGamePanel _instance;
    #endregion

	private void PlayGetRewardTween(float point) {
		// Fires once per rise in the integer part: 2.7 then 3.1 spawns one copy, and a jump from 3
		// to 6 also spawns only one.
		if (shouldShowGetTween && (int)point > tempNumber) {
			tempNumber = (int)point;
			GameObject item = NGUITools.AddChild (this.gameObject, getRewardInGameItem.gameObject);
			item.transform.localPosition = Vector3.zero;
			TweenPosition tp = item.GetComponent<TweenPosition> ();

			//父物体必须是UIPanel
			item.transform.parent = mUI.mTopProgress.spLogo.transform;

			tp.from = item.transform.localPosition;
			tp.to = Vector3.zero;

			tp.ResetToBeginning ();
			item.SetActive (true);
			tp.PlayForward ();
		}
	}

	public void GetRewardTweenFinish(GameObject temp) {
		// Destroys the spent copy and pulses the logo scale: forward, a 0.2 s wait, then reverse.
		Destroy (temp);
		StartCoroutine (modelTypeTween ());
	}

	IEnumerator modelTypeTween()
	{
		TweenScale ts = mUI.mTopProgress.rlLogo.GetComponent<TweenScale> ();
		ts.PlayForward ();
		yield return new WaitForSeconds(0.2f);
		ts.PlayReverse ();
	}

	//关卡结束之后（完成或者失败），播放小游戏结束的动画
	public void PlayGameEndAni() {
		if (gameEndAni != null) {
            gameEndAni.startIntro(false);
		}
	}
	/// <summary>
	/// 重置显示星星
	/// </summary>
	/// <param name="visialbe">如果是true，归隐顶部，如果是false,进度条占用</param>
	public void ResetStars(bool visialbe) {
		// Returns every top star to its dark sprite numbered from 1 and its dark background, and
		// shows or hides them all.
		int length = mUI.mTopProgress.spStars.Count;
		for (int i = 0; i < length; i++) {
			UISprite sp = mUI.mTopProgress.spStars [i];
			sp.spriteName = "ye_dark_" + (i + 1);
			sp.parent.GetComponent<UISprite> ().spriteName = "star_bg_dark";
			sp.gameObject.SetActive (visialbe);
			sp.MakePixelPerfect ();
		}
	}

	/// <summary>
	/// 进度条边上，带扭曲效果目标星星，显示与隐藏
	/// </summary>
	/// <param name="visialbe">If set to <c>true</c> disappear.</param>
	public void ResetStarsAtProgress(bool visialbe) {
		int length = mUI.mTopProgress.spStarsAtProgress.Count;
		for (int i = 0; i < length; i++) {
			UISprite sp = mUI.mTopProgress.spStarsAtProgress [i];
			sp.gameObject.SetActive (visialbe);
		}
	}

	/// <summary>
	/// 3颗星完成度完成后显示
	/// </summary>
	IEnumerator PlayStarsAtProgressShownAni(){
		// Reveals the stars beside the slider one at a time, 0.2 s apart, only on level types
		// where CalcStarInGame allows it.
		if (CalcStarInGame ()) {
			int count = mUI.mTopProgress.spStarsAtProgress.Count;
			for (int i = 0; i < count; i++) {
				UISprite sp = mUI.mTopProgress.spStarsAtProgress [i];
				sp.gameObject.SetActive (true);
				yield return new WaitForSeconds(0.2f);
			}
		}
	}

	public void OnTargetAniEnd(){
		// testObj acts as a probe: placed at a point under one parent, then reparented to
		// tranCache (world position kept), it yields that point in tranCache space. The start and
		// end points of the logo slide are found this way.
		Transform tempTransform = mUI.mTopProgress.tranCache;
		mUI.mTopProgress.spTargetLogo.transform.parent = tempTransform;
		mUI.mTopProgress.spTargetLogo.gameObject.SetActive (true);

		mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.tranTargetLogoContainer;//设置对象，临时点
		mUI.mTopProgress.testObj.transform.localPosition = new Vector3 (0, 15, 0);
		mUI.mTopProgress.testObj.transform.parent = tempTransform;
		Vector3 startTemp = mUI.mTopProgress.testObj.transform.localPosition;

		mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.spLogo.transform.parent;//这个位置才是真正的对象所在位置
		mUI.mTopProgress.testObj.transform.localPosition = Vector3.zero;
		mUI.mTopProgress.testObj.transform.parent = tempTransform;
		Vector3 endTemp = mUI.mTopProgress.testObj.transform.localPosition;

		LTAnimation ani1 = mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation> ();
		if (ani1 != null) {
			if (ani1 is LTSlideAnima2 ) {
				LTSlideAnima2	s = (LTSlideAnima2)ani1;
				s.startPos = startTemp;
				s.endPos = endTemp;
			}
			// When the slide finishes, FloatTargetAniCallback unsubscribes itself and continues
			// with OnTargetLogoAniEnd.
			ani1.callback += FloatTargetAniCallback;
			ani1.startIntro(false);
		}
	}

	//播放飞入进度条的动画
	public void OnTargetLogoAniEnd() {
        mUI.mTopProgress.rlCenterInfo.SetActive (false);
		mUI.mTopProgress.spTargetLogo.gameObject.SetActive (false);
		mUI.mTopProgress.spTargetLogo.transform.parent = mUI.mTopProgress.tranTargetLogoContainer;
		mUI.mTopProgress.spTargetLogo.transform.localPosition = Vector3.zero;//归位

		// Level type 10 skips the slider intro. Others hide the fill and thumb until PlaySliderAni
		// has grown the background.
		if(levelMessage.levelType != 10)
		{
			
			mUI.mTopProgress.mSlider.foregroundWidget.gameObject.SetActive (false);
			mUI.mTopProgress.mSlider.thumb.gameObject.SetActive (false);
			mUI.mTopProgress.rlLeftInfo.SetActive (true);

			StartCoroutine("PlaySliderAni");
		}
	}

	/// <summary>
	/// 异步实现，初始化进度条滚动滚动条
	/// </summary>
	IEnumerator PlaySliderAni(){
		mUI.mTopProgress.mSlider.value = 0f;
		mUI.mTopProgress.mSlider.backgroundWidget.width = 0;
		// The background grows 5 units per frame; yielding any plain value waits one frame, so a
		// sliderHeight of 300 takes 60 frames. It is then snapped to the exact width.
		while (mUI.mTopProgress.mSlider.backgroundWidget.width < mUI.mTopProgress.sliderHeight) {
			mUI.mTopProgress.mSlider.backgroundWidget.width += 5;
			yield return 2;
		}

		mUI.mTopProgress.mSlider.backgroundWidget.width = (int)(mUI.mTopProgress.sliderHeight);
		mUI.mTopProgress.mSlider.foregroundWidget.gameObject.SetActive (true);
		mUI.mTopProgress.mSlider.thumb.gameObject.SetActive (true);

		StartCoroutine (PlayStarsAtProgressShownAni ());
	}

	public void PlayStarAni(int star) {
		Transform tempTransform = mUI.mTopProgress.tranCache;
		mUI.mTopProgress.spFloatStar.transform.parent = tempTransform;

		// Callers increment nowStar before calling, so nowStar − 1 is the index of the star just
		// earned and equals star − 1.
		for (int i = 0; i < mUI.mTopProgress.starEffectCount;++i) {
			GameObject tempGameObject = Instantiate(mUI.mTopProgress.starEffect) as GameObject;
			tempGameObject.transform.parent = mUI.mTopProgress.spStarsAtProgress [nowStar-1].transform;//starEffect是挂载在spStarsAtProgress下的
			tempGameObject.transform.localPosition = Vector3.zero;
			tempGameObject.transform.localScale = Vector3.one;
		}

		// The same testObj probe finds the path from the progress-side star to the matching top
		// star, both in tranCache space.
		mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.spStarsAtProgress [star - 1].transform.parent;//设置对象，临时点
		mUI.mTopProgress.testObj.transform.localPosition = Vector3.zero;
		mUI.mTopProgress.testObj.transform.parent = tempTransform;
		Vector3 startTemp = mUI.mTopProgress.testObj.transform.localPosition;

		mUI.mTopProgress.testObj.transform.parent = mUI.mTopProgress.spStars [star - 1].transform;//这个位置才是真正的对象所在位置
		mUI.mTopProgress.testObj.transform.localPosition = Vector3.zero;//归位
		mUI.mTopProgress.testObj.transform.parent = tempTransform;
		Vector3 endTemp = mUI.mTopProgress.testObj.transform.localPosition;

		// The floating star only flies while the top bar is shown; otherwise only the controller
		// notification below runs.
		if (mUI.mTopProgress.rlTopInfo.activeSelf) {
			LTAnimation ani1 = mUI.mTopProgress.spFloatStar.GetComponent<LTAnimation> ();
			mUI.mTopProgress.spFloatStar.spriteName = "ye_light_" + star;
			mUI.mTopProgress.spFloatStar.MakePixelPerfect ();
			if (ani1 != null) {
				ani1.gameObject.SetActive (true);
				if (ani1 is LTSlideAnima2) {
					LTSlideAnima2 s = (LTSlideAnima2)ani1;
					s.startPos = startTemp;
					s.endPos = endTemp;
				}
				ani1.callback += floatStarAniCallback;
				ani1.startIntro (false);
			}
		}
		if (star > 0) {
			//移动到星星处后开始播放星星放大缩小光效
			ModelLevelUIController.ModelLevelImpl.OnReachStar (nowStar);
		}
	}

	public void OnFloatStartAniEnd() {
		mUI.mTopProgress.spFloatStar.gameObject.SetActive (false);
		// Ignores star counts outside 1..3. It lights every top star up to nowStar and adds one
		// effect on the newest.
		if (nowStar <= 0 || nowStar > 3) {
			return;
		}
		mUI.mTopProgress.spStars[nowStar-1].spriteName = "ye_light_" + nowStar;
		mUI.mTopProgress.spStars[nowStar-1].parent.GetComponent<UISprite> ().spriteName = "star_bg_light";
		mUI.mTopProgress.spStars[nowStar-1].MakePixelPerfect ();

		for(int a = 0;a<nowStar;a++) {
			mUI.mTopProgress.spStars[a].spriteName = "ye_light_" + (a+1);
			mUI.mTopProgress.spStars[a].parent.GetComponent<UISprite> ().spriteName = "star_bg_light";
			mUI.mTopProgress.spStars[a].MakePixelPerfect ();
		}

		GameObject temp2 = Instantiate(mUI.mTopProgress.starEffect) as GameObject;

		temp2.transform.parent = mUI.mTopProgress.spStars[nowStar-1].transform;
		temp2.transform.localPosition = Vector3.zero;
		temp2.transform.localScale = Vector3.one;
	}
	
	//以逐渐变大效果模式展示任务目标
	public void PlayTargetAni() {
		// tarAniCount counts the non-null intro animations started here; ani_callback decrements
		// it and moves on once all have finished.
		mUI.mTopProgress.tarAniCount = 0;
		mUI.mTopProgress.rlCenterInfo.SetActive (true);

        mUI.mTopProgress.spTargetLogo.spriteName = levelMessage.iconSpriteName;
        mUI.mTopProgress.spTargetLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		mUI.mTopProgress.spTargetLogo.MakePixelPerfect ();
		mUI.mTopProgress.spTargetLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		// Sizing with free aspect then switching to height-based with height 150 scales the icon
		// to 150 high while keeping its native proportions.
		mUI.mTopProgress.spTargetLogo.height = 150;
		mUI.mTopProgress.spTargetLogo.GetComponent<LTAnimation> ().enabled = false;
		mUI.mTopProgress.spTargetLogo.gameObject.SetActive (true);
		mUI.mTopProgress.spTargetLogo.transform.localPosition = new Vector3 (0, 15, 0);

        mUI.mTopProgress.spLogo.spriteName = levelMessage.iconSpriteName;
        mUI.mTopProgress.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
		mUI.mTopProgress.spLogo.MakePixelPerfect ();
		mUI.mTopProgress.spLogo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
		mUI.mTopProgress.spLogo.height = 150;

		int length = mUI.mTopProgress.anis.Count;
		for(int i = 0; i < length; i++) {
			LTAnimation ani = mUI.mTopProgress.anis[i];
			if (ani != null) {
				mUI.mTopProgress.tarAniCount++;
				ani.startIntro (false);
				ani.callback += ani_callback;
			}
		}
	}
	/// <summary>
	/// Only a finished intro counts. Each animation unsubscribes itself, so a later replay does not
	/// add a second handler.
	/// </summary>
	void ani_callback(LTAnimation target, bool intro, bool finish) {
		if (intro && finish) {
			mUI.mTopProgress.tarAniCount--;
			target.callback -= ani_callback;
			if (mUI.mTopProgress.tarAniCount <= 0) {
				OnTargetAniEnd ();
			}
		}
	}

	void FloatTargetAniCallback(LTAnimation target, bool intro, bool finish) {
		if (intro && finish) {
			target.callback -= FloatTargetAniCallback;
			OnTargetLogoAniEnd ();
		}
	}

	/// <summary>
	/// One-shot handler: it removes itself, then lights the earned star in the top bar.
	/// </summary>
	void floatStarAniCallback(LTAnimation target, bool intro, bool finish) {
		if (intro && finish) {
			target.callback -= floatStarAniCallback;
			OnFloatStartAniEnd ();
		}
	}
}
