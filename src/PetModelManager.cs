using UnityEngine;
using System.Collections;

/// <summary>
/// Pet models, as RiderModelManager does for riders: local prefabs "Pets/Model/Pet_<n>", then bundles
/// "K_Resource_Pet_<n>.unity3d" from the pet config's server, cached per version. A pet without a
/// model gets the default model bound to it.
/// </summary>
public class PetModelManager : MonoBehaviour
{
    public const string Pet_PREFAB_PATH = "Pets/Prefab/";
    public const string Model_PATH = "Pets/Model/";
    const string PET_DEFAULT_MODEL_PATH = "Pets/default/";

    public WWW m_PetAssetFromWWW;
    /// <summary>Models by pet item id (null: not loaded).</summary>
    public GameObject[] m_PetModels = new GameObject[PetManager.FIRST_PET_ID];

    static PetModelManager instance;
    GameObject mPetPrefab;
    string m_ServerURL = "";
    int petCount;
    int loadIndex;
    OnPetModelDownloadedEvent mDownloadEvent = new OnPetModelDownloadedEvent(-1);

    public static PetModelManager SharedPetModelManager()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("PetModelManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PetModelManager>();
            instance.Initialize();
        }
        return instance;
    }

    void Initialize()
    {
        PetManager petManager = PetManager.SharedPetManager();
        m_ServerURL = petManager.m_PetConfigs.mServerURL ?? "";
        if (!m_ServerURL.EndsWith("/")) m_ServerURL += "/";
        petCount = petManager.PetCount;
        m_PetModels = new GameObject[PetManager.FIRST_PET_ID + petCount];
        mPetPrefab = Resources.Load(Pet_PREFAB_PATH + "PetPrefab") as GameObject;
        for (int i = 0; i < petCount; i++)
        {
            m_PetModels[PetManager.FIRST_PET_ID + i] = Resources.Load(Model_PATH + "Pet_" + (i + 1), typeof(GameObject)) as GameObject;
        }
    }

    public bool HasPetModel(int petId)
    {
        petId = PetManager.ToPetId(petId);
        return petId < m_PetModels.Length && m_PetModels[petId] != null;
    }

    public int GetLoadIndex()
    {
        return loadIndex;
    }

    int GetPetVersion(int petId)
    {
        return PlayerUtils.GetInt("petId_asset_version_" + PetManager.ToPetId(petId), 1);
    }

    /// <summary>Downloads one pet's bundle; started by name by the pet screens.</summary>
    IEnumerator LoadPetAsset(int petId)
    {
        petId = PetManager.ToPetId(petId);
        int index = petId - PetManager.FIRST_PET_ID;
        m_PetAssetFromWWW = WWW.LoadFromCacheOrDownload(m_ServerURL + "K_Resource_Pet_" + (index + 1) + ".unity3d", GetPetVersion(petId));
        yield return m_PetAssetFromWWW;
        if (string.IsNullOrEmpty(m_PetAssetFromWWW.error) && petId < m_PetModels.Length)
        {
            m_PetModels[petId] = m_PetAssetFromWWW.assetBundle.Load("Pet_" + (index + 1)) as GameObject;
            loadIndex++;
            mDownloadEvent.petId = petId;
            GameEventDispatcher.dispatcherEvent(OnPetModelDownloadedEvent.EVT_TAG, mDownloadEvent);
        }
        else if (PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            // A failed download with a connection asks for a fresh cache entry next time.
            PlayerUtils.Save("petId_asset_version_" + petId, GetPetVersion(petId) + 1);
        }
    }

    /// <summary>The pet's model in a container, or its default model (isGame picks the run one).</summary>
    public PetModelItem loadPetModel(int petId, bool isGame = true)
    {
        PetModelItem item = new PetModelItem();
        petId = PetManager.ToPetId(petId);
        if (HasPetModel(petId))
        {
            item.isPrefab = true;
            GameObject model = Instantiate(m_PetModels[petId]) as GameObject;
            GameObject container = mPetPrefab != null ? Instantiate(mPetPrefab) as GameObject : new GameObject("PetPrefab");
            model.transform.parent = container.transform;
            model.name = "Pet";
            model.transform.localPosition = Vector3.zero;
            item.prefab = container;
            container.SendMessage("Init", petId - PetManager.FIRST_PET_ID, SendMessageOptions.DontRequireReceiver);
            container.SendMessage("UpdateSkin", ItemManager.instance.GetItem(petId).Level, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            item.isPrefab = false;
            GameObject model = Instantiate(Resources.Load(PET_DEFAULT_MODEL_PATH + (isGame ? "DefaultPetGame" : "DefaultPetUI"), typeof(GameObject))) as GameObject;
            item.defaultObj = model.GetComponent<BasicDefaultPetModel>();
            item.defaultObj.BindPet(petId);
        }
        return item;
    }

    /// <summary>The menu form of loadPetModel: the default model is the UI one.</summary>
    public PetModelItem loadPetModel2(int petId, bool isGame = false)
    {
        return loadPetModel(petId, isGame);
    }

    /// <summary>A menu model of the pet showing its evolution stage.</summary>
    public GameObject GetUIPetModel(int petId)
    {
        PetModelItem item = loadPetModel2(petId);
        GameObject go = item.isPrefab ? item.prefab : item.defaultObj.gameObject;
        PetModelCtrl ctrl = go.GetComponent<PetModelCtrl>();
        if (ctrl == null) ctrl = go.AddComponent<PetModelCtrl>();
        ctrl.SetLevel(PetManager.SharedPetManager().GetPetAttribute(petId).m_EvoLevel);
        return go;
    }
}

public class PetModelItem
{
    public BasicDefaultPetModel defaultObj;
    public GameObject prefab;
    public bool isPrefab;
}
