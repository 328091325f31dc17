/*
 * Moves a pooled bullet straight forward each frame and returns it to the pool once it has covered
 * maxDis or, for a non-penetrating bullet, once it hits a valid target. The two-argument init sets
 * up a game bullet with a caster side and an enabled collider. The one-argument init sets up a
 * slow, short-range UI preview whose collider is disabled. On a trigger hit, player bullets damage
 * enemies and enemy bullets damage the player.
 */
using UnityEngine;

public class BaseBullet : MonoBehaviour {
	private Transform mTrans;
	private float moveSpeed=20;
	private float moveDis=0f;
	private bool isMove=false;
	public BulletData data;
	public BulletCaster caster;
	private bool isUseForUI=false;
	private Vector3 localSize=Vector3.one;
	private float maxDis=25;

	void Awake(){
		mTrans=transform;
		localSize=mTrans.localScale;
	}


	void OnEnable(){
		moveDis=0;
	}

	public void init(BulletData _data){
		isUseForUI=true;
		moveDis=0;
		data=_data;
		// UI previews move at 5% of the level speed and vanish after 0.25 units.
		moveSpeed=data.getCurSpeed()*0.05f;
		maxDis=0.25f;
		isMove=true;
		gameObject.GetComponent<BoxCollider>().enabled=false;
		mTrans.localScale=localSize;
	}
	public void init(BulletData _data,BulletCaster _caster){
		isUseForUI=false;
		moveDis=0f;
		data=_data;
		maxDis=25;
		caster=_caster;
		moveSpeed=data.getCurSpeed();
		isMove=true;
		gameObject.GetComponent<BoxCollider>().enabled=true;
		mTrans.localScale=localSize;
	}

	/// <summary>
	/// Player bullets react only to the Enemy tag. They try Enemy, then EnemyGroupItem, then
	/// ModelControl on the collider.
	/// </summary>
	void OnTriggerEnter(Collider col){
		bool needDestroy=false;
		if(caster==BulletCaster.玩家){
			if(col.CompareTag("Enemy")){
				Enemy ene=col.GetComponent<Enemy>();
				if(ene!=null){
					ene.onBulletHit(data);
					// The bullet is removed only if the enemy survived the hit, so a killing shot
					// carries on.
					if(ene.data.getCurrentLife()>0)
						needDestroy=true;
				}else{
					EnemyGroupItem ene2=col.GetComponent<EnemyGroupItem>();
					if(ene2!=null){
						ene2.onBulletHit(data);
						if(ene2.getCurrentLife()>0)
							needDestroy=true;
					}else{
						ModelControl mc=col.GetComponent<ModelControl>();
						if(mc!=null){
							mc.onBulletHit();
							needDestroy=true;
						}
					}
				}
			}

		}else{
			if(col.CompareTag("Player")){
				ShooterCharacterControl ene=col.GetComponent<ShooterCharacterControl>();
				if(ene!=null){
					ene.onHited(data.getCurDamage());
				}
				needDestroy=true;
			}
		}
		// Penetrating bullets are never removed on hit, only by range.
		if(!data.isPenetrate){
			if(needDestroy){
				destroyThis();
			}
		}

	}
	// Update is called once per frame
	void Update () {
		if(!isUseForUI){
			// In game mode the bullet freezes during 暂停; UI previews keep moving.
			if(ShooterGameManager.instance.gameState==ShooterGameState.暂停){
				return;
			}
			if(!isMove)
				return;
		}


		bulletMove();


	}

	private void bulletMove(){
		mTrans.Translate(0,0,moveSpeed*Time.deltaTime,Space.Self);
		moveDis+=moveSpeed*Time.deltaTime;
		// At the default speed of 20 and maxDis 25, a game bullet lasts about 1.25 s.
		if(moveDis>=maxDis){
			destroyThis();
		}
	}

	private void destroyThis(){
		isMove=false;
		// Hands the object back to the pool under its bullet id; clearing isMove stops it in game
		// mode until it is initialised again.
		ShooterAssetManager.instance.addObject(gameObject,GameObjectPoolType.子弹,data.id);
	}
}
