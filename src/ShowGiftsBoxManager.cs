/*
 * Pops up a gift-pack page when certain pages are reached. The config string, comma-separated
 * "giftType_pageId_rate_times" groups, is parsed into configs keyed "giftType_pageId". Outside the
 * editor it comes from the "ShowGiftsbox" server param; in the editor the static serverData is
 * used. TryShow picks the first entry for the page, checks its per-session show count, then rolls
 * against its rate. ShowByGiftType maps the code to a gift type, and OpenGiftUIByType opens the
 * matching UI unless everything it sells is already owned or bought.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One parsed config group; any field that fails TryParse stays 0.
/// </summary>
public class ShowGiftItem
{
    public int giftType;
    public int pageId;
    public int showRate;
    public int showTimes;
}

public class ShowGiftsBoxManager : MonoBehaviour
{
    //礼包类型_页面类型_概率_次数,         礼包类型_页面类型_概率_次数    礼包类型_页面类型_概率_次数
    // 1_1_1_1,2_1_1_1,3_1_1_1,4_1_1_1,5_1_1_1,6_1_1_1

    public static string serverData = "";

    Dictionary<string, ShowGiftItem> configs = new Dictionary<string, ShowGiftItem>();
    /// <summary>
    /// Counts shows per "giftType_pageId" key for the component's lifetime only; nothing is saved.
    /// </summary>
    Dictionary<string, int> alreadyShowTimes;//礼包类型_页面类型

    private void Awake()
    {
        alreadyShowTimes = new Dictionary<string, int>();
        _instance = this;
    }
    //读取服务器配置
    void  TryReadServerConfig()
    {
        // After one successful load the config is never re-read; an empty result is retried on
        // each call.
        if (configs != null && configs.Count > 0) return;
        if (!Application.isEditor)
        {
            serverData = ServerData.GetStringParam("ShowGiftsbox","");
        }
        if (string.IsNullOrEmpty(serverData))
            return;
        var groups = serverData.Split(',');
        foreach (var item in groups)
        {
            // A group with fewer than four fields throws on indexing; a repeated key overwrites
            // the earlier group.
            var ndata = item.Split('_');
            ShowGiftItem data = new ShowGiftItem();
            int.TryParse(ndata[0],out data.giftType);
            int.TryParse(ndata[1], out data.pageId);
            int.TryParse(ndata[2], out data.showRate);
            int.TryParse(ndata[3], out data.showTimes);

            configs[data.giftType + "_" + data.pageId] = data;
            
        }
    }



    /// <summary>
    /// AddComponent runs Awake, which sets _instance, so the getter returns the new component.
    /// </summary>
    public static ShowGiftsBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ShowGiftsBoxManager");
                go.AddComponent<ShowGiftsBoxManager>();
                GameObject.DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    static ShowGiftsBoxManager _instance = null;




    /// <summary>
    /// 尝试显示礼包
    /// </summary>
    /// <param name="pageId"></param>
    public void TryShow(GiftPushPageId pageId)
    {
        int pid = (int)pageId;
        TryReadServerConfig();
        foreach (var item in configs)
        {
            var citem = item.Value;
            var keys = item.Key.Split('_');
            // Matches on the page part of the key.
            if (keys[1] == pid.ToString())
            {
                if (!alreadyShowTimes.ContainsKey(citem.giftType+"_"+pid))
                {
                    alreadyShowTimes.Add(citem.giftType + "_" + pid, 0);
                }
                // Returns at the first matching entry if it is capped or its roll fails; other
                // entries for the same page are not tried.
                if (alreadyShowTimes[citem.giftType + "_" + pid] >= citem.showTimes) return;
                int nprobability = UnityEngine.Random.Range(0, 100);
                // The roll is 0..99, so a rate of 30 shows on 30 of 100 rolls and a rate of 0
                // never shows.
                if (nprobability >= citem.showRate) return;
                ShowByGiftType((GiftType)citem.giftType);
                // Counted after ShowByGiftType even when OpenGiftUIByType opened nothing because
                // everything was owned.
                alreadyShowTimes[citem.giftType + "_" + pid]++;
                break;
            }
        }
    }
    /// <summary>
    /// 显示某类型礼包
    /// </summary>
    /// <param name="type"></param>
    public void ShowByGiftType(GiftType type)
    {
        // Codes 1–6 become named gift types; any other value passes on as its plain cast.
        switch((int)type)
        {
            case 1:
                type = GiftType.宠物大礼包;
                break;
            case 2:
                type = GiftType.人物经典礼包;
                break;
            case 3:
                type = GiftType.人物礼包;
                break;
            case 4:
                type = GiftType.坐骑礼包;
                break;
            case 5:
                type = GiftType.新手礼包;
                break;
            case 6:
                type = GiftType.超级大礼包;
                break;

        }
        OpenGiftUIByType(type);
    }

    /// <summary>
    /// 根据类型打开相应的礼包界面
    /// </summary>
    /// <param name="type"></param>
    public static void OpenGiftUIByType(GiftType type, bool isNeedShowAlertTip = false)
    {
        // isall stays false for 道具礼包, 新年礼包 and 超级大礼包, so those types never show the already-bought
        // tip.
        bool isall = false;
        switch (type)
        {
            case GiftType.宠物大礼包:
                isall = PetManager.SharedPetManager().IsAllPetGot();
                if (!isall)
                {
                    GiftUI.Show(type);
                }
                break;
            case GiftType.人物经典礼包:
                isall = RoleManager.instance.isAllClassicRoleGot();
                if (!isall)
                {
                    GiftUI.Show(type);
                }
                break;
            case GiftType.人物礼包:
                isall = RoleManager.instance.isAllRoleGot();
                if (!isall)
                {
                    GiftUI.Show(type);
                }

                break;
            case GiftType.坐骑礼包:
                isall = RiderManager.instance.isAllRiderGot();
                if (!isall)
                {
                    GiftUI.Show(type);
                }
                break;
            case GiftType.道具礼包:
                break;
            case GiftType.新年礼包:
                break;
            case GiftType.新手礼包:
                // 新手礼包 checks the same "activitygift" tag that the revive panel sells.
                isall = DataController.instance.CheckGiftIsBuy("activitygift");
                if (!isall)
                {
                    NewGiftUI.Show();
                }
                break;
            case GiftType.超级大礼包:
                GiftUI.Show(type);
                break;
            case GiftType.一分钱礼包:
                isall = DataController.instance.CheckGiftIsBuy("onecentgift");
                if (!isall)
                {
                    OneCentGift.Show();
                }
                break;
        }
        // The tip shows only when asked for and the ownership check found everything already owned
        // or bought.
        if (isNeedShowAlertTip && isall)
        {
            UIManager.instance.showAlertTip("该礼包已购买");
        }
    }
}
