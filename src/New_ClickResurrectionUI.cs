/*
 * A tap-to-revive panel. ShowPreDieUI opens it only when all of these hold: a server switch is on,
 * the "activitygift" charge item exists and has never been paid, the current role check passes,
 * and a random roll passes. OnEnable resets the panel's state, loads the required tap count and
 * starts a countdown. Each tap through fillBtn grows the front bar and, at a server-set tap index,
 * starts the gift purchase. Update drives the countdown visuals every frame and ends in onSuccess
 * or OnFailed, and both of these hide the panel.
 */
using System;
using UnityEngine;

public class New_ClickResurrectionUI : MonoBehaviour
{
    /// <summary>
    /// Recomputed each frame in Update from timer against limitTime; true once the countdown has
    /// run out.
    /// </summary>
    private bool isOutOfTime = false;//复活时间限制标志
    public const string Name = "Panel_NewResurrectionUI";
    public UILabel timerlabel;                  //   复活显示倒计时standbytime
    public UILabel RoleTypeLabel;               //   角色类型
    public UISprite fillcontent;
    public UILabel fillamountPercent;           //   显示进度条戳戳要求的  %
    public UISprite warningMask;                //   剩余时间提醒
    public TweenScale heart_TW_Scale;           //   心的缩放控制
    public UISprite fillContent_Front;          //   血条觉醒
    public GameObject fingerguide;              //   显示手指  引导点击模仿复活
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened panel.
    /// </summary>
    public static New_ClickResurrectionUI instance;
    public UILabel m_DribbletGiftLab;           //   倒数值
    public UILabel m_BuyBtnLabel;               //   购买txt
    /// <summary>
    /// Returns true only when it actually opened the panel, so callers can fall back to their own
    /// death handling.
    /// </summary>
    public static bool ShowPreDieUI()
    {
        bool IsOpened = ServerData.GetBoolParam("isOpenClickResurrection", false);
        if (IsOpened)
        {
            // The paid check uses only the first content entry's chargeId; one successful payment
            // keeps the panel closed for good.
            ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(giftTag);
            if (chargeItem == null)
            {
                IsOpened = false;
            }
            else if (PaymentManager.instance.GetPaySuccessTimes(chargeItem.content[0].chargeId) > 0)
            {
                IsOpened = false;
            }
        }


        bool is_JZRDT = true;
        int roleId = GameDataManager.getCurrentRoleId();
        // Role id 100 at level 1 or below blocks the panel.
        if (roleId == 100 && ItemManager.instance.GetItem(roleId).Level <= 1)
        {
            is_JZRDT = false;
        }

        // IsShowDeadGiftBox is last, so its random roll only happens when the cheaper checks have
        // already passed.
        if (IsOpened && is_JZRDT != false && IsShowDeadGiftBox(newReeurrectionTimes))
        {
            UIManager.instance.ShowPanel(Name,0);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the second underscore-separated field of "DeadGiftBox" as the zero-based tap index
    /// that starts the purchase. It returns -1 when the param is empty, and since ClickCount never
    /// goes negative, neither the labels nor the purchase then trigger.
    /// </summary>
    public int ShowDeadGiftBoxClickTimes()
    {
        string vale = ServerData.GetStringParam("DeadGiftBox", "");

        if (string.IsNullOrEmpty(vale))
        {
            return -1;
        }

        string[] vales = vale.Split('_');

        // int.Parse throws if the field is not numeric, and indexing throws if the string has no
        // underscore.
        int time = int.Parse(vales[1]);
        return time;
    }

    public static string giftTag = "activitygift";

    #region  复活礼包代码
    public bool is_ShowDeadGiftBox = false;
    public int m_ShowDeadGiftBoxTimes = 0;
    public int m_ShowDeadGiftBoxProbability = 0;
    public int m_ShowDeadGiftBoxClickCount = 0;


    /// <summary>
    /// Reads "DeadGiftBox" as underscore fields, where field 0 is both the switch and the percent
    /// chance, field 1 must be positive, and field 2 caps _showTimes. Example with "30_10_3": the
    /// roll is 0–99 and passes when it is ≤30 (31 of 100 values), while _showTimes 3 always fails.
    /// Any prior charge blocks it.
    /// </summary>
    public static bool IsShowDeadGiftBox(int _showTimes)
    {
        if (PaymentManager.instance.getChargeCount() > 0)
            return false;
        //总开关-累积点击次数-累积死亡次数-概率
        string vale = ServerData.GetStringParam("DeadGiftBox", "");
        if (string.IsNullOrEmpty(vale))
        {
            return false;
        }

        string[] vales = vale.Split('_');

        if (int.Parse(vales[0]) <= 0 || int.Parse(vales[1]) <= 0)
        {
            return false;
        }
        if (_showTimes >= int.Parse(vales[2]))
        {
            return false;
        }
        // The integer overload excludes the upper bound, so the roll is 0..99.
        int probability = UnityEngine.Random.Range(0, 100);
        if (probability <= int.Parse(vales[0]))
        {
            return true;
        }
        return false;
    }

    private bool isPopedCharge = false;
    /// <summary>
    /// Static, so it survives across panel instances. OnEnable increments it after ShowPreDieUI has
    /// rolled, so the roll sees the number of earlier openings.
    /// </summary>
    private static int newReeurrectionTimes = 0;
    #endregion
    #region 计时器
    private int DeadGiftBoxShowTimes = 0;
    private int passedTime = 0;
    #endregion

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Overwritten in OnEnable from server or saved data; the value here only matters before the
    /// first enable.
    /// </summary>
    public float limitClickTimes = 30f;                 // 完成戳戳乐次数
    private int ClickCount = 0;                         // 已戳次数
    /// <summary>
    /// Countdown length in seconds; both the timer text and the fill ratios divide by it.
    /// </summary>
    public float limitTime = 5f;                        // 结束时间
    private float timer = 0f;                           // 计时器
    private bool isStartTiming = false;                 // true为计时开始标志
    /// <summary>
    /// Counts down to the next heart tween speed update, which happens once per second.
    /// </summary>
    private float changeCurveTimeBetween = 1f;          // 改变曲线间隔
    private bool isRessurectionFailed = false;          // 死亡复活失败

    void OnEnable()
    {
        if (m_DribbletGiftLab != null)
            m_DribbletGiftLab.gameObject.SetActive(false);
        if (m_BuyBtnLabel != null)
            m_BuyBtnLabel.gameObject.SetActive(false);


        // 死亡礼包初始化
        m_ShowDeadGiftBoxClickCount = ShowDeadGiftBoxClickTimes();

        isOutOfTime = false;            // 没有超时
        isRessurectionFailed = false;   //复活成功
        isPopedCharge = false;
        // Counts every enable, not only the ones opened by ShowPreDieUI.
        newReeurrectionTimes++;
        heart_TW_Scale.duration = 1f;   // 爱心绽放速度
        // Pads to two digits: a limitTime of 5 gives "00:05", and 12 gives "00:12".
        if (limitTime / 10f >= 1)       // 最终时间
            timerlabel.text = "00:" + limitTime.ToString();
        else
            timerlabel.text = "00:0" + limitTime.ToString();
        fillContent_Front.fillAmount = 0f;  // 进度条
        ClickCount = 0;         // 已戳次数
        timer = 0f;
        // A server value of -1 means use the locally saved count (default 50); any other value is
        // saved for later -1 cases.
        limitClickTimes = ServerData.GetIntParam("ClickLimitCounts", 50);
        if (limitClickTimes == -1)
            limitClickTimes = PlayerUtils.GetInt("ClickLimitCounts", 50);
        else
            PlayerUtils.Save("ClickLimitCounts", limitClickTimes);


        isStartTiming = true;           // 计时开始
        RoleTypeLabel.text = ItemManager.instance.GetItem(GameDataManager.getCurrentRoleId()).name;      // 角色类型
    }

    /// <summary>
    /// Splits the tap target into thirds with shrinking steps. With 30 taps, taps 0–9 add 0.05 each
    /// (reaching 0.5), taps 10–19 add 0.03 (reaching 0.8) and taps 20–29 add 0.02 (reaching 1.0).
    /// Targets not divisible by 3 end slightly off 1.0, e.g. 50 taps total about 0.98.
    /// </summary>
    public void fillBtn()   // 戳戳乐点击
    {
        if (ClickCount < (int)(limitClickTimes / 3.0f))
            fillContent_Front.fillAmount += 0.5f / (limitClickTimes / 3.0f);
        else if (ClickCount >= (int)(limitClickTimes / 3.0f) && ClickCount < (int)(limitClickTimes / 3.0f) * 2)
            fillContent_Front.fillAmount += 0.3f / (limitClickTimes / 3.0f);
        else if (ClickCount >= (int)(limitClickTimes / 3.0f) * 2)
            fillContent_Front.fillAmount += 0.2f / (limitClickTimes / 3.0f);

        // The labels appear one tap before the purchase tap, e.g. on ClickCount 9 when the
        // configured index is 10.
        if (ClickCount == m_ShowDeadGiftBoxClickCount - 1 && m_DribbletGiftLab != null)
        {
            m_DribbletGiftLab.gameObject.SetActive(true);
            if (m_BuyBtnLabel != null)
                m_BuyBtnLabel.gameObject.SetActive(true);
        }
        // Comparing before the increment makes the index zero-based, so an index of 10 fires on
        // the eleventh tap; the taps keep counting while the purchase runs.
        if (ClickCount == m_ShowDeadGiftBoxClickCount)
        {
            PaymentManager.instance.StartPayByTag(-1,giftTag,1,OnBuyGiftResult);
            if (m_DribbletGiftLab != null)
                m_DribbletGiftLab.gameObject.SetActive(false);
            if (m_BuyBtnLabel != null)
                m_BuyBtnLabel.gameObject.SetActive(false);
        }
        ClickCount++;

    }

    /// <summary>
    /// A successful purchase revives at once through onSuccess, whatever the tap count; a failed
    /// one leaves the countdown running.
    /// </summary>
    private void OnBuyGiftResult(bool result, int param1, int param2)
    {
        if (result)
        {
            onSuccess();
        }
    }

    private System.Collections.IEnumerator m_timer(int _limitTime)
    {
        yield return new WaitForSeconds(1);
        passedTime++;
        int remainTime = _limitTime - passedTime;
    }

    void Update()
    {
        if (isStartTiming == true)
        {
            timer += Time.deltaTime;
            // Shows floor(limitTime - timer + 1), so with a limit of 5 the label reads 5 for the
            // first second and 1 for the last.
            if (Math.Floor(limitTime - timer + 1) / 10d >= 1)
                timerlabel.text = "00:" + Math.Floor(limitTime - timer + 1).ToString();
            else
                timerlabel.text = "00:0" + Math.Floor(limitTime - timer + 1).ToString();
            float t = limitTime - timer;
            // The ring drains from full to empty; once time has passed the limit, t goes negative.
            fillcontent.fillAmount = t / limitTime;
            fillamountPercent.text = (int)(t / limitTime * 100) + "%";



            //复活进度条时间快于圈圈动画，无法到底，在倒数5秒内加速
            changeCurveTimeBetween -= Time.deltaTime;
            if (changeCurveTimeBetween <= 0)
            {
                // The tween duration becomes the fraction of time left, e.g. 0.6 s at 2 s into a 5
                // s limit, so the heart beats faster near the end.
                heart_TW_Scale.duration = (1 - timer / limitTime) * 1;
                changeCurveTimeBetween = 1f;
            }

            //剩余G时间提示闪烁
            if (t < 3f)
            {
                float v = 3;
                warningMask.gameObject.SetActive(true);
                // Flashes during the last 3 seconds with alpha |sin(3t)|, a pulse about every 1.05
                // s.
                warningMask.color = new Color(1f, 1f, 1f, UnityEngine.Mathf.Abs(UnityEngine.Mathf.Sin(t * v)));
            }
        }

        // 设置限定时间
        if (timer < limitTime)
        {
            isOutOfTime = false;
        }
        else     // 时间过完，复活失败
        {
            warningMask.gameObject.SetActive(false);
            isOutOfTime = true;
        }
        // 时间到达，戳戳乐完成
        if (isOutOfTime == false && ClickCount >= limitClickTimes && limitClickTimes > 0)
        {
            // Checked every frame, so success lands on the frame after the last needed tap,
            // provided time has not run out and the target is positive.
            onSuccess();

        }//复活失败条件：超时且未完成复活 ||  复活失败
        else if ((isOutOfTime && ClickCount < limitClickTimes) || isRessurectionFailed == true)
        {
            // Also fires whenever isRessurectionFailed is already set.
            OnFailed();
        }

    }
    //从GameRunUI转出复活成功
    public void onSuccess()
    {
        UIManager.instance.showAlertTip("恭喜复活成功！");

        // OnResurrectSuccess can turn into a failure, which means the success tip has already been
        // shown by then.
        OnResurrectSuccess();
        UIManager.instance.HidePanel(Name, false);
    }

    ///从GameRunUI转复活失败
    private void OnFailed()
    {
        isRessurectionFailed = true;
        UIManager.instance.showAlertTip("复活失败");

        // Hands the death flow to the resurrect push page.
        ShowDieUI();

        UIManager.instance.HidePanel(Name, false);
    }

    // 执行跑步界面原复活函数中的失败调用ui的函数
    private void ShowDieUI()
    {
        PushUI.Show(PushPageType.Resurrect);
    }

    // 执行复活跑步界面函数
    private void OnResurrectSuccess()
    {
        // In the 竞技赛 mode, once the run's time is over, revival is refused and treated as a
        // failure.
        if (GameDataManager.getVali(G_DataType.GameRunEvnName, false) == (int)GameRunEvnName.竞技赛 && GameRunUI.instance != null && GameRunUI.instance.is_TimeOver)
        {
            UIManager.instance.showAlertTip("争霸赛限时已到，死亡后无法复活！");
            OnFailed();
        }
        else
        {
            LTUIInterface.instance.PlayerResurrection();
        }
    }

    /// <summary>
    /// Closing the panel counts as a failed revival.
    /// </summary>
    public void OnClose()
    {
        OnFailed();
    }


}
