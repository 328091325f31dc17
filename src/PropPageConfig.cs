/*
 * Config for one prop page entry: Init parses message into cloned items, and isValidate decides
 * whether the page may still be shown given what the player already owns.
 */
using System;
using System.Collections.Generic;

[Serializable]//道具主界面信息
public class PropPageConfig
{
    public int id = 0;
    public int levelId = 0;
    public int isPush = 0;
    public string message = "1_10,2_10,32_1";
    public string desc;
    public int type = 0; //0:普通， 1:促销， 2:永久促销
    public int payConfigItem = 0;//促销的时候需要价格信息
    public int useConfigPrice = 1; //这一项表达推送模式下的特殊价格开关
	
	public List<Item> items = new List<Item>();
	
	public void Init()
	{
		
        if (!string.IsNullOrEmpty(message))
        {
        	string[] itemStrs = message.Split(',');
        	foreach(string itemStr in itemStrs)
        	{
				// Each entry is id_level, so "1_10" clones item 1 at level 10; entries without an
				// underscore or with non-numeric parts are skipped.
				string[] itemStrs2 = itemStr.Split('_');
	        	int itemid = 0;
	        	int lv = 0;
	        	if(itemStrs2 != null && itemStrs2.Length > 1)
	        	{
		        	if(int.TryParse(itemStrs2[0], out itemid) && int.TryParse(itemStrs2[1], out lv))
		        	{
		            	Item item = ItemManager.instance.CloneItem(itemid, lv);
		            	items.Add(item);
		        	}
	        	}
        	}
        }
	}
	
	public bool isValidate()
	{
		if(type == 0)
		{
			return true;
		}
		
		int len = items.Count;
		for(int i = 0; i < len; ++i)
		{
			Item item = items[i];
			// A promotional page becomes invalid once any role, pet or rider it contains is owned.
			if(item.tag == "role" || item.tag == "pet" || item.tag == "rider")
			{
				if(ItemManager.instance.GetItem(item.itemId).Count > 0)
				{
					return false;
				}
			}
		}
		
		return true;
	}
}
