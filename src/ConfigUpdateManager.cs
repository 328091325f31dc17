using UnityEngine;

/// <summary>
/// Remote config update. Configs come only from Resources here, so nothing creates an instance and
/// Initialize just reloads nothing.
/// </summary>
public class ConfigUpdateManager : MonoBehaviour {
    public static ConfigUpdateManager instance;

    void Awake() {
        instance = this;
    }

    public void Initialize() {
        Debug.Log("ConfigUpdateManager: no remote config source");
    }
}
