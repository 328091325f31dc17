/*
 * Offers a gift pop-up on a page at most a set number of times per session. Instance makes a
 * persistent object on first use. TryShow parses the server string once, then takes the first
 * group for the page and rolls its chance. If the roll passes and the limit allows, it asks
 * ShowGiftsBoxManager to show that gift type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pushes a gift on a page, as ShowGiftsBoxManager does, from the server switch "DoubleGiftBox":
/// groups "pageId_giftType_rate_times" separated by commas; each group shows at most `times` per
/// session, with `rate` percent chance per try.
/// </summary>
public class DoubleGiftBoxManager : MonoBehaviour
{
    List<DoubleGiftBoxItem> configs;
    /// <summary>
    /// Shows so far this session, keyed by the group's index in configs rather than by page.
    /// </summary>
    Dictionary<int, int> shownTimes = new Dictionary<int, int>();
    static DoubleGiftBoxManager _instance;

    public static DoubleGiftBoxManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("DoubleGiftBoxManager");
                _instance = go.AddComponent<DoubleGiftBoxManager>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    void ReadConfig()
    {
        // Parsed only once, so later changes to the server value are ignored, and an empty value
        // still leaves an empty list.
        if (configs != null) return;
        configs = new List<DoubleGiftBoxItem>();
        string data = ServerData.GetStringParam("DoubleGiftBox", "");
        if (string.IsNullOrEmpty(data)) return;
        foreach (string group in data.Split(','))
        {
            string[] f = group.Split('_');
            // Groups with fewer than four fields are skipped. A field that fails to parse becomes
            // 0, and a showTime of 0 never shows.
            if (f.Length < 4) continue;
            DoubleGiftBoxItem item = new DoubleGiftBoxItem();
            int.TryParse(f[0], out item.pageId);
            int.TryParse(f[1], out item.giftType);
            int.TryParse(f[2], out item.showRate);
            int.TryParse(f[3], out item.showTime);
            configs.Add(item);
        }
    }

    public void TryShow(GiftPushPageId pageId)
    {
        ReadConfig();
        for (int i = 0; i < configs.Count; i++)
        {
            DoubleGiftBoxItem item = configs[i];
            if (item.pageId != (int)pageId) continue;
            int shown;
            shownTimes.TryGetValue(i, out shown);
            // Only the first group for the page is tried, so a spent limit or a failed roll ends
            // the call. Random.Range(0, 100) gives 0 to 99, so with rate 30 the roll passes 30
            // times in 100. For example, "2_5_30_1" shows gift type 5 on page 2 at most once.
            if (shown >= item.showTime || Random.Range(0, 100) >= item.showRate) return;
            shownTimes[i] = shown + 1;
            ShowGiftsBoxManager.Instance.ShowByGiftType((GiftType)item.giftType);
            return;
        }
    }
}
