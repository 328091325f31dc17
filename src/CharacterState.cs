/*
 * Abstract base for character movement states: Awake caches the Character and CharacterController,
 * Init stores the transform, and subclasses override the empty movement, input and acceleration
 * hooks.
 */
using UnityEngine;

public abstract class CharacterState : MonoBehaviour
{
	public float shiftSpeed = 20.0f;
	[HideInInspector]
	public Transform Self;

	[HideInInspector]
	public Character character;

	[HideInInspector]
	public CharacterController characterController;

	// Movement
	public float speed;
    public bool canControl = true;
	/// <summary>
	/// Static, so one multiplier is shared by every character and state.
	/// </summary>
	public static float speedMultiplier;

    private float roleSpeedAdd = 1.0f;
	

	public void Awake()
	{
		character = GetComponent<Character>();
		characterController = GetComponent<CharacterController>();
	}

	public virtual void Init()
	{
		Self = transform;
	}

	public virtual void Move()
	{
	}

	public virtual void StartAcc(float accTime = 0)
	{
	}

	public virtual void StopAcc()
	{
	}

	public virtual void BounceToPosition(Vector3 start, Vector3 target, float speedX, float gravity) { }

	public virtual void HandleCriticalHit()
	{
	}

	public virtual void HandleDoubleTap()
	{
	}

	public virtual void HandleSwipe(SwipeDir swipeDir)
	{
	}

	public virtual void UpdateLate()
	{
		// Counts rollTime down each call and ends the roll once it drops below zero.
		if (character.isRoll)
		{
			character.rollTime -= Time.deltaTime;
			if (character.rollTime < 0)
			{
				character.isRoll = false;
			}
		}
	}

	public virtual Vector3 GetMoveDirect()
	{
		return Vector3.forward;
	}

	public virtual void UpdateSpeedMultiper(float target = 1f)
	{
        // Reset on every call; only the player in a BuffPropMatch level takes AdditionManager's
        // speed addition.
        roleSpeedAdd = 1.0f;
        if (character.playerCtrl!=null)
        {
            if (character.playerCtrl.IsPlayer())
            {

                if (LevelModelManager.Instance != null &&
                LevelModelManager.Instance.type == LevelType.BuffPropMatch)
                {
                    roleSpeedAdd = AdditionManager.instance.CalcSpeedAddResult(0f);
                }
            }
        }

		if (character.isFly)
		{
			// Lerp by deltaTime eases toward the goal: from 0.5 toward 1 with deltaTime 0.02 it
			// becomes 0.51.
			speedMultiplier = Mathf.Lerp(speedMultiplier, character.flySpeedMultiplier, Time.deltaTime);
		}
		else
		{
		   speedMultiplier = Mathf.Lerp(speedMultiplier, target, Time.deltaTime);
		}
	}

	public virtual bool PauseActiveModifiers
	{
		get { return false; }
	}
	
}
