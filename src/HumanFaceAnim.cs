/*
 * Swaps facial eye and mouth IDs on a HumanFace in step with legacy Animation clips, using PlayID
 * as a state. In state 1 idle_01 plays with the idle face. In state 2 idle_02 plays and the face
 * comes from configs by clip frame. In state 3 Hello plays. OnEnable starts in state 2 and
 * PlayHello selects state 3. Hello finishing or idle_02 reaching its end returns to state 1.
 * DeActive restores the idle face and disables the component. Start must run first because it
 * caches the Animation and applies the clip speeds and wrap modes.
 */
using UnityEngine;

public class HumanFaceAnim : MonoBehaviour
{

    public int IdleEyeID = 0;
    public int IdleMouthID = 1;
    public AnimationClip Hello;
    void OnEnable()
    {
        PlayID = 2;
    }
    public animValue Hello_value;
    public AnimationClip idle_01;
    public animValue idle_01_value;
    public AnimationClip idle_02;
    public animValue idle_02_value;
    public int PlayID;
    Animation Self;
    HumanFace huamnFace;

    void Start()
    {

        Self = animation;

        huamnFace = gameObject.GetComponent<HumanFace>();

        Self[Hello.name].speed = Hello_value.speed;
        Self[idle_01.name].speed = idle_01_value.speed;

        Self[idle_01.name].wrapMode = idle_01_value.wrapMode;
        Self[idle_02.name].speed = idle_02_value.speed;
        Self[idle_02.name].wrapMode = idle_02_value.wrapMode;


    }

    public void DeActive()
    {
        huamnFace = gameObject.GetComponent<HumanFace>();
        huamnFace.EyeID = IdleEyeID;
        huamnFace.MouthID = IdleMouthID;
        enabled = false;
    }

    public void PlayHello()
    {
        PlayID = 3;
    }

    int frame;
    public int totalFrame;
    /// <summary>
    /// Maps an inclusive frame range of idle_02 to the eye and mouth IDs shown during it.
    /// </summary>
    [System.Serializable]
    public class FaceAnimConfig
    {
        public int startFrame;
        public int endFrame;
        public int eyeID;
        public int mouseID;

    }

    public FaceAnimConfig[] configs;



    void Update()
    {


        // This check runs before the branches, so a finished Hello moves the object to state 1 in
        // the same frame.
        if (Self[Hello.name].normalizedTime >= 1)
        {
            PlayID = 1;
        }


        if (PlayID == 1)
        {


            Self.CrossFade(idle_01.name, 0.3f);

            // The switch to state 2 happens only when a frame falls within 0.01 s after a multiple
            // of 8 s, for example at Time.time 16.005.
            if (Time.time % 8 <= 0.01f)
                PlayID = 2;


            huamnFace.EyeID = IdleEyeID;
            huamnFace.MouthID = IdleMouthID;
            frame = 0;
        }
        else if (PlayID == 2)
        {

            Self.CrossFade(idle_02.name, 0.3f);
            // For example, normalizedTime 0.5 with totalFrame 40 and configs[0].startFrame 10
            // gives frame 30.
            frame = Mathf.FloorToInt(animation[idle_02.name].normalizedTime * totalFrame) + configs[0].startFrame;

            int temp = GetConfigID(frame);

            huamnFace.EyeID = configs[temp].eyeID;
            huamnFace.MouthID = configs[temp].mouseID;

        }
        else if (PlayID == 3)
        {
            Self.Play(Hello.name);
            huamnFace.EyeID = IdleEyeID;
            huamnFace.MouthID = IdleMouthID;
        }

        if (Self[idle_02.name].normalizedTime >= 1)
            PlayID = 1;
    }



    /// <summary>
    /// Returns the first config whose inclusive range holds frame, so the earliest of any
    /// overlapping ranges wins, and index 0 is returned when none matches.
    /// </summary>
    int GetConfigID(int frame)
    {

        for (int i = 0; i < configs.Length; i++)
        {
            if (frame >= configs[i].startFrame && frame <= configs[i].endFrame)
            {
                return i;
            }

        }

        return 0;//默认
    }




}
