/*
 * Drives the shooter's game state and setup order. Awake picks a quality level from system memory,
 * or from screen width when memory is reported as negative, and widens the camera field of view on
 * tall screens. After assets load, initGame initialises the bullet, music, enemy, move box and
 * level managers and the player, then sets the state to 游戏外. Update waits startGameDelay seconds
 * and calls startGame, which sets the state to 游戏中. Pause saves the state for resume to restore,
 * and player hurt, death and tutorial events are sent to msgReceiver via SendMessage.
 */
using System.Collections;
using System;
using UnityEngine;

/// <summary>
/// 项目的游戏管理器，加载资源和初始化的顺序;
/// </summary>
public class ShooterGameManager : MonoBehaviour
{
	public GUISkin skin;
	public ShooterGameModel gameModel = ShooterGameModel.关卡模式;
	public ShooterGameState gameState = ShooterGameState.无;
	private GameObject playerObj;
	private InitBearShooterData data;
	public float width = 15;
	public float height = 60;
	public float speedUpMul = 3;
	public int screenSplitCount = 5;// 引导的屏幕分割

	public bool drawSplitLine = true;//划线
	public bool openingSpeedUp = false;//开场是否有无敌冲刺
	public bool isLimitFrame = false;//frame改变，动画衔接问题
	public int frameRate = 50;

	public bool isTestScene = true;
	public bool isDrawGUI = false;
	public bool isInvicinble = false;
	public bool isTurials = false;
	public bool isLow = false;

	private float startGameDelay = 2;
	private GameObject msgReceiver;

	private ShooterGameState tempState = ShooterGameState.无;
	private float tempGameDelay = 0;

	private GameObject endLine;

	private static ShooterGameManager _instance;
	private void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (isLimitFrame)
		{
			Application.targetFrameRate = frameRate;
		}

		int memory = SystemInfo.systemMemorySize;

		// Screen width fallback: under 500 pixels uses low quality level 1, over 1000 uses level
		// 3, and anything between uses level 2.
		if (memory < 0)
		{
			float screenWid = Screen.width;
			Debug.Log("screenWid:" + screenWid);
			if (screenWid < 500)
			{
				isLow = true;
				QualitySettings.SetQualityLevel(1);
			}
			else if (screenWid > 1000)
			{
				isLow = false;
				QualitySettings.SetQualityLevel(3);
			}
			else
			{
				isLow = false;
				QualitySettings.SetQualityLevel(2);
			}

		}
		else if (memory < 600)
		{
			isLow = true;

			QualitySettings.SetQualityLevel(1);
		}
		else if (memory >= 1200)
		{
			isLow = false;
			QualitySettings.SetQualityLevel(3);
		}
		else
		{
			isLow = false;
			QualitySettings.SetQualityLevel(2);
		}

		initScene();
	}

	public void OnFlyModelChangePet(InitBearShooterData _data)
	{
		data = _data;

		ShooterPlayerControl.instance.ChangePet();
	}

	public void setInitData(InitBearShooterData _data, GameObject _obj)
	{
		// With test scene mode off, the Escape pause handling in GameMoveBoxControl no longer
		// runs.
		isTestScene = false;

		data = _data;

		msgReceiver = _obj;

	}

	public void onAssetLoadOver()
	{
		initGame();

	}

	private void initScene()
	{
		float gscrWid = 480;
		float gscrHei = 800;

		float wid = 0;

		// The reference screen is 480x800. A 1080x2340 screen is taller than that ratio, so wid is
		// round(480/1080*2340) = 1040, giving a ratio of 1.3; other screens keep a ratio of 1.
		if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(gscrHei) / gscrWid)
		{
			wid = Mathf.RoundToInt(Convert.ToSingle(gscrWid) / Screen.width * Screen.height);
		}
		else
		{
			wid = gscrHei;
		}

		float ratio = Convert.ToSingle(wid / gscrHei);

		// 相机视野
		if (Camera.main != null)
		{
			Camera.main.fieldOfView = Camera.main.fieldOfView * ratio;
		}

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// 初始化场景和游戏对象
	/// </summary>
	public void initGame()
	{
		BulletManager.instance.init();

		ShooterMusicManager.instance.init();

		EnemyManager.instance.init();

		// Endless mode reads the tutorial flag and plays EndlessManager's level data from level 1;
		// other modes take the level from the init data when it is present.
		if (gameModel == ShooterGameModel.无尽模式)
		{
			getTurialsData();
			LevelManager.instance.curLevelId = 1;
			LevelManager.instance.levelDatas = EndlessManager.instance.levelDatas;
		}
		else
		{
			if (data != null)
			{
				LevelManager.instance.curLevelId = data.curLevel;
			}
		}

		// Resets the scrolled distance and the box position before the level and player are set
		// up.
		GameMoveBoxManager.instance.init();

		LevelManager.instance.init();

		ShooterPlayerControl.instance.initCharacter();
		ShooterPlayerControl.instance.characterData.life = getPlayerLife();

		if (data != null) ShooterPlayerControl.instance.gameObject.GetComponent<AttackControl>().setBulletLevel(data.weaponId + 1, data.weaponLevel);

		playerObj = ShooterPlayerControl.instance.gameObject;

		// 游戏外 with a zeroed timer makes Update call startGame after startGameDelay, 2 seconds by
		// default.
		gameState = ShooterGameState.游戏外;
		tempGameDelay = 0;
	}

	public void startGame()
	{
		Debug.Log("游戏模式:" + gameModel + ", 关卡:" + LevelManager.instance.curLevelId);
		ShooterMusicManager.instance.startGame();

		EnemyManager.instance.startGame();

		LevelManager.instance.startGame();

		checkPlayerInitData();

		gameState = ShooterGameState.游戏中;
	}

	public void restartGame()
	{
		// Restarting reruns initGame through clearScene and onAssetLoadOver, without loading
		// assets again.
		gameState = ShooterGameState.游戏外;
		clearScene();

	}

	private void clearScene()
	{
		onAssetLoadOver();
	}

	public void onGamePause()
	{
		// The saved state is what onGameResume restores.
		tempState = gameState;

		gameState = ShooterGameState.暂停;
		ShooterMusicManager.instance.pauseBGM();
	}

	public void onGameResume()
	{
		gameState = tempState;
		ShooterMusicManager.instance.resumeBGM();
	}

	public void onLevelComplete()
	{
		gameState = ShooterGameState.游戏结束;

		// Because tempState now holds 游戏结束, a later resume keeps the game over rather than
		// playing.
		tempState = gameState;

		EnemyManager.instance.clearAllEnemy();

		if (endLine != null)
		{
			endLine.SetActive(true);
		}

		ShooterPlayerControl.instance.onLevelLeave();
	}

	private void checkPlayerInitData()
	{
		if (openingSpeedUp)
		{
			ShooterCharacterBuffData buffData = new ShooterCharacterBuffData();
			buffData.buffType = BUFF类型.无敌冲刺;
			buffData.buffTotalDuration = 10;
			ShooterPlayerControl.instance.onGotPropItem(buffData);
		}
	}

	/// <summary>
	/// Player受击
	/// </summary>
	public void onPlayerHurt()
	{
		if (msgReceiver != null)
		{
			msgReceiver.SendMessage("onPlayerHurt", (int)ShooterPlayerControl.instance.characterData.life, SendMessageOptions.RequireReceiver);
		}
	}


	/// <summary>
	/// 玩家死亡
	/// </summary>
	public void onPlayerDie()
	{
		if (isTurials)
		{
			// Stopping before starting restarts the sequence, so repeated death calls do not run
			// two copies at once.
			StopCoroutine("doTurialResurrection");
			StartCoroutine("doTurialResurrection");
		}
		else
		{

			Debug.Log("游戏结束");
			StopCoroutine("doOnPlayerDie");
			StartCoroutine("doOnPlayerDie");
		}
	}

	private IEnumerator doTurialResurrection()
	{
		gameState = ShooterGameState.游戏结束;
		ShooterPlayerControl.instance.onDead();

		if (msgReceiver != null)
			msgReceiver.SendMessage("onTurialDead", SendMessageOptions.RequireReceiver);

		// After 1.5 seconds the tutorial player returns with getPlayerLife lives and the level
		// goes back to its last spawn.
		yield return new WaitForSeconds(1.5f);

		onPlayerResurrection(getPlayerLife());
		LevelManager.instance.rebackLastSpawn();
	}

	private IEnumerator doOnPlayerDie()
	{
		gameState = ShooterGameState.游戏结束;

		if (msgReceiver != null) msgReceiver.SendMessage("onPlayerDead", SendMessageOptions.RequireReceiver);

		ShooterPlayerControl.instance.onDead();

		// The receiver gets onPlayerDead at once and onPlayerDeadDelay two seconds later, while
		// the state stays 游戏结束.
		yield return new WaitForSeconds(2f);

		if (msgReceiver != null) msgReceiver.SendMessage("onPlayerDeadDelay", SendMessageOptions.RequireReceiver);
	}

	/// <summary>
	/// 玩家复活
	/// </summary>
	public void onPlayerResurrection(int life = 1)
	{
		// Writing the life back into data makes getPlayerLife return it for later resurrections.
		if(data != null) data.curLife = life;

		ShooterPlayerControl.instance.onResurrection();
		gameState = ShooterGameState.游戏中;

		ShooterMusicManager.instance.resumeBGM();
	}

	/// <summary>
	/// 使用道具
	/// </summary>
	/// <param name="propType"> 1:攻击升级，2：加速，3：无敌冲刺; 4:金币加倍，5:铁丝网防御,6：电网防护</param>
	/// <param name="duration"> 时长</param>
	/// <returns>true否 则false</returns>
	public bool onUseProp(int propType, float duration)
	{
		// Props are refused unless the game is in 游戏中 and the player has life left; propType is
		// cast to TempPropType.
		if (gameState != ShooterGameState.游戏中) return false;

		if (ShooterPlayerControl.instance.characterData.life <= 0) return false;

		Debug.Log("onUseProp:" + (TempPropType)propType);

		ShooterCharacterBuffData buffData = new ShooterCharacterBuffData();
		buffData.buffTotalDuration = duration;
		buffData.setPropType((TempPropType)propType);
		ShooterPlayerControl.instance.onGotPropItem(buffData);

		return true;
	}

	public void showEndLine()
	{
		endLine = ShooterAssetManager.instance.getObject(GameObjectPoolType.特效, 9);
		if (endLine != null)
		{
			// The pooled 特效 object with id 9 is placed 45 units ahead of and 27 below the move
			// box, and stays hidden until onLevelComplete shows it.
			endLine.transform.position = GameMoveBoxManager.instance.moveControl.transform.position + Vector3.forward * 45 - Vector3.up * 27f;
			endLine.SetActive(false);
		}
	}
	/// <summary>
	/// 显示引导页
	/// </summary>
	public void showTurialUI()
	{
		if (msgReceiver != null) msgReceiver.SendMessage("showTurialUI", LevelManager.instance.curSpawnCount, SendMessageOptions.RequireReceiver);

	}

	private void getTurialsData()
	{
		// The key defaults to 1, so the tutorial runs until onTurialsOver stores 0.
		isTurials = PlayerPrefs.GetInt("IsFirstFlyModel", 1) == 1;
	}

	[ContextMenu("重置引导数据")]
	public void clearTurialData()
	{
		isTurials = true;
		PlayerPrefs.SetInt("IsFirstFlyModel", 1);
	}

	public void onTurialsOver()
	{
		isTurials = false;
		PlayerPrefs.SetInt("IsFirstFlyModel", 0);
	}

	public int getPlayerLife()
	{
		// Without init data, as in a test scene, these getters fall back to life 1, weapon id and
		// level 1, and null models and skill info.
		if (data == null) return 1;
		else return data.curLife;
	}
	public ShooterSkillInfo getPetSKillInfo()
	{
		if (data == null) return null;
		else return data.skillInfo;
	}
	/// <summary>
	/// 获取精灵的模型
	/// </summary>
	/// <returns></returns>
	public GameObject getPetModel()
	{
		if (data == null) return null;
		else return data.petModel;
	}

	public int getPetWeaponId()
	{
		if (data == null) return 1;
		else return data.petWeaponId;
	}

	public int getPetWeaponLevel()
	{
		if (data == null) return 1;
		else return data.petWeaponLevel;
	}

	public GameObject getPlayerModel()
	{
		if (data == null) return null;
		else return data.playerModel;
	}

	public void onGotCoin(int coin = 1)
	{
		GameDataManager.addVal(G_DataType.玩家_碟币, coin);
	}

	private void Update()
	{
		if (gameState == ShooterGameState.游戏外)
		{
			tempGameDelay += Time.deltaTime;
			if (tempGameDelay >= startGameDelay)
			{
				startGame();
			}
		}
	}

	public static ShooterGameManager instance
	{
		get
		{
			if (_instance == null)
			{
				ShooterGameManager tempManager = GameObject.FindObjectOfType(typeof(ShooterGameManager)) as ShooterGameManager;

				if (tempManager != null)
					_instance = tempManager;
				else
				{
					Type compType = Type.GetType(typeof(ShooterGameManager).FullName);

					_instance = ManagerGeneral.addNewManager(compType) as ShooterGameManager;
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// 绘制界面
	/// </summary>
	private void drawGameBoxMoveSpeed()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label("当前卷屏速度:");

		// The text field is parsed back on every GUI pass; the buttons change the speed by 3, and
		// it never drops below 1.
		GameMoveBoxManager.instance.moveControl.moveSpeed = int.Parse(GUILayout.TextField(GameMoveBoxManager.instance.moveControl.moveSpeed + ""));

		if (GUILayout.Button("加快卷屏速度"))
		{
			GameMoveBoxManager.instance.moveControl.moveSpeed += 3;
		}

		if (GUILayout.Button("减慢卷屏速度"))
		{
			GameMoveBoxManager.instance.moveControl.moveSpeed -= 3;
			if (GameMoveBoxManager.instance.moveControl.moveSpeed < 1)
				GameMoveBoxManager.instance.moveControl.moveSpeed = 1;
		}
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// 设置移动状态
	/// </summary>
	private void drawPlayerMoveSpeed()
	{
		GUILayout.BeginHorizontal();

		GUILayout.Label("当前移动速度:");

		// Same pattern for the player's move speed: parsed from the field, stepped by 3, and held
		// at a minimum of 1.
		ShooterPlayerControl.instance.characterData.moveSpeed = int.Parse(GUILayout.TextField(ShooterPlayerControl.instance.characterData.moveSpeed + ""));

		if (GUILayout.Button("加快移动速度"))
		{
			ShooterPlayerControl.instance.characterData.moveSpeed += 3;
		}

		if (GUILayout.Button("减慢移动速度"))
		{
			ShooterPlayerControl.instance.characterData.moveSpeed -= 3;
			if (ShooterPlayerControl.instance.characterData.moveSpeed < 1)
				ShooterPlayerControl.instance.characterData.moveSpeed = 1;
		}

		GUILayout.EndHorizontal();
	}
}
