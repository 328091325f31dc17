/*
 * Loads a list of talk entries from a config file and answers whether the next entry in the
 * player's talk progress should show. Entries are keyed by their list position, not by their Id
 * field. Progress is kept in PlayerUtils under a fixed key and starts at -1, so the first lookup
 * is key 0. Loading happens in Awake and again whenever the config file reports that it has
 * loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable so a list of these can be written to and read from the config file.
/// </summary>
[Serializable]
public class TalkDataVO {
    public int Id = 0;

    public int TalkShowType = 0;

    public string Content = "";

    public string SpeakName = "";

    public int SpeakSprite = 0;

    public int SpeakPos = 0;

    public int Is_Next = 0;

    public int LevelSet = 0;

    public int SoundId = 0;
}

public class TalkSystemManager : MonoBehaviour {
    public enum TalkType { LevelType = 2 }
    private const string TalkCfgName = "TalkConfig";

    /// <summary>
    /// Reads -1 when nothing is saved, so progress + 1 points at entry 0 on a fresh profile.
    /// </summary>
    public int cur_TalkProgress {
        get {
            return PlayerUtils.GetInt("TALK_PROGRESS", -1);
        }
        set {
            PlayerUtils.Save("TALK_PROGRESS", value);
        }
    }

    public static TalkSystemManager instance;

    private Dictionary<int, TalkDataVO> m_TalkConfig = new Dictionary<int, TalkDataVO>();

    public bool Is_Talking = false;

    private void Awake()
    {
        instance = this;
        LoadConfig();
    }
    private void CreateConfig()
    {
        // Builds a list of three null entries and writes it under the config name.
        List<TalkDataVO> lis_TalkConfig = new List<TalkDataVO>();
        lis_TalkConfig.Add(null);

        lis_TalkConfig.Add(null);

        lis_TalkConfig.Add(null);
        FileUtil.writeConfigToFile<List<TalkDataVO>>(TalkCfgName, lis_TalkConfig, false);
    }

    private void LoadConfig()
    {
        List<TalkDataVO> _config = new List<TalkDataVO>();
        // OnLoadConfig is passed as a callback; when it fires for this name, LoadConfig runs again
        // and rebuilds the dictionary.
        FileUtil.loadConfig<List<TalkDataVO>>(TalkCfgName, ref _config, OnLoadConfig, false);
        // A null or empty result leaves the previous dictionary untouched.
        if (_config != null && _config.Count > 0)
        {
            int count = _config.Count;
            m_TalkConfig.Clear();
            for (int i = 0; i < count; i++)
            {
                TalkDataVO item = _config[i];
                // Keys are list indices 0, 1, 2 and so on, so GetTalkData and the progress check
                // look entries up by position.
                m_TalkConfig.Add(i, item);
            }
        }
    }

    private void OnLoadConfig(string _name)
    {
        if (_name == TalkCfgName)
        {
            LoadConfig();
        }
    }

    public TalkDataVO GetTalkData(int _id)
    {
        if (m_TalkConfig.ContainsKey(_id))
        {
            return m_TalkConfig[_id];
        }
        Debug.LogError("the id--" + _id + "-- is null");
        return null;
    }

    public bool CheckCurTalkShow(int _talkShowType, int level = -1)
    {
        
        // Talks never show on low-end devices.
        if (LTUIInterface.instance.DeviceIsLow())
            return false;

        if (m_TalkConfig.ContainsKey(cur_TalkProgress + 1))
        {
            // Type 2, the value of TalkType.LevelType, matches the entry's LevelSet against the
            // given level; any other type matches on TalkShowType. With progress 3, entry 4 is
            // checked.
            if (_talkShowType == 2)
            {
                if (m_TalkConfig[cur_TalkProgress + 1].LevelSet == level)
                {
                    return true;
                }
            }
            else
            {
                if (m_TalkConfig[cur_TalkProgress + 1].TalkShowType == _talkShowType)
                {
                    return true;
                }
            }
            return false;
        }
        else
        {
            return false;
        }
    }
}
