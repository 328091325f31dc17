/*
 * Base controller for the shooter's character. initCharacter must run before Update does anything,
 * and Update then ticks the buff timers, reads input and moves the character. Picking up a buff
 * adds it to ShooterCharacterData and attaches a pooled effect under modelContainer. When the data
 * reports a buff has ended, onBuffEnd returns that effect to the pool. Collisions with enemies
 * call onHited, and subclasses fill in onHited, getInput, tempUpdate and onAwake.
 */
using UnityEngine;

/// <summary>
/// Character control.
/// </summary>
public class ShooterCharacterControl : MonoBehaviour {
	public ShooterCharacterData characterData;
	public CharacterInputData inputData;

	[HideInInspector]
	public Transform mTrans;
	public Transform modelContainer;
	private bool isInit=false;

	public int speedUpEffectId=4;
	public int magnetEffectId=5;
	public int shieldEffectId=6;

	[HideInInspector]
	public Animation ani;



	public virtual void initCharacter(){
		// Each call replaces the data and input objects, which drops any active buffs.
		characterData=new ShooterCharacterData(this);
		inputData=new CharacterInputData();
		renders=GetComponentsInChildren<SkinnedMeshRenderer>();
		isInit=true;
		ani=gameObject.GetComponent<Animation>();


	}
	
	public virtual void onDead (){
		if(ani!=null){
			// Rewinds the clip so the death animation always plays from its start at normal speed.
			ani["PlayerDie"].time=0;
			ani["PlayerDie"].speed=1;
			ani.Play("PlayerDie");
		}
	}
	public virtual void onResurrection (){

	}



	public bool lastMode=true;
	private SkinnedMeshRenderer[] renders;
	private GameObject speedUpEffect;
	private GameObject shieldEffect;

	public virtual void onBuffEnd(BUFF类型 buffType){
		if(buffType==BUFF类型.护盾){
			if(shieldEffect!=null)
				ShooterAssetManager.instance.addObject(shieldEffect,GameObjectPoolType.特效,shieldEffectId);
			shieldEffect=null;
		}else if(buffType==BUFF类型.无敌冲刺){
			if(speedUpEffect!=null)
				ShooterAssetManager.instance.addObject(speedUpEffect,GameObjectPoolType.特效,speedUpEffectId);
			speedUpEffect=null;

			// After a 无敌冲刺 ends, the character gets 1 s of 无敌 and the on-screen enemies are
			// cleared.
			characterData.giveInvicinble(1);
			EnemyManager.instance.clearScreenEnemy();
		}
	}
	
	public virtual void onGotPropItem(ShooterCharacterBuffData data){
		ShooterMusicManager.instance.playSound(ShooterSoundType.拾取道具);
		characterData.addbuff(data);

		if(data.buffType==BUFF类型.无敌冲刺){
			onSpeedUp();
		}else if(data.buffType==BUFF类型.护盾){
			onEquipShield();
		}else if(data.buffType==BUFF类型.清除障碍物){
			onClearEnemy();
		}
	}
	private void onClearEnemy(){
		EnemyManager.instance.clearScreenEnemy();
	}
	private void onEquipShield(){
		// Any earlier effect goes back to the pool first, so at most one shield effect is
		// attached.
		if(shieldEffect!=null){
			ShooterAssetManager.instance.addObject(shieldEffect,GameObjectPoolType.特效,shieldEffectId);
			shieldEffect=null;
		}
		shieldEffect=ShooterAssetManager.instance.getObject(GameObjectPoolType.特效,shieldEffectId);
		if(shieldEffect!=null){
			shieldEffect.transform.parent=modelContainer;
			shieldEffect.transform.localPosition=Vector3.zero;
		}
	}
	private void onSpeedUp(){
		// As with the shield, any earlier effect is pooled first so only one speed-up effect
		// exists.
		if(speedUpEffect!=null){
			ShooterAssetManager.instance.addObject(speedUpEffect,GameObjectPoolType.特效,speedUpEffectId);
			speedUpEffect=null;
		}
		speedUpEffect=ShooterAssetManager.instance.getObject(GameObjectPoolType.特效,speedUpEffectId);
		if(speedUpEffect!=null){
			speedUpEffect.transform.parent=modelContainer;
			speedUpEffect.transform.localPosition=Vector3.zero;
			speedUpEffect.transform.localEulerAngles=Vector3.zero;
		}
	}

	void Awake(){
		mTrans=transform;
		onAwake();
	}

	void OnTriggerEnter(Collider col){
		if(col.CompareTag("Enemy")){
			// Looks for the enemy on the collider as EnemyGroupItem, then as Enemy, then as Enemy
			// on its parent and grandparent. Enemies with no life left deal no damage.
			EnemyGroupItem ene=col.gameObject.GetComponent<EnemyGroupItem>();
			if(ene!=null){
				if(ene.getCurrentLife()<=0)
					return;
				onHited(ene.data.damage);
			}else{
				Enemy ene2=col.gameObject.GetComponent<Enemy>();
				if(ene2!=null){
					if(ene2.data.getCurrentLife()<=0)
						return;
					onHited(ene2.data.damage);
				}else{
					if(col.transform.parent!=null){
						ene2=col.transform.parent.GetComponent<Enemy>();
						if(ene2!=null){
							if(ene2.data.getCurrentLife()>0)
								onHited(ene2.data.damage);
						}else{
							if(col.transform.parent.parent!=null){
								ene2=col.transform.parent.parent.GetComponent<Enemy>();
								if(ene2!=null&&ene2.data.getCurrentLife()>0)
									onHited(ene2.data.damage);
							}
						}
					}
				}
			}
		}
	}

	public virtual void onAwake(){

	}

	
	// Update is called once per frame
	void Update () {
		// Nothing updates outside the 游戏中 state or before initCharacter.
		if(ShooterGameManager.instance.gameState!=ShooterGameState.游戏中){
		
			return;
		}
		if(!isInit){
			return;
		}
		onUpdate();
	}

	public virtual void onHited(float damage){

	}
	



	public virtual void onUpdate(){
		characterData.update();
		getInput();
		characterMove();
		tempUpdate();
	}

	public void flashRender(){

		
			// PingPong over 0.2 s rises from 0 to 0.2 and back every 0.4 s. Values above 0.1 show
			// the renderers, so the character is visible for 0.2 s and hidden for 0.2 s.
			lastMode=showMode();
		updateRenders(lastMode);
	}

	private float flashTime = 0;
	private bool showMode(){
		flashTime= Mathf.PingPong(Time.time, 0.2f);
		return flashTime > 0.1f;
	}

	public void updateRenders(bool show){
		// renders is filled in initCharacter, so calling this earlier throws a
		// NullReferenceException.
		for (int i = 0;i< renders.Length;i++) {
			if(renders[i]!=null)
				renders[i].enabled= show;
		}
	}



	public virtual void tempUpdate(){}
	public virtual void getInput(){}

	public virtual void characterMove(){
		if(!inputData.isMouseDown)
			return;
		// Maps the touch point to local x/z, with the screen centre going to 0,0 and the offset
		// scaled by width/Screen.width and height/Screen.height. Height is fixed at flyHeight.
		// Nothing moves unless isMouseDown is set.
		mTrans.localPosition=new Vector3(ShooterGameManager.instance.width/Screen.width*(inputData.targetScreenPos.x-Screen.width*0.5f),characterData.flyHeight,ShooterGameManager.instance.height/Screen.height*(inputData.targetScreenPos.y-Screen.height*0.5f));
	}

}//class end
