/*
 * Manages every character in a scene: the player, rival racers in a buff-prop match, a chase NPC
 * and a tel-charge NPC. In a buff-prop match, Init(NpcLevelInfo[]) schedules createCharacters
 * three seconds later, and characterStartRun then attaches rank labels. Update re-sorts the shared
 * characters array by forward z every 0.1 s, so index r-1 holds the racer ranked r. The buff
 * methods rely on that order to pick the racer just ahead as a target. In catch mode,
 * Init(NpcLevelInfo) stores settings that Logic uses to spawn the chase NPC once the run distance
 * is reached. Activity events spawn a tel-charge NPC, drop score items on death and gather them
 * back on resurrection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using System.Xml.Serialization;
//Character manager is a manager instance that used to process scene all characters. 
public class CharacterManager : MonoBehaviour {
    /// <summary>
    /// Set from the level info's prefab in Init(NpcLevelInfo) when that prefab is not null; Logic
    /// instantiates it.
    /// </summary>
    public GameObject NPCPrefab;
    /// <summary>
    /// Overwritten by Init(NpcLevelInfo) from npcShowDistance.
    /// </summary>
    public float NPCshowDistance = 200;
    /// <summary>
    /// Catch-mode settings saved by Init(NpcLevelInfo) and read each time Logic runs.
    /// </summary>
    NpcLevelInfo catachNPCLevelInfo = null;
    /// <summary>
    /// True once the chase NPC has been spawned, or from the start when the level's scoff distance
    /// is zero or less.
    /// </summary>
    public bool isNpcScoffed = false;


    /// <summary>
    /// Only Init(NpcLevelInfo[]) sets this, so Update does no ranking in other modes.
    /// </summary>
    bool isUpdate = false;

    //指定buff属性表格内容
    public List<BuffPropConfig> buffPropConfigs;
 
    /// <summary>
    /// Effect and projectile prefabs assigned in the editor; the buff methods below instantiate
    /// them.
    /// </summary>
    public GameObject buffPropBombPrefab;
    public GameObject buffPropShildPrefab;
    public GameObject buffPropBananaPrefab;
    public GameObject buffPropBigPopPrefab;
    public GameObject buffPropUFOPrefab;
    public GameObject buffPropSeekHitedBombPrefab;
    public GameObject buffPropPophhitedPrefab;
    public GameObject buffPropHitMarkPrefab;
    /// <summary>
    /// In a match, the racers plus the player in the last slot. checkCharacterRank reorders it so
    /// the index equals rank minus one.
    /// </summary>
    public CharacterControl[] characters;
    //巡逻NPC
    [HideInInspector]
    public GameObject npcObj = null;
    [HideInInspector]
    public NPCControl npcControl;

    /// <summary>
    /// Limits the activity NPC to one at a time; destroyActNPC clears it.
    /// </summary>
    bool isHaveActNPC = false; //是否已经生成了积分NPC


    /// <summary>
    /// Sets the static instance before any Start runs, so other objects' Start methods can use
    /// Instance without the scene lookup.
    /// </summary>
    private void Awake() {
        instance = this;
        //初始表格里加载数值并且关连的物体也要在编辑器下面拖进去
        FileUtil.loadConfig<List<BuffPropConfig>>("BuffPropConfig", ref this.buffPropConfigs, null, false);
    }

    /// <summary>
    /// Reset to false by both Init overloads; Logic acts only while it is false.
    /// </summary>
    bool isShow = false;
    NpcLevelInfo[] levelInfos;
    [HideInInspector]
    public PlayerControl playerCtl = null;

    /// <summary>
    /// Removed again in OnDestroy, so the dispatcher keeps no handler for a destroyed manager.
    /// </summary>
    void Start() {
        //监听游戏事件，如果是话费关卡就监听此事件
        GameEventDispatcher.addListener("ACT_NPC_EVT", onActNPCHandle);

        if (PlayerControl.Instance != null)
            playerCtl = PlayerControl.Instance;
    }

    /// <summary>
    ///处理角色死亡后掉落积分
    /// </summary> 
    public void onPlayerDead() {
        // Drops apply only in Action mode. The count depends on the activity type: red papers or
        // tel charges.
        GameObject dieDropGO = null;
        int curChargeCount = 0;
        Vector3 dieDropTargetPos = Vector3.zero;
        if (GameControl.instance != null && GameControl.instance.curGameModel == GameModel.Action) {
            //暂分为话费活动及红包活动处理
            if (GameControl.instance.curActType == ActivityType.Red_Paper) {
                curChargeCount = playerCtl.characterData.getRedPaperCount();
            } else if (GameControl.instance.curActType == ActivityType.TelCharge) {
                curChargeCount = playerCtl.characterData.getChargeCount();
            }

            // A player carrying nothing drops nothing.
            if (curChargeCount == 0)
                return;

            // Caps the number of spawned drops; e.g. 35 red papers still make only 20 items.
            curChargeCount = Mathf.Min(curChargeCount, 20);

            // Each drop starts at the player and flies to a random point 10 units either side and
            // 2 to 20 units ahead.
            for (int i = 0; i < curChargeCount; i++) {
                dieDropGO = Instantiate(dieDropItem, playerCtl.trans.position, Quaternion.identity) as GameObject;
                dieDropTargetPos = playerCtl.trans.position;
                dieDropTargetPos += playerCtl.trans.right * UnityEngine.Random.Range(-10f, 10f);
                dieDropTargetPos += playerCtl.trans.forward * UnityEngine.Random.Range(2f, 20f);
                // Parenting under the manager lets onPlayerResurrection find every drop through
                // GetComponentsInChildren.
                dieDropGO.transform.parent = this.transform;
                dieDropGO.GetComponent<DieDropActivityItem>().setTargetPos(dieDropTargetPos);

            }
        }
    }

    /// <summary>
    /// 处理角色复活后掉落的积分集中到角色身边的特效表现
    /// </summary> 
    public void  onPlayerResurrection() {
        // Collects every drop spawned by onPlayerDead that is still a child of the manager and
        // sends each one back to the player.
        DieDropActivityItem[] dieDropItems = this.transform.GetComponentsInChildren<DieDropActivityItem>();
        foreach (DieDropActivityItem dieDropItem in dieDropItems) {
            dieDropItem.collectToPlayer();
        }
    }


    /// <summary>
    /// 监听游戏事件，如果是话费关卡就监听此事件
    /// 有房间最高目标数的情况下，生成积分NPC
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="gameEvent"></param>
    private void onActNPCHandle(object obj, GameEvent gameEvent) {
        // Responds only in the tel-charge activity, and only while no activity NPC exists.
        if (GameControl.instance.curGameModel != GameModel.Action || GameControl.instance.curActType != ActivityType.TelCharge)
            return;

        if (isHaveActNPC)
            return;

        // The NPC appears only while the player trails the room's top target by more than 25. For
        // example, with a target of 100, a count of 70 spawns it (70 < 75), but 80 does not.
        int maxAimScore = ActivityManager.Instance.TelChargeMaxTarget; ;//房间最高目标
        if (playerCtl.characterData.getChargeCount() < (maxAimScore - 25)) {
            if (redPaperNPCPrefab) {
                //随机出现位置算法
                Vector3 roadDir = ((Running)PlayerControl.Instance.characterState).groundMoveDirection;
                Vector3 roadPos = PlayerControl.Instance.trans.position;
                Vector3 roadStartPos = ((Running)PlayerControl.Instance.characterState).groundTrackInfo.start;
                Vector3 roadProjectPos = roadStartPos + roadDir * Vector3.Dot(roadPos - roadStartPos, roadDir);
                RaycastHit hitInfo;

                // Moves sideways by roadWidth per trackId step, reaching the lateral position
                // where trackId is 0, then goes 80 units ahead.
                Vector3 lastPos = PlayerControl.Instance.trans.position - PlayerControl.Instance.trans.right* PlayerControl.Instance.roadWidth *PlayerControl.Instance.character.trackId;
                Vector3 randomPos = lastPos + (PlayerControl.Instance.trans.forward) * 80;
                // Casts down from 100 units above, up to 1000 units, onto the Ground layer. On a
                // hit the NPC is placed 5 units above the ground; otherwise it keeps the unsnapped
                // position.
                if(Physics.Raycast(randomPos + Vector3.up*100, - Vector3.up, out hitInfo, 1000, 1 << LayerMask.NameToLayer("Ground"))){
                    randomPos = hitInfo.point + Vector3.up*5;
                }
                GameObject tel = Instantiate(redPaperNPCPrefab, randomPos, Quaternion.identity) as GameObject;
                tel.GetComponent<NPCControl>().setToTelChargeNPC();
                // Set before registering so that further events are ignored until destroyActNPC
                // runs.
                isHaveActNPC = true;

                // Registers the NPC's id with the activity as an active random event;
                // destroyActNPC registers it again with false.
                ActivityManager.Instance.UpdateRandomEvent(tel.GetComponent<NPCControl>().shipsContrl.playerId,true);

            }
        }

    }
    /// <summary>
    /// destory 积分npc
    /// </summary>
    /// <param name="npc"></param>
    public void destroyActNPC(NPCControl npc,bool isGet = false) {
        // Only when the NPC was caught does the player receive the NPC's charge count. Either way,
        // the event is closed and a new NPC may spawn.
        if(isGet){
            playerCtl.characterData.onGotTelCharge(npc.characterData.getChargeCount());
             ActivityManager.Instance.UpdateRandomEvent(npc.shipsContrl.playerId,false);
        }else{
            ActivityManager.Instance.UpdateRandomEvent(npc.shipsContrl.playerId,false);
        }
        Destroy(npc.gameObject);
        isHaveActNPC = false;
    }

    private void OnDestroy() {
        GameEventDispatcher.removeListener("ACT_NPC_EVT", onActNPCHandle);
    }

	/// <summary>
	/// 更新UI进度条
	/// </summary>
    public void UpdateUIActivityProgress(int totalCount){ 
		// Passes the total straight to the activity's progress target.
		ActivityManager.Instance.UpdateTarget(totalCount);
    }
  
	//更新匹配模式排名信息
	private List<UIRankInfo> redPaperInfos = null;
    /// <summary>
    /// Refills one reused list with each character's red-paper count. rank comes from the
    /// character's id, which createCharacters set to its creation slot, not from curRank.
    /// </summary>
    public  List<UIRankInfo> getBuffMatchRedpaperInfo() {
        //整理一下排名变化
        if (redPaperInfos == null)
            redPaperInfos = new List<UIRankInfo>();
        redPaperInfos.Clear();
        UIRankInfo info = null;
        CharacterControl character = null;
        CharacterControl[] clonesC  = characters.Clone()as CharacterControl[];

        for (int i = 0, count = characters.Length; i < count; i++) {

            info = new UIRankInfo();
            info.money = characters[i].characterData.getRedPaperCount();
            info.rank = characters[i].id;
            info.roleId = characters[i].shipsContrl.playerId;
            info.isSelf = characters[i].IsPlayer();
            redPaperInfos.Add(info);
        }
        // Replaces the array reference with the copy taken before the loop.
        characters = clonesC;
        clonesC = null;
        return redPaperInfos;
    }

    /// <summary>
    /// Catch-mode setup. A scoff distance of zero or less marks the NPC as already done and starts
    /// the level at once; otherwise the level waits for endNpcScoff.
    /// </summary>
    public void Init(NpcLevelInfo levelInfo) {
        this.catachNPCLevelInfo = levelInfo;
        isShow = false;
        isNpcScoffed = false;
        if (catachNPCLevelInfo.npcScoffDistance <= 0) {
            isNpcScoffed = true;
            LevelModelManager.Instance.isLevelStart = true;
        }
        else
            LevelModelManager.Instance.isLevelStart = false;

        NPCshowDistance = levelInfo.npcShowDistance;
        if (levelInfo.prefab != null)
            NPCPrefab = levelInfo.prefab;

        // Removes any chase NPC left from a previous run.
        if (npcObj)
            Destroy(npcObj);
		//ground mask
        this.layerMask = 1 << LayerMask.NameToLayer("Ground");
    }

    /// <summary>
    /// Cleanup depends on the level type: catch mode drops its single NPC, and a match destroys all
    /// its racers. The player's rank label is removed in both cases.
    /// </summary>
    public void clearNpc() {
        if (LevelModelManager.Instance != null) {
            if (LevelModelManager.Instance.type == LevelType.CatchNPC) {
                if (npcObj != null)
                    Destroy(npcObj);
                npcObj = null;
                npcControl = null;
            } else if (LevelModelManager.Instance.type == LevelType.BuffPropMatch) {
                clearAllNpc();
            }
        }
        


        if (playerCtl != null && playerCtl.rankLabel != null)
            Destroy(playerCtl.rankLabel);
    }

    /// <summary>
    /// 销毁使用的NPC
    /// </summary>
    void clearAllNpc() {
        // Only non-player entries are destroyed. Nulling the array afterwards stops ranking and
        // sends characterGotBuffProp to its no-rank branch.
        if (characters != null && characters.Length > 0) {
            for (int i = 0; i < characters.Length; i++) {
                if (characters[i] != null && !characters[i].IsPlayer())
                    (characters[i] as NPCControl).destroyThis();
            }

            characters = null;
        }
    }

    /// <summary>
    /// 根据不同的npc状态生成不同数量的npc
    /// </summary>
    void createCharacters() {

        // One slot per level info plus a final slot for the player; that slot stays null when
        // there is no player.
        characters = new CharacterControl[levelInfos.Length + 1];
        GameObject tmpGo = null;

        // Racers are laid out in rows of three, 5 units apart, starting one row ahead of the
        // player.
        int maxLineCount = 3;
        float roadSize = 2.5f;
        float lineSpace = 5f;

        if (playerCtl != null)
            roadSize = playerCtl.roadWidth;
        CharacterControl cct = null;
        int charIndex = 0;
        for (int i = 0; i < levelInfos.Length; i++) {
            tmpGo = Instantiate(levelInfos[i].prefab) as GameObject;
            if (playerCtl != null) {
                // Row = i / 3 + 1 and lane = i % 3 - 1. For example, i = 4 gives row 2 (10 units
                // ahead) in the centre lane, and i = 0 gives 5 units ahead one road width to the
                // left.
                tmpGo.transform.position = playerCtl.trans.position + ((int)(i / maxLineCount) + 1) * playerCtl.trans.forward * lineSpace + (i % maxLineCount - 1) * playerCtl.trans.right * roadSize;
            } else
                tmpGo.transform.position = new Vector3(1000, 1000, 0);

            levelInfos[i].isCreated = true;
            cct = tmpGo.GetComponent<CharacterControl>();
            int playerId = cct.shipsContrl.playerId;
            characters[charIndex] = cct;
            (characters[charIndex] as NPCControl).npcLevelInfo = levelInfos[i];
			(characters[charIndex] as NPCControl).canChangeSpeed = true;
            // id is the array slot at creation; getBuffMatchRedpaperInfo reports it as rank.
            cct.id = charIndex;
            charIndex++;
        }

        if (playerCtl != null) {
            // The player takes the last slot with id equal to the racer count.
            characters[characters.Length - 1] = playerCtl;
            characters[characters.Length - 1].id = charIndex;
        }

    }


    //角色开始跑动时执行
    public  void characterStartRun() {
        // Expects createCharacters to have filled characters, so labels and jumps cover every
        // racer and the player.
        createCharacterRankLabel();
        for (int i = 0; i < characters.Length; i++) {
            //开始发起角色空中跳跃动作
            characters[i].characterModelCtrl.aniControl.playJump();

            //红包活动，补充10发红包 
            if (GameControl.instance != null && GameControl.instance.curGameModel == GameModel.Action) {
                // In Action mode every character starts with 10 red papers.
                characters[i].characterData.onGotRedPaper(10);
            }
        }
    }

    /// <summary>
    /// 匹配角色数据初始化
    /// </summary>
    /// <param name="levelInfo"></param>
    public void Init(NpcLevelInfo[] levelInfo) {
        // An empty list leaves the previous setup untouched.
        if (levelInfo.Length == 0)
            return;
        isShow = false;
        isNpcScoffed = false;
        this.levelInfos = levelInfo;
        // Old racers are destroyed before the new ones are created.
        clearAllNpc();
        layerMask = 1 << LayerMask.NameToLayer("Ground");
        isUpdate = true;

        // Invoke finds the method by its name string, so renaming createCharacters breaks the
        // delayed creation; the racers appear three seconds after Init.
        Invoke("createCharacters", 3);
    } 

    /// <summary>
    /// 创建活动角色的排名标签
    /// </summary>
    void createCharacterRankLabel() {
        GameObject go = null;
        TextMesh tm = null;
        for (int i = 0; i < characters.Length; i++) {
            go = AssetManager.instance.getRankLabel();
            // The label colour marks the player in green and rivals in red; checkCharacterRank
            // writes the rank text into it.
            characters[i].rankLabel = go.GetComponent<TextMesh>();
            if (characters[i].IsPlayer())
                characters[i].rankLabel.color = Color.green;
            else
                characters[i].rankLabel.color = Color.red;

            go.transform.parent = characters[i].trans;
            // Parented to the character 3 units up with no rotation, so it follows the character.
            go.transform.localPosition = new Vector3(0, 3, 0);
            go.transform.localEulerAngles = Vector3.zero;
        }

    }




    //当角色获得话费时
    public  void characterGotTelCharge(CharacterControl character,BuffPropInfo info) {
        if (info == null)
            return;
        // The count is parsed from the text form of telChargeCount. Only the tel-charge and
        // red-paper types add to a counter; other types change nothing.
        int count = int.Parse(info.telChargeCount + "");
        if (info.type == BuffPropType.话费) {
            character.characterData.onGotTelCharge(count);
            Debug.Log(character.trans.name + "Got a TelCharge, Count is " + count + ", total:" + character.characterData.getChargeCount()); 
        } else if (info.type == BuffPropType.红包) {
            character.characterData.onGotRedPaper(count);
            Debug.Log(character.trans.name + "Got a RedPaper, Count is " + count + ", total:" + character.characterData.getRedPaperCount());
        }
    }

    /// <summary>
    /// 当角色获得特定buff道具时执行，会根据角色不同状态做处理
    /// </summary>
    /// <param name="character"></param>
    /// <param name="info"></param>
    public  void characterGotBuffProp(CharacterControl character, BuffPropInfo info) {
        // Random.Range with ints excludes its upper bound, so this branch yields type values 1 to
        // 5 when no racers exist.
        if(characters ==null){
            info.type = (BuffPropType)UnityEngine.Random.Range(1, 6);//n5 full rate
        } else if (character.curRank == 1) {//第一名除了加速器什么都出
            // The leader gets type 2 or 3.
            info.type = (BuffPropType)UnityEngine.Random.Range(2, 4);//n2,3 half rate
        } else if (character.curRank == characters.Length) {//最后一名除了加速器什么都不出
            info.type = BuffPropType.加速器;
        } else {
            // tempNum is 1 to 9. Values 1 to 2 give 跟踪导弹, 3 to 4 give 大水泡, and 5 to 9 give type 5
            // or 6.
            int tempNum = UnityEngine.Random.Range(1, 10);
            if (tempNum < 3)
                info.type = BuffPropType.跟踪导弹;
            else if (tempNum < 5)
                info.type = BuffPropType.大水泡;
            else
                info.type = (BuffPropType)UnityEngine.Random.Range(5, 7);
        }

        //红包赛不出加速器
        if (GameControl.instance.curGameModel == GameModel.Action) {
            // In Action mode this overrides every branch above with type 2 to 6.
            info.type = (BuffPropType)UnityEngine.Random.Range(2, 7);
        }

        // The duration comes from the config row whose type equals the enum's integer value.
        info.buffKeepDuration = getConfigById((int)info.type).buffKeepDuration;

        character.onGotBuffProp(info);
    }

    #region BUFFPROP_FUNCS

    //根据道具ID得到配置 
    private BuffPropConfig getConfigById(int id) {
        // Returns the first config with a matching type, or null when none matches.
        foreach (BuffPropConfig c in buffPropConfigs) {
            if (c.type == id)//巧合一致 
                return c;
        }
        return null;
    }

	public void seekerBombHitCharacter(BuffPropInfo info) {
		GameObject go = null;
		// Unity's bool test is false for a destroyed receiver. Only a live receiver gets the hit
		// effect, which lasts 2 seconds, and the hit call.
		if (info.buffReciever) {
			go = Instantiate(buffPropSeekHitedBombPrefab)as GameObject;
			if (go != null) {
				go.transform.position = info.buffReciever.trans.position;
			}
		
			info.buffReciever.onHitedBySeekerBomb(info);
			Destroy(go, 2);
		} else if ((object)info.buffReciever != null) { // a destroyed receiver still has its rank; none at all has nothing to push back
			// Pushes the NPC at the receiver's rank slot 50 units further on, but never closer
			// than 80 beyond the current run distance. For example, a show distance of 300 with
			// RunDistance 200 gives max(250, 280) = 280.
			float tempRunDis = (characters[info.buffReciever.curRank-1]as NPCControl).npcLevelInfo.npcShowDistance;
			tempRunDis -= 50f;

			tempRunDis = Mathf.Max(tempRunDis, DynamicData.RunDistance + 80f);
			(characters[info.buffReciever.curRank-1]as NPCControl).npcLevelInfo.npcShowDistance = tempRunDis; 
			Destroy(go, info.buffKeepDuration);
		}
	}
    public void UFOHitCharacter(BuffPropInfo info) {
        // Skips receivers that are inactive.
        if (info.buffReciever.active)
            info.buffReciever.onHitedByUFO(info);
    }
    public void bigPopHitCharacter(BuffPropInfo info) {
        GameObject go = null;
        if (info.buffReciever) {
            go = Instantiate(buffPropPophhitedPrefab) as GameObject;
            if (go != null) {
                // The effect sits 3 units above the receiver and lasts 70% of the buff duration.
                go.transform.position = info.buffReciever.trans.position + Vector3.up * 3;
                Destroy(go, info.buffKeepDuration * 0.7f);
            }
            info.buffReciever.onTriggeredByBigPop(info);
        }
    }
    public void bananaTriggerCharacter(BuffPropInfo info) { 
        info.buffReciever.onTriggeredByBanana(info); 
    }

    /// <summary>
    /// Targets the racer one place ahead: characters is sorted by rank, so rank r sits at index r-1
    /// and r-2 is rank r-1. For example, a caster ranked 3 hits index 1, the second-placed racer.
    /// </summary>
    public void shotSeekerBomb(BuffPropInfo info) {//角色身上的buff发射导弹
        Debug.Log(info.buffCatser + " shotSeekerBomb");
        int curIndex = 0;
        GameObject go = null;
        if (info.buffCatser != null) {
            // The leader has nobody ahead, so the bomb is spawned without this method choosing a
            // receiver.
            if (info.buffCatser.curRank <= 1)//当前角色是第一名，没人攻击
                go = Instantiate(buffPropBombPrefab, info.buffCatser.trans.position, Quaternion.identity) as GameObject;
            else {
                Debug.Log(info.buffCatser.curRank + ", " + (info.buffCatser.curRank - 2));
                info.buffReciever = characters[info.buffCatser.curRank - 2];
                go = Instantiate(buffPropBombPrefab, info.buffCatser.trans.position, Quaternion.identity) as GameObject;
                Debug.Log("info.buffCatser Send SeekerBomb:" + info.buffCatser.gameObject.name + ", info.buffReciever:" + info.buffReciever.gameObject.name);
                info.buffReciever.onMarkedBySeekerBomb();
            }

            // The bomb object receives the same info, so its later hit carries this receiver and
            // caster.
            go.GetComponent<SeekerBombObj>().setBuffInfo(info);


        }
    }
    /// <summary>
    /// Re-picks the target with the same rank rule as shotSeekerBomb, using the current order. A
    /// leader gets a null receiver. The info is changed through ref and also returned.
    /// </summary>
    public BuffPropInfo resetSeekerTarget(ref BuffPropInfo info) {
        Debug.Log(" resetSeekerTarget");
        int curIndex = 0;
        if (info.buffCatser != null) {
            if (info.buffCatser.curRank <= 1)//当前角色是第一名，没人攻击
                info.buffReciever = null; 
            else {
                info.buffReciever = characters[info.buffCatser.curRank - 2]; 
            }
        }
        return info;
    }

    public void throwUFO(BuffPropInfo info) {//角色身上的buff发射UFO    
        Debug.Log(info.buffCatser + " throwUFO");
        int curIndex = 0;
        if (info.buffCatser != null) {
            GameObject go = null;
            // A leader's UFO is dropped with no effect.
            if (info.buffCatser.curRank <= 1)//当前角色是第一名，没人攻击
                return;
            else {
                info.buffReciever = characters[info.buffCatser.curRank - 2];
                // The coroutine is started by its name string, so it must match doUFO.
                StartCoroutine("doUFO", info);
            }

        }
    }



    /// <summary>
    /// Applies the UFO hit at once, keeps the UFO riding 3.85 units above the receiver for
    /// buffKeepDuration seconds, then removes it and ends the effect.
    /// </summary>
    private IEnumerator doUFO(BuffPropInfo info) {
        GameObject go = Instantiate(buffPropUFOPrefab, info.buffReciever.trans.position, Quaternion.identity) as GameObject;
        info.buffReciever.onHitedByUFO(info);

        if (go != null) {
            go.transform.parent = info.buffReciever.trans;
            go.transform.localPosition = new Vector3(0, 3.849048f, 0);
        }
        
        yield return new WaitForSeconds(info.buffKeepDuration);
        Destroy(go);
        info.buffReciever.onUFOBuffOver();
    }


    public void throwBigPopBuff(BuffPropInfo info) {
        // The banana and big-pop objects are spawned at the caster; their own scripts take the
        // info and trigger the hit methods above.
        GameObject go = Instantiate(buffPropBigPopPrefab, info.buffCatser.trans.position, Quaternion.identity) as GameObject;
        go.GetComponent<BigPopObj>().setBuffInfo(info);
    }

    public void throwBananaBuff(BuffPropInfo info) {
        GameObject go = Instantiate(buffPropBananaPrefab, info.buffCatser.trans.position, Quaternion.identity) as GameObject;
        go.GetComponent<BananaObj>().setBuffInfo(info);
    }
    public void useAccBuff(BuffPropInfo info) {
        Debug.Log(info.buffCatser + " useAccBuff");
        if (info.buffCatser != null) {
            // NPCs accelerate for 70% of the duration. The player gets the full duration plus
            // invincibility lasting one second longer.
            if (!info.buffCatser.IsPlayer())
                info.buffCatser.characterState.StartAcc(info.buffKeepDuration * .7f);
            else
                info.buffCatser.characterState.StartAcc(info.buffKeepDuration); 
            //唯一可以出道具的人是 玩家，加速器出的时候无敌处理
            if(info.buffCatser.IsPlayer())
                info.buffCatser.character.healthy.SetInvincible(info.buffKeepDuration+1,true);
        }
    }

    public void useBuffShild(BuffPropInfo info) {
        Debug.Log(info.buffCatser + " useBuffShild");
        // Started by its name string, so it must match doUFO's sibling doUseBuffShield.
        StartCoroutine("doUseBuffShield", info);
    }

    private IEnumerator doUseBuffShield(BuffPropInfo info) {
        GameObject go = null; 
        // isBuffProtect stays true for buffKeepDuration seconds while the shield model rides on
        // the caster, then both are cleared.
        info.buffCatser.characterData.isBuffProtect = true;
        //propModel
        if (buffPropShildPrefab != null) {
            go = Instantiate(buffPropShildPrefab) as GameObject;
            go.transform.parent = info.buffCatser.trans;
            go.transform.localPosition = new Vector3(-1.175018e-07f, 1.344064f, 1.175018e-07f);
        }

        yield return new WaitForSeconds(info.buffKeepDuration);
        if (go != null)
            Destroy(go);
        info.buffCatser.characterData.isBuffProtect = false;
    } 

    #endregion





    /// <summary>
    /// The prop type doubles as the id; an unknown id gives an empty name.
    /// </summary>
    public string getPropSpriteName(int id) {
        foreach (BuffPropConfig c in buffPropConfigs) {
            if (c.type == id)//{道具类型道具类型直接是ID}
                return c.UI_Sprite_Name;
        }
        return "";
    }
    // Update is called once per frame
    private void Update() {
        // Ranking runs only after the match Init has set isUpdate.
        if (!isUpdate)
            return;
        this.update();
    }
    /// <summary>
    /// Seconds accumulated since the last ranking pass.
    /// </summary>
    float updateRankStep = 0;
    void checkCharacterRank() {

        // Until createCharacters has run, there are no racers to rank.
        if (characters == null || LevelModelManager.Instance == null || LevelModelManager.Instance.type != LevelType.BuffPropMatch) 
			return;
        // Ranks freeze once the level is complete.
        if (LevelModelManager.Instance.isComplete)
            return;

        // Throttles re-sorting to about ten times a second.
        updateRankStep += Time.deltaTime;
        if (updateRankStep < 0.1f)
            return;
        updateRankStep = 0;
        int curIndex = 0;
        int pos = 0;
        int count = characters.Length;
        CharacterControl tmpCharacter = null;
        // Each pass swaps in any later character further ahead in z, so the slot ends with the
        // furthest remaining one, sorting in descending z. For example, z values 10, 30, 20 become
        // 30, 20, 10 with ranks 1, 2, 3.
        for (curIndex = 0; curIndex < count; curIndex++) {
            for (pos = curIndex; pos < count; pos++) {
                if (characters[curIndex].trans.position.z < characters[pos].trans.position.z) {
                    tmpCharacter = characters[curIndex];
                    characters[curIndex] = characters[pos];
                    characters[pos] = tmpCharacter;
                }
            }

            characters[curIndex].curRank = curIndex + 1;
            if (characters[curIndex].rankLabel)
                characters[curIndex].rankLabel.text = "第" + characters[curIndex].curRank + "名";
        }
    }
    public void update() {
        // Ranking pauses whenever the game is not Running.
        if (Master.GameState != GameState.Running)
            return;

        checkCharacterRank();
    }

    private int getCharacterRank() {
        return 0;
    }

    /// <summary>
    /// 抓NPC
    /// </summary>
    public void Logic() {

        // Spawns the chase NPC once, when the run distance first exceeds the show distance and the
        // current ground and its last track info exist.
        if (!isShow) {
            if (!isNpcScoffed) {
                if (DynamicData.RunDistance > catachNPCLevelInfo.npcShowDistance) {
                    if (GroundManager.instance.curGround != null && GroundManager.instance.GetLastTrackInfo() != null) {
                        isNpcScoffed = true;
                        Vector3 lastPos = PlayerControl.Instance.trans.position - PlayerControl.Instance.trans.right* PlayerControl.Instance.roadWidth *PlayerControl.Instance.character.trackId;
                        // flag is one lane left of trackId, except that trackId -1 maps to 0. For
                        // example, trackId 0 gives -1, and trackId 1 gives 0.
                        int flag = 0;
                        if (PlayerControl.Instance.character.trackId == -1)
                            flag = 0;
                        else
                            flag = PlayerControl.Instance.character.trackId - 1;

                        // Places the NPC 10 units back along the ground's start direction, shifted
                        // sideways by flag road widths, then snaps it down onto Ground and lifts
                        // it 1 unit.
                        pos = PlayerControl.Instance.trans.position - GroundManager.instance.curGround.StartPoint.forward.normalized * 10 + PlayerControl.Instance.trans.right * (PlayerControl.Instance.roadWidth * flag);
                        if(Physics.Raycast(pos + Vector3.up*100, - Vector3.up, out hitInfo, 1000, layerMask)){
                            pos = hitInfo.point;
                        }
                        npcObj = Instantiate(NPCPrefab, pos + Vector3.up, Quaternion.identity) as GameObject;
                        npcControl = npcObj.GetComponent<NPCControl>();
                        npcControl.character.trackId = flag;
                        // Hands the level info to the NPC, which then runs its taunt phase.
                        npcControl.scoffPlayer(catachNPCLevelInfo);
                    }
                }
            } else if (!LevelModelManager.Instance.isLevelStart)
                return;
        }
    }

    /// <summary>
    /// 抓NPC参考完成逻辑
    /// </summary>
    public void endNpcScoff(bool isResetRundis = true) {
		// The run distance is reset by default, so later distance checks count from the end of the
		// taunt.
		if(isResetRundis)
        	DynamicData.RunDistance = 0;
        LevelModelManager.Instance.isLevelStart = true;
    }

    public GameObject redPaperNPCPrefab;
    public GameObject dieDropItem;
    public void changePropTexture(Material mat) {
        if (GameControl.instance == null) return;
        if (!GameControl.instance.isLevelMode) return;
        // Only in level mode, and at most once per second, the material receives a random texture
        // from propTextures.
        if (Time.time - lastChangeTime < 1)
            return;

        lastChangeTime = Time.time;
        mat.mainTexture = propTextures[UnityEngine.Random.Range(0, propTextures.Length)];
    }
    private float lastChangeTime = 0;

    public Texture[] propTextures;

    public static CharacterManager Instance {
        get {
            // Falls back to a scene lookup by path when Awake has not yet set the instance.
            if (instance == null) {
                instance = GameObject.Find("Managers/CharacterManager").GetComponent<CharacterManager>();
            }
            return CharacterManager.instance;
        }
    }
    static CharacterManager instance = null;

    /// <summary>
    /// Scratch fields shared by Logic's ground raycast.
    /// </summary>
    int layerMask;
    Vector3 pos;
    RaycastHit hitInfo;
}
