using UnityEngine;

/// <summary>
/// 敌机相关
/// </summary>
[System.Serializable]
public class EnemyData : BaseConfigData {

	/// <summary>
	/// 旋转速度
	/// </summary>
	public float rotateSpeed = 0f;
	/// <summary>
	/// 移动速度
	/// </summary>
	public float moveSpeed = 5f;
	/// <summary>
	/// 是否是组怪物
	/// </summary>
	public bool isGroupEnemy = false ;
	/// <summary>
	/// 生命值
	/// </summary>
	public float life = 1f;
	/// <summary>
	/// 子弹伤害
	/// </summary>
	public float damage = 1f;

	/// <summary>
	/// 掉落的金币数目
	/// </summary>
	public int dropCoin = 10;
	/// <summary>
	/// y / x / -x
	/// </summary>
	public string moveDirect = "y";
	/// <summary>
	/// 模型路径
	/// </summary>
	public string modelPath = "Enemys/Models/Enemy_1";
	/// <summary>
	/// 当前生命
	/// </summary>
	private float currentLife = 0;
	/// <summary>
	/// 当前速度
	/// </summary>
	private float currentSpeed = 0;

	/// <summary>
	/// Reads 0 until init runs, so uninitialised data counts as dead.
	/// </summary>
	public float getCurrentLife () {
		return currentLife;
	}

	public float getCurrentSpeed () {
		return currentSpeed;
	}

	public void addLife (float val) {
		// Damage is passed as a negative value and is not clamped.
		currentLife += val;
	}

	public void addSpeed (float val) {
		currentSpeed += val;
	}

	/// <summary>
	/// Copies configured life and speed into the current values. Calling it again fully resets
	/// them.
	/// </summary>
	public void init () {
		currentLife = life;
		currentSpeed = moveSpeed;
	}

	/// <summary>
	/// Each enemy gets its own copy, so damage never touches the shared config. The copy starts at
	/// full life, because current values are reinitialised rather than copied.
	/// </summary>
	public EnemyData clone () {
		EnemyData tmp = new EnemyData();
		tmp.id = id;
		tmp.name = name;
		tmp.describe = describe;
		tmp.moveSpeed = moveSpeed;
		tmp.rotateSpeed = rotateSpeed;
		tmp.life = life;
		tmp.damage = damage;
		tmp.dropCoin = dropCoin;
		tmp.moveDirect = moveDirect;
		tmp.isGroupEnemy = isGroupEnemy;
		tmp.modelPath = modelPath;
		tmp.init();

		return tmp;
	}

}
