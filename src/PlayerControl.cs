/*
 * Drives the player's runner each frame while the game is Running or LevelComplete: it gates
 * input, moves through characterState, adds up run time, distance and score, and kills the player
 * after ten seconds airborne. In any other state Update only advances the death timer, which after
 * 1.5 s hands over to GameOver; GameOver chooses between several kinds of resurrection and the
 * game-over UI. OnDead stores deathType first, so a later Resurrection can use it to put a fallen
 * player back on the track. Lane changes and the speed-up effect run as coroutines started by
 * name, so each new trigger restarts them.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayerControl : CharacterControl {

	private static PlayerControl instance;
	[HideInInspector]
	public bool EnableInput = true;
	public GameObject DestyorObsEffectPrefab;
	public GameObject deathGonEffectPrefab;
	/// <summary>
	/// Calls base.Awake first, then stores this as the singleton so Instance needs no scene lookup.
	/// </summary>
	public new void Awake() {
		base.Awake ();
		instance = this;
	}

	public GameObject BigWaterParticle;
	public GameObject speedUpParticle;

	public override void Init () {
		base.Init ();
		prePosition = trans.position;	
	}

	/// <summary>
	/// Returns the stored instance; if none is set yet, it falls back to the GameObject named
	/// "Player" and caches its PlayerControl, giving null when no such object exists.
	/// </summary>
	public static PlayerControl Instance {
		get {
			if (instance == null) {
				if (GameObject.Find("Player")) instance = GameObject.Find("Player").GetComponent<PlayerControl>();
			}

			return instance;
		}
	}
	
	public override void UpdateLate () {
		if(Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete) {
			if(characterState != null) {
				characterState.UpdateLate();
			}
		}
	}

	/// <summary>
	/// Stopping by name before starting ends any running countdown, so a second trigger restarts
	/// the full duration instead of an earlier timer hiding the particle early.
	/// </summary>
	public void showSpeedupParticle(float dur) {
		StopCoroutine("doSpeedupParticle");
		StartCoroutine("doSpeedupParticle",dur);
	}

	IEnumerator doSpeedupParticle(float dur) {
		if (speedUpParticle) speedUpParticle.SetActive(true);
		yield return new WaitForSeconds(dur);
		if (speedUpParticle) speedUpParticle.SetActive(false);
	}
	
	public override void changeTargetTrackId(int trackId) {
		character.trackId = trackId;
	}

	/// <summary>
	/// Returns early when already on the target lane; otherwise trackId changes at once and the
	/// coroutine only raises shiftSpeed briefly. It is started by name so the by-name stop can find
	/// it.
	/// </summary>
	public override void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15) {
		if(targetTrackId == character.trackId) return;
		character.trackId = targetTrackId;
		StopCoroutine("doMoveToTargetTrack");
		StartCoroutine("doMoveToTargetTrack",turnSpeed);
	}
	
	float oldturnSpeed;
	bool isShiftRaised = false;
	/// <summary>
	/// Raises shiftSpeed for 0.2 s so the lane change snaps over, then puts back the speed captured
	/// before the first of any overlapping lane changes.
	/// </summary>
	IEnumerator doMoveToTargetTrack(float turnSpeed) {
		if (!isShiftRaised) oldturnSpeed = characterState.shiftSpeed;
		isShiftRaised = true;
		characterState.shiftSpeed = turnSpeed;
		yield return new WaitForSeconds(0.2f);
		characterState.shiftSpeed = oldturnSpeed;
		isShiftRaised = false;
	}

	bool isinit = false;
	public void Update () {
		if(Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete) 
		{
			if(!isinit) {
				initPlayer ();
			}
			// Both control handlers require input enabled plus both control flags.
			if (EnableInput && characterState.canControl && character.isCanControl)
				HandleControls();
			if (EnableInput && characterState.canControl && character.isCanControl)
				HandleDebugControls();
			
			if(characterState != null) {
				characterState.Move();
			}
			UpdateRunTime();
			UpdateCharacterData ();
			fixOutRoad();	
		} else {
			IfDeath(IfDie);
		}
	}

	/// <summary>
	/// outRoadTime counts consecutive seconds airborne while neither flying nor riding; any
	/// grounded, flying or riding frame resets it.
	/// </summary>
	float outRoadTime = 0;
	float runDis = 0;
	void fixOutRoad() {
		if(character.characterController) {
			if(!character.characterController.isGrounded && !character.isFly && !character.isRide) {
				outRoadTime += Time.deltaTime;
				// After 10 s off the road the player dies as a fall, which makes
				// resurrectResetPosition snap them back later; endless mode pauses and shows the
				// game-over panel, level mode reports a level failure.
				if(outRoadTime >= 10) {
					outRoadTime = 0;
					if (Instance != null) Instance.OnDead(DeathType.掉落死亡);
					if (!GameControl.instance.isLevelMode){
						Master.GameState = GameState.Pause;
						UIManager.instance.HidePanel("BearGameRunPanel");
						UIManager.instance.ShowPanel("GameOverPanel",0);
					}
					else if (LevelModelManager.Instance != null) {
						LevelModelManager.Instance.OnLevelFail();
					}
				}
			}else outRoadTime = 0;
		}
	}
	
	void UpdateCharacterData() {
		if (characterData != null) characterData.updateInfo();
	}

	void initPlayer() {
		isinit = true;
	}

	
	float DieTime;
	[HideInInspector]
	public bool IfDie;
	/// <summary>
	/// Runs only outside Running/LevelComplete. While enabled, DieTime grows each frame; past 1.5 s
	/// GameOver runs until it either resurrects (DieTime back to 0, state Running) or sets Pause,
	/// which blocks further calls.
	/// </summary>
	void IfDeath(bool enabled)
	{
		if (enabled)
		{
			DieTime += Time.deltaTime;
			if (DieTime > 1.5f && Master.GameState != GameState.Pause)
			{
				GameOver();
			}
			
			//编辑器内 模拟 复活
			if(UIManager.instance == null && Input.GetKey(KeyCode.Escape)) {
				Resurrection();
				Debug.Log("复活!!" );
			}
		}
	}

	[ContextMenu("Resurrection")]
	public void Resurrection(bool isAddResurrectCount = true) {
		resurrectResetPosition();
		GameObject ga =Instantiate(deathGonEffectPrefab) as GameObject;
		ga.transform.parent = trans;
		ga.transform.localPosition = Vector3.zero;
		ga.transform.localEulerAngles = new Vector3(90,-180,0);
		Destroy(ga,2);

		if (isAddResurrectCount) {
			GameDataManager.addVal(G_DataType.复活次数,1);
		}

		character.healthy.gameObject.SetActive (true);
		character.healthy.Resurrection();
		GameEventDispatcher.dispatcherEvent(this,new CharacterResurrectionEvent());
		character.isCanShift = true;
		characterState.canControl = true;
		character.isRide = false;
		IfDie = false;
		DieTime = 0f;
		Master.GameState = GameState.Running;
		if (MusicManager.instance != null) MusicManager.instance.PlayResurrect ();
		GameControl.instance.onTaskProgress(TaskType.次复活,0);
	}

	/// <summary>
	/// Only fall deaths are repositioned. The position is first projected onto the current track
	/// line: with start (0,0,0), direction (0,0,1) and position (5,-20,40) the projection is
	/// (0,0,40). A downward ray cast from 30 units ahead along the track and 100 up looks for the
	/// Ground layer within 1000 units; a hit replaces the projection with the point 3 units above
	/// the ground.
	/// </summary>
	void resurrectResetPosition() {
		Debug.Log (deathType);
		if (deathType == DeathType.掉落死亡) {
			TrackInfo ti = character.GetMoveDirection(trans.position);
			Vector3 direct = Vector3.zero;
			if (ti.direct != Vector3.zero) {
				direct = ti.direct.normalized;
			}

			Vector3 raytoPoint = direct;
			Vector3 targetPos = trans.position;
			Vector3 startPos = ti.start;

			Vector3 hitPoint = startPos + raytoPoint * Vector3.Dot(targetPos - startPos, raytoPoint);
			RaycastHit hit;
			Vector3 newPoint = hitPoint;
			if(Physics.Raycast(trans.position + direct * 30 + Vector3.up * 100, -Vector3.up ,out hit,1000,1 << LayerMask.NameToLayer("Ground")))
			{
				newPoint = hit.point + Vector3.up * 3;
			}
			trans.position = newPoint;
		}
	}

	bool isCanGoOn() {
		return characterData.isCanGoOnWhenDied();
	}

	/// <summary>
	/// Tries, in order: a role-granted resurrection (counted), a driver skill that lets the run go
	/// on once (not counted, and the driver's skill fires), a free resurrection in the new
	/// tutorial, and otherwise pauses the game.
	/// </summary>
	void GameOver () {
		Debug.Log ("GameOver");

		if (RoleManager.instance.PlayerResurrectAdd(GameDataManager.getVali(G_DataType.复活次数))) {
			// Two role ids each show their own alert before resurrecting.
			if (GameDataManager.getCurrentRoleId() == 107) {
				UIManager.instance.showAlertTip("特种兵强哥免费复活一次！");
			} else if (GameDataManager.getCurrentRoleId() == 108) {
				UIManager.instance.showAlertTip("圣诞熊大免费复活一次！");
			}
			Resurrection();
		} else if (isCanGoOn ()) {
			Resurrection(false);
			skillControl.UseDriverSkill (RiderManager.instance.getRider (shipsContrl.driverId).skillId);
		} else if (TutorialManager.instance != null && TutorialManager.instance.isTutorial_new) {
			// 新手教程中 免费复活
			Resurrection(false);
		} else {
			Master.GameState = GameState.Pause;
			// In endless mode, once 20 or more resurrections are used, no offer is made and the
			// game-over panel shows directly.
			if (!GameControl.instance.isLevelMode && GameDataManager.getVali(G_DataType.复活次数) >= 20)
			{
				UIManager.instance.HidePanel("BearGameRunPanel");
				UIManager.instance.ShowPanel("GameOverPanel",0);
			} 
			else
			{
				if (UIManager.instance != null) {
					if (GameControl.instance.isLevelMode)
					{
						LevelModelManager.Instance.OnPlayerDie();
					}else
					{
						// When the pre-death UI is shown, the push page is skipped.
						if (New_ClickResurrectionUI.ShowPreDieUI())
						{
							return;
						}
						
						PushUI.Show(PushPageType.ShowGOOH, PushType.Normal);
					}
					
				}
			}
		}
	}

	/// <summary>
	/// Nothing accrues during the tutorial. Distance grows only when the player moved more than
	/// about 0.03 units (0.001 squared) since the last frame, and each frame's step is cut to two
	/// decimals: at deltaTime 0.0167 and speed 20, 0.334 becomes 0.33. The same step goes to the
	/// score, which combo bonuses also raise.
	/// </summary>
	void UpdateRunTime ()
	{
		if (TutorialManager.instance != null) {
			if (TutorialManager.instance.isTutorial)
				return;
		}
		DynamicData.RunTime += Time.deltaTime;
			
		if ((trans.position - prePosition).sqrMagnitude > 0.001f)
		{
			runDis = (int)(Time.deltaTime * characterState.speed *100)/100f;
		}
		else
		{
			runDis = 0;
		}
		DynamicData.RunDistance += runDis;
		if (RandomMissionManager.instance != null) RandomMissionManager.instance.UpdateDistance(DynamicData.RunDistance);

		//计算分数
		DynamicData.RunScore += runDis;
		
		prePosition = trans.position;
	}

	/// <summary>
	/// Last frame's position; Init and ResetPosition set it together with trans.position so a
	/// teleport is not counted as distance.
	/// </summary>
	private Vector3 prePosition;

	public void ResetPosition(Vector3 pos)
	{
		prePosition = trans.position = pos;
	}
	 
	public override void onGotBuffProp(BuffPropInfo prop ) {
		base.onGotBuffProp (prop);
		if(UIManager.instance != null)
			UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("SetPropInfo",CharacterManager.Instance.getPropSpriteName((int)prop.type),SendMessageOptions.DontRequireReceiver);
	}

	public override void OnJump() {
		if (isRowing || character.isFly) return;
		if (MusicManager.instance != null) MusicManager.instance.PlayJump ();
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Jump));
		// The second argument tells the actions apart under one task type: 1 jump, 2 roll, 3 left
		// turn, 4 right turn.
		GameControl.instance.onTaskProgress(TaskType.跳跃,1);
	}

	public override void OnRoll() {
		if (isRowing || character.isFly) return;
		if (MusicManager.instance != null) MusicManager.instance.PlaySlide ();
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Roll));
		GameControl.instance.onTaskProgress(TaskType.跳跃,2);
	}

	public override void OnTurnLeft(bool isTurnBack) {
		if (isRowing || character.isFly) return;
		if (MusicManager.instance != null) MusicManager.instance.PlayShift ();
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Turn_Left,isTurnBack?1:0));
		GameControl.instance.onTaskProgress(TaskType.跳跃,3);
	}

	public override void OnTurnRight(bool isTurnBack) {
		if (isRowing || character.isFly) return;
		if (MusicManager.instance != null) MusicManager.instance.PlayShift ();
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Turn_Right,isTurnBack?1:0));
		GameControl.instance.onTaskProgress(TaskType.跳跃,4);
	}

	public override void OnBounceJump() {
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.HighJump));
	}

	//着地
	public override void OnGround() {
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Fall_To_Ground));;
	}

	public override void OnHurt () {
		if (isRowing) return;
		if (MusicManager.instance != null) MusicManager.instance.PlayHurt ();
		GameEventDispatcher.dispatcherEvent (this, new AnimatorEvent (AnimatorEventType.Hurt));
	}

	/// <summary>
	/// deathType is stored before playerDead so resurrectResetPosition later knows whether this was
	/// a fall.
	/// </summary>
	public override void OnDead (DeathType _deathType = DeathType.普通陆地死亡) {
		if (MusicManager.instance != null) MusicManager.instance.PlayerSound(MusicType.角色挂掉);
		deathType = _deathType;
		playerDead ();
	}

	void playerDead() {
		characterData.onPlayerDie ();
		CharacterManager.Instance.onPlayerDead ();
		// Random.Range with ints excludes the upper bound, so the death animation variant is 0 or
		// 1.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent (AnimatorEventType.Dead,UnityEngine.Random.Range(0,2)));
	}
	
	private bool isDeadInAir() {
		return false;
	}

	bool isPushCam = false;
	Transform boatParent = null;
	Vector3 boatPos = Vector3.zero;
	/// <summary>
	/// Saves the container's local position so characterMoveOutCamera, called from OnResurrect, can
	/// restore it.
	/// </summary>
	void characterMoveToCamera() {
		Debug.Log ("characterMoveToCamera");
		isPushCam = true;
		boatPos = shipsContrl.PlayerContainer.transform.localPosition;
		shipsContrl.PlayerContainer.transform.localPosition = new Vector3(-0.2515755f,3.108061f,-5.742645f);
	}

	void characterMoveOutCamera() {
		Debug.Log ("characterMoveOutCamera");
		isPushCam = false;
		shipsContrl.PlayerContainer.transform.localPosition = boatPos;
	}

	public override void OnResurrect() {
		base.OnResurrect ();
		Debug.LogWarning ("OnResurrect");
		if (isPushCam) {
			characterMoveOutCamera();
		}
		characterModelCtrl.UpdateSkin (-1);
		CharacterManager.Instance.onPlayerResurrection ();
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent (AnimatorEventType.Resurrection,Healthy.instance.HealthyValue));
	}
	
	/// <summary>
	/// A combo counts only when the obstacle broke without hurting the player; the effect is
	/// skipped on low quality, parented to the main camera so it stays in view, and removed after
	/// 0.7 s.
	/// </summary>
	public override void OnDestroyObstacle(bool isHurt) {
		if (! isHurt) {
			characterData.onGotComboObj(ComboType.破坏障碍物);
		}
		if (QualityManager.isLow)
			return;
		if (DestyorObsEffectPrefab != null)
		{
			GameObject ga = Instantiate(DestyorObsEffectPrefab) as GameObject;
			ga.transform.parent = Camera.mainCamera.transform;
			ga.transform.localPosition = new Vector3(0.02371121f,-0.2133656f,2.079678f);

			Destroy(ga,0.7f);
		}
	}
}
