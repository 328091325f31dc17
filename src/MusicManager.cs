/*
 * Plays the game's music and sound effects through two sources: this object's own AudioSource (the
 * audio property) and the UI manager's AudioSource, which Start borrows. The isMusic flag, read at
 * startup from the payment SDK setting and the player's mute switch, gates almost every play call.
 * The volume methods set both sources to 0 or 1. Many effects briefly lower the music through
 * FadeOffAndIn, which runs one named coroutine at a time. Pet, rider and role methods turn item
 * IDs into array indices with fixed offsets (31, 930, 100) and choose clips by ownership and
 * level. Awake must publish the static instance, and UIManager.instance must exist before Start
 * runs.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Serializable so the inspector can edit the roles field below as an array of clip arrays.
/// </summary>
[System.Serializable]
public class SelectRoleSound
{
    public AudioClip[] selectSound;
}
/// <summary>
/// Singleton sound player; other scripts reach it through MusicManager.instance.
/// </summary>
public class MusicManager : MonoBehaviour
{
	// 金币
	public AudioClip coin;
	// 目标
	public AudioClip enemy;
	// 撞障碍
	public AudioClip bomb;
    // 游戏BGM
    public AudioClip BGM;
    public AudioClip StartBGM;
    public AudioClip MenuBGM;                   //主菜单背景音乐
	public AudioClip SharkOutoffWater;                   //上鲨鱼
	public AudioClip rideShark;                         //骑上鲨鱼
	
	public AudioClip scrollLeft;                         //滑动背景左
	public AudioClip scrollRight;                        //滑动背景右
	public AudioClip scrollUp;                         //滑动背景上
	public AudioClip scrollDown;                        //滑动背景下
	public AudioClip duck;								//低头
	
    public AudioClip SpringboardStart;
    public AudioClip SpringboardEnd;
    public AudioClip Alert;
    public AudioClip startGame1;                        //开始游戏1
    public AudioClip startGame2;                        //开始游戏2
    /// <summary>
    /// hurt, fly, resurrect and die are indexed by GameDataManager.getCurrentRoleIndex(), so each
    /// needs an entry for every role index that can occur, or playback throws
    /// IndexOutOfRangeException.
    /// </summary>
    public AudioClip[] hurt;
    public AudioClip[] fly;
    public AudioClip giftBag;
    public AudioClip[] resurrect;
    public AudioClip[] die;
    public AudioClip slogan;
    /// <summary>
    /// upgrade and upgradeMax are indexed by roleId exactly as passed, with no offset removed.
    /// </summary>
    public AudioClip []upgrade;
    public AudioClip []upgradeMax;
	public AudioClip upgradePet;
    public AudioClip downloadPet;
    /// <summary>
    /// Pet arrays are indexed by pet item ID minus 31, so item 31 uses element 0.
    /// </summary>
    public AudioClip []petSelect;                       //选中音效
    public AudioClip []petIdles;                          //宠物战斗序幕
    public AudioClip []petUpgrade;                 //宠物能够升级
    public AudioClip []petNoBuy;                        //没钱购买的宠物
    public AudioClip []petNoUpgrade;                    //没钱升级的宠物
    /// <summary>
    /// Rider arrays are indexed by rider item ID minus 930, so item 930 uses element 0.
    /// </summary>
    public AudioClip []riderIdles;                          //坐骑战斗序幕
    public AudioClip []riderUpgrade; 	 				//坐骑能够升级
    public AudioClip []riderNoBuy;                    	//坐骑没钱购买的宠物
    public AudioClip []riderNoUpgrade;                    //坐骑没钱升级的宠物
    /// <summary>
    /// Indexed by roleId, with 100 subtracted when the ID is 100 or more.
    /// </summary>
    public AudioClip []roleEnter;                        //人物进场音效
    public AudioClip roleGiftClip;
    public AudioClip petGiftClip;
    public AudioClip riderGiftCliip;
    public AudioClip buttonClick;
    public AudioClip backButtonClick;
    public AudioClip gameoverClip;
    public AudioClip changePageClip;
    public AudioClip getRewardClip;
    public AudioClip enterRainbow;

    /// <summary>
    /// Assigned in Awake; if several MusicManagers wake, the last one wins.
    /// </summary>
    public static MusicManager instance;

    /// <summary>
    /// Master sound switch, checked by nearly every Play method before it touches a source.
    /// </summary>
    bool isMusic;

    public SelectRoleSound []roles;
    // 角色语音
    public AudioClip[] roles2;

    //游戏UIAduio
    AudioSource uiAduio;

    //当前BGM
    AudioClip curBGM;
    // 角色的换位音效
    public AudioClip shiftSound;
    public AudioClip slideSound;

    //结算的声音
    public AudioClip[] winResult;
    //结算的声音
    public AudioClip[] defaultResult;
    /// <summary>
    /// Indexed by the current role index.
    /// </summary>
    public AudioClip[] jumpSound;

	public AudioClip CGSound;

    //新的CG的声音
    public AudioClip NewCG_1XiongSound;
    public AudioClip NewCG_1GTQSound;
    public AudioClip GTQ_ScroffSound;

    //发言的声音
    public AudioClip[] m_TalkSounds;

    /// <summary>
    /// DontDestroyOnLoad keeps this object and its music alive across scene loads.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        uiAduio = UIManager.instance.audio;

        Initialize ();
    }

	/// <summary>
	/// Public so the settings can be read again later; it changes only volumes and starts no clip.
	/// </summary>
	public void Initialize ()
	{
		// The starting sound setting comes from the payment SDK and the player's mute switch, and
		// Start runs this once after the UI audio source has been looked up.
		isMusic = PaymentManager.instance.paymentSdk.isMusic () && !LTUIInterface.instance.IsMute;

		// 音乐开关
		if (isMusic)
			TurnVolumeOn ();
		else
			TurnVolumeOff ();

	}

    /// <summary>
    /// Runs before any Start, so other scripts' Start methods can already use instance.
    /// </summary>
    void Awake()
    {
        instance = this;

    }

	void Update()
	{

	}

	/// <summary>
	/// Flips the master switch and applies it to both sources at once.
	/// </summary>
	public void Toogle()
	{
		isMusic = !isMusic;

		if (isMusic)
			TurnVolumeOn ();
		else
		{
			// Stopping all coroutines first keeps a running fade from raising the volume back to 1
			// after the mute, and cancels pending delayed music such as PlaySlogenDelay,
			// PlayStartBGMDelay and PlayResurrectDelay.
			StopAllCoroutines ();
			TurnVolumeOff ();
		}

		// When sound comes back on with nothing playing, menu music starts; music that is already
		// playing keeps going.
		if(isMusic && !audio.isPlaying)
			PlayMenuBGM();

	}

    /// <summary>
    /// TurnOff and TurnOn change only the flag: current sounds keep playing at their volume, and
    /// only later play calls are gated.
    /// </summary>
    public void TurnOff()
    {
        isMusic = false;
    }
    
    public void TurnOn()
    {
        isMusic = true;
    }

    /// <summary>
    /// Mutes both sources without changing isMusic.
    /// </summary>
    public void TurnVolumeOff()
    {
        this.audio.volume = 0;
        this.uiAduio.volume = 0;
    }


    /// <summary>
    /// Does nothing while isMusic is false, so it cannot undo a player's mute.
    /// </summary>
    public void TurnVolumeOn()
    {
        if (isMusic)
        {
            this.audio.volume = 1;
            this.uiAduio.volume = 1;
        }

    }

    public bool IsMusicOn
    {
        get
        {return isMusic;}
    }


    /// <summary>
    /// The slogan plays on the UI source, and the menu music follows 3 seconds later.
    /// </summary>
    public void PlaySlogen()
    {
        uiAduio.PlayOneShot(slogan);
		// Started by name so PlayerRoleSound can cancel it with StopCoroutine("PlaySlogenDelay").
		StartCoroutine("PlaySlogenDelay", 3);
    }

	IEnumerator PlaySlogenDelay(float duration)
	{
		yield return new WaitForSeconds(duration);
		//播放菜单音乐
		PlayMenuBGM();
	}


	/// <summary>
	/// Starts the looping menu music only when the music source is idle, so it never cuts off music
	/// that is already playing.
	/// </summary>
	public void PlayMenuBGM()
	{
		if (isMusic && !audio.isPlaying)
		{
		    audio.Stop();
			audio.clip = MenuBGM;
			audio.loop = true;
			audio.Play();
		}
	}

	/// <summary>
	/// One-shots on the music source are scaled by its current volume, so they are quieter during a
	/// fade and silent after TurnVolumeOff.
	/// </summary>
	public void PlaySharkOutoffWater()
	{
		if (isMusic)
			audio.PlayOneShot(SharkOutoffWater);
	}
	
    public void PlaySpringboardStart()
    {
        if (isMusic)
            audio.PlayOneShot(SpringboardStart);
    }
    public void PlaySpringboardEnd()
    {
        if (isMusic)
            audio.PlayOneShot(SpringboardEnd);
    }

	public void PlayHurt()
	{
		if (isMusic)
		{
			// For example, when role index 2 is current, hurt[2] plays.
			audio.PlayOneShot(hurt[GameDataManager.getCurrentRoleIndex()]);
		}
	}
	

	/// <summary>
	/// 吃到金币的播放
	/// </summary>
	public void PlayCoin()
	{
		// Plays on the UI source, so music fades on the main source do not change its loudness.
		if (isMusic)
		{
			uiAduio.PlayOneShot(coin);
		}
	}


    public void PlayAlert()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(Alert);
        }
    }


    /// <summary>
    /// 碰到障碍物的播放
    /// </summary>
    public void PlayBomb()
    {
        if (isMusic)
        {
            audio.PlayOneShot(bomb);
        }
    }

	/// <summary>
	/// 低头声音的播放
	/// </summary>
	public void PlayDuck()
	{
		if (isMusic)
		{
            audio.PlayOneShot(duck);
		}
	}

	public void PlayCoin(Vector3 pos)
	{
		// Also skipped while the music source is at volume 0, as it is after TurnVolumeOff.
		if (isMusic && audio.volume > 0)
			PlayAudioClip(coin, pos, 1);
	}

	/// <summary>
	/// 在制定位置播放声音
	/// </summary>
	/// <param name="clip"></param>
	/// <param name="position"></param>
	/// <param name="volume"></param>
	private void PlayAudioClip(AudioClip clip, Vector3 position, float volume)
	{
		// Create empty game object
		GameObject newTempAudio = new GameObject("One shot audio");
		newTempAudio.transform.position = position;
		// Create new audio source on the game object
		AudioSource audioSource = newTempAudio.AddComponent<AudioSource>();
		// Set clip
		audioSource.clip = clip;
		audioSource.volume = volume;
		// With linear rolloff the sound fades to silence at 20 units from the listener.
		audioSource.maxDistance = 20;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		// Play audio
		audioSource.Play();
		// Destroy object after clip duration (this will ensure complete playback)
		Destroy(newTempAudio, clip.length);
	}


    /// <summary>
    /// Without fading, StartBGM replaces the current music immediately and becomes curBGM.
    /// </summary>
    public void PlayStartBGM(bool isFade = false)
    {
        if (isMusic)
        {
            if (isFade)
            {
              
                // Lowers the current music toward 0 over about 4 s (50 steps of 0.08 s). The
                // delayed coroutine below swaps in StartBGM just as the fade starts rising again
                // over the next 4 s, so the new music fades in.
                FadeOffAndIn(4f, 4, 0);
				StartCoroutine("PlayStartBGMDelay");
            }
            else
            {
                audio.clip = StartBGM;
                curBGM = StartBGM;
                audio.loop = true;
                audio.Play();
            }
        }
    }

	/// <summary>
	/// Does not check isMusic again; Toogle's StopAllCoroutines is what cancels it when sound is
	/// turned off.
	/// </summary>
	IEnumerator PlayStartBGMDelay()
	{
		yield return new WaitForSeconds(4f);
		audio.clip = StartBGM;
		curBGM = StartBGM;
		audio.loop = true;
		audio.Play();
	}

    /// <summary>
    /// Sets BGM as both the playing clip and curBGM, so later PlayBGM calls return to it.
    /// </summary>
    public void PlayBGM1()
    {
        if (isMusic)
        {
            audio.clip = BGM;
            curBGM = BGM;
            audio.loop = true;
            audio.Play();
        }
    }

    /// <summary>
    /// Plays whatever curBGM holds, looping; this is how PlayResurrectDelay gets the level music
    /// back.
    /// </summary>
    public void PlayBGM()
    {
        if (isMusic)
        {
            audio.clip = curBGM;
            audio.loop = true;
            audio.Play();
        }
    }

    /// <summary>
    /// PauseBGM and StopBGM act whether or not sound is on.
    /// </summary>
    public void PauseBGM()
    {
        audio.Pause();
    }
    public void StopBGM()
    {
        audio.Stop();
    }

    /// <summary>
    /// Short dip: music falls to 0.5 in about 0.1 s and recovers over about 0.2 s while the UI
    /// source plays the effect.
    /// </summary>
    public void PlayRideShark()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(rideShark);
            FadeOffAndIn(0.1f, 0.2f, 0.5f);
        }
    }


    /// <summary>
    /// Music falls to 0.3 in about 0.6 s and comes back over about 2 s.
    /// </summary>
    public void PlayGiftBag()
    {
        if (isMusic)
        {
            uiAduio.PlayOneShot(giftBag);
            FadeOffAndIn(0.6f, 2f, 0.3f);
        }
    }

	public void PlayEnterRainbow()
	{
		if(isMusic)
		{
            uiAduio.PlayOneShot(enterRainbow);
            FadeOffAndIn(0.6f, 3f, 0.3f);
		}
	}

	/// <summary>
	/// All four scroll methods use the same short dip to 0.2 (0.2 s out, 0.8 s in).
	/// </summary>
	public void PlayerScrollLeft()
	{
		if(isMusic)
		{
			uiAduio.PlayOneShot(scrollLeft);
			FadeOffAndIn(0.2f, 0.8f, 0.2f);
		}
	}
	public void PlayerScrollRight()
	{
		if(isMusic)
		{
			uiAduio.PlayOneShot(scrollRight);
			FadeOffAndIn(0.2f, 0.8f, 0.2f);
		}
	}
	
	public void PlayerScrollUp()
	{
		if(isMusic)
		{
			uiAduio.PlayOneShot(scrollUp);
			FadeOffAndIn(0.2f, 0.8f, 0.2f);
		}
	}
	public void PlayerScrollDown()
	{
		if(isMusic) 
		{
			uiAduio.PlayOneShot(scrollDown);
			FadeOffAndIn(0.2f, 0.8f, 0.2f);
		}
	}

	public void PlayEndTutorial()
	{
		if (isMusic)
		{
			uiAduio.PlayOneShot(startGame2);
			FadeOffAndIn(0.2f, 3, 0.2f);
		}
	}
	
	public void PlayDownloadPet()
	{
		if (isMusic)
		{
			if (downloadPet != null)
			{
                // Stopping the UI source first cuts any effect still sounding there, so only this
                // clip is heard.
                uiAduio.Stop();
                uiAduio.PlayOneShot(downloadPet);
                FadeOffAndIn(0.6f, 2f, 0.3f);
			}
			else
				Debug.Log("缺少宠物下载音效");
		}
	}

	public void PlayUpgradeRole (int roleId)
	{
		if (isMusic)
			audio.PlayOneShot(upgrade[roleId]);
	}

	/// <summary>
	/// Example: roleId 102 becomes 2. The length check skips IDs beyond the array, and null entries
	/// are skipped too.
	/// </summary>
	public void PlayRoleEnter (int roleId)
	{
		if (isMusic)
		{
            if (roleId >= 100)
            {
                roleId -= 100;
            }
			if (roleEnter.Length > roleId)
			{
				AudioClip tmp = roleEnter [roleId];
				
				if (tmp != null)
				{

                    uiAduio.PlayOneShot(tmp);
                    FadeOffAndIn(0.2f, 0.8f, 0.2f);
				}
				
			}
		}
	}
	
	public void PlayUpgradeRoleMax (int roleId)
	{
		if (isMusic)
			audio.PlayOneShot(upgradeMax[roleId]);
	}

    /// <summary>
    /// Example: petId 33 becomes index 2, and IDs below 31 are used as indices directly.
    /// </summary>
    public void PlayUpgradePet(int petId)
    {
		if (isMusic)
		{
            if (petId >= 31)
            {
                petId -= 31;
            }

	    	if (petUpgrade [petId] != null)
	    	{
                uiAduio.Stop();
                // The second FadeOffAndIn cancels this one after its first step, leaving a single
                // dip toward 0.3.
                FadeOffAndIn(0.6f, 2f, 0.3f);

                // This replaces the clip on the music source, so looping background music stops.
                // The clip plays once, and callers must restart music themselves, for example with
                // PlayBGM.
                audio.clip = petUpgrade[petId];
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
	    	}
	    	else
	    		Debug.Log("缺少宠物音效");
		}
    }

    /// <summary>
    /// Picks a voice line from ownership and level and plays it once on the music source in place
    /// of the current music.
    /// </summary>
    public void PlaySelectPet(int petId)
    {
		if (isMusic)
		{
            // IDs are made into item IDs first (2 becomes 33) so ItemManager can look them up;
            // arrays are then indexed by ID minus 31.
            if (petId < 31)
            {
                petId += 31;
            }

	    	Item item = ItemManager.instance.GetItem (petId);
            AudioClip audioClip = null;

	    	// Unowned pet: Random.Range(0, 100) returns 0 to 99, so each branch has a 50% chance.
	    	// The chosen clip falls back to the other array when null.
	    	if(item.Count <= 0)
	    	{
	    		if( Random.Range(0, 100) >= 50 )
	    		{
                    audioClip = petIdles[petId - 31];
                    if (audioClip == null)
                        audioClip = petNoBuy[petId - 31];
	    		}
                else
                {
                    audioClip = petNoBuy[petId - 31];
                    if (audioClip == null)
                        audioClip = petIdles[petId - 31];
                }

	    	}
	    	else
	    	{
                PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);

	    		// 没满级，随机播放一个有音效的
	    		if(item.Level < petAttribute.m_Config.maxLevel)
	    		{
                    if (Random.Range(0, 100) >= 50)
                    {
                        audioClip = petIdles[petId - 31];
                        if (audioClip == null)
                            audioClip = petNoUpgrade[petId - 31];
                    }
                    else
                    {
                        audioClip = petNoUpgrade[petId - 31];
                        if (audioClip == null)
                            audioClip =petIdles[petId - 31];
                    }
	    		}
                else
                {
                    audioClip = petIdles[petId - 31];
                }

	    	}

            if (audioClip != null)
            {
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);

                audio.clip = audioClip;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
            }
            else
                Debug.Log("缺少宠物音效");
		}
    }

	//宠物大礼包
	public void PlayPetGift ()
	{
		if (isMusic)
		{
			if (petGiftClip != null)
			{
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);
                audio.clip = petGiftClip;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
			}
			else
				Debug.Log("缺少宠物大礼包音效");
		}
	}

	/// <summary>
	/// 坐骑音效
	/// </summary>
	/// <param name="riderId">Rider identifier.</param>
	public void PlayUpgradeRider(int riderId)
	{
		if (isMusic)
		{
            if (riderId >= 930)
            {
                riderId -= 930;
            }

	    	if (riderUpgrade [riderId] != null)
	    	{
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);

                audio.clip = riderUpgrade[riderId];
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
	    	}
	    	else
	    		Debug.Log("缺少坐骑音效");
		}
	}
	
	/// <summary>
	/// Same selection rules as PlaySelectPet, with offset 930: rider 3 becomes item 933 for the
	/// lookup and index 3 for the arrays.
	/// </summary>
	public void PlaySelectRider(int riderId)
	{
		if (isMusic)
		{
            if (riderId < 930)
            {
                riderId += 930;
            }

	    	Item item = ItemManager.instance.GetItem (riderId);
            AudioClip audioClip = null;
	    	if(item.Count <= 0)
	    	{
	    		if( Random.Range(0, 100) >= 50 )
	    		{
                    audioClip = riderIdles[riderId - 930];
                    if (audioClip == null)
                        audioClip = riderNoBuy[riderId - 930];
				}
                else
                {
                    audioClip = riderNoBuy[riderId - 930];
                    if (audioClip == null)
                        audioClip = riderIdles[riderId - 930];
                }
	    	}
	    	else
	    	{
                // Max level comes from the rider's own data, not from an item config.
                Rider rider = RiderManager.instance.getRider(riderId);

	    		// 没满级，随机播放一个有音效的
	    		if(item.Level < rider.maxLevel)
	    		{
                    if (Random.Range(0, 100) >= 50)
                    {
                        audioClip = riderIdles[riderId - 930];
                        if (audioClip == null)
                            audioClip = riderNoUpgrade[riderId - 930];
                    }
                    else
                    {
                        audioClip = riderNoUpgrade[riderId - 930];
                        if (audioClip == null)
                            audioClip = riderIdles[riderId - 930];
                    }
	    		}
                else
                {
                    audioClip = riderIdles[riderId - 930];
                }
	    	}

            if (audioClip != null)
            {
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);

                audio.clip = audioClip;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
            }
            else
                Debug.Log("缺少宠物音效");
		}
	}

	//坐骑大礼包
	public void PlayRiderGift()
	{
		if (isMusic)
		{
			if (riderGiftCliip != null)
			{
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);
                audio.clip = riderGiftCliip;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
			}
			else
				Debug.Log("缺少坐骑大礼包音效");
		}
	}

	///角色大礼包
	public void PlayRoleGift()
	{
		if (isMusic)
		{
			if (roleGiftClip != null)
			{
                audio.Stop();
                audio.PlayOneShot(roleGiftClip);
			}
			else
				Debug.Log("缺少人物大礼包音效");
		}
	}

	/// <summary>
	/// Button clicks also replace the music source's clip, so any background music stops until
	/// something restarts it.
	/// </summary>
	public void PlayButtonClick()
	{
		if (isMusic)
		{
			if(buttonClick != null)
			{
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);
                audio.clip = buttonClick;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
			}
		}
	}

	public void PlayBackButtonClick()
	{
		if(isMusic)
		{
			if(backButtonClick != null)
			{
                uiAduio.Stop();
                FadeOffAndIn(0.6f, 2f, 0.3f);
                audio.clip = backButtonClick;
                audio.loop = false;
                audio.Play();

                FadeOffAndIn(0.6f, 2f, 0.3f);
			}
		}
	}

    /// <summary>
    /// PlayGameOver, PlayChangePage, PlayGetReward, PlayCGSound and the NewCG methods all go
    /// through Play, which uses the UI source.
    /// </summary>
    public void PlayGameOver()
    {
        Play(gameoverClip);
    }

	/// <summary>
	/// 切换场景
	/// </summary>
	public void PlayChangePage()
	{
		Play(changePageClip);
	}

    /// <summary>
    /// 领取每日礼包
    /// </summary>
    public void PlayGetReward()
    {
        Play(getRewardClip);
    }

    /// <summary>
    /// Packs the three fade values into one object because StartCoroutine by name passes a single
    /// argument, and the name form is needed for StopCoroutine("FadeOffAndInVolume").
    /// </summary>
    private class FadeVolume
    {
        public float volume;
        public float outTime;
        public float inTime;

        public FadeVolume(float outTime, float inTime, float volume)
        {
            this.volume = volume;   
            this.outTime = outTime;
            this.inTime = inTime;
        }
    }


    public void PlayFly()
    {
        if (isMusic)
            audio.PlayOneShot(fly[GameDataManager.getCurrentRoleIndex()]);

    }

    /// <summary>
    /// Stopping the UI source before playing keeps UI clips from stacking; null clips are ignored.
    /// </summary>
    public void Play(AudioClip clip)
    {
        if (isMusic)
        {
            if (clip != null)
            {
                uiAduio.Stop();
                uiAduio.PlayOneShot(clip);
            }
        }
    }

    /// <summary>
    /// Only one fade runs at a time: a new call cancels the running one and starts again from the
    /// current volume. It does not check isMusic itself.
    /// </summary>
    public void FadeOffAndIn(float outTime, float inTime, float volume)
    {
        FadeVolume fadeVolume = new FadeVolume(outTime, inTime, volume);
        StopCoroutine("FadeOffAndInVolume");
        StartCoroutine("FadeOffAndInVolume",fadeVolume);
    }

    /// <summary>
    /// Moves the music volume to fade.volume in 50 equal steps, then back to 1 in 50 more. Example:
    /// from 1 to 0.3 with outTime 0.6, each step subtracts 0.014 and waits 0.012 s; then each step
    /// adds 0.014 and waits inTime × 0.02 s.
    /// </summary>
    IEnumerator FadeOffAndInVolume(FadeVolume fade)
    {
        int count  = 0;
        float outVolume = (audio.volume - fade.volume) / 50;
        while (count < 50)
        {
            count++;
            audio.volume -= outVolume;
            // Each wait lasts at least one frame, so at 60 fps a fade with outTime 0.1 still takes
            // about 50 frames, roughly 0.8 s.
            yield return new WaitForSeconds(fade.outTime * 0.02f);
        }
        float inVolume = (1 - audio.volume) / 50;
        count = 0;
        while (count < 50)
        {
            count++;
            audio.volume += inVolume;
            yield return new WaitForSeconds(fade.inTime * 0.02f);
        }
        // Setting exactly 1 at the end clears float rounding left over from the steps.
        audio.volume = 1;
    }

    public void PlayResurrect()
    {
        if (isMusic)
            audio.PlayOneShot(resurrect[GameDataManager.getCurrentRoleIndex()]);
        // The delay is started even with sound off; PlayBGM then checks isMusic itself. After 1.8
        // s it replays curBGM.
        StartCoroutine("PlayResurrectDelay", 1.8f);
    }
    IEnumerator PlayResurrectDelay(float duration)
    {
        yield return new WaitForSeconds(duration);
        PlayBGM();

    }

    public void PlayDie()
    {
        if (isMusic)
        {
            audio.PlayOneShot(die[GameDataManager.getCurrentRoleIndex()]);
            
        }
    }

    /// <summary>
    /// Cancels the pending slogan-to-menu-music switch first, so the menu music will not start over
    /// the role's voice.
    /// </summary>
    public void PlayerRoleSound(int roleId, int skinId = 0)
    {

        StopCoroutine("PlaySlogenDelay");

        if (isMusic)
        {
            // The music source is stopped so the voice line plays alone; roleId 101 maps to
            // roles2[1].
            audio.Stop();

            if (roleId >= 100)
            {
                roleId -= 100;
            }
            
            if (roles2[roleId] != null)
            {
                audio.PlayOneShot(roles2[roleId]);
            }
        }
    }

    /// <summary>
    /// The fade runs only with sound on. It dips the music to 0.1 and brings it back over about 3
    /// seconds.
    /// </summary>
    public void PlayWin()
    {
        if (isMusic)
        {
            // The result clip for the current role plays on the UI source, so the dip on the music
            // source leaves it at full loudness.
            Play(winResult[GameDataManager.getCurrentRoleIndex()]);

            FadeOffAndIn(0.1f, 2.9f, 0.1f);
        }


    }

    public void PlayDefalt()
    {
        if (isMusic)
        {
            // Same as PlayWin but with the defaultResult clip for the current role.
            Play(defaultResult[GameDataManager.getCurrentRoleIndex()]);


            FadeOffAndIn(0.1f, 2.9f, 0.1f);
        }
    }


    /// <summary>
    /// PlayShift and PlaySlide are one-shots layered over the music on the main source.
    /// </summary>
    public void PlayShift()
    {
        if (isMusic)
            audio.PlayOneShot(shiftSound);
    }

    public void PlaySlide()
    {
        if (isMusic)
            audio.PlayOneShot(slideSound);
    }


    public void PlayJump()
    {
        if(isMusic)
        {
            // 跳的声音有取决于角色ID
            audio.PlayOneShot(jumpSound[GameDataManager.getCurrentRoleIndex()]);
        }
    }



	/// <summary>
	/// CG的声音
	/// </summary>
	public void PlayCGSound()
	{
		Play (CGSound);
	}

    /// <summary>
    /// 按类型播放声音
    /// </summary>
    /// <param name="type"></param>
    public void PlayerSound(MusicType type) {

        if (!isMusic)
            return;

            // Every call with sound on stops the music source first, even for Upgrade, UpgradeMax
            // or any other type that plays nothing.
            audio.Stop();

            switch (type)
            {
                // Unlike PlayEnterRainbow and the scroll methods, these cases play on the music
                // source and do no fade.
                case MusicType.StartGame:
                    audio.PlayOneShot(startGame1);
                    break;
                case MusicType.Die:
                    audio.PlayOneShot(die[GameDataManager.getCurrentRoleIndex()]);
                    break;
                case MusicType.EnterRainbow:
                    audio.PlayOneShot(enterRainbow);
                    break;
                case MusicType.GiftBag:
                    audio.PlayOneShot(giftBag);
                    break;
                case MusicType.Hurt:
                    audio.PlayOneShot(hurt[GameDataManager.getCurrentRoleIndex()]);
                    break;
                case MusicType.Resurrect:
                    audio.PlayOneShot(resurrect[GameDataManager.getCurrentRoleIndex()]);
                    break;
                case MusicType.ScrollLeft:
                    audio.PlayOneShot(scrollLeft);
                    break;
                case MusicType.ScrollRight:
                    audio.PlayOneShot(scrollRight);
                    break;
                case MusicType.ScrollUp:
                    audio.PlayOneShot(scrollUp);
                    break;
                case MusicType.ScrollDown:
                    audio.PlayOneShot(scrollDown);
                    break;
                case MusicType.Upgrade:
                    break;
                case MusicType.UpgradeMax:
                    break;
            }
    }

    /// <summary>
    /// Both NewCG methods play through Play on the UI source and share its on/off and null checks.
    /// </summary>
    public void PlayNewCGXiong()
    {
        Play(NewCG_1XiongSound);
    }

    public void PlayNewCGGTQ()
    {
        Play(NewCG_1GTQSound);
    }
}
