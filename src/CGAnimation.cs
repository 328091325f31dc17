/*
 * Runs the opening cutscene. StartCG spawns a prop parented to the player and a copy of EnemyTemp,
 * then calls OverCG straight away. OverCG switches to camera 2, sets the humans and the enemy
 * follower to the game state, starts the game and disables this component. While the component is
 * enabled, Update advances time, plays the shark sound once, moves camera 2 toward MianCameraPos
 * and lets the E key skip to OverCG. cameraOpen is a timed camera switch that can end in BejinGame
 * too.
 */
using UnityEngine;
using System.Collections;
using System;

public class CGAnimation : MonoBehaviour
{
    public ShipsControl shipsControl;
    public RowingBoatControl rowing_BoatControl;
    public GameControl rowing_Control;
    public Transform Boat;
    public GameObject Player, PlayerProp;
    public GameObject EnemyTemp, EnemyTempPos, EnemyMian;
    private bool checkShark = false;
    public float time;
    private float speed_Move = 15;
    public float MinDis = 1;
    public RoadLine FirstPlace_RoadLine;
    private bool CGover;
    private Vector3 TargetPos;
	private Vector3 normalDirection;
    private float dis;
    private Quaternion RotTemp;
    public int ScenePoint;
    public Camera[] Cameras;
    public Transform MianCameraPos;
    public Transform SkyBoxCamera;

    [Serializable]
    public class allScriptState
    {
        public Healthy healthy;
       public HumansAnims[] humansAnims;
       public EnemyFollow enemyFollow;
       public CameraFollowSc cameraFollow;
      
    }

    public allScriptState AllScriptState;
    public void StartCG()
    {
        checkShark = true;
        Player = shipsControl.gameObject;
        // From here the field holds the spawned clone, not the prefab, and OverCG or cameraOpen
        // destroys that clone.
        PlayerProp = (GameObject)Instantiate(PlayerProp, Player.transform.position, Player.transform.rotation);
        EnemyTemp = (GameObject)Instantiate(EnemyTemp, EnemyTempPos.transform.position, EnemyTempPos.transform.rotation);
        if (PlayerProp) PlayerProp.transform.parent = Player.transform;
        speed_Move = rowing_BoatControl.Speed_Move;
        // The cutscene ends immediately, so BejinGame runs and this component disables itself
        // within this call.
        OverCG();
    }

    void CheckSharkAnim()
    {
        // checkShark limits this to one sound per StartCG, and it fires once the Start clip's
        // normalized time reaches 0.8.
        if (checkShark && EnemyTemp.animation.IsPlaying("Start") && EnemyTemp.animation["Start"].normalizedTime >= 0.8f)
        {
            checkShark = false;
            if (MusicManager.instance != null)
                MusicManager.instance.PlaySharkOutoffWater();
        }
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        CheckSharkAnim();
        if (!CGover) CameraAnim();
        if (Input.GetKeyDown(KeyCode.E)) OverCG();
    }

    IEnumerator cameraOpen(float t, int id)
    {
        yield return new WaitForSeconds(t);
        // Every camera is switched off first, so only Cameras[id] renders afterwards.
        for (int i = 0; i < Cameras.Length; i++) Cameras[i].enabled = false;
        Cameras[id].enabled = true;

        if (id == 1)
        {
            yield return new WaitForSeconds(0.2f);
            // WaitForSeconds counts scaled time, so the 0.4 s wait at a 0.2 time scale lasts about
            // 2 real seconds of slow motion.
            Time.timeScale = 0.2f;
            yield return new WaitForSeconds(0.4f);
            Time.timeScale = 1;
            if(PlayerProp.gameObject!=null)Destroy(PlayerProp.gameObject);
            this.BejinGame();
        }


        if (id == 2)
        {
            // Starts the EnemyClose coroutine by name on the shared CameraFollowSc instance.
            CameraFollowSc.self.StartCoroutine("EnemyClose");
            yield return new WaitForSeconds(3);
        }
        // Re-parents the skybox camera to the camera that is now enabled.
        if (SkyBoxCamera) this.SkyBoxSet();
    }

    void CameraAnim()
    {
        // The lerp factor grows with time past 10. At time 10.5 with deltaTime 0.02 it is
        // 0.02*0.5*4 = 0.04, so the approach speeds up. Lerp clamps factors above 1 to the target.
        if (Cameras[2].enabled && time >= 10)
            Cameras[2].transform.position = Vector3.Lerp(Cameras[2].transform.position, MianCameraPos.position, Time.deltaTime*(time-10)*4);
    }


    void SkyBoxSet()
    {
        // If several cameras are enabled, the last one in the array ends up owning the skybox
        // camera.
        for (int i = 0; i < Cameras.Length; i++)
        {
            if (Cameras[i].enabled && SkyBoxCamera)
            {
                SkyBoxCamera.parent = Cameras[i].transform;
                SkyBoxCamera.localPosition = Vector3.zero;
                SkyBoxCamera.localRotation = Quaternion.identity;
            }
        }
    }


    void BejinGame()
    {      
        
        // Null entries in humansAnims are skipped.
        foreach (var go in AllScriptState.humansAnims)
        {
            if(go!=null)
            go.HumansState = humansState.Game;
        }
       
        AllScriptState.enemyFollow.EnemyState = humansState.Game;
       
        // The spawned enemy copy is removed after a one-second delay.
        Destroy(EnemyTemp,1);
        GameControl.instance.StartGame();

    }

    public void OverCG()
    {
        time = 8;
        // Restores normal time scale in case a cameraOpen slow-motion step was cut short.
        Time.timeScale = 1;
        this.BejinGame();
        // Stops any pending cameraOpen sequence so it cannot switch cameras or call BejinGame
        // again.
        StopAllCoroutines();
        Cameras[0].enabled = false;
        Cameras[1].enabled = false;
        Cameras[2].enabled = true;
        if(PlayerProp.gameObject!=null)Destroy(PlayerProp.gameObject);
        if (SkyBoxCamera) this.SkyBoxSet();
        // Disabling stops Update, so the E-key skip and CameraAnim no longer run.
        this.enabled = false;
    }


}
