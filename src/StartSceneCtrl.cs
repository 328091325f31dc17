/*
 * Builds and swaps the start scene's display models (role, skin-preview role, pet, rider and their
 * gift placeholders) under fixed anchor transforms. It also spawns upgrade effects and drives the
 * scene camera's animation clips between views, opening the matching UI page when a clip finishes.
 * Each create method destroys the model held in its field before storing the new one, so each
 * field holds at most one live model. The camera coroutine writes isReverse, which CreateRider,
 * CreatePet and SetPetPosition later read to choose placement. A serial counter lets only the
 * newest camera turn open UI.
 */
using UnityEngine;
using System.Collections;
 
public class StartSceneCtrl : MonoBehaviour {
	public float riderGiftSize = 1;
	public float petGiftSize = 1;
	public float roleGiftSize = 1;
	/// <summary>
	/// Set from the reverse flag of the most recent camera turn and read when placing the rider and
	/// pet; starts true, so models created before any turn use the reverse placement.
	/// </summary>
	private bool isReverse = true;
	/// <summary>
	/// These three points are used only by Update, which lerps the camera between cameraPosition
	/// and cameraLookRidePosition while keeping it aimed at ridePosition.
	/// </summary>
	private Vector3 cameraPosition = new Vector3(-13.03f, 3.59f, 10.29f);
	private Vector3 ridePosition = new Vector3(-796.6f, -3.59f, -77);
	private Vector3 cameraLookRidePosition = new Vector3(-8.59f,4.31f,12.46f);
	
	public GameObject sceneCamera;
	public Transform RolePos;
	public Transform PetPos;
	public Transform RoleSkinPos;
	public Transform riderPos;
	
	public GameObject petGift;
	public GameObject riderGift;
	public Camera modelCamera;
	
	[HideInInspector]
	public GameObject player1;
	[HideInInspector]
	public GameObject Pet;
	[HideInInspector]
	public GameObject playerSkin; // just display skin, no ability
	[HideInInspector]
	public GameObject rider;
	
	//role&rider
	public Vector3 riderGiftPos;
	
	//pet
	public Vector3 petGiftPos;
	public Vector3 roleGiftPos;
	
	public Vector3 riderGiftRotate;
	public Vector3 petGiftRotate;
	public Vector3 roleGiftRotate;
	
	//upgrade
	public GameObject roleUpgradeEffect;
	public GameObject petUpgradeEffect;
	public GameObject riderUpgradeEffect;
	public Vector3 roleEffectPos;
	public Vector3 petEffectPos;
	public Vector3 riderEffectPos;
	
	//look ride or pet
	private bool isLookRide;
	private bool isLookPet;
	private bool isLookXiaoxinFromeRide;
	private float beginTime;
	/// <summary>
	/// Incremented at the start of every camera turn; a turn checks it again after its clip ends,
	/// so only the newest turn goes on to show UI.
	/// </summary>
	private int cameraTurnSerial;
	
	public GameObject petPositionObj;
	public Vector3 upPosition;
	public Vector3 downPosition;
	public TweenPosition petTween;
	public float tweenTime = 0.5f;
		
	// Use this for initialization
	public void Start () {
		
		if(LTUIInterface.instance == null){
			
		}
	}
	public void Initialize(){
	}
	
	/***
	 * 		call CreateRoles to create roles and boat
	 * 		params:	
	 * 			roleIndex	roles index
	 * 			skinIndex	skin index, if negative then skin index 0 is used
	 * ***/	
	public GameObject UpdateBoatAndRoles(int roleIndex, int skinIndex = -1)
	{
		// Replaces player1 under RolePos; a negative skinIndex becomes 0 inside CreateRoles.
		return CreateRoles(roleIndex, skinIndex, false);
	}
	/***
	 * 		call CreateRoles to create roles on skin page
	 * 		params:	
	 * 			roleIndex	roles index
	 * 			skinIndex	skin index
	 * ***/
	
	public GameObject UpdateRoleSkin(int roleIndex, int skinIndex)
	{
		// Replaces playerSkin under RoleSkinPos and leaves player1 untouched; a negative skinIndex
		// is also clamped to 0.
		return CreateRoles(roleIndex, skinIndex, true);
	}
	
	/// <summary>
	/// Puts the shared gift model from RoleManager in the rider slot and destroys any current
	/// rider; the model is expected to carry a GiftController.
	/// </summary>
	public GameObject CreateRiderGift()
	{
		Destroy(rider);
		rider = RoleManager.instance.getRoleGiftModel();
		// AddChildToParent resets the local transform, so the inspector offsets, rotation and
		// scale must be applied after it.
		AddChildToParent(rider.transform, riderPos.transform);
		rider.transform.localPosition = riderGiftPos;
		rider.transform.localEulerAngles = riderGiftRotate;
		// Uniform scale, e.g. riderGiftSize 2 gives (2,2,2).
		rider.transform.localScale = riderGiftSize*Vector3.one;
		GiftController riderGiftCtrl = rider.GetComponent<GiftController>();
		riderGiftCtrl.SetSprite("ridergift");
		return rider;
	}
	
	public GameObject CreateRider(int riderId, int level = -1)
	{
		// Hides the scene's rider gift placeholder once a real rider is shown.
		if(riderGift != null){
			riderGift.SetActive(false);
		}
		Destroy(rider);
		RiderModelItem mRiderModelItem = RiderModelManager.Instance.loadRiderModel(riderId);
		// A model item supplies either a ready prefab object or a default object; either way its
		// GameObject becomes the rider.
		if (mRiderModelItem.isPrefab)
		{
				rider = mRiderModelItem.prefab;
		}else{
				rider = mRiderModelItem.defaultObj.gameObject;
		}
		AddChildToParent(rider.transform, riderPos.transform);
		if (!isReverse)
		{
			rider.transform.localPosition = Vector3.zero;
		}else{
			rider.transform.localPosition = new Vector3(0,0,0);
		}
		rider.transform.localScale = Vector3.one;
		// DontRequireReceiver lets models without a stopAllParticle handler pass silently.
		rider.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
		return rider;
	}
	
	public GameObject CreateRoleGift()
	{
		Destroy(player1);
		player1 = RoleManager.instance.getRoleGiftModel();
		AddChildToParent(player1.transform, RolePos.transform);
		player1.transform.localPosition = roleGiftPos;
		player1.transform.localEulerAngles = roleGiftRotate;
		player1.transform.localScale = roleGiftSize*Vector3.one;
		GiftController roleGiftCtrl = player1.GetComponent<GiftController>();
		roleGiftCtrl.SetSprite("rolegift_all");
		return player1;
	}
	
	private GameObject CreateRoles(int roleIndex, int skinIndex, bool skin = false)
	{
		// Indices of 100 or more are shifted down by 100 (e.g. 103 becomes 3); smaller indices are
		// used as given.
		if(roleIndex < 100){
		}else{
			roleIndex -=100;
		}
		int level = LTUIInterface.instance.GetRoleLevel(roleIndex);
		if(skinIndex < 0){
			skinIndex = 0;
		}
		RoleModelItem mRoleModelItem;
		// The skin flag picks the slot: false replaces player1 under RolePos, true replaces
		// playerSkin under RoleSkinPos; both load through the same getRoleModel call.
		if (!skin)
		{
			Destroy(player1);
			mRoleModelItem = RoleManager.instance.getRoleModel(roleIndex,skinIndex,false);
			if (mRoleModelItem.isPrefab)
			{
				player1 = mRoleModelItem.prefab;
			}else{
				player1 = mRoleModelItem.defaultObj.gameObject;
				// Centres the logo horizontally while keeping its height and depth, e.g. (0.5, 1,
				// 2) becomes (0, 1, 2).
				Vector3 temp = mRoleModelItem.defaultObj.rlLogo.transform.localPosition;
				mRoleModelItem.defaultObj.rlLogo.transform.localPosition = new Vector3(0, temp.y, temp.z);
			}
			AddChildToParent(player1.transform, RolePos.transform);
			// The animation message takes a one-based id, so index 0 is sent as 1.
			player1.SendMessage("playSelectRoleAni", roleIndex+1, SendMessageOptions.DontRequireReceiver);
			player1.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
			return player1;
		}
		else
		{
			Destroy(playerSkin);
			mRoleModelItem = RoleManager.instance.getRoleModel(roleIndex,skinIndex,false);
			if (mRoleModelItem.isPrefab)
			{
				playerSkin = mRoleModelItem.prefab;
			}else{
				playerSkin = mRoleModelItem.defaultObj.gameObject;
				Vector3 temp = mRoleModelItem.defaultObj.rlLogo.transform.localPosition;
				mRoleModelItem.defaultObj.rlLogo.transform.localPosition = new Vector3(0, temp.y, temp.z);
			}
			AddChildToParent(playerSkin.transform, RoleSkinPos.transform);
			playerSkin.SendMessage("playSelectRoleAni", roleIndex+1, SendMessageOptions.DontRequireReceiver);
			playerSkin.SendMessage("hideWaterParticle", SendMessageOptions.DontRequireReceiver);
			return playerSkin;
		}
	}

	public void cameraToNear()
	{
		 Debug.Log("cameraToNear");
		 StopCoroutine("doPlayCameraTurnAni");
		 // Each public camera method maps to one turn type; the Back variants play the same clip
		 // in reverse.
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_NEAR));
	}
	
	public void cameraToPet()
	{
		 Debug.Log("cameraToPet");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_LEFT));
	}
	
	public void cameraBackFromPet()
	{
		 Debug.Log("cameraBackFromPet");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_LEFT, true));
	}
	
	public void cameraToRider()
	{
		 Debug.Log("cameraToRider");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_RIGHT));
	}
	
	public void cameraBackFromRider()
	{
		 Debug.Log("cameraBackFromRider");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_RIGHT, true));
	}
	
	public void cameraToRole()
	{
		 Debug.Log("cameraToRole");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_UP));
	}
	
	public void cameraBackFromRole()
	{
		 Debug.Log("cameraBackFromRole");
		 StopCoroutine("doPlayCameraTurnAni");
		 StartCoroutine(doPlayCameraTurnAni(StartSceneAniType.TURN_TO_UP, true));
	}
	
	/// <summary>
	/// Chooses a camera clip by turn type and plays it forward or backward. It waits the clip's
	/// full length, then opens the page for that view, or the main UI when reversed.
	/// </summary>
	IEnumerator doPlayCameraTurnAni(StartSceneAniType aniType, bool IsReverse = false){
		isReverse = IsReverse;
		int serial = ++cameraTurnSerial;
		string aniName = "";
		switch(aniType){
			case StartSceneAniType.TURN_TO_LEFT:
				aniName = "Camera_Turn_Left";
			break;
			case StartSceneAniType.TURN_TO_RIGHT:
				aniName = "Camera_Turn_Right";
			break;
			case StartSceneAniType.TURN_TO_UP:
				aniName = "Camera_Turn_Up";
			break;
			case StartSceneAniType.TURN_TO_NEAR:
				aniName = "Camera_StartNear";
			break;
			default:
			break;
		}
		// A reverse play starts at the clip's end with speed -1, so a 2-second clip runs from time
		// 2 back to 0.
		sceneCamera.animation[aniName].time = isReverse ? sceneCamera.animation[aniName].clip.length : 0;
		sceneCamera.animation[aniName].speed = isReverse ? -1 : 1;
		sceneCamera.animation.Play(aniName);
		// The wait equals the clip length in either direction, so the UI opens as the motion ends.
		yield return new WaitForSeconds(sceneCamera.animation[aniName].clip.length);
		// A newer turn has started meanwhile, so this one exits without touching the UI.
		if(serial != cameraTurnSerial){
			yield break;
		}
		//Show UI
		if(isReverse){
			// Every reverse turn returns to the main UI, passing true.
			MainUI.Show(isReverse);
		}else{
			switch(aniType){
				case StartSceneAniType.TURN_TO_LEFT:
					PetChooseUIV2.Show(0,true);
				break;
				case StartSceneAniType.TURN_TO_RIGHT:
					RiderUI.Show(0,true);
				break;
				case StartSceneAniType.TURN_TO_UP:
					// The skin page opens for the role currently shown in MainUI.
					SkinUI.Show((int)MainUI.instance.mCurShownRoleId,true);
				break;
				case StartSceneAniType.TURN_TO_NEAR:
					MainUI.Show(false);
				break;
			}
		}
	}
	
	private void ZoomIn()
	{
		
	}
	
	private void BackZoomIn()
	{
		
	}
	
	private IEnumerator PlayZoomIn() 
    {
		Debug.Log("PlayZoomIn");
        sceneCamera.animation.Play("Camera_Turn_Right");
		// Shows the main UI once the right-turn clip has had time to finish.
		yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Right"].length);
		MainUI.Show(true);
    }
	
	private IEnumerator PlayBackZoomIn() 
    {
		Debug.Log("PlayBackZoomIn");
		// Jumps to the clip's last frame, then Sample applies that pose immediately and Stop halts
		// playback, so the camera snaps to the end pose without animating.
		sceneCamera.animation["Camera_Turn_Right"].time = sceneCamera.animation["Camera_Turn_Right"].length;
        sceneCamera.animation.Play("Camera_Turn_Right");
		sceneCamera.animation.Sample();
		sceneCamera.animation.Stop();
		// Waits one frame before opening the main UI.
		yield return null;
		MainUI.Show(true);
    }
	
	private void ZoomOut()
	{
		StartCoroutine("PlayZoomOut");
	}
		
	private IEnumerator PlayZoomOut() 
    {
		Debug.Log("PlayZoomOut");
		sceneCamera.animation.Play("Camera_Turn_Back_From_Right");	
		yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Back_From_Right"].length);	
		// Opens the main panel through UIManager once the return clip's length has passed.
		UIManager.instance.ShowPanel("MainPanel", 0);
    }
	
	/// <summary>
	/// Setting Transform.parent keeps the child's world pose, so the local position, rotation and
	/// scale are reset here to sit exactly on the anchor.
	/// </summary>
	private void AddChildToParent(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
	}
	
	private void LookRide()
	{
		StartCoroutine("PlayLookRide");
	}
	
	private void LookXiaoxinFromRide()
	{
		StartCoroutine("PlayBackFromRide");
	}
	
	private IEnumerator PlayLookRide()
	{
		sceneCamera.animation.Play("CameraToRide");
		yield return new WaitForSeconds(sceneCamera.animation["CameraToRide"].length);
	}
	
	private IEnumerator PlayBackFromRide()
	{
		sceneCamera.animation.Play("CameraBackFromRide");
		yield return new WaitForSeconds(sceneCamera.animation["CameraBackFromRide"].length);
	}
	
	private void LookPet()
	{
		isLookPet = true;
	}
	
	private IEnumerator WaitAndStop()
	{
		// Records beginTime, which Update uses for its lerp; after 2 seconds all three look flags
		// are cleared, which stops the camera movement.
		beginTime = Time.time;
		yield return new WaitForSeconds(2);
		isLookXiaoxinFromeRide = isLookRide = isLookPet = false;
	}
	
	private void Update()
	{
		if(isLookRide)
		{
			// t = elapsed / 2 runs from 0 to 1 over the two seconds; after 1 second the camera is
			// halfway. Vector3.Lerp clamps t, so the camera holds the end point.
			sceneCamera.transform.localPosition = Vector3.Lerp(cameraPosition,cameraLookRidePosition, (Time.time - beginTime) / 2);
			sceneCamera.transform.LookAt(ridePosition);
		}else if(isLookXiaoxinFromeRide)
		{
			sceneCamera.transform.localPosition = Vector3.Lerp(cameraLookRidePosition, cameraPosition, (Time.time - beginTime) / 2);
			sceneCamera.transform.LookAt(ridePosition);
		}
	}
	
	public void PlayRoleUpgradeEffect()
	{
		if(roleUpgradeEffect == null)
		{
			return;
		}
		// Upgrade effects are spawned as new instances under the role anchor and left there.
		GameObject newObj = Instantiate(roleUpgradeEffect) as GameObject;
		// The scale is saved because reparenting rescales the object to keep its world scale;
		// restoring it afterwards keeps the prefab's own local scale.
		Vector3 scale = newObj.transform.localScale;
		Vector3 position = newObj.transform.localPosition;
		newObj.transform.parent = RolePos;
		newObj.transform.localPosition = roleEffectPos;
		newObj.transform.localScale = scale;
		
	}
	
	public void PlayPetUpgradeEffect()
	{
		if(petUpgradeEffect == null)
		{
			return;
		}
		GameObject newObj = Instantiate(petUpgradeEffect) as GameObject;
		Vector3 scale = newObj.transform.localScale;
		Vector3 position = newObj.transform.localPosition;
		// Same steps as the role effect, placed under the pet anchor at petEffectPos.
		newObj.transform.parent = PetPos;
		newObj.transform.localPosition = petEffectPos;
		newObj.transform.localScale = scale;
	}
	
	public void PlayRiderUpgradeEffect()
	{
		if(riderUpgradeEffect == null)
		{
			return;
		}
		GameObject newObj = Instantiate(riderUpgradeEffect) as GameObject;
		Vector3 scale = newObj.transform.localScale;
		Vector3 position = newObj.transform.localPosition;
		// Same steps again, under the rider anchor at riderEffectPos.
		newObj.transform.parent = riderPos;
		newObj.transform.localPosition = riderEffectPos;
		newObj.transform.localScale = scale;
	}
	
	public void SetPetPosition()
	{
		// A forward turn puts the pet at a fixed offset turned 160° about Y; after a reverse turn
		// it sits at the anchor origin with no rotation.
		if(!isReverse)
		{
			Pet.transform.localPosition = new Vector3(5.0f,6.3f,-35.5f);
			Pet.transform.localRotation = Quaternion.Euler(new Vector3(0,160.0f,0));
		}
		else
		{
			Pet.transform.localPosition = new Vector3(0,0,0);
			Pet.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		}
		
	}
	
	public GameObject CreatePetGift()
	{
		// Same as CreateRiderGift, but fills the Pet slot under PetPos with the pet gift inspector
		// values.
		Destroy(Pet);
		Pet = RoleManager.instance.getRoleGiftModel();
		AddChildToParent(Pet.transform, PetPos.transform);
		Pet.transform.localPosition = petGiftPos;
		Pet.transform.localEulerAngles = petGiftRotate;
		Pet.transform.localScale = petGiftSize*Vector3.one;
		GiftController petGiftController = Pet.GetComponent<GiftController>();
		petGiftController.SetSprite("petgift");
		return Pet;
	}
	
	public GameObject CreatePet(int id, int level = 0)
	{
		
		if (petGift != null)
			{
				petGift.SetActive(false);
			}
			Destroy(Pet);
		// Model items come from PetModelManager; whether the result is a prefab decides how the
		// pet object is taken and whether its logo is adjusted.
		PetModelItem mPetModelItem = PetModelManager.SharedPetModelManager().loadPetModel(id, true);
		if (mPetModelItem.isPrefab)
		{
			Pet = mPetModelItem.prefab;
		}
		else
		{
			Pet = mPetModelItem.defaultObj.gameObject;
		}
		AddChildToParent(Pet.transform, PetPos);
		if(!mPetModelItem.isPrefab){
			// Only default-object pets get their logo raised and shrunk to 0.3 scale.
			mPetModelItem.defaultObj.rlLogo.transform.localPosition = new Vector3(0f,0.4f,0f);
		mPetModelItem.defaultObj.rlLogo.transform.localScale = Vector3.one * 0.3f;
		}
		if (!isReverse)
		{
			Pet.transform.localPosition = Vector3.zero;
			Pet.transform.localRotation = Quaternion.Euler(new Vector3(0,160.0f,0));
		}else{
			Pet.transform.localPosition = new Vector3(0,0,0);
			Pet.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
		}
		// Only a model named exactly "PetEgg" gets the tiny 0.002 scale; every other pet uses unit
		// scale.
		if(Pet.name == "PetEgg"){
			Pet.transform.localScale = new Vector3(0.002f,0.002f,0.002f);
		}else{
			Pet.transform.localScale = Vector3.one;
		}
		Pet.SendMessage("stopAllParticle", SendMessageOptions.DontRequireReceiver);
		 
		return Pet;
	}
	
	
	/// <summary>
	/// Sends the pet id before the dress update after a 0.01-second delay, so the pet has its id by
	/// the time it rebuilds its dress.
	/// </summary>
	private IEnumerator ChangeDress(int id)
	{
		yield return new WaitForSeconds(0.01f);
		Pet.SendMessage("setPetId",id,SendMessageOptions.DontRequireReceiver);
		Pet.SendMessage("updatePetDress",SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Tweens petPositionObj linearly to upPosition over tweenTime while the camera plays its
	/// up-turn clip.
	/// </summary>
	public void LookOnPet()
	{
		if(petTween != null)
		{
			petTween.CancelInvoke();
		}
		// TweenPosition.Begin returns the tweener now animating petPositionObj, and it is kept for
		// the next call.
		petTween = TweenPosition.Begin(petPositionObj, tweenTime, upPosition);
		petTween.method = UITweener.Method.Linear;
		StartCoroutine("PlayLookPet");
		
	}
	
	private IEnumerator PlayLookPet()
	{
		Debug.Log("PlayLookPet");
        sceneCamera.animation.Play("Camera_Turn_Up");
		yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Up"].length);
	}
	
	public void LookXiaoxinFromPet()
	{
		if(petTween != null)
		{
			petTween.CancelInvoke();
		}
		// Mirror of LookOnPet: tweens down to downPosition, then sets the Pet/PetPosition child
		// under this object to a fixed local position before the down-turn clip plays.
		petTween = TweenPosition.Begin(petPositionObj, tweenTime, downPosition);
		petTween.method = UITweener.Method.Linear;
		transform.FindChild("Pet/PetPosition").localPosition = new Vector3(-8.346f,3.999f,5.475f);
		StartCoroutine("PlayLookXiaoxinFromPet");
	}
	
	private IEnumerator PlayLookXiaoxinFromPet()
	{
		Debug.Log("PlayLookXiaoxinFromPet");
        sceneCamera.animation.Play("Camera_Turn_Down");
		yield return new WaitForSeconds(sceneCamera.animation["Camera_Turn_Down"].length);
	}
}
