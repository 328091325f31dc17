/*
 * Keeps a cache of role models keyed by 100-based role id, with ids below 100 shifted up by 100
 * and ids 106, 107 and 109 folded into 106 by ValidateRoleId. Initialize fills the cache from
 * Resources and from asset bundles already in Unity's cache at the stored version. Download and
 * DownLoadAllRole fetch missing bundles later and announce each success through
 * GameEventDispatcher. Each role's bundle version is saved with PlayerUtils, and a failed download
 * while online raises it so the next LoadFromCacheOrDownload asks for a new copy. loadRoleModel
 * then builds either the cached model inside the shared player prefab or a default placeholder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleModelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Awake must run before any caller uses Instance.
    /// </summary>
    public static RoleModelManager Instance;
    public string VERSION = "V1";
    /// <summary>
    /// Records which download coroutine is running: 1 for LoadRoleAsset, 2 for DownLoadAllRole.
    /// CancelDownLoadRoleAsset reads it to pick the coroutine to stop.
    /// </summary>
    private int coroutineId = 0;
    private string m_ServerURL = "http://assets.example/232/";

    public const string Pet_PREFAB_PATH = "Players/Prefab/";

    public const string Model_PATH = "Players/Model/";

    private const string PET_DEFAULT_MODEL_PATH = "Players/default/";

    /// <summary>
    /// The request of the latest Download, kept in a field so that cancelling can dispose it.
    /// </summary>
    public WWW m_PetAssetFromWWW = null;

	GameObject mRolePrefab;

	/// <summary>
	/// A key with a null value means the role slot exists but has no model, and HasRoleModel treats
	/// it as missing.
	/// </summary>
	Dictionary<int, GameObject> roleModels= new Dictionary<int, GameObject>();

    /// <summary>
    /// One event object is reused for every dispatch, and only its roleId changes.
    /// </summary>
    OnRoleModelDownloadedEvent mDownloadEvent = new OnRoleModelDownloadedEvent(-1);

    private int roleCount;

    public int getRoleVersion(int roleId)
    {
        // Normalizes before building the key. For example, 3 becomes 103 and reads
        // "role_asset_version_103", while 107 is folded to 106. A missing key gives version 1.
        roleId = ValidateRoleId(roleId);
        if (roleId < 100)
        {
            roleId += 100;
        }
        int ver = PlayerUtils.GetInt("role_asset_version_" + roleId, 1);
        return ver;
    }

    private void addRoleVersion(int roleId)
    {
        roleId = ValidateRoleId(roleId);
        if (roleId < 100)
        {
            roleId += 100;
        }
        // getRoleVersion applies the same normalization again, so reading and writing use the same
        // key.
        int ver = getRoleVersion(roleId);
        ver++;
        PlayerUtils.Save("role_asset_version_" + roleId, ver);
    }

	// Use this for initialization
	public void Awake ()
    {
        // Keeps the manager alive across scene loads, so the model cache persists.
        GameObject.DontDestroyOnLoad(this);
        Instance = this;
	}

    public void Initialize()
    {
        // File names are appended directly, so the base URL needs a trailing slash.
        if (!m_ServerURL.EndsWith("/"))
        {
            m_ServerURL += "/";
        }
        // roleCount must be set before InitRoleModels starts, because both of its loops run to
        // roleCount.
        roleCount = RoleManager.instance.getRoleCount();
        this.StartCoroutine(InitRoleModels());
        isHasRole3Model = IsHasRole3Model();
    }

    public string GetRoleAssetBundleFileName(int roleIndex)
    {
        // Both 2 and 102 map to index 2 and give "Player_v2_3.unity3d". Because 107 folds to 106,
        // it gives "Player_v2_7.unity3d".
        roleIndex = ValidateRoleId(roleIndex);
        if (roleIndex >= 100)
        {
            roleIndex -= 100;
        }
        return "Player_v2_" + (roleIndex + 1) + ".unity3d";
    }

    IEnumerator InitRoleModels()
    {
        mRolePrefab = Resources.Load("Players/Prefab/PlayerPrefab") as GameObject;
        for (int i = 0; i < roleCount; i++)
        {
            // Dictionary.Add throws on a duplicate key, for example if Initialize runs twice. The
            // catch lets the loop go on to the remaining roles.
            try
            {
                GameObject roleModel = Resources.Load(Model_PATH + "Player_" + (i + 1), typeof(GameObject)) as GameObject;
                if (roleModel != null)
                {
                    roleModels.Add(100 + i, roleModel);
                }
                else
                {
                    roleModels.Add(100 + i, null);
                }
            }
            catch (System.Exception)
            {
            }
        }
        for (int j = 0; j < roleCount; j++)
        {
            int roleId = 100 + j;
            string downloadURL = m_ServerURL + GetRoleAssetBundleFileName(roleId);
            if (!HasRoleModel(roleId))
            {
                // Only bundles already cached at the stored version are loaded here, so startup
                // makes no network fetch. Anything else waits for Download.
                if (Caching.IsVersionCached(downloadURL, (int)getRoleVersion(roleId)))
                {
                    WWW cachedWWW = WWW.LoadFromCacheOrDownload(downloadURL, getRoleVersion(roleId));
                    yield return cachedWWW;
                    if (string.IsNullOrEmpty(cachedWWW.error))
                    {
                        if (!roleModels.ContainsKey(roleId))
                        {
                            roleModels.Add(roleId, null);
                        }
                        roleModels[roleId] = cachedWWW.assetBundle.Load("Player_" + (ValidateRoleId(roleId) + 1 - 100)) as GameObject;
                    }
                }
            }
        }
        // Frees Resources assets that nothing references after the loads.
        Resources.UnloadUnusedAssets();
        yield break;
    }

    IEnumerator LoadRoleAsset(int roleId)
    {
        coroutineId = 1;
        // This converts to a 0-based index, and Download adds the 100 back.
        if (roleId >= 100)
        {
            roleId -= 100;
        }
        yield return StartCoroutine("Download", roleId);
        yield break;
    }

    //加载所有骑兽资源
    IEnumerator DownLoadAllRole()
    {
        // loadIndex counts finished download attempts, failed ones included, and GetLoadIndex
        // exposes it as progress. The callback runs after the loop even when nothing needed
        // downloading.
        loadIndex = 0;
        coroutineId = 2;

        for (int petIndex = 0; petIndex < roleCount; petIndex++)
        {
            int roleId = 100 + petIndex;
            if (!HasRoleModel(roleId))
            {
                yield return Download(roleId);
                loadIndex ++;
            }
        }
        if (m_LoadModelcb != null)
        {
            m_LoadModelcb();
        }
        yield break;
    }

    CallBack_Void m_LoadModelcb;

    public int GetLoadIndex()
    {
        return loadIndex;
    }
    
    private int loadIndex;

	IEnumerator Download(int roleId)
	{
		if (roleId < 100)
		{
			roleId += 100;
		}
		
		// From here on roleIndex is the folded 100-based key, so 107 and 109 are stored under 106.
		int roleIndex = ValidateRoleId(roleId);
		string fileName = GetRoleAssetBundleFileName(roleIndex);
		
		m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + fileName, getRoleVersion(roleIndex));
		yield return m_PetAssetFromWWW;
		
		if (m_PetAssetFromWWW != null && string.IsNullOrEmpty(m_PetAssetFromWWW.error))
		{
			if (!roleModels.ContainsKey(roleIndex))
			{
				roleModels.Add(roleIndex, null);
			}
			// The asset name is 1-based. For example, 104 loads "Player_5".
			roleModels[roleIndex] = m_PetAssetFromWWW.assetBundle.Load("Player_" + (roleIndex + 1 - 100)) as GameObject;
            Resources.UnloadUnusedAssets();

            // The event carries the id before folding, so listeners see the role that was
            // requested.
            mDownloadEvent.roleId = roleId;
            GameEventDispatcher.dispatcherEvent("OnRoleModelDownloadedEvent", mDownloadEvent);
        }
        else
        {
            // A failure while offline keeps the version. A failure while online raises it, which
            // forces a fresh fetch on the next try.
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                addRoleVersion(roleIndex);
            }
		}
	}

    /// <summary>
    /// Dispose runs only when a download has been started.
    /// </summary>
    public void CancelDownLoadRoleAsset()
    {
        if (m_PetAssetFromWWW != null)
        {
            m_PetAssetFromWWW.Dispose();
        }
        m_PetAssetFromWWW = null;
        // StopCoroutine with a string only stops coroutines started by name, which is why
        // DownLoadAllRole is started that way.
        if (coroutineId == 1)
		{
			this.StopCoroutine("LoadRoleAsset");
            coroutineId = 0;
        }
        else if(coroutineId == 2)
        {
            this.StopCoroutine("DownLoadAllRole");
            coroutineId = 0;
        }
    }
    
	public void InitAllPetPrefabs(CallBack_Void callBack)
	{
        m_LoadModelcb = callBack;
        // Started by name so that CancelDownLoadRoleAsset can stop it.
        this.StartCoroutine("DownLoadAllRole");
    }

	public bool IsAllRoleLoaded()
	{
		// Returns true when roleCount is 0.
		for (int i = 0; i < roleCount; i++)
		{
			if (!HasRoleModel(100 + i))
			{
				return false;
			}
		}
		
		return true;
	}

    public bool HasRoleModel(int roleId)
    {
        // Shifts before folding. For example, 7 becomes 107 and is then looked up as 106.
        if (roleId < 100)
        {
            roleId += 100;
        }
        roleId = ValidateRoleId(roleId);
        return roleModels.ContainsKey(roleId) && roleModels[roleId] != null;
    }
    
    //加载骑兽模型
    public RoleModelItem loadRoleModel(int roleId, int skinIndex = -1, bool isGame = false)
    {
        // The skin comes from the argument, then from the role's SelectedSkin, then falls back to
        // 0. For folded ids it is replaced by roleId - 106: 106 gives 0, 107 gives 1 and 109 gives
        // 3.
        RoleModelItem result = new RoleModelItem();
        
        if (roleId < 100)
        {
            roleId += 100;
        }
        
        RoleAttr attr = RoleManager.instance.getRoleAttr(roleId);
        if (skinIndex < 0)
        {
            skinIndex = attr.SelectedSkin;
        }

        if (skinIndex < 0)
        {
            skinIndex = 0;
        }
        
        if (NeedValidateRoleId(roleId))
        {
            skinIndex = roleId - 100 - 6;
        }

		// If an exception is thrown, the partly filled result is returned, so prefab or defaultObj
		// may be null.
		try
		{
			if (HasRoleModel(roleId))
			{
                result.isPrefab = true;

				GameObject roleObj = null;
                GameObject roleContainer = null;
                roleObj = Instantiate(roleModels[ValidateRoleId(roleId)]) as GameObject;
				
				roleContainer = Instantiate(mRolePrefab) as GameObject;
				roleObj.transform.parent = roleContainer.transform;
				roleObj.name = "PlayerModel";
				// Vector3.zero times any number is zero, so the model sits at the container's
				// origin.
				roleObj.transform.localPosition = Vector3.zero * 0.8f;

                result.prefab = roleContainer;

                int level = ItemManager.instance.GetItem(roleId).Level;
                // DontRequireReceiver means a missing Init or UpdateSkin handler causes no error.
                // The model receives isGame, and the container receives the 0-based index and then
                // the skin.
                roleObj.SendMessage("Init", isGame, SendMessageOptions.DontRequireReceiver);
                roleContainer.SendMessage("Init", roleId - 100, SendMessageOptions.DontRequireReceiver);
                roleContainer.SendMessage("UpdateSkin", skinIndex, SendMessageOptions.DontRequireReceiver);
                
            }
            else
            {
                result.isPrefab = false;
                GameObject m_defaultObj = null;
                // The fallback placeholder is bound to the role and skin so that it can stand in
                // until a model exists.
                m_defaultObj = Instantiate(Resources.Load(PET_DEFAULT_MODEL_PATH + "DefaultRole", typeof(GameObject)) as GameObject) as GameObject;
                result.defaultObj = m_defaultObj.GetComponent<DefaultRoleModel>();
                result.defaultObj.BindRole(roleId, skinIndex);
                
			}
		}
        catch (System.Exception)
        {
		}
        return result;
    }

    public GameObject loadSimpleRoleModel(int roleId)
    {
        GameObject result = null;
        if (roleId < 100)
        {
            roleId += 100;
        }
        // Requires an entry for the folded id, since the indexer throws KeyNotFoundException when
        // the key is absent. Unlike loadRoleModel, it adds no container and sends no Init
        // messages.
        result = Instantiate(roleModels[ValidateRoleId(roleId)]) as GameObject;
        result.name = "PlayerModel";
        result.transform.localPosition = Vector3.zero * 0.8f;
        return result;
    }

    private bool isHasRole3Model = true;
    //判断是否有三号角色模型
    private bool IsHasRole3Model(){
		// Always returns true, so isHasRole3Model stays true after Initialize.
		return true;
	}

    //角色冗余数据纠正
    private int ValidateRoleId(int roleId)
    {
        // Maps 106, 107 and 109 to 106 and leaves every other id, 108 included, unchanged.
        if (NeedValidateRoleId(roleId)) roleId = 106;
        return roleId;
    }
    
    
    //角色冗余数据纠正
    private bool NeedValidateRoleId(int roleId)
    {
        // && binds tighter than ||, so this reads as (106 to 107) or 109.
        if (roleId >= 106 && roleId <= 107 || roleId ==109) return true;
        return false;
    }
}
/// <summary>
/// Returned by loadRoleModel. isPrefab tells whether prefab (the cached model path) or defaultObj
/// (the placeholder path) was filled.
/// </summary>
public class RoleModelItem
{
    public DefaultRoleModel defaultObj;
    public GameObject prefab;
    public bool isPrefab;
}
