/*
 * Loads the localize config once, in the static constructor, into a map for the current game
 * channel and a map for the default channel. GetString looks a key up in the channel map, then the
 * default map, then falls back to the caller's value. CreateDefault writes a sample config, and
 * CreateResCls reads it back to emit a Res class of string constants.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class LocalizeManager
{
	/// <summary>
	/// Channel id whose items serve as the fallback for whatever channel is current.
	/// </summary>
	private const string DefaultChannel = "9999999";
	private static Dictionary<string, string> mLocalizeMap;
	private static Dictionary<string, string> mDefaultLocalizeMap;

	/** 直接生成本地化配置文件 */
	public static void CreateDefault()
	{
		List<Localize> localizeList = new List<Localize>();

		Localize data = new Localize();
		data.channel = "0002160";
		data.items = new List<LocalizeItem>();
		data.items.Add(new LocalizeItem());
		data.items.Add(new LocalizeItem());
		localizeList.Add(data);

		data = new Localize();
		data.channel = DefaultChannel;
		data.items = new List<LocalizeItem>();
		data.items.Add(new LocalizeItem());
		data.items.Add(new LocalizeItem());
		localizeList.Add(data);

		// Each placeholder item has an empty key and value, to be filled in within the written
		// file.
		FileUtil.writeConfigToFile<List<Localize>>("localize", localizeList, false);

	}



	/** 生成对应的key的Res类文件 */
	public static void CreateResCls(string clsPath)
	{
		List<Localize> localizeList = new List<Localize>();
		FileUtil.loadConfig<List<Localize>>("localize", ref localizeList, (CallBack_Void_S)null, false);

		List<string> keyList = new List<string>();

		if (localizeList != null)
		{
			int localizeSize = localizeList.Count;
			for (int lzIdx = 0; lzIdx < localizeSize; lzIdx ++)
			{
				Localize localize = localizeList[lzIdx];
				int itemSize = localize.items.Count;

				for (int itemIdx = 0; itemIdx < itemSize; ++itemIdx)
				{
					LocalizeItem item = localize.items[itemIdx];
					// Keys are gathered across all channels without duplicates, so a key found in
					// several channels yields one constant.
					if (!keyList.Contains(item.key))
					{
						keyList.Add(item.key);
					}
				}

			}
		}

		string path = clsPath + "/Res.cs";
		FileInfo ff = new FileInfo(path);
		// The old file is deleted first because FileMode.CreateNew throws when the file already
		// exists.
		if (ff.Exists)
		{
			File.Delete(path);
		}

		FileStream fs = new FileStream(path, FileMode.CreateNew);
		StreamWriter sw = new StreamWriter(fs);

		sw.WriteLine("public class Res {\n");

		int keySize = keyList.Count;
		for (int keyIdx = 0; keyIdx < keySize; ++keyIdx)
		{
			string key = keyList[keyIdx];
			// Each key becomes a constant whose name and value are both the key, e.g. key Title
			// gives public const string Title = "Title".
			sw.WriteLine("\t\tpublic const string " + key + " = \"" + key + "\";\n");
		}

		sw.WriteLine("}");
		sw.Close();
		fs.Close();
	}

	/** 载入配置 */
	static LocalizeManager()
	{
		mLocalizeMap = new Dictionary<string, string>();
		mDefaultLocalizeMap = new Dictionary<string, string>();

		List<Localize> localizeList = new List<Localize>();
		FileUtil.loadConfig<List<Localize>>("localize", ref localizeList, (CallBack_Void_S)null, false);
		string channel = GameDataManager.getValstr(G_DataType.CHANNEL, false);
		if (localizeList != null)
		{
			int localizeSize = localizeList.Count;
			for (int lzIdx = 0; lzIdx < localizeSize; lzIdx ++)
			{
				Localize localize = localizeList[lzIdx];
				// Only the current channel and the default channel are kept, others are skipped;
				// within each map the first occurrence of a key wins.
				if (localize.channel.Equals(channel))
				{
					int itemSize = localize.items.Count;
					for (int itemIdx = 0; itemIdx < itemSize; ++itemIdx)
					{
						LocalizeItem item = localize.items[itemIdx];
						if (!mLocalizeMap.ContainsKey(item.key))
						{
							mLocalizeMap.Add(item.key, item.value);
						}
					}
				}
				else if (DefaultChannel.Equals(localize.channel))
				{
					int itemSize = localize.items.Count;
					for (int itemIdx = 0; itemIdx < itemSize; itemIdx++)
					{
						LocalizeItem item = localize.items[itemIdx];
						if (!mDefaultLocalizeMap.ContainsKey(item.key))
						{
							mDefaultLocalizeMap.Add(item.key, item.value);
						}
					}
				}

			}
		}
	}

	/**
	 * 获取字符串
	 * @param key
	 * @param defaultVal
	 * @returns {string}
	 */
	public static string GetString(string key, string defaultVal)
	{
		string result = "";

		if (mLocalizeMap.ContainsKey(key))
		{
			result = mLocalizeMap[key];
		}

		// A missing or empty channel value falls through, e.g. channel value "" with default-map
		// value "OK" returns "OK".
		if (string.IsNullOrEmpty(result) && mDefaultLocalizeMap.ContainsKey(key))
		{
			result = mDefaultLocalizeMap[key];
		}

		if (string.IsNullOrEmpty(result))
		{
			result = defaultVal;
		}

		return result;

	}

}
