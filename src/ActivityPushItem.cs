/*
 * Decides whether a pushed gift can still be bought. With no gift tag it always can. If
 * PaymentManager has no charge for the tag, it cannot. Otherwise it can as soon as one listed item
 * is one the player holds none of. The items are checked first from content and then from the
 * tag's charge item, each through the private overload and ItemManager.
 */
using UnityEngine;
using LitJson;
using System;

[Serializable]
public class ActivitListItem
{
    public string logoSprite = "";
    public string desc = "";
    public string bgSprite = "";
    public string titleSprite = "";
}

public class ActivityPushItem
{
    public int id = 0;

    public int itemId = 0;

    public int count = 0;

    public string giftTag = "";

    public int payConfigId = 0;

    public int isUnique = 0;

    public int pushOrder = 0;

    public string content = "";

    public string showMessage = "";

    public int show3DModel = 0;

    public string texureName = "";

    public string key = "";

    public void Init()
    {
    }

    public bool CanDoCharge()
    {
        bool result = false;
        // No tag means no purchase limit to check, so the gift is chargeable.
        if(string.IsNullOrEmpty(giftTag))
        {
            result = true;
        }
        else if(!PaymentManager.instance.HasChargeForTag(giftTag))
        {
            result = false;
        }else
        {
            int iItemID = -1;
            if(!string.IsNullOrEmpty(content))
            {
                string[] datas = content.Split(',');

                int len = datas.Length;
                for (int i = 0; i < len; i++)
                {
                    string data = datas[i];
                    // Each content entry is read as "itemId_…", and only the part before the first
                    // underscore is used. For example, "12_3,15_1" checks item 12 and then item
                    // 15.
                    iItemID = int.Parse(data.Split('_')[0]);
                    if (this.CanDoCharge(iItemID))
                    {
                        result = true;
                        break;
                    }
                }
            }
            // The tag's charge-item contents are checked only when no content entry qualified or
            // content was empty.
            if(!result)
            {
                ChargeItem chargeItem = PaymentManager.instance.FindChargeItemByTag(giftTag);
                if(chargeItem.content.Count > 0)
                {
                    int len = chargeItem.content.Count;
                    for (int i = 0; i < len; i++)
                    {
                        iItemID = chargeItem.content[i].itemId;
                        // Ids of 0 or below are skipped.
                        if (iItemID > 0 && this.CanDoCharge(iItemID))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
        }
        return result;
    }

    private bool CanDoCharge(int iItemID)
    {
        bool result = false;
        Item item = ItemManager.instance.GetItem(iItemID);
        // True when the player's count of the item is 0 or below.
        if (item.Count <= 0)
        {
            result = true;
        }

        return result;
    }
}
