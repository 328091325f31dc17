using UnityEngine;

/// <summary>Boss fights of the run: Init (at the start of a run) clears the boss state; bosses
/// (BossCtrl) register while alive.</summary>
public class BossManager : MonoBehaviour
{
    public static BossManager instance;

    [HideInInspector]
    public BossCtrl curBoss;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        if (curBoss != null)
            Destroy(curBoss.gameObject);
        curBoss = null;
    }
}
