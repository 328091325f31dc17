using UnityEngine;

/// <summary>A boss on its boss road: phase-2 settings for its RobotBossCtrl, and Die.</summary>
public class BossCtrl : MonoBehaviour
{
    public int Phase2health = 10;
    public int Phase3Health = 5;
    public float Phase2MaxCD = 3f;
    public float Phase2MinCD = 1f;
    public float Phase2RecoverSpeed = 1f;
    public float Phase2Duration = 30f;
    public GameObject dieEffect;

    void Start()
    {
        if (BossManager.instance != null)
            BossManager.instance.curBoss = this;
        RobotBossCtrl robot = GetComponentInChildren<RobotBossCtrl>();
        if (robot != null)
            robot.Init(this);
    }

    /// <summary>The boss is beaten: effect, then gone; the track goes back to normal roads.</summary>
    public void Die()
    {
        if (dieEffect != null)
            Instantiate(dieEffect, transform.position, transform.rotation);
        if (BossManager.instance != null && BossManager.instance.curBoss == this)
            BossManager.instance.curBoss = null;
        if (GroundManager.instance != null && GroundManager.instance.groundType == GroundType.Boss)
            GroundManager.instance.groundType = GroundType.Normal;
        Destroy(gameObject, 1f);
    }
}

/// <summary>
/// A small robot (or missile) the boss throws: after EnableMove it flies toward the player's lane
/// (dir -1 left, 0 middle, 1 right), homing when asked; tapped it dies; on reaching the player it
/// hurts it.
/// </summary>
public class ChildRobotCtrl : MonoBehaviour
{
    [HideInInspector]
    public RobotBossCtrl robotBossCtrl;
    public float speed = 20f;
    public float laneWidth = 3f;
    public float hitDistance = 1.5f;
    public GameObject dieEffect;

    private bool moving;
    private bool homing;
    private int lane;

    public void EnableMove(int dir, bool homing)
    {
        lane = dir;
        this.homing = homing;
        moving = true;
    }

    void Update()
    {
        if (!moving || PlayerControl.Instance == null)
            return;
        Transform player = PlayerControl.Instance.trans;
        Vector3 target = homing ? player.position : player.position + player.right * (lane * laneWidth - laneWidth * PlayerControl.Instance.character.trackId);
        transform.position = Vector3.MoveTowards(transform.position, target + Vector3.up, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target + Vector3.up) < hitDistance)
        {
            moving = false;
            if (homing || lane == PlayerControl.Instance.character.trackId)
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1f));
            Die();
        }
    }

    public void Die()
    {
        moving = false;
        if (dieEffect != null)
            Instantiate(dieEffect, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
