/*
 * Story panel that plays a left and then a right LTAnimation and reports when they finish.
 * ShowPage disables both animations, subscribes OnAnimaEvent to their callbacks and starts the
 * left intro. A left event with intro and finish both false starts the right intro. A right event
 * with intro false and finish true passes the story id to the callback and closes the panel, which
 * unsubscribes the handler.
 */
using UnityEngine;

public class UIStoryPanel : MonoBehaviour {

	private const string Name = "StoryPanel";
	private static UIStoryPanel instance;
	private CallBack_Void_BII mCallback;
	public LTAnimation mLeftAnima;
	public LTAnimation mRightAnima;
	public UILabel labLeftMessage;
	public UILabel labRightMessage;
	private int mCurStoryId;
	void Awake()
	{
		instance = this;
	}

	public static void Show(int storyId, CallBack_Void_BII onEnd)
	{
		UIManager.instance.ShowPanel(Name, 0);
		instance.ShowPage(storyId, onEnd);
	}

    private void ShowPage(int storyId, CallBack_Void_BII onEnd)
	{
		mCallback = onEnd;
		if (mLeftAnima != null)
		{
            mLeftAnima.enabled = false;
			// These += subscriptions are paired with the -= in OnClosePage, so each show adds the
			// handler once and each close removes it.
			mLeftAnima.callback += new LTAnimation.onAnimaEvent(OnAnimaEvent);
		}
		if (mRightAnima != null)
		{
            mRightAnima.enabled = false;
			mRightAnima.callback += new LTAnimation.onAnimaEvent(OnAnimaEvent);
		}
		ShowStory(storyId);
	}
	
	private void ShowStory(int storyId)
	{
		// Within this panel the story id is only stored and later handed back to the callback.
		mCurStoryId = storyId;
		mLeftAnima.startIntro(false);
	}

	private void OnClosePage()
	{
		if (mLeftAnima != null)
		{
			mLeftAnima.callback -= OnAnimaEvent;
		}
		if (mRightAnima != null)
		{
			mRightAnima.callback -= OnAnimaEvent;
		}
		UIManager.instance.HidePanel(Name, true);
	}

	private void OnAnimaEvent(LTAnimation anima, bool intro, bool finish)
	{
		if (anima == mLeftAnima)
		{
			if (!intro && !finish)
			{
				mRightAnima.startIntro(false);
			}
		}
		else if (anima == mRightAnima)
		{
            if (intro==false && finish==true)
			{
				if (mCallback != null)
				{
					// The callback receives true, the story id and -1.
					mCallback(true, mCurStoryId, -1);
				}
				OnClosePage();
			}
		}
    }
}
