/*
 * Loads rider models and hands them out. At start it fills a table keyed 930 to 930+riderCount-1
 * from local Resources, then fills empty slots from asset bundles already held in Unity's cache;
 * later, missing bundles can be downloaded one by one. Initialize must run after RiderManager is
 * set up, because it reads the server URL and the rider count from it. Download versions are
 * stored per rider in PlayerUtils and raised after a failed online download. loadRiderModel builds
 * a scene object from the table, or falls back to a default model for an empty slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RiderModelManager : MonoBehaviour
{
	public const string Pet_PREFAB_PATH = "Drivers/Prefab/";
	public const string Model_PATH = "Drivers/Model/";
	public WWW m_PetAssetFromWWW;
    private const string PET_DEFAULT_MODEL_PATH = "Drivers/default/";

	
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one kept.
	/// </summary>
	public static RiderModelManager Instance;
	private GameObject mRiderPrefab;
	/// <summary>
	/// Keys use the 930-based rider id. A null value means there is no model yet, and HasRiderModel
	/// treats it the same as a missing key.
	/// </summary>
	private Dictionary<int,GameObject> riderModels = new Dictionary<int,GameObject>();
	public string VERSION = "V1";
	/// <summary>
	/// Set to 2 while DownLoadAllRider runs, so CancelDownLoadPetAsset knows which named coroutine
	/// to stop.
	/// </summary>
	private int coroutineId = 0;
	private string m_ServerURL = "http://assets.example/232/";
	/// <summary>
	/// A single event object is reused for every dispatch; only riderId is overwritten before each
	/// one.
	/// </summary>
	private OnRiderModelDownloadedEvent mDownloadEvent = new OnRiderModelDownloadedEvent(-1);
	private int riderCount;
	
	public void Awake()
	{
		DontDestroyOnLoad(this);
		Instance = this;
	}
	
	public void Initialize()
	{
		RiderManager riderManager = RiderManager.instance;
		m_ServerURL = riderManager.mConfig.mServerURL;
		// Bundle file names are appended straight to this URL, so it must end in a slash.
		if(!m_ServerURL.EndsWith("/"))
		{
			m_ServerURL += "/";
		}
		riderCount = riderManager.RiderCount;
		
		StartCoroutine(InitRiderModels());
	}
	
	IEnumerator InitRiderModels()
	{
		// This is the container prefab that every loaded model is parented under in
		// loadRiderModel.
		mRiderPrefab = Resources.Load(Pet_PREFAB_PATH + "DriverPrefab") as GameObject;
		for (int i = 0; i < riderCount; i++)
		{
			try 
			{
				GameObject modelPrefab = Resources.Load(RiderModelManager.Model_PATH + "Driver_" + (i+1),typeof(GameObject)) as GameObject;
				if(modelPrefab != null)
				{
					// Slot i maps to key 930+i and to resource Driver_(i+1), so i=0 gives key 930
					// and Driver_1. A slot is added even when no local model exists, so the later
					// passes find a key with a null value.
					riderModels.Add(930 + i, modelPrefab );
				}
				else
				{
					riderModels.Add(930 + i, null );
					Log.e("坐骑-"+(i+1)+"没有本地模型");
				}
				
			}
			catch(System.Exception e)
			{
			}
		}
		int index;
		string url;

		for(int i=0;i<riderCount;i++)
		{
			index = 930 + i;
			url = m_ServerURL + GetRiderAssetBundleFileName(index);
			// Only bundles already cached under the current version are read here, so nothing is
			// fetched from the network at start.
			if(!HasRiderModel(index)  && Caching.IsVersionCached(url,getRiderVersion(index)) )
			{
				WWW cachedWWW = WWW.LoadFromCacheOrDownload(url, getRiderVersion(index)); 
				yield return cachedWWW;
				if(string.IsNullOrEmpty(cachedWWW.error))
				{
					Debug.Log(url +" Loaded.");
					if(!riderModels.ContainsKey(index))
					{
						riderModels.Add(index,null);
					}
					// The asset name inside the bundle uses the one-based index: key 932 loads
					// Driver_3.
					riderModels[index] = cachedWWW.assetBundle.Load("Driver_"+(index+1-930)) as GameObject;
				}
				else
				{
					Debug.Log("LoadFromCache ----->"+url+" Error. "+cachedWWW.error);
				}
			}
		}

        Resources.UnloadUnusedAssets();

        // If the selected rider still has no model after both passes, RiderManager is asked to
        // switch to another rider.
        int cur = RiderManager.instance.curRiderId;
        if (cur >= 0)
        {
            if (!HasRiderModel(cur))
            {
                RiderManager.instance.UseValidateRider();
            }
        }
	}
	
	public string GetRiderAssetBundleFileName(int riderIndex)
	{
		// Accepts either a zero-based index or a 930-based id: both 2 and 932 give
		// K_Resource_Driver_3.unity3d.
		if(riderIndex >= 930)riderIndex -= 930;
		return "K_Resource_Driver_"+(riderIndex+1) +".unity3d";
	}
	
	public GameObject GetModel(int id)
	{
		RiderModelItem item = loadRiderModel(id);
		// isPrefab tells which field of the item holds the created object.
		if(item.isPrefab)
		{
			return item.prefab;
		}
		else
		{
			return item.defaultObj.gameObject;
		}
	}

	IEnumerator LoadRiderAsset(int petID)
	{
		if(petID >= 930)petID -= 930;
		// The index is reduced below 930 here; Download, the file name and the version lookup all
		// accept either form.
		yield return StartCoroutine("Download", petID);
	}
	
	IEnumerator DownLoadAllRider()
	{
		// loadIndex counts only riders that were missing and attempted, whether or not their
		// download worked. It is read through GetLoadIndex.
		loadIndex = 0;
		coroutineId = 2;
		for (int i = 0; i < riderCount; i++)
		{
			if(!HasRiderModel(930+i))
			{
				yield return Download(930+i);
				loadIndex++;
			}
		}
		// The callback runs once after the loop, even when some downloads failed.
		if(m_LoadModelcb != null)
		{
			m_LoadModelcb();
		}
	}
	
	private int getRiderVersion(int riderId)
	{
		if(riderId < 930)riderId += 930;
		// The version defaults to 1. LoadFromCacheOrDownload treats a different version number as
		// a separate cache entry.
		int ver = PlayerUtils.GetInt("riderId_asset_version_"+riderId,1);
		return ver;
	}
	
	private void addRiderVersion(int riderId)
	{
		if(riderId < 930)riderId += 930;
		int ver = getRiderVersion(riderId);
		ver ++;
		PlayerUtils.Save("riderId_asset_version_"+riderId,ver);
	}
	
	IEnumerator Download(int riderId)
	{
		string assetBundleName = GetRiderAssetBundleFileName(riderId);
		// Kept in a field so CancelDownLoadPetAsset can dispose of the request in flight.
		m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + assetBundleName, getRiderVersion(riderId)); 
		yield return m_PetAssetFromWWW;
		if(m_PetAssetFromWWW != null && string.IsNullOrEmpty(m_PetAssetFromWWW.error))
		{
			if(riderId < 930)riderId += 930;
			if(!riderModels.ContainsKey(riderId))
			{
				riderModels.Add(riderId,null);
			}
			riderModels[riderId] = m_PetAssetFromWWW.assetBundle.Load("Driver_"+(riderId+1-930)) as GameObject;
			Resources.UnloadUnusedAssets();
			// Listeners receive the 930-based id of the model that is now in the table.
			mDownloadEvent.riderId = riderId;
			GameEventDispatcher.dispatcherEvent("OnRiderModelDownloadedEvent", mDownloadEvent);
		}
		else
		{
			if (PaymentManager.instance.paymentSdk.isHaveInternet)
			{
				// Raising the stored version makes the next attempt skip the cached entry for this
				// URL. The raise is skipped when the payment SDK reports no internet.
				addRiderVersion(riderId);
			}
			Debug.Log("LoadFromCache ----->"+m_ServerURL + GetRiderAssetBundleFileName(riderId) +" Error. "+m_PetAssetFromWWW.error);
		}
	}
	
	public void CancelDownLoadPetAsset()
	{
		if (m_PetAssetFromWWW != null)
			m_PetAssetFromWWW.Dispose();
		if (coroutineId == 1)
		{
			StopCoroutine("LoadRiderAsset");
			coroutineId = 0;
		}
		else if (coroutineId == 2)
		{
			// StopCoroutine with a name stops only coroutines started with that same name, which
			// is how InitAllPetPrefabs starts DownLoadAllRider.
			StopCoroutine("DownLoadAllRider");
			coroutineId = 0;
		}
	}
	
	CallBack_Void m_LoadModelcb;
	public void InitAllPetPrefabs(CallBack_Void callBack)
	{
		m_LoadModelcb = callBack;
		StartCoroutine("DownLoadAllRider");
	}
	
	private int loadIndex = 0;
	public int GetLoadIndex()
	{
		return loadIndex;
	}
	
	public bool IsAllPetLoaded()
	{
		for (int i = 0; i < riderCount; i++)
		{
			if (!HasRiderModel(930+i))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Ids below 930 are shifted up, so 2 and 932 check the same slot.
	/// </summary>
	public bool HasRiderModel(int riderId)
	{
		if(riderId < 930)riderId += 930;
		return riderModels.ContainsKey(riderId) && riderModels[riderId] != null;
	}
	
	public RiderModelItem loadRiderModel(int riderId)
	{
		RiderModelItem item = new RiderModelItem();
		if(riderId < 930)riderId += 930;
		try
		{
			if(HasRiderModel(riderId))
			{
				item.isPrefab = true;
				GameObject riderModel = null;
				GameObject driverContainer = null;
				// The stored model is copied into a fresh copy of the container and renamed
				// Driver, so each call returns a new object tree.
				riderModel = Instantiate(riderModels[riderId] ) as GameObject;
				driverContainer = Instantiate(mRiderPrefab) as GameObject;	
				riderModel.transform.parent = driverContainer.transform;
				riderModel.name = "Driver";
				riderModel.transform.localPosition = Vector3.zero * 0.8f;
				item.prefab = driverContainer;

				int itemLevel = ItemManager.instance.GetItem(riderId).Level;
				
				// Receivers on the container get the zero-based index and the rider item's level.
				// DontRequireReceiver lets a container without these methods pass.
				driverContainer.SendMessage("Init",riderId - 930,SendMessageOptions.DontRequireReceiver);
				driverContainer.SendMessage("UpdateSkin",itemLevel,SendMessageOptions.DontRequireReceiver);
			}
			else//未下载艺术资源则使用默认模型
			{
				item.isPrefab = false;
				GameObject model = null;
				// A DefaultDriver instance is bound to the 930-based id in place of the missing
				// model.
				model = (GameObject)Instantiate(Resources.Load(PET_DEFAULT_MODEL_PATH + "DefaultDriver", typeof(GameObject)) as GameObject);
				item.defaultObj = model.GetComponent<DefaultRiderModel>();
				item.defaultObj.BindPet(riderId);
			}
		}
		catch(System.Exception e)
		{
			
		}
		return item;
	}
}
/// <summary>
/// Result of loadRiderModel: prefab is set when isPrefab is true, and defaultObj otherwise.
/// </summary>
public class RiderModelItem
{
	public DefaultRiderModel defaultObj;
	public GameObject prefab;
	public bool isPrefab = false;
}
