/*
 * Wraps PlayerPrefs so each write is flushed at once and each read tolerates a type mismatch. The
 * getters return the caller's default for an absent key, then probe PlayerPrefs' typed stores in
 * turn. A sentinel default (NoString, int.MinValue or NaN) tells whether the key holds that type,
 * and TryFloat is the float probe shared by GetInt and GetFloat.
 */
using UnityEngine;

/// <summary>
/// The game's PlayerPrefs wrapper. Every Save is written out at once. A value may be read back in
/// another type than it was saved in: an int as a string ("5"), a string holding a number as an int.
/// </summary>
public class PlayerUtils
{
    private const string NoString = "\u0001";

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        // Using NoString as the fallback separates a key of another type from any stored string.
        string s = PlayerPrefs.GetString(key, NoString);
        if (s != NoString)
        {
            return s;
        }
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        if (i != int.MinValue)
        {
            return i.ToString();
        }
        // The key is neither a string nor an int, so it is formatted invariantly: 1.5 reads "1.5"
        // on every locale.
        return PlayerPrefs.GetFloat(key, 0f).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        if (i != int.MinValue)
        {
            return i;
        }
        float f;
        // Truncates toward zero: 2.9 gives 2 and -2.9 gives -2, while a string that does not parse
        // gives defaultValue.
        return TryFloat(key, out f) ? (int)f : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        float f;
        if (TryFloat(key, out f))
        {
            return f;
        }
        int i = PlayerPrefs.GetInt(key, int.MinValue);
        return i != int.MinValue ? i : defaultValue;
    }

    private static bool TryFloat(string key, out float value)
    {
        value = PlayerPrefs.GetFloat(key, float.NaN);
        if (!float.IsNaN(value))
        {
            return true;
        }
        // A string like "2.5" parses, but "2,5" fails under the invariant culture and the caller
        // falls back.
        return float.TryParse(PlayerPrefs.GetString(key, NoString), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out value);
    }
}
