/*
 * Runs the timed skill and prop effects of one character. Update counts up a timer for each effect
 * flag set on the character (isGrowUp, isFly, isMagnet, isShield, isRide, isSpeedUp,
 * isDriverTiger) and calls endSkill when that timer passes its duration. Effects start along three
 * paths. UseDriverSkill and UsePetSkill (the pet one is also fired by the cooldown in
 * checkPetSkill) go through useSkill. The CHARACTER_GET_PROP_EVT listener starts effects directly.
 * The skill-show path goes startSkillShow, then onSkillStartAniOver, its coroutine, and finally
 * onSkillShowOver, which switches on the current skill's type. skillLauncher records which source
 * started the active skill; getCurSkill and endSkill read it and endSkill resets it. Each
 * effect-object field is destroyed before a new object is assigned to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TempSkillTypeV2 = SkillTypeV2;

/// <summary>
/// Needs a CharacterControl on the same GameObject; Awake fetches it, and almost every method reads
/// or sets the character's flags and ship through it.
/// </summary>
public class SkillControl : MonoBehaviour
{
	
	//外部参数
	public float scaleSize = 2.0f;
	/// <summary>
	/// Seconds since the latest GrowUp call; GrowUp resets it even when already grown, so a second
	/// grow-up restarts the full duration.
	/// </summary>
	private float growUpTime = 0.0f;
	public float growUpDuration = 10.0f;
	/// <summary>
	/// Sent with the two multipliers in a ChangeCameraAttriEvent on every GrowUp; EndGrowUp sends
	/// (0,1,1,0) instead.
	/// </summary>
	public float growUpCameraShift = -13;
	public float growUpCameraHeightMulti = 1.0f;
	public float growUpCameraDistanceMulti = 1.0f;
	private List<UsingSkillInfo> usingSkillList = null;
	/// <summary>
	/// When true, ride and fly durations are cut by m_NpcFlyReduce (10 − 3 gives 7 seconds) and
	/// StartFly plays no fly music.
	/// </summary>
	public bool is_Guid_GTQFly = false;
	public float m_NpcFlyReduce = 0;
	
	private bool isInit = false;
	
	private CharacterControl characterCtrl;
	private Transform trans;
	private SkillV2 driverSkill = null;
	/// <summary>
	/// Counts down in Update from the driver skill's cdTime; canUseDriver needs it at or below
	/// zero.
	/// </summary>
	private float driverSkillCD = 0;
	/// <summary>
	/// Set on each driver use; once the cooldown reaches zero, Update clears it and restores the
	/// skill button.
	/// </summary>
	private bool isDriverCD = false;
	private SkillV2 petSkill = null;
	/// <summary>
	/// -1 means no pet skill has been loaded.
	/// </summary>
	private int petSkillID = -1;
	/// <summary>
	/// Decremented only in checkPetSkill; at or below zero it auto-fires UsePetSkill, which sets it
	/// back to the skill's cdTime.
	/// </summary>
	private float curPetSkillCD = 0;
	private Vector3 beforeGrowUpSize = Vector3.one;
	
	//驼鹿相关
	private GameObject tiger = null;
	/// <summary>
	/// Fixed length of the tiger ride; Update compares the shared rideTime against this, not
	/// rideDuration.
	/// </summary>
	private float driverTigerDura = 10.0f;
	/// <summary>
	/// Player container's local position, saved before the container is moved onto the tiger bone
	/// and restored in stopDriverTiger.
	/// </summary>
	private Vector3 tempPlayerPos = Vector3.zero;
	
	private bool isSkilling = false;
	
	
	//上坐骑技能
	public float rideTime = 0.0f;
	/// <summary>
	/// Set from the driver skill's duration; endSkill also compares rideTime with it to decide
	/// whether to call endRide.
	/// </summary>
	public float rideDuration = 10.0f;
	
	
	//材质
	public AnimationCurve growAnim;
    public GameObject ShieldPrefab;
    public GameObject CleanObstaclePrefab;
	public GameObject MagicEffectPrefab;
	public GameObject MagnetEffectPrefab;
	private GameObject magicEffectObj = null;
	private GameObject magnetEffectObj = null;
    public GameObject BoomEffectPrefab;
	public GameObject SpeedUpEffectPrefab;
    GameObject shieldParticle;			//护盾
	
	
	/// <summary>
	/// getCurSkill maps PET to petSkill and Driver to driverSkill, and any other value to null.
	/// </summary>
	public SkillLauncher skillLauncher = SkillLauncher.NONE;
	
	//飞行技能
	private Vector3 petOriginalPos = Vector3.up * 100;	//经过测试，宠物初始坐标都不能相同，所以用一个很大的值来判断
	private GameObject flyerItem = null;
	/// <summary>
	/// 1 means the pet carries the character, 2 means a flyer item; StartFly forces 2 when the ship
	/// has no pet, and EndFly uses the value to pick its cleanup.
	/// </summary>
	private int flyType = 0;
	
	/// <summary>
	/// This and the next three tuning values are copied onto the character on every StartFly.
	/// </summary>
	public float flySpeedMultiplier = 2;
	public float flySpeed = 60.0f;
	public float flyHeight = 10.0f;
	public float flyDuration = 10.0f;
	/// <summary>
	/// StartFly resets this to 0, so the starting value of 10 is never counted from.
	/// </summary>
	private float flyTime = 10.0f;
	public float magnetTime = 0.0f;
	public float magnetDuration = 10.0f;
	/// <summary>
	/// A shieldDuration of 0 (EquipShield's default) makes Update skip this timer, so such a shield
	/// lasts until DestroyShield or EndShield.
	/// </summary>
	public float shieldTime = 0.0f;
	public float shieldDuration = 10.0f;
	
    private float speedUpTime = 0.0f;
    private float SpeedUpDuration = 10.0f;
    public GameObject skillShowCamera = null;								//技能用的摄像机
    public GameObject skillShowMaskCamera = null;

    public GameObject deathGonEffectPrefab = null;										//死亡粒子
    public GameObject obToGoldEffectPrefab = null;
	
	/// <summary>
	/// Caches the transform and the CharacterControl; init and the rest of the class rely on
	/// characterCtrl being set here.
	/// </summary>
	public void Awake()
	{
		trans = transform;
		characterCtrl = GetComponent<CharacterControl>();
		usingSkillList = new List<UsingSkillInfo>();
		
	}
	
	/// <summary>
	/// Called from the first Update that sees the game Running. It loads the pet skill from the
	/// current pet's config, and loads the driver skill only when driverId is 0 or more and
	/// RiderManager exists.
	/// </summary>
	public void init()
	{
		isInit = true;
		getPetSKillInfo ();
		
		if (characterCtrl.shipsContrl.driverId >= 0)
		{
			if (RiderManager.instance != null)
				getDriverSkillInfo(RiderManager.instance.getRider(characterCtrl.shipsContrl.driverId).skillId);
		}
	}
	
	/// <summary>
	/// Returns false only when a driver skill is loaded and its type is 6 or 7; with no driver
	/// skill loaded it returns true.
	/// </summary>
	public bool skillCanUse()
	{
		if (driverSkill == null)
			return true;
		else if (driverSkill.skillType == 7 || driverSkill.skillType == 6)
			return false;
		else 
			return true;
	}
	
	public bool canUseDriver()
	{
		return SkillManager.Instance.canUseSkill && driverSkillCD <= 0;
	}
	
	/// <summary>
	/// skillLauncher is set before useSkill so that useSkill takes the driver branch. The cooldown,
	/// rideTime and rideDuration are set even when useSkill returns early during a tiger ride.
	/// </summary>
	public void UseDriverSkill( int _skillID )
	{
		if( null != TutorialManager.instance && TutorialManager.instance.isTutorial )
			return;
		if (SkillManager.Instance.canUseSkill )
		{
			skillLauncher = SkillLauncher.Driver;
			getDriverSkillInfo( _skillID );
			useSkill(driverSkill);
			driverSkillCD = driverSkill.cdTime;			
			
			rideTime = 0;
			
			if(is_Guid_GTQFly)
			{//如果是新手引导，骑兔子和飞行时间缩短
				rideDuration = driverSkill.duration - m_NpcFlyReduce;
			}
			else
			{
				rideDuration = driverSkill.duration;
			}
			
			isDriverCD = true;
			
		}
	}
	
	/// <summary>
	/// The default -1 reloads the skill from the current pet's config. For types 6 and 7 it returns
	/// before useSkill and before the cooldown is reset, so curPetSkillCD stays at or below zero
	/// and checkPetSkill calls this again on each frame.
	/// </summary>
	public void UsePetSkill(int _skillID = -1)
	{
		if( null != TutorialManager.instance && TutorialManager.instance.isTutorial )
			return;
		
		if(SkillManager.Instance.canUseSkill)
		{
			skillLauncher = SkillLauncher.PET;
			getPetSKillInfo (_skillID);
				if (petSkill != null && (petSkill.skillType == 7 || petSkill.skillType == 6))
					return;
			useSkill(petSkill);
			curPetSkillCD = petSkill.cdTime;
		}
	}
	
	/// <summary>
	/// With -1 it looks up the pet attribute by characterCtrl.petId and returns unchanged if none
	/// is found. The stored skill is the one CalcSKillAddition returns; the getSkill result only
	/// supplies its skillID.
	/// </summary>
	private void getPetSKillInfo(int _skillID = -1)
	{
		if( _skillID == -1 && null != PetManager.SharedPetManager() )
		{
			PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute( characterCtrl.petId );
			if( null == attr )
				return;
			_skillID = attr.m_Config.m_SkillId;
		}
		
		if( _skillID == -1 ) return;
		
		petSkillID = _skillID;
		petSkill = SkillConfigManager.getSkill(petSkillID);
		
		petSkill = AdditionManager.instance.CalcSKillAddition(petSkill.skillID, OwnerType.PET);
		petSkill.ownerType = (int)OwnerType.PET;
	}
	
	/// <summary>
	/// As with the pet skill, the final driverSkill is the CalcSKillAddition result for the given
	/// id, tagged with the DRIVER owner type.
	/// </summary>
	private void getDriverSkillInfo(int _skillID)
	{
		driverSkill = SkillConfigManager.getSkill(_skillID);
		
		driverSkill = AdditionManager.instance.CalcSKillAddition(_skillID, OwnerType.DRIVER);
		driverSkill.ownerType = (int)OwnerType.DRIVER;
	}

	public void Start()
	{
		// Paired with OnDestroy, which removes the same event name and handler.
		GameEventDispatcher.addListener( "CHARACTER_GET_PROP_EVT", OnCharacterGetProp );
	}
	
	private void OnDestroy()
	{
		GameEventDispatcher.removeListener( "CHARACTER_GET_PROP_EVT", OnCharacterGetProp );
	}
	
	/// <summary>
	/// Destroys the magic, magnet or speed-up, and shield effect objects; it leaves the isShield
	/// and isMagnet flags unchanged.
	/// </summary>
	void destroyAllParticle()
	{
		if(magicEffectObj != null)
			Destroy(magicEffectObj);
		if(magnetEffectObj != null)
			Destroy(magnetEffectObj);
		if(shieldParticle != null)
			Destroy(shieldParticle);
	}
	
	//把相机换成技能动作演出的相机
	public void startSkillShow()
	{
		// Turns on the show cameras and sets GameState to Pause, which also freezes every timer
		// and cooldown in Update until the state returns to Running.
		if(null != skillShowCamera)
            skillShowCamera.SetActive(true);
		
		if(null != skillShowMaskCamera )
			skillShowMaskCamera.SetActive( true );
		
		Master.GameState = GameState.Pause;
		destroyAllParticle();
	}
	
	public void onSkillStartAniStart(){}
	
	/// <summary>
	/// Stopping by name before starting means a repeated call restarts the coroutine instead of
	/// running two at once; the string form is what lets StopCoroutine match it.
	/// </summary>
	public void onSkillStartAniOver()
	{
		StopCoroutine("doSkillStartAniOverI");
		StartCoroutine("doSkillStartAniOverI");
	}
	
	SkillV2 getCurSkill()
	{
		if( skillLauncher == SkillLauncher.PET)
			return petSkill;
		else if( skillLauncher == SkillLauncher.Driver)
			return driverSkill;
		else 
			return null;
	}
	
	/// <summary>
	/// Only a type-4 skill on a character that is not yet grown plays the scaling step. The pet
	/// path spawns the magic effect, waits 1.5 s and scales the player container to 1.1 ×
	/// scaleSize; the driver path scales the driver container to 2. Both then wait 1.1 s before
	/// onSkillShowOver. With a null skill or character, onSkillShowOver is not reached.
	/// </summary>
	IEnumerator doSkillStartAniOverI()
	{
		SkillV2 skill = getCurSkill();
		if(null != skill)
		if(null != characterCtrl.character)
		{
			if(skill.skillType == 4
			&& (characterCtrl.character.isGrowUp == false))
			{
				if(skillLauncher == SkillLauncher.PET){
					if(magicEffectObj != null)
						Destroy(magicEffectObj);
					magicEffectObj = (GameObject)Instantiate( MagicEffectPrefab,Vector3.zero,Quaternion.identity );
					if(characterCtrl.shipsContrl.petModelCtrl != null)
						magicEffectObj.transform.parent = characterCtrl.shipsContrl.transform;
					else
						magicEffectObj.transform.parent = characterCtrl.shipsContrl.transform;
					magicEffectObj.transform.localEulerAngles = Vector3.zero;
					magicEffectObj.transform.localPosition = Vector3.zero;
					
					
					
					yield return new WaitForSeconds(1.5f);
					
					ModelScaler.instance.ScaleMode(characterCtrl.shipsContrl.PlayerContainer.gameObject, 
					Vector3.one*1.1f*scaleSize, growAnim);
				}
				else
				{
					ModelScaler.instance.ScaleMode(characterCtrl.shipsContrl.DriverContainer.gameObject, 
					2*Vector3.one, growAnim);
				}
				
				yield return new WaitForSeconds(1.1f);
				if(magicEffectObj != null)
					Destroy(magicEffectObj);
				
			}
			
			onSkillShowOver();

		}
	}
	
	/// <summary>
	/// Turns the show cameras off, then starts the effect for the current skill's type. Magnet is
	/// always passed the PET launcher here, so the pet magnet effect is spawned. SpeedUp and
	/// DeathGoOn share one path. Types not listed only switch the cameras back.
	/// </summary>
	void onSkillShowOver()
	{
		//把相机换回来
		if(null != skillShowCamera)
            skillShowCamera.SetActive(false);
		
		if( null != skillShowMaskCamera )
			skillShowMaskCamera.SetActive( false );
		
		SkillV2 skill = getCurSkill();
		switch((TempSkillTypeV2)skill.skillType)
		{
		case TempSkillTypeV2.GrowUp:
			GrowUp(skill.duration);
		break;
		
		case TempSkillTypeV2.Fly:
			StartFly(skill.duration,1);
		break;
		
		case TempSkillTypeV2.Magnet:
			UseMagnet(skill.duration, SkillLauncher.PET);
		break;
			
		case TempSkillTypeV2.ClearObstacle:
			CleanObstacle();
		break;
		
		case TempSkillTypeV2.Shield:
			EquipShield(skill.duration);
		break;
		
		case TempSkillTypeV2.SpeedUp:
		case TempSkillTypeV2.DeathGoOn:
			SpeedUp(skill.duration);
		break;
		
		case TempSkillTypeV2.ObstacleToGold:
			ObstacleToGold(true);
		break;
		}
	}
	
	/// <summary>
	/// Invincibility is set 1.5 s longer than the boost (10 s gives 11.5 s). The effect is stored
	/// in magnetEffectObj, so it replaces any magnet effect and is removed by endSkill. It is
	/// parented to the driver model when one exists, otherwise to this transform, one unit forward.
	/// </summary>
	public void SpeedUp(float duration)
	{
        if (null != MusicManager.instance)
            MusicManager.instance.PlayRoleEnter(GameDataManager.getCurrentRoleId());
		characterCtrl.character.isSpeedUp = true;
		speedUpTime = 0;
		SpeedUpDuration = duration;
        characterCtrl.characterState.StartAcc (duration);
		if (characterCtrl.character.healthy != null)
			characterCtrl.character.healthy.SetInvincible(duration+1.5f, false);
		
		if(magnetEffectObj != null)
			Destroy(magnetEffectObj);
		magnetEffectObj = (GameObject)Instantiate( SpeedUpEffectPrefab,Vector3.zero,Quaternion.identity );
		if( characterCtrl.shipsContrl != null && characterCtrl.shipsContrl.driverModelCtrl != null)
			magnetEffectObj.transform.parent = characterCtrl.shipsContrl.driverModelCtrl.transform;
		else magnetEffectObj.transform.parent = transform;
		magnetEffectObj.transform.localPosition = new Vector3(0,0,1);
		magnetEffectObj.transform.localEulerAngles = Vector3.zero;
	}
	
	/// <summary>
	/// Only clears the flag; endSkill has already destroyed the effect object.
	/// </summary>
	public void EndSpeedUp()
	{
		characterCtrl.character.isSpeedUp = false;
	}
	
	
	/// <summary>
	/// Events for other characters are ignored. A duration of 0 becomes 10, written back onto the
	/// event itself. For PetItem the duration is read as a pet id plus one: 3.0 gives pet 2, and a
	/// zero duration, already turned into 10, gives pet 9.
	/// </summary>
	public void OnCharacterGetProp(object obj, GameEvent gameEvent)
	{
		CharacterGetPropEvent evt = gameEvent as CharacterGetPropEvent;
		
		if( evt.characterCtrl != characterCtrl )
			return;
		
		if( evt.duration == 0 )
		{
			evt.duration = 10;
		}
		
		switch( evt.propType )
		{
		case PropSpawnType.Magnet:
			UseMagnet( evt.duration );
			break;
		case PropSpawnType.Flyer:
			// Prop flight always uses the item path (type 2) and also fires a Use_Skill animator
			// event with code 8.
			StartFly( evt.duration, 2 );
            GameEventDispatcher.dispatcherEvent(characterCtrl, new AnimatorEvent( AnimatorEventType.Use_Skill, 8 ) );
			break;
		case PropSpawnType.Shield:
			EquipShield( evt.duration );
			break;
		case PropSpawnType.PetItem:
			onGotPetProp( Mathf.FloorToInt( evt.duration ) - 1 );
			break;
		case PropSpawnType.GrowUp:
			GrowUp( evt.duration );
			ModelScaler.instance.ScaleMode(characterCtrl.shipsContrl.PlayerContainer.gameObject,
                trans.localScale * scaleSize, growAnim);
			break;
		case PropSpawnType.DriverTiger:
			startDriverTiger();
			break;
		}
	}

	/// <summary>
	/// The id is saved and broadcast, then placed on the ship before createPet so the new pet uses
	/// it.
	/// </summary>
	private void onGotPetProp( int petId ) 
	{
		GameDataManager.setVal( G_DataType.PET, petId );
		GameEventDispatcher.dispatcherEvent( this, new PickUpPetEvent( petId ) );

		characterCtrl.shipsContrl.petId = petId;
		characterCtrl.shipsContrl.createPet();
	}
	
	/// <summary>
	/// Ignored while riding a driver; any earlier tiger is destroyed first. The player container is
	/// moved under the tiger's DriverBone, with its local position saved. The speed-line effect is
	/// given rideDuration although the ride itself ends by driverTigerDura. Invincibility is 20 s,
	/// and rideTime restarts at 0 because the tiger timer shares it.
	/// </summary>
	public void startDriverTiger()
	{
		if(characterCtrl.character.isRide)return;
		
		if(tiger != null)
			Destroy(tiger);
		
		tiger = AssetManager.instance.getDriverTiger();
		tiger.transform.eulerAngles = characterCtrl.trans.eulerAngles;
		Transform tigerBone = findChildByName(tiger.transform,"DriverBone");
		if(tigerBone != null)
		{
            tempPlayerPos = characterCtrl.shipsContrl.PlayerContainer.transform.localPosition;
			characterCtrl.shipsContrl.PlayerContainer.transform.parent = tigerBone.transform;
			characterCtrl.shipsContrl.PlayerContainer.transform.localPosition =Vector3.zero;
		}
		tiger.transform.parent = characterCtrl.shipsContrl.transform;
		tiger.transform.localPosition = Vector3.zero;
        
		tiger.animation.Play("DriverTiger");
		
		//开始显示速度线做特效
		if(characterCtrl.shipsContrl != null && characterCtrl.IsPlayer())
			CameraFollowSc.self.StartSpeedEffect(rideDuration);	
		rideTime = 0;
		if(characterCtrl.character.healthy != null)
			characterCtrl.character.healthy.SetInvincible(20.0f, false);
		characterCtrl.character.isDriverTiger = true;
		characterCtrl.characterModelCtrl.startDriverTiger();
	}
	
	/// <summary>
	/// Depth-first, pre-order search that can match the root itself; it returns the first match
	/// found, or null.
	/// </summary>
	private Transform findChildByName(Transform tr,string childName)
	{
		if(tr.name == childName)return tr;
		else {
			Transform trChild;
			for (int i=0; i<tr.childCount; i++) {
				trChild = findChildByName(tr.GetChild(i),childName);
				if(trChild != null)return trChild;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// The player container is moved back under the ship before the tiger is destroyed, because
	/// destroying a GameObject also destroys its children. Afterwards the character gets 1 s of
	/// invincibility.
	/// </summary>
	public void stopDriverTiger()
	{
		characterCtrl.character.isDriverTiger = false;
		//铲屎官回到骨架
		characterCtrl.shipsContrl.PlayerContainer.transform.parent = characterCtrl.shipsContrl.transform;
		characterCtrl.shipsContrl.PlayerContainer.transform.localEulerAngles = Vector3.zero;
		characterCtrl.shipsContrl.PlayerContainer.transform.localPosition = tempPlayerPos;
		
		//销毁
		if(tiger != null)
		Destroy(tiger);

		characterCtrl.characterModelCtrl.stopDriverTiger();
		
		if(characterCtrl.character.healthy != null)
			characterCtrl.character.healthy.SetInvincible(1.0f, true);

	}
	/// <summary>
	/// The driver branch does nothing during a tiger ride. Otherwise it hides the skill button,
	/// starts the ride and calls onSkillStartAniOver at once, without startSkillShow. The other
	/// branch only sends a Use_Skill animator event whose code depends on the skill type; the
	/// effect itself starts in onSkillShowOver once onSkillStartAniOver runs.
	/// </summary>
	public void useSkill( SkillV2 skill )
	{
		if (!SkillManager.Instance.canUseSkill)	return;

		if (skillLauncher == SkillLauncher.Driver)
		{
			if (characterCtrl.character.isDriverTiger)
				return;
		
			if( null != LTUIInterface.instance )
                LTUIInterface.instance.ShowBlankView(1.0f);
			
			if(GameRunUI.instance != null)
			{
				GameRunUI.instance.SetSkillBtnvisiable(false);
			}
			characterCtrl.shipsContrl.startRide();
			onSkillStartAniOver();
		}
		else
		{
			// Without braces this if covers only the next block, so ShowUsePetSkill runs only for
			// the PET launcher while the switch runs for any non-driver launcher.
			if( skillLauncher == SkillLauncher.PET )
				if(GameRunUI.instance != null)
				{
					GameRunUI.instance.ShowUsePetSkill();
				}
			switch((TempSkillTypeV2)skill.skillType)
			{
			case TempSkillTypeV2.GrowUp:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 1 ) );
				break;
			
			case TempSkillTypeV2.Fly:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 4 ) );
				break;
			
			case TempSkillTypeV2.Magnet:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 2 ) );
				break;
			
			case TempSkillTypeV2.ClearObstacle:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 5 ) );
				break;
			
			case TempSkillTypeV2.Shield:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 6 ) );
				break;
			
			case TempSkillTypeV2.SpeedUp:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 3 ) );
				break;
			
			case TempSkillTypeV2.ObstacleToGold:
	            GameEventDispatcher.dispatcherEvent(characterCtrl, 
					new AnimatorEvent( AnimatorEventType.Use_Skill, 7 ) );
				break;
			}
		}
	}
	
	/// <summary>
	/// Dismounts and grants 2 s of invincibility when healthy is set.
	/// </summary>
	public void EndRideDriver()
	{
		characterCtrl.shipsContrl.endRide();
		
		if( characterCtrl.character.healthy )
			characterCtrl.character.healthy.SetInvincible(2, true);
	}
	
	/// <summary>
	/// On the first call it clears isFly and grants invincibility for the duration. A call made
	/// while already grown only restarts the timer with the new duration. The camera event is sent
	/// on every call.
	/// </summary>
	public void GrowUp( float duration = 3.0f )
	{
        if (null != MusicManager.instance)
            MusicManager.instance.PlayRoleEnter(GameDataManager.getCurrentRoleId());
		if (!characterCtrl.character.isGrowUp)
		{
			characterCtrl.character.isFly = false;
			characterCtrl.character.isGrowUp = true;

			if (characterCtrl.character.healthy != null)
				characterCtrl.character.healthy.SetInvincible(duration, false);
            growUpTime = 0;
			growUpDuration = duration;
		}
		else
		{
			growUpTime = 0;
			growUpDuration = duration;
		}
		GameEventDispatcher.dispatcherEvent( this, new ChangeCameraAttriEvent(growUpCameraShift,
			growUpCameraHeightMulti,growUpCameraDistanceMulti,0) );
	}
	
	/// <summary>
	/// Overwrites skillLauncher; the prop path passes nothing, so the launcher becomes PLAYER. Only
	/// the PET launcher spawns the magnet effect, attached to the pet container when a pet model
	/// exists.
	/// </summary>
	public void UseMagnet(float duration, SkillLauncher _skillLauncher = SkillLauncher.PLAYER )
	{
		skillLauncher = _skillLauncher;
		
		if( skillLauncher == SkillLauncher.PET ){
			if(magnetEffectObj != null)
				Destroy(magnetEffectObj);
			magnetEffectObj = (GameObject)Instantiate( MagnetEffectPrefab,Vector3.zero,Quaternion.identity );
			if(characterCtrl.shipsContrl.petModelCtrl != null)
				magnetEffectObj.transform.parent = characterCtrl.shipsContrl.PetContainer.transform;
			magnetEffectObj.transform.localPosition = new Vector3(-0.06864758f,0.1308696f,-0.2737223f);
			magnetEffectObj.transform.localEulerAngles = new Vector3(-90,0,0);
		}
		
		magnetDuration = duration;
		magnetTime = 0;
		characterCtrl.character.isMagnet = true;
	}
	
	/// <summary>
	/// Replaces any existing shield particle and restarts the timer; see shieldTime for what a zero
	/// duration does.
	/// </summary>
	public void EquipShield(float duration = 0.0f)
	{
		shieldDuration = duration;
		shieldTime = 0;
		characterCtrl.character.isShield = true;
		if(shieldParticle != null)
			Destroy(shieldParticle);
		shieldParticle = (GameObject)Instantiate(ShieldPrefab);
		shieldParticle.transform.parent = trans;
		shieldParticle.transform.localPosition = new Vector3(-1.175018e-07f,1.344064F,1.175018e-07f);
		shieldParticle.transform.localRotation = Quaternion.identity;
		shieldParticle.SetActiveRecursively(true);
	}
	
	public void DestroyShield()
	{
		characterCtrl.character.isShield = false;
		if(shieldParticle != null)
			Destroy(shieldParticle);
	}
	
	/// <summary>
	/// A one-shot effect: the particle is placed at the character's pose without a parent, and
	/// endSkill runs at once. CLEANOBSTACLE has no case in endSkill's switch, so only the shared
	/// cleanup steps there run.
	/// </summary>
	public void CleanObstacle()
	{
		GameObject cleanObstacleEffectObj = (GameObject)Instantiate(CleanObstaclePrefab);
        cleanObstacleEffectObj.transform.position = trans.position;
        cleanObstacleEffectObj.transform.rotation = trans.rotation;
        endSkill(SkillType.CLEANOBSTACLE);
	}


    public void playObsToGoldEffect()
    {
        if (null != obToGoldEffectPrefab)
        {
            GameObject obj = (GameObject)Instantiate(obToGoldEffectPrefab);
            obj.transform.parent = characterCtrl.shipsContrl.transform;
            obj.transform.localPosition = new Vector3(0, 1, 0);

            // The effect removes itself 3 s after it spawns.
            GameObject.Destroy(obj, 3);
        }
    }
	
	//变黄金,isNeedGold就是要不要变成黄金,不变为黄金就是消掉障碍
	public void ObstacleToGold(bool isNeedGold=true)
	{
		// Scans every ObstacleComponent that FindObjectsOfType returns; if it returns none, there
		// is no effect and no endSkill call. Each obstacle whose triggerResult matches the checked
		// value is hidden. When isNeedGold is true, one collectible is spawned one unit above the
		// obstacle and registered with the parent's ObstacleGroup when there is one.
		ObstacleComponent[] obstacleComponentArr = FindObjectsOfType(typeof (ObstacleComponent)) as ObstacleComponent[];
		if (obstacleComponentArr.Length == 0)
			return;

        playObsToGoldEffect();
		if(LTUIInterface.instance != null)
			LTUIInterface.instance.ShowBlankView(0.3f);
		
		GameObject spawnOb;
		foreach (ObstacleComponent obstacleComponent in obstacleComponentArr)
		{
            if (obstacleComponent.triggerResult == TriggerResult.角色受伤)
            {
				obstacleComponent.gameObject.SetActive(false);
				if(!isNeedGold)
					continue;
				spawnOb = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, 1);
				spawnOb.transform.position = obstacleComponent.gameObject.transform.position + Vector3.up;
				
				if (obstacleComponent.transform.parent.GetComponent<ObstacleGroup>() != null)
				{
					obstacleComponent.transform.parent.GetComponent<ObstacleGroup>().addPickupSpawnToList(spawnOb);
				}
				
				spawnOb.SetActive(true);
				spawnOb.GetComponent<PickupSpawn>().Init();
			}
		}
		endSkill(SkillType.OBSTACLE_TO_GOLD);
	}
	
	//宠物飞行开始
	private void FlyByPetStart()
	{
		// Only a pet-launched flight on a ship with a pet moves the pet. Its real position is
		// captured once, while the (0,100,0) sentinel is still in place, before the container
		// moves to the carry offset.
		if( characterCtrl.shipsContrl.isHavePet && skillLauncher == SkillLauncher.PET)
		{
			characterCtrl.characterModelCtrl.startFlyByPet();
			if( petOriginalPos == Vector3.up * 100 )
				petOriginalPos = characterCtrl.shipsContrl.PetContainer.transform.localPosition;
			characterCtrl.shipsContrl.PetContainer.transform.localPosition = new Vector3(0.9559141f, 0.2676792f, -0.3746948f);
		}
	}
	
	//宠物飞行结束
	private void FlyByPetEnd()
	{
		// Puts the pet container back to the position captured at the first flight.
		if( characterCtrl.shipsContrl.isHavePet)
		{
			characterCtrl.shipsContrl.PetContainer.transform.localPosition = petOriginalPos;
		}
	}
	
	//道具飞行开始
	private void FlyByItemStart()
	{
		if(driverSkill!=null && driverSkill.skillType == 2)
		{
			//死亡让王特殊处理，不需要起火箭
		}else{
			// Scale is set before parenting, then the flyer is placed at a fixed offset on the
			// player container.
			flyerItem = AssetManager.instance.GetFlyer();
			flyerItem.transform.localScale = Vector3.one;
			flyerItem.transform.parent = characterCtrl.shipsContrl.PlayerContainer.transform;
			flyerItem.transform.localPosition =new Vector3(0,0.1560024f,0.1213215f);
		}
	}
	
	//道具飞行结束
	private void FlyByItemEnd()
	{
		// Clearing the reference after Destroy lets StartFly's own flyer check see that no flyer
		// remains.
		Destroy(flyerItem);
        
		flyerItem = null;
	}
	
	/// <summary>
	/// The pet container is first snapped back to its original position and any earlier flyer is
	/// destroyed, and only then does the chosen start run, so repeated starts do not stack offsets
	/// or flyers. GameMode.Fly is set only for the player.
	/// </summary>
	public void StartFly(float duration, int type)
	{        
        if (null != MusicManager.instance && !is_Guid_GTQFly)
        {
			MusicManager.instance.PlayFly();
        }
		
		flyType = type;
		if(characterCtrl.shipsContrl != null && ! characterCtrl.shipsContrl.isHavePet )
			flyType = 2;
		if( characterCtrl.shipsContrl != null && characterCtrl.IsPlayer() )
			Master.gameMode = GameMode.Fly;

        if (characterCtrl.character.healthy != null)
            characterCtrl.character.healthy.SetInvincible(duration, false);
        characterCtrl.character.isFly = true;
		characterCtrl.character.flyHeight = flyHeight;
		characterCtrl.character.flySpeedMultiplier = flySpeedMultiplier;
		characterCtrl.character.flySpeed = flySpeed;

		flyTime = 0;
		
		if( is_Guid_GTQFly )
		{//如果是新手引导，飞行时间缩短
			flyDuration = duration - m_NpcFlyReduce;
		}
		else 
		{
			flyDuration = duration;
		}
		
		
		//开始显示速度线做特效 （驼鹿特效和飞行的相同）
		if(characterCtrl.shipsContrl != null && characterCtrl.IsPlayer())
			CameraFollowSc.self.StartSpeedEffect(flyDuration);
		if(characterCtrl.shipsContrl != null &&characterCtrl.shipsContrl.isHavePet)
		{
			if( petOriginalPos == Vector3.up * 100 )
				petOriginalPos = characterCtrl.shipsContrl.PetContainer.transform.localPosition;
			characterCtrl.shipsContrl.PetContainer.transform.localPosition = petOriginalPos;
		}
		
		if(flyerItem != null)
		{
			GameObject.Destroy(flyerItem);
			flyerItem = null;
		}
		if(flyType == 1)
			FlyByPetStart();
		else if(flyType == 2)
			FlyByItemStart();
	}

    /// <summary>
    /// Guarded by isFly, so a second call does nothing. It sets isJump so the character comes down
    /// from the air. GameMode returns to NormalRun only when healthy is set. The cleanup matches
    /// the flyType chosen at start.
    /// </summary>
    public void EndFly()
    {
		
        if (characterCtrl.character.isFly)
        {
	        characterCtrl.character.isFly = false;
            characterCtrl.character.isJump = true;
			if( characterCtrl.character.healthy )
			{
            	characterCtrl.character.healthy.SetInvincible(2, true);
				Master.gameMode = GameMode.NormalRun;
			}
			if(flyType == 1)
				FlyByPetEnd();
			else if(flyType == 2)
				FlyByItemEnd();
            GameEventDispatcher.dispatcherEvent( characterCtrl, new AnimatorEvent( AnimatorEventType.Rise_To_Air, 0 ) );
            if (characterCtrl.shipsContrl != null)
                RainbowManger.instance.ExitRainbowRoad();
        }
    }
    
	/// <summary>
	/// Skipped in the tutorial, for pet skill type 9 and while rideTime is above zero. The cooldown
	/// only counts down when none of these hold.
	/// </summary>
	private void checkPetSkill()
	{
		if( null != TutorialManager.instance && TutorialManager.instance.isTutorial )
			return;
		
		if(  petSkill != null && petSkill.skillType == 9 )
			return;
		
		if(rideTime > 0)return;		//骑兔子的时候不释放技能
		curPetSkillCD -= Time.deltaTime;
		if (curPetSkillCD <= 0)
		{
			UsePetSkill();
			
		}
	}
	
	/// <summary>
	/// Nothing runs unless the game is Running, and a bounce freezes every timer and cooldown.
	/// Timers use a strict greater-than, so a 10 s effect ends on the first frame after 10 s. In
	/// level mode, grow, fly, magnet and speed-up time is added to DynamicData.UsePropTime; shield
	/// and ride time are not.
	/// </summary>
	void Update() {
        if (Master.GameState != GameState.Running) return;
		
		if(isInit == false)
			init();
		
		if(characterCtrl.character.isBounce)
		{
			return;
		}


		//宠物技能CD走时
		if (characterCtrl.isHavePet)
		{
			checkPetSkill();
		}

		// 变大计时
		if (characterCtrl.character.isGrowUp )
		{
			if(GameControl.instance.isLevelMode)
				DynamicData.UsePropTime += Time.deltaTime;
			
			growUpTime += Time.deltaTime;
			if (growUpTime > growUpDuration)
			{
				endSkill(SkillType.GrowUp);
				
        	}
		}
		
		//飞行计时
		if (characterCtrl.character.isFly)
		{
			if(GameControl.instance.isLevelMode)
				DynamicData.UsePropTime += Time.deltaTime;
			
			flyTime += Time.deltaTime;
			
			if (flyTime > flyDuration)
			{
				// All flights end through FLY_BY_ITEM; endSkill handles it the same way as
				// FLY_BY_PET.
				endSkill(SkillType.FLY_BY_ITEM);				
			}
		}
		
		// 磁铁计时
		if (characterCtrl.character.isMagnet)
		{
			if(GameControl.instance.isLevelMode)
				DynamicData.UsePropTime += Time.deltaTime;
			
			magnetTime += Time.deltaTime;
			if (magnetTime > magnetDuration)
			{
				endSkill(SkillType.MAGNET);
			}
		}
		
		// 护盾计时
		if (characterCtrl.character.isShield && shieldDuration > 0)
		{
			shieldTime += Time.deltaTime;
			if (shieldTime > shieldDuration)
			{
				endSkill(SkillType.SHIELD);
			}
		}
		
		//上坐骑计时
		if (characterCtrl.character.isRide)
		{
			rideTime += Time.deltaTime;

			if (rideTime > rideDuration)
			{
				endSkill(SkillType.RIDE_DRIVER);
			}
			
		}
		
		//下坐骑计时
		if( driverSkillCD > 0 )
		{
			// While the cooldown runs, the button is left alone. Once it reaches zero, the else
			// branch restores it once, and only when GameRunUI and LevelModelManager exist and the
			// level id is not 1; its visibility follows groundCanUseDriver.
			driverSkillCD -= Time.deltaTime;
			
		} else if( isDriverCD && null != GameRunUI.instance && LevelModelManager.Instance != null && LevelModelManager.Instance.levelID != 1 )
		{
			Debug.Log("SetSkillBtnvisiable");
			isDriverCD = false;
			GameRunUI.instance.SetSkillBtnvisiable( GroundManager.instance.groundCanUseDriver );
		}
		
		//战士加速计时
		if (characterCtrl.character.isSpeedUp)
		{
			if(GameControl.instance.isLevelMode)
				DynamicData.UsePropTime += Time.deltaTime;
			
			speedUpTime += Time.deltaTime;
			if (speedUpTime > SpeedUpDuration)
			{
				endSkill(SkillType.SPEEDUP);
			}
		}
		
		//骑驼鹿计时
		if (characterCtrl.character.isDriverTiger)
		{
			// Shares rideTime with the driver ride, so both timers add to the same counter in a
			// frame where both flags are set.
			rideTime += Time.deltaTime;

			if (rideTime > driverTigerDura)
			{
				endSkill(SkillType.RIDE_TIGER);
			}
		}
		
	}
	
	/// <summary>
	/// Shield is not among the effects ended here; StopAcc is called whether or not a speed-up was
	/// active.
	/// </summary>
	public void endAllSkill()
	{
		if(characterCtrl.character.isSpeedUp)
			endSkill(SkillType.SPEEDUP);
		if (characterCtrl.character.isDriverTiger)
			endSkill(SkillType.RIDE_TIGER);
		if(characterCtrl.character.isRide)
			endSkill(SkillType.RIDE_DRIVER);
		if (characterCtrl.character.isMagnet)
			endSkill(SkillType.MAGNET);
		if (characterCtrl.character.isFly)
			endSkill(SkillType.FLY_BY_ITEM);
		if (characterCtrl.character.isGrowUp)
			endSkill(SkillType.GrowUp);
		characterCtrl.characterState.StopAcc ();
	}
	
	/// <summary>
	/// Shared steps run before the type switch. The pet model is told the skill ended, and the
	/// magnet or speed-up effect is destroyed whichever skill ends. When the driver launched the
	/// skill and rideTime has reached rideDuration, rideTime is reset and the ride ends. Each call
	/// finishes by resetting skillLauncher to NONE.
	/// </summary>
	private void endSkill(SkillType skillType)
	{
		if(characterCtrl.shipsContrl != null && characterCtrl.shipsContrl.isHavePet && 
            characterCtrl.shipsContrl.petModelCtrl != null)
			characterCtrl.shipsContrl.petModelCtrl.onSkillEnd();
		
		//技能结束道具就消失了
		if(magnetEffectObj != null)
			Destroy(magnetEffectObj);
		
		if( skillLauncher == SkillLauncher.Driver && rideTime >= rideDuration )
		{
			//骑手技能时间到了，下骑手
			rideTime = 0;
			characterCtrl.shipsContrl.endRide();
		}
		
		Debug.Log("endSkill:"+skillType);
		//技能结束后特效删除
		switch (skillType) {
            case SkillType.GrowUp:
                EndGrowUp();
                break;
            case SkillType.MAGNET:
                EndMagnet();
                break;
			case SkillType.FLY_BY_PET:
            case SkillType.FLY_BY_ITEM:
                EndFly();
                break;
            case SkillType.RIDE_DRIVER:
                EndRideDriver();
                break;
            case SkillType.SHIELD:
                EndShield();
                break;
			case SkillType.SPEEDUP:
                EndSpeedUp();
                break;
			case SkillType.RIDE_TIGER:
                stopDriverTiger();
                break;
        }
		
		skillLauncher = SkillLauncher.NONE;
	}
	
	/// <summary>
	/// Guarded by isGrowUp. It scales the container back to 1.1, grants 1.5 s of invincibility and
	/// resets the camera with (0,1,1,0).
	/// </summary>
	public void EndGrowUp()
	{
		if (characterCtrl.character.isGrowUp)
		{
			characterCtrl.character.isGrowUp = false;
			if (characterCtrl.character.healthy != null)
				characterCtrl.character.healthy.SetInvincible(1.5f, true);
			ModelScaler.instance.ScaleMode(characterCtrl.shipsContrl.PlayerContainer.gameObject, 
				Vector3.one*1.1f, growAnim);
			GameEventDispatcher.dispatcherEvent( this, new ChangeCameraAttriEvent(0,1,1,0) );
		}
	}
	
	/// <summary>
	/// Clears the flag and removes any effect that endSkill has not already destroyed.
	/// </summary>
	private void EndMagnet()
	{
		characterCtrl.character.isMagnet = false;
		
		if(magnetEffectObj != null)
			Destroy(magnetEffectObj);
	}

    /// <summary>
    /// Clears the flag and destroys the shield particle; unlike DestroyShield it has no null check.
    /// </summary>
    void EndShield()
    {
        characterCtrl.character.isShield = false;
        Destroy(shieldParticle);
    }
}
