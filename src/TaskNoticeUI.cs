/*
 * Shows a completion banner for each finished task and queues tasks that arrive while one is on
 * screen. A completion event either starts the slide animation or appends the task to temps. When
 * the outro finishes, the oldest queued task is shown next, and isShown clears only once the queue
 * is empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TaskNoticeUI :MonoBehaviour
{
    const String Name = "TaskNoticeUI";
	public static TaskNoticeUI instance = null;
    public LTAnimation sliderAnima;
    public UILabel labMessage;
    public List<MainTaskModel> temps = new List<MainTaskModel>();
    /// <summary>
    /// isShown is true while a notice is on screen, so further events are queued until it
    /// finishes.
    /// </summary>
    bool isShown = false;

    public static void Show()
    {
        UIManager.instance.ShowPanel(Name,3000);
    }

    void Awake()
    {
        instance = this;
        GameEventDispatcher.addListener("OnTaskCompleteEvent", OnTaskCompleted);
        sliderAnima.callback += onAnimaEvent; 
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("OnTaskCompleteEvent", OnTaskCompleted);
    }

    void ShowTask(MainTaskModel task)
    {
		// Braces are stripped from the description before the completion suffix is appended.
		labMessage.text = task.taskDescript.Replace("{","").Replace("}","") + " 已完成";
        isShown = true;
        sliderAnima.startIntro( false );
    }

    public void onAnimaEvent( LTAnimation target, bool intro, bool finish )
    {
        if (!intro && finish)
        {
            if (temps.Count > 0)
            {
                MainTaskModel task = temps[0];
                ShowTask(task);
                temps.RemoveAt(0);
            }
            else
            {
                isShown = false;
            }
        }
    }

    public void OnTaskCompleted(object sender,GameEvent evt)
    {
        OnTaskCompleteEvent e = (OnTaskCompleteEvent)evt;
        if (isShown)
        {
            temps.Add(e.task);
        }else
        {
            ShowTask(e.task);
        }        
    }
}
