/*
 * A singleton that routes skill and prop use to the player's skillControl. Awake stores the
 * instance and clears canUseSkill. UseProp acts only after player is set, which Initialize does
 * from PlayerControl.Instance. Driver and pet skill requests return early while canUseSkill is
 * false. Each SkillV2 method only dispatches a UsePetSkillEvent through GameEventDispatcher,
 * carrying its skill type and the skill's duration.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour
{
	/// <summary>
	/// Holds the component that last ran Awake, and is read through Instance.
	/// </summary>
	private static SkillManager instance;

	public int petSkillID;			//pet skill
	private float curPetSkillCD = 0.0f;
	private SkillV2 driverSkill = null;
	private float driverSkillCD = 0.0f;

	public bool canUseSkill = false;

	public PlayerControl player;

	void Awake ()
	{
		instance = this;
		canUseSkill = false;
		InitData ();
	}

	private void InitData ()
	{
	}

	/// <summary>
	/// Initialize SkillManager
	/// </summary>
	public void Initialize ()
	{
		Debug.Log ("SKILL MANAGER!");
		player = PlayerControl.Instance;
	}

	public void UseDriverSkill (int _skillID, CharacterControl _skillUser)
	{
		Debug.Log ("canuseSkill:" + canUseSkill);
		if (!canUseSkill)
			return;
		if (_skillUser != null)
			_skillUser.skillControl.UseDriverSkill (_skillID);

	}

	public void UsePetSkill (int _skillID = -1, CharacterControl _skillUser = null)
	{	
		Debug.Log ("canUseSkill:" + canUseSkill); 
		if (!canUseSkill)
			return;
		// The pet skill runs only when no user is passed, and then it runs on the player. A
		// non-null user is ignored.
		if (_skillUser == null)
			PlayerControl.Instance.skillControl.UsePetSkill (_skillID);
	}

	private void getPetSKillInfo (int _skillID = -1)
	{
	}

	private void getDriverSkillInfo (int _skillID)
	{
				
	}

	public float UseProp (PropType type, float _duration = 10)
	{
		// Returned as 10 when player is null, whatever _duration was passed.
		float duration = 10;
		if (player != null) {
			// AdditionManager may change the requested time, and both values are logged.
			duration = AdditionManager.instance.CalcPropTimeResult (_duration);
			Debug.Log ("UseProp:, normal:" + _duration + ", added:" + duration);
			switch (type) {
			case PropType.MAGNET:
				// Sets the player as the launcher before the magnet starts.
				player.skillControl.skillLauncher = SkillLauncher.PLAYER;
				player.skillControl.UseMagnet (duration, SkillLauncher.PLAYER);
				break;
			case PropType.INVIL:
				player.skillControl.skillLauncher = SkillLauncher.PLAYER;
				player.skillControl.EquipShield (duration);
				break;
			case PropType.COIN_2:
				// Double coin only sets a flag and plays an effect. The computed duration is
				// returned but not applied here.
				PlayerControl.Instance.flags.isDoubleCoin = true;//set double flags
				PlayerControl.Instance.skillControl.playObsToGoldEffect ();
				break;
			}
		}
		return duration;
	}

	public static SkillManager Instance {
		get {
			return instance;
		}
	}

	public void SpeedUp (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.SPEEDUP, skill.duration));
	}

	public void RideDriver (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.RIDE_DRIVER, skill.duration));
	}

	public void FlyByPet (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.FLY_BY_PET, skill.duration));
	}

	public void GrowUp (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.GrowUp, skill.duration));
	}

	public void UseMagnet (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.MAGNET, skill.duration));
	}

	public void ClearObstacle (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.CLEANOBSTACLE, skill.duration));
	}

	public void ObstacleToGold (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.OBSTACLE_TO_GOLD, skill.duration));
	}

	public void EquipShield (SkillV2 skill)
	{
		GameEventDispatcher.dispatcherEvent (this, new UsePetSkillEvent (SkillType.SHIELD, skill.duration));
	}
}
