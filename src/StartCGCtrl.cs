using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the start of a race: either an intro cutscene or a skip straight into play. It then hands
/// the view to the main camera and destroys its own GameObject.
/// </summary>
public class StartCGCtrl : MonoBehaviour 
{
	public AnimationClip CGAnim ;
	public Animation sceneAni;
	public Animation anim;
	public Camera startCamera;
	public bool isPlayCG = true;
	public bool is_PlayCGNew_1 = false;
	public Animator palyerAnimator;
	
	private int cur_playerId = 0;
	private int cur_roleType = 0;
	
	private int xiongdaPrefab_id = 100;
	private int xiongerPrefab_id = 103;
	private int gtqPrefab_id = 106;

	private bool tweenCamera = false;
	private bool tweenCG1Camera = false;
	private float tweenSpeed = 1.0f;
	private float tweenSpeed2 = 1.0f;
	private float upTime = 0f;
	
	private Camera mainCamera;
    public GameObject CGObject;
    public GameObject CGNew_1Obj;

	public GameObject m_XiondaPrefab;
	public GameObject m_XiongerPrefab;
	public GameObject m_GTQPrefab;
	public SplineController m_spline1;
	public SplineController m_spline2;
	public SplineController m_spline3;
	public Camera m_CG1Camera;
	public Transform  xiongdaFather;
	public Transform  xiongerFather;
	public Transform  gtqFather;
    public GameObject m_tengman;
	private Vector3 camPos;
	private Quaternion camRot;
	private Vector3 m_MainCameraPos;
	private Quaternion m_MainCameraRot;

    public int[] m_DisableLevelId;

	/// <summary>
	/// The current role's id replaces the default prefab id for its role type. Any roleType other
	/// than 0 or 1 fills the gtq slot.
	/// </summary>
	void Start()
	{
        cur_playerId = GameDataManager.getCurrentRoleId();
        RoleAttr role = RoleManager.instance.getRoleAttr(cur_playerId);
        cur_roleType = role.roleType;
        
		if(cur_roleType == 0)
		{
			xiongdaPrefab_id = cur_playerId;
		}
		else if(cur_roleType == 1)
		{
			xiongerPrefab_id = cur_playerId;
		}
		else
		{
			gtqPrefab_id = cur_playerId;
		}
		
		mainCamera = Camera.mainCamera;
	}
	
	/// <summary>
	/// On low-quality devices isPlayCG is cleared for good on this instance, so the cutscene is
	/// skipped.
	/// </summary>
	public void StartCG()
	{
        //先根据手机类型判断，如果是低端机直接跳过CG
        if (QualityManager.isLow)
            isPlayCG = false;

		if (!isPlayCG)
		{
			StartGameNOCG();
		}
		else
		{
			// The newer cutscene plays only when enabled, the level is RunDistance or RunTime, and
			// the level id is not in m_DisableLevelId.
			if (is_PlayCGNew_1 && LevelModelManager.Instance != null && (LevelModelManager.Instance.type == LevelType.RunDistance || LevelModelManager.Instance.type == LevelType.RunTime) && CheckLevelId())
			{
                CGNew_1Obj.SetActive(true);
                CGObject.SetActive(false);
                StartCoroutine("PlayCGNew1");
			}
			else
			{
                CGNew_1Obj.SetActive(false);
                CGObject.SetActive(true);
				StartCoroutine("PlayCG");
			}
		}
	}
	
	IEnumerator PlayCG()
	{
		// If neither condition holds, the coroutine ends without starting the game.
		if (PlayerControl.Instance != null || (LevelModelManager.Instance != null && LevelModelManager.Instance.type != LevelType.BossWar))
		{
            if (LevelModelManager.Instance != null && LevelModelManager.Instance.type == LevelType.BuffPropMatch)
            {
                m_tengman.SetActive(false);
                yield return new WaitForSeconds(0.3f);

                // This branch never sets tweenCamera, so startCamera can be destroyed here.
                Destroy(startCamera.gameObject);
                
                float propMatchShowTime = 0;
                if (CameraFollow.Instance != null)
                {
                    propMatchShowTime = CameraFollow.Instance.PlayPropMatchShow();
                }
                
                // The two half waits add up to the full show time. Both are zero when CameraFollow
                // is absent.
                yield return new WaitForSeconds(propMatchShowTime * 0.5f);
                
                yield return new WaitForSeconds(propMatchShowTime * 0.5f);
                
                CameraFollow.Instance.StopPropMatchShow();
                SkillManager.Instance.canUseSkill = true;
                GameControl.instance.StartGame();
                CharacterManager.Instance.characterStartRun();
                GameControl.instance.ShowGameUI();
                if (GameDataManager.getVali(G_DataType.speedUpDay) == 3)
                {
                    PlayerControl.Instance.skillControl.SpeedUp(5.0f);
                }
            }
            else
            {
                // The main camera stays off while the cutscene camera renders. Update turns it
                // back on when the ease-back ends.
                mainCamera.enabled = false;
                UIManager.instance.ShowPanel("SkipCGPanel");
                if(PlayerControl.Instance.shipsContrl != null) PlayerControl.Instance.shipsContrl.hideShadow();

                palyerAnimator = PlayerControl.Instance.characterModelCtrl.modelTrans.GetComponent<Animator>();
                palyerAnimator.SetTrigger("IsOpenningShow");
                anim.Play(CGAnim.name);
                sceneAni.Play();

                yield return new WaitForSeconds(anim[CGAnim.name].length);
                if (PlayerControl.Instance.shipsContrl != null) PlayerControl.Instance.shipsContrl.showShadow();
                gameStart();
            }
		}
	}
	
	IEnumerator PlayCGNew1()
	{
		// The main camera pose is captured before disabling it; it is the target the CG1 camera
		// eases toward.
		mainCamera = Camera.mainCamera;
		m_MainCameraPos = mainCamera.transform.position;
		m_MainCameraRot = mainCamera.transform.rotation;
		
		mainCamera.enabled = false;
		UIManager.instance.ShowPanel("SkipCGPanel");
		
		// Xiongda is loaded only for roleType 0, hence the null check before destroying it.
		if(cur_roleType == 0)
		{
            m_XiondaPrefab = RoleModelManager.Instance.loadSimpleRoleModel(xiongdaPrefab_id);
            m_XiondaPrefab.transform.parent = xiongdaFather;
			m_spline1.Setup(true);
			xiongdaFather.GetComponent<StartCGPlayerCtr>().SetSplineRun(m_spline1);
			//熊大
			yield return new WaitForSeconds(0.4f);
		}
		
        m_XiongerPrefab = RoleModelManager.Instance.loadSimpleRoleModel(xiongerPrefab_id);
        m_XiongerPrefab.transform.parent = xiongerFather;
		m_spline2.Setup(true);
		xiongerFather.GetComponent<StartCGPlayerCtr>().SetSplineRun(m_spline2);
		//熊二
		yield return new WaitForSeconds(0.8f);
		//gtq
		MusicManager.instance.PlayNewCGXiong();

		m_spline3.Setup(true);
		gtqFather.GetComponent<StartCGPlayerCtr>().SetSplineRun(m_spline3);
		yield return new WaitForSeconds(10);
		
		if(m_XiondaPrefab != null)
		{
			Destroy(m_XiondaPrefab);
		}
		Destroy(m_XiongerPrefab);
		
		// Update takes over from here and eases m_CG1Camera to the saved main camera pose.
		tweenCG1Camera = true;
	}
	
	void Update()
	{
		if (tweenCamera)
		{
			upTime += Time.deltaTime;
			
			// Lerp with t = deltaTime moves about 1/60 of the remaining gap per frame at 60 fps.
			// The loop stops within about 0.32 units (sqrt 0.1) or after 1 s, whichever comes
			// first.
			startCamera.transform.localPosition = Vector3.Lerp(startCamera.transform.localPosition, Vector3.zero, Time.deltaTime);
			startCamera.transform.localRotation = Quaternion.Lerp(startCamera.transform.localRotation, Quaternion.identity, Time.deltaTime);
			
			if (startCamera.transform.localPosition.sqrMagnitude < 0.1f || upTime > 1.0f)
			{
				tweenCamera = false;
				mainCamera.enabled = true;
				SkillManager.Instance.canUseSkill = true;
                GameControl.instance.ShowGameUI();
                if (GameDataManager.getVali(G_DataType.speedUpDay) == 3)
                {
                    PlayerControl.Instance.skillControl.SpeedUp(5.0f);
                }
				Destroy(startCamera.gameObject);
				Destroy(gameObject);
			}
		}	
		
		if (tweenCG1Camera)
		{
			// Each speed grows 3% per frame up to about 30. From 1 that takes about 116 frames, so
			// the rate depends on frame rate. Position speed only starts growing after 0.8 s, so
			// rotation catches up first.
			if(tweenSpeed2 < 30f) tweenSpeed2 *=1.03f;
			upTime += Time.deltaTime;
			if(upTime > 0.8f)
			{
				if(tweenSpeed < 30f) tweenSpeed *=1.03f;
			}
			camPos = m_CG1Camera.transform.position;
			m_CG1Camera.transform.position = Vector3.Lerp(camPos, m_MainCameraPos, Time.deltaTime * tweenSpeed);
			camRot = m_CG1Camera.transform.rotation;
			m_CG1Camera.transform.rotation = Quaternion.Lerp(camRot, m_MainCameraRot, Time.deltaTime * tweenSpeed2);
			// Lerp clamps t to 1, so once deltaTime * tweenSpeed reaches 1 the camera lands
			// exactly and this check passes.
			if(Vector3.Distance(m_CG1Camera.transform.position, m_MainCameraPos) <= 0.01f)
			{
				if(PlayerControl.Instance.shipsContrl != null) PlayerControl.Instance.shipsContrl.showShadow();
				m_CG1Camera.enabled = false;
				mainCamera.enabled = true;
				gameStartCG1();
				tweenCG1Camera = false;
			}
		}
	}
	
	/// <summary>
	/// The skip button (SkipCGUI, through GameControl on "Control"): the cutscene stops and the
	/// race starts as when it runs out. Once the camera eases back, the race has started already.
	/// </summary>
	public void OverCG()
	{
		if (tweenCamera || tweenCG1Camera)
			return;
		StopAllCoroutines();
		if (CGNew_1Obj.activeSelf)
		{
			if (m_XiondaPrefab != null)
				Destroy(m_XiondaPrefab);
			Destroy(m_XiongerPrefab);
			tweenCG1Camera = true;
			return;
		}
		anim.Stop();
		sceneAni.Stop();
		if (PlayerControl.Instance.shipsContrl != null) PlayerControl.Instance.shipsContrl.showShadow();
		gameStart();
	}

	void gameStart()
	{
		GameControl.instance.StartGame();

		if (PlayerControl.Instance != null || (LevelModelManager.Instance != null && LevelModelManager.Instance.type != LevelType.BossWar))
		{
			// Parenting to CameraFollow makes the local ease toward zero/identity carry
			// startCamera onto the follow rig.
			startCamera.transform.parent = CameraFollow.Instance.transform;
			startCamera.backgroundColor = mainCamera.backgroundColor;
		}
			
		tweenCamera = true;
	}
	
	void gameStartCG1()
	{
		GameControl.instance.StartGame();
		Destroy(m_CG1Camera.gameObject);
		Destroy(m_GTQPrefab);
		SkillManager.Instance.canUseSkill = true;
        GameControl.instance.ShowGameUI();
        if (GameDataManager.getVali(G_DataType.speedUpDay) == 3)
        {
            PlayerControl.Instance.skillControl.SpeedUp(5.0f);
        }

        Destroy(gameObject);
	}
	
	/// <summary>
	/// BuffPropMatch still runs PlayCG when skipping, because its opening is the prop match camera
	/// show, not the cutscene.
	/// </summary>
	private void StartGameNOCG()
	{
		if (LevelModelManager.Instance!= null && LevelModelManager.Instance.type == LevelType.BuffPropMatch)
        {
			CGNew_1Obj.SetActive(false);
            CGObject.SetActive(true);
			m_tengman.SetActive(false);
			StartCoroutine("PlayCG");
		}
		else
		{
			startCamera.enabled = false;
			GameControl.instance.StartGame();
            if (PlayerControl.Instance.shipsContrl != null) PlayerControl.Instance.shipsContrl.showShadow();
			SkillManager.Instance.canUseSkill = true;
            GameControl.instance.ShowGameUI();
            if (GameDataManager.getVali(G_DataType.speedUpDay) == 3)
            {
                PlayerControl.Instance.skillControl.SpeedUp(5.0f);
            }

            Destroy(gameObject);
		}
	}



    /// <summary>
    /// Returns true when the level id is absent from m_DisableLevelId, including when the list is
    /// empty.
    /// </summary>
    private bool CheckLevelId()
    {
        if (LevelModelManager.Instance == null)
            return false;

        int length = m_DisableLevelId.Length;
        int levelId = LevelModelManager.Instance.levelID;
        for (int i = 0; i < length; i++)
        {
            if (levelId == m_DisableLevelId[i])
            {
                return false;
            }
        }

        return true;
    }
}
