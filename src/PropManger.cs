/*
 * Static registry of in-game prop buttons keyed by PropType, together with PropItem, which handles
 * one prop's use, cooldown and count label. AddPropItem fills both the dictionary and the list.
 * UseProp dispatches by type, and Reset and DestroyShield walk the list. PropItem.Use checks game
 * state, the command flag and the cooldown, then either consumes a held item and starts the
 * cooldown, or opens a purchase whose success calls Use again.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 道具管理器
/// </summary>
public class PropManger
{
    static Dictionary<PropType, PropItem> propItems = new Dictionary<PropType, PropItem>();
	public static List<PropItem> items = new List<PropItem>();

    /// <summary>
    /// Empties both collections so that types can be registered again.
    /// </summary>
    public static void Clear()
    {
        propItems.Clear();
        items.Clear();
    }

    public static void AddPropItem(PropItem item)
    {
        // Dictionary.Add throws on a duplicate type, so each type can be added once between Clear
        // calls; the list is appended only after the dictionary accepts the item.
        propItems.Add(item.type, item);
        items.Add(item);
    }

    /// <summary>
    /// 使用道具
    /// </summary>
    /// <param name="type"></param>
    public static void UseProp(PropType type)
    {
        // Unregistered types are ignored silently.
        if (propItems.ContainsKey(type))
        {
            propItems[type].Use();
        }
    }

    public static void DestroyShield()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if(items[i].itemId == ItemID.JIN_GANG_DUN)
            {
                // Zeroing timeRemain lets the next PropItem.Update clear isCDing for every shield
                // entry.
                items[i].timeRemain = 0;
            }
        }
    }

	public static void Reset()
    {
		for (int i = 0, n = items.Count; i < n; i++) {
			items[i].Reset();
		}
    }

}

public class PropItem
{
    public float cdTime = 0f;
    public float timeRemain = 0f;
    public bool isCDing = false;
    public PropType type;
    public ItemID itemId;
	public UISprite spLogo;
    public UILabel labPropNum;
	
    public void Update(float timeDelay)
    {
        // timeRemain counts down by the delta passed in; the fill is remaining over total, so 4 of
        // 10 seconds gives 0.4.
        timeRemain -= timeDelay;
        if (timeRemain <= 0f)
        {
            isCDing = false;
            spLogo.gameObject.SetActive(false);
        }
        spLogo.gameObject.SetActive(true);
        spLogo.fillAmount = timeRemain / cdTime;
        if(type == PropType.FlyMagnet)
        {
            GameRunUI.instance.UpdateFlyMagnetCD(timeRemain, cdTime);
        }
    }
	
    /// <summary>
    /// 使用道具
    /// </summary>
    public bool Use()
    {
        if (!LTUIInterface.instance.mInf.IsGameRunState())
        {
            //不是游戏界面不能使用道具
            return false;
        }
        else if (GameDataManager.getVali((G_DataType)DataController.dataKey_internal_command_id) == 1 && GameDataManager.getVali((G_DataType)DataController.dataKey_gamemodel_id) != 5)
        {
            // Reached when the command flag is 1 in any mode other than 5.
            UIManager.instance.showAlertTip("道具暂时不可用");
            return false;
        }
        else if (isCDing)
        {
            UIManager.instance.showAlertTip("道具正在恢复中！");
            return false;
        }

        // Whether an item is held decides between using it now and starting a purchase.
        if (ItemManager.instance.GetItem(itemId).Count > 0 )
        {
			//还有道具数量 使用道具
            if ( LTUIInterface.instance.mInf.UseProp(type ,ref cdTime))
            {
                ItemManager.instance.UseItem((int)type, 1);
                GameDataManager.addCostItem(itemId, 1);

                if (AldeniaManager.instance.aldeniaSDK.IsCM())
                {
                    spLogo.gameObject.SetActive(true);
                } 
                else 
                {
                }

                // UseProp may write cdTime through ref; a value of zero or less falls back to a
                // 10-second cooldown.
                if (cdTime <= 0f)
                {
                    cdTime = 10f;
                }
                timeRemain = cdTime;
                isCDing = true;


				Refresh();

                return true;
                
            }
            else
            {
                UIManager.instance.showAlertTip("道具暂时不可用");
            }
        }
        else
        {
			PropType propType = type;
			// On a successful purchase the callback calls Use again, which rechecks all conditions
			// before consuming.
			CallBack_Void_B callback = (result)=>{
                if(result) 
                {
                    Use();
                }
			};
            UIPropPayManager.StartBuy(propType, PayPos.Pos_InGame, callback);
        }
        // Returns true only when a held item was consumed; the purchase path returns false right
        // away.
        return false;
    }

    /// <summary>
    /// Reverses the game state first, then on success requests 100 diamonds through UseItem and
    /// adds 10 units for the three listed ids before retrying Use.
    /// </summary>
    private void NoticeBuyPropResult(bool result)
    {
        LTUIInterface.instance.ReverseGameState();
        if (result)
        {
            ItemManager.instance.UseItem(ItemID.DIAMOND, 100);
            switch (itemId) {
                case ItemID.JIN_GANG_DUN:
                    ItemManager.instance.AddItem(ItemID.JIN_GANG_DUN, 10);
                    break;
                case ItemID.XIAO_CI:
                    ItemManager.instance.AddItem(ItemID.XIAO_CI, 10);
                    break;
                case ItemID.XUAN_FENG_XIE:
                    ItemManager.instance.AddItem(ItemID.XUAN_FENG_XIE, 10);
                    break;
            }
            
            Use();
        }
    }

	/// <summary>
	/// Shows the current held count of this prop's item.
	/// </summary>
	public void Refresh()
	{
		labPropNum.text = ItemManager.instance.GetItem(itemId).Count.ToString();
	}

    public void Reset()
    {

		// Clears the cooldown overlay and state, then refreshes the count label.
		spLogo.fillAmount = 0f;
		isCDing = false;
		timeRemain = 0f;
		Refresh();
	}

}
