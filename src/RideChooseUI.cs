/*
 * Panel for choosing a ride. Only closing does anything: it hides the panel and tells the Start
 * object to move the camera back.
 */
using UnityEngine;

public class
        RideChooseUI : MonoBehaviour
{
	
    public const string Name = "RideChoosePanel";
    public GameObject buyBtn;
	
    public int rideID;
    void OnEnable()
    {
    }

    public void OnClose ()
	{
		UIManager.instance.HidePanel (Name, false);
		GameObject.Find ("Start").SendMessage ("cameraBackFromRider");
	}
	
	public void PreBtnClick ()
	{
	}
	
	public void NextBtnClick ()
	{
	}

	public void OnBuyClick ()
	{
	}
	
	public void CallRideClick ()
	{
	}

	void Rfresh ()
	{
	}
}
