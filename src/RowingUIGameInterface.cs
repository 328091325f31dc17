/*
 * Implements UIInterface by routing pause, resume, resurrection, prop, skill and red-paper
 * requests to whichever mode object exists. That is BossWarTest, BearShooterInterface or the
 * PlayerControl run, and the null checks on their static instances pick the mode in a set order
 * per method. Master.GameState is the shared state most methods read or write.
 * SaveGameStateAndPause and ReverseGameState pair up through Master.PreGameState. Several members
 * return fixed values or have empty bodies.
 */
using System.Collections.Generic;
using UnityEngine;

public class RowingUIGameInterface:UIInterface
{
	public bool PauseGame ()
	{
		// Pausing only works from Running. Any other state returns false and nothing changes.
		if (Master.GameState == GameState.Running) {		
			// When a BossWarTest instance exists it wins, and the shooter branch is never checked.
			if (BossWarTest.instance != null) {
				Master.GameState = GameState.Pause;
				BossWarTest.instance.onGamePause();
				MusicManager.instance.PauseBGM ();
				return true;
			}
			if (BearShooterInterface.instance != null) {
				// In shooter mode, the pause is refused unless the shooter's own state is RUNNING,
				// and Master.GameState is left untouched.
				if(ShooterGameManager.instance.gameState == ShooterGameState.RUNNING)
				{
					Master.GameState = GameState.Pause;
					MusicManager.instance.PauseBGM ();
					BearShooterInterface.instance.onGamePause ();
					return true;
				}
				else
				{
					return false;
				}				
			}
			Master.GameState = GameState.Pause;
			MusicManager.instance.PauseBGM ();
			return true;
		}
		
		return false;
	}

	public void ResumeGame ()
	{
		// Sets Running unconditionally, whatever the state was before.
		Master.GameState = GameState.Running;
		if (BossWarTest.instance != null)
			BossWarTest.instance.onGameResume();
		// PlayBGM runs only when no shooter instance exists, so boss-war mode gets both
		// onGameResume and PlayBGM.
		if (BearShooterInterface.instance != null) {
			BearShooterInterface.instance.onGameResume ();
		} else {
			MusicManager.instance.PlayBGM ();
		}
	}

	public int getPlayerItemDropAdd(){
		return 1;
	}

	public bool getIsRowing(){
		return true;
	}
	
	public void setXiaobaiDistance(int distance){
	
	}
	
	public string getStartTime(){
		return "0";
	}
	
	public bool isTutorial(){
		// Returns false when there is no TutorialManager.
		if(TutorialManager.instance != null){
			return TutorialManager.instance.IsTutorial;
		}
		return false;
	}
	
	public void addPet(){
	
	}
	
	public int getDistance(){
		return 1111;
	}
	
	public bool isDoubleCoin(){
		return PlayerControl.Instance.flags.isDoubleCoin;
	}
	
	public bool isPowerUpShark(){
		return false;
	}
	
	public bool isPowerUpDophin(){
		return false;
	}

    public bool UseProp(PropType propType, ref float duration)
    {
        // Outside shooter mode, a prop needs the game to be running and no tutorial active.
        if (BearShooterInterface.instance == null)
        {
            if (Master.IsGameRun() && !TutorialManager.instance.IsTutorial)
            {
                // In non-level mode a shield also needs isCanUseShield. Any other prop, or any
                // prop in level mode, is applied with a 10 s base.
                if (!GameControl.instance.isLevelMode && propType == PropType.PROP_SHIELD)
                {
                    if (PlayerControl.Instance && PlayerControl.Instance.characterData.isCanUseShield())
                    {
                        duration = SkillManager.Instance.UseProp(propType, 10f);
                        return true;
                    }
                }
                else 
                {
                    duration = SkillManager.Instance.UseProp(propType, 10f);
                    return true;
                }

            }
        }
        else
        {
            // In shooter mode the duration starts from a 5 s base adjusted by AdditionManager, and
            // the shooter decides whether the prop is accepted.
            duration = AdditionManager.instance.CalcPropTimeResult(5f);
            return BearShooterInterface.instance.onUseProp(propType, duration);
        }

        // This is reached when the game is not running, a tutorial is active, or a shield is
        // refused, and duration is left as passed in.
        return false;
    }
	
	public int getPowerUpItemNum(){
		return 0;
	}
	
	public int getRideSharkPropNum(){
		return 0;
	}
	
	public int getRideDolphinPropNum(){
		return 0;
	}
	
	public void overCg(){
        // Sends OverCG by name to the object called Control, and DontRequireReceiver keeps the
        // call silent if no component there has that method.
        GameObject.Find("Control").SendMessage("OverCG", SendMessageOptions.DontRequireReceiver);
	}
	
	public string getObstacleName(){
		return "ObstacleName";
	}
	
	public string getPlayerRunTime(){
		return "";
	}
	
	public int getPlayerScore(){
		return 2000;
	}
	
	public void createRoadAndRole(bool bl){
		PlayerControl.Instance.shipsContrl.UpgradeRoleInGame();
	}
	
	public void Resurrection(){
        // Resurrection goes to the PlayerControl run first, then boss war, then the shooter, and
        // only the first one present is used.
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.Resurrection(true);
        else if (BossWarTest.instance != null)
            BossWarTest.instance.onResurrection();
        else if (BearShooterInterface.instance != null)
            BearShooterInterface.instance.onResurrection(true);

	}

	public float getLoadAssetPercent(){
		// Load progress comes from AssetManager, falling back to ShooterAssetManager, and is 0
		// when neither exists.
		if (AssetManager.instance != null)
        {
            return AssetManager.instance.loadedAssetPercent; 
        }
        else if (ShooterAssetManager.instance != null)
        {
            return ShooterAssetManager.instance.getLoadPrecent();
        }
		return 0.0f;
	}
	
	public bool isAssetLoading(){
        return false;            
	}
    public void PlayHumanAnima(GameObject player)
    {
        
    }
    public void playHumanHello(GameObject player)
    {
    }

    public int getSingleRoundCoin()
    {
        return 100;
    }

    public int getPlayerSingleRoundCurrencyWithoutEncode()
    {
        return 100;
    }

    public void addCoin(int num)
    {
            
    }

    public void setDoubleCoin(bool bl)
    {
            
    }

    public int acquiredToyCardDistance
    {
        get
        {
            return 100;
        }
        set
        {
        }
    }

    public Dictionary<int, Item> costItem()
    {
            
        return null;
    }

    public Item acquiredToyCard
    {
        get
        {
            return null;
        }
        set
        {
        }
    }

    public int disCheck
    {
        get
        {
            return 1000;
        }
        set
        {
        }
    }

    public bool isPre1000
    {
        get
        {
            return false;
        }
        set
        {
        }
    }

    public void OnRide()
    {

    }

    public void ReverseGameState()
    {
        // Restores the state saved by SaveGameStateAndPause, and resumes the shooter only if that
        // restored state is Running.
        Master.GameState = Master.PreGameState;
        if (BearShooterInterface.instance != null && Master.GameState == GameState.Running)
        {
            BearShooterInterface.instance.onGameResume();
        }
    }


    public void SaveGameStateAndPause()
    {
        // Calling this twice without ReverseGameState in between saves Pause as the previous
        // state, so the earlier state is lost.
        Master.PreGameState = Master.GameState;
        Master.GameState = GameState.Pause;
        if (BearShooterInterface.instance != null)
        {
            BearShooterInterface.instance.onGamePause();
        }
    }

    public bool IsGameRunState()
    {
        return Master.GameState == GameState.Running;
    }


    public void PlayChoiceAnima(int petId)
    {
        // The event carries petId plus one, so pet 0 is sent as 1.
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Pet_Idle, petId+1));
    }

    public void PlayRoleChoiceAnima(int aniId)
    {
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Role_Idle, aniId));
    }

    public void PlayNeedPetAni()
    {
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0));
    }


    public bool UseSkill(int skillID, int skillLevel, ref float cdTime)
    {
        // Skills are refused while disabled in SkillManager, during a tutorial, or when the game
        // is not running, and cdTime is left unchanged.
        if (!SkillManager.Instance.canUseSkill || TutorialManager.instance.IsTutorial 
            || Master.GameState != GameState.Running)
        {
            return false;
        }
        if (skillID > 0)
        {
            // cdTime uses the PET-owner addition, while GetSkillCDTime queries the PLAYER owner,
            // so the two can report different times.
            cdTime = AdditionManager.instance.CalcSKillAddition(skillID, OwnerType.PET).cdTime;
            SkillManager.Instance.UsePetSkill(skillID, PlayerControl.Instance);
            return true;
        }

        return false;
    }

    public bool UseDriverSkill(int skillID, int skillLevel, ref float cdTime)
    {
        Debug.Log(SkillManager.Instance.canUseSkill + ", " + TutorialManager.instance.IsTutorial);
        // Driver skills are also refused while the character is riding, snowing, balance-shifting,
        // rowing or driving the tiger. This method never sets cdTime.
        if (!SkillManager.Instance.canUseSkill || TutorialManager.instance.IsTutorial 
            || Master.GameState != GameState.Running
            || PlayerControl.Instance.character.isDriverTiger
            || PlayerControl.Instance.character.isRide	
            || PlayerControl.Instance.isBalanceShift
            || PlayerControl.Instance.character.isSnowing
            || PlayerControl.Instance.isRowing)
        {
            return false;
        }
        if (skillID > 0)
        {
            SkillManager.Instance.UseDriverSkill(skillID, PlayerControl.Instance);
            return true;
        }

        return false;
    }

    public int getSkillItemId(int skillID)
    {
        // Non-positive skill IDs return -1 here and 0 from GetSkillCDTime.
        if (skillID > 0)
        {
            return AdditionManager.instance.CalcSKillAddition(skillID, OwnerType.PET).itemID;
        }
        return -1;
    }

    public float GetSkillCDTime(int skillID, int skillLevel)
    {
        if (skillID > 0)
        {
            return AdditionManager.instance.CalcSKillAddition(skillID, OwnerType.PLAYER).cdTime;
        }
        return 0f;
    }


    public void PlayRoleFailAnim()
    {
        Debug.Log("PlayRoleFailAnim_");
        if (PlayerControl.Instance != null)
            GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, Random.Range(1, 3)));
    }


    public void UseBufferProp()
    {
        PlayerControl.Instance.useBuffProp();
    }

    public void UseRedPaperSkill(int count)
    {
        PlayerControl.Instance.useRedPaperSkill(count);
    }

    public List<UIRankInfo> GetRankInfo()
    {
        // Returns null when there is no CharacterManager or the game is not running.
        if (CharacterManager.Instance == null)
            return null;
        if (!(Master.GameState == GameState.Running))
            return null;
        return CharacterManager.Instance.getBuffMatchRedpaperInfo();
    }

    public void CostRedPaper(int count)
    {
        // A cost is sent as a negative gain, so count 3 calls onGotRedPaper(-3). The PlayerControl
        // run takes priority over boss war.
        if (PlayerControl.Instance != null)
        {
            Debug.Log("PlayerCostRedPaper:" + count);
            PlayerControl.Instance.characterData.onGotRedPaper(-count);
        }
        else if (BossWarTest.instance != null)
        {
            Debug.Log("BossWarCostRedPaper:" + count);
            BossWarTest.instance.onGotRedPaper(-count);
        }
    }


    public void FlyModelChangePet(int petId)
    {
        BearShooterInterface.instance.OnFlyModelPetChange(petId);
    }


    public void ChangeRiderInGame()
    {
        PlayerControl.Instance.shipsContrl.setDriverInfo();
    }


    public bool DeviceIsLow()
    {
        return QualityManager.isLow;
    }


    public void FlyTutorialOver()
    {
        ShooterGameManager.instance.onTurialsOver();
    }


    public bool PlayerIsBounce()
    {
        return PlayerControl.Instance.character.isBounce;
    }

}
