/*
 * Runs a pet that follows the player sideways, fires, and casts a timed skill. init places it,
 * attaches the model, sets up AttackControl with the pet weapon id and level plus one, and loads
 * the skill. Update runs only while playing and after a successful init. It eases toward
 * targetVector, picks a new target every followStepTime seconds, and counts down the skill
 * cooldown. When the cooldown runs out, the model plays the skill animation and the player
 * receives a buff of the skill's type and duration.
 */
using UnityEngine;

public class ShooterPetControl : MonoBehaviour {

	/// <summary>
	/// 缓存Transform组件
	/// </summary>
	private Transform mTrans;
	/// <summary>
	/// 显示模型
	/// </summary>
	private GameObject model;


	/// <summary>
	/// 是否初始化成功
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// 下一个位置向量
	/// </summary>
	private Vector3 targetVector = Vector3.zero;
	/// <summary>
	/// 运动边界限制向量 左右限制
	/// </summary>
	public Vector3 moveLimitVector = new Vector3(2,0,0);
	/// <summary>
	/// 跟随时间步长
	/// </summary>
	public float followStepTime = 0.2f;
	/// <summary>
	/// 移动速度
	/// </summary>
	public float moveSpeed = 5;
	/// <summary>
	/// 当前步长时间
	/// </summary>
	private float curFollowStepTime = 0;
	/// <summary>
	/// 攻击撞击类
	/// </summary>
	private AttackControl attackControl = null;
	/// <summary>
	/// 角色控制类
	/// </summary>
	private ShooterCharacterControl characterControl = null;
	/// <summary>
	/// 冷却时间
	/// </summary>
	private float petSkillCD = 0;
	/// <summary>
	/// 技能数据
	/// </summary>
	private ShooterSkillInfo petSkill;
	/// <summary>
	/// 初始化
	/// </summary>
	/// 
	/// <param name="_model">Model.</param>
	public void init(GameObject _model , ShooterCharacterControl _characterControl) {
		isInit = false;
		characterControl = _characterControl;
		mTrans = transform;
		mTrans.localScale = Vector3.one;
		mTrans.localRotation = Quaternion.identity;
		// The container shares the player's parent, so these local positions are in the same space
		// as the player's.
		mTrans.localPosition = moveLimitVector;

		if (_model != null) {
			model = _model;
			model.SendMessage("AutoFit",SendMessageOptions.DontRequireReceiver);
			model.SendMessage("playPetRollAroundPlayer",SendMessageOptions.DontRequireReceiver);

			model.transform.parent = mTrans;
			model.transform.localScale = Vector3.one * 1.5f;
			model.transform.localPosition = Vector3.zero;
		}else{
			// Without a model, isInit stays false and Update does nothing.
			return;
		}

		// Starting the timer full makes the first Update after init pick a follow target at once.
		curFollowStepTime = followStepTime;

		if (characterControl != null)
			targetVector = characterControl.transform.localPosition + moveLimitVector;

		attackControl = gameObject.GetComponent<AttackControl>();
		attackControl.init(BulletCaster.玩家);
		attackControl.setBulletLevel(ShooterGameManager.instance.getPetWeaponId(),ShooterGameManager.instance.getPetWeaponLevel() + 1);

		isInit = true;
		getPetSkill();
	}

	private void getPetSkill () {
		petSkill = ShooterGameManager.instance.getPetSKillInfo();
		if (petSkill != null) {
			// The cooldown starts full, so the first cast comes skillCD seconds after init.
			petSkillCD = petSkill.skillCD;
		}
	}

	/// <summary>
	/// 技能结束
	/// </summary>
	public void onSkillEnd() {
		if (petSkill != null && model != null) {
			model.SendMessage("onSkillEnd",SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 外部毁灭
	/// </summary>
	public void destroyThis () {
		if (model != null) {
			Destroy (model);
			model = null;
		}
		Destroy (attackControl);
		attackControl = null;
	}

	/// <summary>
	/// 检查宠物技能是否开启
	/// </summary>
	private void checkPetSkill () {
		if (petSkill == null) return;
		petSkillCD -= Time.deltaTime;
		if (petSkillCD <= 0) {
			// The animation receives the old skill type, while the buff below uses skillType.
			model.SendMessage("playSkillAni", petSkill.getOldSkillType(), SendMessageOptions.DontRequireReceiver);
			petSkillCD = petSkill.skillCD;
			ShooterCharacterBuffData data = new ShooterCharacterBuffData();
			data.buffTotalDuration = petSkill.skilDuration;
			data.buffType = petSkill.skillType;
			characterControl.onGotPropItem(data);
		}
	}

	private void Update () {
		if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中) return;
		if (!isInit) return;
		// Closes deltaTime*moveSpeed of the gap each frame. At 60 fps with speed 5 that is about
		// 8%.
		mTrans.localPosition = Vector3.Lerp(mTrans.localPosition , targetVector , Time.deltaTime * moveSpeed);

		curFollowStepTime += Time.deltaTime;
		if(curFollowStepTime > followStepTime) {
			getFollowPos();
		}

		checkPetSkill();
	}

	private void getFollowPos () {
		if (characterControl == null) return;
		// A new target is set only when the pet is at least moveLimitVector.x away, measured by 3D
		// distance. The target stays on the side the pet is already on. For example, with the
		// player at x 0 and the pet at x -3, the target becomes -2.
		if (moveLimitVector.x <= Mathf.Abs(Vector3.Distance(characterControl.transform.localPosition , mTrans.localPosition))) {
			if (characterControl.transform.localPosition.x > mTrans.localPosition.x) {
				targetVector = characterControl.transform.localPosition - moveLimitVector;
			}else
				targetVector = characterControl.transform.localPosition + moveLimitVector;
		}
		// The timer resets even when the target is unchanged.
		curFollowStepTime = 0;
	}

}
