/*
 * Bridges the outer game and the bear shooter minigame. It reads role, weapon and pet state from
 * the game's data managers, packs it into an InitBearShooterData and hands it to
 * ShooterGameManager. It then forwards pause, resume, prop, end-line and pet-change calls to that
 * manager, and routes the shooter's hurt, death and tutorial callbacks back into audio, UI and
 * task progress. Init must run before OnFlyModelPetChange, because both work on the same data
 * object.
 */
using UnityEngine;

public class BearShooterInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recent instance; callers reach the bridge through it.
    /// </summary>
    public static BearShooterInterface instance = null;

    InitBearShooterData data;
    bool isStart=false;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Music on/off comes from the payment SDK only when a PaymentManager exists; otherwise the
        // shooter music manager keeps its own setting.
        if (PaymentManager.instance != null)
            ShooterMusicManager.instance.isPlayMusic = PaymentManager.instance.paymentSdk.isMusic();
    }

    public void onGamePause()
    {
        ShooterGameManager.instance.onGamePause();
    }

    /// <summary>
    /// 游戏继续接口
    /// </summary>
    public void onGameResume()
    {
        ShooterGameManager.instance.onGameResume();
    }

    /// <summary>
    /// 主角复活接口
    /// </summary>
    public void onResurrection(bool isAddResurrectCount=true)
    {
        // Free revives from onPlayerDeadDelay also pass true here, so they count toward
        // CurResurrectionCount.
        if (isAddResurrectCount)
        {
            GameDataManager.addVal(G_DataType.CurResurrectionCount, 1);
        }
        // Life on revival equals the current role's level as reported by LTUIInterface, the same
        // value Init uses for curLife.
        ShooterGameManager.instance.onPlayerResurrection(LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.Role)));
        GameEventDispatcher.dispatcherEvent(this, new CharacterResurrectionEvent());
        // Running is set only after the revive and the event dispatch; the death path in
        // onPlayerDeadDelay may have left the state at Pause.
        Master.GameState = GameState.Running;
        if (MusicManager.instance != null)
            MusicManager.instance.PlayResurrect();
        GameControl.instance.onTaskProgress(GameHelpers.TaskType.FLY_CONTINUEBUTTON, 0);
        // Flush is delivered by SendMessage, so the run panel must have a method with that exact
        // name; nothing checks it at compile time.
        UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("Flush");
    }

    /// <summary>
    /// 关卡完成接口
    /// </summary>
    public void onLevelComplete()
    {
        ShooterGameManager.instance.onLevelComplete();
    }

    /// <summary>
    /// 使用武器接口
    /// </summary>
    public bool onUseProp(PropType propType , float duration)
    {
        return ShooterGameManager.instance.onUseProp((int)propType, duration);
    }

    /// <summary>
    /// 显示终点线接口
    /// </summary>
    public void showEndLine()
    {
        ShooterGameManager.instance.showEndLine();
    }

    /// <summary>
    /// 延迟死亡接口
    /// </summary>
    public void onPlayerDeadDelay()
    {
        // PlayerResurrectAdd receives the number of resurrections used so far and decides whether
        // a free revive applies. If it does, roles 107 and 108 show their own tip, and
        // onResurrection then adds one to that count.
        if (RoleManager.instance.PlayerResurrectAdd(GameDataManager.getVali(G_DataType.CurResurrectionCount)))
        {
            if (GameDataManager.getCurrentRoleId()== 107)//特种兵死亡
            {
                UIManager.instance.showAlertTip("特种兵强哥免费复活一次！");
            }
            else if (GameDataManager.getCurrentRoleId() == 108)//圣诞熊大死亡
            {
                UIManager.instance.showAlertTip("圣诞熊大免费复活一次！");
            }

            onResurrection();
        }
        else
        {
            // Without a free revive the game pauses first. One of three outcomes follows: game
            // over in endless mode after 20 resurrections, the level manager's death handling in
            // level mode, or a pre-death or push page otherwise.
            Master.GameState = GameState.Pause;

            // Example: in endless mode, a CurResurrectionCount of 20 hides the run panel and opens
            // GameOverPanel, while 19 falls through to the pre-death UI path.
            if (!GameControl.instance.isLevelMode&& GameDataManager.getVali(G_DataType.CurResurrectionCount) >= 20)
            {
                UIManager.instance.HidePanel("BearGameRunPanel", false);
                UIManager.instance.ShowPanel("GameOverPanel", 0);
            }
            else
            {
                if (UIManager.instance != null)
                {
                    if (GameControl.instance.isLevelMode)
                    {
                        LevelModelManager.Instance.OnPlayerDie();
                    }
                    else
                    {
                        // When the pre-death UI is shown it takes over, and the die push page is
                        // skipped.
                        if (New_ClickResurrectionUI.ShowPreDieUI())
                        {
                            return;
                        }
                        PushUI.Show(PushPageType.In_Game, PushType.die, -1); 
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示新手教程接口
    /// </summary>
    public void showTurialUI(int id)
    {
        //飞行模式  新手引导
        //点击显示普通遮罩时 id 为5 会关闭该遮罩
        if (id == 5)
            UIFlyTutorialPanel.Hide();

        // Example: id 3 shows tutorial step 3, id 5 closes the panel and stops, and id 6 stops
        // without touching the panel. Only ids up to 4 reach the cast to FlyTutorialStep.
        if (id > 4)
            return;
        Debug.Log("显示新手引导信息，引导编号:" + id);

        UIFlyTutorialPanel.Show((FlyTutorialStep)id);
    }

    /// <summary>
    /// Plays the same sound as onPlayerDead but reports no life change.
    /// </summary>
    public void onTurialDead()
    {
        if (MusicManager.instance != null)
            MusicManager.instance.PlayerSound(MusicType.Role_Ack02);
    }

    /// <summary>
    /// 死亡接口
    /// </summary>
    public void onPlayerDead()
    {
        if (MusicManager.instance != null)
            MusicManager.instance.PlayerSound(MusicType.Role_Ack02);

        // Death is reported as a hurt with life 0, through the same LTUIInterface call that
        // onPlayerHurt uses.
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.OnPlayerHurt(0);
    }

    /// <summary>
    /// 收到伤害接口
    /// </summary>
    /// <param name="life"></param>
    public void onPlayerHurt(int life)
    {
        if (MusicManager.instance != null)
            MusicManager.instance.PlayHurt();

        if (LTUIInterface.instance != null)
			LTUIInterface.instance.OnPlayerHurt(life);
    }

    /// <summary>
    /// Rebuilds the pet part of Init's data object for the new pet and pushes the whole object to
    /// ShooterGameManager; a negative petId leaves the pet fields as they were.
    /// </summary>
    public void OnFlyModelPetChange(int petId)
    {
        Debug.Log("OnFlyModelPetChange:" + petId);
        ShooterSkillInfo info = new ShooterSkillInfo();

        if (petId < 0)
        {

        }
        else
        {
            PetModelItem model = PetModelManager.SharedPetModelManager().loadPetModel(petId, true);
            // data is the object Init created, so this method needs Init to have run first.
            data.petModel = model.prefab;

            PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
            if (petAttribute != null)
            {
                data.petCanUseSkill = petAttribute.PetFlySkillIsLock(petId);
                data.petWeaponLevel = petAttribute.GetPetFlyLevel(petId);
                // The pet weapon id uses the same 1100 offset that Init applies to the player
                // weapon id.
                data.petWeaponId = petAttribute.m_Config.petWeaponId - 1100;
                int skillId = petAttribute.m_Config.flySkillId;
                if (skillId != -1 && data.petCanUseSkill)
                {
                    SkillV2 skill = SkillConfigManager.getSkill(skillId);
                    // The configured skill is replaced by the CalcSKillAddition result for the fly
                    // owner, so the duration and cooldown below include those additions.
                    skill = AdditionManager.instance.CalcSKillAddition(skill.skillID, OwnerType.Fly);
                    info.skilDuration = skill.duration;
                    info.skillCD = skill.cdTime;
                    info.setPetSkillType(skill.skillType);
                    // skillInfo is assigned only when the pet has a fly skill (id not -1) and
                    // PetFlySkillIsLock returned true.
                    data.skillInfo = info;
                }
            }
        }

        ShooterGameManager.instance.OnFlyModelChangePet(data);
    }

    /// <summary>
    /// 初始化小熊射击游戏
    /// </summary>
    public//游戏 加载所有游戏中会用到的模型 AE 特效  或资源
    void Init(ShooterAssetManager.OnLoadAssetOver callBack)
    {
        // The game state stays None while the minigame is being set up.
        Master.GameState = GameState.None;

        // Without an ItemManager, Init returns before building data or loading assets, so callBack
        // is never invoked.
        if (ItemManager.instance == null)
            return;

        //包装数据
        data = new InitBearShooterData();
        data.curLevel = LevelModelManager.Instance.levelData.GetRealLevelId();
        // The stored FlyPlane value is an item id: 1100 is subtracted to get the shooter's weapon
        // id, while the unchanged id is used to look up the item's level.
        data.weaponId = GameDataManager.getVali(G_DataType.FlyPlane) - 1100;
        data.weaponLevel = ItemManager.instance.GetItem(GameDataManager.getVali(G_DataType.FlyPlane)).Level;
        data.curLife = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.Role));
        int petId = GameDataManager.getCurrentPetIndex();
        int roleId = GameDataManager.getCurrentRoleIndex();
        int costomeId = GameDataManager.getVali(G_DataType.Costume);

        // The role model is loaded by role index, while curLife above uses the Role value from
        // GameDataManager.
        RoleModelItem model = RoleManager.instance.getRoleModel(roleId, -1, true);
        data.playerModel = model.prefab;

        ShooterSkillInfo info = new ShooterSkillInfo();
        if (petId < 0)
        {
        }
        else
        {
            //获取宠物模型
            PetModelItem mode2 = PetModelManager.SharedPetModelManager().loadPetModel(petId, true);
            data.petModel = mode2.prefab;

            PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
            if (petAttribute != null)
            {
                data.petCanUseSkill = petAttribute.PetFlySkillIsLock(petId);
                data.petWeaponLevel = petAttribute.GetPetFlyLevel(petId);
                data.petWeaponId = petAttribute.m_Config.petWeaponId - 1100;
                int skillId = petAttribute.m_Config.flySkillId;
                if (skillId != -1 && data.petCanUseSkill)
                {
                    SkillV2 skill = SkillConfigManager.getSkill(skillId);
                    skill = AdditionManager.instance.CalcSKillAddition(skill.skillID, OwnerType.Fly);
                    info.skilDuration = skill.duration;
                    info.skillCD = skill.cdTime;
                    info.setPetSkillType(skill.skillType);
                    data.skillInfo = info;
                }
            }
        }

        Debug.Log("武器id:" + data.weaponId);
        Debug.Log("武器等级:" + data.weaponLevel);
        Debug.Log("宠物id:" + petId);
        Debug.Log("关卡:" + data.curLevel);
        Debug.Log("宠物可施放技能:" + data.petCanUseSkill);

        if (GameControl.instance.isLevelMode && LevelModelManager.Instance)
        {

        }
        // Marks the session as not a test scene. setInitData then receives data and this
        // GameObject before asset loading starts with callBack.
        ShooterGameManager.instance.isTestScene = false;

        //给管理器初始化数据   onGameStart  重运行
        ShooterGameManager.instance.setInitData(data, gameObject);

        //加载游戏中需要的资源（模型，音乐，特效）
        ShooterAssetManager.instance.startLoadAsset(callBack);
    }
}
