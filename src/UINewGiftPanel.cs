/*
 * Drives the timed gift purchase popup. Show opens the panel through UIManager and ShowPage starts
 * a counter that PlayerUtils keeps and that drops by one every 0.1 s, closing the panel at zero. A
 * successful payment marks the gift as bought, grants item 34 if the player has none, broadcasts
 * OnNewGiftBuyEvent and hides the panel. Closing without buying reports false to the caller's
 * callback.
 */
using UnityEngine;
using System.Collections;

public class UINewGiftPanel : MonoBehaviour
{

    private const string Name = "NewGiftPanel";
    /// <summary>
    /// Set in Awake; Show dereferences it, so the panel must have been awakened by
    /// UIManager.ShowPanel before use.
    /// </summary>
    public static UINewGiftPanel instance;
    
    private PayPos mPos;
    /// <summary>
    /// Backed by PlayerUtils, so every read and write goes to storage; a missing key returns the
    /// current initCount.
    /// </summary>
    public int totalCount 
    {
        get {
            return PlayerUtils.GetInt("new_gift_total_count___",initCount);
        }
        set {
            PlayerUtils.Save("new_gift_total_count___", value);
        }
    }

    public int initCount = 520;

    public UILabel labOriPrice;
    public UILabel labFinalPrice;
    public UILabel labCount;
    public UILabel labButtonPrice;
    public UILabel labButtonNotice;

    private CallBack_Void_B mResult;

    void Awake()
    {
        instance = this;
    }

    public static void Show(PayPos pos, CallBack_Void_B callback) {
		// For 技能界面 only, the panel is not shown again once OnResult has saved the per-position
		// flag for that position.
		if (pos == PayPos.技能界面)
		{
			int share =PlayerUtils.GetInt("new_gift_pos__at_" + (int)pos,0);
			if(share==1)return;
		}
        
        UIManager.instance.ShowPanel(Name, 2000);
        instance.ShowPage(pos, callback);
    }

    private void ShowPage(PayPos pos, CallBack_Void_B callback)
    {
        mPos = pos;
        mResult = callback;
        totalCount = initCount;
        // The first-show time is recorded once per install and never overwritten afterwards.
        if (PlayerUtils.GetInt("is_first_show_page_" + Name, 0) == 0)
        {
            PlayerUtils.Save("time_at_show_new_gift", System.DateTime.Now.ToString());
            PlayerUtils.Save("is_first_show_page_" + Name, 1);
        }
        labCount.text = totalCount + "";
        // Started by name so that Hide can stop it with the matching string overload.
        StartCoroutine("UpdateTotal");
        RefreshPage();
    }


    private IEnumerator UpdateTotal()
    {
        while (gameObject.activeSelf)
        {
            // With the default 520 and a 0.1 s wait, the panel closes after about 52 s.
            totalCount--;
            labCount.text = totalCount + "";
            if (totalCount <= 0)
            {
                OnClose();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void RefreshPage()
    {
		if (mPos == PayPos.技能界面)
		{
            labButtonNotice.text = "购买并复活";
		}
		else {
            labButtonNotice.text = "立即抢购";
		}
        // The same price appears on both labels; the notice text depends only on whether the
        // position is 技能界面.
        float tmp = SDKUIController.FindGiftMoney("activitygift");
        labFinalPrice.text = "仅" + tmp + "元";
        labButtonPrice.text = tmp + "元";
    }

    public void OnBuy() {
        LogSender.SaveIntentPayInfo(PayReason.点击礼包按钮, 2051, -1, -1, mPos);
        PaymentManager.instance.StartPayByTag(-1, "activitygift", 1, OnResult);
    }

    /// <summary>
    /// The setter ignores the assigned value and always saves 1; the getter reads ownership back
    /// through GiftPushUI rather than that key.
    /// </summary>
    public static bool HasBuy {
        get {
            return !GiftPushUI.isCanShowActGift();
        }
        set {
            PlayerUtils.Save("activitygift", 1);
        }
    }

    private void OnResult(bool resuslt, int param1, int param2)
    {
        // On failure nothing happens, so the panel stays open and the countdown keeps running.
        if (resuslt)
        {
            if (mResult != null)
            {
                mResult(true);
            }
            HasBuy = true;
            string key = "new_gift_pos__at_" + (int)mPos;
            PlayerUtils.Save(key, 1);
            int skillId = 34;
            Item item = ItemManager.instance.GetItem(skillId);
            // The item is granted only when the player holds none; after that, its level is raised
            // to the configured initial level if it is below it.
            if (item.Count <= 0)
            {
                ItemManager.instance.AddItem(skillId, 1);
                PetAttribute att=PetManager.SharedPetManager().GetPetAttribute(skillId);
                if (item.Level < att.m_Config.m_InitLevel)
                {
                    ItemManager.instance.UpgradeItemTo(skillId, att.m_Config.m_InitLevel);
                }
            }
            OnNewGiftBuyEvent tmpEvt = new OnNewGiftBuyEvent(mPos);
            // UINewGiftButton listens for this event and hides itself.
            GameEventDispatcher.dispatcherEvent("OnNewGiftBuyEvent", tmpEvt);
            Hide();
        }
    }
    
    public void OnClose() {
        // The panel is hidden before the callback, so a callback that opens another panel is not
        // covered by this one.
        Hide();
        if (mResult != null) {
            mResult.Invoke(false);
        }
    }

    private void Hide()
    {
        StopCoroutine("UpdateTotal");
        UIManager.instance.HidePanel(Name,false);
    }

}
