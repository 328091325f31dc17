/*
 * Shows pet asset download progress as a fill: finished assets plus the current download's
 * fraction, divided by the pet count. Closing asks for confirmation through CancelLoadPetWarningUI
 * instead of hiding the panel.
 */
using UnityEngine;

public class LoadingAllPetAssetUI : MonoBehaviour {

    public static string Name = "LoadingPetAssetPanel";
    public UISprite loadingProgress;
    private int loadingIndex;
    private int loadingCount;
	public bool isBigger;
	public bool isSmaller;
    PetModelManager pmr;
	void OnEnable () {
        pmr = PetModelManager.SharedPetModelManager();
        loadingCount = PetManager.SharedPetManager().PetCount;
        loadingIndex = 0;
        loadingProgress.fillAmount = 0;
	}
	
	void Update () {
        loadingIndex = pmr.GetLoadIndex();
        // Example: with 10 pets, 3 done and the fourth at 0.5, the fill is (3 + 0.5) / 10 = 0.35.
        loadingProgress.fillAmount = (loadingIndex + PetModelManager.SharedPetModelManager().m_PetAssetFromWWW.progress) / loadingCount;
    }

    /// <summary>
    /// Opens the cancel warning panel at depth 1000 over this one.
    /// </summary>
    public void OnClose()
    {
		UIManager.instance.ShowPanel(CancelLoadPetWarningUI.Name, 1000);
    }
}
