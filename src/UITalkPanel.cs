/*
 * Shows scripted dialogue one line at a time: Show opens the panel above the current top panel and
 * loads a talk entry from TalkSystemManager, drawing the speaker's portrait on the left or right
 * and typing the text. OnClickNext follows the entry's Is_Next value to finish, advance to the
 * next consecutive talk id, or finish and dispatch a guide event. TalkSystemManager.Is_Talking is
 * set in Show and cleared when a talk finishes, and the finishing talk id is saved through
 * PlayerUtils under TALK_PROGRESS.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Portrait settings, indexed by a talk entry's SpeakSprite: a resource name under petegg/, a
/// position for each side and a uniform scale.
/// </summary>
[System.Serializable]
public class TalkTexturePos
{
	public string Name;
	public Vector3 TextureLeftPos;
	public Vector3 TextureRightPos;

	public float ScaleVal;
}

public class UITalkPanel : MonoBehaviour 
{
	public List<TalkTexturePos> m_Textures = new List<TalkTexturePos>();

	public const string Name = "TalkPanel";

	public static UITalkPanel instance;


	public UITexture m_LeftTexture;
	public UITexture m_RightTexture;

	public UILabel m_LeftNameLab;
	public UILabel m_RightNameLab;

	public UILabel m_ContentLab;

	public GameObject m_TipLab;
	void Awake()
	{
		instance = this;
	}

	int cur_talkId = 0;
	public static void Show(int _talkId)
	{
		// Stacks 500 above the current top panel so the dialogue covers it.
		int z = UIManager.instance.GetTopPanelZ() + 500;
		UIManager.instance.ShowPanel(Name, z);
		// Clears both portraits so one from an earlier talk does not show on the side that is not
		// speaking.
		instance.m_LeftTexture.mainTexture = null;
		instance.m_RightTexture.mainTexture = null;
		instance.ReFresh(_talkId);
		instance.cur_talkId = _talkId;
		TalkSystemManager.instance.Is_Talking = true;
	}

	private TalkDataVO m_talkData;
	public CTypewriterEffect m_TypeWriter;
	public void ReFresh(int _talkId)
	{
		m_TipLab.SetActive(false);

		m_talkData = TalkSystemManager.instance.GetTalkData(_talkId);

		SetTexture();

		m_TypeWriter.SetWords(m_talkData.Content);

		// A SoundId below 0 plays nothing; otherwise it indexes MusicManager's m_TalkSounds.
		if(MusicManager.instance != null && m_talkData.SoundId >= 0)
		{
			MusicManager.instance.Play(MusicManager.instance.m_TalkSounds[m_talkData.SoundId]);
		}

	}

	/// <summary>
	/// SpeakPos 0 puts the speaker on the left and any other value on the right. The speaker's
	/// texture gets depth 1 and the other side 0, so a portrait from an earlier line of the same
	/// talk stays visible behind it; only the speaker's name label is shown.
	/// </summary>
	void SetTexture()
	{	
		if(m_talkData.SpeakPos == 0)
		{
			m_LeftTexture.mainTexture = Resources.Load("petegg/" + m_Textures[m_talkData.SpeakSprite].Name, typeof(Texture2D)) as Texture2D;
			m_LeftTexture.MakePixelPerfect();

			m_LeftTexture.transform.localScale = Vector3.one * m_Textures[m_talkData.SpeakSprite].ScaleVal;

			m_LeftTexture.transform.localPosition = m_Textures[m_talkData.SpeakSprite].TextureLeftPos;

			m_LeftTexture.gameObject.SetActive(true);
			m_LeftNameLab.text = m_talkData.SpeakName;

			m_LeftTexture.depth = 1;
			m_RightTexture.depth = 0;

			m_LeftNameLab.gameObject.SetActive(true);
			m_RightNameLab.gameObject.SetActive(false);
		}
		else
		{
			m_RightTexture.mainTexture = Resources.Load("petegg/" + m_Textures[m_talkData.SpeakSprite].Name, typeof(Texture2D)) as Texture2D;
			m_RightTexture.MakePixelPerfect();

			m_RightTexture.transform.localScale = Vector3.one * m_Textures[m_talkData.SpeakSprite].ScaleVal;
			m_RightTexture.transform.localPosition = m_Textures[m_talkData.SpeakSprite].TextureRightPos;
			
			m_RightTexture.gameObject.SetActive(true);

			m_RightNameLab.text = m_talkData.SpeakName;

			m_LeftTexture.depth = 0;
			m_RightTexture.depth = 1;

			m_LeftNameLab.gameObject.SetActive(false);
			m_RightNameLab.gameObject.SetActive(true);
		}
	}

	public void OnClose()
	{
		OnClickNext();
	}
	public void OnClickNext()
	{
		// Is_Next 0 ends the talk, 1 shows the next talk id, and 2 ends the talk and dispatches a
		// guide event; any other value does nothing.
		if(m_talkData.Is_Next == 0)
		{
			UIManager.instance.HidePanel(Name);
			TalkSystemManager.instance.Is_Talking = false;
			
			if(m_talkData.TalkShowType == 2)
			{
				// Closing a type 2 talk sets Time.timeScale back to 1.
				Time.timeScale = 1.0f;
			}

			SaveTalkProgress(cur_talkId);
		}
		else if(m_talkData.Is_Next == 1)
		{
			// Lines of one conversation use consecutive ids, so the next line is the current id
			// plus one.
			cur_talkId ++;
			ReFresh(cur_talkId);
		}
		else if(m_talkData.Is_Next == 2)
		{
			// The guide id is the saved guide progress plus one, e.g. with nothing saved
			// GetTalkEndGuideProgress returns -1 and the id is 0. The event instance from the
			// field below is reused on each dispatch.
			m_TalkEndGuideEvent.GuideID = GetTalkEndGuideProgress() + 1;
			GameEventDispatcher.dispatcherEvent(OnTalkEndGuideEvent.EVT_TAG, m_TalkEndGuideEvent);
			UIManager.instance.HidePanel(Name, false);

			TalkSystemManager.instance.Is_Talking = false;

			SaveTalkProgress(cur_talkId);
		}
	}
	
	private OnTalkEndGuideEvent m_TalkEndGuideEvent = new OnTalkEndGuideEvent(0);
	
	//存储对话的进度 不包含 结束时的对话
	void SaveTalkProgress(int _id)
	{
		PlayerUtils.Save("TALK_PROGRESS" ,_id);
	}
	
	int GetTalkProgress()
	{
		// Returns -1 when no progress is stored.
		return PlayerUtils.GetInt("TALK_PROGRESS" ,-1);
	}

	int GetTalkEndGuideProgress()
	{
		return PlayerUtils.GetInt("TALK_END_GUIDE_PROGRESS" ,-1);
	}
	
	void SaveTalkEndGuideProgress(int _id)
	{
		PlayerUtils.Save("TALK_PROGRESS" ,_id);
	}
}
