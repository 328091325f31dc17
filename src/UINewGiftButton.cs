/*
 * Shows a countdown button for the new-player gift and hides itself when the time runs out or the
 * gift is bought. When the timer reaches zero, the button fires OnTimeReach, deactivates itself
 * and hands the wait to a hidden helper copy of the same component that survives scene loads. When
 * the helper's own countdown ends, it calls Continue on the original, which restarts the countdown
 * and shows the button again. The end time can persist across sessions through PlayerUtils.
 * Clicking opens UINewGiftPanel with a countdown derived from the seconds left.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;

public class UINewGiftButton : MonoBehaviour
{

    public float totalTime = 60f;
    public float replayDelay = 600f;
    public bool keepNextTime = false;
    public bool loop = false;
    public UILabel labTime;
    public PayPos mPos;
    private DateTime nextTime;
    private Statue mStatue;
    private string tmpDate;
    private TimeSpan tmpTS;
    private DateTime retryTime;

    private bool isDestroyAfterFinish = false;
    public List<EventDelegate> OnTimeReach = new List<EventDelegate>();
    private GameObject obj;

    /// <summary>
    /// Runs after Awake on first activation, so Awake has already computed nextTime from the
    /// Inspector value of totalTime; server values only affect later resets.
    /// </summary>
    void OnEnable()
    {
        // The int casts truncate fractional Inspector values before they are used as defaults.
        totalTime = ServerData.GetIntParam("newGiftButtonShowTime", (int)totalTime);
        replayDelay = ServerData.GetIntParam("newGiftButtonReplayTime", (int)replayDelay);
        // Checked on every enable, so a button reactivated by Continue or Wait still hides itself
        // once the gift is owned.
        if (UINewGiftPanel.HasBuy)
        {
            gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        if (keepNextTime)
        {
            // This is the same key that OnDisable writes, so a saved end time carries over between
            // sessions.
            string tmpStr = PlayerUtils.GetString("new_gift_next___time____", "");
            try
            {
                nextTime = DateTime.Parse(tmpStr);
                UnityEngine.Debug.Log("nextTime From Parse : " + nextTime);
            }
            catch
            {
                // Falls back to a fresh countdown when the key is empty or unparsable.
                nextTime = DateTime.Now.AddSeconds(totalTime);
                UnityEngine.Debug.Log("nextTime From AddSeconds : " + nextTime);
            }
        }
        else {
            nextTime = DateTime.Now.AddSeconds(totalTime);
        }

        GameEventDispatcher.addListener("OnNewGiftBuyEvent", OnNewGiftBuyResult);
    }

    void OnDisable()
    {
        // Every instance writes this key when disabled, including the helper created by StartWait.
        PlayerUtils.Save("new_gift_next___time____", nextTime.ToString());
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("OnNewGiftBuyEvent", OnNewGiftBuyResult);
    }

    private enum Statue { 
        正常,
        等待,
        结束
    }

    public void StartWait() //开始新一轮  
    {
        // Stops the helper from spawning a helper of its own.
        if (isDestroyAfterFinish) return;
        //0.找个地方存放下一次时间就行了
        //1.创建另一个 DontDestroyOnLoad 物体
        //2.绑定 UINewGiftButton
        //3.设置 为结束后销毁物体
        obj = new GameObject();
        DontDestroyOnLoad(obj);
        // The object is deactivated before AddComponent so that Awake and OnEnable are deferred
        // until the fields below are set; Awake then computes nextTime from replayDelay, because
        // OnEnable swaps in the server value only afterwards.
        obj.SetActive(false);
        UINewGiftButton btn = obj.AddComponent<UINewGiftButton>();
        btn.isDestroyAfterFinish = true;
        btn.keepNextTime = false;
        btn.loop = false;
        btn.totalTime = replayDelay;
        // The helper's only completion action is calling Continue on this instance by name.
        btn.OnTimeReach.Add(new EventDelegate(this, "Continue"));
        obj.SetActive(true);
    }

    void Continue()
    {
        //下一轮开始
        obj.SetActive(false);
        // obj is the helper; Destroy is deferred to the end of the frame, so the helper's Update
        // can still finish its own deactivation.
        nextTime = DateTime.Now.AddSeconds(totalTime);
        mStatue = Statue.正常;
        gameObject.SetActive(true);
        Destroy(obj);
    }

    IEnumerator Wait()
    {
        // Sleeps in chunks of the remaining time and re-measures after each wake, ending once
        // retryTime has passed.
        tmpTS = retryTime.Subtract(DateTime.Now);
        UnityEngine.Debug.Log("Wait " + tmpTS.TotalSeconds + "__" + this.gameObject.activeSelf);
        while (tmpTS.TotalMilliseconds > 0)
        {
            if (tmpTS.TotalSeconds <= 0)
                yield return new WaitForSeconds(1);
            else
                yield return new WaitForSeconds((float)tmpTS.TotalSeconds);
            tmpTS = retryTime.Subtract(DateTime.Now);
            UnityEngine.Debug.Log("Wait " + tmpTS.TotalSeconds + "__" + this.gameObject.activeSelf);
        }
        UnityEngine.Debug.Log("Wait Finish");
        nextTime = DateTime.Now.AddSeconds(totalTime);
        mStatue = Statue.正常;
        gameObject.SetActive(true);
    }

    void Update()
    {
        // 结束 stops all further ticking until Continue or Wait resets the state to 正常.
        if (mStatue == Statue.结束) return;
        tmpTS = nextTime.Subtract(DateTime.Now);
        if (tmpTS.TotalMilliseconds <= 0)
        {
            //等待时间到
            if (mStatue == Statue.正常)
            {
                // StartWait runs in both branches below, so the helper later restores 正常 even when
                // loop is false.
                if (loop)
                {
                    mStatue = Statue.等待;
                    retryTime = DateTime.Now.AddSeconds(replayDelay);
                }
                else
                {
                    mStatue = Statue.结束;
                }
                if (OnTimeReach != null && OnTimeReach.Count > 0)
                {
                    int size = OnTimeReach.Count;
                    for (int i = 0; i < size; i++)
                    {
                        OnTimeReach[i].Execute();
                    }
                }
                StartWait();
                gameObject.SetActive(false);
            }
            else if (mStatue == Statue.等待)
            {
            }
        }
        else
        {
            // Days are shown only when positive, and milliseconds are appended without a unit or
            // padding; for example, 1 day 2 h 3 min 4 s 50 ms gives "1天2时3分4秒50".
            tmpDate = "";
            if (tmpTS.Days > 0)
            {
                tmpDate = tmpTS.Days + "天";
            }
            tmpDate = tmpDate + tmpTS.Hours + "时";
            tmpDate = tmpDate + tmpTS.Minutes + "分";
            tmpDate = tmpDate + tmpTS.Seconds + "秒";
            tmpDate = tmpDate + tmpTS.Milliseconds;
            if (labTime != null)
            {
                labTime.text = tmpDate;
            }
        }
    }
    
    public void OnExecute()
    {
        if (mPos == PayPos.换人界面)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "选人界面", "新手礼包按钮", "");
        }
        else
        {
            AldeniaManager.instance.logSender.SendPageLog(false, (int)mPos + "", "新手礼包按钮", "");
        }
        // The cast truncates toward zero: 45.9 s left gives 45, so the panel gets 480 ticks of 0.1
        // s, about 48 s.
        TimeSpan tmp = nextTime.Subtract(DateTime.Now);
        int count = (int)tmp.TotalSeconds;
        UINewGiftPanel.Show(mPos, null);
        // Overwrites the initCount that ShowPage has just stored; the panel's first tick has
        // already run and shown initCount minus one, so the label shows that value until the next
        // tick.
        UINewGiftPanel.instance.totalCount = count * 10 + 30;
    }


    private void OnNewGiftBuyResult(object sender, GameEvent evt)
    {
        // Any buy broadcast hides this button, whichever panel position made the purchase.
        OnNewGiftBuyEvent myEvt = (OnNewGiftBuyEvent)evt;
        gameObject.SetActive(false);
    }
    
}
