/*
 * Plays background music and sound effects through three AudioSources added to its own GameObject,
 * reached through a lazily resolved singleton. init must run first because it creates the sources.
 * After that, startGame loops the BGM clip, pauseBGM and resumeBGM pause and restart it, and
 * playSound picks a clip for each ShooterSoundType. When isPlayMusic is false, all four playback
 * methods return without doing anything.
 */
using UnityEngine;

public class ShooterMusicManager : MonoBehaviour
{
    public AudioClip bullet;
    public AudioClip bomb;
    public AudioClip bombBomb;
    public AudioClip hit;
    public AudioClip getProp;
    public AudioClip getCoin;
    public AudioClip bombWarning;
    public AudioClip BGM;

    AudioSource audioSourceBGM;
    AudioSource audioSource;
    AudioSource audioOther;

    /// <summary>
    /// 是否播放音乐
    /// </summary>
    public bool isPlayMusic = true;

    static ShooterMusicManager _instance;

    /// <summary>
    /// Each source is added only when it is missing, so a repeated init reuses the existing sources
    /// and just stops them.
    /// </summary>
    public void init()
    {
        //播放背景音乐的音源
        if (audioSourceBGM == null)
            audioSourceBGM = gameObject.AddComponent<AudioSource>();

        //播放音效的音源
        if (audioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();

        //播放其它音效的音源
        if (audioOther == null)
            audioOther = gameObject.AddComponent<AudioSource>();

        //停止播放
        audioSourceBGM.Stop();
        audioSource.Stop();
        audioOther.Stop();


        // PlayOneShot below scales this by a further 0.5, so explosions play at 0.25 of the clip
        // level.
        audioSource.volume = 0.5f;


    }


    public void startGame()
    {
        if (!isPlayMusic)
            return;
        //播放游戏背景音乐
        if (audioSourceBGM != null)
        {
            audioSourceBGM.clip = BGM;
            audioSourceBGM.loop = true;
            audioSourceBGM.Play();
        }
    }

    public void pauseBGM()
    {
        if (!isPlayMusic)
            return;
        // There is no null check here, so this relies on init having already created the BGM
        // source.
        audioSourceBGM.Pause();
    }

    public void resumeBGM()
    {
        // Resuming reassigns the clip and loop flag and calls Play again.
        startGame();
    }

    //播放音效
    public void playSound(ShooterSoundType soundType)
    {
        if (!isPlayMusic)
            return;
        // Every case needs this source to exist, even the cases that do not play through it.
        if (audioSource != null)
        {
            switch (soundType)
            {
                case ShooterSoundType.爆炸声音:
                    // Skipped while the shared effect source is playing, so overlapping explosions
                    // drop the new sound instead of stacking.
                    if (!audioSource.isPlaying)
                        audioSource.PlayOneShot(bomb, 0.5f);
                    break;

                case ShooterSoundType.炸弹爆炸:
                    if (!audioSource.isPlaying)
                        audioSource.PlayOneShot(bombBomb, 0.5f);
                    break;


                case ShooterSoundType.被攻击:
                    // PlayClipAtPoint plays at the world origin on its own source, so these clips
                    // bypass the isPlaying check and the volume set in init.
                    AudioSource.PlayClipAtPoint(hit, Vector3.zero);
                    break;

                case ShooterSoundType.拾取道具:
                    AudioSource.PlayClipAtPoint(getProp, Vector3.zero);
                    break;

                case ShooterSoundType.子弹声音:
                    AudioSource.PlayClipAtPoint(bullet, Vector3.zero);
                    break;
                case ShooterSoundType.拾取金币:
                    AudioSource.PlayClipAtPoint(getCoin, Vector3.zero);
                    break;
                case ShooterSoundType.炸弹警示:
                    AudioSource.PlayClipAtPoint(bombWarning, Vector3.zero);
                    break;
                

                default:
                    break;
            }
        }
    }

    public static ShooterMusicManager instance
    {
        get
        {
            if (_instance == null)
            {
                ShooterMusicManager insta = FindObjectOfType<ShooterMusicManager>();
                if (insta != null)
                    _instance = insta;
                else
                {
                    System.Type type = System.Type.GetType(typeof(ShooterMusicManager).FullName);
                    _instance = ManagerGeneral.addNewManager(type) as ShooterMusicManager;
                }
            }
            return _instance;
        }
    }
}
