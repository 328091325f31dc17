/*
 * Scrolls the moving box forward along z each frame while the game state is 游戏中. The distance is
 * added to the GameMoveBoxManager data and, unless 无尽模式 runs with isTurials set, to the
 * DynamicData run counters. Awake registers this control with the manager and records the start
 * position that init restores. In test scenes Escape toggles pause and resume, and resuming
 * resurrects the player if life is zero or less.
 */
using UnityEngine;

public class GameMoveBoxControl : MonoBehaviour
{
	public float moveSpeed = 10f;
	public GameObject bombWarningObj;
	private Transform mTrans = null;
	private Vector3 localPos = Vector3.zero;
	private Vector3 moveDir = Vector3.zero;
	private ShooterPlayerControl player;

	private void Awake()
	{
		GameMoveBoxManager.instance.moveControl = this;
		localPos = transform.position;
	}

	// Use this for initialization
	void Start()
	{
		mTrans = transform;
	}

	public void init()
	{
		transform.position = localPos;
	}

	// Update is called once per frame
	void Update()
	{
		if (ShooterGameManager.instance.isTestScene)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (ShooterGameManager.instance.gameState == ShooterGameState.游戏中)
				{
					ShooterGameManager.instance.onGamePause();
				}
				else
				{
					ShooterGameManager.instance.onGameResume();

					if (ShooterPlayerControl.instance.characterData.life <= 0)
					{
						ShooterGameManager.instance.onPlayerResurrection();
					}

				}
			}
		}

		if (ShooterGameManager.instance.gameState != ShooterGameState.游戏中) return;

		if (player == null) player = ShooterPlayerControl.instance;
		doMove();
	}

	private void doMove()
	{
		if (player == null || player.characterData == null) return;
		if(player != null && player.characterData.isHaveBuff(BUFF类型.无敌冲刺))
		{
			// Under the 无敌冲刺 buff the step is scaled by speedUpMul: speed 10, deltaTime 0.02 and
			// multiplier 3 give 0.6 per frame instead of 0.2.
			moveDir.z = moveSpeed * Time.deltaTime * ShooterGameManager.instance.speedUpMul;
		}else
			moveDir.z = moveSpeed * Time.deltaTime;

		mTrans.position += moveDir;

		GameMoveBoxManager.instance.data.moveDistance += moveDir.z;

		if (ShooterGameManager.instance.gameModel == ShooterGameModel.无尽模式 && ShooterGameManager.instance.isTurials)
			return;

		DynamicData.RunTime += Time.deltaTime;
		// Run distance and score grow by five for each unit moved.
		DynamicData.RunDistance += moveDir.z * 5;
		DynamicData.RunScore += moveDir.z * 5;
	}
}
