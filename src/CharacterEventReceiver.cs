/*
 * Bridges the global game event dispatcher to the character controllers: Awake subscribes one
 * handler per character event and OnDestroy unsubscribes the same set. Each handler casts the
 * GameEvent to its concrete event class, and some also cast the sender, so every event id must
 * arrive with the matching types. Handlers switch movement state, apply damage and shields, start
 * acceleration, bounces and track changes, and toggle the skill button; several act on the
 * PlayerControl singleton rather than on the character named in the event.
 */
using UnityEngine;

public class CharacterEventReceiver : MonoBehaviour
{
    public void Awake()
    {
        GameEventDispatcher.addListener(GameEvents.CHARACTER_STATE_CHANGE_EVT, new OnGameEvent(OnCharacterStateChange));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_ACC_EVT, new OnGameEvent(OnCharacterAcc));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_BOUNCE_EVT, new OnGameEvent(OnCharacterBounce));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_GET_OBSTACLE_EVT, new OnGameEvent(OnCharacterGetObstacle));
		GameEventDispatcher.addListener(GameEvents.CHARACTER_DIE_EVT, new OnGameEvent (OnCharacterDie));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_RESURRECTION_EVT, new OnGameEvent(OnResurrection));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_GET_HURT_EVT, new OnGameEvent(OnCharacterHurt));
		GameEventDispatcher.addListener (GameEvents.CHARACTER_GET_DEATH_EVT, new OnGameEvent(OnCharacterDeath));
        GameEventDispatcher.addListener(GameEvents.CHARACTER_CHNAGE_TRACK_EVT, new OnGameEvent(OnCharacterChangeTrackHandle));
        GameEventDispatcher.addListener(GameEvents.GROUND_DRIVER_EVNET, new OnGameEvent(OnGroundDriverEvnetHandle));
    }

    public void OnDestroy()
    {
        // Each removal builds a new delegate for the same method on this instance; C# delegates
        // with an equal target and method compare equal, so these correspond to the registrations
        // made in Awake.
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_STATE_CHANGE_EVT, new OnGameEvent(OnCharacterStateChange));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_ACC_EVT, new OnGameEvent(OnCharacterAcc));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_BOUNCE_EVT, new OnGameEvent(OnCharacterBounce));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_GET_OBSTACLE_EVT, new OnGameEvent(OnCharacterGetObstacle));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_DIE_EVT, new OnGameEvent(OnCharacterDie));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_RESURRECTION_EVT, new OnGameEvent(OnResurrection));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_GET_HURT_EVT, new OnGameEvent(OnCharacterHurt));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_GET_DEATH_EVT, new OnGameEvent (OnCharacterDeath));
        GameEventDispatcher.removeListener(GameEvents.CHARACTER_CHNAGE_TRACK_EVT, new OnGameEvent(OnCharacterChangeTrackHandle));
        GameEventDispatcher.removeListener(GameEvents.GROUND_DRIVER_EVNET, new OnGameEvent(OnGroundDriverEvnetHandle));
    }


    public void OnGroundDriverEvnetHandle(object obj, GameEvent gameEvent)
    {
        bool isAbleUseDriver = false;
        // The driver counts as usable only when the event allows it and the skill controller
        // agrees.
        isAbleUseDriver = (gameEvent as GroundDriverEvent).isCanUseDriver && PlayerControl.Instance.skillControl.canUseDriver();
        if (GameRunUI.instance != null)
        {   
            // BossWar levels always hide the skill button; CatchNPC shows it only while a
            // CharacterManager exists, the level has started and the driver is usable.
            if (LevelModelManager.Instance != null && (LevelModelManager.Instance.type == LevelType.BossWar || LevelModelManager.Instance.type == LevelType.CatchNPC))
            {                
                if (LevelModelManager.Instance.type == LevelType.CatchNPC)
                {
                    if (CharacterManager.Instance != null)
                        GameRunUI.instance.SetSkillBtnvisiable(!LevelModelManager.Instance.isLevelStart ? false : isAbleUseDriver);
                }
                else
                    GameRunUI.instance.SetSkillBtnvisiable(false);
            }
            else
            {
            	// Other modes also require skillCanUse before showing the button.
            	GameRunUI.instance.SetSkillBtnvisiable(isAbleUseDriver && PlayerControl.Instance.skillControl.skillCanUse());
            }
        }
        // Runs even without a GameRunUI: when the event forbids the driver outside level 1 (or
        // with no level manager), riding ends every skill while flying ends just the flight.
        if (!(gameEvent as GroundDriverEvent).isCanUseDriver && (LevelModelManager.Instance == null || (LevelModelManager.Instance != null && LevelModelManager.Instance.levelID != 1)))
        {
            if (PlayerControl.Instance.character.isRide)
                PlayerControl.Instance.skillControl.endAllSkill();
            else if (PlayerControl.Instance.character.isFly)
            {
                PlayerControl.Instance.skillControl.EndFly();
            }
        }
    }

    public void OnCharacterDeath(object obj, GameEvent gameEvent)
    {
        // Applies the event's death type to the PlayerControl singleton's character, not to a
        // character carried by the event.
        PlayerControl.Instance.character.healthy.SetDead((gameEvent as CharacterGetDeathEvent).deathType);
    }


    public void OnCharacterChangeTrackHandle(object obj, GameEvent gameEvent)
    {
        CharacterControl ctrl = (gameEvent as CharacterChangeTrackEvent).characterCtrl;
        // A missing controller makes the event a no-op; otherwise the fixed 15.0f is passed to
        // MoveToTargetTrack.
        if (ctrl != null)
            ctrl.MoveToTargetTrack((gameEvent as CharacterChangeTrackEvent).targetTrackId, 15.0f);
    }

    public void OnCharacterStateChange(object obj, GameEvent gameEvent)
    {
        CharacterControl playerControl = (gameEvent as CharacterStateChangeEvent).playerControl;
        switch ((gameEvent as CharacterStateChangeEvent).characterStateType)
        {
            case CharacterStateType.Running:
                // Guarded so a repeated Running event does not reset a run already in progress.
                if (playerControl.characterState != playerControl.running)
                {
                    playerControl.running.Reset();
                    playerControl.characterState = playerControl.running;
                    Master.gameMode = GameMode.NormalRun;
                }
                break;
            case CharacterStateType.SplineRun:
                // The sender must be a GroundManager, whose splineCtrl seeds the spline run.
                playerControl.splineRun.Reset((obj as GroundManager).splineCtrl);
                playerControl.characterState = playerControl.splineRun;
                Master.gameMode = GameMode.SplineRun;
                break;
        }
        // Set for every state type, including ones the switch ignores.
        playerControl.changeCharacterState = true;
    }

    public void OnCharacterGetObstacle(object obj, GameEvent evt)
    {
        if (Master.GameState != GameState.Running)
            return;
        CharacterControl playerControl = (evt as CharacterGetObstacleEvent).playerControl;
        Character player = playerControl.character;
        // Branches are tried in order: invulnerable states smash the obstacle harmlessly, then a
        // shield absorbs it, then the characterData restriction, then real damage; each taken
        // branch destroys the sender, which must be an ObstacleComponent.
        if (player.isInvicinble || player.isDriverTiger || player.isRide || Master.GameState == GameState.LevelComplete)
        {
            if (playerControl)
                playerControl.OnDestroyObstacle(false);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (player.isShield)
        {
            if (playerControl)
                playerControl.OnDestroyObstacle(false);
            // The shield is spent and SetInvincible(1.3f, true) follows, unlike the hurt handler,
            // which only spends the shield.
            playerControl.skillControl.DestroyShield();
            player.healthy.SetInvincible(1.3f, true);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (playerControl.characterData != null && !playerControl.characterData.canHitBuyOtherCharacter())   // 直接对炸怪物限制
        {
            // The obstacle is destroyed with true, but no health is taken.
            playerControl.OnDestroyObstacle(true);
            (obj as ObstacleComponent).OnDestroy();
        }
        else if (player.healthy != null)
        {
            // Damage applies only when HasHit(2) returns true; the remaining HealthyValue then
            // picks hurt above zero and dead at zero or below, and only the player's own
            // controller shakes the camera.
            if (player.healthy.HasHit(2))
            {
                if (playerControl.IsPlayer())
                    CameraFollow.Instance.ShakeCamera();
                if (player.healthy.HealthyValue > 0)
                    playerControl.OnHurt();
                else
                    playerControl.OnDead();
            }
            if (playerControl)
                playerControl.OnDestroyObstacle(true);
            (obj as ObstacleComponent).OnDestroy();
        }
    }

    /// <summary>
    /// 角色加速
    /// </summary>
    public void OnCharacterAcc(object obj, GameEvent evt)
    {
        if (Master.GameState == GameState.LevelComplete)
            return;
        // A false isAcc does nothing and does not stop acceleration; StartAcc runs on the current
        // state and is a no-op in the CharacterState base.
        if ((evt as CharacterAccEvent).isAcc)
        {
            (evt as CharacterAccEvent).characterCtrl.characterState.StartAcc((evt as CharacterAccEvent).accTime);
        }
    }


    public void OnCharacterBounce(object obj, GameEvent evt)
    {   
        CharacterBounceEvent bounceArgs = evt as CharacterBounceEvent;
        if (bounceArgs.playerControl.character.isFly)
            return;

        bounceArgs.playerControl.characterState.BounceToPosition(bounceArgs.startPos, bounceArgs.target, bounceArgs.speedX, bounceArgs.gravity);
    }

	public void OnCharacterDie(object obj, GameEvent gameEvent)
	{
		// Marks the game as Die and flags the player; music changes only if a MusicManager exists.
		Master.GameState = GameState.Die;
		PlayerControl.Instance.IfDie = true;

		if (MusicManager.instance != null)
		{
			MusicManager.instance.PauseBGM();
			MusicManager.instance.PlayDie();
		}
    }

    public void OnResurrection(object obj, GameEvent gameEvent)
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.OnResurrect();
    }

    public void OnCharacterHurt(object obj, GameEvent gameEvent)
    {
        // Ignores the event's contents and always targets the PlayerControl singleton.
        Character player = PlayerControl.Instance.character;
        if (player.isInvicinble)
        {
            return;
        }
        // A shield here is only spent: no invincibility follows and no camera shake.
        if (player.isShield)
        {
            PlayerControl.Instance.skillControl.DestroyShield();
            return;
        }
        if (player.healthy.HasHit(2))
        {
            if (player.healthy.HealthyValue > 0)
                PlayerControl.Instance.OnHurt();
            else
                PlayerControl.Instance.OnDead();
        }
    }
}
