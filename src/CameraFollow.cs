/*
 * Keeps a camera behind and above a target each LateUpdate, easing distance, height, shift angle
 * and look height toward goal values and then turning to face the target. replaceCameraParam swaps
 * in a CameraParam set and saves the current settings in tempParam, so resetParamAfterTime can
 * restore them after keepTime seconds. The "CHANGE_CAMERA_ATTRI_EVT" event sets the shift angle
 * and the goal multipliers, and it is the only thing that turns Enable back on after
 * TweenToPosition, PlayAnimation or Disable clear it. The same class also plays named clips on
 * animTrans, starts and stops a dolly zoom from the player's accelerator and warp timers, and
 * tweens the fog start distance while toggling a sky box.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraFollow : MonoBehaviour {
	public static CameraFollow Instance;
	public static CameraFollow self;
	public Transform target;
	[HideInInspector]
	public Transform tr;
	public Transform animTrans;
	private Animation _animation;
	public CameraShakeEffects cameraShake;
	private Camera cam;
	private PlayerControl player;
	private float currentHeight;
	private float currentDistance;
	private float disMulti;
	private float heightMulti;
	private float targetHeightMulti;
	public float targetLookHeight;
	private float targetDisMulti;
	private float currentRotationAngle;
	private Vector3 shiftOffset;
	public Vector3 shakeOffset;
	public CameraDollyZoomFx dollyZoomFx;
	private Vector3 lookPosition = Vector3.zero;
	public int MaxFOV=70;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float shiftAngle = 0.0f;
    public float lookHeight = 0f;
    public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float shiftDamping = 3.0f;
	public float distanceDamping = 10.0f;
	public bool isLerpDamping = false;
	public bool isFollowTarget = true; 
	public float lerpDamping=1.0f;
	public bool isAutoRotate = true;
	
	/// <summary>
	/// tempParam holds the settings that were in place before a replacement, and targetparam holds
	/// the last set applied; UpdatelerpDamping reads targetparam, so it must be set before
	/// isLerpDamping is turned on.
	/// </summary>
	CameraParam tempParam=null;
	CameraParam targetparam=null;
	
	/// <summary>
	/// targetparam is updated even when isReplace is false, and then only the delayed restore can
	/// follow.
	/// </summary>
	public void replaceCameraParam(CameraParam param,bool isReplace=true,float keepTime=-1) {
		targetparam = param;
		if(isReplace) {
			if(tempParam ==null  )tempParam = new CameraParam();
			  
			// CameraParam shows no Equals override, so this is a reference check. When
			// resetParamAfterTime passes tempParam itself, the snapshot is skipped, so the saved
			// values are not overwritten with the current ones before they are restored.
			if(!tempParam.Equals(param)) {
				tempParam.distance = distance;
				tempParam.height = height;
				tempParam.shiftAngle = shiftAngle;
				tempParam.distanceDamping = distanceDamping;
				tempParam.shiftDamping = shiftDamping;
				tempParam.isFollowTarget = isFollowTarget;
				tempParam.heightDamping = heightDamping;
				tempParam.isLerpDamping = isLerpDamping;
				tempParam.lerpDamping = lerpDamping;
				tempParam.isAutoRotate = isAutoRotate;
			}
			//刷新之前状态
			if(!isFollowTarget && targetparam.isFollowTarget) {
				// Switching from a still camera to following reseeds currentDistance and
				// currentHeight from the present offset between target and camera, so LateUpdate
				// does not ease from stale values.
				Vector3 deltaPos = target.position-tr.position;
				currentDistance = Mathf.Max(deltaPos.x,deltaPos.z)-distance;
				currentHeight = deltaPos.y+height;
			}
			
			
			distance = targetparam.distance;
			height = targetparam.height;
			shiftAngle = targetparam.shiftAngle;
			isLerpDamping = targetparam.isLerpDamping;
			isFollowTarget = targetparam.isFollowTarget;
			lerpDamping = targetparam.lerpDamping;
			isAutoRotate = targetparam.isAutoRotate;
			// With lerped damping the three damping values are left as they are here, and
			// UpdatelerpDamping eases them toward targetparam each frame.
			if(!isLerpDamping) {
				distanceDamping = targetparam.distanceDamping;
				shiftDamping = targetparam.shiftDamping;
				heightDamping = targetparam.heightDamping;
			}
				
		}
		
		//延迟取消冲突值
		if(keepTime>0) {
			// With keepTime at or below zero (the default is -1) the new values stay in place.
			StartCoroutine("resetParamAfterTime",keepTime);
		}
	}
	
	IEnumerator resetParamAfterTime(float keepTime) {
		yield return new WaitForSeconds(keepTime);
		// Passing -1 keeps the restore from scheduling yet another restore.
		replaceCameraParam(tempParam,true,-1);
	}
	
	
	void Awake() {
		Instance = this;
		cam = Camera.mainCamera;
		// animTrans must be assigned. If it has no Animation, one is added to this object instead,
		// and the clip methods then play on it.
		_animation = animTrans.GetComponent<Animation>();
		if (_animation == null)
			_animation = gameObject.AddComponent<Animation>();
        // Init must run before LateUpdate, because it sets tr and target.
        Init();
        cameraShake = GetComponent<CameraShakeEffects>();
	}
	private bool Enable = true;
	public void Init() {
        //reset当前位置
        tr = transform;
        self = this;
        if (target == null)
            target = GameObject.Find("Player/cameraTarget").transform;
        currentDistance = distance;
        currentHeight = height;
        currentRotationAngle = 0;
        shiftAngle = 0;
        disMulti = 1;
        heightMulti = 1;
        targetDisMulti = targetHeightMulti = 1;
        targetLookHeight = lookHeight = 0;
        // Places the camera along world -Z from the target. For example, a target at (0,1,0) with
        // distance 10 and height 5 puts it at (0,6,-10).
        Vector3 pos = target.position;
        pos -= Vector3.forward * currentDistance;
        pos = new Vector3(pos.x, target.position.y + currentHeight, pos.z);
        tr.position = pos;
        GameEventDispatcher.addListener("CHANGE_CAMERA_ATTRI_EVT", OnCameraAttriChange);
    }
	
	[ContextMenu("OnMissionComplete")]
	public void OnMissionComplete() {
		_animation.Play("MissionCompleteCameraAni1");
	}
	/// <summary>
	/// Returns the clip length so a caller can wait for it to finish.
	/// </summary>
	public float PlayMissionCompleteTemp() {
		_animation.Play("MissionCompleteTempCameraAni");
		return _animation["MissionCompleteTempCameraAni"].length;
	}
	
	[ContextMenu("PlayOpenTreasure")]
	public void PlayOpenTreasure() {
        _animation.Play("OpenTreasure");
    }
	
	[ContextMenu("PlayPropMatchShow")]
	public float PlayPropMatchShow() {
        _animation.Play("propMatchShow");
		return _animation["propMatchShow"].length;
    }
	
	/// <summary>
	/// Clears the animation offsets from animTrans so the follow pose is no longer displaced.
	/// </summary>
	public void StopPropMatchShow() {
		_animation.Stop();
		_animation.transform.localPosition = Vector3.zero;
        _animation.transform.localEulerAngles = Vector3.zero;
    }
	
	public void OnCameraAttriChange(object obj, GameEvent evt) {
		
        shiftAngle = (evt as ChangeCameraAttriEvent).shiftAngle;
        targetDisMulti = (evt as ChangeCameraAttriEvent).distanceMulti;
        targetHeightMulti = (evt as ChangeCameraAttriEvent).heightMulti;
        targetLookHeight = (evt as ChangeCameraAttriEvent).lookHeight;
		// Any attribute change also resumes following after Disable or a tween.
		Enable=true;
    }
	
	void LateUpdate()
	{
		if (!Enable) {
			return;
		}
		if (Master.GameState ==  GameState.Die)
			return;
		if (target == null)
			return;
		if (player == null)
			player = PlayerControl.Instance;
		// The multipliers ease at rate 3. At deltaTime 0.02, t is 0.06, so heightMulti goes from 1
		// toward 2 and reaches 1.06 in one frame.
		heightMulti = Mathf.Lerp(heightMulti,targetHeightMulti,Time.deltaTime*3);
		disMulti = Mathf.Lerp(disMulti,targetDisMulti,Time.deltaTime*3);
		lookHeight = Mathf.Lerp(lookHeight,targetLookHeight,Time.deltaTime*heightDamping);
		Quaternion rot=Quaternion.identity;
		Vector3 pos = target.position;
		float wantedRotationAngle = target.eulerAngles.y+shiftAngle;
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, shiftAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, height*heightMulti, heightDamping * Time.deltaTime);
		currentDistance = Mathf.Lerp(currentDistance, distance*disMulti, distanceDamping * Time.deltaTime);
		// The offset is target.forward turned currentRotationAngle about world up and scaled by
		// currentDistance. With angle 0, forward (0,0,1), distance 10 and height 5, a target at
		// the origin gives a camera at (0,5,-10).
		pos -= (Quaternion.AngleAxis(currentRotationAngle, Vector3.up) * target.forward) * (currentDistance);
		
		pos += target.up * currentHeight;
		if (isFollowTarget) {
			tr.position =pos;
			// The shake is added after the follow position, so it never feeds back into the eased
			// values.
			tr.position += shakeOffset;
		}
		if (isAutoRotate) {
			// The camera aims at the target raised by lookHeight. It turns faster in SplineRun
			// (rate 14) than elsewhere (rate 6).
			rot = Quaternion.LookRotation(target.position-tr.position+new Vector3(0,lookHeight,0));
			if(Master.gameMode == GameMode.SplineRun)
				tr.rotation = Quaternion.Lerp(tr.rotation, rot, Time.deltaTime * 14);
			else
				tr.rotation = Quaternion.Lerp(tr.rotation, rot, Time.deltaTime * 6);
		} else {
			// Without auto-rotate, the camera slides along its own right axis until the target
			// sits at local x 0.
			tr.position = tr.TransformPoint(new Vector3(tr.InverseTransformPoint(target.position).x,0,0));
		}
		UpdateDollyZoom();
		// In Fly and Acc modes UpdateMultiper overwrites disMulti and heightMulti after they were
		// used, so its values take effect on the next frame.
		UpdateMultiper();
		UpdatelerpDamping();
	}
	
	float getAngle() {
		return 0;
	}
	
	void UpdatelerpDamping() {
		if(isLerpDamping) {
			distanceDamping = Mathf.Lerp(distanceDamping,targetparam.distanceDamping,lerpDamping*Time.deltaTime);
			shiftDamping = Mathf.Lerp(shiftDamping,targetparam.shiftDamping,lerpDamping*Time.deltaTime);
			heightDamping = Mathf.Lerp(heightDamping,targetparam.heightDamping,lerpDamping*Time.deltaTime);
			// Lerping stops once distanceDamping lands exactly on its target value.
			if(distanceDamping == targetparam.distanceDamping)isLerpDamping=false;
		}
	}
	float uptime = 0;
	float heightVelocity = 0;
	void UpdateMultiper() {
		//相机调整。
        if (Master.gameMode == GameMode.Fly)
        {
            // uptime grows 0.1 per second and is capped at 0.5 after 5 seconds. disMulti then
            // rises from 0.7 to 0.7+sin(0.5π)·0.4 = 1.1.
            uptime += Time.deltaTime * 0.1f;
            uptime = Mathf.Min(uptime, 0.5f);
            disMulti = 0.7f + Mathf.Sin(uptime * Mathf.PI) * 0.4f;
            heightMulti = 0.7f;
        }
        else if (Master.gameMode == GameMode.Acc)
        {
            disMulti = 1;
            heightMulti = 1;
        }
	}

	public void TweenToPosition(Vector3 pos,Quaternion rot) {
        // Follow is disabled, and three things run over about 3 seconds: the two tweens and a
        // coroutine that turns toward rot by at most 1 degree per frame.
        StartCoroutine("SmoothToPosition",rot);
		Enable = false;
        TweenRotation.Begin(gameObject, 3.0f, rot);
        TweenPosition.Begin(gameObject, 3.0f, pos);
    }

	IEnumerator SmoothToPosition(Quaternion rot) {
		float time = Time.time;
		while(Time.time<time+3) {
			tr.rotation = Quaternion.RotateTowards(tr.rotation,rot,1);
			yield return 1;
		}
	}

	public void PlayAnimation(AnimationClip anim) {
		Enable = false;
	}
	public float WarpAcceleratorDollyZoomSmoothTime = .5f;
	public float WarpAcceleratorDollyZoomDistanceMultiplier = 0.35f;
	
	private Vector3 targetFollowDelta = new Vector3(0, 5.0f, -2.0f);
	public float accCameraHeight = 2.0f;
	// Updates the dolly zoom for action effects such as accelerating or warping
	private void UpdateDollyZoom() {
		// PlayerControl.Instance must exist here. The zoom starts if the accelerator is running or
		// warpTime passes the smooth time, going from targetFollowDelta.z -2 to -2·0.35 = -0.7
		// over 0.5 seconds.
		if (!dollyZoomFx.FxActive) {
			if (PlayerControl.Instance.character.acceleratorTime > 0 || PlayerControl.Instance.character.warpTime > WarpAcceleratorDollyZoomSmoothTime) {
				dollyZoomFx.StartFx(targetFollowDelta.z, targetFollowDelta.z * WarpAcceleratorDollyZoomDistanceMultiplier, WarpAcceleratorDollyZoomSmoothTime);
			}
		}

		if (dollyZoomFx.FxActive) {
			// The zoom is stopped only when acceleratorTime is exactly zero.
			if ( PlayerControl.Instance.character.acceleratorTime == 0) {
				dollyZoomFx.StopFx();
			}
		}
	}

    public void SetCameraState(int sceneID, float delay=0)
    {
		// Only logs the delay; sceneID is not read.
		Debug.LogWarning("SetCameraState:"+delay);
    }
    public Color fogColor;

    public void ShowFog(float delay=0)
    {
        StartCoroutine("TweenFog",delay);
        
    }

	/// <summary>
	/// After the delay, the fog start drops from 120 to 50 at 20 units per second, which takes 3.5
	/// seconds. The sky box is hidden once it falls below 80, about 2 seconds in.
	/// </summary>
	IEnumerator TweenFog(float delay) {
		yield return new WaitForSeconds(delay);
		cam.backgroundColor = fogColor;
		RenderSettings.fog = true;
		RenderSettings.fogColor = fogColor;
		RenderSettings.fogStartDistance = 120;
		while (RenderSettings.fogStartDistance > 50)
		{
			RenderSettings.fogStartDistance -= Time.deltaTime * 20.0f;
			if (RenderSettings.fogStartDistance < 80)
			{
				if (skyBox != null && skyBox.activeSelf)
				{
					skyBox.SetActive(false);
				}
			}
			yield return 1 ;
		}
	}
    public GameObject skyBox;
    public void ShowSkyBox()
    {
        StartCoroutine("TweenSkyBox");
    }
    /// <summary>
    /// This reverses TweenFog: the fog start rises 20 units per second to 120, the sky box is shown
    /// above 80, and fog is turned off when the loop ends.
    /// </summary>
    IEnumerator TweenSkyBox() {
        while (RenderSettings.fogStartDistance < 120)
        {
            RenderSettings.fogStartDistance += Time.deltaTime * 20.0f;
            if (RenderSettings.fogStartDistance > 80)
            {
                if (skyBox != null && !skyBox.activeSelf)
                {
                    skyBox.SetActive(true);
                }
            }
            yield return 1;

        }
        RenderSettings.fog = false;
    }

    public void Disable()
    {
        Enable = false;
    }

	public void ShakeCamera() {
		if(cameraShake!=null) {
			// Does nothing when no CameraShakeEffects was found in Awake.
			cameraShake.LightCameraShake(0.8f);
		}
	}
}
