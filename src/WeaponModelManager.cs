/*
 * Singleton that builds display models for weapons. Initialize starts InitModels, which must
 * finish before any model is available. InitModels loads the shared wrapper prefab and tries a
 * local model for each weapon; for weapons still without one, it loads an asset bundle only if
 * that bundle is already cached. LoadModel then either clones the stored model inside a copy of
 * the wrapper prefab or falls back to a default model bound to the weapon id, and returns the
 * result in a WeaponModelItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

public class WeaponModelManager : MonoBehaviour {

    public static WeaponModelManager instance;

    /// <summary>
    /// Entries can hold null for weapons whose load failed, so HasModel checks the value as well as
    /// the key.
    /// </summary>
    Dictionary<int, GameObject> weaponModels = new Dictionary<int, GameObject>();
	GameObject weaponPrefab = null;
    private string m_ServerURL = "http://center.example/u3d/232/";
    public string ModelPath = "Weapons/model/";
	public string PrefabPath = "Weapons/prefab/";
    public string defaultPath = "Weapons/default/";

    // 生命周期
    void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
		// 加载武器模型
        //加载资源
        if (!m_ServerURL.EndsWith("/"))
            m_ServerURL += "/";

        StartCoroutine(InitModels());
    }

    public bool HasModel(int weaponId)
    {
        return weaponModels.ContainsKey(weaponId) && weaponModels[weaponId] != null;
    }

    public WeaponModelItem LoadModel(int weaponId, bool isGame)
    {
        WeaponModelItem item = new WeaponModelItem();
		// Any exception is caught and the item is still returned, with rlModel possibly null.
		try{
			if(HasModel(weaponId))
			{
				item.isPrefab =true;
				GameObject go = null;
				GameObject rlModel = null;
				go = Instantiate(weaponModels[weaponId]) as GameObject;
                rlModel = Instantiate(weaponPrefab) as GameObject;
                go.transform.parent = rlModel.transform;
                go.name = "WeaponModel";
				go.transform.localPosition = Vector3.zero * 0.8f;
				item.rlModel = rlModel;
	
				int level = ItemManager.instance.GetItem(weaponId).Level;
				// The wrapper receives an Init message; no receiver is required.
				rlModel.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				item.isPrefab = false;
				GameObject go = null;
				go = Instantiate(Resources.Load(defaultPath + "DefaultWeapon", typeof(GameObject)) as GameObject) as GameObject;
				UIDefaultWeaponModel script = go.GetComponent<UIDefaultWeaponModel>();
				script.BindWeapon(weaponId);
				
				item.rlModel = go;
			}
		}catch(Exception)
		{
		}
        return item;
    }

    IEnumerator InitModels()
    {
        int count = WeaponManager.instance.WeaponCount;
        
        // 初始化本地模型
		weaponPrefab = Resources.Load(PrefabPath + "WeaponPrefab") as GameObject;
        for (int i = 0; i < count; i++)
        {
			try{
            	int weaponId = (int)ItemID.金甲喷火枪 + i; //武器
            	// Local model files are numbered from 1, so the weapon at index 0 loads Weapon_1.
            	GameObject rlModel = Resources.Load((ModelPath + "Weapon_" + (i + 1)), typeof(GameObject)) as GameObject;
            	weaponModels[weaponId] = rlModel;
            	if (rlModel == null)
				{
                	Log.e("武器-" + (i + 1) + "没有本地模型");
				}
			}catch(Exception){
				Debug.Log("加载错误");
			}
        }

        for (int i = 0; i < count; i++)
        {
        	int weaponId = (int)ItemID.金甲喷火枪 + i; //武器
        	string assetBundleFileName = m_ServerURL + GetAssetBundleFileName(weaponId);
        	// Only bundles already cached for the stored version are loaded; uncached bundles are
        	// not downloaded here.
        	if(!HasModel(weaponId) && Caching.IsVersionCached(assetBundleFileName, GetModelVersion(weaponId)))
        	{
            	WWW _www = WWW.LoadFromCacheOrDownload(assetBundleFileName, GetModelVersion(weaponId));
            	yield return _www;
            	if (string.IsNullOrEmpty(_www.error))
            	{
                	// The bundle asset number is weaponId + 1 - 100; for example, weaponId 105
                	// loads Weapon_6.
                	int roleid = weaponId + 1 - 100;
                	weaponModels[weaponId] = _www.assetBundle.Load("Weapon_" + roleid) as GameObject;
            	}
            	else
            	{
	                Debug.Log("LoadFromCache ----->" + assetBundleFileName + " Error. " + _www.error);
	            }
        	}
        }
        // 清除资源
        Resources.UnloadUnusedAssets();
    }
		
	/// <summary>
	/// Ids of 100 and up are shifted down by 100 before numbering from 1, so both 105 and 5 give
	/// Role_6.unity3d.
	/// </summary>
	private string GetAssetBundleFileName(int roleId)
	{
	    if(roleId >= 100)
	        roleId = roleId - 100;
		return "Role_" + (roleId + 1) + ".unity3d";
    }
	
	/// <summary>
	/// The cache version defaults to 1 per id; a higher saved version makes the cache check miss
	/// the old bundle.
	/// </summary>
	private int GetModelVersion(int roleId)
	{
	    int modelVersion = PlayerUtils.GetInt("roleModelCacheVersion_" + roleId, 1);
	
	    return modelVersion;
    }

    private void AddRoleModelVersion(int roleId)
    {
        // 模型版本加1
        int modelVersion = GetModelVersion(roleId);
        PlayerUtils.Save("roleModelCacheVersion_" + roleId, modelVersion + 1);
	}
}

/// <summary>
/// The result of LoadModel: the created root object, and whether it came from a stored model (true)
/// or the default model (false).
/// </summary>
public class WeaponModelItem
{
	public GameObject rlModel; 
	public bool isPrefab;
}
