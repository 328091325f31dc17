/*
 * Holds the player's power-up state as a scene singleton: flags on the shared PlayerFlags, time
 * fields for magnet, shield and the two rides, and a count of collected ride items. Init resets
 * the state, computes bonus-extended maximum times from RoleManager and pre-creates a hidden
 * shark. GetPowerUpItem starts a ride once enough items of one type arrive in a row, and the Ride
 * and Destroy methods toggle the ride flag, spawn smoke in front of the player and hand the
 * visuals to PlayerPowerup. The DurationPercent methods express the time fields as a fraction of
 * those maxima.
 */
using UnityEngine;

public class PowerupManager : MonoBehaviour
{
	/// <summary>
	/// Items of one type needed in a row to start that ride; a different type resets the count.
	/// </summary>
	public const int RideSharkNeedPropNum = 3;
	public const int RideDolphinNeedPropNum = 3;
	
	/// <summary>
	/// Set in Awake; the last instance to wake replaces any earlier one.
	/// </summary>
	public static PowerupManager instance;
	
	//time power
	public float	RideSharkMaxTime = 10;
	public float	RideDolphinMaxTime = 10;
	public float	MagnetMaxTime = 20;
	public float	ShieldMaxTime = 20;
									
	public GameObject	BubbleShield;
	public GameObject	SharkPrefab;
	public GameObject	DolphinPrefab;
	public GameObject	SmokePrefab;
			
	public PlayerPowerup powerUp;
			
	public int passedRoadCount = 0;	
					
	public float	rideDolphinEndTime = 0;
	public float	rideSharkEndTime = 0;
	public float	magnetEndTime = 0;
	public float	shieldEndTime = 0;
			
	/// <summary>
	/// Taken from GameControl in Start, so the magnet and shield methods must not run before Start.
	/// </summary>
	private PlayerFlags playerFlags;

	public int rideSharkPropNum = 0;
	
    public int rideDolphinPropNum = 0;

    public PowerUpItemType curPowerUpType = PowerUpItemType.None;

    public int powerUpItemNum = 0;
	private void Awake()
	{
		instance = this;	
	}
	
	private void Start()
	{
		playerFlags = GameControl.instance.playerFlags;
	}
			
	public GameObject sharkObject;
	public GameObject dolphinObject;

	public void Init()
	{
		rideSharkEndTime = 0;
		rideDolphinEndTime = 0;
		magnetEndTime = 0;
		shieldEndTime = 0;
		rideSharkPropNum = 0;
        rideDolphinPropNum = 0;
        passedRoadCount = 0;
        curPowerUpType = PowerUpItemType.None;

        powerUpItemNum = 0;
		
		// Bonuses are fractions added to 1: with a 0.5 prop bonus the 20 second magnet becomes 30.
		// The shark maximum adds both its own and the general bonus; the dolphin has no extended
		// maximum.
		MagnetMaxTimeWithAdd = MagnetMaxTime * (1 + RoleManager.instance.PlayerUserPropTimeAdd());
		ShieldMaxTimeWithAdd = (ShieldMaxTime * (1 + RoleManager.instance.PlayerUserPropTimeAdd()));
		RideSharkMaxTimeWithAdd = RideSharkMaxTime * (1 + RoleManager.instance.PlayerRideSharkTimeAdd() + RoleManager.instance.PlayerUserPropTimeAdd());
		
		// Pre-creates the shark hidden so CreateSharkRide can reuse it instead of instantiating.
		sharkObject = Instantiate(SharkPrefab) as GameObject;
		sharkObject.SetActive(false);
	}
	
	public void Update()
	{
	}
    
    /***
	 * Power Methods
	 ***/
	public void EquipMagnet()
	{
		// Sets the field to the full extended duration, so MagnetDurationPercent reads 1 right
		// after equipping if the bonus has not changed since Init.
		magnetEndTime = (MagnetMaxTime * (1 + RoleManager.instance.PlayerUserPropTimeAdd()));
		playerFlags.isMagnet = true;
	}
			
	private void DestroyMagnet()
	{			
		playerFlags.isMagnet = false;
	}
	
	public void DestroyShield()
	{
		powerUp.DestroyShield();
		shieldEndTime = 0;
        // Losing the shield grants invincibility on the player character through SetInvincible.
        PlayerControl.Instance.character.healthy.SetInvincible(3, true);
		playerFlags.isShield = false;
	}
		
	public void EquipShield()
	{		
		playerFlags.isShield = true;		
		powerUp.EquipShield();
		shieldEndTime = (ShieldMaxTime * (1 + RoleManager.instance.PlayerUserPropTimeAdd()));
	}
	
	public GameObject CreateBubbleShield()
	{
		GameObject go = Instantiate(BubbleShield) as GameObject;
		return go;
	}

    /// <summary>
    /// Counts consecutive items of the same type: Shark, Shark, Dolphin leaves the count at 1 for
    /// Dolphin, while a third Shark in a row starts the ride and resets it to 0. The run panel is
    /// told to refresh after every pickup.
    /// </summary>
    public void GetPowerUpItem(PowerUpItemType getType)
    {
        if (!(curPowerUpType == getType))
        {
            powerUpItemNum = 0;
        }
        curPowerUpType = getType;

        powerUpItemNum++;
        switch (curPowerUpType)
        {
            case PowerUpItemType.Dolphin:
                //风舞海豚，获得后立即使用
                if (powerUpItemNum == RideDolphinNeedPropNum)
                {
                    RideDolphin();
                    powerUpItemNum = 0;
                }
                break;
            case PowerUpItemType.Shark:
                //风舞鲨鱼，获得后立即使用
                if (powerUpItemNum == RideSharkNeedPropNum)
                {
                    RideShark();
                    powerUpItemNum = 0;
                }
                break;
        }
        if (UIManager.instance != null && UIManager.instance.GetPanel("BearGameRunPanel"))
            UIManager.instance.GetPanel("BearGameRunPanel").SendMessage("UpdateSharkPanel");
    }

    public void GetRideSharkProp()
    {
        GetPowerUpItem(PowerUpItemType.Shark);
    }

    public void GetRideDolphinProp()
    {
        GetPowerUpItem(PowerUpItemType.Dolphin);
    }

    public void RideShark()
    {
		GameControl.instance.playerFlags.isRideShark=true;

		// Same formula as RideSharkMaxTimeWithAdd, so RideSharkDurationPercent starts at 1; the
		// dolphin time is zeroed so only one ride holds time.
		rideSharkEndTime = RideSharkMaxTime * (1 + RoleManager.instance.PlayerRideSharkTimeAdd() + RoleManager.instance.PlayerUserPropTimeAdd());
		rideDolphinEndTime = 0;

        // Smoke spawns 3 units ahead of and 1 unit above the powerUp transform.
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.RideShark();
		
		if (MusicManager.instance != null)
			MusicManager.instance.PlayRideShark();
    }
    public void DestroyRideShark()
    {
        GameControl.instance.playerFlags.isRideShark = false;
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.DestroyRideShark();
        // Invincibility after dismount goes to the rowing boat, not the player character.
        GameControl.instance.rowingBoatControl.healthy.SetInvincible(3, true);
    }
	public void RideDolphin()
    {
        // The dolphin uses its base time with no bonus and sets the same isRideShark flag as the
        // shark ride.
        rideDolphinEndTime = RideDolphinMaxTime;
        rideSharkEndTime = 0;

        GameControl.instance.playerFlags.isRideShark = true;		

        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.RideDolphin();
		if (MusicManager.instance != null)
			MusicManager.instance.PlayRideShark();
    }
    public void DestroyRideDolphin()
    {
        GameControl.instance.playerFlags.isRideShark = false;
        Instantiate(SmokePrefab, powerUp.transform.position + powerUp.transform.forward * 3 + powerUp.transform.up, powerUp.transform.rotation);
        powerUp.DestroyRideDolphin();
        GameControl.instance.rowingBoatControl.healthy.SetInvincible(3, true);
    }
	

	/// <summary>
	/// Reuses the pooled object if it exists, otherwise instantiates one; either way the caller
	/// gets an active object.
	/// </summary>
	public GameObject CreateSharkRide()
	{
		if(sharkObject != null) {
			sharkObject.SetActive(true);
			return sharkObject;
		}
		else {
			sharkObject = Instantiate(SharkPrefab) as GameObject;
			return sharkObject;
		}
	}
	
	/// <summary>
	/// Hides and unparents the shark so it outlives its rider and can be reused; expects
	/// sharkObject to exist, as created in Init.
	/// </summary>
	public void DestroySharkRide()
	{
		sharkObject.SetActive(false);		
		sharkObject.transform.parent = null;
	}
	
	public GameObject CreateDolphinRide()
	{
		if(dolphinObject != null) {
			dolphinObject.SetActive(true);
			return dolphinObject;
		}
		else {
			dolphinObject = Instantiate(DolphinPrefab) as GameObject;				
			return dolphinObject;
		}
	}
	
	public void DestroyDolphinRide()
	{
		if(dolphinObject != null)
		{
			dolphinObject.SetActive(false);
			dolphinObject.transform.parent = null;
		}
	}
	/// <summary>
	/// Fractions are relative to the maxima computed in Init, which are 0 until Init runs.
	/// </summary>
	public float MagnetDurationPercent()
	{
		return magnetEndTime / MagnetMaxTimeWithAdd;
	}
	
	public float ShieldDurationPercent()
	{
		return shieldEndTime / ShieldMaxTimeWithAdd;
	}
	
	public float RideSharkDurationPercent()
	{
		return rideSharkEndTime / RideSharkMaxTimeWithAdd;
	}
	
	/// <summary>
	/// Extended maxima filled by Init.
	/// </summary>
	float	MagnetMaxTimeWithAdd;
	float	ShieldMaxTimeWithAdd;
	float	RideSharkMaxTimeWithAdd;
}
