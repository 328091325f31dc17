using UnityEngine;
using System.IO;

/// <summary>Kinds of file locations under Application.persistentDataPath.</summary>
public enum ConfigType
{
    PATH_USER,      // the player's own files (pay log, ...)
    PATH_CFG,       // configs written at run time; they win over the ones in Resources
    LOG,
    SDCARD_EXTRA    // downloaded images
}

/// <summary>Folder and file paths for each ConfigType.</summary>
public static class PathConfig
{
    // The folder of a kind, ending in '/', created when missing.
    public static string getDirPath(ConfigType type)
    {
        string dir = Application.persistentDataPath + "/" + type.ToString().ToLower() + "/";
        Directory.CreateDirectory(dir);
        return dir;
    }

    // A config or user file gets ".xml"; raw names (images) are kept as given.
    public static string getFilePath(ConfigType type, string name, bool raw = false)
    {
        return getDirPath(type) + name + (raw ? "" : ".xml");
    }
}
