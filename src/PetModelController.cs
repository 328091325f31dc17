/*
 * Drives a pet model that follows a character: it finds the pet's level dress objects and trail
 * particles under its first child, attaches an AnimatorControl, and turns global animator and
 * acceleration events into pet animations. Init or init should run first, since getAnimatorCtrl
 * creates aniControl and then AutoFit fills petDress and the particle references. Animation events
 * on the model call the onSkill methods, which switch between the normal and skill trails and pass
 * skill timing to the character's skill controller. isSkilling is set when a skill animation
 * starts and cleared in onSkillEnd, and it blocks movement animations in between. Update passes
 * the character's speed to the animator and now and then switches the run animation at random.
 */
using UnityEngine;
using System;
using System.Collections;

// this script is for CharacterControl,
public class PetModelController : MonoBehaviour
{
	public CharacterControl charactorCtrl;
	public GameObject modelObject = null;
	public AnimatorControl aniControl = null;

	/// <summary>
	/// Seconds between the random rolls in Update that may switch the run animation.
	/// </summary>
	public float changeRunAniTime = 3.0f;
	/// <summary>
	/// The roll uses Random.Range(0, 100), which gives 0 to 99, and a switch happens when the
	/// result is at most this value, so 60 lets 61 of the 100 outcomes through.
	/// </summary>
	public int changeRunAniProb = 60;

	Vector3 originalPos = Vector3.zero;
	Vector3 flyOffsetPos = new Vector3 (0, 0, 0);

	public GameObject normalParticle;
	public GameObject skillParticle;

	private string normalParticleName = "lizi_pettrail";
	private string skillParticleName = "trail_pet2";

	private int petId = -1;

	public GameObject[] petDress;
	/// <summary>
	/// Holds the parent's localScale, taken the first time it is still zero and a parent exists.
	/// </summary>
	private Vector3 petOriginalVec = Vector3.zero;

	private bool isSkilling = false;		// 在使用技能

	public AudioClip skillAudio;			// 宠物技能音效由宠物自己控制

	#region animation event
    public void AutoFit()
    {
        var trans = this.transform.GetChild(0);
        Transform p = null;
        // Rebuilds the array only when no dresses were assigned; slot i takes child "level(i+1)",
        // and missing children stay null, which UpdateSkin and updatePetDress skip.
        if (petDress == null || petDress.Length == 0 || petDress[0] == null)
        {
            petDress = new GameObject[PetModelCtrl.MaxPetLevel];
            for (int i = 0; i < PetModelCtrl.MaxPetLevel; i++)
            {
                p = trans.FindChild("level" + (i + 1));
                if (p != null)
                    petDress[i] = p.gameObject;
            }
        }
        // Searches depth-first from the first child itself, so the first match in pre-order wins.
        p = FindChildByName(trans, normalParticleName);
        if(p != null)
            normalParticle = p.gameObject;
        p = FindChildByName(trans, skillParticleName);
        if (p != null)
            skillParticle = p.gameObject;
        if (aniControl != null)
            aniControl.Init();
    }

    public void playIdleAni()
    {
        aniControl.playIdle(1);
    }
    public void PlaySelectAnima()
    {
        aniControl.playSelectRoleAni(1);
    }
	public void PlayUpgradeAnima()
	{
        Debug.Log("PlayUpgradeAnima__Pet:" + petId);
	}

	/// <summary>
	/// Called as an animation event: it records the parent scale once, shows the skill trail,
	/// notifies the character's skill controller, then plays the pet's own skill sound.
	/// </summary>
	public void onSkillStartAniStart()
	{
        if (petOriginalVec == Vector3.zero && this.gameObject.transform.parent != null)
            petOriginalVec = this.gameObject.transform.parent.localScale;
		playSkillParticle();
		if(charactorCtrl != null)
			charactorCtrl.character.skillCtrl.onSkillStartAniStart();
		
		if(skillAudio != null && MusicManager.instance != null)
		{
			MusicManager.instance.Play(skillAudio);
		}
	}
	
	public void onSkillStartAniOver()
	{
		playNormalParticle();
		if(charactorCtrl != null)
			charactorCtrl.character.skillCtrl.onSkillStartAniOver();
	}
	
	public void onSkillEnd()
	{
		aniControl.stopSkill();
		isSkilling = false;
	}
	
	public void onSkillEndAniStart()
	{
		Debug.Log("onSkillEndAniStart");
	}
	
	public void onSkillEndAniOver()
	{
		Debug.Log("onSkillEndAniOver");
	}

	public void stopAllParticle()
	{
		if(normalParticle != null)
			normalParticle.SetActive(false);
		
		if(skillParticle != null)
			skillParticle.SetActive(false);
	}

	public void playNormalParticle()
	{
		if(normalParticle)
			normalParticle.SetActive(true);
		
		if(skillParticle)
			skillParticle.SetActive(false);
	}

	public void playSkillParticle()
	{
		if(skillParticle)
			skillParticle.SetActive(true);
		
		if(normalParticle)
			normalParticle.SetActive(false);
	}

    public void setPetId(int _petId)
    {
        petId = _petId;
    }

    public void UpdateSkin(int _level)
    {
        Debug.Log("UpdateSkin__Pet:" + _level);
        // Levels start at 1 and indices at 0, so level 3 turns on only petDress[2]; a level
        // outside the array hides every dress.
        _level--;
        for(int i = 0; i < petDress.Length; i++)
		{
            if (petDress[i] == null) continue;
			petDress[i].SetActive(i == _level);
		}
    }

	public void updatePetDress()
	{
		if(PetManager.SharedPetManager() != null)
		{
			// -1 means no id was set, so the current pet index from saved game data is used.
			if(petId == -1)
				petId = GameDataManager.getCurrentPetIndex ();
			
			// The pet's item id is FISH_PET0 offset by petId, and that item's Level chooses the
			// dress.
			int level = ItemManager.instance.GetItem((ItemID)FishId.FISH_PET0 + petId).Level;
			
			level --;
			for(int i = 0; i < petDress.Length; i++)
			{
                if (petDress[i] == null) continue;
				petDress[i].SetActive(i == level);
			}
		}
	}
	
	public void playSkillAni(int skillId)
	{
        Debug.Log("playSkillAni:" + aniControl);
		isSkilling = true;
		aniControl.playSkillAni(skillId);
	}

	#endregion

	void Awake ()
	{
		originalPos = transform.localPosition;
		GameEventDispatcher.addListener ("Player_Animator_Evt", onAnimatorEvent);
		GameEventDispatcher.addListener ("CHARACTER_ACC_EVT", onAccEvent);
	}

	public void Init (int _petId)
	{
		petId = _petId;

		if(petOriginalVec == Vector3.zero && this.gameObject.transform.parent != null)
			petOriginalVec = this.gameObject.transform.parent.localScale;

		getAnimatorCtrl();
	}

	/// <summary>
	/// Only acts while aniControl is null; it adds AnimatorControl to the first child and then runs
	/// AutoFit, so dresses and particles are found under that same child.
	/// </summary>
	void getAnimatorCtrl()
	{
		if(aniControl == null)
		{
			if(modelObject == null)
			{
				if(transform.childCount > 0)
				{
					if(modelObject == null)
						modelObject = transform.GetChild (0).gameObject;
					
					if(modelObject == null)
						modelObject = transform.FindChild ("Pet").gameObject;
				}
			}
			aniControl = modelObject.AddComponent<AnimatorControl> ();
            AutoFit();
		}
	}

	public void init(CharacterControl _charactorCtrl = null)
	{
		charactorCtrl = _charactorCtrl;
		// With no controller given, the pet follows the player.
		if(charactorCtrl == null)
			charactorCtrl = PlayerControl.Instance;

		playNormalParticle();

		if(petOriginalVec == Vector3.zero && this.gameObject.transform.parent != null)
			petOriginalVec = this.gameObject.transform.parent.localScale;

		getAnimatorCtrl();
		updatePetDress();
	}


	/// <summary>
	/// Removes the two listeners added in Awake so the dispatcher stops calling a destroyed object.
	/// </summary>
	void OnDestroy () {
		GameEventDispatcher.removeListener ("Player_Animator_Evt", onAnimatorEvent);
		GameEventDispatcher.removeListener ("CHARACTER_ACC_EVT", onAccEvent);
	}


	public void onAccEvent(System.Object obj, GameEvent evt)
	{
		// Skill animations take priority over acceleration, and only events for the followed
		// character count.
		if(isSkilling)
			return;
        if ((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
            return;
        
        
        if ((evt as CharacterAccEvent).isAcc)
        {
			if(aniControl != null)
            	aniControl.playAcc();
        }
    }

	public void onAnimatorEvent(System.Object obj, GameEvent evt)
	{
		if(aniControl == null)
			return;

		// A null sender marks a broadcast; for it Pet_Idle hides both trails and idles, and other
		// types go on to the sender check below.
		if(obj == null)
		{
			AnimatorEvent e = evt as AnimatorEvent;
			
			switch( e.eventType )
			{
			case AnimatorEventType.Pet_Idle:
				stopAllParticle();
				aniControl.playIdle(e.param);
				return;
			}
		}
		
		if(obj != charactorCtrl)
			return;

		AnimatorEvent evtObj = evt as AnimatorEvent;

		if(evtObj == null)
			return;

		if(aniControl == null)
			return;

		// for player's action
		switch( evtObj.eventType )
		{
		case AnimatorEventType.HighJump:
            if (isSkilling) return;
			aniControl.playHighJump();
			break;
			
		case AnimatorEventType.Fall_To_Ground:
            if (isSkilling) return;
			aniControl.playFallToGround();
			// After landing the pet goes back to the local position recorded in Awake.
			transform.localPosition = originalPos;
			break;
			
		case AnimatorEventType.Rise_To_Air:
            if (isSkilling) return;
			aniControl.playRiseToAir();
			break;
			
		case AnimatorEventType.Jump:
            if (isSkilling) return;
			aniControl.playJump();
			break;
			
		case AnimatorEventType.Roll:
            if (isSkilling) return;
			aniControl.playRoll();
			break;
			
		case AnimatorEventType.Turn_Left:
            if (isSkilling) return;
			aniControl.playTurnLeft(0);
			break;
			
		case AnimatorEventType.Turn_Right:
            if (isSkilling) return;
			aniControl.playTurnRight(0);
			break;
			
		case AnimatorEventType.Hurt:
			break;
			
		case AnimatorEventType.Resurrection:
			break;
			
		case AnimatorEventType.Use_Skill:
			// The pet plays its skill animation unless the player's skill launcher is Driver.
			if(SkillManager.Instance != null && SkillManager.Instance.player.skillControl != null)
			{
				if(SkillManager.Instance.player.skillControl.skillLauncher != SkillLauncher.Driver)
				{
					isSkilling = true;
					aniControl.playSkillAni(evtObj.param);
				}
			}
			break;
			
		case AnimatorEventType.Pet_Idle:
			aniControl.playIdle(evtObj.param);
			break;
		}
	}

	public void playPetRollAroundPlayer()
	{
		StartCoroutine ("doPlayPetAroundPlayerAni");
	}

	/// <summary>
	/// Waits 0.3 seconds, then switches to run animation 1.
	/// </summary>
	IEnumerator doPlayPetAroundPlayerAni()
	{
		yield return new WaitForSeconds (0.3f);

		if(aniControl != null)
			aniControl.changeRunAni (1);
	}

	
	void Update()
	{
		if (charactorCtrl != null)
		{
			if(aniControl != null)
				aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
		}

		tempT += Time.deltaTime;
		if(tempT >= changeRunAniTime)
		{
			// The timer resets even when the roll below fails, so each period gets one roll.
			tempT = 0;
			
			int index = UnityEngine.Random.Range (0, 100);
			if(index > changeRunAniProb)
				return;
			
			// The integer Range excludes its upper bound, so aniId is 1 or 2.
			int aniId = UnityEngine.Random.Range (1, 3);
			
			if(aniControl != null)
				aniControl.changeRunAni (aniId);
		}
	}

	
	#region Pet 
	
	/// <summary>
	/// Finds the child by name, searching the whole hierarchy.
	/// </summary>
	/// <returns>The matching transform, or null.</returns>
	/// <param name="childName">Child name.</param>
	private Transform FindChildByName(Transform tr, string childName)
	{
		// Checks the node before its children, giving a pre-order search that returns null when no
		// node in the subtree matches.
		if(tr.name == childName)
			return tr;
		
		Transform result;
		for(int i=0; i<tr.childCount; i++)
		{
			result = FindChildByName(tr.GetChild(i), childName);
			if(result != null)
				return result;
		}
		return null;
	}

    /// <summary>
    /// Collects Time.deltaTime in Update until it reaches changeRunAniTime.
    /// </summary>
    private float tempT = 0;
	#endregion
}
