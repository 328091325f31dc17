/*
 * Spins an object and sets its height each frame while it is visible, and collects it on any
 * trigger contact. Init stores the local position that the height formula in Update builds on;
 * OnBecameVisible and OnBecameInvisible toggle the component so Update runs only while a camera
 * renders it. GetCurve is an editor command that rebuilds WaterClip.
 */
using UnityEngine;

public class TresureBox : MonoBehaviour
{
    private Transform Self;
    private Vector3 TempPos;
    private float SpeedTemp = 0;
    public AnimationCurve WaterClip;
    public float Speed = 200;
    bool damping = false;
    float h;
    private bool startMagnet;
    private bool canBeMagnet;

    void Awake()
    {
        Self = transform;
    }

    public void Init()
    {
        Self = transform;
        TempPos = Self.localPosition;
    }

    void Update()
    {
        Self.Rotate(Self.forward * Time.deltaTime * Speed, Space.World);
        // Height is WaterClip evaluated at time plus world x and z, scaled by 0.3, plus h and the
        // stored base y; local x and z are kept.
        Self.localPosition = new Vector3(Self.localPosition.x, WaterClip.Evaluate(Time.time + (Self.position.z + Self.position.x)) * 0.3f + h + TempPos.y, Self.localPosition.z);
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnBecameInvisible()
    {
        this.enabled = false;
    }

    Keyframe[] ks;
    [ContextMenu("GetCurve")]
    private void GetCurve()
    {
        // Keys at times 0, 0.25, 0.5, 0.75 and 1 with values 0, 0.5, about 0, -0.5 and about 0;
        // removing index 2 leaves four keys.
        ks = new Keyframe[5];
        for (int i = 0; i < ks.Length; i++)
        {
            ks[i] = new Keyframe(i * 0.25f, Mathf.Sin(Mathf.PI / 2 * i) * 0.5f);
        }
        WaterClip = new AnimationCurve(ks);
        WaterClip.preWrapMode = WrapMode.ClampForever;
        WaterClip.postWrapMode = WrapMode.ClampForever;

        WaterClip.RemoveKey(2);
    }

    public Vector3 startUpPos;

    void OnTriggerEnter(Collider player)
    {
        // No tag is checked, so any collider entering counts the box, plays the panel animation,
        // deactivates the object and adds 100 to the run score.
        ItemDropMgr.AddBox();
        if (UIManager.instance != null) UIManager.instance.CallPanelFunction("BearGameRunPanel", "PlayBoxAni", null);
        gameObject.SetActiveRecursively(false);

        DynamicData.RunScore += 100;
    }
}
