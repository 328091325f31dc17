/*
 * Fires pooled bullets from shootPoint on a timer, laying them out by the bullet type of a
 * BulletData clone taken from BulletManager. Update adds frame time and, once the current shoot
 * rate is reached, either fires at once or sets the "shoot" animation trigger, whose
 * onShootAniOver callback then fires. shoot picks a straight or fan layout. In game mode bullets
 * are parented to the moving box and told their caster side. In UI mode, set up by initAutoBullet,
 * they stay under this object as previews and the game-state checks are skipped.
 */
using UnityEngine;

public class AttackControl:MonoBehaviour{

	public int bulletId = 1;
	public BulletType attckType = BulletType.直射;
	public int bulletCount=1;
	public float bulletAngle=15;
	public float bulletDis=1;
	public bool playAnimation=false;
	public Transform shootPoint;
	/// <summary>
	/// Stays false until init runs, and is cleared while the shoot animation plays, so no new shot
	/// starts until onShootAniOver.
	/// </summary>
	private bool canShoot=false;
	private float curShootStep=0;

	private bool isPlayer=false;
	private bool isInit=false;

	private ShooterCharacterControl characterCtrol;

	private BulletData bulletData;

	private Animator anim;

	private bool isUseForUI=false;

	private Vector3 localSize=Vector3.one;

	void OnEnable(){
		isInit=false;
		// The Animator is fetched only when playAnimation is set; with anim null, Update calls
		// shoot directly.
		if(playAnimation)
			anim=gameObject.GetComponent<Animator>();
	}
	/// <summary>
	/// Any caster other than 敌人 puts this shooter on the player side, which decides whose tags its
	/// bullets react to. The level is fixed at 1, so the first entry of each parsed list is used.
	/// </summary>
	public void init(BulletCaster caster=BulletCaster.敌人){
		isUseForUI=false;
		// getBulletDataById returns an already parsed clone, or null for an unknown id, in which
		// case setLevel throws here.
		bulletData=BulletManager.instance.getBulletDataById(bulletId);
		bulletData.setLevel(1);
		attckType=bulletData.bulletType;
		canShoot=true;
		characterCtrol=gameObject.GetComponent<ShooterCharacterControl>();
		if(caster!=BulletCaster.敌人){
			isPlayer=true;
		}else{
			isPlayer=false;
		}
		isInit=true;
	}

	/// <summary>
	/// Only stores the count; it is applied as the level at the next initAutoBullet or at the lazy
	/// load in Update.
	/// </summary>
	public void setAutoBulletLevel(int _level){
		bulletCount=_level;
	}
	public void initAutoBullet(int _bulletId){
		isUseForUI=true;
		bulletId=_bulletId;
		bulletData=BulletManager.instance.getBulletDataById(bulletId);

		if(bulletData!=null){
			bulletData.setLevel(bulletCount);
			bulletData.parseData();
			attckType=bulletData.bulletType;
		}
	}

	/// <summary>
	/// The level doubles as the bullet count, though shoot overwrites bulletCount for types with a
	/// fixed count.
	/// </summary>
	public void setBulletLevel(int _bulletId,int _bulletLevel){
		bulletId=_bulletId;
		bulletData=BulletManager.instance.getBulletDataById(bulletId);
		bulletData.setLevel(_bulletLevel);
		attckType=bulletData.bulletType;
		bulletCount=_bulletLevel;
	}
	


	// Update is called once per frame
	private GameObject bullet=null;

	private bool isSnake=false;
	private bool isDis=false;
	private int rightDir=-1;

	void Update () {
		if(!isUseForUI){
			if(ShooterGameManager.instance.gameState!=ShooterGameState.游戏中)
				return;
			// OnEnable clears isInit, so a reused object is set up again here on the enemy side
			// unless init was called with another caster.
			if(!isInit)
				init(BulletCaster.敌人);
			if(!canShoot)
				return;
			if(characterCtrol!=null){
				// A shooter with the 无敌冲刺 buff holds fire.
				if(characterCtrol.characterData.isSpeedUp()){
					return;
				}
			}
		}
		
		// Lazy load for the UI path, using bulletCount as the level, so that count must be at
		// least 1.
		if(bulletData==null){
			bulletData=BulletManager.instance.getBulletDataById(bulletId);
			if(bulletData!=null){
				bulletData.setLevel(bulletCount);
				bulletData.parseData();
				attckType=bulletData.bulletType;
			}
		}
		
		if(bulletData==null)
			return;

		curShootStep+=Time.deltaTime;
		// curShootStep is reset only inside shoot, so with an animation the timer keeps growing
		// until onShootAniOver fires.
		if(curShootStep>=bulletData.getCurShootRate()){
			if(anim!=null){
				playerShootAni();
			}else{
				shoot();
			}
		}
	}
	private void playerShootAni(){
		canShoot=false;
		anim.SetTrigger("shoot");
	}
	/// <summary>
	/// Runs when the shoot animation ends: it re-enables shooting and fires the volley.
	/// </summary>
	public void onShootAniOver(){
		canShoot=true;
		shoot();
	}
	private void shoot(){
		curShootStep=0;
		isSnake=false;
		isDis=false;
		if(!isUseForUI)
			ShooterMusicManager.instance.playSound(ShooterSoundType.子弹声音);
		switch(attckType){
		case BulletType.直射:
			shootNormal();
			break;
		case BulletType.散弹:
			isDis=true;
			// 散弹 fires two more bullets than bulletCount and also spreads them sideways (isDis).
			realCount=bulletCount+2;
			shootDisperse();
			break;
		case BulletType.双排分散:
			// 双排分散 always fires two bullets, angled apart but not shifted.
			bulletCount=1;
			realCount=bulletCount+1;
			shootDisperse();
			break;
		case BulletType.单排直线:
			bulletCount=1;
			shootNormal();
			break;
		case BulletType.三排直线:
			bulletCount=3;
			shootNormal();
			break;
		case BulletType.双排直线:
			bulletCount=1;
			// 双排直线 fires one bullet per volley, alternating left and right of shootPoint.
			isSnake=true;
			shootNormal();
			break;
		}

	}

	private int realCount=0;
	private void shootNormal(){
		Vector3 finalDis=Vector3.zero;
		// Centres the row: with 3 bullets and bulletDis 1, halfDis is 1 and the x offsets are -1,
		// 0 and 1, and the odd middle bullet is also pushed 0.5 forward.
		float halfDis=(bulletCount-1)*bulletDis*0.5f;
		for(int i=0;i<bulletCount;i++){
			if(bulletCount!=1&&bulletCount%2==1&&i==bulletCount/2){
				finalDis=new Vector3(-halfDis+i*bulletDis,0,0.5f);
			}else{
				finalDis=new Vector3(-halfDis+i*bulletDis,0,0);
				if(isSnake){
					// Snake offset: rightDir starts at -1, so the shots land at -0.5·bulletDis,
					// then +0.5·bulletDis, and so on.
					finalDis=new Vector3(bulletDis*0.5f*rightDir,0,0);
					rightDir*=-1;
				}
			}
			
			bullet=ShooterAssetManager.instance.getObject(GameObjectPoolType.子弹,bulletId);
			// If the pool gives nothing, the error is logged and the rest of the volley is
			// dropped.
			if(bullet==null){
				Debug.LogError("子弹 "+bulletId+" 为空！");
				return;
			}
			bullet.transform.position=shootPoint.position;
			bullet.transform.rotation=shootPoint.rotation;
			if(!isUseForUI){
				bullet.transform.parent=GameMoveBoxManager.instance.moveControl.transform;
				if(bullet.layer!=LayerMask.NameToLayer("Item")){
					setAllTransLayer(bullet.transform,"Item");
				}
				bullet.GetComponent<BaseBullet>().init(bulletData,isPlayer==true?BulletCaster.玩家:BulletCaster.敌人);
			}else{
				setAllTransLayer(bullet.transform,"Water");
				bullet.transform.parent=transform;
				bullet.transform.localEulerAngles=Vector3.zero;
				bullet.GetComponent<BaseBullet>().init(bulletData);
			}
			// The offset is added in local space after parenting, so in UI mode it is relative to
			// this object.
			bullet.transform.localPosition+=finalDis;
			bullet=null;
		}
	}

	private void setAllTransLayer(Transform tr,string layername){
		Transform[] list=tr.GetComponentsInChildren<Transform>();
		for(int i=0;i<list.Length;i++){
			Transform temp=list[i];
			temp.gameObject.layer=LayerMask.NameToLayer(layername);
		}
	}


	private void shootDisperse(){
		float halfDis=(realCount-1)*bulletDis*0.5f;
		float halfAngle=(realCount-1)*bulletAngle*0.5f;
		for(int i=0;i<realCount;i++){
			Vector3 disDis;
			// Same centring as shootNormal, with realCount giving the spacing.
			if(bulletCount!=1&&bulletCount%2==1&&i==bulletCount/2){
				disDis=new Vector3(-halfDis+i*bulletDis,0,0.5f);
			}else{
				disDis=new Vector3(-halfDis+i*bulletDis,0,0);
			}

			bullet=ShooterAssetManager.instance.getObject(GameObjectPoolType.子弹,bulletId);
			if(bullet==null){
				Debug.LogError("子弹 "+bulletId+" 为空！");
				return;
			}
			
			bullet.transform.localEulerAngles=Vector3.zero;
			bullet.transform.position=shootPoint.position;
			if(!isUseForUI){
				bullet.transform.parent=GameMoveBoxManager.instance.moveControl.transform;
				if(bullet.layer!=LayerMask.NameToLayer("Item")){
					setAllTransLayer(bullet.transform,"Item");
				}
				bullet.GetComponent<BaseBullet>().init(bulletData,isPlayer==true?BulletCaster.玩家:BulletCaster.敌人);
			}else{
				setAllTransLayer(bullet.transform,"Water");
				bullet.transform.parent=transform;
				bullet.transform.localScale=localSize;
				bullet.GetComponent<BaseBullet>().init(bulletData);
			}
			// Sideways offsets apply only to 散弹, and not when bulletCount is 3.
			if(isDis){
				if(bulletCount!=3)
					bullet.transform.localPosition+=disDis;
			}
			bullet.transform.rotation=shootPoint.rotation;
			// Fan angles: 散弹 with bulletCount 1 gives realCount 3 and halfAngle 15, so -15, 0 and
			// +15 degrees; 双排分散 gives -7.5 and +7.5.
			if(i==0||i==realCount-1||bulletCount!=1&&bulletCount!=2)
				bullet.transform.localEulerAngles+=new Vector3(0,-halfAngle+i*bulletAngle,0);
			bullet=null;
		}
	}


}//class end
