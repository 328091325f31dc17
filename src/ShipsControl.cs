/*
 * Builds and swaps the visible models attached to a character: the player model, an optional pet
 * and an optional rider. Each model comes from a model manager and is parented under its container
 * with an identity local transform. Init or UpgradeRoleInGame runs initShips, which reads the
 * saved role, skin, pet and rider indices, then creates the player model, then the pet, then the
 * rider's passive skill, in that order. startRide and endRide later attach and detach the rider
 * model, moving the player container onto a rider bone and back. For non-player characters,
 * npcInitShips picks a role and skin at random instead.
 */
using UnityEngine;


public class ShipsControl : MonoBehaviour {
    [HideInInspector]
    public GameObject Boat=null;
	public GameObject PlayerContainer=null;
    [HideInInspector]
	public GameObject Pet=null;
	public GameObject PetContainer=null;
    [HideInInspector]
	public GameObject Driver=null;
	public GameObject DriverContainer=null;
	
	public bool isHavePet=false;
    public bool isHaveDriver=false;
    [HideInInspector]
    public PetModelController petModelCtrl;
    [HideInInspector]
    public DriverModelController driverModelCtrl;
    public Healthy healthy;
	public int playerId=-1;
	public int petId=-1;
	public int driverId=-1;
    public int skinId = -1;
    public GameObject shadowObj;
    private Transform tempPlayerParent = null;
    private Vector3 tempDriverConPos = Vector3.zero;
    /// <summary>
    /// Run once by createPlayer when the player model is ready, then cleared.
    /// </summary>
    private OnPlayerInitCallback onPlayerInitCallback;

    public delegate void OnPlayerInitCallback();

    public CharacterControl characterContrl;

    public void setCharacterContrl(CharacterControl _characterContrl)
    {
        characterContrl = _characterContrl;
    }

    public void Init(OnPlayerInitCallback _callback)
    {
        // The callback is stored before initShips so createPlayer can fire it. It fires only for
        // the player, since createPlayer returns early for other characters.
        onPlayerInitCallback = _callback;
        initShips();
        if (healthy == null) healthy = GetComponent<Healthy>();
        if (healthy != null) healthy.Init();
    }
    /// <summary>
    /// 隐藏阴影
    /// </summary>
    public void hideShadow()
    {
        if (shadowObj != null) shadowObj.SetActive(false);
    }

    /// <summary>
    /// 显示阴影
    /// </summary>
    public void showShadow()
    {
        // On low quality the shadow stays hidden, matching the hide done in Awake.
        if (QualityManager.isLow) return;
        if (shadowObj != null) shadowObj.SetActive(true);
    }
    void Awake(){
		
		//判断是否是没有选择角色进入到游戏里的情况
		if(playerId==-1){
			playerId=GameDataManager.getCurrentRoleIndex();
		}
        if(QualityManager.isLow) hideShadow();
	}
	//设置npv时指定角色和换肤上限
	public void npcInitShips(){
		if (!characterContrl.IsPlayer()) {
			//玩家的皮肤为玩家角色的索引值%3 因为2#角色不能变换其他的皮肤只好做此处理
			if(playerId==2){
				// 策划要求可以和6/7互换id，鉴于目前后台数据表无法满足上述需求故暂时采用此方式
				if(GameDataManager.getCurrentRoleIndex()==6){
					playerId=7;
					skinId=1;
				}else if(GameDataManager.getCurrentRoleIndex()==7){
					playerId=6;
					skinId=0;
				}else{
					// Random.Range(6, 8) yields 6 or 7, so skinId is 0 or 1.
					playerId = Random.Range(6, 8);
					skinId = playerId-6;
				}
			}else{
				// Roles come in groups of three ids, and Random.Range excludes its maximum, so
				// playerId 1 gives 4 or 5. If that equals the player's id, say 4, index is 4%3=1,
				// skinId becomes 0 or 2 and playerId becomes 3 or 5, so the NPC never wears the
				// player's skin.
				playerId=Random.Range(playerId*3+1,playerId*3+3);
				if(	playerId==PlayerControl.Instance.shipsContrl.playerId){
					int index = Mathf.FloorToInt(PlayerControl.Instance.shipsContrl.playerId%3);
					if(index==0){
						skinId = Random.Range(1,3);
					}else if(index==1){
						skinId = Random.Range(0,2)*2;
					}if(index==2){
						skinId = Random.Range(0,2);
					}
					playerId=Mathf.FloorToInt(PlayerControl.Instance.shipsContrl.playerId/3)*3+skinId;
				}else{
					skinId= Mathf.FloorToInt(playerId%3);
				}
			}
			
			// Reapplies the model with the chosen skin and plays the select animation for id
			// playerId+1.
			if (characterContrl.characterModelCtrl != null) {
                characterContrl.characterModelCtrl.init(characterContrl,false);
                characterContrl.characterModelCtrl.UpdateSkin(skinId);
				characterContrl.characterModelCtrl.playSelectRoleAni (playerId+1);
			}
		}
	}
	
	//初始化船
	public void initShips(){
        // Falls back to the player when no controller was assigned.
        if (characterContrl == null) characterContrl = PlayerControl.Instance;
		playerId=GameDataManager.getCurrentRoleIndex ();
        // Skin comes from the saved MerryLv value; createPlayer may override it for roles 7 and 9.
        skinId = GameDataManager.getVali(G_DataType.MerryLv);
		characterContrl.petId = petId=GameDataManager.getCurrentPetIndex();
        characterContrl.driverId = driverId=GameDataManager.getCurrentRiderIndex ();
		// The pet must be created after the player model, and setDriverInfo rereads the rider
		// index itself.
		createPlayer ();
		createPet ();
        setDriverInfo();
	}
    //设置骑手为被动技能
    public void setDriverInfo()
    {
        this.characterContrl.driverId =this.driverId=GameDataManager.getCurrentRiderIndex();
        // No rider passive is set in level 1, without a rider, for non-players, or when
        // RiderManager is absent.
        if (LevelModelManager.Instance!=null&&LevelModelManager.Instance.levelID==1)
            return;
        if (driverId < 0)
            return;
        if (!characterContrl.IsPlayer())
            return;
        if (RiderManager.instance == null)
            return;
        int skillType = SkillConfigManager.getSkill(RiderManager.instance.getRider(driverId).skillId).skillType;
        // Only a rider skill of type 7 marks the character as carrying a driver, with driver skill
        // type 5.
        if (skillType != 7) return;
        if (characterContrl != null && characterContrl.characterData != null)
        {
            characterContrl.characterData.isTakeDriver = true;
            characterContrl.characterData.driverInfo = new DriverConfigInfo();
            characterContrl.characterData.driverInfo.driverSkillType = 5;
        }
        int skdillId = -1;
        SkillV2 CurrSkill =null;
        if (driverId >= 0 && RiderManager.instance != null)
        {
            skdillId = RiderManager.instance.getRider(driverId).skillId;
            if (skdillId == -1)
                return;
            CurrSkill = SkillConfigManager.getSkill(skdillId);
            // Owner type 2 tags the skill as the rider's; createPet uses 1 for the pet's.
            CurrSkill.ownerType = 2;
            if (CurrSkill.skillType == 9)
            {
                characterContrl.skillControl.EquipShield(0);
            }
        }
    }


    //当游戏中角色升级的时候要更新角色
    public void UpgradeRoleInGame()
    {
        initShips();
    }
    //创建玩家
    private void createPlayer()
    {        
        if (!characterContrl.IsPlayer()) return;
		// The old model is destroyed before a new one replaces it, so upgrades don't stack models.
		if(Boat!=null){
			Destroy (Boat);
			Boat=null;
		}

        if (RoleModelManager.Instance == null)
        {
            // Without RoleModelManager, playerId 0 loads the Resources path
            // Players/default/Player_1.
            Boat = Instantiate(
                  Resources.Load("Players/default/Player_" + (playerId + 1), typeof(GameObject)),
                  Vector3.zero,
                  Quaternion.identity) as GameObject;
        }
        else 
        {
            RoleModelItem rmi = RoleManager.instance.getRoleModel(playerId);
            // A role without a prefab falls back to role 0 with skin 0 and builds again; that
            // inner call fires and clears the init callback, so this call just returns.
            if(!rmi.isPrefab){
                if (UIManager.instance != null) UIManager.instance.showAlertTip("当前选择角色发生错误，使用默认角色进行游戏！");
                playerId=0;
                skinId=0;
                createPlayer();
                return;
            }
            Boat = rmi.prefab;
        }

		// An identity local transform puts the model exactly at the container.
		Boat.transform.parent = PlayerContainer.transform;
		Boat.transform.localPosition = Vector3.zero;
		Boat.transform.localRotation = Quaternion.identity;		
		Boat.transform.localScale = Vector3.one;
		


		characterContrl.characterModelCtrl = Boat.GetComponent<PlayerModelController>();//玩家的ModelController

		if(characterContrl.characterModelCtrl!=null){				
			characterContrl.characterModelCtrl.init(characterContrl,false);
			//角色皮肤调整
            if (playerId == 7)
            {
                skinId = 1;
            }
            else if (playerId == 9)
            {
                skinId = 3;
            }
            characterContrl.characterModelCtrl.UpdateSkin(skinId);
		
            //有选人模块,没有说第一次进入游戏的过场动画
            if (LevelModelManager.Instance != null && LevelModelManager.Instance.type == LevelType.BuffPropMatch)
            {
                characterContrl.characterModelCtrl.playSelectRoleAni(playerId + 1);
            }
		}
        //在模型预制的时候
        if (healthy)
        healthy.renders = GetComponentsInChildren<SkinnedMeshRenderer>();
        // Frees assets no longer referenced now that the old model was destroyed.
        Resources.UnloadUnusedAssets();

        if (onPlayerInitCallback != null) onPlayerInitCallback();
        onPlayerInitCallback = null;
	}
	
	public void createPet(){//宠物的Transform和Controller要在角色的后面初始化
        // Flags are cleared first, so a negative petId leaves the character with no pet.
        isHavePet = characterContrl.isHavePet=false;
		if(petId<0) return;
		
		if(Pet!=null){
			Destroy (Pet);
			Pet=null;
		}


        PetModelItem pmi = null;

        if (PetModelManager.SharedPetModelManager() == null)
        {
          return;
        }
        pmi = PetModelManager.SharedPetModelManager().
            loadPetModel(petId);
		// A missing manager or a non-prefab model leaves isHavePet false and skips the pet skill.
		if(!pmi.isPrefab){
            return;
		}
		Pet = pmi.prefab;
		if(Pet){
			Pet.transform.parent=PetContainer.transform;
			Pet.transform.localPosition=Vector3.zero;
			Pet.transform.localRotation=Quaternion.identity;			
			Pet.transform.localScale = Vector3.one;
			
			petModelCtrl=Pet.GetComponent<PetModelController>();
			if(petModelCtrl!=null){
				petModelCtrl.init(characterContrl);	
				petModelCtrl.playPetRollAroundPlayer();
			}
            isHavePet = characterContrl.isHavePet = true;

            // Only the player's pet index is saved; if the prefab is empty, -1 is saved.
            if (characterContrl.IsPlayer())  GameDataManager.setVal(G_DataType.PetIndex, petId);
		}else{
            GameDataManager.setVal(G_DataType.PetIndex, -1);
		}
        //初始化技能
        int skdillId = -1;
        SkillV2 CurrSkill = null;
        if (petId >= 0 && PetManager.SharedPetManager() != null)
        {
            PetAttribute mAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
            if (mAttribute == null)
                return;
            skdillId = mAttribute.m_Config.m_SkillId;
            if (skdillId == -1)
                return;
            CurrSkill = SkillConfigManager.getSkill(skdillId);
            // A pet skill of type 9 gives the character a shield at once.
            CurrSkill.ownerType = 1;
            if (CurrSkill.skillType == 9)
            {
                characterContrl.skillControl.EquipShield(0);
            }
        }
	}

	public void startRide(){
		isHaveDriver = false;

        // A negative driverId is refreshed from saved data before giving up.
        if (driverId < 0)
        {
            characterContrl.driverId = driverId = GameDataManager.getCurrentRiderIndex();
        }
        if (driverId < 0) return;
		if(Driver!=null){
			Destroy (Driver);
			Driver=null;
		}

		RiderModelItem rmi = null;
		if(RiderModelManager.Instance==null) return;
		rmi = RiderModelManager.Instance.loadRiderModel(driverId);
		if(!rmi.isPrefab){
            return;
		}
		Driver = rmi.prefab;		
		if(Driver !=null){
			Driver.transform.parent=DriverContainer.transform;
			Driver.transform.localPosition=Vector3.zero;
			Driver.transform.localRotation=Quaternion.identity;			
			Driver.transform.localScale =Vector3.one;
			driverModelCtrl=Driver.GetComponent<DriverModelController>();
			
			if(driverModelCtrl!=null){
				driverModelCtrl.charactorCtrl=characterContrl;

				// The original parent is remembered only once, so endRide always restores the
				// container's first parent even after repeated rides.
				if (tempPlayerParent == null) tempPlayerParent = PlayerContainer.transform.parent;
				// The player container sits on the rider bone so the player moves with the rider.
				if (driverModelCtrl.playerDriverBoneTrans != null) {
					PlayerContainer.transform.parent = driverModelCtrl.playerDriverBoneTrans;
					PlayerContainer.transform.localPosition = Vector3.zero;
				}

				// Both the rider model and the player model switch to riding; isRide informs the
				// rest of the game.
				driverModelCtrl.startDriver ();
				characterContrl.characterModelCtrl.startDriver (driverId);
			
				isHaveDriver =true;
				characterContrl.character.isRide=true;


				if (characterContrl.IsPlayer())  GameDataManager.setVal(G_DataType.RiderIndex, driverId);
			}
		}else{
            GameDataManager.setVal(G_DataType.RiderIndex, -1);
		}
	}
	//结束骑乘
	public void endRide(){
		// Does nothing unless startRide completed with a driver controller.
		if(!isHaveDriver) return;
		isHaveDriver=false;
		characterContrl.character.isRide=false;


        PlayerContainer.transform.parent = tempPlayerParent;
        PlayerContainer.transform.localPosition = Vector3.zero;
        PlayerContainer.transform.localEulerAngles = Vector3.zero;
        // The player container is restored at 1.1 scale, not 1.
        PlayerContainer.transform.localScale = Vector3.one * 1.1f;

        DriverContainer.transform.localScale = Vector3.one;
		characterContrl.characterModelCtrl.endDriver ();		
		if(Driver!=null){
			Destroy (Driver);
			Driver=null;
		}
        driverModelCtrl = null;
	}
}
