/*
 * Keeps pay configuration items in a static table keyed by id and loaded through FileUtil.
 * Initialize switches to a versioned file name when FileUtil has one, loads the list and rebuilds
 * the table. OnConfigUpdateResult is passed as the loader's callback and repeats the load and
 * rebuild when invoked. getPayConfig reads the table. CreateDefaultPayConfig writes eight fixed
 * items to the current file name.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each field holds one price. In the defaults below, an item sets one or more of them and leaves
/// the rest at 0, as item 6 sets 50 diamonds and 8 money.
/// </summary>
[System.Serializable]
	public class PayConfigItem{
		public int id = 0;
		public string desc = "desc";
		public int priceInCoin = 0;
		public int priceInDiamond = 0;
		public float priceInMoney = 0;
		public int buyInFragmentId = 0;
		public int priceInFragment = 0;
		public int priceInLess = 0;
	};


	public class PayConfigManager
	{
		/// <summary>
		/// Not readonly. Initialize may replace it with the versioned name, which later reloads and
		/// the default writer then use.
		/// </summary>
		public static string  Pay_Config_File_Name         = "pay_config";

		/// <summary>
		/// Shared by every static method. It is cleared and refilled in place, so it stays empty
		/// until a load returns items.
		/// </summary>
		private static Dictionary<int,PayConfigItem> configs = new Dictionary<int, PayConfigItem>();
	
		public static void Initialize()
		{
			// Example: a Cfg value "5" gives "pay_config-v5" when FileUtil has it. A second call
			// builds from the already versioned name.
			string indexVer = GameDataManager.getValstr(G_DataType.Cfg,false);
			string configFile = Pay_Config_File_Name + "-v" + indexVer;
			if(FileUtil.HasCfg(configFile))
				Pay_Config_File_Name = configFile;

			List<PayConfigItem> tConfigs = new List<PayConfigItem> ();
		
			FileUtil.loadConfig<List<PayConfigItem>>(Pay_Config_File_Name, ref tConfigs,OnConfigUpdateResult,false);
			if(tConfigs != null && tConfigs.Count > 0)
			{
				int count = tConfigs.Count;

				// Clear runs only when items came back, so a failed load keeps the previous table.
				// Add throws on a duplicate id.
				configs.Clear();
				for(int i = 0;i < count;i++)
				{
					PayConfigItem tmpConfig = tConfigs[i];
					configs.Add(tmpConfig.id,tmpConfig);
				}
			}
			else
			{
				Debug.LogError("加载价格配置文件出错");
			}

		}

	public static void OnConfigUpdateResult(string param)
	{
		List<PayConfigItem> tConfigs = new List<PayConfigItem> ();	
		// Passes itself as the callback again, so each later update notification reloads the same
		// file name.
		FileUtil.loadConfig<List<PayConfigItem>>(Pay_Config_File_Name, ref tConfigs,OnConfigUpdateResult,false);
		Debug.LogError ("计费配置文件更新");
		if(tConfigs != null && tConfigs.Count > 0)
		{
			int count = tConfigs.Count;

			configs.Clear();
			for(int i = 0;i < count;i++)
			{
				PayConfigItem tmpConfig = tConfigs[i];
				configs.Add(tmpConfig.id,tmpConfig);
			}
		}
		else
		{
			Debug.LogError("加载价格配置文件出错");
		}
	}

		public static PayConfigItem getPayConfig(int configId)
		{
			// Returns null for an unknown id, including before any successful load.
			if(configs.ContainsKey(configId))
			{
				return configs[configId];
			}
			return null;
		}

	//生成默认配置
		[ContextMenu("生成默认价格配置文件")]
		public static void CreateDefaultPayConfig()
		{
			// Overwrites the config under the current file name, which is the versioned one if
			// Initialize switched to it.
			List<PayConfigItem> initConfigs = new List<PayConfigItem> ();


			PayConfigItem tmpConfg = new PayConfigItem();
			tmpConfg.id = 1;
			tmpConfg.desc = "免费";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 0;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 0; 
			tmpConfg.priceInLess = 0; 
			initConfigs.Add(tmpConfg);


			tmpConfg = new PayConfigItem();
			tmpConfg.id = 2;
			tmpConfg.desc = "1000金币";
			tmpConfg.priceInCoin = 1000;
			tmpConfg.priceInDiamond = 0;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 0; 
			tmpConfg.priceInLess = 10000; 
			initConfigs.Add(tmpConfg);


			tmpConfg = new PayConfigItem();
			tmpConfg.id = 3;
			tmpConfg.desc = "20钻石";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 20;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 0; 
			tmpConfg.priceInLess = 70; 
			initConfigs.Add(tmpConfg);


			tmpConfg = new PayConfigItem();
			tmpConfg.id = 4;
			tmpConfg.desc = "6元";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 0;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 6; 
			tmpConfg.priceInLess = 0; 
			initConfigs.Add(tmpConfg);


			tmpConfg = new PayConfigItem();
			tmpConfg.id = 5;
			tmpConfg.desc = "1040碎片";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 0;
			tmpConfg.buyInFragmentId = 1040;
			tmpConfg.priceInFragment = 10;
			tmpConfg.priceInMoney = 0; 
			tmpConfg.priceInLess = 0; 
			initConfigs.Add(tmpConfg);


			tmpConfg = new PayConfigItem();
			tmpConfg.id = 6;
			tmpConfg.desc = "50钻石 或者 8元";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 50;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 8; 
			tmpConfg.priceInLess = 70; 
			initConfigs.Add(tmpConfg);

			tmpConfg = new PayConfigItem();
			tmpConfg.id = 7;
			tmpConfg.desc = "50000 或者 8元";
			tmpConfg.priceInCoin = 50000;
			tmpConfg.priceInDiamond = 0;
			tmpConfg.buyInFragmentId = 0;
			tmpConfg.priceInFragment = 0;
			tmpConfg.priceInMoney = 8; 
			tmpConfg.priceInLess = 60000; 
			initConfigs.Add(tmpConfg);

			tmpConfg = new PayConfigItem();
			tmpConfg.id = 8;
			tmpConfg.desc = "50钻石 或者 碎片";
			tmpConfg.priceInCoin = 0;
			tmpConfg.priceInDiamond = 50;
			tmpConfg.buyInFragmentId = 1040;
			tmpConfg.priceInFragment = 10;
			tmpConfg.priceInMoney = 0; 
			tmpConfg.priceInLess = 70; 
			initConfigs.Add(tmpConfg);

			FileUtil.writeConfigToFile<List<PayConfigItem>>(Pay_Config_File_Name, initConfigs,false);
		}



	}
