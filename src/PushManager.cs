/*
 * Loads two push configs into static lookup tables and picks a message or notice from them at
 * random. Initialize runs both loaders, and each loader passes OnCfgUpdateResult to
 * FileUtil.loadConfig as its callback, which re-runs the loader whose config name matches.
 * getPushItem filters one level's messages by game moment and rate, and getPushNotice filters
 * notices by item and level. TryShowPushPanel uses DataController settings to choose between
 * opening PushUI and going back to the menu. All lookups read the two static dictionaries, so they
 * find nothing until Initialize has loaded data.
 */
using System.Collections.Generic;
using UnityEngine;

public class PushManager {
    private const string Push_Cfg_Name = "pushCfg";
    private const string PUSh_NOTICE_CFG_NAME = "pushNoticeCfg";

    /// <summary>
    /// Messages are grouped by level; a reload clears the groups first, but an empty or missing
    /// file keeps the old data.
    /// </summary>
    static Dictionary<int, List<PushMessage>> pushItemsForLevel = new Dictionary<int, List<PushMessage>>();
    /// <summary>
    /// Notices are grouped by their int type field cast to PushType, and only a non-empty load
    /// replaces the old groups.
    /// </summary>
    static Dictionary<PushType, List<PushNotice>> pushNotices = new Dictionary<PushType, List<PushNotice>>();

    public static void Initialize()
    {
        LoadPushItemConfig();
        LoadPushNoticeCfg();
    }

	private static void LoadPushItemConfig()
	{
        List<PushMessage> lstConfig = new List<PushMessage>();
        FileUtil.loadConfig(Push_Cfg_Name, ref lstConfig, OnCfgUpdateResult, false);

		if (lstConfig != null && lstConfig.Count > 0)
		{
            pushItemsForLevel.Clear();
            int num = lstConfig.Count;
            PushMessage config;
            for (int i = 0; i < num; ++i)
			{
                config = lstConfig[i];
				// Init runs on each message before it is grouped, and each level's list keeps the
				// file order.
				config.Init();
                if (!pushItemsForLevel.ContainsKey(config.levelId))
				{
                    pushItemsForLevel.Add(config.levelId, new List<PushMessage>());
				}
                pushItemsForLevel[config.levelId].Add(config);
			}

            // Only the temporary list is emptied; the messages stay referenced from
            // pushItemsForLevel.
            lstConfig.Clear();
            lstConfig = null;
		}
	}

    private static void LoadPushNoticeCfg()
    {
        List<PushNotice> lstConfig = new List<PushNotice>();
        FileUtil.loadConfig(PUSh_NOTICE_CFG_NAME, ref lstConfig, OnCfgUpdateResult, false);
        if (lstConfig != null && lstConfig.Count > 0)
        {
            pushNotices.Clear();
            int num = lstConfig.Count;
            PushNotice notice;
            for (int i = 0; i < num; ++i)
            {
                notice = lstConfig[i];
                if (!pushNotices.ContainsKey((PushType)notice.type))
                {
                    pushNotices.Add((PushType)notice.type, new List<PushNotice>());
                }
                pushNotices[(PushType)notice.type].Add(notice);
            }

            lstConfig.Clear();
            lstConfig = null;
        }
    }

	/// <summary>
	/// The name must equal one of the two constants exactly; any other name is ignored.
	/// </summary>
	public static void OnCfgUpdateResult(string cfgName)
	{
        if (cfgName == Push_Cfg_Name)
		{
			LoadPushItemConfig();
		}
        else if (cfgName == PUSh_NOTICE_CFG_NAME)
        {
            LoadPushNoticeCfg();
        }
	}

    public static PushMessage getPushItem(int levelId, bool isWin, bool isResurrect)
	{
        PushMessage config = null;
        List<PushMessage> lstConfig = null;
        if (pushItemsForLevel.ContainsKey(levelId))
		{
            lstConfig = pushItemsForLevel[levelId];
		}

        PushTime pushTime = PushTime.None;
        // Resurrect outranks isWin, so a resurrect call with isWin true still filters as
        // Resurrect.
        if (isResurrect)
        {
            pushTime = PushTime.Resurrect;
        }
        else
        {
            if (isWin)
            {
                pushTime = PushTime.Game_Win;
            }
            else
            {
                pushTime = PushTime.Game_Lose;
            }
        }

        List<PushMessage> lstRandom = new List<PushMessage>();
        if (lstConfig != null && lstConfig.Count > 0)
		{
            int num = lstConfig.Count;
            PushMessage tempConfig;

            for (int i = 0; i < num; ++i)
            {
                tempConfig = lstConfig[i];
                // pushTime 0 matches any moment, and 4 matches a win or a loss but not a
                // resurrect. A rate of 0 or less never shows.
                if (tempConfig.pushRate > 0 && (tempConfig.pushTime == (int)pushTime || tempConfig.pushTime == 0 || (tempConfig.pushTime == 4 && pushTime != PushTime.Resurrect)))
                {
                    lstRandom.Add(tempConfig);
                }
            }
		}

        if (lstRandom.Count > 0)
        {
            // With int bounds Random.Range excludes the upper bound, so each match is equally
            // likely. If the picked message then fails its rate roll, the method returns null
            // without trying another match.
            config = lstRandom[UnityEngine.Random.Range(0, lstRandom.Count)];
        }

        // pushRate is a percent chance: with rate 30, Random.Range(0,100) must come out 0 to 29
        // for the message to show, and 100 or more always shows.
        if (config != null && config.pushRate <= UnityEngine.Random.Range(0, 100))
            config = null;

		return config;
	}

    public static PushNotice getPushNotice(PushType type, int itemId, int level)
    {
        List<PushNotice> lstNotice = new List<PushNotice>();
        if (pushNotices.ContainsKey(type))
        {
            List<PushNotice> tempLst = pushNotices[type];

            List<PushNotice> lstRight = new List<PushNotice>();

            int num = tempLst.Count;
            PushNotice notice;
            for (int i = 0; i < num; ++i)
            {
                notice = tempLst[i];
                // itemId 0 or less matches every notice. Notices for this exact level take the
                // place of those with level -1 (any level) once one is found.
                if (itemId == notice.itemId || itemId <= 0)
                {
                    if (notice.level == level)
                    {
                        lstRight.Add(notice);
                    }
                    if (notice.level == -1)
                    {
                        lstNotice.Add(notice);
                    }
                }
                // This check is inside the loop, so lstRight is copied into lstNotice again on
                // every later pass; the result is the same set.
                if (lstRight.Count > 0)
                {
                    lstNotice.Clear();
                    lstNotice.AddRange(lstRight);
                }
            }
        }

        // When nothing matches, a Role request falls back to the first Role notice in file order.
        // Lists are created only when a notice is added to them, so that list is not empty. Any
        // other type gets PushNotice.Empty.
        if (lstNotice.Count > 0)
            return lstNotice[Random.Range(0, lstNotice.Count)];
        else if (type == PushType.Role && pushNotices.ContainsKey(type))
        { return pushNotices[type][0]; }
        else
            return PushNotice.Empty;
    }

    /// <summary>
    /// Nothing is ever looked up here; the method returns null on every call.
    /// </summary>
    public static PushMessage getRandomPushItem()
    {
        PushMessage ret = null;
		return ret;
	}

    public static void TryShowPushPanel(string fromPanel, bool isWin = false, bool forceSkip = false)
    {
        bool showPush = true;

        if (forceSkip)
        {
            showPush = false;
        }
        else if (DataController.instance.GetPushControl() == PushControl.打开)
        {            
            if (DataController.instance.GetIsShowNormalPushUI())
            {
                // A negative pushtype hides the panel. A pushtype of 1 hides it only after a win,
                // and 2 depends on the level's message. A pushtype of 0 or anything above 2 leaves
                // it shown.
                int pushtype = DataController.instance.GetPushType();
                if (pushtype < 0)
                {
                    showPush = false;
                }
                else if (pushtype == 1)
                {
                    if (isWin) showPush = false;
                }
                else if (pushtype == 2)
                {
                    // A negative level id skips the message check, so the panel still shows. The
                    // lookup passes isResurrect false and uses the same random rolls as
                    // getPushItem, so two calls for the same level can decide differently.
                    int dungeonId = GameDataManager.getVali(G_DataType.当前关卡Id, false);
                    if (dungeonId >= 0)
                    {
                        PushMessage msg = getPushItem(dungeonId, isWin, false);
                        if (msg == null)
                        {
                            showPush = false;
                        }
                        else
                        {
                            // A message whose calcType is Random hides the panel, and so does a
                            // null result from getPushItem.
                            if (msg.calcType() == PushType.Random)
                                showPush = false;
                        }
                    }
                }
            }
            else
            {
                showPush = false;
            }
        }
        else
        {
            showPush = false;
        }


        if (showPush)
        {
            // The panel always opens as Normal with PushType.Random and id 0; the message found
            // above is not passed on.
            PushUI.Show(PushPageType.Normal, PushType.Random, 0, isWin);
        }
        else
        {
            // When no push panel shows, the game goes straight back to the menu.
            LTUIInterface.instance.GotoMenuScene(isWin);
        }
    }
}
