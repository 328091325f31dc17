/*
 * Holds global settings on a singleton that survives scene loads. It keeps three UIAtlas
 * references, chosen by a numeric type, and a channel list config that FileUtil loads into the
 * static channels field. When FileUtil reports a change to the file named by channelConfigName,
 * the config is loaded again. The static checks test the stored channel string against those
 * lists, and they return false while a list is still null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameConfig : MonoBehaviour {

    const string channelConfigName = "specialChannelCfg";

    static SpecialChannel channels = new SpecialChannel();

    public static GameConfig instance;

    public UIAtlas mainAtals;
    public UIAtlas petAtals;
    public UIAtlas activityAtals;

    void Awake() {
        DontDestroyOnLoad(gameObject);
        instance = this;
        LoadSpecialConfig();
    }

    void LoadSpecialConfig() {
        // Passing channels by ref lets the loader replace the static object, and OnConfigUpdated
        // is handed over as the change callback.
        FileUtil.loadConfig<SpecialChannel>(channelConfigName,ref channels,OnConfigUpdated,false);
    }

    void OnConfigUpdated(string fileName) {
        if (fileName == channelConfigName) {
            LoadSpecialConfig();
        }
    }

    public UIAtlas GetAtlas(int type) {

        UIAtlas atlas = null;
        // Type 1 selects activityAtals, type 2 selects petAtals, and any other value selects
        // mainAtals.
        switch (type) {
            default:
                atlas = mainAtals;
                break;
            case 1:
                atlas = activityAtals;
                break;
            case 2:
                atlas = petAtals;
                break;
        }

        return atlas;
    }

    public static void CreateDefaultChannel() {
        // Builds the default file from a local object, so the static channels field is left as it
        // was.
        SpecialChannel channels = new SpecialChannel();
        channels.btnTextDifChannels = new List<string>();
        channels.btnTextDifChannels.Add("0002351");
        channels.btnTextDifChannels.Add("0001582");
        channels.btnTextDifChannels.Add ("0002160");
        channels.btnTextDifChannels.Add ("3000000");
        channels.btnTextDifChannels.Add ("2000000");

        channels.showAnnotateChannels = new List<string>();
        channels.showAnnotateChannels.Add ("0002160");
        channels.showAnnotateChannels.Add ("3000000");
        channels.showAnnotateChannels.Add ("0002351");    //FBMM
        FileUtil.writeConfigToFile<SpecialChannel>(channelConfigName, channels,false);
    }

    public static bool isFBMM() {
        // Reads the channel ID from the SDK, not the stored channel string that the two list
        // checks below use.
        return AldeniaManager.instance.aldeniaSDK.getChannelID() == "0002351";
    }

    public static bool isSpecialChannel() {
        if(channels != null && channels.btnTextDifChannels != null){
            return channels.btnTextDifChannels.Contains(GameDataManager.getValstr(G_DataType.AldeniaChannel, false));
        }
        return false;
    }

    //显示[联系客服]文字的渠道
    public static bool NeedShowAnnotateChannel() {
        if(channels != null && channels.showAnnotateChannels != null){
            return channels.showAnnotateChannels.Contains(GameDataManager.getValstr(G_DataType.AldeniaChannel, false));
        }
        return false;
    }
    
}

public class SpecialChannel {

    public List<string> btnTextDifChannels;
    // 显示[联系客服]文字的渠道
    public List<string> showAnnotateChannels;
}
