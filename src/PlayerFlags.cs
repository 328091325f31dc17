/*
 * Holds one run's player state as a static singleton. Init resets the flags, counters and start
 * time at the start of a run. AddCostItem totals the items used during the run by item id. The
 * count of games played is kept across sessions in PlayerPrefs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerFlags : MonoBehaviour {
	
    public int  _singleRoundCoin;
    public string singleRoundCoinEncode;
	public int disCheck;
	
	public bool isPre1000;
	
	public int beatBossCount = 0;
	
	public int resurectCount = 0;   //记录此次游戏中复活次数
	
	public Dictionary<int, Item> costItems;
	
	public string startTime;
	
	public bool isRideShark;
	
	public bool isShield;
	
	public bool isMagnet;
	
	public bool isDoubleCoin;
	
	public Item acquiredToyCard;
	public int acquiredToyCardDistance;
	#region Self Var
	
	
	
	public static PlayerFlags instance;
	
	
	
	#endregion

	#region API

	/// <summary>
	/// The backing field stores the value minus a fixed offset, and the getter adds it back;
	/// setting 0 leaves _singleRoundCoin at -11213.
	/// </summary>
	public int singleRoundCoin
    {
        get{
              return _singleRoundCoin + 11213;
        }
        set{
            _singleRoundCoin = value - 11213;
        }
    }

    public int PlayGameNum
    {
        get
        {
		
            return PlayerPrefs.GetInt("playGameNum", 0);
        }
        set
        {
            // Saved on every set, so the count survives a crash or exit.
            PlayerPrefs.SetInt("playGameNum", value);
            PlayerPrefs.Save();
        }
    }

    public bool isNewbie()
    {
        // True for counts 0, 1 and 2.
        return (PlayGameNum < 3);
    }


	void Awake(){
		instance = this;
	}
	
	public void Init(){
        singleRoundCoin = 0;
        resurectCount = 0;
		beatBossCount = 0;
		disCheck = 1;
		isPre1000 = true;
		startTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") ;
		GameDataManager.setVal(G_DataType.CoinMultiple, 1);
		isRideShark = false;
		isShield = false;
		isMagnet = false;
		acquiredToyCard = null;
		acquiredToyCardDistance = 0;
		isDoubleCoin = false;
		// The dictionary is created once and cleared on later runs.
		if(costItems == null){
			costItems = new Dictionary<int, Item>();
		}else{
			costItems.Clear();
		}
		
	}
	
	///额外道具消耗的东西
	public void AddCostItem(ItemID itemID , int num){
		AddCostItem((int)itemID,num);
	}
	
	/// <summary>
	/// Needs Init first, since costItems is null until then. An existing entry has its Count
	/// raised; a new one is cloned through ItemManager and keyed by the clone's itemId.
	/// </summary>
	public void AddCostItem(int itemID , int num){
		if(costItems.ContainsKey(itemID)){
			costItems[itemID].Count += num;
		}else{
			Item item = ItemManager.instance.CloneItem(itemID,num);
			costItems.Add(item.itemId, item);
		}
	}
	
	#endregion
}
