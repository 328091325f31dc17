/*
 * Drives one pooled collectible from activation to collection. OnEnable and Init reset per-use
 * state and set the look from spawnID, Update pulls the object toward the player or pet while
 * canMagnet holds, and either that pull or a Player-tagged trigger reaches OnContackPlayer. That
 * path credits the rewards in pickupDatas through AddPickupData, updates the run panel and level
 * progress, and returns the object to SpawnManager. PickupData is one reward entry: an amount and
 * a PickUpType.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;


[System.Serializable]
public class PickupData {
	public int num;
	public PickUpType type = PickUpType.Score;
}

public class PickupSpawn : SpawnBase {
	private Transform Self;
	/// <summary>
	/// Whether CashCoin rewards are doubled; read from the player's flags on enable and in Init,
	/// and afterwards only ever switched on in Update.
	/// </summary>
	private bool isDoubleCoin = false;
	private Character character;
	private Transform playerTransform;
	private float speed = 10f;
	/// <summary>
	/// Set on contact so a second trigger enter during the same use cannot credit again; cleared in
	/// OnEnable.
	/// </summary>
	private bool HasHit = false;
	private PlayerControl playerCtrl;
	private float distance;
	public PickupData[] pickupDatas;
	private float velocity = 0;
	private float time;
	private Vector3 moveDirect;
	/// <summary>
	/// When set, canMagnet returns true regardless of the magnet power or the distance.
	/// </summary>
	public bool startMagnet;
	public bool canBeMagnet;

	void Awake() {
		Self = transform;
		isDoubleCoin = false;
	}

	/// <summary>
	/// Pooled objects are reused, so every activation resets the pull speed, magnet flags and hit
	/// guard left from the previous use.
	/// </summary>
	void OnEnable() {
		isDoubleCoin = PlayerControl.Instance.flags.isDoubleCoin;
		canBeMagnet = true;
		startMagnet = false;
		HasHit = false;
		playerCtrl = PlayerControl.Instance;
		speed = 10;
		velocity = 0;

		// spawnID 1 switches between its Double and Normal child visuals; other ids except 5 take
		// the player's rotation tilted a further 90 degrees on x.
		if (spawnID == 1) {
			if (transform.FindChild("Double"))
				transform.FindChild("Double").gameObject.SetActive(isDoubleCoin);
			if (transform.FindChild("Normal"))
				transform.FindChild("Normal").gameObject.SetActive(!isDoubleCoin);
		} else if (spawnID != 1 && spawnID != 5) {
			Self.eulerAngles = new Vector3(playerCtrl.trans.eulerAngles.x + 90, playerCtrl.trans.eulerAngles.y, playerCtrl.trans.eulerAngles.z);
		}
	}
	public void Init() {
		// Re-enables the collider and component that OnContackPlayer and DestroySelf switched off,
		// then repeats the visual setup with the current double-coin flag.
		collider.enabled = true;
		this.enabled = true;
		isDoubleCoin = PlayerControl.Instance.flags.isDoubleCoin;
		if (spawnID == 1) {
			if (transform.FindChild("Double"))
				transform.FindChild("Double").gameObject.SetActive(isDoubleCoin);
			if (transform.FindChild("Normal"))
				transform.FindChild("Normal").gameObject.SetActive(!isDoubleCoin);
		} else if (spawnID != 1 && spawnID != 5) {
			Self.eulerAngles = new Vector3(playerCtrl.trans.eulerAngles.x + 90, playerCtrl.trans.eulerAngles.y, playerCtrl.trans.eulerAngles.z);
		}
	}

	void Update() {
		if (!this.enabled)
			return;

		// Upgrades to double coins if the player's flag turns on after spawning; nothing here
		// switches it back.
		if (!isDoubleCoin && playerCtrl.flags.isDoubleCoin) {
			isDoubleCoin = true;
			if (spawnID == 1) {
				if (transform.FindChild("Double"))
					transform.FindChild("Double").gameObject.SetActive(isDoubleCoin);
				if (transform.FindChild("Normal"))
					transform.FindChild("Normal").gameObject.SetActive(!isDoubleCoin);
			}
		}

		if (canMagnet()) {
			if (playerTransform == null && playerCtrl != null) {
				// The pull targets the pet model when the player has a pet, the skill launcher is
				// PET and the model exists, otherwise the player; the choice is cached until
				// DestroySelf clears it.
				if (playerCtrl.shipsContrl.isHavePet && playerCtrl.character.skillCtrl.skillLauncher == SkillLauncher.PET && playerCtrl.shipsContrl.petModelCtrl != null) {
					playerTransform = playerCtrl.shipsContrl.petModelCtrl.transform;
				} else playerTransform = playerCtrl.transform;
			}
			// The collider stays off during the pull so a trigger enter cannot collect a second
			// time; collection happens below once within 7 units.
			if (collider.enabled) collider.enabled = false;
			speed = playerCtrl.characterState.speed * 0.5f;
			// Each frame closes a fraction deltaTime * speed of the gap: a character speed of 40
			// gives speed 20, so at 60 fps about a third of the gap closes per frame; a factor
			// above 1 is clamped by Lerp and lands on the target.
			transform.position = Vector3.Lerp(transform.position, playerTransform.position, Time.deltaTime * speed);
			distance = Vector3.Distance(playerTransform.position, transform.position);

			if (distance < 7.0f) {
				OnContackPlayer();
			}
		} else {
			if (!collider.enabled) collider.enabled = true;
		}
	}

	private bool canMagnet() {
		if (playerCtrl == null)
			playerCtrl = PlayerControl.Instance;

		if (playerCtrl != null) {
			// && binds tighter than ||, so this reads as (magnet power and within 25 units) or
			// startMagnet.
			return playerCtrl.character.isMagnet && Vector3.Distance(transform.position, playerCtrl.trans.position) < 25.0f || startMagnet;
		} else return false;

	}
	void OnTriggerEnter(Collider player) {
		if (player.CompareTag("Player") && !HasHit) {
			playerTransform = player.transform;
			OnContackPlayer();
		}
	}
	/// <summary>
	/// Collider and flags go off first so nothing collects twice, rewards are credited next, and
	/// only then is the object handed back to the pool.
	/// </summary>
	void OnContackPlayer() {
		collider.enabled = false;
		startMagnet = false;
		canBeMagnet = false;
		HasHit = true;
		if (MusicManager.instance != null && !QualityManager.isLow) MusicManager.instance.PlayCoin();
		AddPickupData();

		DestroySelf();
	}

	private void AddPickupData() {
		int uiSpawnID = 0;
		if (MusicManager.instance != null && !QualityManager.isLow) {
			MusicManager.instance.PlayCoin();
		}

		//特效
		if (!QualityManager.isLow) {
			GameObject go = null;
			if (AssetManager.instance != null) { go = AssetManager.instance.getPickupParticle(); }

			if (go != null) {
				if (PlayerControl.Instance != null) {
					go.transform.parent = PlayerControl.Instance.trans;
					go.transform.localPosition = new Vector3(0f, 1.708982f, -0.3f);
					Destroy(go, 1f);
				}
			}
		}

		// Ids 2, 3 and 4 show entry 0 on the panel as a string led by 2, 3 and 1 respectively,
		// e.g. "3_2_50" for id 3 with type value 2 and num 50; uiSpawnID becomes 1 so that entry
		// is shown but not credited below. These ids need a non-empty pickupDatas. Id 5 plays the
		// box animation and leaves every entry to be credited.
		switch (spawnID) {
			case 2:
				if (UIManager.instance != null) {
					uiSpawnID = 1;
					UIManager.instance.CallPanelFunction(
						"BearGameRunPanel",
						"PlayBingGanAni",
						2 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
					UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case 3:
				if (UIManager.instance != null) {
					uiSpawnID = 1;
					UIManager.instance.CallPanelFunction(
						"BearGameRunPanel",
						"PlayBingGanAni",
						3 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
					UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case 4:
				if (UIManager.instance != null) {
					uiSpawnID = 1;
					UIManager.instance.CallPanelFunction(
						"BearGameRunPanel",
						"PlayBingGanAni",
						1 + "_" + (int)pickupDatas[0].type + "_" + pickupDatas[0].num);
					UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("ShowGold50", gameObject, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case 5:
				if (UIManager.instance != null) {
					UIManager.instance.CallPanelFunction(
						"BearGameRunPanel",
						"PlayBoxAni",
						null);
				}
				break;
		}

		// Starts at 1 only when a panel call above took entry 0; with no UIManager, entry 0 is
		// credited like the rest.
		for (int i = uiSpawnID; i < pickupDatas.Length; i++) {
			// Only CashCoin is doubled, so num 5 credits 10 with double coins; Score entries also
			// raise the run score by their undoubled num.
			if (pickupDatas[i].type == PickUpType.CashCoin) {
				GameDataManager.addVal(
					pickupDatas[i].type,
					pickupDatas[i].num * (isDoubleCoin == false ? 1 : 2)
					);
			} else {
				GameDataManager.addVal(pickupDatas[i].type, pickupDatas[i].num);
			}
			if (pickupDatas[i].type == PickUpType.Score) {
				DynamicData.RunScore += pickupDatas[i].num;
			}
		}
		// In level mode, a pickup whose spawnID matches a GetPickup target adds one unit of
		// progress.
		if(GameControl.instance.isLevelMode)
		{
			if(LevelModelManager.Instance.CompareTarget(LevelType.GetPickup , spawnID))
			{
				LevelModelManager.Instance.AddLevelTargetProgress(1f);
			}
		}
	}



	public void DestroySelf() {
		// Clearing the cached target makes the next use pick the player or pet again.
		playerTransform = null;
		this.enabled = false;
		SpawnManager.Instance.PutbackSpawnObject(gameObject);
	}
}
