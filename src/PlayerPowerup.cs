/*
 * Attaches power-up visuals to the player's ship. Start registers the component with
 * PowerupManager. EquipShield puts a bubble on the ship. RideShark and RideDolphin create a mount
 * once, hide the boat, move the player model onto the mount's head bone and destroy the other
 * mount. Update shows or hides the mount's water effect.
 */
using UnityEngine;

public class PlayerPowerup : MonoBehaviour
{
    public Transform ship;

    public GameObject shield;
	
    private GameObject shark;
	
	private GameObject dolphin;
	
	private GameObject rideWaterObj;

    public ShipsControl shipControl;
	
	public Healthy healthy;

    private void Start()
    {
        PowerupManager.instance.powerUp = this;
        shipControl = GetComponent<ShipsControl>();
		Debug.Log("PlayerPowerup");
    }

    public void EquipShield()
    {
        // The shield is made once and reused; DestroyShield leaves the field comparing equal to
        // null under Unity's overloaded ==, so the next call makes a new one.
        if (shield == null)
            this.shield = PowerupManager.instance.CreateBubbleShield();
        this.shield.transform.parent = this.ship;
        this.shield.transform.localPosition = new Vector3(0f, 1.24f, 0f);
        this.shield.transform.localRotation = Quaternion.identity;
        this.shield.SetActiveRecursively(true);
    }

	void Update(){
		if(rideWaterObj){
			// On low quality the effect is never toggled. Otherwise it hides during a jump and
			// comes back only while isRideShark is set.
			if(!QualityManager.isLow){
				if(GameControl.instance.rowingBoatControl.IfJump){
					rideWaterObj.gameObject.SetActive(false);
				}else{
					if(GameControl.instance.playerFlags.isRideShark)
						rideWaterObj.gameObject.SetActive(true);
				}
			}
		}
	}

    public void RideShark()
    {
        if (shark == null)
        {
            shark = PowerupManager.instance.CreateSharkRide();
            shark.transform.parent = ship;
            shark.transform.localPosition = new Vector3(0f, -0.5f, 0f);
            shark.transform.localRotation = Quaternion.identity;
			
            shark.SetActiveRecursively(true);
        }
		// Cached for Update and switched on only when quality is not low.
		rideWaterObj = shark.transform.FindChild("yushuihua").gameObject;
		rideWaterObj.SetActive(!QualityManager.isLow);
        shipControl.Boat.SetActive(false);
		// The player model becomes a child of the mount's head bone, with a fixed local offset and
		// rotation.
		shipControl.gameObject.transform.parent = shark.transform.FindChild("mod").FindChild("Box001").FindChild("shayu_Head001");
		shipControl.gameObject.transform.localPosition = new Vector3(-0.578842f,-1.44f,0);
		shipControl.gameObject.transform.localRotation = Quaternion.Euler(-8.873444f,101.9415f,178.1065f);
		shipControl.gameObject.GetComponent<HumansAnims>().HumansState = humansState.RideShark;
		if(dolphin != null)
			GameObject.Destroy(dolphin);
    }
	
	/// <summary>
	/// Uses the same bone path and the RideShark animation state as RideShark.
	/// </summary>
	public void RideDolphin()
    {
        if (dolphin == null)
        {
            dolphin = PowerupManager.instance.CreateDolphinRide();
            dolphin.transform.parent = ship;
            dolphin.transform.localPosition = new Vector3(0f, -0.5f, 0f);
            dolphin.transform.localRotation = Quaternion.identity;
			
            dolphin.SetActiveRecursively(true);
        }
		rideWaterObj = dolphin.transform.FindChild("yushuihua").gameObject;
		rideWaterObj.SetActive(!QualityManager.isLow);
        shipControl.Boat.SetActive(false);
		shipControl.gameObject.transform.parent = dolphin.transform.FindChild("mod").FindChild("Box001").FindChild("shayu_Head001");
		shipControl.gameObject.transform.localPosition = new Vector3(-0.578842f,-1.44f,0);
		shipControl.gameObject.transform.localRotation = Quaternion.Euler(-8.873444f,101.9415f,178.1065f);
		shipControl.gameObject.GetComponent<HumansAnims>().HumansState = humansState.RideShark;
		if(shark != null)
			GameObject.Destroy(shark);
    }

    public void DestroyRideShark()
    {
    }
	
	public void DestroyRideDolphin()
    {
    }

    public void DestroyShield()
    {
        GameObject.Destroy(shield);
    }
}
