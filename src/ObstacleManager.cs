/*
 * Resolves the player's trigger contacts by the tag of the other object. Obstacles and bombs cost
 * a hit with 1.5 seconds of invincibility unless a shield or shark ride is active. In that case
 * the object is broken with smoke and 50 points are added. Springboards make the boat jump, and
 * shield or magnet pickups are hidden and equipped through PowerupManager. The flags come from
 * GameControl in Start, and the run UI panel is looked up on the first break.
 */
using UnityEngine;

public class ObstacleManager : MonoBehaviour
{

    public GameObject boatCtrl;

    public CameraEffect cameraEffect;

    public GameObject shipControl;
    public static ObstacleManager instance;
    PlayerFlags playerFlags;
    public Healthy healthy;//生命值
    public GameObject SmokePrefab;//碎裂时生成烟雾
    public Transform magnetTarget;//磁铁吸引目标位置

    public GameRunUI gameRun;
    private void Awake()
    {
        instance = this;

    }
    void Start()
    {
        playerFlags = GameControl.instance.playerFlags;
    }

    GameObject hitObj;
    void OnTriggerEnter(Collider hit)
    {
        hitObj = hit.gameObject;
        if (hitObj.CompareTag("Obstacle"))
        {
            OnTriggerObstacle(hitObj);
        }
        else if (hitObj.CompareTag("Springboard"))//弹板
        {
            boatCtrl.SendMessage("Jump", "jump");
            CameraFollowSc.self.StartSpeedEffect( 1);
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Bomb_Trigger"))
        {
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Bomb"))
        {
            Debug.Log("被炸到");
            // Riding a shark protects the player just as a shield does.
            if (!playerFlags.isShield && !playerFlags.isRideShark)
             {
                // The result of HasHit is ignored, so the camera effects run even when
                // invincibility absorbed the hit.
                healthy.HasHit(1.5f);   
                CameraFollowSc.self.EnabledPingPong = true;
            }
            else
            {
                // The shield is used up only when the player is not also riding a shark.
                if (!playerFlags.isRideShark && playerFlags.isShield) PowerupManager.instance.DestroyShield();
                DisableObstacleWithSmoke(hit.gameObject);
                DynamicData.RunScore += 50;
            }
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Waterfall"))
        {
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Shield"))
        {
            //拾取道具时效果
            hitObj.SetActive(false);
            PowerupManager.instance.EquipShield();
        }
        else if (hitObj.CompareTag("Magnet"))
        {
            hitObj.SetActive(false);
            PowerupManager.instance.EquipMagnet();
        }

    }

    //障碍物收到触发
    void OnTriggerObstacle(GameObject obj)
    {
        if (!playerFlags.isShield && !playerFlags.isRideShark)
        {
            healthy.HasHit(1.5f);
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        else
        {
            if (!playerFlags.isRideShark && playerFlags.isShield) PowerupManager.instance.DestroyShield();
            DisableObstacleWithSmoke(obj);//破坏
            DynamicData.RunScore += 50;
        }
    }

    /// <summary>
    /// 破坏掉障碍物产生烟雾
    /// </summary>
    /// <param name="obstacle"></param>
    void DisableObstacleWithSmoke(GameObject obstacle)
    {
        // The panel lookup runs only until gameRun is cached.
        if (gameRun == null) gameRun = UIManager.instance.GetPanel("BearGameRunPanel").GetComponent<GameRunUI>();
        MoveObstaclesCtrl moveObs = obstacle.GetComponent<MoveObstaclesCtrl>();
        // Obstacles with MoveObstaclesCtrl show smoke at their child transform, all others at
        // their own position.
        if (moveObs!=null)
        {
            gameRun.ShowBrokenSmoke(moveObs.child.position);
        }else {
            gameRun.ShowBrokenSmoke(obstacle.transform.position);
        }
        obstacle.SetActive(false);
    }
}
