/*
 * Drives one spawned enemy. init parents the model under it, takes the end point from the group
 * controller or the single model controller, and resets the counters. Update then spins the enemy
 * and moves it along data.moveDirect, but only while the game is being played. The enemy manager
 * hears of arrival at most once, guarded by isArriveEnd. It is told separately of death or of
 * leaving the screen. Death returns the model to the enemy pool under data.id and destroys this
 * object.
 */
using UnityEngine;

/// <summary>
/// 敌人类
/// </summary>
public class Enemy : MonoBehaviour {

	/// <summary>
	/// 数据
	/// </summary>
	public EnemyData data = null;
	/// <summary>
	/// 收到集合道具
	/// </summary>
	public float collectTime = 13.560f;

	/// <summary>
	/// 是否激活
	/// </summary>
	private bool isEnable = false;
	/// <summary>
	/// 尾部停止距离
	/// </summary>
	private float endDis = 0;
	/// <summary>
	/// 终点
	/// </summary>
	public Transform endPoint;

	/// <summary>
	/// 是否到达最终点
	/// </summary>
	private bool isArriveEnd = false;
	/// <summary>
	/// 关卡spawn点索引
	/// </summary>
	private int spawnIndex = 0;

	/// <summary>
	/// 模型控制 
	/// </summary>
	private ModelControl modelContrl;
	/// <summary>
	/// 模型
	/// </summary>
	private GameObject modelObj;
	/// <summary>
	/// 分组控制
	/// </summary>
	private EnemyGroupControl groupContrl;
	/// <summary>
	/// 活着的时间计算
	/// </summary>
	private float lifeTime = 0;
	/// <summary>
	/// 移动距离
	/// </summary>
	private float moveDis = 0;
	/// <summary>
	/// 总移动距离
	/// </summary>
	private float totalMoveDis = 0;
	private Transform mTrans;

	/// <summary>
	/// 初始化
	/// </summary>
	public void init (EnemyData _data ,  GameObject _modelObj , int _spawnIndex) {
		data = _data;
		modelObj = _modelObj;
		spawnIndex = _spawnIndex;

		if (data.isGroupEnemy) {
			// For group enemies this object's own box takes no triggers. Collision is left to the
			// group model's controller.
			GetComponent<BoxCollider>().enabled = false;
			groupContrl = _modelObj.GetComponent<EnemyGroupControl>();
			groupContrl.init(this);
			endPoint = groupContrl.getEndPoint();
		}else{
			modelContrl = _modelObj.GetComponent<ModelControl>();
			endPoint = modelContrl.getEndPoint();
		}
		
		_modelObj.transform.parent = mTrans;
		_modelObj.transform.localPosition = Vector3.zero;
		_modelObj.transform.localScale = Vector3.one;

		if (endPoint != null) {
			// endDis is the end point's local depth, compared with totalMoveDis in moveEnemy.
			// Without an end point it keeps its earlier value, which is 0 on a fresh object, so
			// the first move counts as arrival.
			endDis = Mathf.Abs(endPoint.localPosition.z);
		}

		isEnable = true;
		isArriveEnd = false;

		totalMoveDis = 0;
		lifeTime = 0;
	}

	/// <summary>
	/// 设置生命值
	/// </summary>
	/// <param name="mult">Mult.</param>
	public void setLifeMult (float mult) {
		if (data != null) {
			// Scales the maximum life, then adds the gap so that current life equals the new
			// maximum. For example, life 10 and current 6 with mult 2 gives life 20, adds 14, and
			// current becomes 20.
			data.life *= mult;
			data.addLife(data.life - data.getCurrentLife());
		}
	}

	/// <summary>
	/// 子弹碰撞
	/// </summary>
	/// <param name="bulletData">Bullet data.</param>
	public void onBulletHit (BulletData bulletData) {
		// isEnable is cleared in destroyThis, so hits that arrive after death are ignored.
		if (!isEnable) return;
		data.addLife(-bulletData.getCurDamage());
		if (data.getCurrentLife() <= 0) {
			onDead();
		}else{
			ShooterMusicManager.instance.playSound(ShooterSoundType.被攻击);
		}

		GameObject hitObj = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效 , 2);

		if (hitObj != null) {
			hitObj.transform.position = modelContrl.getHitPos().position;
			// Parenting to the move box keeps the hit effect travelling with the scrolling scene.
			hitObj.transform.parent = GameMoveBoxManager.instance.moveControl.transform;
		}
	}

	private void OnTriggerEnter (Collider col) {
		// After onDead, current life is far below zero, so a dead enemy no longer hurts the
		// player.
		if (data.getCurrentLife() <= 0) return;
		if (col.CompareTag("Player")) {
			ShooterPlayerControl control = col.GetComponent<ShooterPlayerControl>();
			if (control != null) {
				// 敌人冲撞死亡
				if (control.characterData.isInvincible()) {
					onDead();
				}
				// onHited is still called after an invincible ram. The player's own invincibility
				// check makes that call do nothing.
				control.onHited(data.damage);
			}
		}
	}

	/// <summary>
	/// 如果是组怪物 全部死亡调用 停止检测碰撞
	/// </summary>
	public void onGroupDead () {
		onDead();
	}

	/// <summary>
	/// 死亡
	/// </summary>
	public void onDead () {
		ShooterMusicManager.instance.playSound (ShooterSoundType.爆炸声音);
		data.addLife(-99999);
		if (modelContrl != null) {
			modelContrl.playDie();
		}

		// 如果不是组怪物
		if (!data.isGroupEnemy) {
			// Ids 100 and 101 drop a prop item tied to the spawn slot. Other single enemies drop
			// data.dropCoin coins, while group enemies drop nothing here.
			if (data.id == 100 || data.id == 101) {
				LevelManager.instance.dropPropItem(transform.position , spawnIndex);
			}else{
				ShooterAssetManager.instance.dropCoin(transform.position , data.dropCoin);
			}
		}

		EnemyManager.instance.onEnemyDead(this);
		// An enemy killed before its end point still reports arrival. Setting the flag afterwards
		// stops moveEnemy from reporting it a second time.
		if (!isArriveEnd) {
			EnemyManager.instance.onEnemyArriveEnd();
		}

		isArriveEnd = true;
		destroyThis();
	}

	/// <summary>
	/// 销毁
	/// </summary>
	public void destroyThis () {
		isEnable = false;
		// The model is recycled by id, while the wrapper object itself is destroyed.
		ShooterAssetManager.instance.addObject(modelObj , GameObjectPoolType.敌人 , data.id);
		this.enabled = false;
		Destroy (gameObject);
	}

	private void Awake () {
		mTrans = transform;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update () {
		if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中) return;
		if (!isEnable) return;
		rotateEnemy();
		moveEnemy();
	}

	/// <summary>
	/// 移动敌人
	/// </summary>
	private void moveEnemy () {
		if (ShooterPlayerControl.instance.characterData.isHaveBuff (BUFF类型.无敌冲刺)) {
			// During the invincible-dash buff, enemies move speedUpMul times faster.
			moveDis = data.moveSpeed * Time.deltaTime * ShooterGameManager.instance.speedUpMul;
		}else
			moveDis = data.moveSpeed * Time.deltaTime;


		// "y" moves along local -z, "x" along -x and "-x" along +x. Each one leaves once it is
		// past the game's height or width. Any other string does not translate, yet distance still
		// accumulates below.
		if (data.moveDirect == "y") {
			mTrans.Translate (0, 0, -moveDis , Space.Self);
			if (mTrans.localPosition.z <= -ShooterGameManager.instance.height) {
				farAway();
				return;
			}
		}else if (data.moveDirect == "x") {
			mTrans.Translate (-moveDis, 0, 0 , Space.Self);
			if (mTrans.localPosition.x <= -ShooterGameManager.instance.width) {
				farAway();
				return;
			}
		}else if (data.moveDirect == "-x") {
			mTrans.Translate (moveDis, 0, 0 , Space.Self);
			if (mTrans.localPosition.x >= ShooterGameManager.instance.width) {
				farAway();
				return;
			}
		}

		totalMoveDis += moveDis;
		if (isArriveEnd == false && (totalMoveDis >= endDis)) {
			isArriveEnd = true;
			EnemyManager.instance.onEnemyArriveEnd();
		}
	}

	/// <summary>
	/// 障碍飞出屏幕
	/// </summary>
	private void farAway () {
		EnemyManager.instance.onEnemyFaraway(this);
		destroyThis();
	}
	/// <summary>
	/// 旋转敌机
	/// </summary>
	private void rotateEnemy () {
		// Rotates about the world Y axis, so the spin does not turn the local movement axes used
		// by Translate.
		mTrans.Rotate(0 , data.rotateSpeed * Time.deltaTime , 0 , Space.World);
	}
}
