/*
 * Opens a download panel for a role, rider or pet model and reports one outcome to the caller. The
 * role and rider entry points answer at once if the model is already there (true) or there is no
 * network (false). Otherwise they open the panel through Open and start the manager's load
 * coroutine by name. Update then polls the subclass's WWW each frame to fill the bar, finishing
 * with true once HasModel holds or with false on a WWW error. Closing the panel finishes with
 * false.
 */
using System;
using UnityEngine;

/// <summary>
/// Download panel shared by the role, rider and pet model downloads: shows the bundle progress and
/// answers once the model is present (true) or the download failed (false).
/// </summary>
public abstract class ModelDownloadUI : MonoBehaviour
{
    public UISprite loadingProgress;
    protected int modelId;
    Action<bool> onResult;

    protected abstract string PanelName();
    protected abstract bool HasModel();
    protected abstract WWW Loading();

    protected static T Open<T>(string name, int id, Action<bool> cb, int depth) where T : ModelDownloadUI
    {
        // A negative depth puts the panel 500 above the current top panel, so a top panel at 1000
        // gives 1500. Zero or more is used as given.
        UIManager.instance.ShowPanel(name, depth < 0 ? UIManager.instance.GetTopPanelZ() + 500 : depth);
        T ui = UIManager.instance.GetPanel(name).GetComponent<T>();
        ui.modelId = id;
        ui.onResult = cb;
        return ui;
    }

    protected static bool CheckNet(Action<bool> cb)
    {
        // When offline, this answers false to the callback itself, so callers only need to return.
        if (PaymentManager.instance.paymentSdk.isHaveInternet) return true;
        UIManager.instance.showAlertTip("网络异常，请检查网络");
        if (cb != null) cb(false);
        return false;
    }

    void Update()
    {
        WWW www = Loading();
        if (loadingProgress != null) loadingProgress.fillAmount = www == null ? 0 : www.progress;
        // HasModel is checked first, so a model that is present counts as success even if the WWW
        // also reports an error.
        if (HasModel()) Finish(true);
        else if (www != null && !string.IsNullOrEmpty(www.error)) Finish(false);
    }

    void Finish(bool result)
    {
        UIManager.instance.HidePanel(PanelName(), false);
        // The callback is cleared before it runs, so any later Finish, from another Update or from
        // OnClose, does not answer again.
        Action<bool> cb = onResult;
        onResult = null;
        if (cb != null) cb(result);
    }

    public void OnClose()
    {
        Finish(false);
    }
}

public class DownRoleModelUI : ModelDownloadUI
{
    public const string Name = "DownRoleModelUI";

    public static void DownloadRole(int roleId, Action<bool> cb = null)
    {
        if (RoleModelManager.Instance.HasRoleModel(roleId)) { if (cb != null) cb(true); return; }
        if (!CheckNet(cb)) return;
        // The panel is opened before the coroutine starts, so its Update is polling from the first
        // frame of the download.
        Open<DownRoleModelUI>(Name, roleId, cb, -1);
        RoleModelManager.Instance.StartCoroutine("LoadRoleAsset", roleId);
    }

    protected override string PanelName() { return Name; }
    protected override bool HasModel() { return RoleModelManager.Instance.HasRoleModel(modelId); }
    protected override WWW Loading() { return RoleModelManager.Instance.m_PetAssetFromWWW; }
}

public class DownRiderModelUI : ModelDownloadUI
{
    public const string Name = "DownRiderModelUI";

    public static void DownloadRider(int riderId, int layer, Action<bool> cb, int depth = -1)
    {
        if (RiderModelManager.Instance.HasRiderModel(riderId)) { if (cb != null) cb(true); return; }
        if (!CheckNet(cb)) return;
        NGUITools.SetLayer(Open<DownRiderModelUI>(Name, riderId, cb, depth).gameObject, layer);
        RiderModelManager.Instance.StartCoroutine("LoadRiderAsset", riderId);
    }

    protected override string PanelName() { return Name; }
    protected override bool HasModel() { return RiderModelManager.Instance.HasRiderModel(modelId); }
    protected override WWW Loading() { return RiderModelManager.Instance.m_PetAssetFromWWW; }
}

/// <summary>Progress of a pet model download that the caller starts (coroutine "LoadPetAsset").</summary>
public class LoadingPetAssetUI : ModelDownloadUI
{
    public const string Name = "LoadingPetAssetUI";

    public static void Show(int petId, int layer, Action<bool> cb, int depth = -1)
    {
        NGUITools.SetLayer(Open<LoadingPetAssetUI>(Name, petId, cb, depth).gameObject, layer);
    }

    protected override string PanelName() { return Name; }
    protected override bool HasModel() { return PetModelManager.SharedPetModelManager().HasPetModel(modelId); }
    protected override WWW Loading() { return PetModelManager.SharedPetModelManager().m_PetAssetFromWWW; }
}
