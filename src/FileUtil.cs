using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Configs and user files as XmlSerializer documents. Configs ship under Resources/Configs/ (text
/// assets); a config written at run time (persistentDataPath/path_cfg/) wins over the shipped one,
/// and a user file (persistentDataPath/path_user/) over both. A load registers the caller's update
/// callback; it is called with the config's name when that config is written again later.
/// </summary>
public static class FileUtil
{
    public const string CfgPath = "Configs/";

    static Dictionary<string, CallBack_Void_S> onUpdated = new Dictionary<string, CallBack_Void_S>();

    // Returns true when nothing could be loaded (cfg is left as it was), so the caller creates it.
    public static bool loadConfig<T>(string name, ref T cfg, CallBack_Void_S onUpdate, bool isUserFile = true)
    {
        if (onUpdate != null) onUpdated[name] = onUpdate;
        string text = ReadText(name, isUserFile);
        if (text == null) return true;
        try
        {
            using (XmlReader xr = XmlReader.Create(new StringReader(text.TrimStart('\uFEFF'))))
                cfg = (T)new XmlSerializer(typeof(T)).Deserialize(xr);
            return false;
        }
        catch (Exception e)
        {
            Debug.LogError("loadConfig " + name + ": " + e.Message);
            return true;
        }
    }

    // A user file goes to the player's folder; a config is an update and reaches its callback.
    public static void writeConfigToFile<T>(string name, T cfg, bool isUserFile)
    {
        File.WriteAllText(PathConfig.getFilePath(isUserFile ? ConfigType.PATH_USER : ConfigType.PATH_CFG, name), ToXml(cfg));
        CallBack_Void_S cb;
        if (!isUserFile && onUpdated.TryGetValue(name, out cb)) cb(name);
    }

    public static bool HasCfg(string name)
    {
        return ReadText(name, true) != null;
    }

    public static void makesureFileExist(string path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        if (!File.Exists(path)) File.Create(path).Dispose();
    }

    // A downloaded image (ConfigType.SDCARD_EXTRA) of that name, or null when there is none.
    public static void getImg(string name, Action<Texture, bool> callback)
    {
        string path = PathConfig.getFilePath(ConfigType.SDCARD_EXTRA, name, true);
        Texture2D tex = null;
        if (File.Exists(path))
        {
            tex = new Texture2D(4, 4);
            tex.LoadImage(File.ReadAllBytes(path));
        }
        if (callback != null) callback(tex, false);
    }

    public static string ToXml<T>(T obj)
    {
        MemoryStream ms = new MemoryStream();
        new XmlSerializer(typeof(T)).Serialize(ms, obj);
        return Encoding.UTF8.GetString(ms.ToArray()).TrimStart('\uFEFF');
    }

    static string ReadText(string name, bool isUserFile)
    {
        string path = PathConfig.getFilePath(ConfigType.PATH_USER, name);
        if (isUserFile && File.Exists(path)) return File.ReadAllText(path);
        path = PathConfig.getFilePath(ConfigType.PATH_CFG, name);
        if (File.Exists(path)) return File.ReadAllText(path);
        TextAsset asset = Resources.Load(CfgPath + name) as TextAsset;
        return asset != null ? asset.text : null;
    }
}
