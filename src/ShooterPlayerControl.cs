/*
 * Controls the player character and publishes it through the static instance set in onAwake.
 * initCharacter wires attack control and the collider, builds the player model and, if a
 * PetManager exists, the pet. It then runs the base setup and resets the transform and the input
 * target. A hit subtracts life, grants invincibility through giveInvicinble(2), and reports death
 * or hurt to the game manager. Resurrection restores life and resets the transform. tempUpdate
 * flashes the renderers during the invincible buff and shows them again once it ends.
 */
using UnityEngine;

/// <summary>
/// 射击游戏玩家角色控制类（小飞熊）
/// </summary>
public class ShooterPlayerControl : ShooterCharacterControl {

	private static ShooterPlayerControl _instance;
	public static ShooterPlayerControl instance {
		get { return _instance; }
	}

	/// <summary>
	/// 拷贝的Transform用来获得坐标
	/// </summary>
	public Transform transCopy;
	/// <summary>
	/// 攻击撞击类
	/// </summary>
	private AttackControl attackControl = null;
	/// <summary>
	/// 身体碰撞器
	/// </summary>
	private BoxCollider col;

	/// <summary>
	/// 本地坐标
	/// </summary>
	private Vector3 localPos = Vector3.zero;

	/// <summary>
	/// 玩家模型
	/// </summary>
	private GameObject playerModel = null;
	/// <summary>
	/// 宠物模型
	/// </summary>
	private GameObject petModel = null;
	/// <summary>
	/// 宠物控制类
	/// </summary>
	private ShooterPetControl petControl = null;


	public override void onAwake () {
		base.onAwake ();
		_instance = this;

		// Records the scene's local position once. setLocalTransform returns the player here on
		// init and on resurrection.
		localPos = transform.localPosition;
	}

	/// <summary>
	/// 初始化角色
	/// </summary>
	public override void initCharacter () {
		attackControl = gameObject.GetComponent<AttackControl>();
		attackControl.init(BulletCaster.玩家);
		col = GetComponent<BoxCollider> ();

		createPlayerModel();
		createPetModel();

		base.initCharacter ();
		setLocalTransform();
	}

	[ContextMenu("添加宠物")]
	public void TestAddPet () {
		petModel = Resources.Load("Pets/Model/Pet_1") as GameObject;
		createPetModel();
	}

	public void ChangePet () {
		clearPetModel();
		createPetModel();
	}

	private void clearPetModel () {
		if (petModel != null) {
			// petControl's container is destroyed along with the model. It is guarded only by
			// petModel being set.
			Destroy(petControl.gameObject);
			Destroy(petModel);
			petModel = null;
			petControl = null;
		}
	}

	private void createPetModel () {
		// Without a PetManager object in the scene, no pet is created.
		if (GameObject.Find("PetManager") == null) {
			petModel = null;
		}else{
			petModel = ShooterGameManager.instance.getPetModel();
		}

		if (petModel == null)
			return;
		Destroy(petModel.GetComponent<BoxCollider>());
		GameObject prefab = Resources.Load("BearShooter/Pet/PetContainer") as GameObject;
		GameObject obj = Object.Instantiate(prefab) as GameObject;
		// Sharing the player's parent puts the pet's local position in the same space the pet
		// compares against.
		obj.transform.parent = transform.parent;
		petControl = obj.GetComponent<ShooterPetControl>();
		petControl.init(petModel , this);
		prefab = null;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 创建玩家模型
	/// </summary>
	private void createPlayerModel () {
		if (playerModel != null) {
			Destroy(playerModel);
			playerModel = null;
		}

		// Without a RoleManager, the default model is loaded from Resources; otherwise the game
		// manager supplies it.
		if (GameObject.Find("RoleManager") == null) {
			playerModel = Object.Instantiate(Resources.Load("Players/default/Player_1", typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
		}else{
			playerModel = ShooterGameManager.instance.getPlayerModel();
		}
		
		Destroy(playerModel.GetComponent<BoxCollider>());

		int roleIndex = GameDataManager.getCurrentRoleIndex();
		int type = GameDataManager.getVali (G_DataType.玩家机身, false);

		// Role indexes 7 and 9 force skin types 1 and 3, overriding the saved body type.
		if (roleIndex == 7)
			type = 1;
		else if (roleIndex == 9)
			type = 3;

		playerModel.transform.parent = modelContainer;
		// The model takes its local pose from transCopy, and setLocalTransform reapplies that pose
		// later.
		playerModel.transform.localPosition = transCopy.localPosition;
		playerModel.transform.localRotation = transCopy.localRotation;
		playerModel.transform.localScale = transCopy.localScale;
		playerModel.SendMessage("Init",0 , SendMessageOptions.DontRequireReceiver);
		playerModel.SendMessage("UpdateSkin", type, SendMessageOptions.DontRequireReceiver);
		// 隐藏手机
		playerModel.SendMessage ("hidePhoneAndGun", type, SendMessageOptions.DontRequireReceiver);
		playerModel.SendMessage ("playFlyAniAlways", SendMessageOptions.DontRequireReceiver);

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 设置本地坐标
	/// </summary>
	private void setLocalTransform () {
		mTrans.localEulerAngles = Vector3.zero;
		mTrans.localScale = Vector3.one;
		mTrans.localPosition = localPos;
		// Converts the player's world position to screen pixels and stores x and y as the input
		// target before InputUtil is reset.
		Vector3 pos = Camera.main.WorldToScreenPoint(mTrans.position);
		inputData.targetScreenPos.x = pos.x;
		inputData.targetScreenPos.y = pos.y;
		InputUtil.init();

		if(playerModel != null) {
			playerModel.transform.localPosition = transCopy.localPosition;
			playerModel.transform.localRotation = transCopy.localRotation;
		}

	}

	/// <summary>
	/// 飞机被击中
	/// </summary>
	/// <param name="damage">Damage.</param>
	public override void onHited (float damage) {
		// 0命 无效
		if (characterData.life <= 0) {
			return;
		}

		// 如果是无敌 不受伤害
		if (characterData.isInvincible()) {
			return;
		}
		// Every hit that lands grants invincibility, so later hits return early until it wears
		// off. For example, life 3 and damage 1 leaves life 2 and reports hurt.
		characterData.life -= damage;
		characterData.giveInvicinble(2);
		// 判断是否死亡
		if (characterData.life <= 0) {
			ShooterGameManager.instance.onPlayerDie ();
		}else{
			ShooterGameManager.instance.onPlayerHurt();
		}
	}

	/// <summary>
	/// 角色复活
	/// </summary>
	public override void onResurrection () {
		// Attaches pooled effect 7 to the player at a fixed local offset before life is restored.
		GameObject obj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效,7);
		if (obj != null) {
			obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(-0.39f , 2 , 0);
		}
		characterData.life = ShooterGameManager.instance.getPlayerLife();
		setLocalTransform();
	}

	/// <summary>
	/// 死亡
	/// </summary>
	public override void onDead () {
		base.onDead ();
	}

	/// <summary>
	/// 玩家离开屏幕
	/// </summary>
	public void onLevelLeave () {
		if (ani != null) {
			if (petControl != null) {
				// Reparenting the pet under the model container makes it move with the leave
				// animation.
				petControl.transform.parent = modelContainer;
			}
			// Resetting time and speed plays the clip from its start at normal rate.
			ani["PlayerLeave"].time = 0;
			ani["PlayerLeave"].speed = 1;
			ani.Play("PlayerLeave");
		}
	}

	/// <summary>
	/// 临时调用的update
	/// </summary>
	public override void tempUpdate () {
		checkInvicinble();
	}
	/// <summary>
	/// buff结束
	/// </summary>
	/// <param name="buffType">Buff type.</param>
	public override void onBuffEnd (BUFF类型 buffType) {
		base.onBuffEnd (buffType);
		if (petControl != null) {
			petControl.onSkillEnd();
		}
	}

	/// <summary>
	/// 检查无敌闪烁
	/// </summary>
	private void checkInvicinble () {
		if (characterData.isHaveBuff(BUFF类型.无敌)) {
			flashRender ();
		}else{
			// lastMode holds the last visibility applied, so after invincibility the renderers are
			// shown once rather than every frame.
			if (lastMode != true) {
				lastMode = true;
				updateRenders(lastMode);
			}
		}
	}

	[ContextMenu("无敌冲刺")]
	public void testSpeedUp () {
		ShooterCharacterBuffData data = new ShooterCharacterBuffData();
		data.buffType = BUFF类型.无敌冲刺;
		data.buffTotalDuration = 10;
		onGotPropItem (data);
	}

	/// <summary>
	/// 获得键盘输入
	/// </summary>
	public override void getInput () {
		// Passes the previous input data in and keeps what InputUtil returns.
		inputData = InputUtil.getInputData (inputData);
	}
}
